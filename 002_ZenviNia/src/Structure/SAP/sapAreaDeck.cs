/*
 * Plain data holders for a deck profile and a shear stud. Their fields are public and carry preset
 * values, which the parameterless constructors keep and the full constructors replace as a whole.
 */
namespace ZenviNia.Structure.SAP
{
	public class SAPDeckProfile
	{
		public double RibDepth = .0762;
		public double RibWidthTop = .1778;
		public double RibWidthBot = .127;
		public double RibSpacing = .3048;
		public double ShearThickness = .0009;
		public double UnitWeight = 0.11;
		/// <summary>
		/// Empty unless given through the full constructor.
		/// </summary>
		public string DeckMaterial = "";
		public SAPDeckProfile()
		{
		}
		public SAPDeckProfile(double ribDepth, double ribWidthTop, double ribWidthBot, double ribSpacing, double shearThickness, double unitWeight, string material)
		{
			RibDepth = ribDepth;
			RibWidthTop = ribWidthTop;
			RibWidthBot = ribWidthBot;
			RibSpacing = ribSpacing;
			ShearThickness = shearThickness;
			UnitWeight = unitWeight;
			DeckMaterial = material;
		}
	}
	public class SAPShearStudProp
	{
		public double StudDiameter = .019, StudHeight = .152, StudTensileStrength = 448.16;
		public SAPShearStudProp()
		{
		}
		/// <summary>
		/// Copies the three stud values from prop, so the new object is independent of it.
		/// </summary>
		public SAPShearStudProp(SAPShearStudProp prop)
		{
			StudDiameter = prop.StudDiameter;
			StudHeight = prop.StudHeight;
			StudTensileStrength = prop.StudTensileStrength;
		}
		public SAPShearStudProp(double diameter, double height, double tensileStrength)
		{
			StudDiameter = diameter;
			StudHeight = height;
			StudTensileStrength = tensileStrength;
		}
	}
}
