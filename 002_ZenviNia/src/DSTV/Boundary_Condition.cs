/*
 * Holds a node's support condition over seven degrees of freedom: three translations, three
 * rotations and the MW term. Each one has a keyword, a constrained flag and a spring value.
 * FromStructNode builds an instance from a structural node's restraint and support,
 * BuildStringSTEP writes it as STEP text, and Parse reads that text back field by field.
 * AssignCondition then turns the six translational and rotational terms into an IFC boundary node
 * condition. BuildStringSTEP and Parse depend on the same field order: id, node link, three
 * doubles, then UX, UY, UZ, MX, MY, MZ, MW.
 */
using System;
using ZenviNia.STEP;
using ZenviNia.Ifc;
namespace ZenviNia.DSTV
{
    public class Boundary_Condition : BaseClassDSTV
    {
        /// <summary>
        /// Written as the first STEP field; FromStructNode fills it with the structural node's ID
        /// rather than a STEP id.
        /// </summary>
        int mId;
        /// <summary>
        /// STEP id of the Node; N resolves it through Database.
        /// </summary>
        int mNodeId;
        double mParameter1;
        double mParameter2;
        double mParameter3;
        /// <summary>
        /// NaN marks "no spring value". It is replaced only when a support stiffness, a keyword
        /// field other than a bearing, or a KOPPELUNG field supplies one.
        /// </summary>
        double mUX = double.NaN;
        double mUY = double.NaN;
        double mUZ = double.NaN;
        double mMX = double.NaN;
        double mMY = double.NaN;
        double mMZ = double.NaN;
        double mMW = double.NaN;
        /// <summary>
        /// When a flag is set and the keyword is LAGER_TYP, KeywordToString writes "-".
        /// AssignCondition gives a rigid stiffness for a set flag whatever the spring value is.
        /// </summary>
        public bool ConstrainedUX { get; set; } = false;
        public bool ConstrainedUY { get; set; } = false;
        public bool ConstrainedUZ { get; set; } = false;
        public bool ConstrainedMX { get; set; } = false;
        public bool ConstrainedMY { get; set; } = false;
        public bool ConstrainedMZ { get; set; } = false;
        public bool ConstrainedMW { get; set; } = false;
        public double UX { get { return mUX; } set { mUX = value; } }
        public double UY { get { return mUY; } set { mUY = value; } }
        public double UZ { get { return mUZ; } set { mUZ = value; } }
        public double MX { get { return mMX; } set { mMX = value; } }
        public double MY { get { return mMY; } set { mMY = value; } }
        public double MZ { get { return mMZ; } set { mMZ = value; } }
        public double MW { get { return mMW; } set { mMW = value; } }
        /// <summary>
        /// The getter looks the id up in Database and casts with as, so it yields null when the
        /// entry is not a Node.
        /// </summary>
        public Node N { get { return Database[mNodeId] as Node; } set { mNodeId = value.StepId; } }
        /// <summary>
        /// Each default keyword is FEDER_TYP, so a freshly constructed or parsed instance writes
        /// its spring value unless a field says otherwise.
        /// </summary>
        public ConditionKeyword KeyUX { get; set; } = ConditionKeyword.FEDER_TYP;
        public ConditionKeyword KeyUY { get; set; } = ConditionKeyword.FEDER_TYP;
        public ConditionKeyword KeyUZ { get; set; } = ConditionKeyword.FEDER_TYP;
        public ConditionKeyword KeyMX { get; set; } = ConditionKeyword.FEDER_TYP;
        public ConditionKeyword KeyMY { get; set; } = ConditionKeyword.FEDER_TYP;
        public ConditionKeyword KeyMZ { get; set; } = ConditionKeyword.FEDER_TYP;
        public ConditionKeyword KeyMW { get; set; } = ConditionKeyword.FEDER_TYP;
        internal Boundary_Condition() : base() { }
        internal Boundary_Condition(DatabaseDSTV db, int id) : base(db) { mId = id; }
        /// <summary>
        /// Returns null when the node has neither a restraint nor a support, so callers must check
        /// before use.
        /// </summary>
        internal static Boundary_Condition FromStructNode(DatabaseDSTV db, ZenviNia.Structure.StructNode node, Node dstvNode)
        {
            ZenviNia.Structure.StructNodeRestraint restraint = node.Restraint;
            ZenviNia.Structure.StructNodeSupport support = node.Support;
            if (restraint != null || support != null)
            {
                Boundary_Condition bc = new Boundary_Condition(db, node.ID);
                bc.mNodeId = dstvNode.StepId;
                // Every axis starts as LAGER_TYP. The restraint then sets the fixed or free flags,
                // and a positive support stiffness switches an axis to FEDER_TYP.
                bc.KeyUX = bc.KeyUY = bc.KeyUZ = bc.KeyMX = bc.KeyMY = bc.KeyMZ = bc.KeyMW = ConditionKeyword.LAGER_TYP;
                if (restraint != null)
                {
                    bc.ConstrainedUX = restraint.X;
                    bc.ConstrainedUY = restraint.Y;
                    bc.ConstrainedUZ = restraint.Z;
                    bc.ConstrainedMX = restraint.XX;
                    bc.ConstrainedMY = restraint.YY;
                    bc.ConstrainedMZ = restraint.ZZ;
                }
                // The restraint has no seventh component, so MW is always written as free.
                bc.ConstrainedMW = false;
                if (support != null)
                {
                    // Only strictly positive stiffnesses are taken. Zero or negative values leave
                    // that axis as LAGER_TYP with a NaN spring value.
                    if (support.X > 0)
                    {
                        bc.KeyUX = ConditionKeyword.FEDER_TYP;
                        bc.UX = support.X;
                    }
                    if (support.Y > 0)
                    {
                        bc.KeyUY = ConditionKeyword.FEDER_TYP;
                        bc.UY = support.Y;
                    }
                    if (support.Z > 0)
                    {
                        bc.KeyUZ = ConditionKeyword.FEDER_TYP;
                        bc.UZ = support.Z;
                    }
                    if (support.XX > 0)
                    {
                        bc.KeyMX = ConditionKeyword.FEDER_TYP;
                        bc.MX = support.XX;
                    }
                    if (support.YY > 0)
                    {
                        bc.KeyMY = ConditionKeyword.FEDER_TYP;
                        bc.MY = support.YY;
                    }
                    if (support.ZZ > 0)
                    {
                        bc.KeyMZ = ConditionKeyword.FEDER_TYP;
                        bc.MZ = support.ZZ;
                    }
                }
                return bc;
            }
            return null;
        }
        /// <summary>
        /// Formats one degree-of-freedom field. A constrained LAGER_TYP axis gives "LAGER_TYP(-)  "
        /// and a free one gives "LAGER_TYP(0.0)  ". Any other keyword writes the value in invariant
        /// culture, for example "FEDER_TYP(2.5)  ". For FEDER_TYP the flag is ignored.
        /// </summary>
        internal static string KeywordToString(ConditionKeyword con, bool constrained, double val)
        {
            string ret = con.ToString() + "(";
            if (con == ConditionKeyword.LAGER_TYP)
                ret += constrained ? "-" : "0.0";
            else
                ret += val.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return ret + ")  ";
        }
        /// <summary>
        /// Reads back a field written by KeywordToString: "FEDER_TYP(2.5)" gives FEDER_TYP and sets
        /// val to 2.5, "LAGER_TYP(-)" gives LAGER_TYP and leaves val. A field without a keyword
        /// returns con and leaves val.
        /// </summary>
        internal static ConditionKeyword StringToKeyword(string str, ConditionKeyword con, ref double val)
        {
            int open = str.IndexOf('(');
            // Returns con unchanged when no '(' is found or when it is the first character (open
            // is -1 or 0), or when the text before it is not a keyword name. The name match
            // ignores case.
            if (open <= 0 || !Enum.TryParse(str.Substring(0, open), true, out ConditionKeyword key))
                return con;
            if (key != ConditionKeyword.LAGER_TYP)
                val = ParserSTEP.ParseDouble(str);
            return key;
        }
        protected override string BuildStringSTEP()
        {
            return ParserSTEP.IntOptionalToString(mId) + "," + ParserSTEP.LinkToString(mNodeId) + "," + ParserSTEP.DoubleOptionalToString(mParameter1) + "," + ParserSTEP.DoubleOptionalToString(mParameter2) + "," + ParserSTEP.DoubleOptionalToString(mParameter3) + "," + KeywordToString(KeyUX, ConstrainedUX, UX) + ","
                + KeywordToString(KeyUY, ConstrainedUY, UY) + "," + KeywordToString(KeyUZ, ConstrainedUZ, UZ) + "," + KeywordToString(KeyMX, ConstrainedMX, MX) + "," + KeywordToString(KeyMY, ConstrainedMY, MY) + "," + KeywordToString(KeyMZ, ConstrainedMZ, MZ) + "," + KeywordToString(KeyMW, ConstrainedMW, MW);
        }
        /// <summary>
        /// Uses the parameterless constructor, so the result has no database attached.
        /// </summary>
        internal static Boundary_Condition Parse(string str)
        {
            Boundary_Condition bc = new Boundary_Condition();
            int pos = 0;
            bc.Parse(str, ref pos, str.Length);
            return bc;
        }
        protected void Parse(string str, ref int pos, int len)
        {
            mId = ParserSTEP.StripInt(str, ref pos, len);
            mNodeId = ParserSTEP.StripLink(str, ref pos, len);
            mParameter1 = ParserSTEP.StripDouble(str, ref pos, len);
            mParameter2 = ParserSTEP.StripDouble(str, ref pos, len);
            mParameter3 = ParserSTEP.StripDouble(str, ref pos, len);
            // Each of the seven fields goes through the same three-way choice. A KOPPELUNG field
            // only sets the value. Any other field goes to StringToKeyword and also sets the flag.
            string check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                // The prefix "KOPPELUNG(" is 10 characters, and the closing parenthesis is
                // dropped. For example, "KOPPELUNG(3.5)" has length 14, so Substring(10, 3) gives
                // "3.5". Keyword and flag stay unchanged. If TryParse fails it sets the value to 0
                // and throws no error.
                double.TryParse(check.Substring(10, check.Length - 11), out mUX);
            }
            else
            {
                KeyUX = StringToKeyword(check, KeyUX, ref mUX);
                // The flag is set only for the exact text "-" or "LAGER_TYP(-)". This comparison
                // uses the raw field text, not the keyword that StringToKeyword parsed.
                ConstrainedUX = check == "-" || check == "LAGER_TYP(-)";
            }
            check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                double.TryParse(check.Substring(10, check.Length - 11), out mUY);
            }
            else
            {
                KeyUY = StringToKeyword(check, KeyUY, ref mUY);
                ConstrainedUY = check == "-" || check == "LAGER_TYP(-)";
            }
            check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                double.TryParse(check.Substring(10, check.Length - 11), out mUZ);
            }
            else
            {
                KeyUZ = StringToKeyword(check, KeyUZ, ref mUZ);
                ConstrainedUZ = check == "-" || check == "LAGER_TYP(-)";
            }
            check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                double.TryParse(check.Substring(10, check.Length - 11), out mMX);
            }
            else
            {
                KeyMX = StringToKeyword(check, KeyMX, ref mMX);
                ConstrainedMX = check == "-" || check == "LAGER_TYP(-)";
            }
            check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                double.TryParse(check.Substring(10, check.Length - 11), out mMY);
            }
            else
            {
                KeyMY = StringToKeyword(check, KeyMY, ref mMY);
                ConstrainedMY = check == "-" || check == "LAGER_TYP(-)";
            }
            check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                double.TryParse(check.Substring(10, check.Length - 11), out mMZ);
            }
            else
            {
                KeyMZ = StringToKeyword(check, KeyMZ, ref mMZ);
                ConstrainedMZ = check == "-" || check == "LAGER_TYP(-)";
            }
            check = ParserSTEP.StripField(str, ref pos, len);
            if (check.ToUpper().StartsWith("KOPPELUNG("))
            {
                double.TryParse(check.Substring(10, check.Length - 11), out mMW);
            }
            else
            {
                KeyMW = StringToKeyword(check, KeyMW, ref mMW);
                ConstrainedMW = check == "-" || check == "LAGER_TYP(-)";
            }
        }
        /// <summary>
        /// MW is not carried over, because IfcBoundaryNodeCondition here gets only three
        /// translational and three rotational stiffnesses.
        /// </summary>
        internal void AssignCondition(IfcStructuralPointConnection ssc)
        {
            double tol = 1e-9;
            // No condition object is created or attached unless this gate passes. When it fails,
            // AppliedCondition on ssc keeps whatever it already had.
            if (ConstrainedUX || !(Math.Abs(UX) < tol) || ConstrainedUY || !(Math.Abs(UY) < tol) || ConstrainedUZ || !(Math.Abs(UZ) < tol) || ConstrainedMX || !(Math.Abs(MX) < tol) || ConstrainedMY || !(Math.Abs(MY) < tol) || ConstrainedMZ || !(Math.Abs(MZ) < tol))
            {
                IfcBoundaryNodeCondition bnc = new IfcBoundaryNodeCondition(ssc.Database);
                ssc.AppliedCondition = bnc;
                // On each axis, a constrained flag wins over a spring value and gives a rigid
                // select. Otherwise a value whose magnitude is above tol is scaled by 1000; for
                // example, UX = 2.5 gives 2500. A negative value passes the Math.Abs test and
                // keeps its sign. Anything else leaves the axis null.
                bnc.TranslationalStiffnessX = ConstrainedUX ? new IfcTranslationalStiffnessSelect(true) : (Math.Abs(UX) > tol ? new IfcTranslationalStiffnessSelect(UX * 1000) : null);
                bnc.TranslationalStiffnessY = ConstrainedUY ? new IfcTranslationalStiffnessSelect(true) : (Math.Abs(UY) > tol ? new IfcTranslationalStiffnessSelect(UY * 1000) : null);
                bnc.TranslationalStiffnessZ = ConstrainedUZ ? new IfcTranslationalStiffnessSelect(true) : (Math.Abs(UZ) > tol ? new IfcTranslationalStiffnessSelect(UZ * 1000) : null);
                // Rotational springs are multiplied by 180/π. For example, MX = 1 becomes about
                // 57.2958.
                bnc.RotationalStiffnessX = ConstrainedMX ? new IfcRotationalStiffnessSelect(true) : (Math.Abs(MX) > tol ? new IfcRotationalStiffnessSelect(MX * 180 / Math.PI) : null);
                bnc.RotationalStiffnessY = ConstrainedMY ? new IfcRotationalStiffnessSelect(true) : (Math.Abs(MY) > tol ? new IfcRotationalStiffnessSelect(MY * 180 / Math.PI) : null);
                bnc.RotationalStiffnessZ = ConstrainedMZ ? new IfcRotationalStiffnessSelect(true) : (Math.Abs(MZ) > tol ? new IfcRotationalStiffnessSelect(MZ * 180 / Math.PI) : null);
            }
        }
        /// <summary>
        /// Creates no IFC entity here. It only adds this instance to the collection's mBCs list.
        /// </summary>
        internal override void AddIfcEntity(IfcStructuralAnalysisModel sam, DatabaseDSTV.IfcConversion collection) { collection.mBCs.Add(this); }
        /// <summary>
        /// The numeric values of the enum members are fixed explicitly. StringToKeyword matches
        /// members by name, not by number.
        /// </summary>
        public enum ConditionKeyword { LAGER_TYP = 0, FEDER_TYP = 1, KOPPELUNG_TYP = 2 }
    }
}
