/*
 * Holds materials with direction-dependent stiffness and a structural model that owns its analysis
 * data, a shared section catalogue and the logic that redraws parts of the model in a Rhino
 * document. The material classes leave the x-direction or shared properties to the StructMaterial
 * base and add their own per-direction values. StructureModel builds its SAPModelData in the
 * constructor. Its document options, layers and catalogue sit in static fields, so every model
 * instance shares them. RedrawConnected starts from a set of nodes, gathers the frames, areas and
 * lines linked to them, and redraws those items using the user string keys in UserStringKeys.
 */
using ZenviNia.SectionCatalogue;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.Structure
{
    /// <summary>
    /// Class representing engineering properties for elastic material with orthotropic stiffness
    /// </summary>
    public class StructMaterialElasticOrtho : StructMaterial
    {
        /// <summary>
        /// Stiffness, Poisson ratios, thermal coefficients and shear moduli for the second and
        /// third directions; the x-direction values go to the base class through the parameter
        /// constructor.
        /// </summary>
        internal double mEy, mEz, mPoissonYZ, mPoissonZX, mAlphaY, mAlphaZ, mGyz, mGzx;
        /// <summary>
        /// Stays UNDEF unless the full parameter constructor supplies a type.
        /// </summary>
        private StructMaterial.MaterialTypes mType = StructMaterial.MaterialTypes.UNDEF;

        /// <summary>
        /// Default constructor
        /// </summary>
        public StructMaterialElasticOrtho() { }
        /// <summary>
        /// Gives the material an id and an empty name, leaving every directional value at zero.
        /// </summary>
        internal StructMaterialElasticOrtho(int id) : base(id, "") { }
        /// <summary>
        /// Constructor from parameters
        /// </summary>
        public StructMaterialElasticOrtho(int id, string Name, StructMaterial.MaterialTypes type, double Ex, double Ey, double Ez, double νxy, double νyz, double νzx, double ρ, double αx, double αy, double αz, double Gxy, double Gyz, double Gzx, double Damp) : base(id, Name, Ex, νxy, Gxy, ρ, αx, Damp)
        {
            // Only the y, z and cross-plane values are kept here; Ex, νxy, Gxy, ρ, αx and damping
            // were passed to the base constructor above.
            mType = type; mEy = Ey; mEz = Ez; mPoissonYZ = νyz; mPoissonZX = νzx; mAlphaY = αy; mAlphaZ = αz; mGyz = Gyz; mGzx = Gzx; 
        }
        /// <summary>
        /// Splits the text into fields with StructObj.getFields and hands the list to parse; `new`
        /// hides the base class's static Parse, so callers must name this class to reach it.
        /// </summary>
        internal new static StructMaterialElasticOrtho Parse(string str)
        {
            List<string> fields = StructObj.getFields(str);
            return parse(fields);
        }
        internal static StructMaterialElasticOrtho parse(List<string> arr)
        {
            if (arr != null)
                TextParsing.TrimAtMarker(arr[0]);
            return null;
        }
    }
    /// <summary>
    /// Class representing engineering properties for fabric materials
    /// </summary>
    public class StructMaterialFabric : StructMaterial
    {
        internal double mEx, mEy;
        /// <summary>
        /// Set only by the parameter constructor; default construction leaves it false.
        /// </summary>
        private bool mCompression;
        /// <summary>
        /// Default constructor
        /// </summary>
        public StructMaterialFabric() { }
        /// <summary>
        /// Constructor from parameters
        /// </summary>
        public StructMaterialFabric(int id, string Name, double Ex, double Ey, double ν, double G, bool compression) { mID = id; mName = Name; mEx = Ex; mEy = Ey; mPoisson = ν; mG = G; mCompression = compression; }
    }
    /// <summary>
    /// Class representing a structural model
    /// </summary>
    public class StructureModel
    {
        /// <summary>
        /// mCosAngleTolerance and mAngleTolerance are fixed in the constructor; mTolerance starts
        /// at 0.001 and is kept apart from the collapse tolerance stored in mData.
        /// </summary>
        internal double mCosAngleTolerance, mTolerance, mAngleTolerance;
        /// <summary>
        /// Shared by all models; each construction takes the current value as its id and increments
        /// it, so the first model gets 0.
        /// </summary>
        private static ulong mModelCount = 0;
        internal ulong mModelId;
        /// <summary>
        /// Static, so every model reads the same drawing options and layer set, and a change made
        /// through one model affects all of them.
        /// </summary>
        internal static StructDocOptions mDocOptions = new StructDocOptions();
        internal static ModelLayers mLayers = new ModelLayers();
        internal StructureModel.ScaleFactors mScaleFactors;
        /// <summary>
        /// Both start as empty lookups in the constructor.
        /// </summary>
        internal StructureAnalysisModel.NameLookup mFirstMap, mSecondMap;
        internal SAPModelData mData;
        /// <summary>
        /// Null until mCatalogue creates it on first access or resetCatalogue replaces it with a
        /// fresh collection.
        /// </summary>
        private static StructCatalogueCollection mCatalogueCollection = null;
        internal bool mEnabled;
        internal double mUnitScale;
        /// <summary>
        /// Reset material section catalogue
        /// </summary>
        public static void resetCatalogue() { mCatalogueCollection = new StructCatalogueCollection(); }
        /// <summary>
        /// Return the section catalogue
        /// </summary>
        public static StructCatalogueCollection mCatalogue { get { if (mCatalogueCollection == null) mCatalogueCollection = new StructCatalogueCollection(); return mCatalogueCollection; } }
        /// <summary>
        /// Holds IFC entities keyed by string for materials and by integer for profile sets,
        /// profiles, element types, style assignments and groups.
        /// </summary>
        internal class IfcLookup
        {
            internal Dictionary<string, IfcMaterial> mMaterials = new Dictionary<string, IfcMaterial>();
            internal Dictionary<int, IfcMaterialProfileSet> mMaterialProfileSets = new Dictionary<int, IfcMaterialProfileSet>();
            internal Dictionary<int, IfcMaterialProfile> mMaterialProfiles = new Dictionary<int, IfcMaterialProfile>();
            internal Dictionary<int, IfcSlabType> mSlabTypes = new Dictionary<int, IfcSlabType>();
            internal Dictionary<int, IfcWallType> mWallTypes = new Dictionary<int, IfcWallType>();
            internal Dictionary<int, IfcColumnType> mColumnTypes = new Dictionary<int, IfcColumnType>();
            internal Dictionary<int, IfcBeamType> mBeamTypes = new Dictionary<int, IfcBeamType>();
            internal Dictionary<int, IfcMemberType> mMemberTypes = new Dictionary<int, IfcMemberType>();
            internal Dictionary<int, IfcStyleAssignmentSelect> mStyleAssignments = new Dictionary<int, IfcStyleAssignmentSelect>();
            internal Dictionary<int, IfcGroup> mGroups = new Dictionary<int, IfcGroup>();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        protected StructureModel(double collapseTol)
        {
            // Cosine of one degree, about 0.99985.
            mCosAngleTolerance = System.Math.Cos(1.0 * System.Math.PI / 180);
            mTolerance = 0.001; mAngleTolerance = 0.0872664625997164772700310942787257248933231490008;
            // Post-increment: this model takes the counter's current value and the next model gets
            // one more.
            this.mModelId = mModelCount++;
            mScaleFactors = new ScaleFactors();
            this.mEnabled = true;
            this.mUnitScale = 1.0;
            this.mFirstMap = new StructureAnalysisModel.NameLookup();
            this.mSecondMap = new StructureAnalysisModel.NameLookup();
            // The model passes itself as a StructureAnalysisModel, and the `as` cast yields null
            // for any other subclass; collapseTol is stored only after Reset(false) has run.
            mData = new SAPModelData(this as StructureAnalysisModel); mData.Reset(false);
            mData.mTolerance = collapseTol;
        }
        /// <summary>
        /// Adds to frameIds every frame and element attached to the given nodes, plus curve frames
        /// whose propID is in groupIds, and adds attached load ids to areaIds. It then redraws
        /// these items, deletes lines touching the nodes and, depending on the options, rebuilds 3D
        /// elements. frameIds, areaIds and lineIds are changed in place and must not be null; the
        /// method returns true once it finishes.
        /// </summary>
        internal bool RedrawConnected(Rhino.RhinoDoc doc, List<StructNode> nodes, List<int> frameIds, List<int> areaIds, List<int> lineIds, List<int> reservedA, List<int> reservedB, List<int> groupIds)
        {
            List<int> groups = new List<int>();
            // A null group list is treated as empty, so only node connections add frames.
            if (groupIds != null)
                groups = groupIds;
            List<int> nodeIds = new List<int>(nodes.Count);
            int nodeCount = nodes.Count;
            for (int p = 0; p < nodeCount; p++)
                nodeIds.Add(nodes[p].mID);
            for (int p = 0; p < nodeCount; p++)
            {
                // The joint is looked up by node id; a null entry means the node has no recorded
                // connections and is skipped.
                SAPNode connections = mData.mJoints[nodes[p].mID];
                if (connections != null)
                {
                    // Frame ids and element ids both go into frameIds; the Contains check keeps
                    // each id once, at a cost that grows with the length of the list.
                    int r = connections.mFrameIds.Count;
                    for (int s = 0; s < r; s++)
                        if (!frameIds.Contains(connections.mFrameIds[s]))
                            frameIds.Add(connections.mFrameIds[s]);
                    r = connections.mElementIds.Count;
                    for (int t = 0; t < r; t++) { if (!frameIds.Contains(connections.mElementIds[t])) { frameIds.Add(connections.mElementIds[t]); } }
                    r = connections.mOtherLoadIds.Count;
                    for (int u = 0; u < r; u++) { if (!areaIds.Contains(connections.mOtherLoadIds[u])) { areaIds.Add(connections.mOtherLoadIds[u]); } }
                }
            }

            // Last is used as an inclusive upper index, so w runs from 0 to Last.
            int v = mData.mFrames.Last;
            for (int w = 0; w <= v; w++)
            {
                ZenviNia.Structure.SAP.SAPFrame frame = mData.mFrames[w];
                if (frame != null && frame.IsCurve() && groups.Contains(frame.propID) && !frameIds.Contains(frame.mID))
                    frameIds.Add(frame.mID);
            }
            // The count is captured before the loop, so ids added by range expansion below are not
            // revisited here; they are still picked up by the 3D rebuild step.
            v = frameIds.Count;
            if (v > 0)
            {
                if (!mLayers.initialized)
                    mLayers.SetupLayers(doc, this, true, false);
                int frameLayer = mLayers.centreLineLayer.LayerIndex;
                for (int z = 0; z < v; z++)
                {
                    ZenviNia.Structure.SAP.SAPFrame frame = mData.mFrames[frameIds[z]];
                    if (frame != null)
                    {
                        if (mDocOptions.optDrawCL)
                        {
                            System.Guid oldGuid = frame.Guid;
                            // The Guid is saved before drawing so that the earlier Rhino object is
                            // deleted only when drawAnalytical reports that it drew a new one.
                            if (frame.drawAnalytical(doc, frameLayer))
                                doc.Objects.Delete(oldGuid, true);
                        }
                        Rhino.DocObjects.RhinoObject rhinoObject = doc.Objects.Find(frame.Guid);
                        if (rhinoObject != null)
                        {
                            string userString = rhinoObject.Attributes.GetUserString(UserStringKeys.mRangeKey);
                            if (userString != null)
                            {
                                // The string is split on the characters of a resource separator,
                                // and parts[1] and parts[2] form an inclusive id range: parts "A",
                                // "12", "14" add 12, 13 and 14. With fewer than three parts
                                // nothing is added, and int.Parse throws on text that is not a
                                // number.
                                string[] parts = userString.Split(global::StringResources.Get(178445).ToCharArray());
                                if (parts.Length >= 3)
                                {
                                    int first = int.Parse(parts[1]), last = int.Parse(parts[2]);
                                    for (int id = first; id <= last; id++)
                                        if (!frameIds.Contains(id))
                                            frameIds.Add(id);
                                }
                            }
                        }
                    }
                }
            }
            v = areaIds.Count;
            if (v > 0)
            {
                if (!mLayers.initialized)
                    mLayers.SetupLayers(doc, this, true, false);
                // Areas are drawn on the centre line layer, the same layer used for frames.
                int areaLayer = mLayers.centreLineLayer.LayerIndex;
                for (int aj = 0; aj < v; aj++)
                {
                    ZenviNia.Structure.SAP.SAPArea area = mData.mSAPAreas[areaIds[aj]];
                    if (area != null)
                    {
                        if (mDocOptions.optDrawCL)
                        {
                            System.Guid oldGuid = area.Guid;
                            if (area.drawAnalytical(doc, areaLayer))
                                doc.Objects.Delete(oldGuid, true);
                        }
                    }
                }
            }
            if (mDocOptions.optDrawLines)
            {
                // Line indices run from 1 to Last, whereas the frame loops start at 0.
                v = mData.mLines.Last;
                if (v > 0)
                {
                    if (!mLayers.initialized)
                        mLayers.SetupLayers(doc, this, true, false);
                    int lineLayer = mLayers.lineLayer.LayerIndex;
                    for (int an = 1; an <= v; an++)
                    {
                        StructLine line = mData.mLines[an];
                        if (line != null)
                        {
                            if (lineIds.Contains(an))
                            {
                                line.delete(doc);
                                lineIds.Add(an);
                            }
                            else
                            {
                                // When any of the line's node ids is among the given nodes, the
                                // line is deleted and its index added to lineIds; a line whose
                                // mNodes is null is left in place.
                                if (line.mNodes != null)
                                {
                                    int lineNodeCount = line.mNodes.Length;
                                    for (int aq = 0; aq < lineNodeCount; aq++)
                                    {
                                        if (nodeIds.Contains(line.mNodes[aq]))
                                        {
                                            line.delete(doc);
                                            lineIds.Add(an);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (mDocOptions.optDraw3D)
            {
                v = mData.mFrames.Last;
                for (int ar = 0; ar <= v; ar++)
                {
                    // The check against frameIds uses the slot index ar, not the element's own id.
                    ZenviNia.Structure.Elements.StructElem element = mData.mFrames[ar];
                    if (element != null)
                    {
                        if (frameIds.Contains(ar))
                            element.CreateElem(doc);
                    }
                }
                // Area extrusion is nested inside the 3D option, so optExtrude2d has no effect
                // unless optDraw3D is also set.
                if (mDocOptions.optExtrude2d)
                {
                    v = areaIds.Count;
                    for (int at = 0; at < v; at++)
                    {
                        ZenviNia.Structure.SAP.SAPArea area = mData.mSAPAreas[areaIds[at]];
                        if (area != null)
                            area.CreateElem(doc);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Structure to store scale factors
        /// </summary>
        public class ScaleFactors
        {
            internal double Factor1
            {
                get { return mFactor1; }
                set { mFactor1 = value; }
            }
            internal double Factor2
            {
                get { return mFactor2; }
                set { mFactor2 = value; }
            }
            internal double Factor3
            {
                get { return mFactor3; }
                set { mFactor3 = value; }
            }
            internal double Factor4
            {
                get { return mFactor4; }
                set { mFactor4 = value; }
            }
            internal double Factor5
            {
                get { return mFactor5; }
                set { mFactor5 = value; }
            }
            /// <summary>
            /// Every factor starts at 1.0, and the properties store any value without checks.
            /// </summary>
            private double mFactor1 = 1.0, mFactor2 = 1.0, mFactor3 = 1.0, mFactor4 = 1.0, mFactor5 = 1.0;
        }
    };
}
/// <summary>
/// Keys for user strings attached to Rhino objects; RedrawConnected reads mRangeKey to expand frame
/// id ranges.
/// </summary>
internal class UserStringKeys
{
    /// <summary>
    /// Two keys are read from the string resource table when the type is initialized, and
    /// mRepGuidKey is a literal.
    /// </summary>
    internal static string mKey = global::StringResources.Get(179100), mRangeKey = global::StringResources.Get(179061), mRepGuidKey = "RepGuid";
}
