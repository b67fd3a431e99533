/*
 * Turns Rhino selections into entries of a structural analysis model. Curves and points become
 * joints and frame elements, picked points get node numbers, two picked point rows become a strip
 * of quadrilateral areas, and a mesh becomes area records. Each command prompts through
 * RhinoCommon getters, and most convert picked geometry with the transforms held on
 * SolviFen.SolviFen. Existing joints are looked up by location or by stored user string before new
 * ones are created. Every command collects a text record of what it made and copies it to the
 * clipboard before printing a status message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Licensing;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino;
using Grasshopper.Kernel.Types;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceModel;
using Grasshopper.Kernel.Types.Transforms;

using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;

namespace ZenviNia.welreLix
{
    /// <summary>
    /// Holds the target model and the ID counters shared by the add commands; mModel must refer to
    /// a loaded model before AddFrames, AddGridAreas or MeshToAreas run.
    /// </summary>
    internal class ModelAddTools
    {
        internal StructureAnalysisModel mModel;
        internal string mScaleText;
        /// <summary>
        /// Next-ID counters; AddFrames advances mNextNode and mNextElement each time it creates a
        /// joint or a frame, so IDs stay unique within one run.
        /// </summary>
        internal int mNextNode = 1, mStartNode = 1, mNextIndexP = 1, mNextIndexS = 1, mNextElement = 1, mCount = 1;
        /// <summary>
        /// mDegreesToRadians turns degrees into radians by multiplication, e.g. 90 * PI/180 = PI/2;
        /// SetScale overwrites mScale and mSecondaryScale.
        /// </summary>
        internal double mScale = 0.001, mSecondaryScale = 0.001, mDegreesToRadians = Math.PI / 180;
        /// <summary>
        /// Seeds every counter with the lowest free ID at or above 1: joints for mNextNode and
        /// mStartNode, areas for mNextIndexP, members for mNextIndexS and frames for mNextElement.
        /// </summary>
        internal ModelAddTools(StructureAnalysisModel mod) { mModel = mod; mNextNode = mModel.mData.mJoints.findLowestAvailableID(1); mStartNode = mModel.mData.mJoints.findLowestAvailableID(1); mNextIndexP = mModel.mData.mAreas.findLowestAvailableID(1); mNextIndexS = mModel.mData.mMembers.findLowestAvailableID(1); mNextElement = mModel.mData.mFrames.findLowestAvailableID(1); }
        /// <summary>
        /// Splits each selected curve into frames at every point where it meets another selected
        /// curve, a connecting curve or a selected point. A joint is reused or created at each
        /// split point, and consecutive joints are linked by frames. Returns a
        /// Rhino.Commands.Result cast to int, with 0 on success.
        /// </summary>
        internal int AddFrames(RhinoDoc doc)
        {
            string units = "";
            // The analysis licence is checked first, so nothing is prompted or changed without it.
            if (LicenseValidator.Current.ValidateAnalysis(ref units) != LicenseValidator.VALIDATE.VALID)
                return (int)Rhino.Commands.Result.Failure;
            double cad2Mod = SolviFen.SolviFen.mScaleToCAD, mod2Rhino = SolviFen.SolviFen.mScaleFromCAD;
            Transform mod2Model = SolviFen.SolviFen.mXformToCAD, model2Rhino = SolviFen.SolviFen.mXformFromCAD;
            // Tolerances are stored in Rhino units in the document options and converted here to
            // model units for display in the command options; they are converted back when saved.
            double nodeTol = StructureModel.mDocOptions.dNodeTol * cad2Mod, lenTol = StructureModel.mDocOptions.dLenTol * cad2Mod;
            int defaultProp = StructureModel.mDocOptions.defaultProperty, defaultGroup = StructureModel.mDocOptions.defaultGroup;
            mNextElement = mModel.mData.mFrames.findLowestAvailableID(1); mNextNode = mModel.mData.mJoints.findLowestAvailableID(1);
            OptionInteger optDefaultProp = new OptionInteger(mNextElement), optNode = new OptionInteger(mNextNode);
            OptionInteger optProp = new OptionInteger(defaultProp), optGroup = new OptionInteger(defaultGroup);
            OptionDouble tol = new OptionDouble(lenTol), optNodeTol = new OptionDouble(nodeTol);
            GetObject beamsGO = new GetObject();
            beamsGO.SubObjectSelect = false;
            beamsGO.GeometryFilter = ObjectType.Point | ObjectType.Curve;
            beamsGO.SetCommandPrompt("Select lines to draw frames");
            beamsGO.AddOptionDouble("projectTolerance", ref optNodeTol, "Projection tolerance for points onto existing frames");
            beamsGO.AddOptionInteger("Property", ref optProp, "Default Property used if curve has no SAPFrame data");
            beamsGO.AddOptionInteger("DefaultPropertyMod", ref optDefaultProp, "Area property used when importing mesh");
            beamsGO.AddOptionInteger("NodeNumber", ref optNode, "Next node number to be assigned");
            beamsGO.AddOptionDouble("GridTolerance", ref tol, "Projection tolerance for printing grid only");
            OptionToggle gridOnly = new OptionToggle(StructureModel.mDocOptions.bConnCurves, "false", "true");
            beamsGO.AddOptionToggle("PrintGridOnly", ref gridOnly);
            // Picking an option returns GetResult.Option, so the loop re-prompts until the user
            // picks objects or cancels; the option values are read afterwards.
            GetResult beamRes = beamsGO.GetMultiple(0, 0);
            while (beamRes == GetResult.Option)
                beamRes = beamsGO.GetMultiple(0, 0);
            // Option values are written back to the document options before the cancel check, so
            // edits made before cancelling still persist.
            StructureModel.mDocOptions.dNodeTol = optNodeTol.CurrentValue * mod2Rhino;
            StructureModel.mDocOptions.defaultProperty = optProp.CurrentValue;
            StructureModel.mDocOptions.defaultGroup = optGroup.CurrentValue;
            StructureModel.mDocOptions.dLenTol = tol.CurrentValue * mod2Rhino;
            StructureModel.mDocOptions.bConnCurves = gridOnly.CurrentValue;
            if (beamsGO.CommandResult() != Rhino.Commands.Result.Success)
                return (int)beamsGO.CommandResult();
            List<Curve> limit = new List<Curve>(); int nLimit = 0;
            // With the toggle on, a second pick collects curves that only split the selected
            // curves; no frames are created along them.
            if (StructureModel.mDocOptions.bConnCurves)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select Curve Lines to connect - Any other curves will be printed on sheet but not connected to any frames");
                go.GeometryFilter = ObjectType.Curve;
                go.DisablePreSelect();
                go.GetMultiple(0, 0);
                for (int i = 0; i < go.ObjectCount; i++)
                {
                    Curve crvP = go.Object(i).Curve();
                    crvP.Transform(model2Rhino);
                    limit.Add(crvP);
                }
                nLimit = limit.Count;
            }
            // Returns nodeTol to Rhino units, matching the transformed curve and point coordinates
            // it is compared with below.
            nodeTol *= mod2Rhino;
            double roundTol = doc.ModelAbsoluteTolerance;
            string str = mModel.getProgramPathSetting();
            StructureModel.mLayers.SetupLayers(doc, mModel, true, true);
            int layGrid = StructureModel.mLayers.nodeLayer.LayerIndex, layNodes = StructureModel.mLayers.centreLineLayer.LayerIndex;
            List<Curve> crv = new List<Curve>();
            List<ObjRef> orCrv = new List<ObjRef>();
            List<Point3d> pts = new List<Point3d>();
            List<ObjRef> orPts = new List<ObjRef>();
            int nObj = beamsGO.ObjectCount;
            // Sorts the selection into curves and points; curves are duplicated so transforming
            // them leaves the document objects untouched, and each point immediately gets a joint
            // unless one already exists at its location.
            for (int i = 0; i < nObj; i++)
            {
                RhinoObject o = doc.Objects.Find(beamsGO.Object(i).ObjectId);
                if (o is CurveObject co)
                {
                    Curve c = co.CurveGeometry.DuplicateCurve();
                    if (c != null)
                    {
                        c.Transform(model2Rhino);
                        crv.Add(c);
                        orCrv.Add(beamsGO.Object(i));
                    }
                }
                else if (o is PointObject po)
                {
                    var locPT = po.PointGeometry.Location;
                    locPT.Transform(model2Rhino);
                    pts.Add(locPT);
                    orPts.Add(beamsGO.Object(i));
                    SAPNode n = mModel.mData.FindJoint(locPT);
                    if (n == null)
                    {
                        n = new SAPNode(mNextNode++, locPT);
                        mModel.mData.AddJoint(n);
                        n.bimBake(doc);
                        str += n.ToString() + ",";
                    }
                }
            }
            // Each curve is processed on its own; the other curves are only used to find
            // parameters where it must be split.
            int nCrv = crv.Count, nPts = pts.Count;
            for (int i = 0; i < nCrv; i++)
            {
                Curve c = crv[i];
                List<double> dbl = new List<double>();
                Point3d pt = c.PointAtStart;
                double t = 0;
                // Ensures a joint exists at the curve start; the same lookup is repeated below,
                // where it returns this joint.
                SAPNode lastNode = mModel.mData.FindJoint(pt);
                if (lastNode == null)
                {
                    lastNode = new SAPNode(mNextNode++, pt);
                    mModel.mData.AddJoint(lastNode);
                    lastNode.bimBake(doc);
                    str += lastNode.ToString() + ",";
                }
                for (int j = 0; j < nCrv; j++)
                {
                    if (j != i)
                    {
                        Curve cj = crv[j];
                        // For a crossing, ParameterA is the parameter on c; for an overlap both
                        // ends of the shared span on c are kept, so frames break at each end of
                        // the overlap.
                        CurveIntersections cis = Intersection.CurveCurve(c, cj, roundTol, roundTol);
                        int nEvent = cis.Count;
                        for (int k = 0; k < nEvent; k++)
                        {
                            var ev = cis[k];
                            if (ev.IsPoint)
                                dbl.Add(ev.ParameterA);
                            else
                            {
                                dbl.Add(ev.OverlapA.Min);
                                dbl.Add(ev.OverlapA.Max);
                            }
                        }
                    }
                }
                for (int j = 0; j < nLimit; j++)
                {
                    Curve cj = limit[j];
                    var cis = Intersection.CurveCurve(c, cj, roundTol, roundTol);
                    int nEvent = cis.Count;
                    for (int k = 0; k < nEvent; k++)
                    {
                        var ev = cis[k];
                        if (ev.IsPoint)
                            dbl.Add(ev.ParameterA);
                        else
                        {
                            dbl.Add(ev.OverlapA.Min);
                            dbl.Add(ev.OverlapA.Max);
                        }
                    }
                }
                // Only selected points lying within nodeTol of the curve add a split parameter, at
                // the closest position on the curve.
                for (int j = 0; j < nPts; j++)
                    if (c.ClosestPoint(pts[j], out t, nodeTol))
                        dbl.Add(t);
                // Sorting gives split positions in order along the curve, so each new frame starts
                // where the previous one ended.
                dbl.Sort();
                int k1 = 0;
                pt = c.PointAtStart;
                // A split at the very start would coincide with the start joint, so it is skipped.
                // Example: domain [0,10] with splits {0,4,4,10} walks 4, 4, 10 from the start
                // joint.
                if (dbl.Count > 0 && dbl[0] == c.Domain.Min)
                    k1 = 1;
                lastNode = mModel.mData.FindJoint(pt);
                if (lastNode == null)
                {
                    lastNode = new SAPNode(mNextNode++, pt);
                    mModel.mData.AddJoint(lastNode);
                    lastNode.bimBake(doc);
                    str += lastNode.ToString() + ",";
                }
                int prop = defaultProp, group = defaultGroup, ang = 0;
                double rangle = 0;
                // Frame data stored on the source curve overrides the default property, group,
                // rotation and orient node; when it is absent or does not parse, the defaults
                // apply to every piece.
                string s = orCrv[i].Object().Attributes.GetUserString(UserStringKeys.mKey);
                if (!string.IsNullOrEmpty(s))
                {
                    SAPFrame od = SAPFrame.Parse(s, mModel);
                    if (od != null)
                    {
                        prop = od.propID;
                        group = od.mGroupID;
                        rangle = od.RotationAngleInternal;
                        ang = od.mOrientNode;
                    }
                }
                // Continuing the example: the start-to-4 frame is created, the repeated 4 finds
                // the same joint and is skipped by the ID check, and 4-to-10 becomes the second
                // frame.
                while (k1 < dbl.Count)
                {
                    pt = c.PointAt(dbl[k1]);
                    SAPNode newNode = mModel.mData.FindJoint(pt);
                    if (newNode == null)
                    {
                        newNode = new SAPNode(mNextNode++, pt);
                        mModel.mData.AddJoint(newNode);
                        newNode.bimBake(doc);
                        str += newNode.ToString() + ",";
                    }
                    // Splits that map to the same joint, such as duplicate parameters or two
                    // parameters within joint lookup range, would give a zero-length frame, so
                    // none is made.
                    if (newNode.mID != lastNode.mID)
                    {
                        SAPFrame od = new SAPFrame(mNextElement++, prop, lastNode.mID, newNode.mID)
                        {
                            OrientNode = ang,
                            RotationAngle = rangle
                        };
                        od.mGroupID = group;
                        od.OrientNode = ang;
                        od.RotationAngle = rangle;
                        mModel.mData.AddFrame(od);
                        od.drawAnalytical(doc, layNodes);
                        str += od.ToString() + ",";
                    }
                    lastNode = newNode;
                    ++k1;
                }
                // Adds a last frame to the curve end only when the last split point is farther
                // than nodeTol from it. With no splits pt is still the start point, so a plain
                // open curve becomes one frame; a closed curve with no splits gets none.
                Point3d cE = c.PointAtEnd;
                if (cE.DistanceTo(pt) > nodeTol)
                {
                    pt = cE;
                    SAPNode newNode = mModel.mData.FindJoint(pt);
                    if (newNode == null)
                    {
                        newNode = new SAPNode(mNextNode++, pt);
                        mModel.mData.AddJoint(newNode);
                        newNode.bimBake(doc);
                        str += newNode.ToString() + ",";
                    }
                    if (lastNode.mID != newNode.mID)
                    {
                        SAPFrame od = new SAPFrame(mNextElement++, prop, lastNode.mID, newNode.mID)
                        {
                            mGroupID = group,
                            OrientNode = ang,
                            RotationAngle = rangle
                        };
                        mModel.mData.AddFrame(od);
                        od.drawAnalytical(doc, layNodes);
                        // Only this closing frame gets CreateElem in addition to drawAnalytical.
                        od.CreateElem(doc);
                        str += od.ToString() + ",";
                    }
                }
            }
            // The collected joint and frame records, comma separated, are left on the clipboard.
            Clipboard.SetText(str);
            valleBex.printMessage("Frame Objects added");
            doc.Views.Redraw();
            return 0;
        }
        /// <summary>
        /// Example: if mScaleToCAD is 1000, mScale and mSecondaryScale both become 1.
        /// </summary>
        void SetScale()
        {
            mScaleText = "0.001";
            mScale = SolviFen.SolviFen.mScaleToCAD * 0.001;
            mSecondaryScale = mScale;
        }
        /// <summary>
        /// Gives each picked point a node identity and writes it back to the point as a user string
        /// and an object name. Numbering is checked against a new StructureAnalysisModel built
        /// here, not against mModel.
        /// </summary>
        internal int NumberNodes(RhinoDoc doc)
        {
            Transform model2Rhino = SolviFen.SolviFen.mXformFromCAD;
            GetObject go = new GetObject();
            // Repeats the pick only while the command result stays Nothing; any non-object result
            // ends the loop and is then returned if it is not Success.
            do
            {
                go.GeometryFilter = ObjectType.Point;
                go.SetCommandPrompt("Select points on Model");
                if (go.GetMultiple(0, 0) != GetResult.Object)
                    break;
            }
            while (go.CommandResult() == Rhino.Commands.Result.Nothing);
            if (go.CommandResult() != Rhino.Commands.Result.Success)
                return (int)go.CommandResult();
            StructureAnalysisModel mod = new StructureAnalysisModel();
            GetInteger gi = new GetInteger();
            gi.SetCommandPrompt("Next number for unnumbered points");
            // The default offered is one past the last joint of the new local model.
            gi.SetDefaultInteger(mod.mData.mJoints.Last + 1);
            gi.Get();
            string str = "";
            int n = gi.Number();
            int nObj = go.ObjectCount;
            for (int i = 0; i < nObj; i++)
            {
                // A selection that is not a point object aborts with Failure; points handled
                // earlier in the loop keep their updated attributes.
                PointObject po = doc.Objects.Find(go.Object(i).ObjectId) as PointObject;
                if (po == null)
                    return (int)Rhino.Commands.Result.Failure;
                Point3d fromP = po.PointGeometry.Location;
                fromP.Transform(model2Rhino);
                Rhino.DocObjects.ObjectAttributes att = po.Attributes;
                SAPNode nd = null;
                string s = att.GetUserString(UserStringKeys.mKey);
                if (!string.IsNullOrEmpty(s))
                {
                    // Only the first line of the stored user string is parsed as the node record.
                    s = s.Split("\n".ToCharArray())[0];
                    nd = SAPNode.Parse(mod, s);
                }
                if (nd == null)
                {
                    s = att.GetUserString(UserStringKeys.mKey);
                    if (!string.IsNullOrEmpty(s))
                    {
                        s = s.Split("\n".ToCharArray())[0];
                        nd = SAPNode.Parse(mod, s);
                    }
                }
                // Falls back to the object name. A name of the form prefix-hyphen-number, matched
                // case-insensitively, gives that number as the ID; text that does not parse gives
                // ID 0. The node takes the point's transformed location.
                if (nd == null && att.Name.StartsWith(StructureAnalysisModel.mNamePrefix + "-", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    int j = 0;
                    int.TryParse(att.Name.Substring((StructureAnalysisModel.mNamePrefix + "-").Length), out j);
                    nd = new SAPNode(j, fromP);
                }
                // Unidentified points take the next number not already in the local model,
                // starting from the entered value and skipping taken IDs.
                if (nd == null)
                {
                    while (mod.mData.mJoints[n] != null)
                        ++n;
                    nd = new SAPNode(n++, fromP);
                }
                // The node is tied to the Rhino object id and serialised back, so a later run
                // finds it through the user string before trying the name.
                nd.Guid = po.Id;
                s = nd.ToString();
                att.SetUserString(UserStringKeys.mKey, s);
                att.Name = StructureAnalysisModel.mNamePrefix + "-" + nd.mID.ToString();
                str += s + "\n";
                mod.mData.AddJoint(nd);
                doc.Objects.ModifyAttributes(po.Id, att, true);
            }
            valleBex.printMessage("Nodes updated");
            Clipboard.SetText(str);
            doc.Views.Redraw();
            return 0;
        }
        /// <summary>
        /// Builds an area from the given ID, property and nodes n1, n2 and n3, and registers it
        /// with the model.
        /// </summary>
        SAPArea AddArea(int i, int m, int propIndex, int n1, int n2, int n3, int n4)
        {
            SAPArea a = new SAPArea(i, m, new int[] { n1, n2, n3 });
            mModel.mData.AddArea(a);
            return a;
        }
        /// <summary>
        /// Builds a strip of quadrilateral areas between two rows of picked points. Row positions
        /// are matched pairwise, so both rows must order to the same count. With n points per row,
        /// n-1 areas are created.
        /// </summary>
        internal Result AddGridAreas()
        {
            GetObject select = new GetObject();
            select.GeometryFilter = ObjectType.Point;
            select.SetCommandPrompt("Select points to define grid. First pair of points is direction 1, second pair is direction 2");
            select.GetMultiple(1, 0);
            if (select.CommandResult() != Result.Success)
                return select.CommandResult();
            List<PointObject> P1 = new List<PointObject>(select.ObjectCount);
            for (int i = 0; i < select.ObjectCount; i++)
                if (select.Object(i).Object() is PointObject po)
                    P1.Add(po);
            PickedPointRow c1 = new PickedPointRow(P1);
            // The variable node holds the property number given to new areas; newI starts one past
            // the last frame ID and numbers the areas.
            int node = 1, group = 1, newI = mModel.mData.mFrames.Last + 1;
            GetObject nodeGet = new GetObject();
            nodeGet.GeometryFilter = ObjectType.Point;
            nodeGet.SetCommandPrompt("Select points to continue grid. Third point is used to define orientation of D2");
            nodeGet.DisablePreSelect();
            OptionInteger optPropI = new OptionInteger(newI), optPropM = new OptionInteger(node), optSetM = new OptionInteger(group);
            int opPropI = nodeGet.AddOptionInteger("NextPropNum", ref optPropI, "Next New Property Number");
            int opPropM = nodeGet.AddOptionInteger("PropertyNumber", ref optPropM, "Select a different existing propert to the model");
            int opSetM = nodeGet.AddOptionInteger("GroupNumber", ref optSetM, "Select a different group number");
            // Option changes are applied to the matching local values as they are picked; later
            // rounds allow pre-selected objects and zero objects.
            GetResult sel = nodeGet.GetMultiple(1, 0);
            while (sel == GetResult.Option)
            {
                int i = nodeGet.Option().Index;
                if (i == opPropI)
                    newI = optPropI.CurrentValue;
                if (i == opPropM)
                    node = optPropM.CurrentValue;
                if (i == opSetM)
                    group = optSetM.CurrentValue;
                nodeGet.EnablePreSelect(true, true);
                sel = nodeGet.GetMultiple(0, 0);
            }
            if (nodeGet.CommandResult() != Result.Success)
                return nodeGet.CommandResult();
            List<PointObject> P2 = new List<PointObject>(nodeGet.ObjectCount);
            for (int i = 0; i < nodeGet.ObjectCount; i++)
                if (nodeGet.Object(i).Object() is PointObject po)
                    P2.Add(po);
            PickedPointRow c2 = new PickedPointRow(P2);
            // Each row is put in order along its length, using the node tolerance.
            List<Point3d> pts1 = c1.OrderedPoints(StructureModel.mDocOptions.dNodeTol), pts2 = c2.OrderedPoints(StructureModel.mDocOptions.dNodeTol);
            if (pts1.Count != pts2.Count)
            {
                valleBex.printMessage("Points in Both Directions does not match in Number; Planar Grid could not be created");
                return Result.Failure;
            }
            // If the first point of row 1 is nearer the end of row 2 than its start, row 2 is
            // reversed so both rows run the same way. Without this the quads would cross over
            // themselves.
            double nodeTol = pts1[0].DistanceTo(pts2[0]);
            if (pts1[0].DistanceTo(pts2[pts2.Count - 1]) < nodeTol)
                pts2.Reverse();
            int next = mModel.mData.mJoints.Last + 1;
            SAPNode lastPt = null;
            string s = "";
            List<SAPNode> pt1 = new List<SAPNode>(), pt2 = new List<SAPNode>();
            string ssModel = "";
            // Reuses a node stored on the nearest picked object in the row when one parses;
            // otherwise a joint is created from one past the last joint ID. These joints are added
            // to the model but are not baked into the document.
            for (int i = 0; i < pts1.Count; i++)
            {
                lastPt = null;
                ssModel = c1.ClosestObject(pts1[i]).Attributes.GetUserString(UserStringKeys.mKey);
                if (!String.IsNullOrEmpty(ssModel))
                    lastPt = SAPNode.Parse(mModel, ssModel);
                if (lastPt == null)
                {
                    lastPt = new SAPNode(next++, pts1[i]);
                    mModel.mData.AddJoint(lastPt);
                    s += lastPt.ToString() + "\n";
                }
                pt1.Add(lastPt);
            }
            for (int i = 0; i < pts2.Count; i++)
            {
                lastPt = null;
                ssModel = c2.ClosestObject(pts2[i]).Attributes.GetUserString(UserStringKeys.mKey);
                if (!String.IsNullOrEmpty(ssModel))
                    lastPt = SAPNode.Parse(mModel, ssModel);
                if (lastPt == null)
                {
                    lastPt = new SAPNode(next++, pts2[i]);
                    mModel.mData.AddJoint(lastPt);
                    s += lastPt.ToString() + "\n";
                }
                pt2.Add(lastPt);
            }
            // Node order i, i+1 on row 1 then i+1, i on row 2 goes round the quad's edge instead
            // of across its diagonal.
            for (int i = 0; i < pt1.Count - 1; i++)
            {
                var area = new SAPArea(newI++, node, new int[] { pt1[i].mID, pt1[i + 1].mID, pt2[i + 1].mID, pt2[i].mID });
                area.mGroupID = group;
                mModel.mData.AddArea(area);
                s += area.ToString() + "\n";
            }
            Clipboard.SetText(s);
            valleBex.printMessage("New areas added to model");
            // The literal 0 converts to Result.Success.
            return 0;
        }
        /// <summary>
        /// Converts the first selected mesh into area records, one per triangle or planar quad, and
        /// splits non-planar quads into two triangles. Joints and areas are written only to the
        /// clipboard text; none are added to mModel here.
        /// </summary>
        internal int MeshToAreas(RhinoDoc doc)
        {
            double scaleX = SolviFen.SolviFen.mScaleToCAD, mod2Rhino = SolviFen.SolviFen.mScaleFromCAD;
            Transform mod2Model = SolviFen.SolviFen.mXformToCAD, model2Rhino = SolviFen.SolviFen.mXformFromCAD;
            double nodeTol = StructureModel.mDocOptions.dNodeTol * scaleX;
            int defaultProp = StructureModel.mDocOptions.defaultProperty, defaultGroup = StructureModel.mDocOptions.defaultGroup;
            OptionInteger optProp = new OptionInteger(defaultProp), optGroup = new OptionInteger(defaultGroup);
            OptionDouble optNodeTol = new OptionDouble(nodeTol);
            GetObject sel = new GetObject();
            sel.EnablePreSelect(true, true);
            sel.GeometryFilter = ObjectType.Mesh;
            sel.SetCommandPrompt("Select mesh to convert to areas");
            sel.AddOptionDouble("projectTolerance", ref optNodeTol, "Projection tolerance for points onto existing grid");
            sel.AddOptionInteger("Property", ref optProp, "Property Assigned to Area");
            sel.AddOptionInteger("Group", ref optGroup, "Group Assigned to Area");
            GetResult rs = sel.Get();
            while (rs == GetResult.Option)
                rs = sel.Get();
            if (sel.CommandResult() != Result.Success)
                return (int)sel.CommandResult();
            nodeTol = optNodeTol.CurrentValue;
            StructureModel.mDocOptions.dNodeTol = nodeTol * mod2Rhino;
            defaultProp = optProp.CurrentValue;
            StructureModel.mDocOptions.defaultProperty = defaultProp;
            defaultGroup = optGroup.CurrentValue;
            StructureModel.mDocOptions.defaultGroup = defaultGroup;
            // The number format in valleBex.ni is switched to niCOMMA unless the dot option is
            // set, and restored before returning so later output uses the previous format.
            var savedFormat = valleBex.ni;
            if (!OptionsHost.Current.Options.bDOT)
                valleBex.ni = valleBex.niCOMMA;
            nodeTol *= mod2Rhino;
            // The mesh is taken from the first selected object and moved into model coordinates
            // before its vertices are read.
            Mesh m = sel.Object(0).Object().Geometry as Mesh;
            m.Transform(SolviFen.SolviFen.mXformFromCAD);
            int nPt = m.Vertices.Count;
            int next = mModel.mData.mJoints.findLowestAvailableID(1);
            string str = "";
            // Maps each mesh vertex index to a joint ID, either an existing joint at that position
            // or a new one. New nodes are not added to the model, so the next ID skips forward
            // through findLowestAvailableID.
            List<int> node = new List<int>(nPt);
            for (int i = 0; i < nPt; i++)
            {
                Point3f p3 = m.Vertices[i];
                Point3d pt = new Point3d(p3.X, p3.Y, p3.Z);
                SAPNode d = mModel.mData.FindJoint(pt);
                if (d == null)
                {
                    d = new SAPNode(next, pt);
                    next = mModel.mData.mJoints.findLowestAvailableID(next + 1);
                }
                str += d.ToString() + "\n";
                node.Add(d.mID);
            }
            // Area IDs are drawn from the frames collection's free IDs, starting at 1.
            next = mModel.mData.mFrames.findLowestAvailableID(1);
            for (int i = 0; i < m.Faces.Count; i++)
            {
                MeshFace mf = m.Faces.GetFace(i);
                if (mf.IsQuad)
                {
                    var nd = new int[4] { node[mf.A], node[mf.B], node[mf.C], node[mf.D] };
                    Point3d p0 = new Point3d(m.Vertices[mf.A]), p1 = new Point3d(m.Vertices[mf.B]), p2 = new Point3d(m.Vertices[mf.C]), p3 = new Point3d(m.Vertices[mf.D]);
                    // n becomes the longest quad edge, used to scale the planarity test to the
                    // face size.
                    double n = p0.DistanceTo(p1), d;
                    if ((d = p1.DistanceTo(p2)) > n)
                        n = d;
                    if ((d = p2.DistanceTo(p3)) > n)
                        n = d;
                    if ((d = p3.DistanceTo(p0)) > n)
                        n = d;
                    // The plane through the first three corners is the reference; the fourth
                    // corner's distance from it measures warping.
                    Plane p = new Plane(p0, p1, p2);
                    var zi = p.ZAxis;
                    Point3d p4 = p.ClosestPoint(p3);
                    // Warp above 1% of the longest edge counts as non-planar. Example: a unit
                    // square with D lifted 0.02 gives about 0.02 and is split.
                    if (p3.DistanceTo(p4) / n > 0.01)
                    {
                        SAPArea sa;
                        // Splitting along the shorter diagonal: if B-D is shorter than A-C the
                        // triangles are ABD and BCD, otherwise ABC and CDA.
                        if (p1.DistanceTo(p3) < p0.DistanceTo(p2))
                        {
                            sa = new SAPArea(next, defaultProp, new int[] { nd[0], nd[1], nd[3] });
                            str += sa.ToString() + "\n";
                            next = mModel.mData.mFrames.findLowestAvailableID(next + 1);
                            sa = new SAPArea(next, defaultProp, new int[] { nd[1], nd[2], nd[3] });
                            str += sa.ToString() + "\n";
                            next = mModel.mData.mFrames.findLowestAvailableID(next + 1);
                        }
                        else
                        {
                            sa = new SAPArea(next, defaultProp, new int[] { nd[0], nd[1], nd[2] });
                            str += sa.ToString() + "\n";
                            next = mModel.mData.mFrames.findLowestAvailableID(next + 1);
                            sa = new SAPArea(next, defaultProp, new int[] { nd[2], nd[3], nd[0] });
                            str += sa.ToString() + "\n";
                            next = mModel.mData.mFrames.findLowestAvailableID(next + 1);
                        }
                    }
                    else
                    {
                        // Planar quads keep all four nodes in mesh face order.
                        SAPArea sa = new SAPArea(next, defaultProp, nd);
                        sa.mGroupID = defaultGroup;
                        next = mModel.mData.mFrames.findLowestAvailableID(next + 1);
                        str += sa.ToString() + "\n";
                    }
                }
                else
                {
                    // Triangular faces use only corners A, B and C.
                    SAPArea sa = new SAPArea(next, defaultProp, new int[] { node[mf.A], node[mf.B], node[mf.C] });
                    sa.mGroupID = defaultGroup;
                    next = mModel.mData.mFrames.findLowestAvailableID(next + 1);
                    str += sa.ToString() + "\n";
                }
            }
            // The text holds each vertex joint record followed by each area record, separated by
            // newlines.
            Clipboard.SetText(str);
            valleBex.printMessage("Mesh converted to area");
            doc.Views.Redraw();
            valleBex.ni = savedFormat;
            return 0;
        }
    }
}
