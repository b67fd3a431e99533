/*
 * Defines the enums in the DSTV namespace for structural models: action types and verification
 * modes, cross-section shapes, element types and sub-structure types. It also gives element and
 * nodal actions their coordinate-system, component and kind enums. Each enum numbers its members
 * from zero in declared order.
 */
using System.Windows.Forms;
using Rhino.Geometry;

namespace ZenviNia.DSTV
{
	public enum ActionTypeEnum
	{
		IMPERFECTION = 0,
		PERMANENT = 1,
		VARIABLE = 2,
		EXTRAORDINARY = 3
	}

	public enum ActionVerfEnum
	{
		E_TH_I_O = 0,
		E_TH_II_O = 1,
		P_TH_I_O = 2,
		P_TH_II_O = 3
	}

	public enum Cross_SectionTypeEnum
	{
		I = 0,
		L = 1,
		U = 2,
		B = 3,
		RU = 4,
		RO = 5,
		M = 6,
		C = 7,
		T = 8,
		Z = 9,
		KA = 10,
		KQ = 11,
		CCS = 12,
		PL1 = 13,
		PL2 = 14,
		SO = 15,
		CSE = 16
	}

	public enum ElementTypeEnum
	{
		BEAM = 0,
		TRUSS = 1,
		CABLE = 2,
		TENSION = 3,
		COMPRESSION = 4,
		ZERO = 5,
		EULER = 6
	}

	public enum Element_ActionKSEnum
	{
		WCS = 0,
		WCS_ECS = 1,
		SCS = 2,
		SCS_ECS = 3,
		ECS = 4
	}

	/// <summary>
	/// Same seven members in the same order as Nodal_ActionRIEnum, so the values line up between
	/// the two.
	/// </summary>
	public enum Element_ActionRIEnum
	{
		UX = 0,
		UY = 1,
		UZ = 2,
		MX = 3,
		MY = 4,
		MZ = 5,
		MW = 6
	}

	public enum Element_ActionTypeEnum
	{
		FORCE = 0,
		TEMPERATURE = 1,
		IMPERFECTION = 2
	}

	/// <summary>
	/// SCS is 1 here but 2 in Element_ActionKSEnum, so the two coordinate-system enums don't match
	/// by value.
	/// </summary>
	public enum Nodal_ActionKSEnum
	{
		WCS = 0,
		SCS = 1
	}

	public enum Nodal_ActionRIEnum
	{
		UX = 0,
		UY = 1,
		UZ = 2,
		MX = 3,
		MY = 4,
		MZ = 5,
		MW = 6
	}

	public enum Nodal_ActionTypeEnum
	{
		FORCE = 0,
		DISPLACEMENT = 1
	}

	public enum SubStructureTypeEnum
	{
		TWO_DIM = 0,
		THREE_DIM = 1,
		BEAM_GRID = 2,
		CONT_BEAM = 3
	}
}
