/*
 * Models two-node line members of a SAP2000 analysis: it reads them from space-separated text,
 * writes them back as text, and pushes them into a live model through the CSi API. Parse fills a
 * frame from fields, and ToString and the *String helpers emit text. bakeToSAP creates or updates
 * the object, then applies mesh, axes, releases, limits, offsets, insertion point, curvature,
 * springs, design, stations, bracing and modifiers in turn. Parse, ToString and
 * AnalysisSectionName share a static last-section cache. SAPLink reuses the frame data but bakes
 * through the link object interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using valleBex = ZenviNia.valleBex;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using CSiAPIv1;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;

namespace ZenviNia.Structure.SAP
{
    public class SAPFrame : SAPElem, IStructBeam
    {
        internal static double mCosOneDegree = Math.Cos(valleBex.DEGREES_TO_RADIANS);
        internal static string mNoModify = StringResources.Get(188921), mCenter = StringResources.Get(188888), mMiddle = StringResources.Get(188809);
        /// <summary>
        /// This static cache of the last resolved section is shared by Parse, ToString and
        /// AnalysisSectionName across all frames. Each reader first checks that the section under
        /// sLastSectionId still carries sLastSectionName.
        /// </summary>
        private static string sLastSectionName = "";
        private static int sLastSectionId = 0;
        /// <summary>
        /// When null, bakeToSAP switches automatic meshing off; any instance switches it on with
        /// its settings.
        /// </summary>
        public AutoMesh mAutoMesh = null;
        internal bool mTransformFrameStiff = false;
        internal SAPElem.DESIGNPROCEDURE mDesignProcedure = SAPElem.DESIGNPROCEDURE.NONE;
        /// <summary>
        /// Stays Point3d.Unset for straight members. A valid point makes bakeToSAP send a curved
        /// definition through it, and mAxisCurve must then be an ArcCurve.
        /// </summary>
        internal Point3d mCurvePoint = Point3d.Unset;
        /// <summary>
        /// Used as the insertion point only when the assigned section's IP is 0.
        /// </summary>
        internal SAPSect.Cardinal mCardinal = SAPSect.Cardinal.MID;
        internal List<SAPHingeAssign> mHinges = new List<SAPHingeAssign>();
        /// <summary>
        /// Null leaves output stations untouched in bakeToSAP.
        /// </summary>
        internal StationsFrame mFrameStations = null;
        internal StructPropSec.Section_Analysis mPropertyModifier = null;
        /// <summary>
        /// bakeToSAP applies this only when AutoOffset is false.
        /// </summary>
        internal SAPFrameEndLengthOffsets mEndOffsets = null;
        internal SAPLineSpring mLineSpring = null;
        /// <summary>
        /// NaN means no limit. Each limit is sent on its own and scaled by the load factor.
        /// </summary>
        internal double mCompressionLimit = double.NaN, mTensionLimit = double.NaN;
        public bool mTransferAreaLoads = true;
        internal List<SAPFrameLateralBracing> mLateralBracing = new List<SAPFrameLateralBracing>();
        /// <summary>
        /// Constructors that take node data fold any orientation node into the rotation angle; the
        /// parameterless one does not.
        /// </summary>
        internal SAPFrame(IStructElement structElem) : base(structElem) { UpdateOrientation(); }
        internal SAPFrame(IStructBeam beam) : base(beam) { UpdateOrientation(); }
        public SAPFrame() { }
        internal SAPFrame(int id, int subId, int nodeA, int nodeB) : base(id, subId, new int[] { nodeA, nodeB }) { UpdateOrientation(); }
        /// <summary>
        /// Uses sub-id -1 and node ids -2 and -3, the same values Parse starts a new frame from
        /// before its endpoints are read.
        /// </summary>
        internal static SAPFrame CreateDefault(int name) { return new SAPFrame(name, -1, -2, -3); }
        internal bool hasIntermediateNodes() { return mNodes.Length > 2; }
        private void UpdateOrientation()
        {
            // Runs only while mOrientNode is positive, converting it into an equivalent rotation angle.
            for (int j = 0; j < mOrientNode; ++j)
            {
                // f keeps the default orientation, while frame gets mOrientNode through its object
                // initializer, which runs after the constructor. Comparing their planes therefore
                // isolates the rotation that the orientation node adds.
                SAPFrame f = new SAPFrame(0, 0, NodeA, NodeB), frame = new SAPFrame(0, 0, NodeA, NodeB) { mOrientNode = mOrientNode };
                Plane pl = f.OrientationPlane(), newPl = frame.OrientationPlane();
                // Accumulates in degrees the angle between the local Y axes of the two
                // orientations, folding mOrientNode into RotationAngleInternal; mOrientNode is then cleared so the loop body runs at
                // most once.
                RotationAngleInternal += valleBex.RADIANS_TO_DEGREES * Geometry.BasicOpenNurbs.calcAngleBetweenVectors(newPl.XAxis, pl.YAxis, newPl.YAxis);
                mOrientNode = 0;
            }
        }
        /// <summary>
        /// Splits the definition on single spaces and parses the resulting fields.
        /// </summary>
        internal static SAPFrame Parse(string strDef, StructureAnalysisModel sm) { return Parse(TextParsing.SplitFields(strDef, ' '), sm); }
        /// <summary>
        /// Returns null unless there is at least one field and the first begins, ignoring case,
        /// with the frame prefix from StringResources. The text after its first six characters is
        /// the id text, and it also becomes the frame name.
        /// </summary>
        internal static SAPFrame Parse(List<string> props, StructureAnalysisModel sm)
        {
            int num = props.Count, length = props.Count, ind = 1;
            if (length < 1)
                return null;
            if (!props[0].StartsWith(StringResources.Get(189849), true, System.Globalization.CultureInfo.CurrentCulture))
                return null;
            int id;
            // Text that is not a number gets the lowest free frame id from 1 upward, while the
            // name keeps the text.
            if (!int.TryParse(props[0].Substring(6), out id))
                id = sm.mData.mFrames.findLowestAvailableID(1);
            SAPFrame frame = new SAPFrame(id, -1, -2, -3) { Name = props[0].Substring(6) };
            // If establishByID already holds a SAPFrame under this id, that instance is filled
            // instead; otherwise the new frame is added to the model data.
            SAPElem temp = sm.mData.mFrames.establishByID(id, frame);
            if (temp is SAPFrame)
                frame = (SAPFrame)temp;
            else
                sm.mData.AddFrame(frame);
            int ssid;
            // Each pass tests the current field against end A, end B, section and rotation in that
            // order, advancing after each match and stopping at the end of the list. The final
            // increment skips a field that matched nothing, so fields must follow that order. For
            // example, [id, A, B, S, R] is read in one pass (ind 1 to 5), but a joint field right
            // after the section field is passed over unread.
            while (ind < num)
            {
                string str;
                if (props[ind].StartsWith(StringResources.Get(189840), true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    str = props[ind].Substring(7);
                    SAPNode p = null;
                    if (int.TryParse(str, out ssid))
                    {
                        SAPNode temp2 = sm.mData.mJoints[ssid];
                        // The numeric lookup is accepted only when a node is found and its name ends
                        // with the number, otherwise the text is resolved by name.
                        if (temp2 != null && temp2.Name.EndsWith(ssid.ToString()))
                            p = temp2;
                    }
                    if (p == null)
                        p = sm.mData.mJoints.establishByName(str);
                    // If no joint resolves, end A keeps its previous node id, which is -2 for a
                    // new frame.
                    if (p != null)
                        frame.mNodes[0] = p.mID;
                    ind++;
                    if (ind >= length)
                        break;
                }
                if (props[ind].StartsWith(StringResources.Get(189800), true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    str = props[ind].Substring(7);
                    SAPNode p = null;
                    if (int.TryParse(str, out ssid))
                    {
                        SAPNode temp2 = sm.mData.mJoints[ssid];
                        if (temp2 != null && temp2.Name.EndsWith(ssid.ToString()))
                            p = temp2;
                    }
                    if (p == null)
                        p = sm.mData.mJoints.establishByName(str);
                    // End B is overwritten only when a joint resolves.
                    if (p != null)
                        frame.mNodes[1] = p.mID;
                    ind++;
                    if (ind >= length)
                        break;
                }
                if (props[ind].StartsWith(StringResources.Get(189792), true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    String strSec = props[ind].Substring(9);
                    // Section lookups are cached in static fields shared by every frame, so a run
                    // of members with the same section skips the name search; the cache is not
                    // thread-local, and is taken only while the section of the cached id still
                    // bears the cached name.
                    if (string.Compare(strSec, sLastSectionName, true) == 0 && sm.mData.mSections[sLastSectionId]?.Name == sLastSectionName)
                        frame.propID = sLastSectionId;
                    else
                    {
                        StructPropSec sect = sm.mData.mSections.getByName(strSec);
                        // An unknown section name is reported and leaves propID as it was.
                        if (sect != null)
                        {
                            frame.propID = sect.mID;
                            sLastSectionId = sect.mID;
                            sLastSectionName = sect.Name;
                        }
                        else
                            valleBex.printMessage(StringResources.Get(189818) + strSec + StringResources.Get(189812) + frame.mID.ToString() + StringResources.Get(189738));
                    }
                    ind++;
                    if (ind >= length)
                        break;
                }
                // The text after the first six characters is parsed with valleBex.ni. Text that is
                // not a number makes double.Parse throw out of Parse.
                if (props[ind].StartsWith(StringResources.Get(189740), true, System.Globalization.CultureInfo.CurrentCulture))
                    frame.RotationAngleInternal = double.Parse(props[ind].Substring(6), valleBex.ni);
                ind++;
            }
            return frame;
        }

        /// <summary>
        /// Writes the id, both node ids, whether a curve point is set and the rotation angle. Next
        /// comes the section name when propID is positive and a section is found, with one resource
        /// string replaced by another, and finally mName. A section lookup also refreshes the
        /// shared cache.
        /// </summary>
        public override string ToString()
        {
            string conn = StringResources.Get(189757) + mID.ToString() + StringResources.Get(189751) + mNodes[0].ToString() + StringResources.Get(189698) + mNodes[1].ToString() + StringResources.Get(189725) + (mCurvePoint.IsValid ? StringResources.Get(190183) : StringResources.Get(190180)) + StringResources.Get(190203) + RotationAngleInternal.ToString(valleBex.niDOT);
            if (propID > 0)
            {
                if (propID == sLastSectionId && Model.mData.mSections[propID]?.Name == sLastSectionName)
                    conn += StringResources.Get(190197) + sLastSectionName.Replace(StringResources.Get(190146), StringResources.Get(190174));
                else
                {
                    StructPropSec sect = Model.mData.mSections[propID];
                    if (sect != null)
                    {
                        conn += StringResources.Get(190197) + sect.Name.Replace(StringResources.Get(190146), StringResources.Get(190174));
                        sLastSectionName = sect.Name;
                        sLastSectionId = propID;
                    }
                }
            }
            conn += StringResources.Get(190160) + mName;
            return conn;
        }
        /// <summary>
        /// Emits only the id and the two node ids.
        /// </summary>
        internal string ConnectivityString() { return StringResources.Get(190121) + mID.ToString() + StringResources.Get(190115) + mNodes[0].ToString() + StringResources.Get(190142) + mNodes[1].ToString() + StringResources.Get(190083); }
        /// <summary>
        /// Returns an empty string when the rotation angle is exactly zero.
        /// </summary>
        internal string LocalAxesString() { return (RotationAngleInternal == 0 ? "" : StringResources.Get(190098) + mID.ToString() + StringResources.Get(190060) + RotationAngleInternal.ToString(valleBex.ni)); }

        /// <summary>
        /// Returns null when propID is not positive. Otherwise returns the id text, extended with
        /// the section name only when AnalysisSectionName finds one.
        /// </summary>
        internal string SectionAssignString()
        {
            string result = null;
            if (propID > 0)
            {
                result = StringResources.Get(190054) + mID.ToString();
                string sAnalysisSectName = AnalysisSectionName();
                if (!string.IsNullOrEmpty(sAnalysisSectName))
                {
                    result = result + StringResources.Get(190064) + sAnalysisSectName + StringResources.Get(190030);
                }
            }
            return result;
        }
        /// <summary>
        /// A cache hit needs both a matching id and the section under it still bearing the cached
        /// name, so a renamed section is looked up again. A missing section returns an empty string
        /// and leaves the cache unchanged.
        /// </summary>
        internal string AnalysisSectionName()
        {
            if (propID == sLastSectionId && Model.mData.mSections[propID]?.Name == sLastSectionName)
                return sLastSectionName;
            else
            {
                SAPSect sect = Model.mData.mSections[propID];
                if (sect != null)
                {
                    sLastSectionName = sect.Name;
                    sLastSectionId = propID;
                    return sect.Name;
                }
                else
                    return "";
            }
        }

        internal virtual bool AssignGroup(cSapModel model, string name)
        {
            // Adds this object to the named group without removing others. A nonzero result is
            // reported and returns false only for frames not flagged mExisting.
            int func = model.FrameObj.SetGroupAssign(Name, name, false, StructObj.mItemTypeObjects);
            if (func != 0 && !mExisting)
            {
                valleBex.printMessage(StringResources.Get(190016) + name + StringResources.Get(190047) + Name);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns false only when an existing frame's endpoints cannot be read or a new frame
        /// cannot be added. Later setters either report failures or ignore return codes, and the
        /// method still returns true. len scales coordinates and lengths; mass, the load factor,
        /// scales limits and spring stiffness.
        /// </summary>
        internal override bool bakeToSAP(cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory uid)
        {
            cFrameObj frame = model.FrameObj;
            double len = options.factor, mass = options.factorLoads;
            string name = Name, pointNameA = "", pointNameB = "";
            StructPropSec sect = Model.mData.mSections[propID];
            string propName = sect == null ? StringResources.Get(190033) : sect.Name;

            SAPNode pointA = Model.mData.mJoints[mNodes[0]], pointB = Model.mData.mJoints[mNodes[1]];
            bool restrained = true;
            // Joints are created first when GetSpecialPoint returns nonzero, because AddByPoint
            // and ChangeConnectivity refer to them by name.
            if (model.PointObj.GetSpecialPoint(pointA.Name, ref restrained) != 0)
                pointA.addToModel(model, null, null, len, mass);
            if (model.PointObj.GetSpecialPoint(pointB.Name, ref restrained) != 0)
                pointB.addToModel(model, null, null, len, mass);

            // An existing frame is first renamed from mReference when one is given, then its
            // current end joints are read. If either differs from the model's joints, ignoring
            // case, connectivity is changed and the view refreshed. The section is then set again.
            if (mExisting)
            {
                if (!string.IsNullOrEmpty(mReference))
                    frame.ChangeName(mReference, Name);
                if (frame.GetPoints(Name, ref pointNameA, ref pointNameB) != 0)
                {
                    valleBex.printMessage(StringResources.Get(189984) + name);
                    return false;
                }
                if ((string.Compare(pointNameA, pointA.Name, true) != 0) || (string.Compare(pointNameB, pointB.Name, true) != 0))
                {
                    if (model.EditFrame.ChangeConnectivity(name, pointA.Name, pointB.Name) != 0)
                        valleBex.printMessage(StringResources.Get(189967) + name);
                    model.View.RefreshView(0, false);
                }
                frame.SetSection(name, propName, StructObj.mItemTypeObjects);
            }
            else if (frame.AddByPoint(pointA.Name, pointB.Name, ref name, propName, name) != 0)
            {
                valleBex.printMessage(StringResources.Get(190444) + name);
                return false;
            }
            Name = name;
            // Without options, meshing is switched off; otherwise both counts are clamped to zero
            // or more.
            if (mAutoMesh == null)
                frame.SetAutoMesh(name, false, false, false, 0, 0, StructObj.mItemTypeObjects);
            else
                frame.SetAutoMesh(name, true, mAutoMesh.atP, mAutoMesh.atL, Math.Max(0, mAutoMesh.maxSegs), Math.Max(0, mAutoMesh.numSegs), StructObj.mItemTypeObjects);
            // A valid unityVec sets the local axes from that vector; otherwise a nonzero rotation
            // angle is applied. With neither, the axes are left as they are.
            Vector3d lclAxs = unityVec;
            if (lclAxs.IsValid)
            {
                int[] Num = new int[2];
                string[] Str = new string[2];
                double[] v3 = new double[] { lclAxs.X, lclAxs.Y, lclAxs.Z };
                frame.SetLocalAxesAdvanced(name, true, 12, 3, StringResources.Get(190408), ref Num, ref Str, ref v3, StructObj.mItemTypeObjects);
            }
            else if (RotationAngleInternal != 0)
                frame.SetLocalAxes(name, RotationAngleInternal, StructObj.mItemTypeObjects);
            if (mReleases != null)
            {
                StructElementRelease releaseA = mReleases[0], releaseB = mReleases[1];
                bool[] pValue = new bool[6], vValue = new bool[6], p = new bool[] { releaseA.x, releaseA.y, releaseA.z, releaseA.xx, releaseA.yy, releaseA.zz }, v = new bool[] { releaseB.x, releaseB.y, releaseB.z, releaseB.xx, releaseB.yy, releaseB.zz };
                double[] svalue = new double[6], evalue = new double[6];
                // Releases are written only when reading the current ones succeeds and at least
                // one of the twelve flags differs from the request.
                if (frame.GetReleases(Name, ref pValue, ref vValue, ref svalue, ref evalue) == 0)
                {
                    if (pValue[0] != p[0] || pValue[1] != p[1] || pValue[2] != p[2] || pValue[3] != p[3] || pValue[4] != p[4] || pValue[5] != p[5]
                        || vValue[0] != v[0] || vValue[1] != v[1] || vValue[2] != v[2] || vValue[3] != v[3] || vValue[4] != v[4] || vValue[5] != v[5])
                    {
                        // When both ends release every degree of freedom except axial, the request
                        // is replaced. The new pattern has moment releases at both ends, torsion
                        // released at end A only, and no shear releases.
                        if (!releaseA.x && !releaseB.x && releaseA.y && releaseB.y && releaseA.z && releaseB.z && releaseA.xx && releaseB.xx && releaseA.yy && releaseB.yy && releaseA.zz && releaseB.zz)
                        {
                            p = new bool[]{ false, false, false, true, true, true };
                            v = new bool[]{ false, false, false, false, true, true };
                        }
                        // Partial-fixity stiffness comes from each end's getStiffness, whichever
                        // release pattern was chosen above.
                        svalue = releaseA.getStiffness();
                        evalue = releaseB.getStiffness();
                        if (frame.SetReleases(Name, ref p, ref v, ref svalue, ref evalue, StructObj.mItemTypeObjects) != 0)
                            valleBex.printMessage(StringResources.Get(190415) + Name + StringResources.Get(190378));
                    }
                }
            }
            bool setMin = !double.IsNaN(mCompressionLimit);
            bool setMax = !double.IsNaN(mTensionLimit);
            if (setMin || setMax)
                frame.SetTCLimits(Name, setMin, mCompressionLimit * mass, setMax, mTensionLimit * mass, StructObj.mItemTypeObjects);

            // Cardinal offsets default to zero and take an end's offset vector, scaled by len,
            // only when that vector is non-zero. For example, (0, 0, 0.5) with len 1000 becomes
            // (0, 0, 500).
            double[] cardOffs = new double[] { 0, 0, 0 }, cardOffe = new double[] { 0, 0, 0 };
            if (mOffsets != null)
            {
                if (mOffsets[0].Length > 0) cardOffs = new double[] { mOffsets[0].X * len, mOffsets[0].Y * len, mOffsets[0].Z * len };
                if (mOffsets[1].Length > 0) cardOffe = new double[] { mOffsets[1].X * len, mOffsets[1].Y * len, mOffsets[1].Z * len };
            }
            if (mEndOffsets != null && !mEndOffsets.AutoOffset)
                frame.SetEndLengthOffset(name, mEndOffsets.AutoOffset, mEndOffsets.Length1 * len, mEndOffsets.Length2 * len, mEndOffsets.RigidZoneFactor, StructObj.mItemTypeObjects);

            // A nonzero section IP overrides mCardinal after conversion. The value is sent one
            // higher, and any exception from the call is reported without stopping the bake.
            int ip = (int)mCardinal;
            if (sect != null && (sect.IP != 0))
                ip = (int)SAPSect.convert(sect.IP);
            try
            {
                frame.SetInsertionPoint(name, (ip + 1), false, mTransformFrameStiff, ref cardOffs, ref cardOffe, StringResources.Get(190408), StructObj.mItemTypeObjects);
            }
            catch (Exception) { valleBex.printMessage(StringResources.Get(190346) + name); }
            Guid g = Guid;
            if (g != Guid.Empty)
                frame.SetGUID(name, g.ToString());
            // The segment count keeps each chord's sagitta near Model.mCurvedFrameSagitta. A chord
            // with sagitta s on radius R spans a half-angle acos((R-s)/R), so the count is the arc
            // angle divided by twice that, rounded. For example, R 10, s 0.1 and angle pi/2 give
            // acos(0.99) ≈ 0.1415, then 0.7854/0.1415 ≈ 5.55, and adding 0.5 truncates to 6.
            if (mCurvePoint.IsValid)
            {
                ArcCurve arc = mAxisCurve as ArcCurve;
                double dOffset = Model.mCurvedFrameSagitta;
                int sseg = (int)((arc.AngleRadians / 2 / Math.Acos((arc.Radius - dOffset) / arc.Radius)) + 0.5);
                frame.SetCurved(name, 2, mCurvePoint.X * len, mCurvePoint.Y * len, mCurvePoint.Z * len, "", 0, sseg, StringResources.Get(190408));
            }
            // Area load transfer is always written; it defaults to true.
            frame.SetLoadTransfer(name, mTransferAreaLoads, StructObj.mItemTypeObjects);
            if (mLineSpring != null)
            {
                SAPLineSpring lspring = mLineSpring;
                double[] vec = new double[] { 1, 0, 0 };
                // Stiffness is scaled by len squared times mass only when mSiScale is set. The
                // direction is the axis value plus one, negated for a negative direction, so axis
                // value 2 with mNegativeDirection gives -3.
                int func = frame.SetSpring(name, (int)lspring.mSpringType, lspring.mStiffness * (lspring.mSiScale ? len*len*mass : 1), (int)lspring.mSimpleSpringType + 1, lspring.mLinkName, (int)lspring.mSpringLocalOneType + 1, (((int)lspring.mAxis + 1) * (lspring.mNegativeDirection ? -1 : 1)),
                        lspring.mZPosition, ref vec, lspring.mAngle, lspring.mReplace, lspring.mLinearname, StructObj.mItemTypeObjects);
                if (func != 0)
                    valleBex.printMessage( StringResources.Get(190328) + Name);
            }
            if (mDesignProcedure != DESIGNPROCEDURE.NONE)
            {
                // iElemKey maps the procedure enum to the index passed to the API.
                int ind = iElemKey[(int)mDesignProcedure];
                frame.SetDesignProcedure(name, ind, StructObj.mItemTypeObjects);
            }
            // A NaN MaxSpacing selects type 2 with 0.5; otherwise type 1 is used with the spacing
            // scaled by len. Both flags are negated before being sent.
            if (mFrameStations != null)
                frame.SetOutputStations(name, double.IsNaN(mFrameStations.MaxSpacing) ? 2 : 1, double.IsNaN(mFrameStations.MaxSpacing) ? 0.5 : mFrameStations.MaxSpacing * len, mFrameStations.MinStations, !mFrameStations.IntersectionsWithOtherElements, !mFrameStations.ConcentratedLoadLocations, StructObj.mItemTypeObjects);
            foreach (SAPFrameLateralBracing bracing in mLateralBracing)
            {
                // Uniform bracing is type 2 and point bracing type 1, and the location is the enum
                // value plus one. Relative distances are sent unscaled, absolute ones scaled by
                // len.
                int braceType = bracing.mUniformBracing ? 2 : 1, lType = 1 + (int)bracing.mLocation;
                bool bL1Rat = bracing.mRelativeDistance;
                double lenA = bracing.mDistance1 * (bL1Rat ? 1 : len), lenB = bracing.mDistance2 * (bL1Rat ? 1 : len);
                frame.SetLateralBracing(name, braceType, lType, lenA, lenB, bL1Rat, StructObj.mItemTypeObjects);
            }
            StructPropSec.Section_Analysis modifiers = mPropertyModifier;
            if (modifiers != null)
            {
                // The eight modifiers go in this order: area, two shears, torsion, I2, I3, mass,
                // weight.
                double[] Value = new double[] { modifiers.mAreaMod, modifiers.mShear2Mod, modifiers.mShear3Mod, modifiers.mTorsionMod, modifiers.mI2Mod, modifiers.mI3Mod, modifiers.mMassMod, modifiers.mWeightMod };
                frame.SetModifiers (name, ref Value, eItemType.Objects);
            }
            return true;
        }
        internal override IfcCardinalPointReference cardinalPoint { get { return SAPSect.convert(mCardinal); } }
        /// <summary>
        /// Bracing is appended rather than replaced, so repeated calls accumulate entries; the
        /// other settings are overwritten. mTransformAreaLoads feeds mTransferAreaLoads.
        /// </summary>
        internal override void setAtts(StructElem.StructCurveElemAtts atts)
        {
            base.setAtts(atts);
            mAutoMesh = atts.mAutoMesh;
            mPropertyModifier = atts.mPropertyModifier;
            mTransformFrameStiff = atts.mTransformFrameStiff;
            mLineSpring = atts.mLineSpring;
            mLateralBracing.AddRange(atts.mBracing);
            mDesignProcedure = atts.mDesignProcedure;
            mEndOffsets = atts.mEndOffsets;
            mTransferAreaLoads = atts.mTransformAreaLoads;
            mFrameStations = atts.mFrameStations;
        }
        /// <summary>
        /// Obtains the name of the Analysis Section assigned to the SAPFrame element in the analysis model
        /// </summary>
        public string AnalysisSection { get { return AnalysisSectionName(); } }
        /// <summary>
        /// Obtains the Point/Node at end A of the member
        /// </summary>
        public StructNode PointA() { return (Model == null ? null : Model.mData.mJoints[NodeA]); }
        /// <summary>
        /// Obtains the Point/Node at end B of the member
        /// </summary>
        public StructNode PointB() { return (Model == null ? null : Model.mData.mJoints[NodeB]); }

        /// <summary>
        /// Holds meshing options for bakeToSAP, where any non-null instance enables meshing.
        /// bakeToSAP does not read Active.
        /// </summary>
        public class AutoMesh
        {
            public bool Active = true;
            internal bool atP = true, atL = true;
            internal int maxSegs = 3;
            internal double numSegs;
            public AutoMesh() { }
            /// <summary>
            /// Stores numSegs in maxSegs and maxLength in numSegs. bakeToSAP sends maxSegs, then
            /// numSegs, to SetAutoMesh.
            /// </summary>
            public AutoMesh(bool atPoints, bool atLines, int numSegs, double maxLength) { atP = atPoints; atL = atLines; maxSegs = numSegs; this.numSegs = maxLength; }
            public override string ToString() { return StringResources.Get(188721) + Active.ToString() + StringResources.Get(188697) + atP.ToString() + StringResources.Get(189166) + atL.ToString() + StringResources.Get(189170) + maxSegs.ToString() + StringResources.Get(189141) + numSegs.ToString(valleBex.niDOT); }
        }
    }

    /// <summary>
    /// A two-joint or single-joint member baked as a SAP2000 link. It adds no releases, offsets or
    /// other frame settings.
    /// </summary>
    public class SAPLink : SAPFrame
    {
        public SAPLink() { }
        internal SAPLink(int name, int a, int b, int c) : base(name, a, b, c) { }

        /// <summary>
        /// Follows the same reporting rule as the frame version, but through the link object
        /// interface.
        /// </summary>
        internal override bool AssignGroup(cSapModel model, string name)
        {
            int func = model.LinkObj.SetGroupAssign(Name, name, false, StructObj.mItemTypeObjects);
            if (func != 0 && !mExisting)
            {
                valleBex.printMessage(StringResources.Get(189110) + name + StringResources.Get(189075) + Name);
                return false;
            }
            return true;
        }
        internal override bool bakeToSAP(cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory uid)
        {
            cLinkObj linkObj = model.LinkObj;
            double len = options.factor, mass = options.factorLoads;
            string name = Name;
            string propName = (Model.mData.mSections[propID] is StructPropSec temp2 ? temp2.Name : StringResources.Get(189079));

            SAPNode pointA = Model.mData.mJoints[mNodes[0]], pointB = Model.mData.mJoints[mNodes[1]];

            bool restrained = true;
            if (model.PointObj.GetSpecialPoint(pointA.Name, ref restrained) != 0)
                pointA.addToModel(model, null, null, len, mass);

            // A missing end-B joint makes a single-joint link: freed becomes true, and an empty
            // name is sent for the second point.
            bool freed = false;
            if (pointB == null)
                freed = true;
            else if (model.PointObj.GetSpecialPoint(pointB.Name, ref restrained) != 0)
                pointB.addToModel(model, null, null, len, mass);

            if (linkObj.AddByPoint(pointA.Name, freed ? "" : pointB.Name, ref name, freed, propName, name) != 0)
            {
                valleBex.printMessage(StringResources.Get(189039) + name);
                return false;
            }
            Name = name;
            Vector3d lclAxs = unityVec;

            // Local axes from unityVec apply only to two-joint links. Otherwise a rotation is set
            // when its magnitude exceeds 0.001.
            if (!freed && lclAxs.IsValid)
            {
                int[] Num = new int[2];
                string[] Str2 = new string[2];
                double[] v3 = new double[] { lclAxs.X, lclAxs.Y, lclAxs.Z };
                linkObj.SetLocalAxesAdvanced(name, true, 3, StringResources.Get(188994), ref Num, ref Str2, ref v3, 12, 3, StringResources.Get(188994), ref Num, ref Str2, ref v3, StructObj.mItemTypeObjects);
            }
            else if (Math.Abs(RotationAngleInternal) > 0.001)
                linkObj.SetLocalAxes(name, RotationAngleInternal, StructObj.mItemTypeObjects);
            if (Guid != Guid.Empty)
                linkObj.SetGUID(name, Guid.ToString());
            return true;
        }
        /// <summary>
        /// Returns mID and adds nothing to the document.
        /// </summary>
        internal override int CreateElem(RhinoDoc d) { return mID; }
        /// <summary>
        /// Writes the id, node ids and rotation, plus the section name when the section slot holds
        /// a StructPropSec.
        /// </summary>
        public override string ToString() { string conn = StringResources.Get(189017) + mID.ToString() + StringResources.Get(188972) + mNodes[0].ToString() + StringResources.Get(188967) + mNodes[1].ToString() + StringResources.Get(188937) + RotationAngleInternal.ToString(valleBex.ni); if (Model.mData.mSections[propID] is StructPropSec sect) { conn += StringResources.Get(188953) + sect.Name.Replace(StringResources.Get(188950), StringResources.Get(189416)); } return conn; }
        /// <summary>
        /// Reports a user-defined IFC member type and sets predefType to a resource string.
        /// </summary>
        internal override IfcStructuralCurveMemberTypeEnum curveMemberType(ref string predefType) { predefType = StringResources.Get(189418); return IfcStructuralCurveMemberTypeEnum.USERDEFINED; }
    }
}
