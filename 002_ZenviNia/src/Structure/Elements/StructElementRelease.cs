/*
 * Holds a release flag and an optional stiffness for each of six directions: translations x, y, z
 * and rotations xx, yy, zz. Duplicate copies both sets, ToString shows the flags as text, and
 * getStiffness turns the stiffnesses into an array.
 */
using Rhino.Geometry;

namespace ZenviNia.Structure.Elements
{
  public class StructElementRelease
    {
        /// <summary>
        /// NaN means no stiffness has been set for that direction, and getStiffness then reports 0
        /// for it.
        /// </summary>
        public double Sx = double.NaN;
        public double Sy = double.NaN;
        public double Sz = double.NaN;
        public double Sxx = double.NaN;
        public double Syy = double.NaN;
        public double Szz = double.NaN;

        /// <summary>
        /// A true flag marks that direction as released.
        /// </summary>
        public bool x;
        public bool y;
        public bool z;
        public bool xx;
        public bool yy;
        public bool zz;

        public StructElementRelease() { }
        public StructElementRelease(bool x, bool y, bool z, bool xx, bool yy, bool zz)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.xx = xx;
            this.yy = yy;
            this.zz = zz;
        }
        /// <summary>
        /// Flags pass through the constructor and stiffnesses through the initializer, so unset NaN
        /// values stay NaN in the copy.
        /// </summary>
        public StructElementRelease Duplicate() { return new StructElementRelease(x, y, z, xx, yy, zz) { Sx = Sx, Sy = Sy, Sz = Sz, Sxx = Sxx, Syy = Syy, Szz = Szz }; }
        public override string ToString()
        {
            // Released directions print "-" and held ones "|", in the order x, y, z, xx, yy, zz;
            // releasing only x and zz gives "-||||-".
            return (x ? "-" : "|") + (y ? "-" : "|") + (z ? "-" : "|") + (xx ? "-" : "|") + (yy ? "-" : "|") + (zz ? "-" : "|");
        }

        /// <summary>
        /// A new double array starts zeroed, so only the set entries are filled; with only Syy = 5
        /// the result is {0,0,0,0,5,0}.
        /// </summary>
        public double[] getStiffness() {
            double[] res = new double[6];
            if (!double.IsNaN(Sx))
                res[0] = Sx;
            if (!double.IsNaN(Sy)) res[1] = Sy;
            if (!double.IsNaN(Sz)) res[2] = Sz;
            if (!double.IsNaN(Sxx)) res[3] = Sxx;
            if (!double.IsNaN(Syy)) res[4] = Syy;
            if (!double.IsNaN(Szz)) res[5] = Szz;
            return res;
        }
    }
}
