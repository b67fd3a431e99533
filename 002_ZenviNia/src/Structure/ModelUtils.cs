/*
 * Static helpers that move a structure analysis model between its SAP data tables and the Rhino
 * document. The mData tables are indexed up to Last, with null in unused slots. Document objects
 * are tied to model items through the user string stored under UserStringKeys.mKey.
 * ModelFromDocument and ExportNodes parse those strings back into nodes and frames, while
 * ModelToText and ExportNodes turn a model into text. GetActiveModel and GetNodeConnections derive
 * filtered or counted views of a model, DeleteModelObjects clears tagged objects from a layer
 * tree, and AddSectionSolid draws a member's section solid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ZenviNia.Structure.SAP;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.Input;
using Rhino.Input.Custom;
using System.IO;


namespace ZenviNia.Structure
{

    internal static class ModelUtils
    {

        /// <summary>
        /// Writes the model as text. A header comes first. Then come nodes, frames, frame
        /// assignments, a second frame block, areas and sections, each under its own heading. Last
        /// comes the closing part from getSetting. A block and its heading are left out when the block is
        /// empty.
        /// </summary>
        internal static string ModelToText(StructureAnalysisModel m)
        {
            int ni;

            // Non-null items are gathered first so that each block's heading is written only when
            // the block has at least one row.
            List<SAPNode> nodes = new List<SAPNode>();
            List<SAPFrame> cLine = new List<SAPFrame>();
            List<SAPArea> areas = new List<SAPArea>();

            string localAxes = "";
            string as_ = "";
            string sects = "";
            // Joints are scanned from index 0, frames and areas from index 1; the Last > 0 test
            // means a table whose Last is 0 adds nothing.
            if ((ni = m.mData.mJoints.Last) > 0)
            {
                for (int i = 0; i <= ni; i++)
                {
                    SAPNode nd = m.mData.mJoints[i];
                    if (nd != null)
                        nodes.Add(nd);
                }
            }
            if ((ni = m.mData.mFrames.Last) > 0)
            {
                for (int i = 1; i <= ni; i++)
                {
                    SAPFrame el = m.mData.mFrames[i];
                    if (el != null)
                        cLine.Add(el);
                }
            }
            if ((ni = m.mData.mSAPAreas.Last) > 0)
            {
                for (int i = 1; i <= ni; i++)
                {
                    SAPArea ar = m.mData.mSAPAreas[i];
                    if (ar != null)
                        areas.Add(ar);
                }
            }
            // Sections whose text is empty are dropped, so a model whose sections all print empty
            // writes no section heading.
            for (int i = 1; i <= (ni = m.mData.mSections.Last); i++)
            {
                SAPSect es = m.mData.mSections[i];
                if (es == null)
                    continue;
                string ss = es.ToString();
                if (ss != "")
                    sects = sects + ss + StringResources.Get(177004);
            }
            string cs = "";
            cs += m.getProgramPathSetting() + StringResources.Get(177004);
            if (nodes.Count > 0)
            {
                cs = (cs + StringResources.Get(177004)) + SAPNode.sAt + StringResources.Get(177004);
                for (int i = 0; i < nodes.Count; i++)
                {
                    SAPNode nd = nodes[i];
                    cs = cs + nd.ToString() + StringResources.Get(177004);
                }
            }
            // One pass over the frames fills three texts. Connectivity rows go straight into cs,
            // while section assignments and local axes are collected and written later as blocks
            // of their own. A frame with a null or empty assignment adds no assignment row, but
            // every frame adds a local axes row.
            if (cLine.Count > 0)
            {
                cs = (cs + StringResources.Get(177004)) + SAPFrame.mNoModify + StringResources.Get(177004);
                for (int i = 0; i < cLine.Count; i++)
                {
                    SAPFrame el = cLine[i];
                    cs = cs + el.ConnectivityString() + StringResources.Get(177004);
                    string asg = el.SectionAssignString();
                    if (asg != null && asg != "")
                        as_ = as_ + asg + StringResources.Get(177004);
                    localAxes = localAxes + el.LocalAxesString() + StringResources.Get(177004);
                }
            }
            if (as_ != "")
                cs = (cs + StringResources.Get(177004)) + SAPFrame.mMiddle + StringResources.Get(177004) + as_;
            if (localAxes != "")
                cs = (cs + StringResources.Get(177004)) + SAPFrame.mCenter + StringResources.Get(177004) + localAxes;
            if (areas.Count > 0)
            {
                cs = (cs + StringResources.Get(177004)) + SAPArea.AreasHeading + StringResources.Get(177004);
                for (int i = 0; i < areas.Count; i++)
                    cs = cs + areas[i].ToString() + StringResources.Get(177004);
            }
            if (sects != "")
                cs = (((cs + StringResources.Get(177004)) + SAPSect.SectionsHeading + StringResources.Get(177004)) + sects);
            // The closing part from getSetting follows the last block directly, with no separator
            // added before it.
            cs += m.getSetting();
            return cs;
        }

        /// <summary>
        /// Deletes each object on layer la, and recursively on all its child layers, whose mKey
        /// user string is non-empty; untagged objects stay. Deletion is quiet through the true
        /// argument. The return value is always false.
        /// </summary>
        internal static bool DeleteModelObjects(StructureAnalysisModel elm, Layer la, RhinoDoc doc)
        {
            RhinoObject[] objs = doc.Objects.FindByLayer(la);
            foreach (RhinoObject o in objs)
            {
                bool empty = string.IsNullOrEmpty(o.Attributes.GetUserString(UserStringKeys.mKey));
                if (!empty)
                    doc.Objects.Delete(o.Id, true);
            }

            Layer[] cs = la.GetChildren();
            if (cs != null)
            {
                for (int i = 0; i < cs.Length; i++)
                    DeleteModelObjects(elm, cs[i], doc);
            }
            return false;
        }

        /// <summary>
        /// Returns an array of length Last + 1, indexed like mJoints. Each present node becomes a
        /// RingNode carrying its ID, model point and Guid; empty slots stay null. mLinkCount then
        /// counts the frame node references that point at each node, so node 4 listed by three
        /// frames ends with mLinkCount 3. A reference above Last or to an empty slot prints a
        /// message and is skipped.
        /// </summary>
        internal static RingNode[] GetNodeConnections(StructureAnalysisModel net)
        {
            int ni = net.mData.mJoints.Last;
            RingNode[] ps = new RingNode[ni + 1];
            SAPNode nd;

            SAPFrame el;

            for (int i = 0; i <= ni; i++)
            {
                nd = net.mData.mJoints[i];
                if (nd != null)
                {
                    Point3d loc = nd.ModelPoint;
                    ps[i] = new RingNode(nd.mID, loc);
                    ps[i].Guid = nd.Guid;
                }

            }
            int ne = net.mData.mFrames.Last;
            for (int i = 0; i <= ne; i++)
            {
                el = net.mData.mFrames[i];
                if (el == null)
                    continue;
                for (int j = 0; j <= el.mNodes.GetUpperBound(0); j++)
                {
                    int nodei = el.mNodes[j];
                    if (nodei > ni)
                    {
                        valleBex.printMessage(StringResources.Get(181125) + nodei.ToString() + StringResources.Get(181066) + el.mID.ToString() + StringResources.Get(181074));
                        continue;
                    }
                    RingNode pq = ps[nodei];
                    if (pq == null)
                    {
                        valleBex.printMessage(StringResources.Get(181125) + nodei.ToString() + StringResources.Get(181066) + el.mID.ToString() + StringResources.Get(181074));
                        continue;
                    }
                    pq.mLinkCount++;
                }
            }
            return ps;
        }

        /// <summary>
        /// Builds a new model from the items for which isVisible holds. Frames bring their end nodes
        /// along even when those nodes fail the test. For example, an active frame on nodes 3 and 7
        /// adds node 7 although node 7 itself is inactive.
        /// </summary>
        internal static StructureAnalysisModel GetActiveModel(StructureAnalysisModel elm)
        {
            StructureAnalysisModel netEmpty = new StructureAnalysisModel();
            int ni = elm.mData.mJoints.Last;
            // The new tables are sized like the source, so the mJoints[ni2] lookups below use the
            // source model's node indexes.
            netEmpty.mData.mJoints.resize(ni);
            for (int i = 0; i <= ni; i++)
            {
                SAPNode nd = elm.mData.mJoints[i];
                if (nd != null && nd.isVisible())
                    netEmpty.mData.AddJoint(nd);
            }
            ni = elm.mData.mFrames.Last;
            netEmpty.mData.mFrames.resize(ni);
            for (int i = 0; i <= ni; i++)
            {
                SAPFrame el = elm.mData.mFrames[i];
                if (el == null || !el.isVisible())
                    continue;
                netEmpty.mData.AddFrame(el);
                int ei = el.mNodes.GetUpperBound(0);

                for (int j = 0; j <= ei; j++)
                {
                    int ni2 = el.mNodes[j];
                    // This null check keeps a node that is shared by several frames, or already
                    // added as visible, from being added twice.
                    if (netEmpty.mData.mJoints[ni2] == null)
                        netEmpty.mData.AddJoint(elm.mData.mJoints[ni2]);
                }
            }
            return netEmpty;
        }

        /// <summary>
        /// Rebuilds a model from tagged Rhino objects, using elm as context when parsing their user
        /// strings. With isCSV the user picks curves, and only strings that parse as curve frames
        /// are kept; each such frame creates its missing end nodes from the curve's start and end
        /// points. Cancelling the pick returns null. Otherwise each object passing the enumeration
        /// settings and not hidden is read, and its string is tried both as a node and as a frame.
        /// </summary>
        internal static StructureAnalysisModel ModelFromDocument(StructureAnalysisModel elm, string gp, bool isCSV, RhinoDoc doc)
        {
            StructureAnalysisModel n = new StructureAnalysisModel(1E-04);
            string val = "";
            if (isCSV)
            {
                GetObject getObject = new GetObject();
                getObject.SetCommandPrompt(gp);
                getObject.GeometryFilter = ObjectType.Curve;
                getObject.Get();
                if (getObject.CommandResult() != Result.Success)
                    return null;
                for (int i = 0; i < getObject.ObjectCount; i++)
                {
                    RhinoObject rhinoObject = getObject.Object(i).Object();
                    val = rhinoObject.Attributes.GetUserString(UserStringKeys.mKey);
                    if (!string.IsNullOrEmpty(val))
                    {
                        SAPFrame el = SAPFrame.Parse(val, elm);
                        if (el != null && el.IsCurve())
                        {
                            el.Guid = rhinoObject.Id;
                            n.mData.AddFrame(el);
                            Curve crv = rhinoObject.Geometry as Curve;
                            // The first two entries of mNodes are taken as the start and end nodes. A
                            // node already added is kept, so the first curve sharing that node
                            // sets its location.
                            int n2 = el.mNodes[0];
                            if (n.mData.mJoints[n2] == null)
                            {
                                Point3d location = crv.PointAtStart;
                                SAPNode lh = new SAPNode(n2, location);
                                n.mData.AddJoint(lh);
                            }
                            n2 = el.mNodes[1];
                            if (n.mData.mJoints[n2] == null)
                            {
                                Point3d location = crv.PointAtEnd;
                                SAPNode lh2 = new SAPNode(n2, location);
                                n.mData.AddJoint(lh2);
                            }
                        }
                    }
                }
            }
            else
            {
                // Grips, lights and phantoms are left out of the enumeration itself; hidden
                // objects are filtered inside the loop.
                ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
                settings.IncludeGrips = false;
                settings.IncludeLights = false;
                settings.IncludePhantoms = false;
                foreach (RhinoObject rhinoObject in doc.Objects.GetObjectList(settings))
                {
                    if (!rhinoObject.IsHidden)
                    {
                        val = rhinoObject.Attributes.GetUserString(UserStringKeys.mKey);
                        if (!string.IsNullOrEmpty(val))
                        {
                            SAPNode nd = SAPNode.Parse(elm, val);
                            if (nd != null)
                            {
                                // A node whose object is not a Point keeps the location parsed
                                // from its string; a point's location is multiplied by
                                // mScaleFromCAD before it is stored.
                                Point p = rhinoObject.Geometry as Point;
                                if (p != null)
                                    nd.ModelPoint = p.Location * SolviFen.SolviFen.mScaleFromCAD;
                                n.mData.AddJoint(nd);
                            }
                            SAPFrame el = SAPFrame.Parse(val, elm);
                            if (el != null)
                            {
                                // Guid ties the parsed frame to the document object it came from.
                                el.Guid = rhinoObject.Id;
                                n.mData.AddFrame(el);
                            }
                        }
                    }
                }
            }
            return n;
        }

        /// <summary>
        /// Writes node rows as text. They go either to a file chosen by the user, or back into the
        /// file that TextParsing.ReadLinesFromUserFile reads, with the rows placed after a marker line. The text is also put
        /// on the clipboard. Returns 0, 1 when the file cannot be read, or the command result when
        /// cancelled.
        /// </summary>
        internal static int ExportNodes(StructureAnalysisModel myMod, RhinoDoc doc)
        {
            // The first toggle (cb) picks the destination: off writes back into a model file read
            // through TextParsing, and on saves to a new file. The second toggle (ca) picks the
            // source: on lets the user select point objects, and off uses all joints of myMod.
            GetOption g = new GetOption();
            g.SetCommandPrompt(StringResources.Get(187587));
            OptionToggle cb = new OptionToggle(false, StringResources.Get(187611), StringResources.Get(187601));
            int ci = g.AddOptionToggle(StringResources.Get(187552), ref cb);
            OptionToggle ca = new OptionToggle(false, StringResources.Get(187557), StringResources.Get(187579));
            g.AddOptionToggle(StringResources.Get(187573), ref ca);
            g.AcceptNothing(true);
            GetResult res = g.Get();
            // Each option click returns GetResult.Option, so Get is called again until the user
            // finishes or cancels. AcceptNothing lets Enter accept the current toggle values.
            while (res == GetResult.Option)
                res = g.Get();
            bool bl = ca.CurrentValue;
            Result cr = g.CommandResult();
            if (cr != Result.Success)
                return (int)cr;
            bool NoTransform = !cb.CurrentValue;
            String s = myMod.getProgramPathSetting();
            // t starts as an identity scale and changes only when a line read from the file yields
            // a positive scale.
            Transform t = Transform.Scale(Plane.WorldXY, 1, 1, 1);
            String header = StringResources.Get(187520);
            s = s + header;
            string matfilename = "";
            int i = 0, n = 0;
            List<string> lines = new List<string>();
            if (NoTransform)
            {
                // In write-back mode the program path and header are dropped, and s is rebuilt
                // from the file's own lines up to and including the marker line.
                s = "";
                lines = TextParsing.ReadLinesFromUserFile(LicenseSettings.modelFileFilter, out matfilename);
                if (lines == null)
                    return 1;
                n = lines.Count;
                for (; i < n; i++)
                {
                    s += lines[i] + StringResources.Get(187502);
                    if (lines[i].StartsWith(StringResources.Get(187489)))
                    {
                        i++;
                        // Lines after the marker are skipped up to the first line starting with
                        // the end string, so the old rows between them are replaced by the new
                        // ones. i is left on that end line, which gets written after the rows.
                        // With no marker, i reaches n and the rows go at the end of the file.
                        while (i < n && !lines[i].StartsWith(StringResources.Get(187469)))
                        {
                            i++;
                        }
                        break;
                    }
                    // Each line before the marker is checked for a scale. A positive value becomes
                    // a uniform scale t. For example, ReadLengthUnits returning 1000 gives t = 0.001. The last
                    // positive line wins.
                    double r2 = 1 / myMod.ReadLengthUnits(lines[i]);

                    if (r2 > 0)
                        t = Transform.Scale(Plane.WorldXY, r2, r2, r2);
                }
            }
            int ficount = 1;
            // Around each node's text, valleBex.ni is set to NumberFormatInfo.CurrentInfo, and a
            // clone of this culture's number format is put back afterwards.
            CultureInfo ir = new CultureInfo(StringResources.Get(187459));
            if (bl)
            {
                GetObject getObject = new GetObject();
                getObject.SetCommandPrompt(StringResources.Get(187481));
                getObject.GeometryFilter = ObjectType.Point;
                // GetMultiple(1, 0) needs at least one point and sets no upper limit.
                getObject.GetMultiple(1, 0);
                Result g2 = getObject.CommandResult();
                if (g2 != Result.Success)
                    return (int)g2;
                int n2 = getObject.ObjectCount;
                string value2 = "";
                for (int j = 0; j < n2; j++)
                {
                    RhinoObject rhinoObject = getObject.Object(j).Object();
                    value2 = rhinoObject.Attributes.GetUserString(UserStringKeys.mKey);
                    if (!string.IsNullOrEmpty(value2))
                    {
                        SAPNode nd = SAPNode.Parse(myMod, value2);
                        if (nd != null)
                        {
                            if (nd.mID > ficount)
                                ficount = nd.mID;
                            Point p = rhinoObject.Geometry as Point;
                            if (p != null)
                            {
                                // Point3d is a struct, so transforming loc by mXformFromCAD leaves
                                // the document point unchanged. The result is stored on the parsed
                                // node, and only nodes whose object is a Point are written.
                                Point3d loc = p.Location;
                                loc.Transform(SolviFen.SolviFen.mXformFromCAD);
                                nd.ModelPoint = loc;
                                valleBex.ni = NumberFormatInfo.CurrentInfo;
                                s = s + nd.ToString() + StringResources.Get(187502);
                                valleBex.ni = (NumberFormatInfo)ir.NumberFormat.Clone();
                            }
                        }
                    }
                }
                valleBex.printMessage(StringResources.Get(187454) + UserStringKeys.mKey + StringResources.Get(187884));
            }
            else
            {
                // Joints 1 to Last are visited, and nodes whose Guid no longer finds a document
                // object are skipped.
                ficount = myMod.mData.mJoints.Last;
                valleBex.ni = NumberFormatInfo.CurrentInfo;
                if (NoTransform)
                {

                    for (int j = 1; j <= ficount; j++)
                    {
                        SAPNode nd;
                        if ((nd = myMod.mData.mJoints[j]) == null)
                            continue;
                        RhinoObject o = null;
                        if ((o = doc.Objects.Find(nd.Guid)) == null)
                            continue;
                        // The file's transform t is applied to the point of nd2, the node built
                        // from nd, and not to nd itself.
                        SAPNode nd2 = new SAPNode(nd);
                        Point3d pt = nd2.ModelPoint;
                        pt.Transform(t);
                        nd2.ModelPoint = pt;
                        s = s + nd2.ToString() + StringResources.Get(187502);
                        valleBex.ni = (NumberFormatInfo)ir.NumberFormat.Clone();
                    }
                    valleBex.printMessage(StringResources.Get(187878) + UserStringKeys.mKey + StringResources.Get(187884));
                }
                else
                {
                    for (int j = 1; j <= ficount; j++)
                    {
                        SAPNode nd = myMod.mData.mJoints[j];
                        if (nd == null)
                            continue;
                        RhinoObject o = null;
                        if ((o = doc.Objects.Find(nd.Guid)) == null)
                            continue;
                        // In this branch the model node itself takes its point from the document
                        // object through mXformFromCAD. This happens for hidden objects too,
                        // though only visible ones are written.
                        if (o.Geometry is Point p)
                        {
                            Point3d pt = p.Location;
                            pt.Transform(SolviFen.SolviFen.mXformFromCAD);
                            nd.ModelPoint = pt;
                        }
                        if (!o.IsHidden)
                            s = s + nd.ToString() + StringResources.Get(187502);
                    }
                    valleBex.ni = (NumberFormatInfo)ir.NumberFormat.Clone();
                    RhinoApp.Write(StringResources.Get(187857) + UserStringKeys.mKey + StringResources.Get(187884));
                }
            }
            // The text from getSetting is also produced under CurrentInfo.
            valleBex.ni = NumberFormatInfo.CurrentInfo;
            s = s + myMod.getSetting();
            valleBex.ni = (NumberFormatInfo)ir.NumberFormat.Clone();
            if (!NoTransform)
            {
                // Save mode writes s using an encoding named by a resource string. Cancelling the
                // dialog writes no file, but the text still goes to the clipboard.
                SaveFileDialog saveFileDialog = new SaveFileDialog() { Filter = StructureAnalysisModel.csvFilter };
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.GetEncoding(StringResources.Get(187780)));
                    sw.Write(s);
                    sw.Close();
                }
            }
            else
            {
                // Write-back mode overwrites matfilename: first s (the kept lines, the marker and
                // the new rows), then the original lines from i onward.
                s = s + StringResources.Get(187502);
                StreamWriter sw = new StreamWriter(matfilename, false);
                sw.Write(s);
                for (; i < n; i++)
                    sw.Write(lines[i] + StringResources.Get(187502));
                sw.Close();
            }
            // The clipboard gets s as built, which in write-back mode also holds the file's
            // leading lines.
            Clipboard.SetText(s);
            return 0;
        }

        /// <summary>
        /// Adds a section solid along a curve and returns its id, or Guid.Empty when there is no
        /// geometry or no Brep can be built. When useBlock is set and the curve is straight, a block
        /// named by name is reused, or made from the section Brep the first time. The block is
        /// placed scaled along X by the curve length, so a 5 unit member stretches the unit block
        /// by 5. In all other cases a swept Brep is added directly.
        /// </summary>
        internal static Guid AddSectionSolid(RhinoDoc doc, Props.GeomXsect geom, Curve lx, Point3d pt1, double beta, string name, bool useBlock, ObjectAttributes att, ObjectAttributes att2, double tol, Ifc.IfcCardinalPointReference cpr, bool cap, bool fillets)
        {
            if (geom == null)
                return Guid.Empty;
            if (useBlock)
            {
                double num = 0;
                // el serves only to build the element plane, and its rotation is set to beta so
                // that the plane carries that rotation.
                Elements.StructElem el = new Elements.StructElem(0, -1, -2, -3);
                el.RotationAngleInternal = beta;
                if (lx.IsLinear(tol))
                {
                    // A block found by name is reused as it stands, so a later section sharing the
                    // name gets the first shape drawn.
                    InstanceDefinition block = doc.InstanceDefinitions.Find(name, false);
                    if (block == null)
                    {
                        Brep br = geom.GetBrep(cpr, cap, fillets);
                        if (br == null)
                            return Guid.Empty;
                        // The Brep is added only long enough to build the block definition on the
                        // current layer. It is then deleted, leaving just the definition.
                        Guid id = doc.Objects.AddBrep(br);
                        RhinoObject obj = doc.Objects.Find(id);
                        SolviFen.SolviFen.createBlockDefinition(doc, obj, name, doc.Layers.CurrentLayerIndex);
                        block = doc.InstanceDefinitions.Find(name, false);
                        doc.Objects.Delete(id, true);
                    }
                    num = lx.GetLength();
                    Transform xscale = Transform.Scale(Plane.WorldXY, num, 1, 1);
                    Transform t = Transform.ChangeBasis(el.generateElemPlane(lx.PointAtStart, lx.PointAtEnd, pt1), Plane.WorldXY);
                    // t * xscale applies the length scale along X first, then the change of basis
                    // between the element plane and world XY.
                    return doc.Objects.AddInstanceObject(block.Index, t * xscale);
                }
            }
            // This path handles curves that are not straight and every call with useBlock off.
            // When att is given, it becomes the Brep's attributes.
            Brep b = Props.StructPropSec.sweep(geom, lx, pt1, beta, tol, cpr, cap, fillets);
            if (b == null)
                return Guid.Empty;
            if (att == null)
                return doc.Objects.AddBrep(b);
            else
                return doc.Objects.AddBrep(b, att);
        }
    }
}
