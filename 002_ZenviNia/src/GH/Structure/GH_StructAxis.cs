/*
 * Wraps an IStructAxis as Grasshopper goo so it can be read as a plane or an integer: CastTo
 * returns the axis plane or the axis ID, either wrapped as goo or raw, depending on what the
 * target type accepts.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    public class GH_StructAxis : GH_Goo<IStructAxis>
	{
		public GH_StructAxis()
		{
		}
		
		public GH_StructAxis(IStructAxis pl) : base(pl)
		{
		}

		public GH_StructAxis(GH_StructAxis pl) : base(pl)
		{
		}
		
		public override IGH_Goo Duplicate()
		{
			return new GH_StructAxis(this);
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
			// An empty Value gives an empty string rather than an exception.
			return Value == null ? "" : Value.ToString();
		}
		
		public override string TypeDescription
		{
			get
			{
				return "Structural analysis model axes (" + TypeName + ")";
			}
		}

		public override string TypeName
		{
			get
			{
				return "StructAxis";
			}
		}
	
		/// <summary>
		/// The checks run in a fixed order, so a target that accepts several types, such as object,
		/// takes the first match: a GH_Plane built from Value.Axis.
		/// </summary>
		public override bool CastTo<Q>(ref Q target)
		{
			if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_plane))
			{
				object o = new GH_Plane(Value.Axis);
				target = (Q)o;
				return true;
			}
			else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_plane))
			{
				object o = Value.Axis;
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
	}
}
