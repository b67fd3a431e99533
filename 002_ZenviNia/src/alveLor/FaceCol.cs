/*
 * Pairs a mesh face with a plane; both fields start as the Unset sentinels and the constructor
 * overwrites them with the values passed in.
 */
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Collections;
using GH_IO.Serialization;
using ZenviNia.Structure;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using welreLix;
using Eto.Forms;

namespace AlveLor {
    internal class FaceCol {

        internal MeshFace F = MeshFace.Unset;
        internal Plane P = Plane.Unset;
        internal FaceCol(MeshFace f, Plane p) {
            this.F = f;
            this.P = p;
        }
    }
}
