/*
 * Defines load cases, load combinations and individual loads, and writes them to a SAP model and
 * an IFC structural analysis model. Cases map their load type to IFC action source and action type
 * enums. Combinations store case and combination IDs with matching factor lists, and later resolve
 * those IDs through Model.mData to push names and factors to SAP. Each load stores its target
 * element ID, case ID and magnitude. Load subclasses resolve that target ID against joints, frames
 * or areas to get the IFC members their load is attached to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Ifc;
using ZenviNia.Structure.SAP;
namespace ZenviNia.Structure.StructLoads
{
    public class StructLoadCase : StructLoadAggregate
    {
        private string mDescription = "";
        public string Description { get { return mDescription; } set { mDescription = value; } }
        public enum TYPE
        {
            DEAD,
            IMPOSED,
            WIND,
            SNOW,
            NOTIONAL,
            SEISMIC,
            UNDEF
        };
        /// <summary>
        /// Source values not listed here, for example USERDEFINED, become UNDEF.
        /// </summary>
        static internal TYPE toType(IfcActionSourceTypeEnum src)
        {
            switch(src)
            {
                case IfcActionSourceTypeEnum.DEAD_LOAD_G: return TYPE.DEAD;
                case IfcActionSourceTypeEnum.LIVE_LOAD_Q: return TYPE.IMPOSED;
                case IfcActionSourceTypeEnum.WIND_W: return TYPE.WIND;
                case IfcActionSourceTypeEnum.SNOW_S: return TYPE.SNOW;
                case IfcActionSourceTypeEnum.SYSTEM_IMPERFECTION: return TYPE.NOTIONAL;
                case IfcActionSourceTypeEnum.EARTHQUAKE_E: return TYPE.SEISMIC;                
            }
            return TYPE.UNDEF;
        }
        /// <summary>
        /// NOTIONAL has no case here and falls through to USERDEFINED, so a NOTIONAL case read back
        /// through toType becomes UNDEF rather than NOTIONAL.
        /// </summary>
        static internal IfcActionSourceTypeEnum toSourceEnum(TYPE type)
        {
            switch (type)
            {
                case TYPE.DEAD: return IfcActionSourceTypeEnum.DEAD_LOAD_G;
                case TYPE.IMPOSED: return IfcActionSourceTypeEnum.LIVE_LOAD_Q;
                case TYPE.WIND: return IfcActionSourceTypeEnum.WIND_W;
                case TYPE.SNOW: return IfcActionSourceTypeEnum.SNOW_S;
                case TYPE.SEISMIC: return IfcActionSourceTypeEnum.EARTHQUAKE_E;
            }
            return IfcActionSourceTypeEnum.USERDEFINED;
        }
        /// <summary>
        /// DEAD gives PERMANENT_G, the four variable kinds give VARIABLE_Q, and NOTIONAL and UNDEF
        /// give NOTDEFINED.
        /// </summary>
        static internal IfcActionTypeEnum toActionEnum(TYPE type)
        {
            switch (type)
            {
                case TYPE.DEAD: return IfcActionTypeEnum.PERMANENT_G;
            }
            switch (type)
            {
                case TYPE.IMPOSED: 
                case TYPE.WIND: 
                case TYPE.SNOW: 
                case TYPE.SEISMIC:
                    return IfcActionTypeEnum.VARIABLE_Q;
            }
            return IfcActionTypeEnum.NOTDEFINED;
        }
        public enum TYPE2
        {
            UNDEF,
            PERM_SELF,
            PERM_SOIL,
            PERM_EQUIV,
            PRESTRESS,
            VAR_IMP,
            VAR_ROOF,
            VAR_WIND,
            VAR_SNOW,
            VAR_RAIN,
            VAR_TEMP,
            VAR_EQUIV,            
            ACCIDENTAL,
            EQE_ACC
        };
        public TYPE mType;
        public bool mBridge;
        internal IfcStructuralLoadCase mIfcLoadCase;
        public StructLoadCase() { }
        public StructLoadCase(int caseID, string title, TYPE type, bool bridge) :base(caseID, title) { mType = type; mBridge = bridge; }
        protected StructLoadCase(int caseID, string title) : base(caseID, title) { }
        /// <summary>
        /// Builds the IFC load case, keeps it in mIfcLoadCase for later use, and copies this
        /// object's Guid into it; the numeric ID goes into Description as text.
        /// </summary>
        internal IfcStructuralLoadCase Ifc(IfcStructuralAnalysisModel model)
        {
            mIfcLoadCase = new IfcStructuralLoadCase(model, Name) { Guid = Guid, Description = ID.ToString() };
            // A SAPLoadPattern sets the IFC action fields itself; other cases derive both action
            // fields from mType.
            if (this is SAPLoadPattern)
                ((SAPLoadPattern)this).assignToCase(mIfcLoadCase);
            else
            {
                mIfcLoadCase.ActionType = toActionEnum(mType);
                mIfcLoadCase.ActionSource = toSourceEnum(mType);
            }
            return mIfcLoadCase;
        }
        public void retractLists() { }
        internal List<StructLoad> mLoads = new List<StructLoad>();
        /// <summary>
        /// Scans every load in pelnoVan.activeGroup.mData.mLoads and keeps those whose CaseId
        /// equals this case's ID. For each kept load, the short class name (for example
        /// StructLoadBeamPrestress) is appended to the caller's types list, so types must not be
        /// null and grows in step with the returned list.
        /// </summary>
        public List<StructLoad> getLoads(List<string> types) {
            List<StructLoad> lst = new List<StructLoad>();
            foreach (StructLoad sl in pelnoVan.activeGroup.mData.mLoads)
            {
                // Null entries and loads of other cases are skipped.
                if (sl == null || ID != sl.CaseId)
                    continue;
                types.Add(sl.GetType().ToString().Split('.').Last());
                lst.Add(sl);
            }
            return lst;
        }
    }
    public class StructLoadCaseCombination : StructLoadAggregate
    {
        public enum Type
        {
            /// <summary>
            /// The numeric order of these members is what create passes to SAP as the combination
            /// type, so reordering them changes the type SAP receives.
            /// </summary>
            LinearAdditive, Envelope, AbsoluteAdditive, SRSS, RangeAdditive
        }
        internal Type mType;
        internal string mNote = "";
        /// <summary>
        /// mCases/mFactorsCases and mCombos/mFactorsCombos are parallel lists, and entry i of each
        /// ID list pairs with entry i of its factor list.
        /// </summary>
        internal List<int> mCases = new List<int>(), mCombos = new List<int>();
        public List<double> mFactorsCases = new List<double>(), mFactorsCombos = new List<double>();
        public StructLoadCaseCombination() { }
        internal StructLoadCaseCombination(int id, string title, Type type, List<StructAnalysisCase> cases, List<double> factorsCases, List<StructLoadCaseCombination> combos, List<double> factorsCombo, string note) : base(id, title)
        {
            mType = type;
            // Factors smaller in magnitude than this are treated as zero, and their case is
            // dropped together with its factor, so the parallel lists stay aligned.
            double ifactorTol = 1E-07;
            if(cases != null && cases.Count > 0)
            { 
                if(factorsCases != null && factorsCases.Count > 0)
                {
                    for(int icase = 0; icase < cases.Count; icase++)
                    {
                        // A missing factor defaults to 1. For cases [A, B, C] with factors [1.35,
                        // 0], A is stored with 1.35, B is skipped, and C is stored with 1.
                        double factor = 1;
                        if (icase < factorsCases.Count)
                            factor = factorsCases[icase];
                        if (Math.Abs(factor) < ifactorTol)
                            continue;
                        mCases.Add(cases[icase].ID);
                        mFactorsCases.Add(factor);
                    }
                }
                else
                    mCases = cases.ConvertAll(x => x.ID);
            }
            // Nested combinations follow the same rules as cases: zero factors are dropped and
            // missing factors count as 1.
            if(combos != null && combos.Count > 0)
            {
                if (factorsCombo != null && factorsCombo.Count > 0)
                {
                    for (int icase = 0; icase < combos.Count; icase++)
                    {
                        double factor = 1;
                        if (icase < factorsCombo.Count)
                            factor = factorsCombo[icase];
                        if (Math.Abs(factor) < ifactorTol)
                            continue;
                        mCombos.Add(combos[icase].ID);
                        mFactorsCombos.Add(factor);
                    }
                }
                else
                    mCombos = combos.ConvertAll(x => x.ID);
            }           
        }
        private IfcStructuralLoadGroup mIfcLoadGroup;
        /// <summary>
        /// Registers the combination under Name in the SAP model, then adds each load case and each
        /// nested combination by name with its factor. IDs are resolved through Model.mData, so
        /// every stored ID must be present in mLoadCases or mLoadCombinations.
        /// </summary>
        internal bool create(CSiAPIv1.cSapModel model)
        {
            int i = model.RespCombo.Add(Name, (int)mType);
            CSiAPIv1.eCNameType myType = CSiAPIv1.eCNameType.LoadCase;
            for (int icase = 0; icase < mCases.Count; icase++)
            {
                StructAnalysisCase o2 = Model.mData.mLoadCases[mCases[icase]];
                // A factor index past the end of the factor list falls back to 1, which covers
                // combinations built without factors.
                model.RespCombo.SetCaseList(Name, ref myType, o2.Name, icase < mFactorsCases.Count ? mFactorsCases[icase] : 1);
            }            
            // myType is passed by ref, so it is reassigned here to switch the following entries
            // from load cases to load combinations.
            myType = CSiAPIv1.eCNameType.LoadCombo;
            for (int icase = 0; icase < mCombos.Count; icase++)
            {
                StructLoadCaseCombination o2 = Model.mData.mLoadCombinations[mCombos[icase]];
                model.RespCombo.SetCaseList(Name, ref myType, o2.Name, icase < mFactorsCombos.Count ? mFactorsCombos[icase] : 1);
            }
            // A note is sent only when it is non-empty.
            if (!string.IsNullOrEmpty(mNote))
                model.RespCombo.SetNote(Name, mNote);
            return true;
        }
        /// <summary>
        /// Resolves the stored IDs to objects on each call, so the result reflects the current
        /// contents of Model.mData.
        /// </summary>
        public List<SAPLoadCase> Cases()
        {
            return mCases.ConvertAll(x => Model.mData.mLoadCases[x]);
        }
        public List<StructLoadCaseCombination> Combos()
        {
            return mCombos.ConvertAll(x => Model.mData.mLoadCombinations[x]);
        }
        public override string ToString() { return Name; }
        internal void Ifc(IfcStructuralAnalysisModel model, List<int> entities)
        {
        }
    }
    #region Loads
    public class StructLoad : StructObj
    {
        /// <summary>
        /// ID of the joint, frame or area this load acts on; the parents methods look it up in the
        /// matching table.
        /// </summary>
        public int mAppliedTo;
        internal int _CaseId;
        public int CaseId { get { return _CaseId; } }
        internal double mLoad;
        public void SetLoad(double loadValue) { mLoad = loadValue; }
        public StructLoad() {}
        protected StructLoad(int appliedToId, int caseID, double load)
        {
            mAppliedTo = appliedToId;
            _CaseId = caseID;
            mLoad = load;
        }
        /// <summary>
        /// Tab-separated line: base text, target ID, case ID, load value.
        /// </summary>
        public override string ToString() { return base.ToString() + "\t" + mAppliedTo.ToString() + "\t" + _CaseId.ToString() + "\t" + mLoad.ToString(); }
        protected StructLoad(StructLoad sl):base(sl) {
            mAppliedTo = sl.mAppliedTo;
            _CaseId = sl._CaseId;
            mLoad = sl.mLoad;
        }
        /// <summary>
        /// Looks up the case among load patterns by _CaseId.
        /// </summary>
        public StructLoadCase getLoadCase() { return Model.mData.mLoadPatterns[_CaseId]; }
        /// <summary>
        /// Returns the stored magnitude times scaleFactor, leaving mLoad unchanged; for example
        /// 12.5 with factor 1.5 gives 18.75.
        /// </summary>
        public double getLoad(double scaleFactor) { return mLoad * scaleFactor; }
        public List<int> getIDs() { return new List<int>() {  mAppliedTo }; }
        /// <summary>
        /// Base fallback that only reports an error and returns false; load types written to SAP
        /// override it.
        /// </summary>
        internal virtual bool create(CSiAPIv1.cSapModel model, double fMULTIPLIER_F, double fMULTIPLIER_L) {
            valleBex.printMessage("Error writing load to SAP model");
            return false;
        }
        #region IfcWriting
        internal virtual void Ifc(IfcStructuralAnalysisModel model, IfcStructuralLoadCase loadCase) { }
        /// <summary>
        /// Maps each target ID to its joint's IFC connection and skips IDs whose joint entry is
        /// null.
        /// </summary>
        internal List<IfcStructuralPointConnection> parents()
        {
            List<int> ids = getIDs();
            List<IfcStructuralPointConnection> lst = new List<IfcStructuralPointConnection>(ids.Count);
            foreach (int id in ids)
            {
                StructNode nt = Model.mData.mJoints[id];
                if (nt != null)
                    lst.Add(nt.mIfcConnection);
            }
            return lst;
        }
        internal List<IfcStructuralCurveMember> parents1D() 
        {
            Elements.StructElem st = Model.mData.mFrames[mAppliedTo];
            // The as cast puts a null entry in the list if the frame's IFC member is not a curve
            // member.
            return new List<IfcStructuralCurveMember>() { st.mIfcMember as IfcStructuralCurveMember };
        }
        internal List<IfcStructuralSurfaceMember> parents2D()
        {
            Elements.StructElem st = Model.mData.mSAPAreas[mAppliedTo];
            return new List<IfcStructuralSurfaceMember>() { st.mIfcMember as IfcStructuralSurfaceMember };
        }
        #endregion
    }
    public class StructLoad2DFace : StructLoadDist
    {
        internal StructLoad2DFace() { }
        /// <summary>
        /// The CARTAXIS value is cast to DIRECTION by its underlying number, so both enums must
        /// list the axes with the same values.
        /// </summary>
        internal StructLoad2DFace(int objID, int caseID, AxisReference axisref, bool projected, CARTAXIS dir, double load) : base(objID, caseID, axisref, projected, (DIRECTION)dir, load) { }
        internal static StructLoad2DFace Parse(List<string> fields, StructureModel.ScaleFactors scale)
        {
            return null;
        }
        #region IfcWriting        
        internal override void Ifc(IfcStructuralAnalysisModel model, IfcStructuralLoadCase loadCase)
        {
            // X, Y and Z select the matching unit axis, and any other direction gives a zero
            // vector. For example, a load of -2 in Z becomes (0, 0, -2).
            Rhino.Geometry.Vector3d mult = mDir == DIRECTION.X ? Rhino.Geometry.Vector3d.XAxis : mDir == DIRECTION.Y ? Rhino.Geometry.Vector3d.YAxis : mDir == DIRECTION.Z ? Rhino.Geometry.Vector3d.ZAxis : Rhino.Geometry.Vector3d.Zero;
            Rhino.Geometry.Vector3d vec = mLoad * mult;
            // The load counts as global only when mAxisRef is GLOBAL, and mProjected is passed
            // unchanged.
            loadCase.AddLoad(Name, parents2D(), new IfcStructuralLoadPlanarForce(model.Database) { Name = Name, PlanarForce = vec }, mAxisRef == AxisReference.GLOBAL, mProjected, new List<int>());
        }
        #endregion 
    }
    public class StructLoad2DTemp : StructLoad
    {
        public enum TYPE
        {
            CONS, DZ, GEN
        }
        internal TYPE mType;
        internal double mTMid, mTFar, mT16, mT16Far;
        internal double mBending;
        /// <summary>
        /// Direction and range start as NaN, which no comparison matches, until they are set.
        /// </summary>
        internal double mDir = double.NaN, mRange = double.NaN;
        /// <summary>
        /// Loads built through this constructor are always the constant type.
        /// </summary>
        public StructLoad2DTemp(int elem, int caseID, double load) : base(elem, caseID, load) { mType = TYPE.CONS; }
        internal static StructLoad2DTemp Parse(string str, StructureModel.ScaleFactors scale)
        {
            List<string> fields = getFields(str);
            return Parse(fields, scale);
        }
        internal static StructLoad2DTemp Parse(List<string> fields, StructureModel.ScaleFactors scale)
        {
            return null;
        }
        
        #region IfcWriting        
        internal override void Ifc(IfcStructuralAnalysisModel model, IfcStructuralLoadCase loadCase)
        {
            // mLoad is passed as the first temperature value and the other two values are zero.
            IfcStructuralLoadTemperature slt = new IfcStructuralLoadTemperature(model.Database, mLoad, 0, 0) { Name = Name };
            // The load is attached to the frame found by mAppliedTo, as a global, non-projected
            // load that is constant along the member.
            loadCase.AddLoad(Name, parents1D(), slt, true, false, IfcStructuralCurveActivityTypeEnum.CONST, new List<int>());
        }
        #endregion
    } 
    internal class StructLoadGeneral : StructLoad
    {
        internal StructLoadGeneral(int elem, int caseID, double load) : base(elem, caseID, load) { }
        internal static StructLoadGeneral Parse(string str, StructureModel.ScaleFactors scale)
        {
            List<string> fields = getFields(str);
            return Parse(fields, scale);
        }
        internal static StructLoadGeneral Parse(List<string> fields, StructureModel.ScaleFactors scale)
        {
            return null;
        }
    }
    public class StructLoadGravity : StructLoad
    {
        internal Rhino.Geometry.Vector3d mMult;
        public StructLoadGravity() { }
    }
    public class StructLoadBeamPrestress : StructLoad
    {
        public StructLoadBeamPrestress(int beam, int caseID, double load) : base(beam, caseID, load) { }
        #region IfcWriting   
        /// <summary>
        /// Loads of magnitude 1e-8 or less are not written. Otherwise the value goes into ForceX as
        /// a constant single force along the frame.
        /// </summary>
        internal override void Ifc(IfcStructuralAnalysisModel model, IfcStructuralLoadCase loadCase)
        {
            double absLoad = Math.Abs(mLoad);
            if (absLoad > 1e-8)
            {
                IfcStructuralLoadSingleForce sls = new IfcStructuralLoadSingleForce(model.Database) { Name = "Prestress Force", ForceX = mLoad };
                loadCase.AddLoad(Name, parents1D(), sls, true, false, IfcStructuralCurveActivityTypeEnum.CONST, new List<int>());
            }
        }
        #endregion
    }
    public class StructLoadSettlement : StructLoad
    {
        internal DIRECTION mDir;
        public StructLoadSettlement(int node, int caseID, DIRECTION dir, double load) : base(node, caseID, load) { mDir = dir; }
        internal static StructLoadSettlement Parse(string str, StructureModel.ScaleFactors scale)
        {
            List<string> fields = getFields(str);
            return Parse(fields, scale);
        }
        internal static StructLoadSettlement Parse(List<string> fields, StructureModel.ScaleFactors scale)
        {
            if (fields == null)
                return null;
            TextParsing.FirstWord(fields[0]);
            return null;
        }
    }
    #endregion
    internal class StructContourSurface : StructObj
    {
        /// <summary>
        /// The brep, plane and mesh are all stored in this object; the brep is a duplicate, so the
        /// caller's brep is not transformed.
        /// </summary>
        internal Rhino.Geometry.Brep mBrep;
        internal Rhino.Geometry.Plane mPlane;
        internal Rhino.Geometry.Mesh mMesh = new Rhino.Geometry.Mesh();
        public StructContourSurface() { }
        internal StructContourSurface(Rhino.Geometry.Brep brep, Rhino.Geometry.Plane plane)
        {
            mPlane = plane;
            mBrep = brep.DuplicateBrep();
            // Moves the brep into the plane's coordinates, so Z measures distance along the plane
            // normal and the bounding box below is taken in that frame.
            mBrep.Transform(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, plane));
            Rhino.Geometry.Mesh[] meshes = Rhino.Geometry.Mesh.CreateFromBrep(mBrep, Rhino.Geometry.MeshingParameters.Coarse);
            Rhino.Geometry.BoundingBox bb = mBrep.GetBoundingBox(false);
            double top = bb.Max.Z;
            double depth = top - bb.Min.Z;
            if (meshes != null)
            {
                foreach (Rhino.Geometry.Mesh mesh in meshes)
                    mMesh.Append(mesh);
                for (int i = 0; i < mMesh.Vertices.Count; i++)
                    mMesh.VertexColors.Add(valleBex.contourColour((top - mMesh.Vertices[i].Z) / depth));
            }
            // Moves the mesh back into world coordinates; this runs even when meshing returned
            // null and the mesh is empty.
            mMesh.Transform(Rhino.Geometry.Transform.ChangeBasis(plane, Rhino.Geometry.Plane.WorldXY));
        }
    }
}
