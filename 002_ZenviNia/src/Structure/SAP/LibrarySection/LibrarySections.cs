using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace ZenviNia.Structure.SAP.LibrarySection
{
	[Serializable()]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
	[XmlRoot(Namespace = "http://www.csiamerica.com", IsNullable = false)]
	public class CONTROL
	{
		public string FILE_ID { get; set; }

		public string VERSION { get; set; }

		public string DESCRIPTION { get; set; }

		public string LENGTH_UNITS { get; set; }

		public string FORCE_UNITS { get; set; }
		public SAPLibrarySections convertCollection()
		{
			return new SAPLibrarySections(SAPLibrarySections.Nature.standard);
		}
	}
	[Serializable()]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
	[XmlRoot(Namespace = "http://www.csiamerica.com", IsNullable = false)]
	public class SECTION_MATERIAL
	{
		public string ALUMINUM_CHANNEL_MATERIAL { get; set; }

		public string ALUMINUM_I_SECTION_MATERIAL { get; set; }

		public string COLDFORMED_C_SECTION_MATERIAL { get; set; }

		public string COLDFORMED_HAT_MATERIAL { get; set; }

		public string COLDFORMED_Z_SECTION_MATERIAL { get; set; }

		public string CONCRETE_CIRCLE_MATERIAL { get; set; }

		public string CONCRETE_CIRCLE_LONGITUDINAL_REBAR_MATERIAL { get; set; }

		public string CONCRETE_CIRCLE_CONFINEMENT_REBAR_MATERIAL { get; set; }

		public string CONCRETE_L_SECTION_MATERIAL { get; set; }

		public string CONCRETE_RECTANGLE_MATERIAL { get; set; }

		public string CONCRETE_RECTANGLE_LONGITUDINAL_REBAR_MATERIAL { get; set; }

		public string CONCRETE_RECTANGLE_CONFINEMENT_REBAR_MATERIAL { get; set; }

		public string CONCRETE_TEE_MATERIAL { get; set; }

		public string CONCRETE_TRAPEZOID_MATERIAL { get; set; }

		public string STEEL_ANGLE_MATERIAL { get; set; }

		public string STEEL_BOX_MATERIAL { get; set; }

		public string STEEL_BOX_FILL_MATERIAL { get; set; }

		public string STEEL_CHANNEL_MATERIAL { get; set; }

		public string STEEL_DOUBLE_ANGLE_MATERIAL { get; set; }

		public string STEEL_DOUBLE_CHANNEL_MATERIAL { get; set; }

		public string STEEL_I_SECTION_MATERIAL { get; set; }

		public string STEEL_PIPE_MATERIAL { get; set; }

		public string STEEL_PIPE_FILL_MATERIAL { get; set; }

		public string STEEL_TEE_MATERIAL { get; set; }

		public string JOIST_MATERIAL { get; set; }

		public string GENERAL_MATERIAL { get; set; }

		public string BUCKLING_RESTRAINED_BRACE_MATERIAL { get; set; }

		public string COREBRACE_BRB_MATERIAL { get; set; }
	}
	[Serializable()]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
	[XmlRoot(Namespace = "http://www.csiamerica.com", IsNullable = false)]
	public class REBAR_SET
	{
		public string LABEL { get; set; }
	}
	[Serializable()]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
	[XmlRoot(Namespace = "http://www.csiamerica.com", IsNullable = false)]
	public class REBAR
	{
		public string LABEL { get; set; }

		public double A { get; set; }

		public double D { get; set; }

		[XmlIgnore]
		public bool DSpecified { get; set; }
	}
}
