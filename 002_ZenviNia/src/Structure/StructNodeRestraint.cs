using System;

namespace ZenviNia.Structure
{
    /// <summary>
    /// Class defining which directions are restrained in a <see cref="StructNode"/>
    /// </summary>
    public class StructNodeRestraint
    {
        /// <summary>
        /// Indicates translation restraint in X direction
        /// </summary>
        public bool X = false;
        /// <summary>
        /// Indicates translation restraint in Y direction
        /// </summary>
        public bool Y = false;
        /// <summary>
        /// Indicates translation restraint in Z direction
        /// </summary>
        public bool Z = false;
        /// <summary>
        /// Indicates rotation restraint in X direction (Warping for <see cref="eDOF.Beam3DTrussWarp"/> & <see cref="eDOF.Shell"/>).
        /// </summary>
        public bool XX = false;
        /// <summary>
        /// Indicates rotation restraint in Y direction
        /// </summary>
        public bool YY = false;
        /// <summary>
        /// Indicates rotation restraint in Z direction
        /// </summary>
        public bool ZZ = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public StructNodeRestraint()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="X">Indicates translation restraint in X direction</param>
        /// <param name="Y">Indicates translation restraint in Y direction</param>
        /// <param name="Z">Indicates translation restraint in Z direction</param>
        /// <param name="XX">Indicates rotation restraint in X direction</param>
        /// <param name="YY">Indicates rotation restraint in Y direction</param>
        /// <param name="ZZ">Indicates rotation restraint in Z direction</param>
        public StructNodeRestraint(bool X, bool Y, bool Z, bool XX, bool YY, bool ZZ)
        {
            // Fields follow the order X, Y, Z, XX, YY, ZZ, which ToString and ToArray rely on.
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.XX = XX;
            this.YY = YY;
            this.ZZ = ZZ;
        }
        /// <summary>
        /// Create a duplicate of this
        /// </summary>
        /// <returns>Duplicated of this</returns>
        public StructNodeRestraint Duplicate()
        {
            return new StructNodeRestraint(X, Y, Z, XX, YY, ZZ);
        }
        /// <summary>
        /// Create new <see cref="StructNodeRestraint"/> as Pinned
        /// </summary>
        /// <returns>Pinned restrain</returns>
        public static StructNodeRestraint Pin()
        {
            // Pinned holds all three translations and leaves the rotations free.
            return new StructNodeRestraint(true, true, true, false, false, false);
        }
        /// <summary>
        /// Create new <see cref="StructNodeRestraint"/> as Encastre
        /// </summary>
        /// <returns>Encastre restrain</returns>
        public static StructNodeRestraint Encastre()
        {
            // Encastre holds all six degrees of freedom.
            return new StructNodeRestraint(true, true, true, true, true, true);
        }

        /// <summary>
        /// Strng representation of restraints
        /// </summary>
        /// <returns>String representation of restraints</returns>
        public override string ToString()
        {
            // Six characters in the order X, Y, Z, XX, YY, ZZ, e.g. a pinned node gives "TTTFFF".
            return (X ? "T" : "F") + (Y ? "T" : "F") + (Z ? "T" : "F") + (XX ? "T" : "F") + (YY ? "T" : "F") + (ZZ ? "T" : "F");
        }
        /// <summary>
        /// Create an array of booleans corresponding to restrained degrees of freedom
        /// </summary>
        /// <returns>Array of booleans corresponding to restrained degrees of freedom</returns>
        public bool[] ToArray()
        {
            // The array index follows the same order: 0 to 2 are translations and 3 to 5 are
            // rotations.
            return new bool[] { X, Y, Z, XX, YY, ZZ };
        }
    }
}
