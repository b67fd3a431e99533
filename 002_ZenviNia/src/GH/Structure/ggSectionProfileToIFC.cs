/*
 * Turns a structural profile into an IFC profile definition and outputs it as a JSON string. The
 * profile is built inside a new, otherwise empty IFC database, with the second input passed as the
 * scale argument of GetIFC. A null result is reported as an error and produces no output.
 */
using System;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class ggSectionProfileToIFC : ggGHCompStructureAttributeFrame
    {
        public ggSectionProfileToIFC() : base(ggGHConstants.ComponentPrefix + "Section IFC", "SecIFC", "Obtain JSON string for IFC") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "P", "Structural property", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Length", GH_ParamAccess.item, 1.0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("JSON", "JSON", "JSON String", GH_ParamAccess.item); }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructProfileShape prop = null;
            // If the input cannot be converted to GH_StructProfileShape, GetData returns false and
            // the solve ends without a message.
            if (!DA.GetData<GH_StructProfileShape>(0, ref prop))
                return;
            double scale = 1;
            if (!DA.GetData<double>(1, ref scale))
                return;
            // Each solve creates its own DatabaseIfc, so nothing built here is shared between
            // iterations.
            Ifc.IfcProfileDef profile = prop.Value.GetIFC(new Ifc.DatabaseIfc(), scale);
            if (profile == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input");
                return;
            }
            string json = profile.ToJSON();
            DA.SetData(0, json);
        }
        public override Guid ComponentGuid { get { return new Guid("657B67E3-2953-4EAE-87E5-BDA2B12E0E07"); } }
        protected override System.Drawing.Bitmap Icon { get { return global::ZenviNia.Properties.Resources.thl; } }
    }
}
