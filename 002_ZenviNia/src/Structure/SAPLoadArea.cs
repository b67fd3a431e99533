/*
 * Turns area loads into program calls. Each create looks up the target area in
 * Model.mData.mSAPAreas by id and the pattern name in mLoadPatterns by _CaseId, then calls an
 * AreaObj setter. It returns false only when the area lookup gives null. The uniform loads convert
 * the value by forceFactor / lengthFactor² and choose a direction code from the axis reference,
 * the projection flag and the axis. The uniform area load can also write itself to the exchange
 * model as a planar force. Load sets pair pattern ids with values and cache one planar force per
 * database.
 */
using System.Collections.Generic;
using ZenviNia.Structure.StructLoads;
using CSiAPIv1;
using ZenviNia.Ifc;

namespace ZenviNia.Structure
{
    /// <summary>
    /// Temperature load on an area face, keyed by the area id given as objID.
    /// </summary>
    class LoadAreaAmbientT : StructLoad
    {
        internal int mAreaID;
        internal bool mTopSurface = true;
        internal LoadAreaAmbientT(int loadPatternID, int objID, double value, bool isTop) : base(objID, loadPatternID, value) { mAreaID = objID; mTopSurface = isTop; }
        internal override bool create(cSapModel sapModel, double lengthFactor, double forceFactor)
        {
            SAP.SAPArea area = Model.mData.mSAPAreas[mAreaID];
            if (area == null)
                return false;
            // Face code 3 is sent for the top surface and 1 for the bottom. The temperature value
            // is passed without unit factors.
            sapModel.AreaObj.SetLoadTemperature(area.mName, Model.mData.mLoadPatterns[_CaseId].mName, mTopSurface ? 3 : 1, mLoad, "", false, StructObj.mItemTypeObjects);
            return true;
        }
    }
}
namespace ZenviNia.Structure.SAP
{
    public class SAPLoadAreaUniform : StructLoads.StructLoad2DFace
    { 
        internal SAPLoadAreaUniform(int objID, int loadPatternID, double value, ZenviNia.Structure.StructLoads.AxisReference axisref, bool proj, CARTAXIS dir) : base(objID, loadPatternID, axisref, proj, dir, value) 
        {  } 
        internal override bool create(CSiAPIv1.cSapModel sapModel, double lengthFactor, double forceFactor)
        {
            SAPArea area = Model.mData.mSAPAreas[mAppliedTo];
            if (area == null)
                return false;
            // Converts the per-area load. For example, mLoad 2, forceFactor 1000 and lengthFactor
            // 1000 give 2 × 1000 / 1000 / 1000 = 0.002.
            double factor = mLoad * forceFactor / lengthFactor / lengthFactor;
            int dir = 0;
            string patternName = Model.mData.mLoadPatterns[_CaseId].mName;
            string csys = "SELF";
            // Local axes use codes 1–3 with the UNIFORM_LOCAL system. Global projected loads use
            // 7–9, and plain global loads use 4–6, both with SELF. Any axis other than X or Y maps
            // to the Z code.
            if (mAxisRef == AxisReference.LOCAL)
            {
                dir = mDir == DIRECTION.X ? 1 : (mDir == DIRECTION.Y ? 2 : 3); csys = "UNIFORM_LOCAL";
            }
            else if (mProjected)
                dir = mDir == DIRECTION.X ? 7 : (mDir == DIRECTION.Y ? 8 : 9);
            else
                dir = mDir == DIRECTION.X ? 4 : (mDir == DIRECTION.Y ? 5 : 6);
            sapModel.AreaObj.SetLoadUniform(area.mName, patternName, factor, dir, false, csys, StructObj.mItemTypeObjects);
            return true;
        }
        /// <summary>
        /// Writes the same load to the exchange model. The raw mLoad is used, without unit
        /// factors, on only the matching planar component. Nothing is written if the area has no
        /// structural surface member.
        /// </summary>
        internal override void Ifc(IfcStructuralAnalysisModel analysisModel, IfcStructuralLoadCase loadCase)
        {
            SAPArea area = Model.mData.mSAPAreas[mAppliedTo];
            if (area == null)
                return;
            IfcStructuralSurfaceMember member = area.mIfcMember as IfcStructuralSurfaceMember;
            if (member == null)
                return;
            IfcStructuralLoadPlanarForce planarForce = new IfcStructuralLoadPlanarForce(analysisModel.mDatabase) { Name = mName };
            if (mDir == DIRECTION.X)
                planarForce.PlanarForceX = mLoad;
            else if (mDir == DIRECTION.Y)
                planarForce.PlanarForceY = mLoad;
            else if (mDir == DIRECTION.Z)
                planarForce.PlanarForceZ = mLoad;
            // The global flag is the inverse of a LOCAL axis reference, and an empty id list is
            // passed.
            loadCase.AddLoad(mName, new List<IfcStructuralSurfaceMember>() { member }, planarForce, mAxisRef != StructLoads.AxisReference.LOCAL, mProjected, new List<int>());
        }
    }
    public class SAPUniformLoadSet : StructObj
    {
        public class PatternAndLoad
        {
            private int mCaseID;
            private double mLoad;
            private string mName;
            private IfcStructuralLoadPlanarForce mIfcStructuralLoadPlanarForce;
            internal int CaseID { get { return mCaseID; } set { mCaseID = value; } }
            internal double Load { get { return mLoad; } set { mLoad = value; } }
            internal string Name { get { return mName; } set { mName = value; } }
            public PatternAndLoad(int caseID, double load, string name) { CaseID = caseID; Load = load; Name = name; }
            internal IfcStructuralLoadPlanarForce getIfcSurfaceLoad(DatabaseIfc model)
            {
                // The force is rebuilt when missing or when it belongs to another database (by
                // mID), so each database gets its own. The load is negated onto Z: Load 5 gives
                // PlanarForceZ −5.
                if (mIfcStructuralLoadPlanarForce == null || mIfcStructuralLoadPlanarForce.Database.mID != model.mID)
                    mIfcStructuralLoadPlanarForce = new IfcStructuralLoadPlanarForce(model) { Name = Name, PlanarForceZ = -Load };
                return mIfcStructuralLoadPlanarForce;
            }
        }
        /// <summary>
        /// The parameterless constructor leaves this empty. The id/name constructor seeds one pair
        /// with an empty name.
        /// </summary>
        public List<PatternAndLoad> PatternValues =new List<PatternAndLoad>();
        public SAPUniformLoadSet() { }
        public SAPUniformLoadSet(int id, string name, int caseID, double load) : base(id, name) { PatternValues.Add(new PatternAndLoad(caseID, load, "")); }
    }
    public class SAPUniformLoadSetAssign : ZenviNia.Structure.StructLoads.StructLoad
    {
        public int mLoadSet;
        /// <summary>
        /// Records only the set id and target area; Ifc writes nothing.
        /// </summary>
        public SAPUniformLoadSetAssign(int loadSet, int areaElem) { mLoadSet = loadSet;  mAppliedTo = areaElem; }
        internal override void Ifc(IfcStructuralAnalysisModel analysisModel, IfcStructuralLoadCase loadCase)
        {
        }
    }
}
namespace ZenviNia.Structure
{
    class LoadAreaUniformToFrame : ZenviNia.Structure.StructLoads.StructLoad2DFace
    {
        /// <summary>
        /// True is sent as code 2 and false as 1, in the argument after the direction.
        /// </summary>
        internal bool mTransformLoadSystem = true;
        internal LoadAreaUniformToFrame(int objID, int loadPatternID, double value, bool transformLoadSystem, ZenviNia.Structure.StructLoads.AxisReference axisref, bool proj, CARTAXIS dir) : base(objID, loadPatternID, axisref, proj, dir, value)
        {  mTransformLoadSystem = transformLoadSystem; }
        internal override bool create(cSapModel sapModel, double lengthFactor, double forceFactor)
        {
            SAP.SAPArea area = Model.mData.mSAPAreas[mAppliedTo];
            if (area == null)
                return false;
            double factor = mLoad * forceFactor / lengthFactor / lengthFactor;
            int dir = 0;
            string patternName = Model.mData.mLoadPatterns[_CaseId].mName;
            string csys = "SELF";
            if (mAxisRef == AxisReference.LOCAL)
            {
                dir = mDir == DIRECTION.X ? 1 : (mDir == DIRECTION.Y ? 2 : 3); csys = "UNIFORM_LOCAL";
            }
            else if (mProjected)
                dir = mDir == DIRECTION.X ? 7 : (mDir == DIRECTION.Y ? 8 : 9);
            else
                dir = mDir == DIRECTION.X ? 4 : (mDir == DIRECTION.Y ? 5 : 6);
            // Uses the same unit conversion and direction codes as SAPLoadAreaUniform.create, with
            // the transform code inserted after the direction.
            sapModel.AreaObj.SetLoadUniformToFrame(area.mName, patternName, factor, dir, mTransformLoadSystem ? 2 : 1, false, csys, StructObj.mItemTypeObjects);
            return true;
        }
    }
}
