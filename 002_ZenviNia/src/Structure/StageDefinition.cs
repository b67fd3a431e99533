/*
 * Two record types for construction stages, each built from comma-separated text records:
 * StructStage keeps a stage's color, definition list, lock list, phi and time, while
 * StructStageProp links a stage to an element property and a stage property of one element kind.
 * Each Parse overload first splits the string with StructObj.getFields, then checks the keyword in
 * field 0 before reading further fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.Structure
{
    public class StructStage : StructObj
    {
        internal string mListDefinition;
        internal string mListLock = "";
        internal double mPhi;
        internal int mTime;
        public StructStage() : base() { }
        public StructStage(int ID, string Name) : base(ID, Name) { }
        /// <summary>
        /// The color goes into the inherited mColor; this is the only constructor that fills the
        /// definition list, phi, time and lock list.
        /// </summary>
        public StructStage(int ID, string Name, System.Drawing.Color color, string ListDef, double phi, int time, string listLock) : base(ID, Name) { mColor = color; mListDefinition = ListDef; mPhi = phi; mListLock = listLock; mTime = time; }

        internal static StructStage Parse(string str) { List<string> arrText = StructObj.getFields(str); return Parse(arrText); }
        internal static StructStage Parse(List<string> arrText)
        {
            if (arrText == null)
                return null;
            // The keyword test ignores case, but an empty field list throws at arrText[0] instead
            // of returning null.
            if (string.Compare(arrText[0].ToUpper(), "STAGE_DEFINITION", true) != 0)
                return null;
            return null;
        }
        public override string ToString() { return "STAGE_DEFINITION," + mID.ToString() + ",NAME(" + mName; }
    }
    public class StructStageProp : StructObj
    {
        public enum Type { BEAM, SPRING, MASS, TWOD, LINK, CABLE }
        //;STAGE_PROP,1, "Prestressed	beam",	BEAM, 0, 0
        internal Type mType;
        internal int mStage;
        internal int mElementProp;
        internal int mStageProp;
        public StructStageProp() : base() { }
        /// <summary>
        /// Only the default base constructor runs here, so id and name stay at their base defaults.
        /// </summary>
        public StructStageProp(int stage, Type type, int elemProp, int StageProp) { mStage = stage; mType = type; mElementProp = elemProp; mStageProp = StageProp; }
        internal static StructStageProp Parse(string str) { List<string> arrText = StructObj.getFields(str); return Parse(arrText); }
        internal static StructStageProp Parse(List<string> arrText)
        {
            if (arrText == null)
                return null;
            if (string.Compare(arrText[0].ToUpper(), "STAGE_PROP", true) != 0)
                return null;
            // The type field has its quotes removed and must match an enum name exactly, so "BEAM"
            // works but "beam" throws. The record order is stage, name, type, element property,
            // stage property.
            Type t = (Type)Enum.Parse(typeof(Type), arrText[3].Replace("\"", ""));
            // Field 2, the quoted name, is skipped. int.Parse throws on a non-integer field such
            // as "1.5" and on a record shorter than six fields.
            return new StructStageProp(int.Parse(arrText[1]), t, int.Parse(arrText[4]), int.Parse(arrText[5]));
        }

    }
}
