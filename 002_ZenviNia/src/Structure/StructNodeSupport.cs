namespace ZenviNia.Structure
{
    /// <summary>
    /// Uncoupled elastic spring values per global degree of freedom; a value of 0 adds no stiffness
    /// in that direction.
    /// </summary>
    public class StructNodeSupport
    {
        /// <summary>
        /// Elastic support modulus (translation in X direction) [kN/m].
        /// </summary>
        public double X;
        /// <summary>
        /// Elastic support modulus (translation in Y direction) [kN/m].
        /// </summary>
        public double Y;
        /// <summary>
        /// Elastic support modulus (translation in Z direction) [kN/m].
        /// </summary>
        public double Z;
        /// <summary>
        /// Elastic support modulus (rotation about Global X) [kN-m/rad]
        /// </summary>
        public double XX;
        /// <summary>
        /// Elastic support modulus (rotation about Global Y) [kN-m/rad]
        /// </summary>
        public double YY;
        /// <summary>
        /// Elastic support modulus (rotation about Global Z) [kN-m/rad]
        /// </summary>
        public double ZZ;
        /// <summary>
        /// Constructor
        /// </summary>
        public StructNodeSupport()
        { }
        /// <summary>
        /// Create a deep copy of this
        /// </summary>
        /// <returns>Duplicate of this</returns>
        public virtual StructNodeSupport Duplicate()
        {
            // Values are plain doubles, so the copy shares no state with this.
            return new StructNodeSupport(X, Y, Z, XX, YY, ZZ);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="X">Elastic support modulus (translation in X direction) [kN/m]</param>
        /// <param name="Y">Elastic support modulus (translation in Y direction) [kN/m]</param>
        /// <param name="Z">Elastic support modulus (translation in Z direction) [kN/m]</param>
        /// <param name="XX">Elastic support modulus (rotation about Global X) [kN-m/rad]</param>
        /// <param name="YY">Elastic support modulus (rotation about Global Y) [kN-m/rad]</param>
        /// <param name="ZZ">Elastic support modulus (rotation about Global Z) [kN-m/rad]</param>
        public StructNodeSupport(double X, double Y, double Z, double XX, double YY, double ZZ)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.XX = XX;
            this.YY = YY;
            this.ZZ = ZZ;
        }
    }
    /// <summary>
    /// Class describing support/spring properties for each direction of node in structural model
    /// </summary>
    public class StructNodeSupportCoupled : StructNodeSupport
    {

        /// <summary>
        /// Spring Coupling between U1 X and X
        /// </summary>
        public double U1U1;
        /// <summary>
        /// Spring Coupling between U1 X and Y
        /// </summary>
        public double U1U2;
        /// <summary>
        /// Spring Coupling between U2 Y and Y
        /// </summary>
        public double U2U2;
        /// <summary>
        /// Spring Coupling between U1 X and Z
        /// </summary>
        public double U1U3;
        /// <summary>
        /// Spring Coupling between U2 Y and Z
        /// </summary>
        public double U2U3;
        /// <summary>
        /// Spring Coupling between U3 Z and Z
        /// </summary>
        public double U3U3;
        /// <summary>
        /// Spring Coupling between U1 X and R1
        /// </summary>
        public double U1R1;
        /// <summary>
        /// Spring Coupling between U2 Y and R1
        /// </summary>
        public double U2R1;
        /// <summary>
        /// Spring Coupling between U3 Z and R1
        /// </summary>
        public double U3R1;
        /// <summary>
        /// Spring Coupling between R1 X and R1
        /// </summary>
        public double R1R1;
        /// <summary>
        /// Spring Coupling between U1 X and R2
        /// </summary>
        public double U1R2;
        /// <summary>
        /// Spring Coupling between U2 Y and R2
        /// </summary>
        public double U2R2;
        /// <summary>
        /// Spring Coupling between U3 Z and R2
        /// </summary>
        public double U3R2;
        /// <summary>
        /// Spring Coupling between R1 X and R2
        /// </summary>
        public double R1R2;
        /// <summary>
        /// Spring Coupling between R2 Y and R2
        /// </summary>
        public double R2R2;
        /// <summary>
        /// Spring Coupling between U1 X and R3
        /// </summary>
        public double U1R3;
        /// <summary>
        /// Spring Coupling between U2 Y and R3
        /// </summary>
        public double U2R3;
        /// <summary>
        /// Spring Coupling between U3 Z and R3
        /// </summary>
        public double U3R3;
        /// <summary>
        /// Spring Coupling between R1 X and R3
        /// </summary>
        public double R1R3;
        /// <summary>
        /// Spring Coupling between R2 Y and R3
        /// </summary>
        public double R2R3;
        /// <summary>
        /// Spring Coupling between R3 Z and R3
        /// </summary>
        public double R3R3;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <summary>
        /// The 21 coupled terms in the order of the fields and of the constructor.
        /// </summary>
        internal double[] Stiffness()
        {
            return new double[] { U1U1, U1U2, U2U2, U1U3, U2U3, U3U3, U1R1, U2R1, U3R1, R1R1, U1R2, U2R2, U3R2, R1R2, R2R2, U1R3, U2R3, U3R3, R1R3, R2R3, R3R3 };
        }
        public StructNodeSupportCoupled()
            : base()
        { }

        /// <summary>
        /// Duplicate of this
        /// </summary>
        /// <returns>Duplicate of this</returns>
        public override StructNodeSupport Duplicate()
        {
            // Only the 21 coupled terms are copied; the inherited X to ZZ values are left at 0 in
            // the duplicate.
            return new StructNodeSupportCoupled(U1U1, U1U2, U2U2, U1U3, U2U3, U3U3, U1R1, U2R1, U3R1, R1R1, U1R2, U2R2, U3R2, R1R2, R2R2, U1R3, U2R3, U3R3, R1R3, R2R3, R3R3);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public StructNodeSupportCoupled(double u1u1, double u1u2, double u2u2, double u1u3, double u2u3, double u3u3, double u1r1, double u2r1, double u3r1, double r1r1, double u1r2, double u2r2, double u3r2, double r1r2, double r2r2, double u1r3, double u2r3, double u3r3, double r1r3, double r2r3, double r3r3)
        {
            // The 21 terms form the upper triangle of a symmetric 6x6 spring matrix, listed column
            // by column: U1U1; U1U2, U2U2; up to R3R3.
            U1U1 = u1u1;
            U1U2 = u1u2;
            U2U2 = u2u2;
            U1U3 = u1u3;
            U2U3 = u2u3;
            U3U3 = u3u3;
            U1R1 = u1r1;
            U2R1 = u2r1;
            U3R1 = u3r1;
            R1R1 = r1r1;
            U1R2 = u1r2;
            U2R2 = u2r2;
            U3R2 = u3r2;
            R1R2 = r1r2;
            R2R2 = r2r2;
            U1R3 = u1r3;
            U2R3 = u2r3;
            U3R3 = u3r3;
            R1R3 = r1r3;
            R2R3 = r2r3;
            R3R3 = r3r3;
        }
        /// <summary>
        /// Get structural property values
        /// </summary>
        /// <returns>Array of structural property values</returns>
        internal double[] getValues()
        {
            // Order must match the constructor parameters, column by column down the upper
            // triangle, giving 21 values.
            return new double[] { U1U1, U1U2, U2U2, U1U3, U2U3, U3U3, U1R1, U2R1, U3R1, R1R1, U1R2, U2R2, U3R2, R1R2, R2R2, U1R3, U2R3, U3R3, R1R3, R2R3, R3R3 };
        }
    }
}
