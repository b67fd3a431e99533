using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.Elements
{
    /// <summary>
    /// Class defining 1D members such as beams, columns, bracings, walls etc.
    /// A StructMember is a structural instance defining the position of the member, its role in an analysis model, elements of which the member is composed, its property definition etc. 
    /// </summary>
    public class StructMember1d : StructMember
    {
        /// <summary> Structure consisting of values for axial, bending mayor axis and bending minor axis with regard to effective length</summary>
        public class MemberEffectiveLength
        {
            /// <summary> Effective length for bending about axis 1</summary>
            public double mAboutY = 1;
            /// <summary> Effective length for bending about axis 2</summary>
            public double mAboutZ = 1;
            /// <summary> Effective length for lateral torsional buckling</summary>
            public double mLateralTorsion = 1;
            
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="aboutY">Effective length about axis 1</param>
            /// <param name="aboutZ">Effective length about axis 2</param>
            /// <param name="lateralTorsion">Effective length for lateral torsion</param>
            public MemberEffectiveLength(double aboutY, double aboutZ, double lateralTorsion)
            {
                mAboutY = aboutY;
                mAboutZ = aboutZ;
                mLateralTorsion = lateralTorsion;
            }
            /// <summary>
            /// string representation
            /// </summary>
            /// <returns>string representation</returns>
            public override string ToString()
            {
                // The text ends with a trailing space after the lateral torsional value.
                return "LENGTHEFF_2D " + mAboutY.ToString(valleBex.ni) + " " + mAboutZ.ToString(valleBex.ni) + " " + mLateralTorsion.ToString(valleBex.ni) + " ";
            }
        }
        /// <summary>
        /// StructMember1d Enumeration of possible member types
        /// </summary>
        public enum ELEM1DTYPE { BAR, BEAM, CABLE, LINK, SPACER, STRUT, TIE};
        internal ELEM1DTYPE mELEM1DTYPE;

        /// <summary>
        /// Both ends default to Free until setValues supplies restraints.
        /// </summary>
        internal StructMemberEnd.Restraint mRestraint1EffectiveLength = StructMemberEnd.Restraint.Free;
        internal StructMemberEnd.Restraint mRestraint2EffectiveLength = StructMemberEnd.Restraint.Free;
        internal int mMemberIndex;
        internal int mRestraintEnd1;
        internal int mRestraintEnd2;
        internal double mLoadHeight = 0;
        internal LOADREF mLoadRef = LOADREF.SHR_CENTRE;
        private bool mUseLocalAxis = true;
        internal bool mAutoOffsetXEnd1 = true;
        internal bool mAutoOffsetXEnd2 = true;
        internal MemberEffectiveLength mEffectiveLength;
        internal double mOffsetX1;
        internal double mOffsetX2;
        internal double mOffsetY;
        internal double mOffsetZ;
        /// <summary> Enumeration to define the offset reference point for related load, default is shear centre</summary>
        public enum LOADREF { SHR_CENTRE, TOP_FLANGE, BOT_FLANGE, };
        
        /// <summary>
        /// Enumeration to define member material
        /// </summary>
        public enum MembMaterial { STEEL, CONCRETE, UNDEF };
        internal MembMaterial mMaterialType = MembMaterial.UNDEF;        
        internal int orientationNode = 1;
        internal int releaseIndex = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public StructMember1d() : base() { }
        internal StructMember1d(int i) : base(i) { }
        /// <summary>
        /// NodeA and NodeB go through the setters, which write into the node array created by the
        /// base constructor.
        /// </summary>
        internal StructMember1d(int index, StructMember.MemberType type, int prop, int node0, int node1) : base(index)
        {
            propID = prop;
            mType = type;
            NodeA = node0;
            NodeB = node1;
        }
        internal static StructMember1d Parse(string str, StructureAnalysisModel model)
        {
            return Parse(StructObj.getFields(str));            
        }
        internal static StructMember1d Parse(List<string> fields)
        {
            if (fields == null)
                return null;
            int offset = 0;
            // getString reads the first field starting at offset 0; as with the base Parse, every
            // path returns null.
            if (string.Compare(getString(fields[0], ref offset), "MEMB", true) == 0)
                return null;
            return null;
        }
        /// <summary> Structure to define Steel Beam Attributes </summary>
        public class StructMember1dAtts
        {
            /// <summary> Restraint at 1st node along the members releases</summary>
            public StructMemberEnd.Restraint mRestraint1;
            /// <summary> Restraint at 2nd node along the members releases</summary>
            public StructMemberEnd.Restraint mRestraint2;
            /// <summary> Restraint at 1st node along the members releases</summary>
            public int mRestraintEnd1;
            /// <summary> Restraint at 2nd node along the members releases</summary>
            public int mRestraintEnd2;
            /// <summary> Effective length for member design</summary>
            public MemberEffectiveLength mEffectiveLength;
            /// <summary> Use automatic x offset for end 1 connection</summary>
            public bool mAutoOffsetXEnd1;
            /// <summary> Use automatic x offset for end2 connection</summary>
            public bool mAutoOffsetXEnd2;
            /// <summary> Height of application for unfactored load relative to nodal origin</summary>
            public double mLoadHeight;
            /// <summary> Location of load at the top / middle / bottom flange</summary>
            public LOADREF mLoadRef;
            /// <summary> Type of Member</summary>
            public StructMember.MemberType mType = StructMember.MemberType.GENERIC_1D;
            /// <summary> StructMember Mesh Parameters used during meshing</summary>
            public StructMember.MemberMeshParams mMeshParams = new StructMember.MemberMeshParams();
            /// <summary> StructMember Fire Protection Params </summary>
            public StructMember.MemberFireParams mFireParams = new StructMember.MemberFireParams();
            /// <summary> StructMember Time Exposure Parameters </summary>
            public StructMember.MemberTimeExposureParams mTimeExposureParams = new StructMember.MemberTimeExposureParams();
            /// <summary> Default constructor</summary>
            public StructMember1dAtts() { }
            /// <summary> Constructor</summary>
            /// <param name="restraintEnd1">StructSteelRestraint Id referenced for restraints at Release1 </param>
            /// <param name="restraintEnd2">StructSteelRestraint Id referenced for restraints at Release2 </param>
            /// <param name="effectiveLength">Effective length for member design</param>
            /// <param name="autoOffsetX1">Use automatic x offset for end 1 connection</param>
            /// <param name="autoOffsetX2">Use automatic x offset for end2 connection</param>
            /// <param name="type">Type of Member</param>
            /// <param name="loadHeight">Height of application for unfactored load relative to nodal origin</param>
            /// <param name="loadRef">Location of load at the top / middle / bottom flange</param>
            /// <param name="meshParams">StructMember Mesh Parameters used during meshing</param>
            /// <param name="fireParams">StructMember Fire Protection Params </param>
            /// <param name="timeParams">StructMember Time Exposure Parameters </param>
            public StructMember1dAtts(StructMemberEnd.Restraint restraintEnd1, StructMemberEnd.Restraint restraintEnd2, MemberEffectiveLength effectiveLength, bool autoOffsetX1, bool autoOffsetX2, MemberType type, double loadHeight, LOADREF loadRef, StructMember.MemberMeshParams meshParams, StructMember.MemberFireParams fireParams, StructMember.MemberTimeExposureParams timeParams)
                : this(effectiveLength, autoOffsetX1, autoOffsetX2, type, loadHeight, loadRef, meshParams, fireParams, timeParams)
            {
                // The chained private constructor runs first, so the shared fields are already set
                // when the end restraints are assigned.
                mRestraint1 = restraintEnd1;
                mRestraint2 = restraintEnd2;
            }
            /// <summary> Constructor</summary>
            /// <param name="restraintEnd1">StructSteelRestraint Id referenced for restraints at Release1 </param>
            /// <param name="restraintEnd2">StructSteelRestraint Id referenced for restraints at Release2 </param>
            /// <param name="effectiveLength">Effective length for member design</param>
            /// <param name="autoOffsetX1">Use automatic x offset for end 1 connection</param>
            /// <param name="autoOffsetX2">Use automatic x offset for end2 connection</param>
            /// <param name="type">Type of Member</param>
            /// <param name="loadHeight">Height of application for unfactored load relative to nodal origin</param>
            /// <param name="loadRef">Location of load at the top / middle / bottom flange</param>
            /// <param name="meshParams">StructMember Mesh Parameters used during meshing</param>
            /// <param name="fireParams">StructMember Fire Protection Params </param>
            /// <param name="timeParams">StructMember Time Exposure Parameters </param>
            [Obsolete("Superseded GSA10.1")]
            public StructMember1dAtts(int restraintEnd1, int restraintEnd2, MemberEffectiveLength effectiveLength, bool autoOffsetX1, bool autoOffsetX2, MemberType type, double loadHeight, LOADREF loadRef, StructMember.MemberMeshParams meshParams, StructMember.MemberFireParams fireParams, StructMember.MemberTimeExposureParams timeParams)
                  : this(effectiveLength, autoOffsetX1, autoOffsetX2, type, loadHeight, loadRef, meshParams, fireParams, timeParams)
            {
                // The end restraints are left at their enum default in this overload; only the
                // integer restraint ids are set.
                mRestraintEnd1 = restraintEnd1;
                mRestraintEnd2 = restraintEnd2;
                
            }
            /// <summary>
            /// The parameter objects are stored by reference, and any of them may be null here;
            /// setValues then reads their fields and would throw.
            /// </summary>
            private StructMember1dAtts(MemberEffectiveLength effectiveLength, bool autoOffsetX1, bool autoOffsetX2, MemberType type, double loadHeight, LOADREF loadRef, StructMember.MemberMeshParams meshParams, StructMember.MemberFireParams fireParams, StructMember.MemberTimeExposureParams timeParams)
            {
                mType = type;
                mEffectiveLength = effectiveLength;
                mAutoOffsetXEnd1 = autoOffsetX1;
                mAutoOffsetXEnd2 = autoOffsetX2;                
                mLoadHeight = loadHeight;
                mLoadRef = loadRef;

                mMeshParams = meshParams;
                mFireParams = fireParams;
                mTimeExposureParams = timeParams;
            }
        }
        internal void setValues(StructMember1dAtts x, ELEMTYPE elemType)
        {
            // All four restraint fields are copied whichever constructor built x, so the ones it
            // did not set carry their defaults.
            mRestraint1EffectiveLength = x.mRestraint1;
            mRestraint2EffectiveLength = x.mRestraint2;
            mRestraintEnd1 = x.mRestraintEnd1;
            mRestraintEnd2 = x.mRestraintEnd2;
            mEffectiveLength = x.mEffectiveLength;
            mAutoOffsetXEnd1 = x.mAutoOffsetXEnd1;
            mAutoOffsetXEnd2 = x.mAutoOffsetXEnd2;
            mLoadHeight = x.mLoadHeight;
            mLoadRef = x.mLoadRef;
            mType = x.mType;
           
            // Only the mesh size and intersector flag are taken, and the flag is stored as
            // IncludeInAnalysis.
            mMeshSize = x.mMeshParams.TargetMeshSize;
            IncludeInAnalysis = x.mMeshParams.IsIntersector;

            mResistanceTime = x.mFireParams.ResistanceTime;
            mTemperature = x.mFireParams.Temperature;

            // The time parameter object is shared, and its exposure value is also copied into
            // mExposure at this moment.
            mTimeParams = x.mTimeExposureParams;
            mExposure = x.mTimeExposureParams.mExposure;

            // The element type is matched to ELEM1DTYPE by name; when no name matches, TryParse
            // still writes the out value, so mELEM1DTYPE becomes the first value, BAR.
            System.Enum.TryParse(elemType.ToString(),out mELEM1DTYPE);
        }
    }   
}
