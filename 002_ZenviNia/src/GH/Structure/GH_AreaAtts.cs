/*
 * Wraps a StructAreaAtts object as Grasshopper goo so area attributes can travel through
 * parameters and wires; it adds no casting or checks and always reports itself as valid.
 */
using ZenviNia.Structure;
using static ZenviNia.Structure.StructArea;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
	public class GH_AreaAtts : GH_Goo<StructAreaAtts>
	{
		public GH_AreaAtts() : base(new StructAreaAtts())
		{
		}

		/// <summary>
		/// Passes the other goo's Value straight to the base constructor; no copy of the attributes
		/// is made here.
		/// </summary>
		public GH_AreaAtts(GH_AreaAtts other) : base(other.Value)
		{
		}
		
		public GH_AreaAtts(StructAreaAtts value) : base(value)
		{
		}
	
		public override string ToString()
		{
			return "AreaAttributes";
		}
		
		public override IGH_Goo Duplicate()
		{
			return new GH_AreaAtts(this);
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}
	
		public override string TypeDescription
		{
			get
			{
				return "Structural analysis model areaattributes (" + this.TypeName + ")";
			}
		}

		public override string TypeName
		{
			get
			{
				return "AreaAttributes";
			}
		}
	}
}
