using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using Grasshopper.GUI;



namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// Represent spring stiffness objects
    /// </summary>
    public class StructSpringMatrix : StructObj
    {
        /// <summary>
        /// Stiffness along global x-axis (Translation)
        /// </summary>
        public double K11;
        /// <summary>
        /// Coupling between global translation x and global translation y
        /// </summary>
        public double K12;
        /// <summary>
        /// Coupling between global translation x and global translation z
        /// </summary>
        public double K13;
        /// <summary>
        /// Coupling between global translation x and global mx
        /// </summary>
        public double K14;
        /// <summary>
        /// Coupling between global translation x and global my
        /// </summary>
        public double K15;
        /// <summary>
        /// Coupling between global translation x and global mz
        /// </summary>
        public double K16;
        /// <summary>
        /// Stiffness along global y-axis (Translation)
        /// </summary>
        public double K22;
        /// <summary>
        /// Coupling between global translation y and global translation z
        /// </summary>
        public double K23;
        /// <summary>
        /// Coupling between global translation y and global mx
        /// </summary>
        public double K24;
        /// <summary>
        /// Coupling between global translation y and global my
        /// </summary>
        public double K25;
        /// <summary>
        /// Coupling between global translation y and global mz
        /// </summary>
        public double K26;
        /// <summary>
        /// Stiffness along global z-axis (Translation)
        /// </summary>
        public double K33;
        /// <summary>
        /// Coupling between global translation z and global mx
        /// </summary>
        public double K34;
        /// <summary>
        /// Coupling between global translation z and global my
        /// </summary>
        public double K35;
        /// <summary>
        /// Coupling between global translation z and global mz
        /// </summary>
        public double K36;
        /// <summary>
        /// Stiffness about global x-axis (Rotation)
        /// </summary>
        public double K44;
        /// <summary>
        /// Coupling between global mx and global my
        /// </summary>
        public double K45;
        /// <summary>
        /// Coupling between global mx and global mz
        /// </summary>
        public double K46;
        /// <summary>
        /// Stiffness about global y-axis (Rotation)
        /// </summary>
        public double K55;
        /// <summary>
        /// Coupling between global my and global mz
        /// </summary>
        public double K56;
        /// <summary>
        /// Stiffness about global z-axis (Rotation)
        /// </summary>
        public double K66;

        /// <summary>
        /// Default Constructor for `StructSpringMatrix`
        /// </summary>
        public StructSpringMatrix() { }
        /// <summary>
        /// Creates a new instance of `StructSpringMatrix`
        /// </summary>
        /// <param name="id">Unique integer index for Spring matrix</param>
        /// <param name="name">Name of Spring matrix</param>
        public StructSpringMatrix(int id, string name) : base(id, name) { }
        internal static StructSpringMatrix Parse(string str) { return Parse(getFields(str)); }
        /// <summary>
        /// The record layout is tag, id, name, then the 21 upper-triangle terms row by row, K11
        /// through K66, at fields 3 to 23.
        /// </summary>
        internal static StructSpringMatrix? Parse(List<string>? arrText)
        {
            if (arrText != null)
            {
                // The tag comparison ignores case, but the tag must be the first field once
                // whitespace is trimmed.
                if (string.Compare(arrText[0].Trim(), "USE_SM", true) == 0)
                {
                    // The id and name fields are required; a non-numeric id throws here rather
                    // than returning null.
                    StructSpringMatrix ssm = new StructSpringMatrix(int.Parse(arrText[1]), arrText[2]);
                    // TryParse leaves a term at 0 when its text is not a number, so malformed
                    // values yield zero stiffness instead of an error. It uses the fixed number
                    // format.
                    NumberStyles style = NumberStyles.Float | NumberStyles.AllowThousands;
                    _ = double.TryParse(arrText[3], style, valleBex.ni, out ssm.K11);
                    // Every index up to 23 must exist; a shorter record throws an index error.
                    double.TryParse(arrText[4], style, valleBex.ni, out ssm.K12); double.TryParse(arrText[5], style, valleBex.ni, out ssm.K13); double.TryParse(arrText[6], style, valleBex.ni, out ssm.K14); double.TryParse(arrText[7], style, valleBex.ni, out ssm.K15); double.TryParse(arrText[8], style, valleBex.ni, out ssm.K16);
                    double.TryParse(arrText[9], style, valleBex.ni, out ssm.K22); double.TryParse(arrText[10], style, valleBex.ni, out ssm.K23); double.TryParse(arrText[11], style, valleBex.ni, out ssm.K24); double.TryParse(arrText[12], style, valleBex.ni, out ssm.K25); double.TryParse(arrText[13], style, valleBex.ni, out ssm.K26);
                    double.TryParse(arrText[14], style, valleBex.ni, out ssm.K33); double.TryParse(arrText[15], style, valleBex.ni, out ssm.K34); double.TryParse(arrText[16], style, valleBex.ni, out ssm.K35); double.TryParse(arrText[17], style, valleBex.ni, out ssm.K36); double.TryParse(arrText[18], style, valleBex.ni, out ssm.K44);
                    double.TryParse(arrText[19], style, valleBex.ni, out ssm.K45); double.TryParse(arrText[20], style, valleBex.ni, out ssm.K46); double.TryParse(arrText[21], style, valleBex.ni, out ssm.K55); double.TryParse(arrText[22], style, valleBex.ni, out ssm.K56); double.TryParse(arrText[23], style, valleBex.ni, out ssm.K66);
                    return ssm;
                }
            }
            // Returning null signals a record that is not a spring matrix, so callers can try
            // other parsers.
            return null;
        }
    }
    /// <summary>
    /// Represents StructPropSpring objects
    /// </summary>
    public class StructPropSpring : StructProp
    {
        /// <summary>
        /// Enums defining properties in those cases where types are set automatically, with values for tension (1) and compression (2)
        /// </summary>
        public enum AXIALTYPE { AXIAL, TENSION, COMPRESSION }
        /// <summary>
        /// Type of Spring propery. TRAN inplane, ROTN rotational, TENSION only, COMPRESSION only, MATRIX 12x12 Matrix stiffness, ROTATIONAL_SPRING rotational in response to vertical displacement, TRANlockup vertically responsive, SPRING, DAMPER, FRICTION, GENERAL, AXIAL, TENSION, COMPRESSION
        /// </summary>
        public enum TYPE { TRAN, ROTN, MATRIX, TENSION, COMPRESSION, CONNECTOR, LOCKUP, SPRING, DAMPER, FRICTION, GENERAL, AXIAL, SHEAR }

        internal int mAxis;
        internal TYPE mType;

        internal int mCurveTypeX, mCurveTypeY, mCurveTypeZ, mCurveTypeXX, mCurveTypeYY, mCurveTypeZZ;
        /// <summary>
        /// Stiffness along axis if translational
        /// </summary>
        public double mStiffX;
        /// <summary>
        /// Stiffness along in-plane axis if translational
        /// </summary>
        public double mStiffY;
        /// <summary>
        /// Stiffness along axis
        /// </summary>
        public double mStiffZ;
        /// <summary>
        /// Stiffness about axis if rotational
        /// </summary>
        public double mStiffXX;
        /// <summary>
        /// Stiffness about in-plane axis if rotational
        /// </summary>
        public double mStiffYY;
        /// <summary>
        /// Stiffness about axis if rotational
        /// </summary>
        public double mStiffZZ;

        /// <summary>
        /// Damping property
        /// </summary>
        public double mDamping;

        internal double mPosLockUp, mNegLockUp;
        
        internal int mStiffMatrix;
        /// <summary>
        /// Default Constructor for `StructPropSpring`
        /// </summary>
        public StructPropSpring() { }

        /// <summary>
        /// Creates a new instance of a Structural Spring Prop
        /// </summary>
        /// <param name="id">Unique integer defining spring property</param>
        /// <param name="name">Name of property</param>
        public StructPropSpring(int id, string name) : base(id, name) { }

        /// <summary>
        /// Creates a new instance of a Structural Spring Prop
        /// </summary>
        /// <param name="id">Unique integer defining spring property</param>
        /// <param name="name">Name of property</param>
        /// <param name="col">Visualisation colour</param>
        /// <param name="axis">Axis for Spring: 0-3 translation, 1-6 rotational</param>
        /// <param name="type">Type for Spring</param>
        /// <param name="stiff">Stiffness</param>
        /// <param name="damping">Damping</param>
        public StructPropSpring(int id, string name, Color col, int axis, TYPE type, double stiff, double damping) : base(id, name)
        {
            mColor = col;
            // Only the X stiffness receives the single stiffness value; the other five stay at 0.
            mAxis = axis; mType = type; mStiffX = stiff; mDamping = damping;
        }
        /// <summary>
        /// Creates a new instance of a Structural Spring Prop
        /// </summary>
        /// <param name="id">Unique integer defining spring property</param>
        /// <param name="name">Name of property</param>
        /// <param name="col">Visualisation colour</param>
        /// <param name="axis">Axis for Spring: 0-3 translation, 1-6 rotational</param>
        /// <param name="type">Type for Spring</param>
        /// <param name="posLockUp">Positive available lockup distance</param>
        /// <param name="negLockUp">Negative available lockup distance</param>
        /// <param name="stiff">Stiffness</param>
        /// <param name="damping">Damping</param>
        public StructPropSpring(int id, string name, Color col, int axis, TYPE type, double posLockUp, double negLockUp, double stiff, double damping) : base(id, name)
        {
            mColor = col;
            // The lockup distances are stored as given; no check is made that they are positive.
            mAxis = axis; mType = type; mPosLockUp = posLockUp; mNegLockUp = negLockUp; mStiffX = stiff; mDamping = damping;
        }
        /// <summary>
        /// Creates a new instance of a Structural Spring Prop
        /// </summary>
        /// <param name="id">Unique integer defining spring property</param>
        /// <param name="name">Name of property</param>
        /// <param name="col">Visualisation colour</param>
        /// <param name="axis">Axis for Spring: 0-3 translation, 1-6 rotational</param>
        /// <param name="type">Type for Spring</param>
        /// <param name="stiff_x">Stiffness along axis if translational</param>
        /// <param name="curve_x">Id for curve functions at given stiff_x gauge</param>
        /// <param name="stiff_y">Stiffness along in-plane axis if translational</param>
        /// <param name="curve_y">Id for curve functions at given stiff_y gauge</param>
        /// <param name="stiff_z">Stiffness along axis</param>
        /// <param name="curve_z">Id for curve functions at given stiff_z gauge</param>
        /// <param name="stiff_xx">Stiffness about axis if rotational</param>
        /// <param name="curve_xx">Id for curve functions at given stiff_xx gauge</param>
        /// <param name="stiff_yy">Stiffness about in-plane axis if rotational</param>
        /// <param name="curve_yy">Id for curve functions at given stiff_yy gauge</param>
        /// <param name="stiff_zz">Stiffness about axis if rotational</param>
        /// <param name="curve_zz">Id for curve functions at given stiff_zz gauge</param>
        /// <param name="damping">Damping</param>
        public StructPropSpring(int id, string name, Color col, int axis, TYPE type, double stiff_x, int curve_x,
            double stiff_y, int curve_y, double stiff_z, int curve_z, double stiff_xx, int curve_xx, double stiff_yy, int curve_yy,
            double stiff_zz, int curve_zz, double damping) : base(id, name)
        {
            mColor = col;
            mAxis = axis; mType = type; mCurveTypeX = curve_x; mStiffX = stiff_x; mCurveTypeY = curve_y; mStiffY = stiff_y;
            mCurveTypeZ = curve_z; mStiffZ = stiff_z; mCurveTypeXX = curve_xx; mStiffXX = stiff_xx; mCurveTypeYY = curve_yy;
            mStiffYY = stiff_yy; mCurveTypeZZ = curve_zz; mStiffZZ = stiff_zz; mDamping = damping;
        }

        /// <summary>
        /// Creates a new instance of a Structural Spring Prop
        /// </summary>
        /// <param name="id">Unique integer defining spring property</param>
        /// <param name="name">Name of property</param>
        /// <param name="col">Visualisation colour</param>
        /// <param name="axis">Axis for Spring: 0-3 translation, 1-6 rotational</param>
        /// <param name="translation">Type of Spring (true – translation false – rotational)</param>
        /// <param name="curve_x">Id for curve functions at given stiff_x gauge</param>
        /// <param name="stiff_x">Stiffness along x-axis</param>
        /// <param name="curve_y">Id for curve functions at given stiff_y gauge</param>
        /// <param name="stiff_y">Stiffness along y-axis</param>
        /// <param name="curve_z">Id for curve functions at given stiff_z gauge</param>
        /// <param name="stiff_z">Stiffness along z-axis</param>
        /// <param name="damping">Damping</param>
        public StructPropSpring(int id, string name, Color col, int axis, bool translation, int curve_x, double stiff_x,
            int curve_y, double stiff_y, int curve_z, double stiff_z, double damping) : base(id, name)
        {
            mColor = col;
            // A translational spring fills the X, Y and Z slots, and a rotational one fills XX, YY
            // and ZZ. The other triple stays zero, as do its curve ids.
            mAxis = axis; mType = translation ? TYPE.TRAN : TYPE.ROTN;
            if ( translation)
            {
                mCurveTypeX = curve_x; mStiffX = stiff_x; mCurveTypeY = curve_y; mStiffY = stiff_y;
                mCurveTypeZ = curve_z; mStiffZ = stiff_z;
            }
            else
            {
                mCurveTypeXX = curve_x; mStiffXX = stiff_x; mCurveTypeYY = curve_y;
                mStiffYY = stiff_y; mCurveTypeZZ = curve_z; mStiffZZ = stiff_z;
            }
            mDamping = damping;
        }
        /// <summary>
        /// Creates a new instance of a Structural Spring Prop
        /// </summary>
        /// <param name="id">Unique integer defining spring property</param>
        /// <param name="name">Name of property</param>
        /// <param name="col">Visualisation colour</param>
        /// <param name="axis">Axis for Spring: 0-3 translation, 1-6 rotational</param>
        /// <param name="matrix">Stiffness matrix</param>
        /// <param name="damping">Damping</param>
        public StructPropSpring(int id, string name, Color col, int axis, StructSpringMatrix matrix, double damping) : base(id, name)
        {
            mColor = col;
            mAxis = axis;
            // Only the matrix id is kept, so the matrix must be registered under that id to be
            // found again.
            mStiffMatrix = matrix.ID; mType = TYPE.MATRIX; mDamping = damping;
        }
        internal static StructPropSpring Parse(string str) { return Parse(getFields(str)); }

        internal static StructPropSpring? Parse(List<string>? arrText)
        {
            if (arrText == null)
                return null;
            // The tag match ignores case and whitespace around the first field. The fields after
            // it are handled by initFromFields.
            if (String.Compare(arrText[0].Trim(), "SPRING", true) == 0)
            {
                // The default constructor is used, so id and name come only from initFromFields.
                StructPropSpring res = new StructPropSpring();
                res.initFromFields(arrText);
                return res;
            }
            return null;
        }

        protected override void initFromFields(List<string> arrText)
        {
        }
    }


    /// <summary>
    /// Represents StructPropMass objects
    /// </summary>
    public class StructPropMass : StructProp
    {
        internal int mIType;
        internal double mMass, mMassXX, mMassYY, mMassZZ;
        internal double mIPXX, mIPXY, mIPXZ;
        
        /// <summary>
        /// Default Constructor for `StructPropMass`
        /// </summary>
        public StructPropMass() { }

        internal StructPropMass(int id, string name, Color col, int type, double m, double mxx, double myy, double mzz, double a, double ixx, double iyy )
            : base(id, name)
        {
            mColor = col; mIType = type;
            mMass = m; mMassXX = mxx; mMassYY = myy; mMassZZ = mzz;
            // The parameters a, ixx and iyy are stored in order into mIPXX, mIPXY and mIPXZ.
            mIPXX = a; mIPXY = ixx; mIPXZ = iyy;
        }
        internal StructPropMass(int i, string name, double mass, Color col) : base(i, name)
        {
            mColor = col;
            mMass = mass;
        }

        internal static StructPropMass Parse(string str) { return Parse(getFields(str)); }

        internal static StructPropMass? Parse(List<string>? arrText)
        {
            if (arrText == null)
                return null;
            if (String.Compare(arrText[0].Trim(), "MASS", true) == 0)
            {
                int type = 0;
                // When field 3 is not "UNDEF", the type is read from it.
                if (String.Compare(arrText[3], "UNDEF", true) != 0)
                    type = int.Parse(arrText[3]);
                // An 11-field record places the seven values at fields 4 to 10; otherwise they sit
                // at fields 5 to 11, and at least 12 fields are required.
                if (arrText.Count == 11) // Older Mass output
                    return new StructPropMass(int.Parse(arrText[1]), arrText[2], Color.Empty, type, double.Parse(arrText[4], valleBex.ni), double.Parse(arrText[5], valleBex.ni),
                    double.Parse(arrText[6], valleBex.ni), double.Parse(arrText[7], valleBex.ni), double.Parse(arrText[8], valleBex.ni), double.Parse(arrText[9], valleBex.ni), double.Parse(arrText[10], valleBex.ni));
                return new StructPropMass(int.Parse(arrText[1]), arrText[2], Color.Empty, type, double.Parse(arrText[5], valleBex.ni), double.Parse(arrText[6], valleBex.ni),
                    double.Parse(arrText[7], valleBex.ni), double.Parse(arrText[8], valleBex.ni), double.Parse(arrText[9], valleBex.ni), double.Parse(arrText[10], valleBex.ni), double.Parse(arrText[11], valleBex.ni));
            }
            return null;
        }
    }
}
