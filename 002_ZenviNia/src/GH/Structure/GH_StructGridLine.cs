/*
 * Wraps a StructGridLine as Grasshopper goo so a grid line can be passed between components and
 * cast to a curve. CastTo asks the grid line for its curve and hands out a duplicate, either
 * wrapped in GH_Curve or as a plain RhinoCommon curve.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    public class GH_StructGridLine : GH_Goo<StructGridLine>
	{
		public GH_StructGridLine()
		{
		}
		
		public GH_StructGridLine(StructGridLine pl) : base(pl)
		{
		}

		public GH_StructGridLine(GH_StructGridLine pl) : base(pl)
		{
		}
		
		public override IGH_Goo Duplicate()
		{
			return new GH_StructGridLine(this);
		}
		
		public override bool CastTo<Q>(ref Q target)
		{
            // The wrapped branch is tested first, so a target such as object gets a GH_Curve; if
            // getCurve returns null there, the else branch is not tried and the cast fails.
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
            {
                Curve cn = Value.getCurve(true);
                if (cn != null)
                {
                    // Duplicating gives the receiver its own curve, so edits made downstream leave
                    // the grid line's curve untouched.
                    object o = new GH_Curve(cn.DuplicateCurve());
                    target = (Q)o;
                    return true;
                }
            }
            else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve))
            {
                Curve cn = Value.getCurve(true);
                if (cn != null)
                {
                    object o = cn.DuplicateCurve();
                    target = (Q)o;
                    return true;
                }
            }
            return false;
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}
	
		public override string ToString()
		{
			return Value == null ? "" : Value.ToString();
		}
		
		public override string TypeName
		{
			get
			{
				return "StructGridLine";
			}
		}
		
		public override string TypeDescription
		{
			get
			{
				return "Structural analysis model gridline (" + TypeName + ")";
			}
		}
	}
}
