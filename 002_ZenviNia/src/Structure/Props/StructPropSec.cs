/*
 * Stores a cross-section used by line members: a definition string, a name and flags that are
 * lazily turned into a StructBaseProperties object, which then supplies curves, meshes, Breps and
 * IFC profiles. Almost every geometry or export method first calls initSection when
 * mSectionInitialized is false. initSection parses mDef, falling back to the name, and reads
 * drawing options such as extensions, mitres and taper out of the name. Results are cached in this
 * instance (depth, width, Rhino block definition, 3D layer index) and in a caller-supplied IFC
 * lookup keyed by mID. resetSection clears the parsed property and block definition so the next
 * call rebuilds them. Text fields are used for both parsing and serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.Props {
    /// <summary>A Section type used for Line objects</summary>
    [Serializable()]
    public class StructPropSec : StructProp {
        /// <summary>
        /// Bundle of optional settings read by the internal constructor that takes a Parameters
        /// argument. That constructor reads only the colour, type, modifiers, cost, non-principal
        /// flag, option and plate type; the other fields are carried but not read in this file.
        /// </summary>
        public class Parameters {
            internal int mNumber = 1;
            internal TYPE mType = TYPE.NA;
            internal Section_Analysis mModifiers = null;
            internal double mCost = 0;
            internal double mTolerance = 0;
            internal bool mNotPrincipal = false;
            internal PlateType mPlateType = PlateType.NO_PLATE;
            internal bool mOption = false;
            internal System.Drawing.Color mColour = System.Drawing.Color.Empty;
            internal SAPSect.Cardinal mCardinal = SAPSect.Cardinal.CENTROID;
            internal SAPDesignConcreteElementAtts mConcreteDesignAtts = null;

            internal String mNotes = "";
            internal Guid mGuid = Guid.Empty;
            public bool mIncAutomaticRigidZoneOverCol = false;
            public TimeDependentNotionalSize mNotionalSize = null;
            /// <summary>
            /// Sets the cardinal point, notes, guid, concrete design attributes, modifiers,
            /// tolerance and colour; number, type, cost and the remaining flags keep their field
            /// defaults.
            /// </summary>
            public Parameters(Section_Analysis mod, string notes, Guid guid, double tol, System.Drawing.Color col, ZenviNia.Structure.SAP.SAPSect.Cardinal ip, SAPDesignConcreteElementAtts concreteDesignAtts) {
                mCardinal = ip;
                mNotes = notes;
                mGuid = guid; mConcreteDesignAtts = concreteDesignAtts;
                mModifiers = mod;
                mTolerance = tol; mColour = col;
            }
            public Parameters() {
            }
        }
        /// <summary>
        /// Plate manufacturing kind, copied from Parameters into mPlateType.
        /// </summary>
        public enum PlateType { NO_PLATE, FLAME_CUT, AS_ROLLED }
        /// <summary>
        /// Multipliers applied to analysis section properties; every factor defaults to 1, so an
        /// unmodified instance leaves the properties unchanged.
        /// </summary>
        public class Section_Analysis : StructObj {
            internal bool mEnabled = true;
            /// <summary>
            /// Each value scales one property: area, the two bending inertias, torsion, the two
            /// shear areas, mass, an extra factor and weight.
            /// </summary>
            internal double mAreaMod = 1, mI2Mod = 1, mI3Mod = 1, mTorsionMod = 1, mShear2Mod = 1, mShear3Mod = 1, mMassMod = 1, mExtraMod = 1, mWeightMod = 1;
            public Section_Analysis() { }
            /// <summary>
            /// Joins six factors in this order: area, shear 2, shear 3, torsion, I2, I3, separated
            /// by a resource string. Mass, weight, extra and the enabled flag are not part of the
            /// text.
            /// </summary>
            public override String ToString() { return mAreaMod.ToString(valleBex.ni) + StringResources.Get(188052) + mShear2Mod.ToString(valleBex.ni) + StringResources.Get(188052) + mShear3Mod.ToString(valleBex.ni) + StringResources.Get(188052) + mTorsionMod.ToString(valleBex.ni) + StringResources.Get(188052) + mI2Mod.ToString(valleBex.ni) + StringResources.Get(188052) + mI3Mod.ToString(valleBex.ni); }
            /// <summary>
            /// Copy constructor: copies all nine factors and the enabled flag, so the new instance
            /// does not share state with psm.
            /// </summary>
            public Section_Analysis(Section_Analysis psm) {
                mAreaMod = psm.mAreaMod; mI2Mod = psm.mI2Mod; mI3Mod = psm.mI3Mod;
                mTorsionMod = psm.mTorsionMod; mShear2Mod = psm.mShear2Mod; mShear3Mod = psm.mShear3Mod;
                mMassMod = psm.mMassMod; mWeightMod = psm.mWeightMod;
                mEnabled = psm.mEnabled; mExtraMod = psm.mExtraMod;
            }
            /// <summary>
            /// The argument order (area, shear 2, shear 3, torsion, I2, I3, mass, weight) differs
            /// from the field order. mEnabled stays true and mExtraMod stays 1.
            /// </summary>
            public Section_Analysis(double areaMod, double shear2Mod, double shear3Mod, double JMod, double I2Mod, double I3Mod,
                double massMod, double weightMod) {
                mAreaMod = areaMod;
                mI2Mod = I2Mod;
                mI3Mod = I3Mod;
                mTorsionMod = JMod;
                mShear2Mod = shear2Mod;
                mShear3Mod = shear3Mod;
                mMassMod = massMod;
                mWeightMod = weightMod;
            }
        }

        /// <summary>
        /// Parsed section shape. It stays null until initSection, setProperties, setFromGeometry or
        /// an explicit-property parse assigns it; most geometry methods return null or Guid.Empty
        /// while it is null.
        /// </summary>
        internal StructBaseProperties mStructProperty = null;
        internal double mCost = 0;
        /// <summary>
        /// Set either from Parameters or deep-copied by the copy constructor; mHasAnalysisModifiers
        /// records that modifiers were supplied.
        /// </summary>
        internal Section_Analysis mAnalysisModifiers = null;
        internal bool mHasAnalysisModifiers = false;
        /// <summary>
        /// Guards the lazy parse in initSection. It is cleared by the Def setter, resetSection,
        /// setProperties and setFromGeometry, so the next geometry request re-runs initSection.
        /// </summary>
        internal bool mSectionInitialized = false;
        /// <summary>
        /// When true, initSection returns at once and keeps the properties typed in directly
        /// instead of parsing the definition.
        /// </summary>
        private bool mExplicit = false;
        private Ifc.IfcCardinalPointReference mInsertPoint = Ifc.IfcCardinalPointReference.DEFAULT;
        private bool mMesh = false; private bool mFillets = false;
        internal TYPE mType = TYPE.NA;
        internal PlateType mPlateType = PlateType.NO_PLATE;
        internal bool mOption = false;
        /// <summary>
        /// Rhino block definition cached by getInstanceDefinition; resetSection nulls it.
        /// </summary>
        private InstanceDefinition mInstanceDefinition = null;
        /// <summary>
        /// Cached depth and width. Only a positive value counts as cached, so a section whose depth
        /// is zero is recomputed on every call.
        /// </summary>
        private double mDepth = 0;
        private double mSecondaryDepth = 0;

        /// <summary>
        /// Setting the property directly does not clear mSectionInitialized or the cached depths.
        /// </summary>
        public StructBaseProperties StructProperty {
            get { return mStructProperty; } set { mStructProperty = value; }
        }
        public bool mIsExplicit { get { return mExplicit; } set { mExplicit = value; } }

        /// <summary>
        /// Builds the planar face from the profile curves (in SI units) and moves it into CAD units
        /// with the shared to-CAD transform. Returns null when no face can be built.
        /// </summary>
        public Brep Face {
            get {
                Brep b = getFaceBrep();
                if (b != null) { b.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD); }
                return b;
            }
        }

        /// <summary>
        /// Returns the stored text when there is no property, or when the property is
        /// catalogue-based, explicit or a StructGeomProperties. Otherwise it regenerates the text
        /// from the property, so the definition follows any edited dimensions.
        /// </summary>
        public string Def {
            get {
                try {
                    if (mStructProperty == null || mStructProperty.mIsCatalogue)
                        return mDef;
                    else if (mStructProperty.mIsExplicit || mStructProperty is StructGeomProperties)
                        return mDef;
                    // An empty string from the property, or any exception while reading it, falls
                    // back to the stored mDef.
                    string propStr = mStructProperty.ToString();
                    return (propStr == "" ? mDef : propStr);
                }
                catch (System.Exception) { }
                return mDef;
            }
            // Clears the explicit and initialized flags so the next use re-parses. mStructProperty
            // is kept, and initSection parses mDef only while mStructProperty is null;
            // resetSection is what clears it.
            set {
                mIsExplicit = false; mSectionInitialized = false; mDef = value;
            }
        }

        public Ifc.IfcCardinalPointReference IP { get { return mInsertPoint; } set { mInsertPoint = value; } }
        public bool Cap { get { return mCap; } set { mCap = value; } }
        /// <summary>Use mesh descret of section for outputs in object model.  If set to false BREP of section will be drawn for object</summary>
        public bool Mesh { get { return mMesh; } set { mMesh = value; } }
        public bool Fillets { get { return mFillets; } set { mFillets = value; } }
        /// <summary>
        /// Forces a parse without geometry if needed, then reports the property's catalogue flag;
        /// false when no property results.
        /// </summary>
        public bool IsCatalogue => isCatalogue();

        /// <summary>
        /// Generates an IFC profile in a new, separate database each time, with scale 1, so the
        /// result is not attached to any export database.
        /// </summary>
        public Ifc.IfcProfileDef Profile {
            get {
                // Initializes with geometry if the section has not been parsed or no property
                // exists yet; if parsing still yields nothing, null is returned.
                if (!mSectionInitialized || mStructProperty == null)
                    initSection(true);
                if (mStructProperty == null)
                    return null;
                return mStructProperty.GenerateIfc(new Ifc.DatabaseIfc(false, Ifc.ModelView.Ifc4NotAssigned), mName, 1, new List<int>());
            }
        }


        internal bool mCap = true;
        /// <summary>
        /// When false, initSection skips parsing mDef and the name, so a property set by
        /// setProperties or setFromGeometry is not overwritten.
        /// </summary>
        internal bool mParseDef = true;
        internal string mDef = "";
        /// <summary>
        /// Parameters sets this to YES unless mNotPrincipal is true. initFromFields can read it by
        /// enum name.
        /// </summary>
        protected ACCEPT mPrincipal = ACCEPT.NO;
        /// <summary>
        /// Drawing options filled in by initSection from flags in the section name.
        /// </summary>
        internal SectionDrawOptions mSectionOptions = new SectionDrawOptions();

        /// <summary>Copy constructor.</summary>
        /// <param name="sps">Source section.</param>
        public StructPropSec(StructPropSec sps) : base(sps) {
            // mSectionInitialized is not copied, so the copy re-runs initSection on first use.
            // mSectionOptions and the cached depths and block definition also start fresh.
            mPrincipal = sps.mPrincipal;
            mType = sps.mType;
            mCost = sps.mCost;
            // Modifiers are deep-copied, so editing the copy's factors does not affect the source.
            if (sps.mAnalysisModifiers != null)
                mAnalysisModifiers = new Section_Analysis(sps.mAnalysisModifiers);
            mHasAnalysisModifiers = sps.mHasAnalysisModifiers;
            mCap = sps.mCap;
            mIsExplicit = sps.mIsExplicit;
            mInsertPoint = sps.mInsertPoint;
            mParseDef = sps.mParseDef;
            // The parsed property object is shared by reference with the source, not cloned.
            mDef = sps.mDef; mStructProperty = sps.mStructProperty;
            // construct turns fillets on for every new instance.
            construct();
        }
        /// <summary>
        /// Returns every IfcCardinalPointReference value in enum declaration order, in a list
        /// suitable for UI binding.
        /// </summary>
        public static BindingList<Ifc.IfcCardinalPointReference> findBindingList() { 
            BindingList<Ifc.IfcCardinalPointReference> ret = new BindingList<Ifc.IfcCardinalPointReference>();
            foreach (Ifc.IfcCardinalPointReference sdt in Enum.GetValues(typeof(Ifc.IfcCardinalPointReference)))
                ret.Add(sdt);
                return ret;
        }
        /// <summary>
        /// Shared by all constructors except the serialization constructor; it enables fillet
        /// drawing by default.
        /// </summary>
        private void construct() {
            Fillets = true;
        }
        /// <summary>Base constructor.</summary>
        public StructPropSec() : base() {
            construct();
        }
        /// <summary>Base constructor.</summary>
        internal StructPropSec(int a) : base(a) {
            construct();
        }
        internal StructPropSec(int a, String b) : base(a, b) {
            construct();
        }
        /// <summary>Section constructor</summary>
        /// <param name="name">Section Name.</param>
        /// <param name="material">Section Material</param>
        public StructPropSec(int ID, string name, StructMaterial.StandardMaterials material, string desc, TYPE type, double cost) : base(ID, name, material) {
            mDef = desc; mType = type; mCost = cost;
            construct();
        }
        public StructPropSec(int ID, string name, StructMaterial material, string desc, TYPE type, double cost) : base(ID, name, material) {
            mDef = desc; mType = type; mCost = cost;
            construct();
        }
        public StructPropSec(int ID, String name, String material, TYPE type, double cost) : base(ID, name, material) { mType = type; mCost = cost; construct(); }
        internal StructPropSec(int a, String b, String c) : base(a, b, c) { construct(); }
        /// <summary>Section constructor</summary>
        internal StructPropSec(int a, string b, StructMaterial c, Parameters d) : base(a, b, c) {
            // construct runs before the Parameters values are applied. A null Parameters leaves
            // the base defaults.
            construct();
            if (d != null) {
                mColor = d.mColour;
                mType = d.mType;
                // The modifier object is stored by reference, not copied.
                if (d.mModifiers != null) { mHasAnalysisModifiers = true; mAnalysisModifiers = d.mModifiers; }
                mCost = d.mCost;
                // A section counts as principal unless the parameters explicitly mark it as not
                // principal.
                mPrincipal = (d.mNotPrincipal == false ? ACCEPT.YES : ACCEPT.NO);
                mOption = d.mOption; mPlateType = d.mPlateType;
            }
        }

        /// <summary>
        /// Builds an explicit section from numbers. d is the area, and h and i are shear-area
        /// ratios multiplied by d. For example, d = 0.01 and h = 0.8 give a shear area of 0.008.
        /// Being explicit stops initSection from re-parsing.
        /// </summary>
        internal StructPropSec(int a, String b, String c, double d, double e, double f, double g, double h, double i) : this(a, b, c) {
            construct();
            // Order matters: mIsExplicit is set after the chained constructor has run construct,
            // and the property is created directly.
            Description = StringResources.Get(188031); mIsExplicit = true; mStructProperty = new StructBaseProperties(b, d, e, f, g, h * d, i * d);
        }
        /// <summary>
        /// Virtual so that derived section kinds can decide catalogue status differently.
        /// </summary>
        internal virtual bool isCatalogue() {
            if (!mSectionInitialized) { initSection(false); }
            if (mStructProperty != null)
                return (mStructProperty.mIsCatalogue);

            return false;
        }
        /// <summary>
        /// Normalizes a shape name into a definition string. It strips two resource markers, splits
        /// the leading run of letters from the rest, then writes the result through the Def setter,
        /// which also resets initialization.
        /// </summary>
        internal virtual void setDefFromShapeName(string a) {
            // After both markers are removed, an empty remainder leaves the definition unchanged.
            String s = a.Replace(StringResources.Get(187980), "");
            String val = (s.Replace(StringResources.Get(187982), ""));
            if (val == "") return;
            string lt = "";
            String str = "";
            // Collects leading letters into lt. At the first non-letter, str takes everything
            // after those letters. For "AB123", lt is "AB" and str is "123". If every character is
            // a letter, str stays empty.
            foreach (char c in val) {
                if (!Char.IsLetter(c)) {
                    str = val.Substring(lt.Length);
                    break;
                }
                lt += c.ToString();
            }
            // When the letter prefix starts with the resource marker (case-insensitive), the
            // numeric part is moved in front of the remaining letters, and the prefix is reduced
            // to the marker itself.
            if (lt.StartsWith(StringResources.Get(187994), true, System.Globalization.CultureInfo.CurrentCulture)) {
                val = StringResources.Get(187994) + str + lt.Substring(2);
                lt = StringResources.Get(187994);
            }
            // mParseDef is set back to true so initSection will parse the new definition.
            Def = StringResources.Get(187988) + lt + StringResources.Get(187980) + val; mParseDef = true;

        }

        /// <summary>
        /// Forces a full rebuild on next use: the property is re-parsed from mDef or the name, and
        /// the block definition is searched for or recreated.
        /// </summary>
        internal virtual void resetSection() { mSectionInitialized = false; mStructProperty = null; mInstanceDefinition = null; }

        /// <summary>
        /// Ensures parsing has happened without generating geometry, then asks the property to
        /// compute its derived attributes. Nothing happens if no property could be parsed.
        /// </summary>
        internal void computeAttributes() {
            if (!mSectionInitialized) { initSection(false); }
            if (mStructProperty != null)
                mStructProperty.computeAttributes();
        }
        /// <summary>For Object Serialization support.</summary>
        /// <param name="info">Serialization to serialize data to,.</param>
        /// <param name="context">Context of serialization.</param>
        public StructPropSec(SerializationInfo info, StreamingContext context) {
            // Rebuilds the section from the single string stored under UserStringKeys.mKey, split
            // into words, the same way text input is read.
            initFromFields(TextParsing.SplitWords(info.GetString(UserStringKeys.mKey)));
        }
        /// <summary>For Object Serialization support.</summary>
        /// <param name="info">Serialization to serialize data to,.</param>
        /// <param name="context">Context of serialization.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Serializes the whole section as its ToString text under one key; the serialization
            // constructor reads it back through initFromFields.
            info.AddValue(UserStringKeys.mKey, this.ToString());
        }

        internal void refresh() {

        }

        /// <summary>
        /// Parses the section and reads option flags from mName; with genGeometry it also builds
        /// the cross-section geometry. A negative mID or an explicit section returns before
        /// mSectionInitialized is set, so such sections are re-checked on every call.
        /// </summary>
        public virtual void initSection(bool genGeometry) {
            // The loop runs exactly once, with str equal to mName; the returns inside it leave the
            // whole method.
            foreach (string str in new String[] { mName }) {
                if (mID < 0)
                    return;
                if (mIsExplicit)
                    return;
                // An existing property is kept; parsing happens only when none exists and
                // mParseDef allows it. The name is tried only if mDef fails to parse.
                if (mStructProperty == null) {
                    if (mParseDef && !String.IsNullOrEmpty(mDef)) {
                        mStructProperty = StructBaseProperties.Parse(mDef);
                        if (mStructProperty == null && !String.IsNullOrEmpty(str))
                            mStructProperty = StructBaseProperties.Parse(str);
                    }
                }
                // Each option below is found by a case-insensitive substring search of the name,
                // so flags may appear anywhere in it and each is checked independently.
                int li = str.IndexOf(StringResources.Get(187958), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0) {
                    mSectionOptions.esg = true;
                    // Skips four characters from where the flag text starts before scanning for
                    // the vector.
                    li += 4;
                    // Characters are skipped until the flag character or the first digit; the
                    // vector that follows the flag, or starts at the digit, is read as three
                    // dot-decimal numbers, and fewer than three parts throws.
                    while (li < str.Length && string.Compare(str.Substring(li, 1), StringResources.Get(187907), true) != 0 && !int.TryParse(str.Substring(li, 1), out int iii))
                        li++;
                    // If the scan reaches the end of the name, no vector is read and the esg flag
                    // stays set.
                    if (li < str.Length) {
                        // The optional flag character sets esl to false and is skipped before the
                        // numbers are split.
                        if (string.Compare(str.Substring(li, 1), StringResources.Get(187907), true) == 0) {
                            mSectionOptions.esl = false;
                            li++;
                        }
                        // Splits on the resource separator characters. Parts beyond the third are
                        // ignored.
                        string[] strTemp = str.Substring(li).Split(StringResources.Get(187909).ToCharArray());
                        // Numbers are parsed with the dot-decimal format, independent of the
                        // current culture.
                        mSectionOptions.esm = new Vector3d(double.Parse(strTemp[0], valleBex.niDOT), double.Parse(strTemp[1], valleBex.niDOT), double.Parse(strTemp[2], valleBex.niDOT));
                    }
                }
                // Start and end extensions are read from five characters after the flag start. The
                // later negative-extension flags are checked afterwards, so when both kinds appear
                // they overwrite these values.
                li = str.IndexOf(StringResources.Get(187911), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0) {
                    int index = 0;
                    mSectionOptions.mExtendStart = valleBex.extractInitialNumber(str.Substring(li + 5), ref index);
                }
                li = str.IndexOf(StringResources.Get(187933), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0) {
                    int index = 0;
                    mSectionOptions.mExtendEnd = valleBex.extractInitialNumber(str.Substring(li + 5), ref index);
                }
                // Merge and no-merge flags are set independently; both can be true at once.
                if (str.IndexOf(StringResources.Get(187923), StringComparison.InvariantCultureIgnoreCase) >= 0)
                    mSectionOptions.mMergeCurved = true;
                if (str.IndexOf(StringResources.Get(188392), StringComparison.InvariantCultureIgnoreCase) >= 0)
                    mSectionOptions.mNoMerge = true;
                // Mitre flags only switch options on. A name without them leaves any earlier value
                // in mSectionOptions.
                li = str.IndexOf(StringResources.Get(188398), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0)
                    mSectionOptions.mMiterStart = true;
                li = str.IndexOf(StringResources.Get(188388), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0)
                    mSectionOptions.mMiterEnd = true;
                li = str.IndexOf(StringResources.Get(188410), StringComparison.InvariantCultureIgnoreCase);
                // Same number extraction as the extension flags, but negated, so a value of 50
                // becomes -50.
                if (li >= 0) {
                    int index = 0;
                    mSectionOptions.mExtendStart = -1 * valleBex.extractInitialNumber(str.Substring(li + 5), ref index);
                }
                li = str.IndexOf(StringResources.Get(188400), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0) {
                    int index = 0;
                    mSectionOptions.mExtendEnd = -1 * valleBex.extractInitialNumber(str.Substring(li + 5), ref index);
                }
                // The taper ratio is read four characters after its flag. getInstanceDefinition
                // treats a ratio of exactly 1 as untapered.
                li = str.IndexOf(StringResources.Get(188406), StringComparison.InvariantCultureIgnoreCase);
                if (li >= 0) {
                    int index = 0;
                    mSectionOptions.mTaperRatio = valleBex.extractInitialNumber(str.Substring(li + 4), ref index);
                }
                // These flags mark the section as tapered, disable drawing, and turn end caps off.
                if (str.IndexOf(StringResources.Get(188363), StringComparison.InvariantCultureIgnoreCase) >= 0)
                    mSectionOptions.mTapered = true;
                if (str.IndexOf(StringResources.Get(188352), StringComparison.InvariantCultureIgnoreCase) >= 0)
                    mSectionOptions.mDraw = false;
                if (str.IndexOf(StringResources.Get(188357), StringComparison.InvariantCultureIgnoreCase) >= 0)
                    mCap = false;
            }
            // Marked initialized even when parsing produced no property, so later calls do not
            // retry the parse until something resets the flag.
            mSectionInitialized = true;
            // Geometry is generated at tolerance 0.0001. When no property exists, a message naming
            // the ID and definition is printed instead, and any exception from geometry generation
            // is swallowed.
            if (genGeometry) {
                try {
                    if (mStructProperty != null)
                        mStructProperty.genGeomXSect(false, 0.0001);
                    else
                        valleBex.printMessage(StringResources.Get(188378) + mID + StringResources.Get(188371) + Def);
                }
                catch (System.Exception) { }
            }
        }
        /// <summary>
        /// Splits the line on resource separator characters and hands the fields to parseFields.
        /// </summary>
        internal static StructPropSec Parse(String str) { return parseFields(str.Split(StringResources.Get(186579).ToCharArray()).ToList()); }
        /// <summary>
        /// Dispatches on the first field's keyword. Three keywords create a section directly. A
        /// fourth keyword marks a wrapper line whose section fields start later in the list; that
        /// section's ID and name are taken from fields 1 and 3. Any other keyword, or null input,
        /// returns null.
        /// </summary>
        internal static StructPropSec parseFields(List<String> a) {
            if (a == null) return null;
            // Text after a marker in the first field is ignored here; initFromFields reads it as
            // tags.
            string keyword = TextParsing.TrimAtMarker(a[0]);
            if (string.Compare(keyword, StringResources.Get(186472), true) == 0 || string.Compare(keyword, StringResources.Get(186465), true) == 0 || string.Compare(keyword, StringResources.Get(186490), true) == 0) {
                StructPropSec sec = new StructPropSec(); sec.initFromFields(a);
                return sec;
            }
            if (string.Compare(keyword, StringResources.Get(186487), true) == 0) {
                List<string> arrTemp = new List<string>(); arrTemp.AddRange(a);
                for (int index = 1; index < a.Count; index++) {
                    // The field is upper-cased before the prefix test, so the resource keyword
                    // must match in upper case.
                    if (a[index].ToUpper().StartsWith(StringResources.Get(186490))) {
                        StructPropSec propTemp = parseFields(arrTemp.GetRange(index, a.Count - index));
                        // The nested section's own ID and name are replaced with the wrapper's
                        // values.
                        propTemp.mID = int.Parse(a[1]); propTemp.mName = a[3];
                        return propTemp;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Fills the section from text fields. One keyword skips field reading and only tags are
        /// applied. A second reads ID, name, two skipped fields, definition, principal flag, type
        /// and cost, then optional explicit properties. A third reads ID, name, material key,
        /// definition, type and cost, then explicit properties if any fields remain.
        /// </summary>
        protected override void initFromFields(List<String> arrText) {
            int start = 1;
            int len = arrText.Count;
            // An empty list leaves the object untouched.
            if (len < 1) return;
            string str = TextParsing.TrimAtMarker(arrText[0]);
            if (string.Compare(str, StringResources.Get(186447), true) != 0) {
                if (string.Compare(str, StringResources.Get(186462), true) == 0) {
                    mID = int.Parse(arrText[start++]);
                    mName = arrText[start++];
                    // Skips two fields that this format carries but this class does not read.
                    start += 2;
                    // A missing or malformed field in this block is swallowed, leaving the fields
                    // read so far and defaults for the rest.
                    try {
                        mDef = arrText[start++];
                        mPrincipal = (ACCEPT)Enum.Parse(typeof(ACCEPT), arrText[start++]);
                        mType = (TYPE)Enum.Parse(typeof(TYPE), arrText[start++]);
                        mCost = double.Parse(arrText[start++], valleBex.ni);
                        // Explicit properties are read only when the next field equals the
                        // resource marker. They are followed by six numbers: area, Iyy, Izz, It,
                        // and two shear ratios.
                        if (start < len) {
                            string temp = arrText[start++];
                            if (0 == string.Compare(temp, StringResources.Get(186410), true)) {
                                mIsExplicit = true;
                                if (mStructProperty == null) { mStructProperty = new StructBaseProperties(); mStructProperty.mIsExplicit = true; }
                                mStructProperty.A = double.Parse(arrText[start++], valleBex.ni);
                                mStructProperty.Iyy = double.Parse(arrText[start++], valleBex.ni);
                                mStructProperty.Izz = double.Parse(arrText[start++], valleBex.ni);
                                mStructProperty.It = double.Parse(arrText[start++], valleBex.ni);
                                // Shear areas are stored as ratios times area: area 0.02 with
                                // ratio 0.5 gives 0.01.
                                mStructProperty.Asy = mStructProperty.A * double.Parse(arrText[start++], valleBex.ni);
                                mStructProperty.Asz = mStructProperty.A * double.Parse(arrText[start++], valleBex.ni);
                            }
                        }
                    }
                    catch (System.Exception) { }

                }
                else if (string.Compare(TextParsing.TrimAtMarker(arrText[0]), StringResources.Get(186422), true) == 0) {
                    // This branch has no exception guard; a short or malformed list throws to the
                    // caller.
                    mID = int.Parse(arrText[start++]);
                    mName = arrText[start++];
                    // The material field is a key resolved through StructMaterial, and only the
                    // resolved name is stored.
                    mStrMaterial = StructMaterial.FromKey(arrText[start++]).mName;
                    mDef = arrText[start++];
                    mType = (TYPE)Enum.Parse(typeof(TYPE), arrText[start++]);
                    mCost = double.Parse(arrText[start++], valleBex.ni);
                    // Any extra field switches the section to explicit, and exactly six numbers
                    // are then expected.
                    if (start < len) {
                        mIsExplicit = true;
                        if (mStructProperty == null) { mStructProperty = new StructBaseProperties(); mStructProperty.mIsExplicit = true; }
                        mStructProperty.A = double.Parse(arrText[start++], valleBex.ni);
                        mStructProperty.Iyy = double.Parse(arrText[start++], valleBex.ni);
                        mStructProperty.Izz = double.Parse(arrText[start++], valleBex.ni);
                        mStructProperty.It = double.Parse(arrText[start++], valleBex.ni);
                        mStructProperty.Asy = mStructProperty.A * double.Parse(arrText[start++], valleBex.ni);
                        mStructProperty.Asz = mStructProperty.A * double.Parse(arrText[start++], valleBex.ni);
                    }
                }
            }
            // Tags are read from the text after the marker in the first field. That same text
            // becomes mDescription.
            string s = TextParsing.TextAfterMarker(arrText[0]), ips = TextParsing.GetTagValue(s, StringResources.Get(186756));
            try {
                if (!string.IsNullOrEmpty(ips)) {
                    // An unrecognized insert point name leaves mInsertPoint as the enum default,
                    // because TryParse sets its out value on failure.
                    Enum.TryParse(ips, out mInsertPoint);
                }
            }
            catch (Exception) { }
            // The presence of a tag, whatever its value, turns caps off or meshing on.
            if (TextParsing.GetTagValue(s, StringResources.Get(186739)) != null)
                mCap = false;
            if (TextParsing.GetTagValue(s, StringResources.Get(186688)) != null)
                Mesh = true;
            mDescription = s;
        }
        /// <summary>
        /// Returns the cached profile set for this mID or creates and caches one. A colour style is
        /// registered only at creation, using the older assignment wrapper before IFC4.
        /// </summary>
        internal Ifc.IfcMaterialProfileSet getMaterialProfileSet(Ifc.DatabaseIfc database, StructureAnalysisModel model, Ifc.IfcMaterial material, StructureModel.IfcLookup a) {
            // The cache key is the section ID, so two sections with the same mID share one profile
            // set within a lookup.
            if (!a.mMaterialProfileSets.TryGetValue(mID, out Ifc.IfcMaterialProfileSet sts)) {
                Ifc.IfcMaterialProfileSet mps = createMaterialProfileSet(database, model, material, a);
                a.mMaterialProfileSets[mID] = mps;
                // An empty colour means no style is assigned. Style creation failures are ignored.
                if (Color != System.Drawing.Color.Empty) {
                    Ifc.IfcSurfaceStyle ss = new Ifc.IfcSurfaceStyle(new Ifc.IfcSurfaceStyleShading(new Ifc.IfcColourRgb(database, Color)));
                    try {
                        if (database.Release < ReleaseVersion.IFC4)
                            a.mStyleAssignments[mID] = new Ifc.IfcPresentationStyleAssignment(ss);
                        else
                            a.mStyleAssignments[mID] = ss;
                    }
                    catch (System.Exception) { }
                }
                return mps;
            }
            return sts;
        }
        /// <summary>
        /// Wraps the material profile in a set named after the section; returns null when no
        /// profile can be made.
        /// </summary>
        internal virtual Ifc.IfcMaterialProfileSet createMaterialProfileSet(Ifc.DatabaseIfc database, StructureAnalysisModel model, Ifc.IfcMaterial material, StructureModel.IfcLookup a) {
            Ifc.IfcMaterialProfile temp = getMaterialProfile(database, model, material, a);
            if (temp == null)
                return null;
            // If the profile already belongs to a set, a new profile with the same name, material
            // and profile definition is created for this set.
            Ifc.IfcMaterialProfileSet ret = new Ifc.IfcMaterialProfileSet(mName, temp.ToMaterialProfileSet == null ? temp : new Ifc.IfcMaterialProfile(temp.Name, temp.Material, temp.Profile));
            return ret;
        }

        /// <summary>
        /// Builds the IFC material profile for this section and caches it in the lookup by mID. On
        /// a cache hit, the material and database arguments are not used.
        /// </summary>
        internal Ifc.IfcMaterialProfile getMaterialProfile(Ifc.DatabaseIfc database, StructureAnalysisModel model, Ifc.IfcMaterial material, StructureModel.IfcLookup a) {
            if (a.mMaterialProfiles.TryGetValue(mID, out Ifc.IfcMaterialProfile mp))
                return mp;
            // Parsing runs without geometry here; only the property values and profile generation
            // are needed.
            if (!mSectionInitialized) {
                initSection(false);
            }
            Ifc.IfcMaterial mat = material;
            if (mat == null)
                mat = genMaterial(database, model, a);
            // The description is the section ID as text. The name prefers the property's title and
            // falls back to mName.
            string desc = "" + mID, name = mStructProperty == null || string.IsNullOrEmpty(mStructProperty.Title) ? mName : mStructProperty.Title;
            // The lower-cased name is passed through the model's name map; the mapped name is used
            // only when it differs ignoring case.
            String str2 = model.mSecondMap.GetName(name.ToLower());
            if (string.Compare(str2, name, true) != 0)
                name = str2;
            Ifc.IfcProfileDef temp = null;
            // A section-designer section creates its own profile first. The generic property
            // output is used only if that returns null.
            SAPSectDesignerProp tempSAP = this as SAPSectDesignerProp;
            if (tempSAP != null)
                temp = tempSAP.createIfcProfile(database, name, 1 / database.ScaleSI, new List<int>());
            if (temp == null)
                temp = mStructProperty == null ? null : mStructProperty.GenerateIfc(database, name, 1 / database.ScaleSI, new List<int>());
            // Before IFC2x3, and when no profile was produced, an empty named profile definition
            // is created so the material profile still has a profile.
            if (temp == null && database.mRelease != Ifc.ReleaseVersion.IFC2x3)
                temp = new Ifc.IfcProfileDef(database, name);
            // Mechanical properties are attached only when at least one key value is positive, and
            // not for IFC2x3. Each field is set only if its own value is positive.
            if (temp != null && mStructProperty != null && (mStructProperty.A > 0 || mStructProperty.Iyy > 0 || mStructProperty.Izz > 0 || mStructProperty.Iw > 0 || mStructProperty.It > 0 || mStructProperty.weight > 0) && database.mRelease != Ifc.ReleaseVersion.IFC2x3) {
                Ifc.Pset_ProfileMechanical pmt = new Ifc.Pset_ProfileMechanical(temp);
                if (mStructProperty.A > 0) pmt.CrossSectionArea = mStructProperty.A;
                if (mStructProperty.Iyy > 0) pmt.MomentOfInertiaY = mStructProperty.Iyy; if (mStructProperty.Izz > 0) pmt.MomentOfInertiaZ = mStructProperty.Izz; if (mStructProperty.It > 0) pmt.TorsionalConstantX = mStructProperty.It;
                // Mass per length is weight divided by 9.806: a weight of 490.3 gives 50.
                if (mStructProperty.weight > 0) pmt.MassPerLength = mStructProperty.weight / 9.806;
                if (mStructProperty.Asy > 0) pmt.ShearAreaY = mStructProperty.Asy; if (mStructProperty.Asz > 0) pmt.ShearAreaZ = mStructProperty.Asz;
            }
            Ifc.IfcMaterialProfile matTemp = new Ifc.IfcMaterialProfile(database) { Name = mName, Description = desc, Material = mat, Profile = temp };
            a.mMaterialProfiles[mID] = matTemp;
            return matTemp;
        }
        /// <summary>
        /// Appends a resource separator and the current definition to the base name, so layer names
        /// reflect the section shape.
        /// </summary>
        protected override string genName(int prefixLength) { return base.genName(prefixLength) + StringResources.Get(187024) + Def; }
        /// <summary>
        /// Block definition name built from prefix, ID, cleaned name, definition and insert point,
        /// joined by '|'. Cap-off and mesh suffixes are appended, so each drawing variant gets its
        /// own block.
        /// </summary>
        internal string instanceDefinitionName() {
            string ret = mPrefix + '|' + StringResources.Get(186993) + mID + '|' + mName.Replace(StringResources.Get(186997), StringResources.Get(186946)) + '|' + Def + '|' + mInsertPoint;
            if (!mCap)
                ret += '|' + StringResources.Get(186918);
            if (Mesh) ret += '|' + StringResources.Get(187197);
            return ret;
        }

        /// <summary>
        /// Returns the cached depth, or initializes with geometry and asks the property for its
        /// depth. Stays 0 when no property exists.
        /// </summary>
        internal double getDepth() {
            if (mDepth > 0) return mDepth;
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty != null)
                mDepth = mStructProperty.getDepth();
            return mDepth;
        }
        /// <summary>
        /// Same caching pattern as getDepth, but using the property's width.
        /// </summary>
        internal double getSecondaryDepth() {
            if (mSecondaryDepth > 0) return mSecondaryDepth;
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty != null)
                mSecondaryDepth = mStructProperty.getWidth();
            return mSecondaryDepth;
        }
        /// <summary>
        /// Outer profile in SI units at this section's own insert point, with fillets per the
        /// Fillets flag.
        /// </summary>
        internal Curve getOuterProfile() {
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty != null)
                return mStructProperty.getOuterProfileCurveSI(mInsertPoint, Fillets);
            return null;
        }

        /// <summary>
        /// A DEFAULT argument means the section's own insert point is used; any other value
        /// overrides it.
        /// </summary>
        internal Mesh getMesh(Ifc.IfcCardinalPointReference a) {
            IfcCardinalPointReference ip = a != IfcCardinalPointReference.DEFAULT ? a : mInsertPoint;
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty != null)
                return mStructProperty.getMesh(ip, mCap, Fillets);
            return null;
        }
        /// <summary>Returns a discreet brep of the assigned cross section.  If InsertionPoint is set to default then Section InsertionPoint is used.</summary>
        /// <returns>Single Brep object</returns>
        internal Brep getBrep(Ifc.IfcCardinalPointReference a) {
            // The brep uses the section's cap setting, so caps can be omitted for open extrusions.
            IfcCardinalPointReference ip = a != IfcCardinalPointReference.DEFAULT ? a : mInsertPoint;
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty != null)
                return mStructProperty.GetBrep(ip, mCap, Fillets);
            return null;
        }
        /// <summary>
        /// Uses the section's own insert point.
        /// </summary>
        internal List<Curve> getProfileCurves() { return getProfileCurves(IfcCardinalPointReference.DEFAULT); }
        /// <summary>
        /// The first curve returned is treated as the outer boundary by addExtrusion, and the rest
        /// as inner holes.
        /// </summary>
        internal List<Curve> getProfileCurves(Ifc.IfcCardinalPointReference a) {
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty != null)
                return mStructProperty.getProfileCurvesSI(a == IfcCardinalPointReference.DEFAULT ? mInsertPoint : a, Fillets);
            return null;
        }
        /// <summary>
        /// Returns the first planar Brep built from the profile curves, or null when there are no
        /// curves or none form a planar region.
        /// </summary>
        internal Brep getFaceBrep() {
            List<Curve> curves = getProfileCurves(IfcCardinalPointReference.DEFAULT);
            if (curves != null) {
                int c = curves.Count;
                if (c != 0) {
                    // All curves are passed together, so inner loops become holes in the face.
                    Brep[] breps = Brep.CreatePlanarBreps(curves);
                    if (breps != null) {
                        if (breps.Length > 0) return breps[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds or builds a unit-length Rhino block for this section. A cached definition is
        /// returned first. Next comes an existing block with the same generated name. Otherwise a
        /// mesh, brep or tapered loft is added to the document and turned into a block on the
        /// section's 3D layer.
        /// </summary>
        internal InstanceDefinition getInstanceDefinition(RhinoDoc doc) {
            // A cached definition is returned without checking that it still exists in doc.
            if (mInstanceDefinition != null) return mInstanceDefinition;
            if (!mSectionInitialized) initSection(true);
            if (mStructProperty == null) return null;

            String name = instanceDefinitionName();
            // A block with the same name is reused, so identical sections share one definition.
            InstanceDefinition test = doc.InstanceDefinitions.Find(name, false);
            if (test != null) {
                mInstanceDefinition = test; return test;
            }
            // Looks up or creates the layer before any geometry is added.
            int li = get3DLayer(doc);

            RhinoObject ro;
            // Only a taper ratio of exactly 1 uses the straight shape. Any other value builds a
            // loft between two scaled profiles.
            if (mSectionOptions.mTaperRatio == 1) {
                if (Mesh) {
                    Mesh temp = mStructProperty.getMesh(mInsertPoint, mCap, Fillets);
                    Guid id = doc.Objects.AddMesh(temp);
                    ro = doc.Objects.Find(id);
                }
                else {
                    Brep temp = mStructProperty.GetBrep(mInsertPoint, mCap, Fillets);
                    Guid id = doc.Objects.AddBrep(temp);
                    ro = doc.Objects.Find(id);
                }
            }
            else {
                // With ratio 2, the start profile comes from extrapSect2d(2) and the end profile
                // from extrapSect2d(0.5).
                List<Curve> curves = new List<Curve>(new Curve[2]);
                curves[0] = mStructProperty.extrapSect2d(mSectionOptions.mTaperRatio).getOuterProfileCurveSI(mInsertPoint, Fillets);
                curves[1] = mStructProperty.extrapSect2d(1 / mSectionOptions.mTaperRatio).getOuterProfileCurveSI(mInsertPoint, Fillets);
                if (curves[0] == null || curves[1] == null) return null;
                // The end profile is moved one unit along X, so the loft has unit length like the
                // straight shapes, which are scaled later along the member.
                Transform xform = Transform.Translation(new Vector3d(1, 0, 0));
                curves[1].Transform(xform);
                // Only the first lofted Brep is used; a failed loft returns null without adding
                // anything.
                Brep[] breps = Brep.CreateFromLoft(curves, Point3d.Unset, Point3d.Unset, LoftType.Tight, false);
                if (breps == null || breps.Length < 1) return null;
                Brep bTemp = breps[0];
                Guid id = doc.Objects.AddBrep(bTemp);
                ro = doc.Objects.Find(id);
            }
            if (ro == null) return null;
            // The added object becomes the block's geometry. The definition is then looked up by
            // name, so a failed creation leaves null cached.
            ZenviNia.SolviFen.SolviFen.createBlockDefinition(doc, ro, name, li);
            mInstanceDefinition = doc.InstanceDefinitions.Find(name);
            return mInstanceDefinition;
        }
        /// <summary>
        /// Accepts the string as the definition only when it starts with the resource prefix;
        /// initialization flags are not changed.
        /// </summary>
        internal bool setDefIfPrefixed(string str) {
            if (str.StartsWith(StringResources.Get(185516))) {
                mDef = str; return true;
            }
            return false;
        }
        /// <summary>
        /// Sets the property from a parsed name or from the source property a, scaling its
        /// dimensions by scale. Parsing from the name is turned off, so initSection will not
        /// replace the result.
        /// </summary>
        internal bool setProperties(StructBaseProperties a, String nom, double scale) {
            mSectionInitialized = false;
            mParseDef = false;
            // A name that parses as a section takes precedence over a, and in that case mDef is
            // not updated.
            StructBaseProperties temp = StructBaseProperties.Parse(nom);
            if (temp != null) {
                mStructProperty = temp;
                return true;
            }
            // Type tests run top to bottom and the first match wins, so a property matching
            // several tests takes the earliest branch.
            if (a is StructWeldedBox sb) {
                mStructProperty = sb;
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructIProperties sip) {
                // Dimensions are multiplied by scale: a 200 depth with scale 0.001 becomes 0.2.
                mStructProperty = new StructIProperties(nom, sip.h * scale, sip.b * scale, sip.tw * scale, sip.tf * scale, sip.r * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructRHSProperties srhs) {
                // The last argument is the difference between radius and wall thickness, also
                // scaled.
                mStructProperty = new StructRHSProperties(nom, srhs.h * scale, srhs.b * scale, srhs.tw * scale, srhs.tf * scale, srhs.r * scale, (srhs.r - srhs.tw) * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructRectProperties srp) {
                mStructProperty = new StructRectProperties(nom, srp.h * scale, srp.b * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            // Double angle and double channel properties are copied without scaling. mDef is set
            // to a fixed resource string rather than generated text.
            if (a is StructAngleDoubleProperties sadp) {
                mStructProperty = new StructAngleDoubleProperties(sadp);
                mDef = StringResources.Get(185379);
                mParseDef = false;
                return true;
            }
            if (a is StructAngleProperties sap) {
                mStructProperty = new StructAngleProperties(nom, sap.h * scale, sap.b * scale, sap.tw * scale, sap.tf * scale, sap.r * scale, sap.er * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructChannelDoubleProperties scdp) {
                mStructProperty = new StructChannelDoubleProperties(scdp);
                mDef = StringResources.Get(185815);
                mParseDef = false;
                return true;
            }
            if (a is StructCProperties scp) {
                mStructProperty = new StructCProperties(nom, scp.h * scale, scp.b * scale, scp.mGirth * scale, scp.tw * scale, scp.r * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructChannelProperties scps) {
                mStructProperty = new StructChannelProperties(nom, scps.h * scale, scps.b * scale, scps.tw * scale, scps.tf * scale, scps.r * scale, scps.er * scale, scps.mFlangeAngle) { mSlopePivotY = scps.mSlopePivotY * scale };
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructCHSProperties schsp) {
                mStructProperty = new StructCHSProperties(nom, schsp.d * scale, schsp.t * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructCircProperties scp2) {
                mStructProperty = new StructCircProperties(nom, scp2.d * scale);
                mDef = mStructProperty.ToString();
                return true;
            }
            if (a is StructTapIProperties q) {
                mStructProperty = new StructTapIProperties(q.Title, q.mh, q.mWidthTop, q.mWidthBottom, q.mWebThickTop, q.mWebThickBottom, q.mFlangeThickTop, q.mFlangeThickBottom);
                mDef = mStructProperty.ToString();
                return true;
            }
            else if (a is StructTapTeeProperties r) {
                mStructProperty = new StructTapTeeProperties(nom, r.mh, r.mb, r.mWebThickTop, r.mWebThickBot, r.mTF);
                mDef = mStructProperty.ToString();
                return true;
            }
            else if (a is StructUserCurveProperties suc) {
                mStructProperty = new StructUserCurveProperties(suc);
                mDef = a.ToString();
                return true;
            }
            else if (a is StructGeomLProperties xan) {
                mStructProperty = new StructGeomLProperties(xan);
                mDef = xan.ToString();
                return true;
            }
            // Any other non-null property is stored by reference and its text becomes the
            // definition. A null a returns false.
            if (a != null) {
                mStructProperty = a;
                mDef = a.ToString();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Derives a section from drawn geometry. A planar curve becomes a circle, a rectangle or a
        /// general perimeter. A single-face Brep becomes a perimeter made from its edge loops.
        /// Anything else returns false.
        /// </summary>
        internal bool setFromGeometry(GeometryBase geo, double tol, double angTol) {
            mSectionInitialized = false;
            mParseDef = false;
            if (geo is Curve crv) {
                Plane plane;
                Curve c = crv;
                c = c.DuplicateCurve();
                // The curve is duplicated first so the caller's geometry is not moved. A
                // non-planar curve is rejected.
                if (!c.TryGetPlane(out plane))
                    return false;
                // A circle gives a solid circular section of matching diameter, with an empty
                // name.
                if (c.IsCircle(tol)) {
                    if (c.TryGetCircle(out Circle circ)) {
                        mStructProperty = new StructCircProperties("", circ.Diameter);
                        mDef = mStructProperty.ToString();
                        return true;
                    }
                }
                // Curves not already in the world YZ plane through the origin are re-based. A
                // curve lying in the world XY plane uses the fixed XY frame; any other plane uses
                // its own frame.
                if (Math.Abs(plane.OriginX) > tol || plane.ZAxis.IsParallelTo(Vector3d.XAxis, angTol) == 0)
                    if (Math.Abs(plane.OriginZ) < tol && plane.ZAxis.IsParallelTo(Vector3d.ZAxis, angTol) != 0)
                        c.Transform(Transform.ChangeBasis(Plane.WorldYZ, Plane.WorldXY));
                    else
                        c.Transform(Transform.ChangeBasis(Plane.WorldYZ, plane));
                // A rectangle size found within tolerance gives a rectangular section, with pt.Y
                // as the first dimension and pt.X as the second.
                Point2d pt = ZenviNia.Geometry.BasicOpenNurbs.calcRectangleSize(c, tol);
                if (pt != Point2d.Unset) {
                    mStructProperty = new StructRectProperties("", pt.Y, pt.X);
                    mDef = mStructProperty.ToString();
                    return true;
                }
                else {
                    // Anything else is approximated by a polyline perimeter, and its title becomes
                    // the definition.
                    Polyline poly = CurvePolylineTools.ToPolyline(c, tol, tol, angTol);
                    mStructProperty = new StructGeoPerim(poly, 1);
                    mDef = mStructProperty.Title;
                    return true;
                }
            }
            else if (geo is Brep sbre) {
                // Only single-face Breps are handled; multi-face Breps fall through and return
                // false.
                Brep brep = sbre;
                if (brep.Faces.Count == 1) {
                    brep = brep.DuplicateBrep();
                    // The face is shrunk on a duplicate before its plane is read, leaving the
                    // caller's Brep unchanged.
                    brep.Faces.ShrinkFaces();
                    if (brep.Faces[0].TryGetPlane(out Plane plane, tol)) {
                        // Same re-basing rule as for curves.
                        if (Math.Abs(plane.OriginX) > tol || plane.ZAxis.IsParallelTo(Vector3d.XAxis, angTol) == 0)
                            if (Math.Abs(plane.OriginZ) < tol && plane.ZAxis.IsParallelTo(Vector3d.ZAxis, angTol) != 0)
                                brep.Transform(Transform.ChangeBasis(Plane.WorldYZ, Plane.WorldXY));
                            else
                                brep.Transform(Transform.ChangeBasis(Plane.WorldYZ, plane));
                        // Adjacent edges are collected and joined into closed loops.
                        int[] arr = brep.Faces[0].AdjacentEdges(); List<Curve> lst = new List<Curve>(arr.Length);
                        for (int j = 0; j < arr.Length; j++)
                            lst.Add(brep.Edges[arr[j]].DuplicateCurve());
                        Curve[] curves = Curve.JoinCurves(lst, tol);
                        // The longest loop is assumed to be the outer boundary. With loops of
                        // lengths 800 and 200, index 0 becomes the outer loop.
                        int li = 0;
                        double maxLength = curves[0].GetLength();
                        for (int i = 1; i < curves.Length; i++) {
                            double l = curves[i].GetLength(); if (l > maxLength) { maxLength = l; li = i; }
                        }
                        // The outer loop is placed first and the others follow as holes, the order
                        // StructGeoPerim receives.
                        List<Polyline> plList = new List<Polyline>();
                            plList.Add(CurvePolylineTools.ToPolyline(curves[li], tol, tol, angTol));
                        for (int i = 0; i < curves.Length; i++)
                            if (i != li)
                                plList.Add(CurvePolylineTools.ToPolyline(curves[i], tol, tol, angTol));
                        mStructProperty = new StructGeoPerim(plList, tol, 1);
                        mDef = mStructProperty.Title;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a straight extrusion of the section along line to the active document and returns
        /// its id. If guid is not empty, that object is deleted, but only once the new extrusion is
        /// valid. Guid.Empty is returned on any failure.
        /// </summary>
        internal Guid addExtrusion(Line line, Point3d origin, double beta, Guid guid, ObjectAttributes attr, Ifc.IfcCardinalPointReference ipr) {
            if (!mSectionInitialized)
                initSection(true);
            if (mStructProperty == null) return Guid.Empty;
            LineCurve lc = new LineCurve(line);
            // The CAD scale factor converts the SI line and profiles into document units.
            double HCTS = ZenviNia.SolviFen.SolviFen.mScaleToCAD;
            // The section plane at the line start sets the extrusion's up direction through its Z
            // axis.
            Plane plane = CurvePolylineTools.SectionPlaneAt(lc.Domain.Min, origin, beta, lc);
            List<Curve> curves = getProfileCurves(ipr);
            if (curves == null) return Guid.Empty;
            Extrusion extrusion = new Extrusion();
            // The path end points are scaled to CAD, while the profiles are scaled by the same
            // factor in the transform below.
            Point3d frm = line.From * HCTS, to = line.To * HCTS;
            extrusion.SetPathAndUp(frm, to, plane.ZAxis);
            // Profiles are re-based from the world YZ plane into the world XY plane and scaled to
            // CAD units. Transforms compose right to left, so the basis change applies first.
            Transform TransformToRhinoToCAD = Transform.Scale(Point3d.Origin, HCTS) * Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ);
            // The profile curves are transformed in place.
            Curve temp = curves[0];
            temp.Transform(TransformToRhinoToCAD);
            extrusion.SetOuterProfile(temp, mCap);
            for (int j = 1; j < curves.Count; j++) {
                temp = curves[j];
                temp.Transform(TransformToRhinoToCAD);
                extrusion.AddInnerProfile(temp);
            }
            // The old object is deleted only after the new extrusion is known to be valid, so a
            // failed rebuild keeps it. The active document is used, not a caller-supplied one.
            if (extrusion.IsValid) {
                if (guid != Guid.Empty)
                    RhinoDoc.ActiveDoc.Objects.Delete(guid, true);
                if (attr != null)
                    return RhinoDoc.ActiveDoc.Objects.AddExtrusion(extrusion, attr);
                return RhinoDoc.ActiveDoc.Objects.AddExtrusion(extrusion);
            }
            return Guid.Empty;
        }


        /// <summary>
        /// Sweeps the section's cross-section geometry along curve, using angTol as the tolerance
        /// for the linear check and joins.
        /// </summary>
        internal Brep getSweptBrep(Curve curve, Point3d origin, double beta, double angTol) {
            if (!mSectionInitialized)
                initSection(true);
            if (mStructProperty == null) return null;

            return sweep(mStructProperty.mGeom, curve, origin, beta, angTol, mInsertPoint, mCap, Fillets);
        }
        /// <summary>
        /// Places one section at relativePosition along curve. It returns either the outer profile
        /// curve or a planar Brep, transformed into the section plane in CAD units.
        /// </summary>
        internal static GeometryBase getSectionGeometry(StructBaseProperties a, Curve curve, double relativePosition, Point3d origin, double beta, Ifc.IfcCardinalPointReference ipr, bool returnCurveOnly, bool fillets) {
            if (a == null)
                return null;

            // The plane's origin is taken back to SI units before the change of basis. The final
            // to-CAD transform then scales the placed profile and its origin together, returning
            // it to the original location.
            Plane plane = CurvePolylineTools.SectionPlaneAt(relativePosition, origin, beta, curve);
            Point3d basePoint = plane.Origin;
            basePoint.Transform(ZenviNia.SolviFen.SolviFen.mXformFromCAD);
            plane = new Plane(basePoint, plane.XAxis, plane.YAxis);
            Transform xform = Transform.ChangeBasis(plane, Plane.WorldXY);
            if (returnCurveOnly) {
                Curve profile = a.getOuterProfileCurveSI(ipr, fillets);
                if (profile == null)
                    return null;
                // xform is applied first, placing the profile in the SI-scaled plane; the CAD
                // scaling follows.
                profile.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD * xform);
                return profile;
            }
            else {
                Brep brep = a.GetBrepSect(ipr, fillets);
                if (brep == null)
                    return null;
                brep.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD * xform);
                return brep;
            }

        }
        /// <summary>
        /// Outer profile, always with fillets, placed on the section plane at the start of spine.
        /// </summary>
        internal Curve getProfileOnCurve(Curve spine, Point3d origin, double beta) {
            if (!mSectionInitialized)
                initSection(true);
            if (mStructProperty == null) return null;
            Curve profile = mStructProperty.getOuterProfileCurveSI(mInsertPoint, true);
            if (profile == null) return null;
            // The curve is duplicated before being moved, so the property's own curve stays
            // untouched.
            profile = profile.DuplicateCurve();
            Transform xform = Transform.ChangeBasis(CurvePolylineTools.SectionPlaneAt(spine.Domain.Min, origin, beta, spine), Plane.WorldXY);
            profile.Transform(xform);
            return profile;
        }

        /// <summary>
        /// Builds member geometry along curve. A linear curve with Mesh set gets a scaled
        /// unit-length mesh. Otherwise the cross-section is swept, and its geometry is generated at
        /// 0.001 tolerance if missing.
        /// </summary>
        internal virtual GeometryBase getGeometry(Curve curve, Point3d origin, double beta, double relativePosition, bool returnCurveOnly, Ifc.IfcCardinalPointReference ipr) {
            if (!mSectionInitialized)
                initSection(true);
            if (mStructProperty == null)
                return null;
            // The mesh path is taken only when a mesh is produced; a null mesh falls through to
            // the sweep.
            if (curve.IsLinear(relativePosition) && Mesh) {
                Mesh mesh = mStructProperty.getMesh(ipr == IfcCardinalPointReference.DEFAULT ? mInsertPoint : ipr, mCap, Fillets);
                if (mesh != null) {
                    double length = curve.GetLength();
                    // The unit-length section mesh is stretched along X to the curve length, then
                    // moved onto the curve's start plane.
                    Transform scale = Transform.Scale(Plane.WorldXY, length, 1, 1);
                    Transform xform = Transform.ChangeBasis(CurvePolylineTools.SectionPlaneAt(curve.Domain.Min, origin, beta, curve), Plane.WorldXY);
                    mesh.Transform(xform * scale);
                    return mesh;
                }
            }
            // DEFAULT resolves to the section's own insert point for the sweep.
            if (ipr == Ifc.IfcCardinalPointReference.DEFAULT)
                ipr = mInsertPoint;
            // Geometry is generated here only if missing, so sections parsed without geometry can
            // still be swept.
            if (mStructProperty.mGeom == null)
                mStructProperty.genGeomXSect(true, 0.001);
            return sweep(mStructProperty.mGeom, curve, origin, beta, relativePosition, ipr, mCap, Fillets);
        }
        /// <summary>
        /// Builds a solid Brep. For a linear curve it stretches the unit-length section Brep.
        /// Otherwise it sweeps each section curve separately, optionally caps the open ends with
        /// planar faces, and joins the pieces. Null is returned if the profile, curve or any single
        /// sweep is missing.
        /// </summary>
        internal static Brep sweep(GeomXsect prof, Curve curve, Point3d origin, double beta, double angTol, Ifc.IfcCardinalPointReference ip, bool cap, bool fillets) {
            if (prof == null) return null;
            // A temporary element carries the rotation angle beta, so the section plane follows
            // the usual element orientation rules.
            StructElem temp = new StructElem(); temp.RotationAngleInternal = beta;
            if (curve == null) return null;
            Plane plane = temp.planeAt(curve.Domain.Min, origin, curve);
            // angTol doubles as the linearity tolerance.
            if (curve.IsLinear(angTol)) {
                Brep brep2 = prof.GetBrep(ip, cap, fillets);
                // Scaling by curve length along X before moving onto the plane turns the
                // unit-length Brep into the full member.
                brep2.Transform(Transform.ChangeBasis(plane, Plane.WorldXY) * Transform.Scale(Plane.WorldXY, curve.GetLength(), 1, 1));
                // A Brep with inward-facing normals is flipped so the solid faces outward.
                if (brep2.SolidOrientation == BrepSolidOrientation.Inward)
                    brep2.Flip();
                return brep2;
            }
            // Section curves are transformed in place onto the start plane before sweeping.
            List<Curve> sectCurves = prof.GetSectCurves(ip, fillets);
            if (sectCurves == null || sectCurves.Count < 1 || sectCurves[0] == null)
                return null;
            Brep brep = null;
            Transform scale = Transform.ChangeBasis(plane, Plane.WorldXY);
            List<Curve> naked = new List<Curve>(), nakedOut = new List<Curve>();
            List<Brep> lb = new List<Brep>();
            // One sweep per loop; the outer loop and each hole become separate open surfaces to be
            // joined later.
            for (int i = 0; i < sectCurves.Count; i++) {
                Curve crv = sectCurves[i];
                crv.Transform(scale);
                brep = ZenviNia.SolviFen.SolviFen.sweepProfile(curve, crv, false, Vector3d.Unset, angTol, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
                if (brep == null)
                    return null;
                lb.Add(brep);
                // The first two joined naked-edge loops of each sweep are collected into two
                // lists, used later as the end caps.
                if (cap) {
                    List<Curve> nakedEdges = ZenviNia.Geometry.BasicOpenNurbs.GetNakedEdgeCurves(brep);
                    if (nakedEdges != null) {
                        Curve[] arrTemp = Curve.JoinCurves(nakedEdges, angTol);
                        // A sweep that yields fewer than two joined loops adds no caps.
                        if (arrTemp.Length >= 2) { naked.Add(arrTemp[0]); nakedOut.Add(arrTemp[1]); }
                    }
                }
            }
            // Cap faces are built from each list of loops, letting outer and inner loops form
            // faces with holes.
            if (cap) {
                Brep[] breps = Brep.CreatePlanarBreps(naked, angTol);
                if (breps != null) {
                    if (breps.GetUpperBound(0) >= 0)
                        lb.AddRange(breps);
                    breps = Brep.CreatePlanarBreps(nakedOut, angTol);
                    if (breps != null && breps.GetUpperBound(0) >= 0)
                        lb.AddRange(breps);
                }
            }
            // The join tolerance is 2.1 times angTol, and only the first joined result is kept. If
            // joining gives nothing, the last single sweep is returned instead.
            Brep[] breps_ret = Brep.JoinBreps(lb, 2.1 * angTol);
            if (breps_ret != null && breps_ret.Length != 0)
                brep = breps_ret[0];
            if (brep == null)
                return null;
            // Kinked faces are split before the orientation check.
            brep.Faces.SplitKinkyFaces();
            if (brep.SolidOrientation == BrepSolidOrientation.Inward)
                brep.Flip();
            return brep;
        }
        /// <summary>
        /// Finds or creates this section's 3D layer once, then returns the cached index.
        /// </summary>
        public int get3DLayer(RhinoDoc doc) {
            if (mInd3DLayer < 0) {
                // The padding width is the floor of the base-10 log of the highest section number,
                // at least 1. For 250 sections it gives 2.
                int numTabs = (int)Math.Floor(Math.Log10(Math.Max(Model.mData.mSections.Last, 1)));
                mInd3DLayer = ZenviNia.SolviFen.SolviFen.findLayer(doc, genName(numTabs).Replace(StringResources.Get(186301), "").Replace(StringResources.Get(186288), ""), StructureModel.mLayers.layer3D, true, mColor).LayerIndex;
            }
            return mInd3DLayer;
        }
        /// <summary>
        /// Maps each InsertPoint value to the IfcCardinalPointReference value of the same name; any
        /// other value becomes DEFAULT.
        /// </summary>
        public static Ifc.IfcCardinalPointReference convert(InsertPoint ip) {
            if (ip == InsertPoint.CENTROID) return Ifc.IfcCardinalPointReference.CENTROID;
            if (ip == InsertPoint.DEFAULT) return Ifc.IfcCardinalPointReference.DEFAULT;
            if (ip == InsertPoint.MID) return Ifc.IfcCardinalPointReference.MID;
            if (ip == InsertPoint.MIDLEFT) return Ifc.IfcCardinalPointReference.MIDLEFT;
            if (ip == InsertPoint.MIDRIGHT) return Ifc.IfcCardinalPointReference.MIDRIGHT;
            if (ip == InsertPoint.TOPLEFT) return Ifc.IfcCardinalPointReference.TOPLEFT;
            if (ip == InsertPoint.TOPMID) return Ifc.IfcCardinalPointReference.TOPMID;
            if (ip == InsertPoint.TOPRIGHT) return Ifc.IfcCardinalPointReference.TOPRIGHT;
            if (ip == InsertPoint.BOTLEFT) return Ifc.IfcCardinalPointReference.BOTLEFT;
            if (ip == InsertPoint.BOTMID) return Ifc.IfcCardinalPointReference.BOTMID;
            if (ip == InsertPoint.BOTRIGHT) return Ifc.IfcCardinalPointReference.BOTRIGHT;
            return Ifc.IfcCardinalPointReference.DEFAULT;
        }
        /// <summary>
        /// Manufacturing kind of the section; parsed by enum name in initFromFields.
        /// </summary>
        public enum TYPE { NA, WELDED, ROLLED, FORMED }
    }
}
