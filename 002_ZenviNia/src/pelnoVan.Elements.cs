/*
 * Creates, copies, transforms, bakes into a Rhino document and removes the structural elements
 * held in activeGroup.mData: frames (plain, link or tendon), lines, areas and mesh-based finite
 * elements. Incoming CAD coordinates are converted to model units through SolviFen's mScaleFromCAD
 * or mXformFromCAD, and converted back through mScaleToCAD or mXformToCAD wherever a Rhino
 * transform is applied. End nodes are resolved or created before the element that uses them. A
 * node's mIndex goes up for each element that takes it and comes down again when that element is
 * abandoned. The public allocate, transform and mesh entry points run the same license validation
 * first and throw when it does not return VALID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using Rhino.Collections;

using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using System.Diagnostics;
using ZenviNia.SolviFen;

namespace ZenviNia
{
    public partial class pelnoVan
    {
        /// <summary>
        /// Resolves both end nodes in this order: the given IDs when positive, otherwise new nodes
        /// at loPt and hiPt, and finally the axis curve, which replaces both when it is given. Any
        /// gap between a requested point and its snapped node becomes an end offset. Except for
        /// tendons, an existing frame between the same two nodes is returned instead of a new one.
        /// If both ends land on one node, the method throws.
        /// </summary>
        internal static SAPFrame allocateSAPFrame(ZenviNia.Structure.Elements.StructElem.StructCurveElemAtts atts, int lineID, int loPointID, int hiPointID, Point3d loPt, Point3d hiPt, Curve axis, int orientNodeID, Point3d orientationLocation, double orientationAngle)
        {
            // initStructs runs before activeGroup is read below.
            initStructs();
            SAPFrame f = null;
            double unitsLength = SolviFen.SolviFen.getScaleFromCAD();
            

            // The frame ID is the lowest free ID at or above atts.mLowID, with a floor of 1. An
            // mLowID of 0 starts the search at 1.
            int id = activeGroup.mData.mFrames.findLowestAvailableID((int)Math.Max(1, atts.mLowID));
            // lineID is used as a section key here and is later stored as propID. The as-casts
            // leave slink or stendon null for other section kinds, and that result decides which
            // class is built below. A link takes precedence over a tendon.
            ZenviNia.Structure.SAP.SAPSectLink slink = activeGroup.mData.mSections[lineID] as ZenviNia.Structure.SAP.SAPSectLink;
            ZenviNia.Structure.SAP.SAPSectCable scable = activeGroup.mData.mSections[lineID] as ZenviNia.Structure.SAP.SAPSectCable;
            ZenviNia.Structure.SAP.SAPSectTendon stendon = activeGroup.mData.mSections[lineID] as ZenviNia.Structure.SAP.SAPSectTendon;
            bool link = slink != null;
            bool tendon = stendon != null;
            if (link)
                f = new SAPLink(id, -1, -2, -3);
            else if (tendon)
                f = new SAPTendon(id, -1, -2, -3);
            else
                f = new SAPFrame(id, -1, -2, -3);
            f.Guid = atts.mGlobalID;
            int loPID = loPointID;
            int hiPID = hiPointID;
            int orientID = orientNodeID;
            Point3d ptLocation = Point3d.Unset;
            // New end nodes are searched from the same floor as the frame ID, atts.mLowID clamped
            // to at least 1.
            int loPointID2 = (int)Math.Max(1, atts.mLowID);
            double pointTol = atts.coincTol;
            // A non-negative tolerance below 1e-6 counts as unset and is replaced by 0.0005 scaled
            // to CAD units; a negative value passes through unchanged. With coincTol 0 and
            // mScaleToCAD 1000, pointTol becomes 0.5.
            if (pointTol >= 0 && pointTol < 0.000001)
                pointTol = 0.0005 * SolviFen.SolviFen.mScaleToCAD;
            // The offsets stay Unset unless a snapped node is found to differ from its requested
            // point. Unset vectors fail the IsValid test further down, so nothing is stored for
            // them.
            Vector3d offsetStart = Vector3d.Unset;
            Vector3d offsetEnd = Vector3d.Unset;
            SAPNode ptStart = null;
            SAPNode ptEnd = null;
            // A non-positive ID means the node must be found or created from loPt. When loPt is
            // Unset as well, ptStart stays null.
            if (loPointID <= 0)
            {
                if(loPt != Point3d.Unset)
                {
                    // ptLoTrue is the requested point in model units and is compared with the
                    // node's ModelPoint. For example, a node snapped 0.002 away gives a start
                    // offset equal to that difference vector.
                    Point3d ptLoTrue = unitsLength * loPt;
                    ptStart = (SAPNode)allocateNode(loPt, null, Plane.Unset, loPointID2, 0, pointTol, true);
                    loPID = ptStart.mID;
                    Point3d ptLap = ptStart.ModelPoint;
                    if (ptLap.DistanceTo(ptLoTrue) > 0.001)
                        offsetStart = ptLoTrue - ptLap;
                }
            }
            else
            {
                // An existing joint is looked up by ID, and its use count goes up for this frame.
                ptStart = activeGroup.mData.mJoints[loPID];
                if (ptStart != null)
                    ptStart.mIndex++;
            }
            if (hiPointID <= 0)
            {
                if(hiPt != Point3d.Unset)
                {
                    Point3d ptHiTrue = unitsLength * hiPt;
                    ptEnd = (SAPNode)allocateNode(hiPt, null, Plane.Unset, loPointID2, 0, pointTol, true);
                    hiPID = ptEnd.mID;
                    Point3d ptHap = ptEnd.ModelPoint;
                    if (ptHap.DistanceTo(ptHiTrue) > pointTol)
                        offsetEnd = ptHiTrue - ptHap;
                }
            }
            else
            {
                ptEnd = activeGroup.mData.mJoints[hiPID];
                if (ptEnd != null)
                    ptEnd.mIndex++;
            }
            // A non-positive orientation ID is stored as 0 in mOrientNode.
            if (orientNodeID <= 0)
                orientID = 0;
            // An axis curve overrides the ends chosen above. Nodes are allocated at the curve's
            // start and end, and each offset is measured against pointTol after the end point is
            // scaled to model units.
            if (axis != null)
            {
                ptLocation = axis.PointAtStart;
                ptStart = (SAPNode)allocateNode(ptLocation, null, Plane.Unset, loPointID2, 0, pointTol, true);
                loPID = ptStart.mID;
                Point3d ptLap = ptStart.ModelPoint;
                ptLocation *= SolviFen.SolviFen.mScaleFromCAD;
                if (ptLap.DistanceTo(ptLocation) > pointTol)
                    offsetStart = ptLocation - ptLap;

                ptLocation = axis.PointAtEnd;
                ptEnd = (SAPNode)allocateNode(ptLocation, null, Plane.Unset, loPointID2, 0, pointTol, true);
                hiPID = ptEnd.mID;
                ptLap = ptEnd.ModelPoint;
                ptLocation *= SolviFen.SolviFen.mScaleFromCAD;
                if (ptLap.DistanceTo(ptLocation) > pointTol)
                    offsetEnd = ptLocation - ptLap;

                // A curved axis is kept as an arc through the start point, the point at half the
                // curve's length and the end point, all in model units. mCurvePoint holds that
                // midpoint.
                if (!axis.IsLinear(activeGroup.mTolerance))
                {
                    f.mCurvePoint = axis.PointAtNormalizedLength(0.5) * SolviFen.SolviFen.mScaleFromCAD;
                    f.mAxisCurve = new ArcCurve(new Arc(axis.PointAtStart * SolviFen.SolviFen.mScaleFromCAD, f.mCurvePoint, axis.PointAtEnd * SolviFen.SolviFen.mScaleFromCAD));
                }
            }
            // This happens when both ends resolve to the same node, for example two points within
            // tolerance of each other. The use counts are undone and the error names the node and
            // its location.
            if (loPID == hiPID)
            {
                Structure.StructNode n = activeGroup.mData.mJoints[loPID];
                string txt = "";
                if (n != null)
                    txt = n.ModelPoint.ToString();
                ptStart.mIndex--;
                ptEnd.mIndex--;
                throw new Exception("Cant create beam with both points " + loPID.ToString() + " at near location: " + txt);
            }
            // For non-tendons, a frame already joining these two nodes is returned, and the new f
            // is dropped without ever being added. A tendon may share its end nodes with an
            // existing frame.
            if (!tendon)
            {
                SAPFrame existing = ptStart.FindFrame(ptEnd.mID);
                if (existing != null)
                {
                    ptStart.mIndex--;
                    ptEnd.mIndex--;
                    return existing;
                }
            }
            f.propID = lineID;
            f.mOrientNode = orientID;
            // An offset is kept only when its length exceeds activeGroup.mTolerance, and a missing
            // end is filled with Vector3d.Zero. If f already carries an offset array, each new
            // offset is added to the stored entry, with an invalid entry counted as zero.
            if (offsetStart.IsValid && offsetStart.Length > activeGroup.mTolerance)
            {
                if (offsetEnd.IsValid && offsetEnd.Length > activeGroup.mTolerance)
                {
                    if (f.mOffsets == null)
                        f.mOffsets = new Vector3d[] { offsetStart, offsetEnd };
                    else
                    {
                        f.mOffsets[0] = offsetStart + (f.mOffsets[0].IsValid ? f.mOffsets[0] : Vector3d.Zero);
                        f.mOffsets[1] = offsetEnd + (f.mOffsets[1].IsValid ? f.mOffsets[1] : Vector3d.Zero);
                    }
                }
                else
                {
                    if (f.mOffsets == null)
                        f.mOffsets = new Vector3d[] { offsetStart, Vector3d.Zero };
                    else
                        f.mOffsets[0] = offsetStart + (f.mOffsets[0].IsValid ? f.mOffsets[0] : Vector3d.Zero);
                }
            }
            else if (offsetEnd.IsValid && offsetEnd.Length > activeGroup.mTolerance)
            {
                if (f.mOffsets == null)
                    f.mOffsets = new Vector3d[] { Vector3d.Zero, offsetEnd };
                else
                    f.mOffsets[1] = offsetEnd + (f.mOffsets[1].IsValid ? f.mOffsets[1] : Vector3d.Zero);
            }

            // The node IDs are set before the frame is added to the model.
            f.mNodes = new int[] { loPID, hiPID };

            // After the frame is added, a valid orientationLocation is scaled to model units and
            // passed to offset together with the angle. Otherwise only the rotation angle is
            // stored.
            activeGroup.mData.AddFrame(f);
            if (orientationLocation.IsValid)
                f.offset(orientationLocation * unitsLength, orientationAngle);
            else
                f.RotationAngleInternal = orientationAngle;
            // The cardinal point comes from atts. When atts asks for CENTROID but the section's IP
            // names a different reference point, the section's converted value is used instead.
            f.mCardinal = atts.mCardinal;
            SAPSect sect = activeGroup.mData.mSections[lineID];
            if (sect != null && atts.mCardinal == SAPSect.Cardinal.CENTROID && sect.IP != ZenviNia.Ifc.IfcCardinalPointReference.CENTROID)
                f.mCardinal = SAPSect.convert(sect.IP);
            f.mCompressionLimit = atts.CompressionLimit;
            f.mTensionLimit = atts.TensionLimit;
            f.mHinges = atts.mHingeAssignments;
            f.setAtts(atts);
            return f;
        }
        /// <summary>
        /// Returns a copy that is not added to the model. The copy is built from the stored frame
        /// when one exists under elem.ID, and from elem itself otherwise.
        /// </summary>
        public static IStructBeam duplicateBeam(IStructBeam elem)
        {
            SAPFrame existing = activeGroup.mData.mFrames[elem.ID] as SAPFrame;
            if (existing != null)
                return new SAPFrame((IStructBeam)existing);
            return new SAPFrame( elem);
        }
        /// <summary>
        /// Maps the node's model point to CAD units, applies xform, and maps the result back to
        /// model units. It then allocates a node there carrying the original color, restraint,
        /// support, name and constraint axis, with loNode as the lowest ID and tol as the merge
        /// tolerance. Any exception is swallowed and the method returns null.
        /// </summary>
        public static StructNode TransformNode(IStructNode node, int loNode, Transform xform, double tol)
        {
            string prefix = "";
            // When validation is not VALID, genericLicenseCheck runs only if bCheck is set, and
            // the exception is thrown in either case.
            Licensing.LicenseValidator.VALIDATE status = Licensing.LicenseValidator.Current.Validate(ref prefix);
            if (status != Licensing.LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(prefix + " Failed: " + LicenseSettings.licenseOptionsString);
            }
            try
            {
                StructNode nd = (StructNode)activeGroup.mData.mJoints[node.ID];
                Point3d pt = nd.ModelPoint;
                pt.Transform(SolviFen.SolviFen.mXformToCAD);
                pt.Transform(xform);
                pt.Transform(SolviFen.SolviFen.mXformFromCAD);
                StructNodeAttributes atts = new StructNodeAttributes(nd.mColor, nd.mRestraint, nd.mSupport, nd.mName, nd.mConstraintAxis, loNode);
                return allocateNode(pt, atts, loNode, tol, false);
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Builds a copy of frame id whose ID is the lowest free value at or above loId. The group
        /// changes only when group is positive. Both end nodes are moved through TransformNode
        /// before the copy is added, and then the orientation node is transformed or the
        /// orientation vector is rebuilt. A missing frame or end node gives null.
        /// </summary>
        public static IStructBeam TransformBeam(int id, int loId, int loNode, int group, Transform xform, double tol)
        {
            string prefix = "";
            Licensing.LicenseValidator.VALIDATE status = Licensing.LicenseValidator.Current.Validate(ref prefix);
            if (status != Licensing.LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(prefix + " Failed: " + LicenseSettings.licenseOptionsString);
            }
            SAPFrame n = null;
            try
            {
                SAPFrame elem = activeGroup.mData.mFrames[id];
                if (elem == null)
                    return null;
                n = new SAPFrame((IStructBeam)elem);
                n.mID = activeGroup.mData.mFrames.findLowestAvailableID(loId);
                if (group > 0)
                    n.mGroupID = group;

                StructNode nd = activeGroup.mData.mJoints[n.mNodes[0]];
                if (nd == null)
                    return null;
                Point3d pt = nd.ModelPoint;
                pt.Transform(SolviFen.SolviFen.mXformToCAD);
                pt.Transform(xform);
                pt.Transform(SolviFen.SolviFen.mXformFromCAD);
                Point3d ptStart = pt;
                // A null from TransformNode makes .ID throw. At this point the copy is not yet in
                // mFrames, so the catch below skips the deletion.
                n.mNodes[0] = TransformNode(nd, loNode, xform, tol).ID;

                nd = activeGroup.mData.mJoints[n.mNodes[1]];
                if (nd == null)
                    return null;
                n.mNodes[1] = TransformNode(nd, loNode, xform, tol).ID;
                activeGroup.mData.AddFrame(n);
                if (n.mOrientNode > 0)
                {
                    nd = activeGroup.mData.mJoints[n.mOrientNode];
                    n.mOrientNode = TransformNode(nd, loNode, xform, tol).ID;
                }
                else
                {
                    // Without an orientation node, the point one unit along the plane's Z axis is
                    // moved in CAD units. The vector from the transformed start point to that
                    // moved point then becomes the new orientation, with angle 0.
                    Plane plane = elem.OrientationPlane();
                    Point3d pt2 = SolviFen.SolviFen.mScaleToCAD * (plane.Origin + plane.ZAxis);
                    pt2.Transform(xform);
                    pt2 = SolviFen.SolviFen.mScaleFromCAD * pt2;
                    Vector3d v2 = pt2 - ptStart;
                    n.setOrientation(v2, 0);
                }
                return n;
            }
            catch (Exception ex)
            {
                // A copy that fails once it is added (its orientation node could not be copied)
                // is taken out of the model again, as null is returned for it.
                valleBex.printMessage("transform Element " + id.ToString() + " Exception: " + ex.Message + "\r" + ex.StackTrace);
                if (n != null && activeGroup.mData.mFrames[n.mID] == n)
                    activeGroup.mData.DeleteFrame(n, false);
            }
            return null;
        }
        /// <summary>
        /// Adds a frame built from elem when none is stored under its ID. It sets up the layers
        /// once, bakes any end node not yet baked, and draws the analytical line on the centre-line
        /// layer. With 3D drawing enabled, it also creates the solid. It returns the frame's Guid.
        /// </summary>
        public static System.Guid bakeElement(RhinoDoc rhinoDoc, IStructElement elem)
        {
            SAPFrame existing = activeGroup.mData.mFrames[elem.ID];
            SAPFrame e = existing;
            if (e == null)
            {
                e = new SAPFrame(elem);
                activeGroup.mData.AddFrame(e);
            }
            if (!StructureModel.mLayers.initialized)
                StructureModel.mLayers.SetupLayers(rhinoDoc, activeGroup, true, false);
            SAPNode n = activeGroup.mData.mJoints[e.mNodes[0]];
            if(n != null && !n.mBaked)
                bakeNode(rhinoDoc, n);
            n = activeGroup.mData.mJoints[e.mNodes[1]];
            if (n != null && !n.mBaked)
                bakeNode(rhinoDoc, n);
            e.drawAnalytical(rhinoDoc, StructureModel.mLayers.centreLineLayer.LayerIndex);
            if (StructureModel.mDocOptions.optDraw3D)
            {
                if(activeGroup.mData.mSections[e.propID] == null)
                {
                    // A section missing from the active group is copied from elem's own model
                    // under the same propID, so that CreateElem can find it.
                    SAPSect sect = new SAPSect((StructPropSec)((StructObj)elem).Model.mData.mSections[e.propID]);
                    activeGroup.mData.mSections.Add(sect);
                }
                e.CreateElem(rhinoDoc);
            }
            return e.Guid;
        }
        /// <summary>
        /// The node IDs are collected before the frame is deleted so that each end node is still
        /// passed to releaseNode afterwards. A missing frame releases nothing, and errors are
        /// printed rather than rethrown.
        /// </summary>
        public static void releaseElement(int id)
        {
            try
            {
                SAPFrame f = activeGroup.mData.mFrames[id];
                List<int> points = new List<int>();
                SAPFrame existing = f;
                if(existing != null)
                {
                    points.AddRange(existing.mNodes);
                    activeGroup.mData.DeleteFrame(existing, false);
                }
                foreach (int i in points)
                    releaseNode(i);
            }
            catch(Exception ex)
            {
                valleBex.printMessage("release Element " + id.ToString() + " Exception: " + ex.Message + "\r" + ex.StackTrace);
                return;
            }
        }

        #region Line
        /// <summary>
        /// Resolves end nodes from positive IDs, from points scaled to model units, or from the
        /// curve, which overrides both. Nodes are found or created through GetOrCreateJoint. The
        /// method returns the line already joining the pair if there is one, otherwise a new line
        /// that is added to the model. It returns null when both ends meet at one node or when an
        /// exception occurs.
        /// </summary>
        public static IStructLine allocateLine(int nodeIDOne, int nodeIDTwo, Point3d nPt1, Point3d nPt2, Curve cl, LineAttributes atts)
        {
            string prefix = "";
            Licensing.LicenseValidator.VALIDATE status = Licensing.LicenseValidator.Current.Validate(ref prefix);
            if (status != Licensing.LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(prefix + " Failed: " + LicenseSettings.licenseOptionsString);
            }
            try
            {
                double unitsLength = SolviFen.SolviFen.getScaleFromCAD();
                int loPID = nodeIDOne;
                int hiPID = nodeIDTwo;
                int prevID = 0;
                Point3d pt = Point3d.Unset;
                // loNodeID is passed by ref and shared across all three GetOrCreateJoint calls
                // below.
                int loNodeID = activeGroup.mData.mJoints.findLowestAvailableID(atts.mLoNodeID);
                bool found = false;
                if(nodeIDOne <= 0 && nPt1 != Point3d.Unset)
                {
                    pt = new Point3d(nPt1.X * unitsLength, nPt1.Y * unitsLength, nPt1.Z * unitsLength);
                    SAPNode nd = activeGroup.mData.GetOrCreateJoint(pt, ref loNodeID, out found);
                    loPID = nd.mID;
                    nd.mIndex++;
                }
                if (nodeIDTwo <= 0 && nPt2 != Point3d.Unset)
                {
                    pt = new Point3d(nPt2.X * unitsLength, nPt2.Y * unitsLength, nPt2.Z * unitsLength);
                    SAPNode nd = activeGroup.mData.GetOrCreateJoint(pt, ref loNodeID, out found);
                    hiPID = nd.mID;
                    nd.mIndex++;
                }
                if (cl != null)
                {
                    // The curve is duplicated so that the caller's curve keeps its CAD
                    // coordinates.
                    Curve dup = cl.DuplicateCurve();
                    dup.Transform(SolviFen.SolviFen.mXformFromCAD);
                    SAPNode nd = activeGroup.mData.GetOrCreateJoint(dup.PointAtStart, ref loNodeID, out found);
                    loPID = nd.mID;
                    nd.mIndex++;

                    nd = activeGroup.mData.GetOrCreateJoint(dup.PointAtEnd, ref loNodeID, out found);
                    hiPID = nd.mID;
                    nd.mIndex++;
                }
                if (loPID == hiPID && prevID == 0)
                    return null;
                if (prevID == loPID || prevID == hiPID)
                {
                    return null;
                }
                // A line already joining these nodes, as found from the low node, is returned as
                // it is.
                StructLine existing = activeGroup.mData.mJoints[loPID].FindLine(hiPID);
                if (existing != null)
                    return existing;
                // A new line takes the lowest free line ID at or above atts.mLoID, with a floor of
                // 1.
                existing = new StructLine(activeGroup.mData.mLines.findLowestAvailableID(Math.Max(1, atts.mLoID)));
                existing.mNodes = new int[] { loPID, hiPID };
                activeGroup.mData.AddLine(existing);
                return existing;
            }
            catch (Exception ex)
            {
                valleBex.printMessage(ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Make a copy of preexisting line
        /// </summary>
        /// <param name="line">Existing line to make copy</param>
        /// <returns>Line copy not added to the model</returns>
        public static IStructLine duplicateLine(IStructLine line)
        {
            StructLine existing = activeGroup.mData.mLines[line.ID] as StructLine;
            if (existing == null)
                return new StructLine(line);
            return new StructLine(existing);
        }
        /// <summary>
        /// Adds a line built from elem when none is stored under its ID, and sets up the layers if
        /// needed. It then calls line.delete for the document and bakes both end nodes whether or
        /// not they were baked before. It returns the line's Guid.
        /// </summary>
        public static System.Guid bakeLine(RhinoDoc rhinoDoc, IStructLine elem)
        {
            StructLine existing = activeGroup.mData.mLines[elem.ID] as StructLine;
            StructLine line = existing;
            if (line == null)
            {
                line = new StructLine( elem);
                activeGroup.mData.AddLine(line);
            }
            if (!StructureModel.mLayers.initialized)
                StructureModel.mLayers.SetupLayers(rhinoDoc, activeGroup, true, false);
            line.delete(rhinoDoc);
            SAPNode n = activeGroup.mData.mJoints[line.mNodes[0]];
            if (n != null)
                bakeNode(rhinoDoc, n);
            n = activeGroup.mData.mJoints[line.mNodes[1]];
            if (n != null)
                bakeNode(rhinoDoc, n);
            return line.Guid;
        }

        /// <summary>
        /// Only the line is deleted here; unlike releaseElement, no releaseNode call follows for
        /// its end nodes.
        /// </summary>
        public static void releaseCurve(int id)
        {
            try
            {
                activeGroup.mData.DeleteLine(id);
            }
            catch (Exception ex)
            {
                valleBex.printMessage("release Line " + id.ToString() + " Exception: " + ex.Message + "\r" + ex.StackTrace);
            }
        }
        #endregion

        #region Areas
        /// <summary>
        /// Only areas already stored under area.ID are baked; otherwise the method returns
        /// Guid.Empty.
        /// </summary>
        public static System.Guid bakeArea(RhinoDoc doc, IStructArea area)
        {
            SAPArea a = activeGroup.mData.mSAPAreas[area.ID] as SAPArea;
            if (a == null)
                return Guid.Empty;
            if (!StructureModel.mLayers.initialized)
                StructureModel.mLayers.SetupLayers(doc, activeGroup, true, false);
            a.CreateElem(doc);
            return a.Guid;
        }
        public static void releaseArea(int id)
        {
            activeGroup.mData.mSAPAreas.lockable_physdeleteByID(id, true);
        }
        #endregion

        #region FEs
        /// <summary>
        /// Adds an element built from elem when none is stored under its ID, draws its analytical
        /// outline, and bakes every node from index 0 through the upper bound. The element itself
        /// is created only when optExtrude2d is set. The method returns its Guid.
        /// </summary>
        public static Guid bakeFE(RhinoDoc rhinoDoc, IStructFiniteElement elem)
        {
            SAPArea existing = activeGroup.mData.mSAPAreas[elem.ID];
            SAPArea fe = existing;
            if (fe == null)
            {
                fe = new SAPArea(elem);
                activeGroup.mData.AddArea(fe);
            }
            if (!StructureModel.mLayers.initialized)
                StructureModel.mLayers.SetupLayers(rhinoDoc, activeGroup, true, false);
            fe.drawAnalytical(rhinoDoc, StructureModel.mLayers.centreLineLayer.LayerIndex);
            for (int j = 0; j <= fe.mNodes.GetUpperBound(0); j++)
            {
                SAPNode node = activeGroup.mData.mJoints[fe.mNodes[j]];
                bakeNode(rhinoDoc, node);
            }
            if(StructureModel.mDocOptions.optExtrude2d)
                fe.CreateElem(rhinoDoc);
            return fe.Guid;
        }
        /// <summary>
        /// Uses one area property looked up by name through establishByName, with default
        /// finite-element attributes that carry tol as the coincidence tolerance. No rotations,
        /// orientations or orientation node are passed, and the reshaped-face mesh is discarded.
        /// </summary>
        public static List<SAPArea> MeshGenFE(string prop, Mesh mesh, double tol, out List<StructNode> nodes, bool triangulate)
        {
            Mesh m;
            Struct2DProp sect = activeGroup.mData.mAreaProps.establishByName(prop);
            StructElem.StructFiniteElemAtts atts = new StructElem.StructFiniteElemAtts(1, "", 1, System.Drawing.Color.Empty, false, 1, null, null, tol, 0);
            return MeshGenFE(new List<int>(new int[] { sect.mID }), mesh, atts, out nodes, triangulate, null, null, null, out m);
        }
        /// <summary>
        /// Creates one joint per mesh vertex, merging with existing joints within tolerance, and
        /// one element per face through allocateFE. When allocateFE hands back a second element
        /// through prevFE, that element is also kept, and the face is copied into reshapedFaces for
        /// display.
        /// </summary>
        public static List<SAPArea> MeshGenFE(List<int> propIDs, Mesh mesh, ZenviNia.Structure.Elements.StructElem.StructFiniteElemAtts atts, out List<StructNode> nodes, bool triangulate, List<Vector3d> orientations, List<double> rotAngles, IStructNode orientNode, out Mesh reshapedFaces)
        {
            string prefix = "";
            Licensing.LicenseValidator.VALIDATE status = Licensing.LicenseValidator.Current.Validate(ref prefix);
            if (status != Licensing.LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(prefix + " Failed: " + LicenseSettings.licenseOptionsString);
            }
            reshapedFaces = new Mesh();
            nodes = new List<StructNode>();
            // The method returns null here, yet nodes and reshapedFaces are already set to empty
            // instances.
            if (propIDs == null || propIDs.Count == 0)
                return null;
            List<double> rots = new List<double>();
            if (rotAngles != null)
                rots = rotAngles;
            List<Vector3d> ors = new List<Vector3d>();
            if (orientations != null)
                ors = orientations;
            // nextID is passed by ref to every GetOrCreateJoint call in the vertex loop.
            int nextID = Math.Max(1, atts.mLowNodeID);
            int nPts = mesh.Vertices.Count;
            int prop = propIDs[0];
            int[] ptIDs = new int[nPts];
            SAPArea prevFE = null;
            List<SAPArea> fes = new List<SAPArea>(mesh.Faces.Count);
            bool found = false;
            double scale = SolviFen.SolviFen.mScaleFromCAD;
            // The tolerance is converted to model units. For example, mCoincTol 0.5 with a scale
            // of 0.001 gives 0.0005.
            double tol = (atts.mCoincTol) * scale;
            for (int i = 0; i < nPts; i++)
            {
                Point3f ptThree = mesh.Vertices[i];
                // found is true when an existing joint within tol is reused, and such joints are
                // tagged "Found:" followed by their ID.
                SAPNode nd = activeGroup.mData.GetOrCreateJoint(new Point3d(ptThree.X * scale, ptThree.Y * scale, ptThree.Z * scale), ref nextID, tol, out found);
                if (found)
                    nd.mTag = "Found:" + nd.mID.ToString();
                nd.mIndex++;
                nodes.Add(nd);
                // ptIDs maps each mesh vertex index to its joint ID, and the face loop reads it.
                ptIDs[i] = nd.ID;
            }
            nPts = mesh.Faces.Count;
            Vector3d ori = Vector3d.Unset;
            int iFE = 0;
            for (iFE = 0; iFE < nPts; iFE++)
            {
                // Face i takes propIDs[i] when it exists and otherwise keeps the last assigned
                // value. With propIDs {3, 7} and four faces, the properties are 3, 7, 7, 7.
                if (iFE < propIDs.Count)
                    prop = propIDs[iFE];
                // Each face takes its own rotation angle and orientation when one is supplied, and
                // 0 or Unset otherwise.
                atts.mAngle = iFE < rots.Count ? rots[iFE] : 0;
                if (iFE < ors.Count)
                    ori = ors[iFE];
                else
                    ori = Vector3d.Unset;
                MeshFace f = mesh.Faces.GetFace(iFE);
                int iPt0 = f.A;
                int iPt1 = f.B;
                int iPt2 = f.C;
                // For a triangular face, D equals C, so the third joint is passed twice.
                int iPt3 = f.D;
                // prevFE is reset for each face so that only a second element produced by this
                // face is picked up.
                prevFE = null;
                fes.Add(allocateFE(prop, ptIDs[iPt0], ptIDs[iPt1], ptIDs[iPt2], ptIDs[iPt3], Point3d.Unset, Point3d.Unset, Point3d.Unset, Point3d.Unset, orientNode, ori, 0, ref prevFE, atts, triangulate));
                if (prevFE != null)
                {
                    fes.Add(prevFE);
                    Point3f pt0 = mesh.Vertices[iPt0];
                    Point3f pt1 = mesh.Vertices[iPt1];
                    Point3f pt2 = mesh.Vertices[iPt2];
                    Point3f pt3 = mesh.Vertices[iPt3];
                    // The face is shrunk to 90% about the average of its four vertex entries, in
                    // the mesh's own CAD coordinates. For a square with corners (0,0), (2,0),
                    // (2,2) and (0,2), the centre is (1,1) and (2,0) moves to (1.9,0.1).
                    Transform xform = Transform.Scale(new Point3f((pt0.X + pt1.X + pt2.X + pt3.X) / 4, (pt0.Y + pt1.Y + pt2.Y + pt3.Y) / 4,
                                                            (pt0.Z + pt1.Z + pt2.Z + pt3.Z) / 4), 0.9);
                    Point3d ptProj0 = new Point3d(pt0.X, pt0.Y, pt0.Z);
                    Point3d ptProj1 = new Point3d(pt1.X, pt1.Y, pt1.Z);
                    Point3d ptProj2 = new Point3d(pt2.X, pt2.Y, pt2.Z);
                    Point3d ptProj3 = new Point3d(pt3.X, pt3.Y, pt3.Z);
                    ptProj0.Transform(xform);
                    ptProj1.Transform(xform);
                    ptProj2.Transform(xform);
                    ptProj3.Transform(xform);
                    System.Drawing.Color col = System.Drawing.Color.Red;
                    int loVert = reshapedFaces.Vertices.Count;
                    reshapedFaces.Vertices.Add(ptProj0);
                    reshapedFaces.Vertices.Add(ptProj1);
                    reshapedFaces.Vertices.Add(ptProj2);
                    reshapedFaces.Vertices.Add(ptProj3);
                    reshapedFaces.VertexColors.Add(col);
                    reshapedFaces.VertexColors.Add(col);
                    reshapedFaces.VertexColors.Add(col);
                    reshapedFaces.VertexColors.Add(col);

                    reshapedFaces.Faces.AddFace(loVert, loVert + 1, loVert + 2, loVert + 3);
                }
            }
            // The mesh is returned as null when no face produced a second element.
            if (reshapedFaces.Vertices.Count == 0)
                reshapedFaces = null;
            return fes;
        }
        #endregion
    }
}
