/*
 * Grasshopper component that turns a file path and a material index into a design code object
 * pointing at that file. The object is a SAPDesignCodeByReference wrapped in a GH_DesignCode and
 * is handed to downstream components. Nothing is output until the path input has data, and the
 * material falls back to Steel when the integer input yields nothing.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Structure
{
    public class fensaNoDesignCodeByRef : ggGHCompReference
    {
        public fensaNoDesignCodeByRef() : base(ggGHConstants.ComponentPrefix + "SAP", "SAP Design Code", "Create reference to SAP Design Code")
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.septenary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Reference File", "F", "Absolute or Relative path to file containing " + ggGlobal.SAP + " database tables", GH_ParamAccess.item);
            string[] materials = Enum.GetNames(typeof(SAPDesignCode.Material));
            // The default 0 selects the first name returned by Enum.GetNames, and AddNamedValues
            // attaches those names so the user can pick an entry instead of typing an index.
            pManager.AddIntegerParameter("Material", "M", "Material" + ", enumeration of type: " + ggGHBasic.createOptionString(materials) , GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, materials);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("Design Code", "DC", "SAP Design Code in Structure Design Model", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = "";
            if (DA.GetData(0, ref path))
            {
                int matInt = 0;
                // Steel is kept whenever input 1 gives no value.
                SAPDesignCode.Material mat = SAPDesignCode.Material.Steel;
                if (DA.GetData(1, ref matInt))
                {
                    // An int cast to an enum is not range-checked, so an index such as 7 with
                    // fewer members becomes an unnamed Material value and is passed on as is.
                    try { mat = (SAPDesignCode.Material)matInt; }
                    catch (Exception) { }
                }
                // The path goes in exactly as typed; this component does not resolve relative
                // paths.
                GH_DesignCode gh = new GH_DesignCode(new SAPDesignCodeByReference(path, mat));
                DA.SetData(0, gh);
            }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper matches placed components by this fixed GUID, so changing it stops saved
            // definitions from finding this component.
            get { return new Guid("35c5efcc-386f-40e6-8ff0-b4487632ff4b"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.SAP_DesignCode; } }
    }
}
