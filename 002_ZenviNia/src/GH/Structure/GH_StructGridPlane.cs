/*
 * Wraps a StructGridPlane as Grasshopper goo; CastTo exposes the plane held in the grid plane's
 * axis, or the grid plane's ID, either as Grasshopper goo or as the raw RhinoCommon plane or
 * integer.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    public class GH_StructGridPlane : GH_Goo<StructGridPlane>
	{
		public GH_StructGridPlane()
		{
		}
		
		public GH_StructGridPlane(StructGridPlane pl) : base(pl)
		{
		}

		public GH_StructGridPlane(GH_StructGridPlane pl) : base(pl)
		{
		}
		
		public override IGH_Goo Duplicate()
		{
			return new GH_StructGridPlane(this);
		}

		public override bool CastTo<Q>(ref Q target)
		{
			// Goo types are tested before raw ones, so a target that accepts both, such as object,
			// gets the GH_Plane.
			if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_plane))
			{
				// Value.Axis is the grid plane's axis object, and its own Axis property supplies
				// the plane.
				object o = new GH_Plane(this.Value.Axis.Axis);
				target = (Q)o;
				return true;
			}
			else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_plane))
			{
				object o = Value.Axis.Axis;
				target = (Q)o;
				return true;
			}
			else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_int))
			{
				object o = new GH_Integer(Value.ID);
				target = (Q)o;
				return true;
			}
			else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_int32))
			{
				object o = Value.ID;
				target = (Q)o;
				return true;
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
				return "StructGridPlane";
			}
		}
		
		public override string TypeDescription
		{
			get
			{
				return "Structural analysis model gridplane (" + TypeName + ")";
			}
		}
	}
}
