/*
 * A Grasshopper component allocates a tube section property through pelnoVan.allocateTubeSection.
 * Its inputs are an outer diameter, a wall thickness, two radii of curvature, a mitre offset, a
 * material and optional modifiers. Every length is multiplied by SolviFen.SolviFen.mScaleFromCAD
 * before allocation. Each allocated ID is recorded in mExistData so that ClearData can hand it
 * back through pelnoVan.releaseSectionProperty.
 */
using System;

using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using Rhino.Geometry;


namespace ZenviNia.GH.Structure
{
    public class ggCreateSectionTube : ggGHCompStructureAttributes
    {
        public ggCreateSectionTube() : base(ggGHConstants.ComponentPrefix + "CreateSection", "Tube", "Create Tube Section Property") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseSectionProperty(id);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Section Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material (i.e. ggSectionMaterial)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Outside", "d", "Tube Outer Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "t", "Tube Wall Thickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Inner", "c", "Tube Inner Radius of Curvature", GH_ParamAccess.item);
            pManager.AddNumberParameter("Outer", "r", "Tube Outer Radius of Curvature", GH_ParamAccess.item);
            pManager.AddNumberParameter("Mitres", "m", "Offset Mesh points at mitres", GH_ParamAccess.item,0);
            pManager.AddGenericParameter("Modifiers", "Mod", "Section Modifiers (i.e. ggSectionModifier)", GH_ParamAccess.item);
            // Name, Material, Outside and Inner are required; if any of them fails to read, the
            // solve ends with no output.
            pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Section Property", "S", "Structural Section Property (i.e. ggSectionMaterial", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name)) return;
            GH_StructMaterial mat = null;
            if (!DA.GetData(1, ref mat)) return;
            GH_StructPropSecParameters mod = new GH_StructPropSecParameters(new StructPropSec.Parameters());
            DA.GetData(7, ref mod);
            double od = 0, ir=0, mitres = 0, scale = SolviFen.SolviFen.mScaleFromCAD;
            if (!DA.GetData(2, ref od) || !DA.GetData(4, ref ir))
                return;
            // A missing Thickness falls back to the outer diameter. A missing Outer radius falls
            // back to the Inner radius; that value is held in start.
            double thk = od;
            DA.GetData(3, ref thk);
            double start = ir;
            DA.GetData(5, ref start);
            DA.GetData(6, ref mitres);

            // All five lengths take the same factor, and there is no absolute option. If the
            // factor were 0.001, an outside diameter of 114.3 would be passed as 0.1143.
            StructPropSec prop = pelnoVan.allocateTubeSection(name, scale * od, scale * thk, scale * ir, scale * start, scale * mitres, mat.Value, mod.Value);
            if (prop == null)
                return;
            // Only non-null allocations are recorded, so ClearData releases only IDs this
            // component received.
            mExistData.Add(prop.ID);
            DA.SetData(0, new GH_StructPropSec(prop));
        }
        public override Guid ComponentGuid { get { return new Guid("d0e39e5d-c47a-4e1f-887c-dee50c86b2fd"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
    }
}
