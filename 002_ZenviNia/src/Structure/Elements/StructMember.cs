using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenviNia.Structure.Elements
{
    /// <summary>
    /// Abstract class for finite element analysis properties attributed to StructElements
    /// StructMember is a class defining properties of 1D members (beam, columns, wires, braces etc. and 2D members (slab, walls)
    /// A StructMember is a structural instance  made of a StructProperty, StructElements (created during meshing), StructGroup
    /// </summary>
    public class StructMember : StructElem
    {
        /// <summary> Enumeration to control the meshing option </summary>
        public enum MeshOption { MESH, SELF, NONE}
        /// <summary> Structure to define fire resistance parameters of the member </summary>
        public class MemberFireParams
        {
            /// <summary> Fire resistance time </summary>
            internal double ResistanceTime;
            /// <summary> Limiting temperature </summary>
            internal double Temperature;
            /// <summary>
            /// Default constructor
            /// </summary>
            public MemberFireParams() { }
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="fireResistance">Duration in minutes for which element will be prototected from fire, default 0 (no protection)</param>
            /// <param name="limitingTemperature">Critical temperature in oC</param>
            public MemberFireParams(double fireResistance, double limitingTemperature)
            {
              // Resistance time is in minutes, and 0 means unprotected; the temperature is in
              // degrees Celsius.
              ResistanceTime = fireResistance;
              Temperature = limitingTemperature;
            }
        }
        internal double mMeshSize;
        internal MeshOption mMeshOption;
        /// <summary>
        /// Copied from MemberFireParams by StructMember1d.setValues.
        /// </summary>
        internal double mResistanceTime;
        internal double mTemperature;
        /// <summary>
        /// Shared with the attribute object it came from, not copied.
        /// </summary>
        internal MemberTimeExposureParams mTimeParams;
        internal Exposure mExposure;
        /// <summary> Converts a 2D element type to the member type </summary>
        protected static MemberType convert(StructMember2d.ELEM2DTYPE type)
        {
            // Any 2D type not listed, including an unrecognised value, maps to GENERIC_2D.
            switch (type)
            {
                case StructMember2d.ELEM2DTYPE.SLAB:
                    return MemberType.SLAB;
                case StructMember2d.ELEM2DTYPE.WALL:
                    return MemberType.WALL;
                case StructMember2d.ELEM2DTYPE.VOID_CUTTER_2D:
                    return MemberType.VOID_CUTTER_2D;
            }
            return MemberType.GENERIC_2D;
        }
        /// <summary> Structure to define meshing parameters for the member</summary>
        public class MemberMeshParams
        {
            /// <summary> Target element size for meshing</summary>
            internal double TargetMeshSize;
            /// <summary> Flag to include part in global mesh as an intersector</summary>
            internal bool IsIntersector = true;

            /// <summary>
            /// Default constructor
            /// </summary>
            public MemberMeshParams() { }
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="targetMeshSize">Target element size for meshing</param>
            /// <param name="isIntersector">Flag to include part in global mesh as an intersector</param>
            public MemberMeshParams(double targetMeshSize, bool isIntersector)
            {
                TargetMeshSize = targetMeshSize;
                IsIntersector = isIntersector;
            }
        }
        /// <summary> Enumeration to define the exposure setting for thermal analysis </summary>
        public enum Exposure {ALL, THREE, TOP_BOT, SIDES, ONE, NONE };

        internal MemberType mType = MemberType.GENERIC_1D;

        /// <summary> Enumeration to define Member Types within forward analytis software</summary>
        public enum MemberType { BEAM,COLUMN,GENERIC_1D,SLAB,WALL,GENERIC_2D, VOID_CUTTER_1D, VOID_CUTTER_2D};

        /// <summary>
        /// Defaults to group 1 and is separate from the GroupID declared on StructElementBase.
        /// </summary>
        private int mGroup = 1;
        /// <summary> Group ID used for this member</summary>
        public int Group { get => mGroup; set => mGroup = value; }
        /// <summary> Structure to define time and exposure parameters of the member </summary>
        public class MemberTimeExposureParams
        {
            /// <summary> Creation time </summary>
            public int Creation;
            /// <summary> Start of drying </summary>
            public int DryingStart;
            /// <summary> Start of loading </summary>
            public int LoadingStart;
            /// <summary> Time destroyed </summary>
            public int Destroyed;
            /// <summary> Exposure setting </summary>
            public Exposure mExposure;
            /// <summary> Default constructor</summary>
            public MemberTimeExposureParams() { }
            /// <summary> Constructor </summary>
            /// <param name="creation">Creation time </param>
            /// <param name="dryingStart">Start of drying </param>
            /// <param name="loadingStart">Start of loading </param>
            /// <param name="destroyed">Time destroyed </param>
            /// <param name="exposure">Exposure setting </param>
            public MemberTimeExposureParams(int creation, int dryingStart, int loadingStart, int destroyed, Exposure exposure)
            {
                Creation = creation;
                DryingStart = dryingStart;
                LoadingStart = loadingStart;
                Destroyed = destroyed;
                mExposure = exposure;
            }
            /// <summary> Default string representation </summary>
            public static string NullString()
                {
                // Fixed default text in the same field order as ToString: creation, drying start,
                // loading start, destroyed.
                return "0.0          0.0            180.0          180.0";
            }
            /// <summary> string representation</summary>
            /// <returns>string representation </returns>
            public override string ToString()
            {
                // Exposure is not included in the text; only the four times appear, separated by
                // spaces, e.g. "0 7 28 180".
                return Creation.ToString(valleBex.ni) + " " + DryingStart.ToString(valleBex.ni) + " " + LoadingStart.ToString(valleBex.ni) + " " + Destroyed.ToString(valleBex.ni);
            }
        }
        internal bool IncludeInAnalysis = true;

        /// <summary> Default constructor</summary>
        public StructMember() : base() { }
        internal StructMember(int i) : base(i) { }
        internal static StructMember Parse(string str, StructureAnalysisModel model)
        {
           return Parse(getFields(str));
        }
        internal static StructMember Parse(List<string> fields)
        {
            if (fields == null)
                return null;
            // Both branches return null, so no field list produces a member here.
            if (string.Compare(fields[0].ToUpper(), "MEMB", true) == 0)
                return null;
            return null;
        }
        internal string MemberTypeString(MemberType t)
        {
            string s = t.ToString();
            // Switches on the member's own mType, not on the argument t, so the result depends on
            // both.
            switch (mType)
            {
                // These types get their analysis keywords; every other type uses its enum name,
                // e.g. BEAM stays "BEAM".
                case MemberType.GENERIC_1D:
                    s = "1D_GENERIC";
                    break;
                case MemberType.VOID_CUTTER_2D:
                    s = "2D_CUTTER";
                    break;
                case MemberType.GENERIC_2D:
                    s = "2D_GENERIC";
                    break;
            }
            return s;
        }
    }
}
