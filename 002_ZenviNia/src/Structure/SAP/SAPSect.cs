/*
 * Represents a frame section for the analysis program and moves it between model text, the IFC
 * cardinal point scheme and the analysis program's API. Parse reads one semicolon-separated
 * FRAMESECTION line. It finds or creates the section by name in the model's section collection,
 * then builds a shape property from the SHAPE fields, scaled by the model's unit scale. convert
 * writes the section through cSapModel, either by importing a stored definition or by letting the
 * shape property define itself. After either route succeeds, present adds modifiers, rebar
 * attributes and notional size to the named section.
 */
using CSiAPIv1;
using ZenviNia.Ifc;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.Props;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenviNia.Structure.SAP
{
    public class SAPSect : StructPropSec
    {   
        /// <summary>
        /// Eleven insertion points: the nine grid points run bottom row, middle row, then top row,
        /// each from left to right (0 to 8), followed by centroid (9) and shear centre (10).
        /// </summary>
        public enum Cardinal
        {
            BOTLEFT = 0,
            BOTMID = 1,
            BOTRIGHT = 2,
            MIDLEFT = 3,
            MID = 4,
            MIDRIGHT = 5,
            TOPLEFT = 6,
            TOPMID = 7,
            TOPRIGHT = 8,
            CENTROID = 9,
            SHEARCENT = 10
        }

        /// <summary>
        /// Maps each Cardinal to the IFC value of the same name. Any value outside the eleven
        /// members, such as (Cardinal)11, yields DEFAULT.
        /// </summary>
        internal static IfcCardinalPointReference convert(Cardinal c)
        {
            switch (c)
            {
                case Cardinal.CENTROID: return IfcCardinalPointReference.CENTROID;
                case Cardinal.SHEARCENT: return IfcCardinalPointReference.SHEARCENT;
                case Cardinal.BOTLEFT: return IfcCardinalPointReference.BOTLEFT;
                case Cardinal.BOTMID: return IfcCardinalPointReference.BOTMID;
                case Cardinal.BOTRIGHT: return IfcCardinalPointReference.BOTRIGHT;
                case Cardinal.MID: return IfcCardinalPointReference.MID;
                case Cardinal.MIDLEFT: return IfcCardinalPointReference.MIDLEFT;
                case Cardinal.MIDRIGHT: return IfcCardinalPointReference.MIDRIGHT;
                case Cardinal.TOPLEFT: return IfcCardinalPointReference.TOPLEFT;
                case Cardinal.TOPMID: return IfcCardinalPointReference.TOPMID;
                case Cardinal.TOPRIGHT: return IfcCardinalPointReference.TOPRIGHT;
            }
            return IfcCardinalPointReference.DEFAULT;
        }
        /// <summary>
        /// Reverse mapping. Any IFC value without a Cardinal counterpart, DEFAULT included, comes
        /// back as CENTROID, so DEFAULT produced by the constructor reads back as the centroid.
        /// </summary>
        internal static Cardinal convert(IfcCardinalPointReference c)
        {
            switch (c)
            {
                case IfcCardinalPointReference.CENTROID: return Cardinal.CENTROID;
                case IfcCardinalPointReference.SHEARCENT: return Cardinal.SHEARCENT;
                case IfcCardinalPointReference.BOTLEFT: return Cardinal.BOTLEFT;
                case IfcCardinalPointReference.BOTMID: return Cardinal.BOTMID;
                case IfcCardinalPointReference.BOTRIGHT: return Cardinal.BOTRIGHT;
                case IfcCardinalPointReference.MID: return Cardinal.MID;
                case IfcCardinalPointReference.MIDLEFT: return Cardinal.MIDLEFT;
                case IfcCardinalPointReference.MIDRIGHT: return Cardinal.MIDRIGHT;
                case IfcCardinalPointReference.TOPLEFT: return Cardinal.TOPLEFT;
                case IfcCardinalPointReference.TOPMID: return Cardinal.TOPMID;
                case IfcCardinalPointReference.TOPRIGHT: return Cardinal.TOPRIGHT;
            }
            return Cardinal.CENTROID;
        }
        /// <summary>
        /// Same mapping as convert(Cardinal); the only difference is that an unlisted value yields
        /// MID instead of DEFAULT.
        /// </summary>
        internal static IfcCardinalPointReference convert2(Cardinal c)
        {
            switch (c)
            {
                case Cardinal.CENTROID: return IfcCardinalPointReference.CENTROID;
                case Cardinal.BOTLEFT: return IfcCardinalPointReference.BOTLEFT;
                case Cardinal.BOTMID: return IfcCardinalPointReference.BOTMID;
                case Cardinal.BOTRIGHT: return IfcCardinalPointReference.BOTRIGHT;
                case Cardinal.MID: return IfcCardinalPointReference.MID;
                case Cardinal.MIDLEFT: return IfcCardinalPointReference.MIDLEFT;
                case Cardinal.MIDRIGHT: return IfcCardinalPointReference.MIDRIGHT;
                case Cardinal.TOPLEFT: return IfcCardinalPointReference.TOPLEFT;
                case Cardinal.TOPMID: return IfcCardinalPointReference.TOPMID;
                case Cardinal.TOPRIGHT: return IfcCardinalPointReference.TOPRIGHT;
                case Cardinal.SHEARCENT: return IfcCardinalPointReference.SHEARCENT;
            }
            return IfcCardinalPointReference.MID;
        }

        /// <summary>
        /// QUESTION marks a material or bake status that is not yet known. INCOMPLETE is the
        /// material text given by the id-only constructor.
        /// </summary>
        internal static string QUESTION = "[ Not Set ]", INCOMPLETE = "[ Incomplete ]";
        /// <summary>
        /// The section name the analysis program gives a frame that has no section.
        /// </summary>
        internal static string BackgroundName = "None";
        /// <summary>
        /// Heading of the section lines in the model text.
        /// </summary>
        internal static string SectionsHeading = "SECTIONS";
        internal bool mIsAxisLocal = false;
        /// <summary>
        /// A section kept as a pattern for others, which the bake does not write.
        /// </summary>
        internal bool StoreoType = false;
        /// <summary>
        /// When mStrDefinition is not empty, convert imports the section from it instead of
        /// building it from mStructProperty; mOrigName is the name it is imported under before it is
        /// renamed to Name.
        /// </summary>
        internal string mOrigName = "", mNote = "", mStrDefinition = "";
        /// <summary>
        /// What is known of the section's state in the analysis program; QUESTION until it is set.
        /// </summary>
        internal string mBakeStatus = "";
        /// <summary>
        /// When set, present writes beam or column reinforcement depending on the runtime subtype;
        /// null means no rebar is written.
        /// </summary>
        public SAPDesignConcreteElementAtts mConcreteDesignAtts;
        public bool mIncAutomaticRigidZoneOverCol;
        /// <summary>
        /// Null means present writes no notional size.
        /// </summary>
        internal TimeDependentNotionalSize mNotionalSize = null;
        /// <summary>
        /// Every constructor sets the bake status to QUESTION. The material text is QUESTION here
        /// and in the id-and-name constructor, INCOMPLETE with only an id, and taken from the
        /// argument otherwise.
        /// </summary>
        public SAPSect() : base() { mStrMaterial = QUESTION; mBakeStatus = QUESTION; }
        internal SAPSect(int id) : base(id) { mStrMaterial = INCOMPLETE; mBakeStatus = QUESTION; }
        internal SAPSect(int id, string name) : base(id, name) { mStrMaterial = QUESTION; mBakeStatus = QUESTION; }
        /// <summary>
        /// A null material gives an empty material name and leaves mMatIndex unchanged; otherwise
        /// the material's ID is kept as the index.
        /// </summary>
        internal SAPSect(int id, string name, StructMaterial material) : base(id, name, (material == null ? "" : material.Name)) { mBakeStatus = QUESTION; if (material != null) mMatIndex = material.ID; }
        internal SAPSect(int id, string name, string strMat) : base(id, name, strMat) { mBakeStatus = QUESTION; }
        internal SAPSect(int id, string name, StructMaterial material, StructPropSec.Parameters parameters) : base(id, name, material, parameters)
        {
            mBakeStatus = QUESTION;
           
            if (parameters != null)
            {
                // A centroid insertion point is stored as IfcCardinalPointReference.DEFAULT rather
                // than CENTROID; every other point goes through convert.
                IP = (parameters.mCardinal == Cardinal.CENTROID ) ? IfcCardinalPointReference.DEFAULT : convert(parameters.mCardinal);
                mNote = parameters.mNotes;
                Guid = parameters.mGuid;
                mConcreteDesignAtts = parameters.mConcreteDesignAtts;
                mIncAutomaticRigidZoneOverCol = parameters.mIncAutomaticRigidZoneOverCol;
                mNotionalSize = parameters.mNotionalSize;
            }
        }
        internal SAPSect(StructPropSec prop) : base(prop) { mBakeStatus = QUESTION; }
        /// <summary>
        /// Returns false and changes nothing when no shape property exists; otherwise it scales the
        /// property in place.
        /// </summary>
        internal bool scale(double factor)
        {
            if(mStructProperty == null)
                return false;
            mStructProperty.scale(factor);
            return true;
        }
        private void clearPropType()
        {
            mDef = "";
        }
        internal static SAPSect Parse(StructureAnalysisModel mb, string strDef)
        {

            // Fields are split on ';' before the list overload interprets them.
            return Parse(mb, TextParsing.SplitFields(strDef, ';'));
        }
        /// <summary>
        /// Returns null for an empty list or when the first field does not start with FRAMESECTION=
        /// (case-insensitive). Otherwise it returns the found or new section, which has a shape
        /// property only if a recognised SHAPE field was met.
        /// </summary>
        internal static SAPSect Parse(StructureAnalysisModel mb, List<string> words)
        {
            if (words.Count < 1)
                return null;
            if (!words[0].StartsWith("FRAMESECTION=", true, CultureInfo.CurrentCulture))
                return null;

            // Substring(13) drops the 13-character FRAMESECTION= prefix and quotes are removed, so
            // FRAMESECTION="B1" gives the name B1.
            string name = words[0].Substring(13).Replace("\"", "");
            SAPSect section = null;
            double factor = mb.mUnitScale;
            // Reusing an existing section of the same name means a repeated line updates that
            // section instead of adding a duplicate.
            section =  mb.mData.mSections.getByName(name);
            if (section == null)
            {
                // The new ID is one above mSections.Last, or 1 when Last is zero or negative. The
                // section is added to the collection before it is named.
                section = new SAPSect(Math.Max(mb.mData.mSections.Last, 0) + 1);
                mb.mData.mSections.Add(section);
                section.Name = name;
            }
            int count = words.Count;
            // MATERIAL fields set the material text. A recognised SHAPE consumes every remaining
            // field and returns at once. An unrecognised shape lets the loop carry on, so the
            // section keeps no shape property.
            for (int i = 1; i < count; i++)
            {
                if (words[i].StartsWith("MATERIAL=", true, CultureInfo.CurrentCulture))
                    section.mStrMaterial = words[i].Substring(9);
                else if (words[i].StartsWith("SHAPE=", true, CultureInfo.CurrentCulture))
                {
                    // Substring(6) drops SHAPE=, and shape names are compared case-insensitively.
                    string shape = words[i].Substring(6);                   
                    if (string.Compare(shape, "I/WIDE FLANGE", true) == 0)
                    {
                        double depth = 0, tweb = 0, tfb = 0, tft = 0, bfb = 0, bft = 0;
                        // Skips the SHAPE field itself. The inner loop runs to the end of the
                        // list, so fields after SHAPE that are not dimensions are ignored, a
                        // MATERIAL field among them.
                        i++;
                        for (; i < count; i++)
                        {
                            // Each dimension is multiplied by the model's unit scale. double.Parse
                            // uses the current culture and throws on text that is not a number.
                            if (words[i].StartsWith("t3=", true, CultureInfo.CurrentCulture))
                                depth = double.Parse(words[i].Substring(3))*factor;
                            else if (words[i].StartsWith("t2=", true, CultureInfo.CurrentCulture))
                                bfb = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tw=", true, CultureInfo.CurrentCulture))
                                tweb = double.Parse(words[i].Substring(3))*factor;
                            else if (words[i].StartsWith("tf=", true, CultureInfo.CurrentCulture))
                                tfb = double.Parse(words[i].Substring(3))*factor;
                            else if (words[i].StartsWith("t2t=", true, CultureInfo.CurrentCulture))
                                bft = double.Parse(words[i].Substring(4)) * factor;
                            else if (words[i].StartsWith("tfl=", true, CultureInfo.CurrentCulture))
                                tft = double.Parse(words[i].Substring(4)) * factor;
                        }
                        // A missing tfl falls back to the web thickness and a missing t2t to the
                        // bottom width. For example, t2=200, tw=8, tf=12 alone gives bft 200 and
                        // tft 8, and tf is passed for both flange thickness arguments.
                        if (tft == 0) tft = tweb;
                        if (bft == 0) bft = bfb;
                        section.mStructProperty = new StructTapIProperties(name, depth, bfb, bft, tweb, tft, tfb, tfb);
                        section.mParseDef = false;
                        section.initSection(false);
                        return section;
                    }
                    else if (string.Compare(shape, "BOX/TUBE", true) == 0)
                    {
                        // Here t1 is read from tf and t2 from tw.
                        double depth = 0, width = 0, t1 = 0, t2 = 0;
                        i++;
                        for (; i < count; i++)
                        {
                            if (words[i].StartsWith("t3=", true, CultureInfo.CurrentCulture))
                                depth = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("t2=", true, CultureInfo.CurrentCulture))
                                width = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tw=", true, CultureInfo.CurrentCulture))
                                t2 = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tf=", true, CultureInfo.CurrentCulture))
                                t1 = double.Parse(words[i].Substring(3))*factor;
                        }
                        // If either thickness is zero or missing, the shape becomes a solid
                        // rectangle; otherwise it is a hollow rectangle. For example, t3=300 and
                        // t2=150 with no tw give a solid 300 by 150 rectangle, times the unit
                        // scale.
                        if(t1==0 || t2==0)
                            section.mStructProperty = new StructRectProperties(name, depth, width);
                        else
                            section.mStructProperty = new StructRHSProperties(name, depth, width, t2, t1);
                        section.mParseDef = false;
                        section.initSection(false);
                        return section;
                    }
                    else if (string.Compare(shape, "CIRCLE", true) == 0)
                    {
                        double diameter = 0;
                        i++;
                        for (; i < count; i++)
                        {
                            // Only t3 is read, as the diameter.
                            if (words[i].StartsWith("t3=", true, CultureInfo.CurrentCulture))
                                diameter = double.Parse(words[i].Substring(3)) * factor;
                        }
                        section.mStructProperty = new StructCircProperties(name, diameter);
                        section.mParseDef = false;
                        section.initSection(false);
                        return section;
                    }
                    else if (string.Compare(shape, "PIPE", true) == 0)
                    {
                        // The wall thickness comes from tf; if tf is absent it stays 0 when passed
                        // to the pipe property.
                        double diameter = 0, t2=0;
                        i++;
                        for (; i < count; i++)
                        {
                            if (words[i].StartsWith("t3=", true, CultureInfo.CurrentCulture))
                                diameter = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tf=", true, CultureInfo.CurrentCulture))
                                t2 = double.Parse(words[i].Substring(3)) * factor;
                        }
                        section.mStructProperty = new StructCHSProperties(name, diameter, t2);
                        section.mParseDef = false;
                        section.initSection(false);
                        return section;
                    }
                    else if (string.Compare(shape, "CHANNEL", true) == 0)
                    {
                        double depth = 0, tweb = 0, tflange = 0, width = 0;
                        i++;
                        for (; i < count; i++)
                        {
                            if (words[i].StartsWith("t3=", true, CultureInfo.CurrentCulture))
                                depth = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("t2=", true, CultureInfo.CurrentCulture))
                                width = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tw=", true, CultureInfo.CurrentCulture))
                                tweb = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tf=", true, CultureInfo.CurrentCulture))
                                tflange = double.Parse(words[i].Substring(3)) * factor;
                        }
                        section.mStructProperty = new StructChannelProperties(name, depth, width, tweb, tflange);
                        section.mParseDef = false;
                        section.initSection(false);
                        return section;
                    }
                    else if (string.Compare(shape, "ANGLE", true) == 0)
                    {
                        double depth = 0, tflange = 0, width = 0, tweb = 0;
                        i++;
                        for (; i < count; i++)
                        {
                            if (words[i].StartsWith("t3=", true, CultureInfo.CurrentCulture))
                                depth = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("t2=", true, CultureInfo.CurrentCulture))
                                width = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tw=", true, CultureInfo.CurrentCulture))
                                tweb = double.Parse(words[i].Substring(3)) * factor;
                            else if (words[i].StartsWith("tf=", true, CultureInfo.CurrentCulture))
                                tflange = double.Parse(words[i].Substring(3)) * factor;
                        }
                        section.mStructProperty = new StructAngleProperties(name, depth, width, tweb, tflange);
                        section.mParseDef = false;
                        section.initSection(false);
                        return section;
                    }
                }
            }
            return section;
        }
        /// <summary>
        /// After the base set-up, single angles are mirrored about the world ZX plane, which
        /// negates their Y coordinates. Double angles and non-prismatic properties are left as
        /// built.
        /// </summary>
        public override void initSection(bool genGeometry)
        {
            base.initSection(genGeometry);
            if (mStructProperty != null && !(mStructProperty is StructNonPrismaticProperties) && mStructProperty is StructAngleProperties a && !(a is StructAngleDoubleProperties))
                mStructProperty.Transform(Transform.Mirror(Plane.WorldZX));
        }
        public override string ToString()
        {
            // The text starts as ",Name,". The material is appended only while Status is not
            // COMPLETE and the material text is not empty.
            string str = "," + Name + ",";
            if (Status != STATUS.COMPLETE && mStrMaterial != "")
                str += " Material: " +  mStrMaterial;
            if (mStructProperty != null)
                str += mStructProperty.ToString();
            return str;
        }
        /// <summary>
        /// Tries the import route first; if the import fails it falls back to building from
        /// mStructProperty. Returns false and prints a message when neither route can define the
        /// section.
        /// </summary>
        internal virtual bool convert(cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory bakeLoc)
        {
            // -1 stands for no colour when mColor is empty; otherwise the colour is converted to
            // an RGB integer.
            int color = -1;
            if (!mColor.IsEmpty)
                color = valleBex.ToRGB(mColor);
            string mat = Material;
            if (!string.IsNullOrEmpty(mStrDefinition))
            {
                // Imports under mOrigName when one is given, else under Name, and passes an empty
                // string for an empty Guid. A return value of 0 counts as success.
                bool suc = model.PropFrame.ImportProp(Name, mat, mStrDefinition, string.IsNullOrEmpty(mOrigName) ? Name : mOrigName, color, mNote, Guid == Guid.Empty ? "" : Guid.ToString()) == 0;
                // This rename runs whether or not the import succeeded. The section is renamed
                // from mOrigName to Name only when no frame property called Name already exists,
                // so an existing property is never overwritten; both comparisons are
                // case-sensitive.
                if (!string.IsNullOrEmpty(mOrigName) && string.Compare(mOrigName, Name, false) != 0)
                {
                    int NumberNames = 0;
                    string[] MyName = new string[0];
                    model.PropFrame.GetNameList(ref NumberNames, ref MyName);
                    bool b = false;
                    foreach(string str in MyName)
                    {
                        if(string.Compare(Name, str,false) ==0)
                        {
                            b = true; break;
                        }
                    }
                    if (!b)
                    {
                        model.PropFrame.ChangeName(mOrigName, Name);
                    }
                }
                // A failed import does not return here; control falls through to building from
                // mStructProperty.
                if (suc)
                {
                    // The length factor goes to present's len and the load factor to its
                    // notional, as for the designer sections.
                    present(model, options.factor, options.factorLoads);
                    return true;
                }
            }
            // Without a shape property there is nothing to fall back on, so the method prints a
            // message and returns false.
            if (mStructProperty == null)
            {
                valleBex.printMessage("Insufficient information to define section " + mID.ToString() + ":" + Name);
                return false;
            }
            else if (mStructProperty.getProperty(model, Name, Material, color, mNote, Guid == Guid.Empty ? "" : Guid.ToString(), options,bakeLoc))
            {
                // present runs only after the shape property has defined the section under Name,
                // because every call it makes addresses the section by that name.
                present(model, options.factor, options.factorLoads);
                return true;
            }
            else
                valleBex.printMessage("Insufficient information to define section " + mID.ToString() + ":" + Name);
            return false;
        }
        /// <summary>
        /// len multiplies lengths (clear covers, cover, tie spacing) and len squared multiplies
        /// rebar areas. The method returns false only when the rebar assignment returns non-zero;
        /// the results of the modifier and notional-size calls are not checked.
        /// </summary>
        internal bool present(cSapModel model, double len, double notional)
        {
            if (mAnalysisModifiers != null)
            {
                // Eight values are passed by ref in the order area, I2, I3, torsion, shear 2,
                // shear 3, mass, weight.
                double[] vals = new double[] { mAnalysisModifiers.mAreaMod, mAnalysisModifiers.mI2Mod, mAnalysisModifiers.mI3Mod, mAnalysisModifiers.mTorsionMod, mAnalysisModifiers.mShear2Mod, mAnalysisModifiers.mShear3Mod, mAnalysisModifiers.mMassMod, mAnalysisModifiers.mWeightMod };
                model.PropFrame.SetModifiers(Name, ref vals);
            }
            if (mConcreteDesignAtts != null)
            {
                // iRet stays 0 when the attributes are neither the beam nor the column subtype, so
                // nothing is written and no error is raised.
                int iRet = 0;
                // Beam areas scale with len squared; for example, len 0.001 turns an area of 400
                // into 0.0004. For columns, the shape code is 2 for a circular property and 1
                // otherwise, and the confinement enum is shifted by one.
                if (mConcreteDesignAtts is SAPDesignConcreteBeamAtts beamAtts)
                    iRet = model.PropFrame.SetRebarBeam(Name, beamAtts.mRebarMatLong, beamAtts.mRebarMatConf, beamAtts.mClrTop * len, beamAtts.mClrBot * len, beamAtts.mAreaTopLeft * len * len, beamAtts.mAreaTopRight * len * len, beamAtts.mAreaBotLeft * len * len, beamAtts.mAreaBotRight * len * len);
                else if (mConcreteDesignAtts is SAPDesignConcreteColumnAtts colAtts)
                    iRet = model.PropFrame.SetRebarColumn(Name, colAtts.mRebarMatLong, colAtts.mRebarMatConf, (mStructProperty is StructCircProperties ? 2 : 1), (int)colAtts.mConfineType + 1, colAtts.mCover * len, colAtts.mNumCBars, colAtts.mNumR3Bars, colAtts.mNumR2Bars, colAtts.mSizeLong, colAtts.mSizeTie, colAtts.mSpacingTies * len, colAtts.mNumTwoD, colAtts.mNumThreeD, colAtts.mDesign);
                if (iRet != 0)
                {
                    // Returning here skips the notional size, which is written last.
                    valleBex.printMessage("Unable to Assign Reinforcement Atts to Section " + mID.ToString() + ":" + mDef + "\nDo I have permission to design and do all these strengths have > 0 value for strength");
                    return false;
                }
            }
            if (mNotionalSize != null)
            {
                mNotionalSize.present(model, Name);
            }
            return true;
        }
    }
}
