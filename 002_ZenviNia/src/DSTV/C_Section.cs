/*
 * Converts DSTV cross-section and element records between text lines and objects, and feeds them
 * into an IFC structural analysis model. Cross_Section is built either from a structure profile by
 * Create or from a line by Parse, and BuildStringSTEP writes its fields back in the same order
 * Parse reads them. Cross_Section.AddIfcEntity turns a section into an IfcProfileDef with a
 * mechanical property set and registers it in the conversion's profile map under its StepId.
 * Element keeps its nodes, third-node vertex, sections and material only as step ids and resolves
 * them through Database on every access. Element.AddIfcEntity only queues the element, and ToIFC
 * builds the curve member from connections and a profile usage that the caller supplies.
 */
namespace ZenviNia.DSTV
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using ZenviNia.STEP;
    using ZenviNia.Ifc;

    using rg = Rhino.Geometry;

    using Structure = ZenviNia.Structure;

    /// <summary>Cross_Section entity corresponds with IfcProfileDef</summary>
    public class Cross_Section : BaseClassDSTV
    {
        /// <summary>
        /// int.MinValue is the value before a number is assigned by a caller or read by Parse.
        /// </summary>
        private int mNR = int.MinValue;
        /// <summary>Cross_Section Number</summary>
        public int NR { get { return mNR; } set { mNR = value; } }

        private Cross_SectionTypeEnum mTYPE = Cross_SectionTypeEnum.CSE;
        /// <summary>Cross_Section Type</summary>
        public Cross_SectionTypeEnum TYPE { get { return mTYPE; } set { mTYPE = value; } }

        /// <summary>
        /// Has no property; it is only written by BuildStringSTEP and read back by Parse.
        /// </summary>
        private int mFAM = int.MinValue;
        private string mBEZ = "";
        /// <summary>Cross_Section Name</summary>
        public string BEZ { get { return mBEZ; } set { mBEZ = value; } }

        private string mREIHE = "";
        /// <summary>Cross_Section Reihe</summary>
        public string REIHE { get { return mREIHE; } set { mREIHE = value; } }

        /// <summary>
        /// Every numeric field starts as NaN. Create fills only a few of them, so the rest stay
        /// NaN, and AddIfcEntity uses NaN to tell which values it may copy.
        /// </summary>
        private double mC1 = double.NaN, mC2 = double.NaN, mW1 = double.NaN, mW2 = double.NaN, mRK = double.NaN, mRS = double.NaN, mRG = double.NaN, mRE = double.NaN, mAL = double.NaN, mWT = double.NaN, mWEPK = double.NaN
            , mWEPO = double.NaN, mIT = double.NaN, mINK = double.NaN, mINO = double.NaN, mII = double.NaN, mIIK = double.NaN, mIIO = double.NaN, mER = double.NaN, mEP = double.NaN, mIVT = double.NaN, mIW = double.NaN, mIWSS = double.NaN;
        private double mIPK = double.NaN, mIPO = double.NaN, mIYK = double.NaN, mIYO = double.NaN, mIZK = double.NaN, mIZO = double.NaN, mAG = double.NaN, mAS = double.NaN, mU = double.NaN, mUB = double.NaN, mHT = double.NaN, mHS = double.NaN, mHG = double.NaN, mRINM = double.NaN, mRIND = double.NaN, mRINH = double.NaN;
        private double mIYZ = double.NaN, mField41 = double.NaN, mField42 = double.NaN, mField43 = double.NaN, mField44 = double.NaN, mField45 = double.NaN;
        /// <summary>
        /// Used by the static Parse. It passes no database to the base constructor.
        /// </summary>
        internal Cross_Section() : base() { }
        internal Cross_Section(DatabaseDSTV db, string bez) : base(db)
        {
            mBEZ = bez;
        }

        /// <summary>
        /// Maps the profile's property type to a DSTV type code and copies dimensions into the
        /// fixed fields: height to C1, width to C2, web thickness to W1, flange thickness to W2 and
        /// root radius to RS, where the type has them. A profile of any other type falls back to SO
        /// with only its generic height and width.
        /// </summary>
        internal static Cross_Section Create(DatabaseDSTV db, Structure.Props.StructPropSec pSec)
        {
            switch (pSec.StructProperty)
            {
                // The guard keeps StructINUFlange values out of this case so they reach the next
                // one, which also writes ER and IVT.
                case Structure.Props.StructIProperties ip when !(ip is Structure.Props.StructINUFlange):
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.I, mC1 = ip.h, mC2 = ip.b, mW2 = ip.tf, mW1 = ip.tw, mRS = ip.r };
                case Structure.Props.StructINUFlange ip2:
                    // IVT stores half of the height not covered by mStraightWebDepth. For example, h = 300 and
                    // mStraightWebDepth = 260 give IVT = 20.
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.I, mC1 = ip2.h, mC2 = ip2.b, mW2 = ip2.tf, mW1 = ip2.tw, mRS = ip2.r, mER = ip2.mFlangeEdgeRadius, mIVT = (ip2.h - ip2.mStraightWebDepth) / 2 };
                // An angle gets a single thickness in W1, and W2 stays NaN.
                case Structure.Props.StructAngleProperties aS:
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.L, mC1 = aS.h, mC2 = aS.b, mW1 = aS.tw, mRS = aS.mFilletRadius, mER = aS.mEdgeRadius };
                // The guard sends StructCProperties values to the C case below instead of this U
                // case.
                case Structure.Props.StructChannelProperties cP when !(cP is Structure.Props.StructCProperties):
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.U, mC1 = cP.h, mC2 = cP.b, mW1 = cP.tw, mW2 = cP.tf, mRS = cP.mRootRadius};
                case Structure.Props.StructCProperties cP:
                    // The girth is set on a copy, so the caller's dimension object keeps its own.
                    // mGirth is not used in the section built here.
                    cP = new Structure.Props.StructCProperties(cP) { mGirth = 15 };
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.C, mC1 = cP.h, mC2 = cP.b, mW1 = cP.tw, mRS = cP.mRootRadius};
                // For a hollow circle, C1 holds the diameter and C2 the wall thickness. A solid
                // circle below fills only C1.
                case Structure.Props.StructCHSProperties chs:
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.RO, mC1 = chs.d, mC2 = chs.t };
                case Structure.Props.StructCircProperties circ:
                    return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.RU, mC1 = circ.d };
            }
            // A null StructProperty matches none of the type patterns and reaches this line, where
            // reading mh throws a NullReferenceException.
            return new Cross_Section(db, pSec.Name) { TYPE = Cross_SectionTypeEnum.SO, mC1 = pSec.StructProperty.mh, mC2 = pSec.StructProperty.mb };

        }

        protected override string BuildStringSTEP()
        {
            // The builder starts with NR, and each later field is added with a leading comma. The
            // field count and order must therefore stay in step with Parse.
            StringBuilder sb = new StringBuilder(ParserSTEP.IntOptionalToString(mNR));
            sb.Append("," + mTYPE.ToString());
            sb.Append("," + ParserSTEP.IntOptionalToString(mFAM));
            // BEZ and REIHE are quoted, and both are read back with StripString. An empty BEZ is
            // written as '' rather than $, because only null gives $.
            sb.Append("," + (mBEZ == null ? "$" : "'" + mBEZ + "'"));
            // For REIHE the test is the empty string, so the default "" is written as $. A null
            // REIHE would be written inside quotes.
            sb.Append("," + (mREIHE == "" ? "$" : "'" + mREIHE + "'"));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mC1));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mC2));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mW1));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mW2));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRS));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mER));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRG));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRE));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mAL));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mWT));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mWEPK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mWEPO));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIT));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mINK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mINO));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIVT));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mII));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIIK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIIO));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mEP));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIW));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mAG));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIYK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIYO));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIZK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIZO));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIYZ));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIWSS));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIPK));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mIPO));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mAS));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mU));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mUB));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mHT));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mHS));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mHG));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRINM));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRIND));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mRINH));
            // The five trailing fields have no properties. They are only carried from Parse to
            // output.
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mField41));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mField42));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mField43));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mField44));
            sb.Append("," + ParserSTEP.DoubleOptionalToString(mField45));
            return sb.ToString();
        }

        /// <summary>
        /// Creates the object without a database and reads the whole string from position zero.
        /// </summary>
        internal static Cross_Section Parse(String str)
        {
            Cross_Section dsec = new Cross_Section();
            int pos = 0; dsec.Parse(str, ref pos, str.Length);
            return dsec;
        }
        /// <summary>
        /// Each Strip call reads one field starting at pos and moves pos past it. The fields must
        /// be read in exactly the order BuildStringSTEP writes them.
        /// </summary>
        protected void Parse(String str, ref int pos, int len)
        {
            mNR = ParserSTEP.StripInt(str, ref pos, len);
            // Dots are removed so that an enumeration written in dotted form, such as .I., is
            // matched as I.
            string type = ParserSTEP.StripField(str, ref pos, len).Replace(".", "");
            // The return value is ignored. If the text names no member, TryParse still writes the
            // enum's zero value into mTYPE, so the CSE initial value does not survive.
            Enum.TryParse(type, true, out mTYPE);
            mFAM = ParserSTEP.StripLink(str, ref pos, len);
            mBEZ = ParserSTEP.StripString(str, ref pos, len);
            mREIHE = ParserSTEP.StripString(str, ref pos, len);
            mC1 = ParserSTEP.StripDouble(str, ref pos, len);
            mC2 = ParserSTEP.StripDouble(str, ref pos, len);
            mW1 = ParserSTEP.StripDouble(str, ref pos, len);
            mW2 = ParserSTEP.StripDouble(str, ref pos, len);
            mRS = ParserSTEP.StripDouble(str, ref pos, len);
            mER = ParserSTEP.StripDouble(str, ref pos, len);
            mRK = ParserSTEP.StripDouble(str, ref pos, len);
            mRG = ParserSTEP.StripDouble(str, ref pos, len);
            mRE = ParserSTEP.StripDouble(str, ref pos, len);
            mAL = ParserSTEP.StripDouble(str, ref pos, len);
            mWT = ParserSTEP.StripDouble(str, ref pos, len);
            mWEPK = ParserSTEP.StripDouble(str, ref pos, len);
            mWEPO = ParserSTEP.StripDouble(str, ref pos, len);
            mIT = ParserSTEP.StripDouble(str, ref pos, len);
            mINK = ParserSTEP.StripDouble(str, ref pos, len);
            mINO = ParserSTEP.StripDouble(str, ref pos, len);
            mIVT = ParserSTEP.StripDouble(str, ref pos, len);
            mII = ParserSTEP.StripDouble(str, ref pos, len);
            mIIK = ParserSTEP.StripDouble(str, ref pos, len);
            mIIO = ParserSTEP.StripDouble(str, ref pos, len);
            mEP = ParserSTEP.StripDouble(str, ref pos, len);
            mIW = ParserSTEP.StripDouble(str, ref pos, len);
            mAG = ParserSTEP.StripDouble(str, ref pos, len);
            mIYK = ParserSTEP.StripDouble(str, ref pos, len);
            mIYO = ParserSTEP.StripDouble(str, ref pos, len);
            mIZK = ParserSTEP.StripDouble(str, ref pos, len);
            mIZO = ParserSTEP.StripDouble(str, ref pos, len);
            mIYZ = ParserSTEP.StripDouble(str, ref pos, len);
            mIWSS = ParserSTEP.StripDouble(str, ref pos, len);
            mIPK = ParserSTEP.StripDouble(str, ref pos, len);
            mIPO = ParserSTEP.StripDouble(str, ref pos, len);
            mAS = ParserSTEP.StripDouble(str, ref pos, len);
            mU = ParserSTEP.StripDouble(str, ref pos, len);
            mUB = ParserSTEP.StripDouble(str, ref pos, len);
            mHT = ParserSTEP.StripDouble(str, ref pos, len);
            mHS = ParserSTEP.StripDouble(str, ref pos, len);
            mHG = ParserSTEP.StripDouble(str, ref pos, len);
            mRINM = ParserSTEP.StripDouble(str, ref pos, len);
            mRIND = ParserSTEP.StripDouble(str, ref pos, len);
            mRINH = ParserSTEP.StripDouble(str, ref pos, len);
            mField41 = ParserSTEP.StripDouble(str, ref pos, len);
            mField42 = ParserSTEP.StripDouble(str, ref pos, len);
            mField43 = ParserSTEP.StripDouble(str, ref pos, len);
            mField44 = ParserSTEP.StripDouble(str, ref pos, len);
            mField45 = ParserSTEP.StripDouble(str, ref pos, len);
        }

        internal override void AddIfcEntity(IfcStructuralAnalysisModel sam, DatabaseDSTV.IfcConversion hash)
        {
            // The profile is named from BEZ, or from REIHE when BEZ is null or empty.
            IfcProfileDef pd = new IfcProfileDef(sam.mDatabase, string.IsNullOrEmpty(BEZ) ? REIHE : BEZ);
            Pset_ProfileMechanical pset = new Pset_ProfileMechanical(pd);
            // Only area, the Y moment of inertia and the YZ product are copied, and each only when
            // it is not NaN.
            if (!double.IsNaN(mAG))
                pset.CrossSectionArea = mAG;
            // IYO takes priority over IYK. For example, if IYO is NaN and IYK is 8360,
            // MomentOfInertiaY becomes 8360.
            if (!double.IsNaN(mIYO))
                pset.MomentOfInertiaY = mIYO;
            else if (!double.IsNaN(mIYK))
                pset.MomentOfInertiaY = mIYK;
            if (!double.IsNaN(mIYZ))
                pset.MomentOfInertiaYZ = mIYZ;
            // The key is this section's StepId, the same id that Element.mQKS and mQKE store.
            hash.mProfiles.Add(StepId, pd);
        }
    }

    public class Element : BaseClassDSTV
    {
        private int mNR = int.MinValue;

        /// <summary>
        /// Step ids of the end nodes. N resolves them, and the N setter overwrites the first two
        /// entries in place, so the list must already hold two. The parameterless constructor
        /// leaves it empty.
        /// </summary>
        private List<int> mGKNR = new List<int>();

        /// <summary>
        /// Step id of the vertex returned by K. ReferenceVector uses it to orient the member.
        /// </summary>
        private int mKOORD = int.MinValue;
        private double mINIDEH = double.NaN;
        private int mRST = int.MinValue;

        /// <summary>Element Number</summary>
        public int NR { get { return mNR; } set { mNR = value; } }
        /// <summary>Coord Number at node 1 and node 2</summary>
        public List<Node> N { get{ return mGKNR.ConvertAll(GetNode); } set { mGKNR[0] = value[0].StepId; mGKNR[1] = value[1].StepId; } }

        /// <summary>Node 3</summary>
        public Vertex K
        {
            // Lookups use as, so an id that points at an entity of another type yields null
            // instead of throwing.
            get { return Database[mKOORD] as Vertex; }
            set { mKOORD = value.StepId; }
        }

        /// <summary>
        /// Step ids of the sections at the start and end. The full constructor sets both, and they
        /// may be the same section.
        /// </summary>
        private int mQKS, mQKE;
        /// <summary>
        /// The full constructor stamps this with the creation time in yyyyMMdd.hhmmss form.
        /// </summary>
        private string mTYPPROF;
        /// <summary>Cross-Section </summary>
        public Cross_Section CS1
        {
            get { return Database[mQKS] as Cross_Section; }
            set { mQKS = value.StepId; }
        }
        /// <summary>Cross-Section at End 2</summary>
        public Cross_Section CS2
        {
            get { return Database[mQKE] as Cross_Section; }
            set { mQKE = value.StepId; }
        }
        /// <summary>
        /// Step id of the material, resolved by MAT.
        /// </summary>
        private int mWST;
        /// <summary>Material</summary>
        public Material MAT
        {
            get { return Database[mWST] as Material; }
            set { mWST = value.StepId; }
        }

        private ElementTypeEnum mTYP;
        private string mELEMENTNAME;
        internal Element() : base() { }
        internal Element(DatabaseDSTV db, int nr, ElementTypeEnum typ, List<Node>inodes, Cross_Section cs1, Cross_Section cs2, Material mat) : base(db)
        {
            // For example, nr 7 gives ELEMENT_7.
            mELEMENTNAME = "ELEMENT_" + nr.ToString();
            mNR = nr;
            mTYPPROF = DateTime.Now.ToString("yyyyMMdd.hhmmss");
            mTYP = typ;
            // Only the first two nodes are kept. A list with fewer than two entries throws
            // ArgumentOutOfRangeException here.
            mGKNR = new List<int>() { inodes[0].StepId, inodes[1].StepId};
            mQKS = cs1.StepId;
            mQKE = cs2.StepId;
            mWST = mat.StepId;
        }
        protected override string BuildStringSTEP()
        {
            // The fields are written in the order and form Parse reads them, so a line written
            // here round-trips field for field through Parse.
            return "'" + mELEMENTNAME + "'," + ParserSTEP.IntOptionalToString(mNR) + ",'" + mTYPPROF + "'," + mTYP.ToString() + "," + ParserSTEP.ListLinksToString(mGKNR)  +
                "," + ParserSTEP.LinkToString(mKOORD) + "," + ParserSTEP.DoubleOptionalToString(mINIDEH) + "," + ParserSTEP.LinkToString(mRST)
                + "," + ParserSTEP.LinkToString(mQKS) + "," + ParserSTEP.LinkToString(mQKE) + "," + ParserSTEP.LinkToString(mWST);
        }
        internal static Element Parse(String str)
        {
            Element dsec = new Element();
            int pos = 0; dsec.Parse(str, ref pos, str.Length);
            return dsec;
        }
        /// <summary>
        /// Reads the fields in the same positions BuildStringSTEP writes them: name, number, stamp,
        /// type, node list, then the five links and the double between them.
        /// </summary>
        protected void Parse(String str, ref int pos, int len)
        {
            mELEMENTNAME = ParserSTEP.StripString(str, ref pos, len);
            mNR = ParserSTEP.StripInt(str, ref pos, len);
            mTYPPROF = ParserSTEP.StripString(str, ref pos, len);
            // As in Cross_Section, dots are removed before a case-insensitive match, and a failed
            // match leaves the enum's zero value.
            Enum.TryParse(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out mTYP);
            mGKNR = ParserSTEP.StripListLink(str, ref pos, len);
            mKOORD = ParserSTEP.StripLink(str, ref pos, len);
            mINIDEH = ParserSTEP.StripDouble(str, ref pos, len);
            mRST = ParserSTEP.StripLink(str, ref pos, len);
            mQKS = ParserSTEP.StripLink(str, ref pos, len);
            mQKE = ParserSTEP.StripLink(str, ref pos, len);
            mWST = ParserSTEP.StripLink(str, ref pos, len);
        }
        /// <summary>
        /// Adds no IFC entity here. The element is only queued in hash._beams, because ToIFC needs
        /// the start and end connections and the profile usage as arguments.
        /// </summary>
        internal override void AddIfcEntity(IfcStructuralAnalysisModel sam, DatabaseDSTV.IfcConversion hash)
        {
            hash._beams.Add(this);
        }
        /// <summary>
        /// Maps the element type to an IFC member type and builds the member between the two given
        /// connections. It orients the member with ReferenceVector.
        /// </summary>
        internal IfcStructuralCurveMember ToIFC(IfcStructuralAnalysisModel sam, IfcStructuralPointConnection start, IfcStructuralPointConnection end, IfcMaterialProfileSetUsage matProSetUsage)
        {
            // RIGID_JOINED_MEMBER is kept for every type the switch does not change.
            IfcStructuralCurveMemberTypeEnum ct = IfcStructuralCurveMemberTypeEnum.RIGID_JOINED_MEMBER;
            string obType = "";
            switch (mTYP)
            {
                case ElementTypeEnum.CABLE:
                    ct = IfcStructuralCurveMemberTypeEnum.CABLE;
                    break;
                case ElementTypeEnum.COMPRESSION:
                    ct = IfcStructuralCurveMemberTypeEnum.COMPRESSION_MEMBER;
                    break;
                // EULER and ZERO have no predefined IFC counterpart here. They keep the rigid type
                // and are marked only through ObjectType.
                case ElementTypeEnum.EULER:
                    obType = "EULER_OBJECT_TYPE";
                    break;
                case ElementTypeEnum.TENSION:
                    ct = IfcStructuralCurveMemberTypeEnum.TENSION_MEMBER;
                    break;
                case ElementTypeEnum.TRUSS:
                    ct = IfcStructuralCurveMemberTypeEnum.PIN_JOINED_MEMBER;
                    break;
                case ElementTypeEnum.ZERO:
                    obType = "ZERO_OBJECT_TYPE";
                    break;
                default:
                    break;
            }

            // The reference direction comes from ReferenceVector, which needs the first node's vertex or its
            // SUB surface.
            IfcDirection refVec = new IfcDirection(sam.mDatabase, ReferenceVector);

            IfcStructuralCurveMember scm = new IfcStructuralCurveMember(sam, start, end, matProSetUsage, refVec, NR)
            {
                Name = mELEMENTNAME,
                PredefinedType = ct,
                ObjectType = obType,
            };
            // Name already holds the element name. A positive NR additionally copies it into
            // Description.
            if (NR > 0)
                scm.Description = mELEMENTNAME;
            else
                scm.Name = mELEMENTNAME;
            return scm;
        }

        /// <summary>
        /// Points from the first node's vertex to vertex K when K resolves. For example, a start at
        /// (0,0,0) and K at (0,0,1) give (0,0,1). Without K, the normal of the first node's SUB
        /// plane is used instead.
        /// </summary>
        internal rg.Vector3d ReferenceVector
        {
            get
            {
                // N builds a new list on every read, so it is read once here.
                List<Node> nodes = N;
                Vertex start = nodes[0].K;
                Vertex k = K;
                if (k != null)
                    return k.pt - start.pt;
                return nodes[0].SUB.pln.Normal;
            }
        }
        /// <summary>
        /// Used by N through ConvertAll. The as cast gives null for an id that does not resolve to
        /// a Node.
        /// </summary>
        private Node GetNode(int i) { return Database[i] as Node; }
    }

}
