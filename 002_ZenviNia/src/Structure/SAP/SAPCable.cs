/*
 * Holds cable settings and turns a two-joint cable member into a SAP2000 cable object through the
 * CSi API. SAPCableAtts is a plain bundle of options. SAPCableFrame extends SAPFrame and keeps the
 * cable values it needs. When baked, it makes sure both end joints exist, adds the cable between
 * them, then writes its cable data. Group assignment goes through the cable object interface
 * instead of the frame one.
 */
using valleBex = ZenviNia.valleBex;
using Rhino;
using Rhino.Geometry;
using CSiAPIv1;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.SAP
{
    public class SAPCableAtts
    {
        public SAPCableType mType;
        public double mVal;
        public double mWeight;
        public double mLoad;
        public double mTol;
        public bool mFrame;
        /// <summary>
        /// These defaults of three segments and deformed geometry hold only for the parameterless
        /// constructor.
        /// </summary>
        public int mNumSegs = 3;
        public bool mDeform = true;
        public int mLoNode = 1, mLoElem = 1;
        public SAPCableAtts() { }
        public SAPCableAtts(SAPCableType type, double val, int numSegs, double weight, double load, bool deform, bool frame, int loNode, int loElem, double tol) { mType = type; mVal = val; mNumSegs = numSegs; mWeight = weight; mLoad = load; mTol = tol; mDeform = deform; mFrame = frame; mLoNode = loNode; mLoElem = loElem; }
    }

}
namespace ZenviNia.Structure.SAP
{
    internal class SAPCableFrame : SAPFrame
    {
        internal SAPCableType mCableType;
        internal double mValue, mWeight, mLoad;
        internal bool mMatch = false, mDeform = true;
        internal int mNumSegs = 3;
        public SAPCableFrame() { }
        /// <summary>
        /// Passes -1 as the sub-id to SAPFrame, and joint1 and joint2 become the two end nodes.
        /// </summary>
        internal SAPCableFrame(int name, int joint1, int joint2, SAPCableType type, int segs, double val, double wt, double load, bool deform, bool match) : base(name, -1, joint1, joint2) { mCableType = type; mValue = val; mWeight = wt; mLoad = load; mDeform = deform; mMatch = match; mNumSegs = segs; }
        internal override bool bakeToSAP(cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory uid)
        {
            double len = options.factor, mass = options.factorLoads;
            string name = Name;
            // When the section slot holds no StructPropSec, falls back to a resource string
            // followed by the numeric id.
            string propName = Model.mData.mSections[propID] is StructPropSec sect ? sect.Name : StringResources.Get(189423) + propID.ToString();

            var pointA = Model.mData.mJoints[mNodes[0]];
            var pointB = Model.mData.mJoints[mNodes[1]];
            bool restrained = true;
            // A nonzero return from GetSpecialPoint is taken as the joint being absent, so the
            // joint is created first. AddByPoint refers to both joints by name.
            if (model.PointObj.GetSpecialPoint(pointA.Name, ref restrained) != 0)
                pointA.addToModel(model, null, null, len, mass);
            if (model.PointObj.GetSpecialPoint(pointB.Name, ref restrained) != 0)
                pointB.addToModel(model, null, null, len, mass);
            // The API may return a different name through the ref argument. On failure nothing
            // else is written and false is returned.
            if (model.CableObj.AddByPoint(pointA.Name, pointB.Name, ref name, propName, name) != 0)
            {
                valleBex.printMessage(StringResources.Get(189413) + name);
                return false;
            }
            // The enum value is sent one higher, so its first member goes out as 1. The return
            // code of this call is not checked.
            model.CableObj.SetCableData(name, (int)mCableType + 1, mNumSegs, mValue, mWeight, mLoad, mDeform, mMatch);
            Name = name;
            return true;
        }
        internal override bool AssignGroup(cSapModel model, string name)
        {
            int func = model.CableObj.SetGroupAssign(Name, name, false, StructObj.mItemTypeObjects);
            // A failed assignment is reported and returns false only for members not flagged
            // mExisting; existing ones always return true.
            if (func != 0 && !mExisting)
            {
                valleBex.printMessage(StringResources.Get(189395) + name + StringResources.Get(189349) + Name);
                return false;
            }
            return true;
        }
    }
}
