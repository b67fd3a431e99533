/*
 * Four Grasshopper components for 2D structural elements. ggCreateFE builds one area element from
 * three or four corners, each given as an integer ID, a StructNode or a point. ggFEGenOptions
 * packs mesh settings into an Options2D value, which ggFEMeshBrep passes with a brep to
 * pelnoVan.MeshFacetedBrep to get areas and nodes. ggElementOrientation asks pelnoVan for the
 * local plane of each element. Both element-creating components record allocated area IDs in
 * mExistData, and their ClearData releases them through pelnoVan.releaseFE before the next solve.
 */
#pragma warning disable CA2213 // Disposable fields should be disposed
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;
using GH_IO.Serialization;
using GH_IO.Types;
using GH_IO;
using Grasshopper.Kernel.Types;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using static Grasshopper.Kernel.GH_Convert;
using Grasshopper.Kernel.Parameters;
using static ZenviNia.Structure.Elements.StructElem;
using ZenviNia.SolviFen;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using System.Diagnostics.CodeAnalysis;
using Rhino.Geometry.Intersect;
using ZenviNia.Structure.StructLists;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using static System.Net.Mime.MediaTypeNames;
using welreLix;

namespace ZenviNia.GH.Structure
{
    public class ggCreateFE : ggGHCompStructureElement
    {
        public ggCreateFE() : base(ggGHConstants.ComponentPrefix + "STFiniteElem", "STFE", "Finite Element") { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        /// <summary>
        /// Releases both the main area and any second area that SolveInstance recorded.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseFE(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Node1", "N1", "Node 1", GH_ParamAccess.item);
            pManager.AddGenericParameter("Node2", "N2", "Node 2", GH_ParamAccess.item);
            pManager.AddGenericParameter("Node3", "N3", "Node 3", GH_ParamAccess.item);
            pManager.AddGenericParameter("Node4", "N4", "Node 4", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "Offset", "Offset", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Local2", "Local2", "Local2", GH_ParamAccess.item, true);
            pManager[5].Optional = true;
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("FE", "FE", "FE", GH_ParamAccess.list);}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo val = null;
            // The name comes either from a 2D property's Name or from any goo that casts to text.
            // Anything else ends the solve with no output and no message.
            if (!DA.GetData(0, ref val)) { return; }
            String name;
            if(val is GH_Struct2dProp)
            {
                name = (val as GH_Struct2dProp).Value.Name;
            }
            else
            {
                GH_String nm = new GH_String();
                if (val.CastTo(out nm))
                    name=nm.Value;
                else
                {
                    return;
                }
            }
            
            // i walks the inputs in registration order from index 1. Every read uses i++, so
            // reordering the inputs or these reads shifts every mapping.
            int i = 1;
            IGH_Goo n1 = null, n2 = null, n3 = null, n4 = null;
            Point3d p1 = Point3d.Unset;
            Point3d p2 = Point3d.Unset;
            Point3d p3 = Point3d.Unset;
            Point3d p4 = Point3d.Unset;
            // Each corner carries either an ID or a point, never both. When a point is given, its
            // ID keeps the negative default. When an ID is given, the point stays Unset.
            int nID1 = -1, nID2 = -2, nID3 = -3, nID4 = -4;
            // p is scratch space shared by all four conversions. Point3d is a struct, so each
            // assignment to p1..p4 copies it.
            Point3d p = new Point3d();
            // Corners 1 to 3 are required. A missing value or one that will not convert to a point
            // ends the solve silently. Corner 1 tries both conversion kinds in one call; the
            // others try primary, then secondary.
            if (!DA.GetData(i++, ref n1)) { return; }
            else if (n1 is GH_Integer)
                nID1 = (n1 as GH_Integer).Value;
            else if (n1 is GH_StructNode)
                nID1 = (n1 as GH_StructNode).Value.ID;
            else if (!GH_Convert.ToPoint3d(n1, ref p, GH_Conversion.Both))
                return;
            else
                p1 = p;

            if (!DA.GetData(i++, ref n2)) { return; }
            else if (n2 is GH_Integer)
                nID2 = (n2 as GH_Integer).Value;
            else if (n2 is GH_StructNode)
                nID2 = (n2 as GH_StructNode).Value.ID;
            else if (!GH_Convert.ToPoint3d_Primary(n2, ref p) && !GH_Convert.ToPoint3d_Secondary(n2, ref p))
                return;
            else
                p2 = p;

            if (!DA.GetData(i++, ref n3)) { return; }
            else if (n3 is GH_Integer)
                nID3 = (n3 as GH_Integer).Value;
            else if (n3 is GH_StructNode)
                nID3 = (n3 as GH_StructNode).Value.ID;
            else if (!GH_Convert.ToPoint3d_Primary(n3, ref p) && !GH_Convert.ToPoint3d_Secondary(n3, ref p))
                return;
            else
                p3 = p;

            // Corner 4 is optional; when absent, nID4 stays -4 and p4 stays Unset. If a value is
            // supplied but cannot be converted, the solve still ends.
            if (DA.GetData(i++, ref n4))
            {
                if (n4 is GH_Integer)
                    nID4 = (n4 as GH_Integer).Value;
                else if (n4 is GH_StructNode)
                    nID4 = (n4 as GH_StructNode).Value.ID;
                else if (!GH_Convert.ToPoint3d_Primary(n4, ref p) && !GH_Convert.ToPoint3d_Secondary(n4, ref p))
                    return;
                else
                    p4 = p;
            }

            GH_Number offsetG = null;
            // Falls back to an offset of 0 when no value is collected.
            if (!DA.GetData(i++, ref offsetG))
            { offsetG = new GH_Number(0); }
            // No input feeds this flag, so mDummy is always false here.
            GH_Boolean groundG = new GH_Boolean(false);
            GH_Boolean local2G = new GH_Boolean(true);
            DA.GetData(i++, ref local2G);
            StructFiniteElemAtts att = new StructFiniteElemAtts() { mDummy = groundG.Value};
            SAPArea area = null;
            // allocateFE may return null, which produces no output. It can also return a second
            // area through the ref parameter.
            SAPArea fe = pelnoVan.allocateFE(name, nID1, nID2, nID3, nID4, p1, p2, p3, p4, null, offsetG.Value, ref area, att, true);
            if (fe != null)
            {
                List<GH_SAPAreaGoo> areas = new List<GH_SAPAreaGoo>();
                areas.Add(new GH_SAPAreaGoo(fe));
                mExistData.Add(fe.ID);
                // With a second area, both areas go out as a list and both IDs are kept for
                // release. Otherwise the single area is set as one item.
                if(area!=null)
                {
                    areas.Add(new GH_SAPAreaGoo(area));
                    mExistData.Add(area.ID);
                    DA.SetDataList(0, areas);
                }
                else
                    DA.SetData(0, areas[0]);
            }
        }
        public override Guid ComponentGuid => new Guid("1a3974cc-65ba-49e9-8210-20f2e99bf0e8");
        protected override Bitmap Icon => Properties.Resources.tfh;
    }

    public class ggFEGenOptions : ggGHCompStructureAttributes
    {
        public ggFEGenOptions() : base(ggGHConstants.ComponentPrefix + "Gen2dOptions", "Gen2dOptions", "2D Generation Options") { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Max", "Max", "Max", GH_ParamAccess.item, -1);
            pManager.AddBooleanParameter("Drilling", "Drilling", "Drilling", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Options", "Out", "Out", GH_ParamAccess.item); }
        /// <summary>
        /// If an input read fails, d stays 0 and b stays false, not the registered defaults of -1
        /// and true.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double d = 0;
            DA.GetData(0, ref d);
            bool b = false;
            DA.GetData(1, ref b);
            int i = 1, j = 1;
            // Max is multiplied by SolviFen.mScaleFromCAD before storage, so Options2D holds it in
            // solver units. The two integer arguments are always 1.
            global::ZenviNia.Structure.Options2D opt = new Options2D(b, d * SolviFen.SolviFen.mScaleFromCAD,i,j);
            DA.SetData(0, new GH_Options2D(opt));
        }
        public override Guid ComponentGuid => new Guid("f162960f-5e7c-46c9-9563-656ded8c7234");
        protected override Bitmap Icon => Properties.Resources.tfo;
    }
    public class ggFEMeshBrep : ggGHCompStructureElement
    {
        public ggFEMeshBrep() : base(ggGHConstants.ComponentPrefix + "FEMeshBrep", "FEMsh", "Mesh Brep") { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseFE(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddBrepParameter("Brep", "Brep", "Brep", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "Length", "Length", GH_ParamAccess.item);
            pManager.AddPointParameter("Points", "Points", "Points", GH_ParamAccess.list);
            pManager.AddGenericParameter("Options", "Opt", "Options", GH_ParamAccess.item);

            pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Nodes", "Nodes", "Nodes", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep brep = null;
            GH_Struct2dProp att = null;
            // The first input must be a 2D property; its ID selects the property applied to the
            // meshed areas.
            if (!DA.GetData(0, ref att))
                return;
            double length = 0;
            Options2D opt = new Options2D();
            GH_Options2D optG = new GH_Options2D();
            List<Point3d> controlPts = new List<Point3d>();
            int nDOF = 1;
            // Both the brep and the length are required. Without them, both outputs stay empty.
            if (DA.GetData(1, ref brep) && DA.GetData(2, ref length))
            {
                DA.GetDataList(3, controlPts);
                if (DA.GetData(4, ref optG))
                    opt = optG.Value;

                List<StructNode> mNodes = new List<StructNode>();
                // The brep tolerance is converted back to CAD units. A negative mBrepTol means the
                // active document's absolute tolerance is used instead, or 0.0001 when no document
                // is open.
                double brepPlanarTol = opt.mBrepTol * SolviFen.SolviFen.mScaleToCAD;
                if (opt.mBrepTol < 0) //retrieve from document
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    if (doc != null)
                        brepPlanarTol = doc.ModelAbsoluteTolerance;
                    else
                        brepPlanarTol = 0.0001;
                }

                StructFiniteElemAtts sa = new StructFiniteElemAtts(opt.mBrepRelative, "", nDOF, Color.Empty, false, opt.mRestraint, null, null, brepPlanarTol, 0);
                // Areas come back as the return value and nodes through the out list. Null areas
                // are skipped, so the Mesh output can be shorter than the list returned. Only
                // non-null area IDs are recorded for release.
                List<SAPArea> areas = pelnoVan.MeshFacetedBrep(att.Value.ID, brep, sa, controlPts, length, out mNodes, true);
                List<GH_StructFiniteElement> fes = new List<GH_StructFiniteElement>(areas.Count);
                foreach (SAPArea a in areas)
                {
                    if (a != null)
                    {
                        mExistData.Add(a.ID);
                        fes.Add(new GH_StructFiniteElement(a));
                    }
                }
                DA.SetDataList(0, fes);
                // Nodes are output but not added to mExistData, so ClearData does not release them
                // here.
                List<GH_StructNode> nodes = mNodes.ConvertAll(n => new GH_StructNode(n)).ToList();
                DA.SetDataList(1, nodes);
            }
        }
        public override Guid ComponentGuid => new Guid("bd4fd0c4-c55d-429e-8a48-dab58cbadbbf");
        protected override Bitmap Icon => Properties.Resources.tfo;
    }

    public class ggElementOrientation : ggGHCompStructureAttributes
    {
        public ggElementOrientation() : base(ggGHConstants.ComponentPrefix + "STElementOrientation", "Orientation", "Element Orientation") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("Elements", "Elements", "Elements", GH_ParamAccess.list); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.Register_PlaneParam("Orientations", "Orientations", "Orientations"); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List < GH_StructFiniteElement > elems = new List < GH_StructFiniteElement >();
            // Inputs must convert to finite-element goo; if the list cannot be read, nothing is
            // output.
            if (!DA.GetDataList(0, elems)) return;

            List<int> ids = new List<int>(elems.Count);
            for (int i=0; i< elems.Count; i++)
                ids.Add(elems[i].Value.ID);

            // The output has one plane for each plane pelnoVan returns, so its length follows that
            // list rather than the input count.
            List<Plane> planes = pelnoVan.getOrientations(ids);
            List < GH_Plane > res = new List < GH_Plane >(planes.Count);
            for (int i = 0; i < planes.Count; i++)
                res.Add(new GH_Plane(planes[i]));
            DA.SetDataList(0, res);
        }
        public override Guid ComponentGuid => new Guid("26737527-9c00-4e90-8579-24aec2ed16df");
        protected override Bitmap Icon => Properties.Resources.tfh;
    }
}
