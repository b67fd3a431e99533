/*
 * Converts a region mesh into finite-element area objects by calling pelnoVan.MeshGenFE with the
 * IDs from input 0, the mesh and a tolerance. Each returned area is then adjusted and sent out.
 * The areas go to output 0, the nodes MeshGenFE returns go to output 1, and its resulting mesh
 * goes to output 2. Each area ID is kept in mExistData, and ClearData hands those IDs to
 * pelnoVan.releaseFE before the base class clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class ggFEConvMesh : ggGHCompStructureElement
    {
        public ggFEConvMesh()
          : base("gg Structure FE " + ggGlobal.SAP + ": Convert Mesh", "FE Convert Mesh", "Convert Mesh to FE nodes with FE elements")
        {
            // Hidden turns off the component's viewport preview by default.
            Hidden = true;
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quinary; }
        }
        /// <summary>
        /// Releases every area recorded since the last clear and empties the list so none is
        /// released twice.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseFE(id);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("FEID", "F", "FE ID, ", GH_ParamAccess.list);
            pManager.AddMeshParameter("Mesh", "M", "Region mesh", GH_ParamAccess.item);
            pManager.AddBooleanParameter("GenConstraint", "gC", "Force generation of shell free edge constraints.\nCorrect way to define a wall and floor shell which are physically connected", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Prop", "Mod", "Shell Property Modifier\nSAP & ETABS Only", GH_ParamAccess.item);
            // The -1 default makes SolveInstance fall back on the document tolerance.
            pManager.AddNumberParameter("Seg. Length", "L", "Edge segmentation length", GH_ParamAccess.item, -1);
            pManager.AddBooleanParameter("Mesh Length", "M", "Mesh edge curves if length is greater than maximum specified\nSAP & ETABS Only", GH_ParamAccess.item, true);

            // Only the property modifier is optional; the other inputs carry defaults or stop the
            // solve when missing.
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Cornert Points", "P", "Reference Points", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Midlines", "C", "Reference Curves", GH_ParamAccess.list);
            pManager.Register_MeshParam("Mesh", "M", "Mesh");
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            List<GH_Struct2dProp> reference = new List<GH_Struct2dProp>();
            if (!DA.GetDataList(0, reference))
                return;
            List<int> ids = new List<int>(reference.Count);
            // An empty list, or any item with a null value in the loop below, stops the whole
            // solve with an error, so no partial ID list reaches MeshGenFE.
            if (reference.Count < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Supply nodes");
                return;
            }
            foreach (GH_Struct2dProp g in reference)
            {
                if (g.Value == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Supply nodes");
                    return;
                }
                ids.Add(g.Value.ID);
            }
            if (!DA.GetData(1, ref mesh))
                return;
            bool bLinesForConstraint = false;
            DA.GetData(2, ref bLinesForConstraint);
            List<StructNode> startNodes = new List<StructNode>();
            Mesh m1 = new Mesh();

            double maxLength = 0;
            DA.GetData(4, ref maxLength);
            bool bMeshCurves = false;
            DA.GetData(5, ref bMeshCurves);

            // A negative length selects the active document's absolute tolerance, or 0.0001 when
            // no document is open. With the default -1 and a document tolerance of 0.001, tol is
            // 0.001, while a length of 0.5 is used as is.
            double tol = maxLength;
            if (tol < 0)
                tol = Rhino.RhinoDoc.ActiveDoc?.ModelAbsoluteTolerance ?? 0.0001;

            // The tolerance is converted from CAD units by mScaleFromCAD before it goes into the
            // attributes passed to MeshGenFE.
            StructElem.StructFiniteElemAtts atts = new StructElem.StructFiniteElemAtts(1, "", 1, System.Drawing.Color.Empty, false, 1, null, null, tol * SolviFen.SolviFen.mScaleFromCAD, 0);
            // MeshGenFE fills startNodes and m1 through out parameters, replacing the empty values
            // set above.
            List<SAPArea> areas = pelnoVan.MeshGenFE(ids, mesh, atts, out startNodes, bMeshCurves, new List<Vector3d>(), new List<double>(), null, out m1);
            List<GH_SAPAreaGoo> rectOut = new List<GH_SAPAreaGoo>(areas.Count);
            SAPShell.PROP_SHELL_MOD prop = null;
            GH_ShellPropMod ghProp = null;
            if (DA.GetData(3, ref ghProp))
                prop = ghProp.Value;
            for (int aa = 0; aa < areas.Count; aa++)
            {
                SAPArea area = areas[aa];
                // Null entries are skipped, so they are neither output nor recorded for release.
                if (area == null) 
                    continue;
                mExistData.Add(area.ID);
                // The flag is only set when requested, leaving each area's own value in place
                // otherwise.
                if (bLinesForConstraint)
                    area.mGenerateEdgeConstraint = bLinesForConstraint;
                // The same modifier object is assigned to every area.
                if (prop != null)
                    area.mModifier = prop;
                rectOut.Add(new GH_SAPAreaGoo(area));
            }
            DA.SetDataList(0, rectOut);
            List<GH_StructNode> noderef = new List<GH_StructNode>(startNodes.Count);
            for (int a = 0; a < startNodes.Count; a++)
                noderef.Add(new GH_StructNode(startNodes[a]));
            DA.SetDataList(1, noderef);
            // Output 2 is left empty when MeshGenFE returns no mesh.
            if (m1 != null)
                DA.SetData(2, new Grasshopper.Kernel.Types.GH_Mesh(m1));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{150ED7EB-F475-411C-9771-1D882ECD62F7}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ssa;
            }
        }
    }
}
