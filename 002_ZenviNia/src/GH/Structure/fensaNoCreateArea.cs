/*
 * Three Grasshopper components turn user input into structural elements through pelnoVan. Two of
 * them take a profile, an outline and optional SAP settings and produce one area with its nodes.
 * The third takes properties and a mesh and returns meshed finite elements, nodes and a mesh. Each
 * component records the IDs of the elements it creates in mExistData. ClearData hands those IDs
 * back to pelnoVan.releaseFE, so elements from a previous solution are released before the next
 * run adds new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using System.Windows.Forms;
using GH_IO;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Meshing component that builds finite elements from a mesh and a list of 2D properties by
    /// calling pelnoVan.MeshGenFE. It stays loadable so that saved definitions still open, but it
    /// is hidden from the toolbar.
    /// </summary>
    public class ggFEConvMesh_OBSOLETE : ggGHCompStructureElement
    {
        public ggFEConvMesh_OBSOLETE()
            : base(ggGHConstants.ComponentPrefix + "Elem2d Mesh", "Mesh Finite Elements", "Tools to generate meshed finite element. This is obsolete replaced by Evel2dMesh")
        {
            // Hidden is the preview flag of the component, so its geometry is not drawn in the
            // viewport by default.
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Every element ID recorded during SolveInstance is released here before the base clears
        /// the outputs, so pelnoVan does not keep elements from earlier solutions. The list is
        /// emptied so an ID is never released twice.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseFE(i);
            mExistData.Clear();
            base.ClearData();
        }

        /// <summary>
        /// Input order matters: SolveInstance reads indices 0 to 4 positionally through a running
        /// counter, so inserting or reordering parameters shifts every later read.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "P", "Section or AreaProperty", GH_ParamAccess.list);
            pManager.AddMeshParameter("Mesh", "M", "Mesh", GH_ParamAccess.item);
            pManager.AddVectorParameter("Grid Direction", "GD", "Vector direction representing one gird direction", GH_ParamAccess.list);
            pManager.AddNumberParameter("Max Size", "Sz", "Maximumize element size", GH_ParamAccess.list, 0.0);
            // Grid directions and maximum sizes may be omitted. The size list then falls back to
            // its single default of 0.0, and the direction list arrives empty.
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            // SolveInstance reads this fifth input as a GH_ggGrid. When it is absent, a default
            // ggGrid supplies the tolerance factor, description and meshing flags.
            pManager.AddGenericParameter("Index", "GD", "Index to use to fill node, i.e. " + 'U' + " to use UV Coordinate of mesh, " + 'G' + " to convert cartesian in global system, custom index otherwise. Default -1 will create node based on mesh vertex ", GH_ParamAccess.item);
            pManager[4].Optional = true;
        }

        /// <summary>
        /// SolveInstance writes finite elements to index 0, nodes to index 1 and the generated mesh
        /// to index 2, in that positional order.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Thick Mesh", "TM", "Thick Mesh of panel for visualisation", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Openings", "Op", "Openings if hole flag=true in mesh options", GH_ParamAccess.list);
            pManager.Register_MeshParam("Mesh", "M", "Mesh");
        }

        /// <summary>
        /// Gathers property IDs, reads the mesh, vectors, sizes and grid, derives a tolerance, then
        /// meshes through pelnoVan and publishes the results. It returns with an error if any
        /// property is missing or null.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            List<GH_Struct2dProp> properties = new List<GH_Struct2dProp>();
            if (DA.GetDataList(0, properties))
            {
                // The IDs keep the order of the property input, and that order is what MeshGenFE
                // receives.
                List<int> mats = new List<int>(properties.Count);
                if (properties.Count < 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Property required");
                    return;
                }
                for(int i = 0; i < properties.Count; ++i)
                {
                    // A single null entry aborts the whole solve, so no partial list of IDs is
                    // ever passed on.
                    StructObj o = properties[i].Value;
                    if (o == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Property required");
                        return;
                    }
                    mats.Add(properties[i].Value.ID);
                }
                // inI starts after the property input and is post-incremented on each read, so it
                // steps through inputs 1, 2, 3 and 4 in turn.
                int inI = 1, outA = 1;
                if (DA.GetData(inI++, ref mesh))
                {
                    List<GH_Vector> tGH = new List<GH_Vector>();
                    DA.GetDataList(inI++, tGH);
                    // Unwrapping to plain Vector3d and double lists lets MeshGenFE work without
                    // Grasshopper goo types. Empty inputs give empty lists.
                    List<Vector3d> target = tGH.ConvertAll(x => x.Value);
                    List<GH_Number> tGHD = new List<GH_Number>();
                    DA.GetDataList(inI++, tGHD);
                    List<double> maxSzs = tGHD.ConvertAll(x => x.Value);
                    ggGrid grid = new ggGrid();
                    GH_ggGrid ggH = new GH_ggGrid();
                    if (DA.GetData(inI++, ref ggH))
                        grid = ggH.Value;
                    List<StructNode> Nodes = new List<StructNode>();
                    Mesh msh = new Mesh();
                    // The tolerance is the grid factor scaled into CAD units. For example, a
                    // factor of 0.01 with mScaleToCAD of 1000 gives 10.
                    double tol = grid.mToleranceFactor * SolviFen.SolviFen.mScaleToCAD;
                    // A negative factor means "use the document": the active Rhino document's
                    // absolute tolerance is used, or 0.0001 when no document is open.
                    if (grid.mToleranceFactor < 0)
                    {
                var doc = Rhino.RhinoDoc.ActiveDoc;
                if (doc != null)
                    tol = doc.ModelAbsoluteTolerance;
              else
                    tol = 0.0001;
                    }
                    // The attributes bundle the grid description, the beam minimum distance and
                    // the tolerance. Releases and axis vectors are passed as null.
                    var fea = new StructElem.StructFiniteElemAtts(grid.mDescription, "", outA, Color.Empty, false, grid.mBeamIndexMinDistance, (StructElementRelease[])null, (Vector3d[])null, tol, 0);
                    // MeshGenFE returns the areas and fills Nodes and msh through out parameters.
                    // The second-to-last argument is passed as null.
                    List<SAPArea> fes = pelnoVan.MeshGenFE(mats, mesh, fea, out Nodes, grid.mSingleFE, target, maxSzs, null, out msh);
                    List<GH_StructFiniteElement> l = new List<GH_StructFiniteElement>(fes.Count);
                    for(int i=0; i < fes.Count; i++)
                    {
                        IStructFiniteElement se = fes[i];
                        // Null results are skipped. Only the elements that were actually created
                        // are recorded and output, so the output list can be shorter than fes.
                        if (se != null)
                        {
                            // Recording the ID here is what lets ClearData release this element on
                            // the next solution.
                            mExistData.Add(se.ID);
                            l.Add(new GH_StructFiniteElement(se));
                        }
                    }
                    DA.SetDataList(0, l);

                    List<GH_StructNode> l2 = new List<GH_StructNode>(Nodes.Count);
                    for (int i = 0; i < Nodes.Count; ++i)
                        l2.Add(new GH_StructNode(Nodes[i]));
                    DA.SetDataList(1, l2);
                    // The mesh output is left empty when MeshGenFE hands back no mesh.
                    if (msh != null)
                        DA.SetData(2, new GH_Mesh(msh));
                }
            }
        }

        /// <summary>
        /// Grasshopper matches saved components by this GUID, so changing it would stop existing
        /// definitions from loading this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("45dcc6f2-f801-4904-bfe7-99f2e33b3e3f"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ResourceStrings._2delem_gridmesh_base;
            }
        }
    }
    /// <summary>
    /// Creates one SAP area from a polyline outline and an optional 2D property. Springs, joint
    /// offsets, a shell modifier and an edge-constraint flag are then attached to the allocated
    /// area. It is listed in the quinary toolbar section.
    /// </summary>
    public class fensaNoCreateArea : ggGHCompStructureElement
    {
        public fensaNoCreateArea()
          : base(ggGHConstants.ComponentPrefix + "SAP Area", "Create SAP Area", "Acomponent to create " + ggGHConstants.AppName + " area object in SAP. Use /n to separate multiple structural load definitions (i.e. dead,live to have format dead:1/live:0.5. Legal definitions are '/','!' and ':' which are filtered when created in OpenSees\nThis is obsolete from version 7. Use ggCreateArea")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Prop2D", "P", "Single GH_Struct2dProp (ggSection, ggSectionTapered, ggSectionGeneral, ggSectionCatalogue etc.)", GH_ParamAccess.item);
            pManager.AddCurveParameter("Outline", "O", "Outline", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddVectorParameter("Local Axis2", "LA", ggGHConstants.AppName + " area local axis for SAP only", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Edge Constraints", "EC", "SAP Flag for structural edge constraints to improve displacement and stress computations\nDefault: False", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SAP Area Mesh Options", "MO", "Mesh options built to suit the exact needs of SAP", GH_ParamAccess.item);
            pManager.AddGenericParameter("Shell Springs", "SS", "Link Area Springs", GH_ParamAccess.list);
            pManager.AddNumberParameter("Joint Offsets", "JO", "Offset joints lengths to be increased or decreased by a scale factor. Does not apply when set locally", GH_ParamAccess.list);
            pManager.AddGenericParameter("Modifier", "MO", "Scale analysis results (Internal Forces/Stress/Strain) and/or Weight/Mass by given factors (other values default to 1)", GH_ParamAccess.item);
            // Profile, name and local axis are optional, so an area can be allocated with a null
            // property and an unset axis.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = true;
            // Mesh options, springs, joint offsets and the modifier are optional too. Only the
            // outline input is required.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHConstants.AppName, ggGHConstants.AppName, ggGHConstants.AppName + " area", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Nodes", "N", "Generated Nodes", GH_ParamAccess.list);
        }

        /// <summary>
        /// Allocation happens first. Every later input only amends the returned area, so an
        /// allocation failure stops before any of them are read.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
          string name = "";
          // The name is read first so that every error message below can append " for area <name>"
          // when a name was given.
          DA.GetData(2, ref name);
          GH_Struct2dProp prop = null;//Define the variable which we will use for our profileGH
          Struct2DProp p = null;
          if (DA.GetData(0, ref prop) && prop != null)
            p = prop.Value as Struct2DProp;

          GH_Curve gc = null;//Define the variable which we will use for our outline
          // Without an outline the solve ends silently, and no area is allocated.
          if (!DA.GetData(1, ref gc))
                return;
            Polyline pl = new Polyline();
            // Only curves that convert exactly to a polyline are accepted. Arcs or free-form
            // curves produce an error.
            if (!gc.Value.TryGetPolyline(out pl))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input outline is not polyline-able" + (string.IsNullOrEmpty(name) ? "" : " for area " + name));
                return;
            }
            // Point count includes a repeated closing point. For example, a closed triangle has 4
            // points and passes, while a two-point segment fails.
            if (pl.Count < 3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Polyline needs to have at least 3 points" + (string.IsNullOrEmpty(name) ? "" : " for area " + name));
                return;
            }
            // Vector3d.Unset marks "no axis given" for allocateArea when input 3 is empty.
            Vector3d localAxis = Vector3d.Unset;
            GH_Vector INPUTlocalAxis = null;//Define the variable which we will use for our local axis
            if (DA.GetData(3, ref INPUTlocalAxis))
                localAxis = INPUTlocalAxis.Value;
            // The outline is moved from CAD units into solver units before allocation. Input
            // geometry must therefore be in CAD units.
            pl.Transform(SolviFen.SolviFen.mXformFromCAD);
            List<StructNode> nds = new List<StructNode>();
            SAPMeshOptions meshOptions = null;
            GH_SAPMeshOptions GHmeshOptions = null;
            if (DA.GetData(5, ref GHmeshOptions))
                meshOptions = GHmeshOptions.Value;
            // allocateArea returns the area and the node list for its corners. The node count is
            // used below to validate joint offsets.
            SAPArea area = pelnoVan.allocateArea(p, pl, name, localAxis, meshOptions, out nds);
            if (area == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to allocate SAP Area" + (string.IsNullOrEmpty(name) ? "" : " for area " + name));
                return;
            }

            List<GH_AreaSupport> L8 = new List<GH_AreaSupport>();
            // Springs are appended to the area's existing list, in input order.
            if (DA.GetDataList(6, L8))
                area.mAreaSprings.AddRange(L8.Select(x => x.Value));

            List<double> jointOffsets = new List<double>();
            if (DA.GetDataList(7, jointOffsets))
            {
                // Offsets are entered in CAD units and scaled into solver units. For example, 50
                // with a scale of 0.001 is stored as 0.05.
                double TL = SolviFen.SolviFen.mScaleFromCAD;
                area.Nodes();
                // Offsets are only applied when there is exactly one per node. On a mismatch the
                // error is raised, but the area is still output without offsets.
                if (jointOffsets.Count != nds.Count)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Input offsets, {jointOffsets.Count}, does not match number of nodes, {nds.Count}. Mesh is rotated relative to Area");
                else
                    area.JointOffsets.AddRange(jointOffsets.Select(x => x * TL));
            }

            // The shell modifier is only assigned when input 8 supplies one. Otherwise the area
            // keeps whatever allocateArea gave it.
            GH_ShellPropMod modifier = null;
            if (DA.GetData(8, ref modifier))
                area.mModifier = modifier.Value;

            bool eConst = false;
            // The input has a default of false, so this read normally succeeds and always sets the
            // flag explicitly.
            if (DA.GetData(4, ref eConst))
                area.mGenerateEdgeConstraint = eConst;

            // The area goes out wrapped as goo, and the nodes are wrapped one by one for the list
            // output.
            DA.SetData(0, new GH_SAPAreaGoo(area));
            List<GH_StructNode> gnds = nds.ConvertAll(x => new GH_StructNode(x));
            DA.SetDataList(1, gnds);
            // The ID is recorded only after a successful allocation, so ClearData releases exactly
            // the areas this component created.
            mExistData.Add(area.ID);
        }

        /// <summary>
        /// Releases every area this component allocated in earlier solutions, then clears the list
        /// and the outputs, as in the other components.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseFE(i);
            mExistData.Clear();
            base.ClearData();
        }

        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// This GUID identifies the component in saved files and must stay unchanged for them to
        /// load.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("94a15e4b-27f3-46e1-84f2-7f2617d741ec"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.tgt;
            }
        }
    }
    /// <summary>
    /// Hidden variant of the area component with the same inputs, except that it has no modifier
    /// input. It keeps loading definitions saved with it.
    /// </summary>
    public class fensaNoCreateArea7_OBSOLETE : ggGHCompStructureElement
    {
        public fensaNoCreateArea7_OBSOLETE()
          : base(ggGHConstants.ComponentPrefix + "SAP Area 7", "Create SAP Area", "Acomponent to create " + ggGHConstants.AppName + " area object in SAP. Use /n to separate multiple structural load definitions (i.e. dead,live to have format dead:1/live:0.5. Legal definitions are '/','!' and ':' which are filtered when created in OpenSees")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Prop2D", "P", "Single GH_Struct2dProp (ggSection, ggSectionTapered, ggSectionGeneral, ggSectionCatalogue etc.)", GH_ParamAccess.item);
            pManager.AddCurveParameter("Outline", "O", "Outline", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddVectorParameter("Local Axis2", "LA", ggGHConstants.AppName + " area local axis for SAP only", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Edge Constraints", "EC", "SAP Flag for structural edge constraints to improve displacement and stress computations\nDefault: False", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SAP Area Mesh Options", "MO", "Mesh options built to suit the exact needs of SAP", GH_ParamAccess.item);
            pManager.AddGenericParameter("Shell Springs", "SS", "Link Area Springs", GH_ParamAccess.list);
            pManager.AddNumberParameter("Joint Offsets", "JO", "Offset joints lengths to be increased or decreased by a scale factor. Does not apply when set locally", GH_ParamAccess.list);
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = true;
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHConstants.AppName, ggGHConstants.AppName, ggGHConstants.AppName + " area", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Nodes", "N", "Generated Nodes", GH_ParamAccess.list);
        }

        /// <summary>
        /// The same steps as the visible area component: read name and profile, validate the
        /// outline, transform it, allocate, then attach springs, offsets and the edge flag. There
        /// is no modifier step.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            DA.GetData(2, ref name);
            GH_Struct2dProp prop = null;//Define the variable which we will use for our profileGH
            Struct2DProp p = null;
            if (DA.GetData(0, ref prop) && prop != null)
                p = prop.Value as Struct2DProp;
            GH_Curve gc = null;//Define the variable which we will use for our outline
            if (!DA.GetData(1, ref gc))
                return;
            Polyline pl = new Polyline();
            if (!gc.Value.TryGetPolyline(out pl))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input outline is not polyline-able" + (string.IsNullOrEmpty(name) ? "" : " for area " + name));
                return;
            }
            if (pl.Count < 3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Polyline needs to have at least 3 points" + (string.IsNullOrEmpty(name) ? "" : " for area " + name));
                return;
            }
            Vector3d localAxis = Vector3d.Unset;
            GH_Vector INPUTlocalAxis = null;//Define the variable which we will use for our local axis
            if (DA.GetData(3, ref INPUTlocalAxis))
                localAxis = INPUTlocalAxis.Value;
            // The polyline is converted from CAD to solver units before allocation, as in the
            // visible component.
            pl.Transform(SolviFen.SolviFen.mXformFromCAD);
            List<StructNode> nds = new List<StructNode>();
            SAPMeshOptions meshOptions = null;
            GH_SAPMeshOptions GHmeshOptions = null;
            if (DA.GetData(5, ref GHmeshOptions))
                meshOptions = GHmeshOptions.Value;
            SAPArea area = pelnoVan.allocateArea(p, pl, name, localAxis, meshOptions, out nds);
            if (area == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to allocate SAP Area" + (string.IsNullOrEmpty(name) ? "" : " for area " + name));
                return;
            }

            List<GH_AreaSupport> L8 = new List<GH_AreaSupport>();
            if (DA.GetDataList(6, L8))
                area.mAreaSprings.AddRange(L8.Select(x => x.Value));

            List<double> jointOffsets = new List<double>();
            // Joint offsets are scaled from CAD units and applied only when their count equals the
            // node count.
            if (DA.GetDataList(7, jointOffsets))
            {
                double TL = SolviFen.SolviFen.mScaleFromCAD;
                area.Nodes();
                if (jointOffsets.Count != nds.Count)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Input offsets, {jointOffsets.Count}, does not match number of nodes, {nds.Count}. Mesh is rotated relative to Area");
                else
                    area.JointOffsets.AddRange(jointOffsets.Select(x => x * TL));
            }

            bool eConst = false;
            if (DA.GetData(4, ref eConst))
                area.mGenerateEdgeConstraint = eConst;

            DA.SetData(0, new GH_SAPAreaGoo(area));
            List<GH_StructNode> gnds = nds.ConvertAll(x => new GH_StructNode(x));
            DA.SetDataList(1, gnds);
            // The recorded ID lets ClearData release this area on the next solution.
            mExistData.Add(area.ID);
        }

        /// <summary>
        /// Releases the recorded areas through pelnoVan before clearing the list and the outputs.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseFE(i);
            mExistData.Clear();
            base.ClearData();
        }

        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// A fixed GUID, distinct from the visible component's, so both can coexist and saved files
        /// resolve to the right one.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("6cf09fe7-3eac-4062-bc82-df9fba2366f2"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.tgt;
            }
        }
    }
}
