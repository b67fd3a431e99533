/*
 * Describes fiber hinges. SAPHingeDefinitionFiber adds a hinge length, flagged as relative or
 * absolute, and a list of fibers, each an area at local 3 and 2 coordinates with an optional
 * material. The deformation subclass adds a degree-of-freedom type and a behaviour string that
 * starts as "LINEAR". DOFTypeString turns that type into text by its position in dofTypeStrings.
 */
using CSiAPIv1;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure;
using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.SAP
{
	public class SAPFiberHingeData
	{
		public double Coord2;
		public double Coord3;
		public double Area;
		public string Material = "";

		public SAPFiberHingeData() { }

		/// <summary>
		/// Argument order is area, coord3, coord2, with coordinate 3 before 2.
		/// </summary>
		public SAPFiberHingeData(double area, double coord3, double coord2)
		{
			Area = area;
			Coord3 = coord3;
			Coord2 = coord2;
		}

		public override string ToString()
		{
			return "Area " + Area.ToString() + " Coordinate3 " + Coord3.ToString() + " Coordinate2 " + Coord2.ToString() + (string.IsNullOrEmpty(Material) ? "" : " Material " + Material);
		}


	}
	public class SAPHingeDefinitionFiber : SAPHinge
	{
		public bool IsRelativeLength;
		public double HingeLength;

		public List<SAPFiberHingeData> HingeData = new List<SAPFiberHingeData>();

		public SAPHingeDefinitionFiber(int id, string name, bool isRelativeLength,double hingeLength) : base(id, name)
		{
			IsRelativeLength = isRelativeLength;
			HingeLength = hingeLength;
		}
	}

	public class SAPHingeDefinitionFiberDeformation : SAPHingeDefinitionFiber
	{
		public enum DOFType
		{
			Axial_P,
			Shear_V2,
			Shear_V3,
			Torsion_T,
			Moment_M2,
			Moment_M3,
			Interacting_P_M2,
			Interacting_P_M3,
			Interacting_M2_M3,
			Interacting_P_M2_M3,
			Fiber_P_M2_M3,
			Fiber_P_M3,
			Parametric_Concrete_P_M2_M3,
			Parametric_Steel_P_M2_M3
		}

		private DOFType mType;
		public DOFType Type
		{
			get { return mType; }
			set { mType = value;}
		}
		public string Behaviour = "LINEAR";

		public SAPHingeDefinitionFiberDeformation(int id, string name, DOFType type, bool isRelativeLength, double hingeLength) : base(id, name, isRelativeLength, hingeLength)
		{
			Type = type;
		}

		/// <summary>
		/// Uses the enum's integer value as the list index. For example Moment_M3 is 5, which gives
		/// "M3".
		/// </summary>
		public string DOFTypeString()
		{
			return dofTypeStrings[(int)Type];
		}

		/// <summary>
		/// The enum and this list both have 14 entries in the same order, so a new enum member
		/// needs its string at the matching position.
		/// </summary>
		internal List<string> dofTypeStrings = new List<string>() { "P", "V2", "V3", "T", "M2", "M3", "P-M2 INT", "P-M3 INT", "M2-M3 INT", "P-M2-M3 INT", "P-M2-M3 Fiber", "P-M3 Fiber", "PM2M3_C", "PM2M3_S" };
	}
}
