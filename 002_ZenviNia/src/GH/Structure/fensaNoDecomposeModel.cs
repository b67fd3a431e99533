/*
 * Grasshopper button component that splits structure data, obtained through the inherited pelnoVan
 * member's extractModelCOM, into nodes, beams, areas, materials, section and 2D properties, load
 * patterns, analysis cases, combinations and lists. SolveInstance acts only when the button is
 * pressed or the Refresh input is true, and then requires a non-null model at input 0. It hands
 * empty lists to extractModelCOM and wraps every returned item in its Grasshopper goo type for the
 * matching output. The input model object is passed straight through to output 0, while the
 * extracted data comes from pelnoVan rather than from that object.
 */
using System;
using System.Collections.Generic;


using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class fensaNoDecomposeModel : ggGHButtonComponentSolveBase, ggGHImportModel
    {
        public fensaNoDecomposeModel() : base(ggGHConstants.ComponentPrefix + "Decompose", "ggDecompose", "Dis-assembles h_Struct model into geometry and associated properties", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        public override string getButtonText() {  return "DisAssemble" + ggGHConstants.AppName; }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddGenericParameter("h_StructModel", "Mdl", "ZenviNia structure model", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Refresh", "Refresh", "Refresh nodes and elements independent of upstream updates", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddGenericParameter("h_Structmodel", "Mdl", "Structure model ouput", GH_ParamAccess.item);
            pManager.AddGeometryParameter("RhinoGeometry", "G", "Analytical Geometry of h_StructNode", GH_ParamAccess.list);
            pManager.AddGeometryParameter("RhinoCurves", "C", "Analytical Geometry of h_Element1d", GH_ParamAccess.list);
            pManager.AddGeometryParameter("RhinoAreas", "R", "Analytical Geometry of h_Element2d", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_Material", "Mat", "h_Struct material", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_PropSec", "Sec", "h_Struct 1D property", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_Prop2D", "Prop", "h_Struct 2D property", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_LoadCase", "LP", "Load pattern/case", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_AnalysisCase", "LC", "Analysis Cases", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_LoadsCombination", "Cb", "Load Combinations", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_Envelope", "Env", "Envelope Combinations", GH_ParamAccess.list);
            pManager.AddGenericParameter("h_List", "List", "List", GH_ParamAccess.list);
            pManager.AddGenericParameter("Error", "Err", "Error message if constructing mesh failed." + ggGHBasic.v21obsolete(), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            bool obj = false;
            GH_StructModel model = null;
            DA.GetData(0, ref model);
            // A true Refresh both triggers the extraction below and sets mAnalysis. A false or
            // missing value leaves mAnalysis as it was.
            if (DA.GetData(1, ref obj))
                if (obj)
                    mAnalysis = true;
            // Without the button or Refresh, nothing is set and the outputs stay empty for this
            // solution. The null check sits inside this gate, so a missing model is reported only
            // when extraction is requested.
            if (ButtonActivate() || obj) {
                if (model == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Model");
                    return;
                }
                // Fresh lists on every run mean no result carries over from an earlier solution.
                List<ZenviNia.Structure.StructNode> nodes = new List<ZenviNia.Structure.StructNode>();
                List<ZenviNia.Structure.Elements.IStructBeam> beams = new List<ZenviNia.Structure.Elements.IStructBeam>();
                List<SAPArea> plates = new List<SAPArea>();
                List<ZenviNia.Structure.StructMaterial> materials = new List<ZenviNia.Structure.StructMaterial>();
                List<StructPropSec> Sec = new List<StructPropSec>();
                List<Struct2DProp> prop2D = new List<Struct2DProp>();
                List<ZenviNia.Structure.StructLists.StructList> lists = new List<ZenviNia.Structure.StructLists.StructList>();
                List<StructLoadCaseCombination> LCCs = new List<StructLoadCaseCombination>();
                List<SAPLoadPattern> LPs = new List<SAPLoadPattern>();
                List<SAPLoadCase> LCs = new List<SAPLoadCase>();
                List<string> warnings = new List<string>();
                // Whatever extractModelCOM adds to these lists is sent out. Its argument order
                // puts lists, then load patterns, analysis cases and combinations, which differs
                // from the declaration order above, so any change must follow the call's own
                // order.
                pelnoVan.extractModelCOM(nodes, beams, plates, materials, Sec, prop2D, lists, LPs, LCs, LCCs, warnings);
                // Each warning is raised as an error, but the extracted data is still written to
                // the outputs.
                foreach (string s in warnings)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, s);
                // Output 0 is the same input model object, unchanged.
                DA.SetData(0, model);
                // Each list is mapped item by item into its goo wrapper. Output indices follow the
                // registration order, with patterns at 7, analysis cases at 8, combinations at 9
                // and lists at 11.
                DA.SetDataList(1, nodes.ConvertAll(x => new GH_StructNode(x)));
                DA.SetDataList(2, beams.ConvertAll(x => new GH_StructBeam(x)));
                DA.SetDataList(3, plates.ConvertAll(x => new GH_SAPAreaGoo(x)));
                DA.SetDataList(4, materials.ConvertAll(x => new GH_StructMaterial(x)));
                DA.SetDataList(5, Sec.ConvertAll(x => new GH_StructPropSec(x)));
                DA.SetDataList(6, prop2D.ConvertAll(x => new GH_Struct2dProp(x)));
                DA.SetDataList(7, LPs.ConvertAll(x => new GH_LoadCase(x)));
                DA.SetDataList(8, LCs.ConvertAll(x => new GH_AnalysisCase(x)));
                DA.SetDataList(9, LCCs.ConvertAll(x => new GH_LoadCaseCombo(x)));
                DA.SetDataList(11, lists.ConvertAll(x => new GH_List(x)));
            }
        }
        #region IO
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
            return base.Write(writer);
        }
        /// <summary>
        /// This fixed GUID identifies the component type in saved definitions. Changing it would
        /// stop existing files from matching this class.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("39a5fac4-c70c-468d-8bd3-eb1ad74b5ae6"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thc; } }
        #endregion
    }
}
