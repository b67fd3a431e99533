/*
 * Describes a link section that holds six degree-of-freedom and fixity flags, mass, rotational
 * inertias, and spring length and area. convert writes only weight and mass data and spring data
 * to the SAP link property, scaling the length by the factor and the area by its square, and
 * always returns true. The nested StiffnessOptions and LinearDirParameters classes only hold
 * settings.
 */
using CSiAPIv1;
using ZenviNia.Structure.Props;
using System;
using static ZenviNia.Structure.StructureAnalysisModel;

namespace ZenviNia.Structure.SAP
{
    [Serializable]
    public class SAPSectLink : SAPSect
    {
        /// <summary>
        /// Six flags per array, with the first three set true by default.
        /// </summary>
        internal bool[] mDOF = new bool[6] { true, true, true, false, false, false };
        internal bool[] mFixity = new bool[6] { true, true, true, false, false, false };
        internal double mWeight = 0;
        internal double mStiffness = 0;
        internal double mMass = 0;
        internal double mRotation1Inertia = 0;
        internal double mRotation2Inertia = 0;
        internal double mRotation3Inertia = 0;
        /// <summary>
        /// Distances from the J end to the U2 and U3 shear springs.
        /// </summary>
        internal double mDJ2 = 0, mDJ3 = 0;
        /// <summary>
        /// Spring length and area both default to 1 before scaling.
        /// </summary>
        internal double mSpringLength = 1;
        internal double mSpringArea = 1;
        internal bool mOptionA = true;
        internal bool mOptionB = true;

        /// <summary>
        /// Holds two settable enum choices and a damping factor that defaults to 1. ToString
        /// formats the factor with valleBex.niDOT.
        /// </summary>
        public class StiffnessOptions
        {
            public enum StiffnessLinearModalLoadCases
            {
                EffectivefromZero,
                Nonlinear,
                Effective
            }
            StiffnessLinearModalLoadCases mLinearModalLoadCases;

            public enum StiffnessViscousDamping
            {
                Initial,
                Tangent,
                Effective
            }
            StiffnessViscousDamping mViscousDamping;
            public double mDampingFactor { get; set; } = 1;

            public StiffnessLinearModalLoadCases mStiffnessLinearModalLoadCases
            {
                get
                {
                    return mLinearModalLoadCases;
                }

                set
                {
                    mLinearModalLoadCases = value;
                }
            }

            public StiffnessViscousDamping mStiffnessViscousDamping
            {
                get
                {
                    return mViscousDamping;
                }

                set
                {
                    mViscousDamping = value;
                }
            }

            public StiffnessOptions()
            {
            }
            public override string ToString()
            {
                return "StiffnessLinearModalLoadCases: " + mStiffnessLinearModalLoadCases.ToString() + ", StiffnessViscousDamping: " + mStiffnessViscousDamping.ToString() + ", DampingFactor: " + mDampingFactor.ToString(valleBex.niDOT);
            }
        }

        public class LinearDirParameters
        {
            public double Ke;
            public double Ce;

            public LinearDirParameters()
            {

            }

        }
        #region Constructors
        /// <summary>
        /// Keeps every field at its default value.
        /// </summary>
        internal SAPSectLink(int id, string name) : base(id, name, "")
        {
        }
        public SAPSectLink(int id, string name, bool[] dof, bool[] fixity, double massM, double rot1MLL, double rot2MLL, double rot3MLL, double springLength, double springArea, string notes): base(id,name, "")
        {
            mDOF = dof;
            mFixity = fixity;
            mMass = massM;
            mRotation1Inertia = rot1MLL;
            mRotation2Inertia = rot2MLL;
            mRotation3Inertia = rot3MLL;
            mSpringLength = springLength;
            mSpringArea = springArea;
            mNote = notes;
        }
        /// <summary>
        /// Leaves the mass, inertias and spring values at their defaults.
        /// </summary>
        public SAPSectLink(int id, string name, bool[] dof, bool[] fixity, string notes) : base(id, name, "")
        {
            mDOF = dof;
            mFixity = fixity;
            mNote = notes;
        }
        #endregion

        /// <summary>
        /// Empty override that does not call the base, so a link builds no structural property.
        /// </summary>
        public override void initSection(bool genGeometry)
        {
        }
        internal override bool convert(cSapModel model, BakeOptions options, BakeFactory factory)
        {
            foreach (double scaling in new double[1] { options.factor })
            {
                // Weight is always sent as 0. The call is skipped when mass and all three inertias
                // are zero or negative.
                if (mMass > 0 || mRotation1Inertia > 0 || mRotation2Inertia > 0 || mRotation3Inertia > 0)
                    model.PropLink.SetWeightAndMass(mName, 0, mMass, mRotation1Inertia, mRotation2Inertia, mRotation3Inertia);
                // Example: with factor 1000, a length of 1 becomes 1000 and an area of 1 becomes
                // 1,000,000. Return codes are ignored.
                model.PropLink.SetSpringData(mName, mSpringLength * scaling, mSpringArea * scaling * scaling);
            }
            return true;
        }
    }
}
