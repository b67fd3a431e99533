// Stands in for Grasshopper.Kernel.GH_TypeLib: the types that casting code compares against.
using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public static partial class GH_TypeLib
    {
        public static readonly Type t_int = typeof(int);
        public static readonly Type t_int16 = typeof(short);
        public static readonly Type t_int32 = typeof(int);
        public static readonly Type t_int64 = typeof(long);
        public static readonly Type t_guid = typeof(Guid);
        public static readonly Type t_gh_int = typeof(GH_Integer);
        public static readonly Type t_gh_point = typeof(GH_Point);
        public static readonly Type t_gh_plane = typeof(GH_Plane);
        public static readonly Type t_gh_curve = typeof(GH_Curve);
        public static readonly Type t_gh_brep = typeof(GH_Brep);
        public static readonly Type t_gh_mesh = typeof(GH_Mesh);
        public static readonly Type t_rc_point3d = typeof(Point3d);
        public static readonly Type t_rc_plane = typeof(Plane);
        public static readonly Type t_rc_curve = typeof(Curve);
        public static readonly Type t_rc_brep = typeof(Brep);
        public static readonly Type t_rc_mesh = typeof(Mesh);
    }
}
