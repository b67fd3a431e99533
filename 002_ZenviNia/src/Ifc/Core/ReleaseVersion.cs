using System;

namespace ZenviNia.Ifc
{
	/// <summary>IFC schema releases, oldest first (the code compares them with &lt; and &gt;).</summary>
	public enum ReleaseVersion
	{
		IFC2x2,
		IFC2x3,
		IFC4,
		IFC4A1,
		IFC4X3_RC2,
		IFC4X3_RC3,
		IFC4X3,
	}

	/// <summary>Model view definitions. The IFC4 exchange views sit below 5 and the unrestricted views above.</summary>
	public enum ModelView
	{
		Ifc4Reference = 0,
		Ifc4DesignTransfer = 1,
		Ifc2x3Coordination = 2,
		Ifc4NotAssigned = 5,
		Ifc2x3NotAssigned = 6,
	}

	/// <summary>Marks the release in which a schema entity or enumeration first appears.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class VersionAddedAttribute : Attribute
	{
		public ReleaseVersion Release { get; }
		public VersionAddedAttribute(ReleaseVersion release) { Release = release; }
	}
}
