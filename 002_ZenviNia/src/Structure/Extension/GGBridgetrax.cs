/*
 * Defines a trapezoidal distributed load on one frame that can be written into a SAP model through
 * the CSi API or into an IFC structural analysis model. The start magnitude goes to the
 * StructLoadDist base, while the start and end positions and the end magnitude live in this
 * class's own fields. create looks up the frame by mAppliedTo and the load pattern by _CaseId in
 * Model.mData, and Ifc uses the same frame to build start and end linear force or moment loads. In
 * both paths a negative position is read as a fraction of the member length.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using ZenviNia.Ifc;
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.Elements;

namespace ZenviNia.Structure.Extension
{
    internal class GGBridgetrax : StructLoadDist
    {
        /// <summary>
        /// Start position along the frame. Zero or positive is a length; negative is a fraction of
        /// the member length with the sign flipped, e.g. -0.25 is a quarter of the way along.
        /// </summary>
        internal double mSnoW1 = 0;
        internal double mSnoW2 = 0;
        /// <summary>
        /// End magnitude. It starts as NaN and the constructor always overwrites it with endMag.
        /// </summary>
        internal double mCeLLanneL = double.NaN;
      
        /// <summary>
        /// startMag is handed to the base constructor in its magnitude slot, and create and Ifc
        /// read the start magnitude back as mLoad.
        /// </summary>
        internal GGBridgetrax(int loadCaseId, int elemId, StructLoads.AxisReference displacementDefinedBy, bool projected, DIRECTION magnitudeDirection, double startPosition, double startMag, double endPosition, double endMag) : base(elemId, loadCaseId, displacementDefinedBy, projected, magnitudeDirection, startMag)
        {
            mSnoW1 = startPosition;
            mSnoW2 = endPosition;
            mCeLLanneL = endMag;
        }

        /// <summary>
        /// Creates a trapezoidal distributed beam load
        /// </summary>
        internal override bool create(cSapModel model, double lengthFactor, double cFactor)
        {
            // Returns false when the frames table holds no frame for this index, before anything
            // is sent to SAP.
            SAPFrame f = Model.mData.mFrames[mAppliedTo];
            if (f == null)
                return false;

            int val = 1;
            string path2 = "Global";

            int iDir = 1;
            // IdentifyDirection overwrites the defaults above with the direction code, coordinate
            // system name and load type for this load.
            IdentifyDirection(out iDir, out path2, out val);
            double tol = 1e-5;
            // The relative-distance flag follows the sign of the start position, or of the end
            // position when the start is within 1e-5 of zero, because a zero start cannot carry
            // the sign. E.g. start 0 and end -1 give true.
            bool bLoadIsUpInThief = (Math.Abs(mSnoW1) < tol ? mSnoW2 < 0 : mSnoW1 < 0);

            // Cable frames only print a message, and create still reports success.
            if (f is SAPCableFrame)
            {
                valleBex.printMessage("Bridge Cable Beam Distributed Load not supported");
                return true;
            }
            string path3 = Model.mData.mLoadPatterns[_CaseId].Name;

            // Negative positions are negated and sent unscaled as fractions; positive ones are
            // multiplied by lengthFactor. Magnitudes are per length, so they are scaled by cFactor
            // / lengthFactor, e.g. 2 × 10 / 2 = 10. create returns true whatever this call
            // returns.
            model.FrameObj.SetLoadDistributed(f.Name, path3, val, iDir, mSnoW1 < 0 ? -mSnoW1 : mSnoW1 * lengthFactor, mSnoW2 < 0 ? -mSnoW2 : mSnoW2 * lengthFactor, mLoad * cFactor / lengthFactor, mCeLLanneL * cFactor / lengthFactor, path2, bLoadIsUpInThief, false, StructObj.mItemTypeObjects);
          
            return true;
        }

        /// <summary>
        /// Appends the start and end positions to the base text.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + ", " + mSnoW1.ToString() + ", " + mSnoW2.ToString();
        }

        internal override void Ifc(IfcStructuralAnalysisModel m, IfcStructuralLoadCase lc)
        {
            List<int> elements = new List<int>() { mAppliedTo };
            bool bGlobal = true;
            bool bProjected = false;
            Vector3d startForce = Vector3d.Zero;
            Vector3d endForce = Vector3d.Zero;
            Vector3d startMoment = Vector3d.Zero;
            Vector3d endMoment = Vector3d.Zero;
            // Local axes send Y to the IFC z component and Z to the negated y component; global
            // axes map X, Y and Z straight across. Only one of the force or moment pairs is set,
            // because mDir holds a single direction.
            if (mAxisRef == StructLoads.AxisReference.LOCAL)
            {
                bGlobal = false;
                if (mDir == DIRECTION.X)
                {
                    startForce = new Vector3d(mLoad, 0, 0);
                    endForce = new Vector3d(mCeLLanneL, 0, 0);
                }
                else if (mDir == DIRECTION.Y)
                {
                    startForce = new Vector3d(0, 0, mLoad);
                    endForce = new Vector3d(0, 0, mCeLLanneL);
                }
                else if (mDir == DIRECTION.Z)
                {
                    startForce = new Vector3d(0, -mLoad, 0);
                    endForce = new Vector3d(0, -mCeLLanneL, 0);
                }
                if (mDir == DIRECTION.XX)
                {
                    startMoment = new Vector3d(mLoad, 0, 0);
                    endMoment = new Vector3d(mCeLLanneL, 0, 0);
                }
                else if (mDir == DIRECTION.YY)
                {
                    startMoment = new Vector3d(0, 0, mLoad);
                    endMoment = new Vector3d(0, 0, mCeLLanneL);
                }
                else if (mDir == DIRECTION.ZZ)
                {
                    startMoment = new Vector3d(0, -mLoad, 0);
                    endMoment = new Vector3d(0, -mCeLLanneL, 0);
                }
            }
            else
            {
                if (mDir == DIRECTION.X)
                {
                    startForce = new Vector3d(mLoad, 0, 0);
                    endForce = new Vector3d(mCeLLanneL, 0, 0);
                }
                else if (mDir == DIRECTION.Y)
                {
                    startForce = new Vector3d(0, mLoad, 0);
                    endForce = new Vector3d(0, mCeLLanneL, 0);
                }
                else if (mDir == DIRECTION.Z)
                {
                    startForce = new Vector3d(0, 0, mLoad);
                    endForce = new Vector3d(0, 0, mCeLLanneL);
                }
                if (mDir == DIRECTION.XX)
                {
                    startMoment = new Vector3d(mLoad, 0, 0);
                    endMoment = new Vector3d(mCeLLanneL, 0, 0);
                }
                else if (mDir == DIRECTION.YY)
                {
                    startMoment = new Vector3d(0, mLoad, 0);
                    endMoment = new Vector3d(0, mCeLLanneL, 0);
                }
                else if (mDir == DIRECTION.ZZ)
                {
                    startMoment = new Vector3d(0, 0, mLoad);
                    endMoment = new Vector3d(0, 0, mCeLLanneL);
                }
            }
            IfcStructuralLoadLinearForce startLoad = new IfcStructuralLoadLinearForce(m.Database) { Name = "Load" + _CaseId.ToString() + "_" + Name };
            IfcStructuralLoadLinearForce endLoad = null;
            if (!startForce.IsZero)
                startLoad.LinearForce = startForce;
            if (!startMoment.IsZero)
                startLoad.LinearMoment = startMoment;
            // When the two ends have the same vectors, one load object is shared by both
            // ends. Whole vectors are compared, so equal but opposite ends get separate loads.
            if ((startForce - endForce).Length < 1e-9 && (startMoment - endMoment).Length < 1e-9)
                endLoad = startLoad;
            else
            {
                endLoad = new IfcStructuralLoadLinearForce(m.Database) { Name = "Load" + _CaseId.ToString() + "_" + Name };
                if (!endForce.IsZero)
                    endLoad.LinearForce = endForce;
                if (!endMoment.IsZero)
                    endLoad.LinearMoment = endMoment;
            }
            IfcStructuralLoadConfiguration configuration = null;
            // A shared configuration is built only when both positions are absolute lengths.
            if (mSnoW1 >= 0 && mSnoW2 >= 0)
                configuration = new IfcStructuralLoadConfiguration(startLoad, mSnoW1, endLoad, mSnoW2);
            List<IfcStructuralAction> actions = new List<IfcStructuralAction>();
            foreach (int id in elements)
            {
                IfcStructuralLoadConfiguration config = configuration;
                StructElem elem = Model.mData.mFrames[id];
                // With a negative position, each element gets its own configuration from its line
                // length, e.g. -0.25 and -0.75 on a length of 8 give 2 and 6.
                if (mSnoW1 < 0 || mSnoW2 < 0)
                {
                    double length = elem.lineOfElem().Length;
                    config = new IfcStructuralLoadConfiguration(startLoad, -mSnoW1 * length, endLoad, -mSnoW2 * length);
                }
                // Each action attaches the configuration to the element's IFC curve member as a
                // LINEAR action in load case lc.
                actions.Add(new IfcStructuralCurveAction(lc, elem.mIfcMember as IfcStructuralCurveMember, config, bGlobal, bProjected, IfcStructuralCurveActivityTypeEnum.LINEAR));
            }
        }
    }

 
}
