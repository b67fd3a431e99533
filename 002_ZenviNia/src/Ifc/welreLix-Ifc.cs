/*
 * Declares IFC support types: the three formats an IFC model can be serialized in, and the base
 * contract every IFC entity shares. That contract gives the owning DatabaseIfc and JSON output
 * relative to a host entity. The rest is a run of IFC enumerations. Every enum except
 * IfcAheadOrBehind begins with NOTDEFINED = 0 and USERDEFINED = 1 before its specific values, so
 * its own values start at 2.
 */
using System;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using ZenviNia.STEP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Rhino;
using Rhino.Collections;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Render;

namespace ZenviNia.Ifc
{
	public enum FormatIfcSerialization
	{
		STEP = 0,
		XML = 1,
		JSON = 2
	}

	/// <summary>
	/// Extends ISTEPEntity, so every IFC entity is also handled as a STEP entity.
	/// </summary>
	public interface IBaseClassIfc : ISTEPEntity
	{
		DatabaseIfc Database
		{
			get;
		}

		/// <summary>
		/// Takes the host entity alongside the options, so the JSON produced can depend on which
		/// entity it is written under.
		/// </summary>
		JObject getJson(BaseClassIfc host, BaseClassIfc.SetJsonOptions options);
	}

	/// <summary>
	/// Tagged VersionAdded with IFC4, while the two action enums below carry IFC2x2.
	/// </summary>
	[VersionAdded(ReleaseVersion.IFC4)]
	public enum IfcActionRequestTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		EMAIL = 2,
		FAX = 3,
		PHONE = 4,
		POST = 5,
		VERBAL = 6
	}

	[VersionAdded(ReleaseVersion.IFC2x2)]
	public enum IfcActionSourceTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		DEAD_LOAD_G = 2,
		COMPLETION_G1 = 3,
		LIVE_LOAD_Q = 4,
		SNOW_S = 5,
		WIND_W = 6,
		PRESTRESSING_P = 7,
		SETTLEMENT_U = 8,
		TEMPERATURE_T = 9,
		EARTHQUAKE_E = 10,
		FIRE = 11,
		IMPULSE = 12,
		IMPACT = 13,
		TRANSPORT = 14,
		ERECTION = 15,
		PROPPING = 16,
		SYSTEM_IMPERFECTION = 17,
		SHRINKAGE = 18,
		CREEP = 19,
		LACK_OF_FIT = 20,
		BUOYANCY = 21,
		ICE = 22,
		CURRENT = 23,
		WAVE = 24,
		RAIN = 25,
		BRAKES = 26
	}

	[VersionAdded(ReleaseVersion.IFC2x2)]
	public enum IfcActionTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		PERMANENT_G = 2,
		VARIABLE_Q = 3,
		EXTRAORDINARY_A = 4
	}

	public enum IfcActuatorTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		ELECTRICACTUATOR = 2,
		HANDOPERATEDACTUATOR = 3,
		HYDRAULICACTUATOR = 4,
		PNEUMATICACTUATOR = 5,
		THERMOSTATICACTUATOR = 6
	}

	public enum IfcAddressTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		OFFICE = 2,
		SITE = 3,
		HOME = 4,
		DISTRIBUTIONPOINT = 5
	}

	/// <summary>
	/// Obsolete with error set to false, so code that uses it still compiles and only gets a
	/// warning.
	/// </summary>
	[Obsolete("DEPRECATED IFC4", false)]
	public enum IfcAheadOrBehind
	{
		AHEAD = 0,
		BEHIND = 1
	}

	public enum IfcAirTerminalBoxTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		CONSTANTFLOW = 2,
		VARIABLEFLOWPRESSUREDEPENDANT = 3,
		VARIABLEFLOWPRESSUREINDEPENDANT = 4
	}

	public enum IfcAirTerminalTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		GRILLE = 2,
		REGISTER = 3,
		DIFFUSER = 4,
		LOUVRE = 5,
		EYEBALL = 6,
		IRIS = 7,
		LINEARGRILLE = 8,
		LINEARDIFFUSER = 9
	}

	public enum IfcAirToAirHeatRecoveryTypeEnum
	{
		NOTDEFINED = 0,
		USERDEFINED = 1,
		FIXEDPLATECOUNTERFLOWEXCHANGER = 2,
		FIXEDPLATECROSSFLOWEXCHANGER = 3,
		FIXEDPLATEPARALLELFLOWEXCHANGER = 4,
		ROTARYWHEEL = 5,
		RUNAROUNDCOILLOOP = 6,
		HEATPIPE = 7,
		TWINTOWERENTHALPYRECOVERYLOOPS = 8,
		THERMOSIPHONSEALEDTUBEHEATEXCHANGERS = 9,
		THERMOSIPHONCOILTYPEHEATEXCHANGERS = 10
	}
}
