using ZenviNia.Structure;
using Rhino.Geometry;

namespace ZenviNia.Structure
{
    public class BuildingStory : StructObj
    {
        public double mElevation = 0;
        public Plane mPlane;
        /// <summary>
        /// Plane of this story scaled to the CAD units
        /// </summary>
        /// <returns>Plane of this story</returns>
        public Plane getPlane()
        {
            // Only the origin is scaled; the axis directions are kept as they are.
            return new Plane(mPlane.Origin * SolviFen.SolviFen.mScaleToCAD, mPlane.XAxis, mPlane.YAxis);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public BuildingStory(){}
        internal BuildingStory(int id, string name, double elev) : base(id, name)
        {
            // A NaN elevation is stored as 0, but the plane still uses the raw value, so its
            // origin is NaN then.
            mElevation = double.IsNaN(elev) ? 0 : elev;
            mPlane = new Plane(new Point3d(0, 0, elev), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
        }
    }
}
