/*
 * Reads DSTV action and action-combination records from the parameter text of a STEP data line,
 * and turns an action into an IFC structural load case. Each static Parse makes an empty object
 * and runs the instance Parse with a cursor that starts at 0. Every Strip call consumes one field
 * and moves the cursor on, so fields must be read in record order. During conversion an Action
 * registers its load case in the shared IfcConversion under its StepId.
 */
using ZenviNia.STEP;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.DSTV
{
    public class Action : BaseClassDSTV
    {
        /// <summary>
        /// Holds int.MaxValue until Parse or the NR setter gives it a value; BuildStringSTEP writes
        /// it through IntOptionalToString.
        /// </summary>
        private int mNR = int.MaxValue;
        public int NR { get { return mNR; } set { mNR = value; } }
        private string mDescription;
        private string mDate;
        /// <summary>
        /// Starts as PERMANENT until Parse replaces it; see Parse for what an unreadable type field
        /// leaves here.
        /// </summary>
        private ActionTypeEnum mType = ActionTypeEnum.PERMANENT;
        /// <summary>
        /// NaN marks a value not yet read; the three components and the factor are each written
        /// through DoubleOptionalToString.
        /// </summary>
        private double mActionX = double.NaN;
        private double mActionY = double.NaN;
        private double mActionZ = double.NaN;
        private double mPartialFactor = double.NaN;
        public ActionTypeEnum Type { get { return mType; } }
        public string Date { get { return mDate; } set { mDate = value; } }
        private string mCREATOR;
        /// <summary>
        /// Creates an action with no database; an object built by Parse is linked to a database
        /// only when DatabaseDSTV stores it through its indexer.
        /// </summary>
        internal Action() : base()
        {
        }
        /// <summary>
        /// The description is written first and then the number, in the order in which Parse reads
        /// them, with the texts quoted as StripString reads them. A written record therefore shares
        /// the field layout Parse expects.
        /// </summary>
        protected override string BuildStringSTEP() { return "'" + mDescription + "', " + ParserSTEP.IntOptionalToString(mNR) + ", '" + mDate + "', " + mType.ToString() + ", " + ParserSTEP.DoubleOptionalToString(mActionX) + ", " + ParserSTEP.DoubleOptionalToString(mActionY) + ", " + ParserSTEP.DoubleOptionalToString(mActionZ) + ", " + ParserSTEP.DoubleOptionalToString(mPartialFactor) + ", '" + mCREATOR + "'"; }
        internal static Action Parse(string str)
        {
            Action action = new Action();
            int pos = 0;
            action.Parse(str, ref pos, str.Length);
            return action;
        }
        /// <summary>
        /// Fields are consumed in record order: description, number, date, type, three values,
        /// factor, then the mCREATOR text.
        /// </summary>
        protected void Parse(string str, ref int pos, int len)
        {
            mDescription = ParserSTEP.StripString(str, ref pos, len);
            mNR = ParserSTEP.StripInt(str, ref pos, len);
            mDate = ParserSTEP.StripString(str, ref pos, len);
            // The enumeration field arrives wrapped in dots, as in .PERMANENT., and the dots are
            // removed before a case-insensitive parse. If parsing fails, TryParse still writes the
            // out field, leaving mType at the enum's zero value rather than the PERMANENT default.
            Enum.TryParse<ActionTypeEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out mType);
            mActionX = ParserSTEP.StripDouble(str, ref pos, len);
            mActionY = ParserSTEP.StripDouble(str, ref pos, len);
            mActionZ = ParserSTEP.StripDouble(str, ref pos, len);
            mPartialFactor = ParserSTEP.StripDouble(str, ref pos, len);
            mCREATOR = ParserSTEP.StripString(str, ref pos, len);
        }
        /// <summary>
        /// Maps the DSTV type onto IFC. PERMANENT gives PERMANENT_G with DEAD_LOAD_G, and VARIABLE
        /// gives VARIABLE_Q with LIVE_LOAD_Q. EXTRAORDINARY gives EXTRAORDINARY_A with the source
        /// left at its default, and IMPERFECTION gives PERMANENT_G with SYSTEM_IMPERFECTION. Any
        /// other type leaves both values at their defaults.
        /// </summary>
        internal override void AddIfcEntity(IfcStructuralAnalysisModel model, DatabaseDSTV.IfcConversion conversion)
        {
            IfcActionTypeEnum actionType = default(IfcActionTypeEnum);
            IfcActionSourceTypeEnum loadType = default(IfcActionSourceTypeEnum);
            if (mType == ActionTypeEnum.PERMANENT)
            {
                actionType = IfcActionTypeEnum.PERMANENT_G;
                loadType = IfcActionSourceTypeEnum.DEAD_LOAD_G;
            }
            else
            {
                if (mType == ActionTypeEnum.VARIABLE)
                {
                    actionType = IfcActionTypeEnum.VARIABLE_Q;
                    loadType = IfcActionSourceTypeEnum.LIVE_LOAD_Q;
                }
                else if (mType == ActionTypeEnum.EXTRAORDINARY)
                    actionType = IfcActionTypeEnum.EXTRAORDINARY_A;
            }
            // IMPERFECTION passes through the else branch above without matching, so this separate
            // check is what sets its values.
            if (mType == ActionTypeEnum.IMPERFECTION)
            {
                actionType = IfcActionTypeEnum.PERMANENT_G;
                loadType = IfcActionSourceTypeEnum.SYSTEM_IMPERFECTION;
            }
            // The load case is named from mCREATOR and numbered from NR. Dictionary.Add throws if
            // a record with the same StepId has already registered a load case.
            conversion.mLoadCases.Add(StepId, new IfcStructuralLoadCase(model, mCREATOR) { ID = mNR, ActionType = actionType, ActionSource = loadType });
        }
    }
    /// <summary>
    /// Parses an action-combination record but adds nothing to the IFC model, since it keeps the
    /// base no-op AddIfcEntity.
    /// </summary>
    public class Action_Combination : BaseClassDSTV
    {
        private int mNR = int.MaxValue;
        public int NR { get { return mNR; } }
        private int mActionLink;
        private List<int> mActionList = new List<int>();
        private List<double> mPartialFactor = new List<double>();
        private ActionVerfEnum mVerification = ActionVerfEnum.E_TH_II_O;
        private double mFactor = double.NaN;
        private string mCREATOR;
        internal static Action_Combination Parse(string str)
        {
            Action_Combination action = new Action_Combination();
            int pos = 0;
            action.Parse(str, ref pos, str.Length);
            return action;
        }
        protected void Parse(string str, ref int pos, int len)
        {
            mNR = ParserSTEP.StripInt(str, ref pos, len);
            // Reads one link, then a list of links and a list of doubles; in this record the text
            // field comes before the factor, unlike in Action.
            mActionLink = ParserSTEP.StripLink(str, ref pos, len);
            mActionList = ParserSTEP.StripListLink(str, ref pos, len);
            mPartialFactor = ParserSTEP.StripListDouble(str, ref pos, len);
            Enum.TryParse<ActionVerfEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out mVerification);
            mCREATOR = ParserSTEP.StripString(str, ref pos, len);
            mFactor = ParserSTEP.StripDouble(str, ref pos, len);
        }
    }
}
