/*
 * Looks up a structural section by the text on its single input and outputs it wrapped as
 * GH_StructPropSec. When the lookup through pelnoVan.findSection returns null, the component
 * reports an error naming the requested text and outputs nothing.
 */
using System;
using System.Drawing;

using Rhino.Geometry;
using Rhino.FileIO;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component to find section profile based on section name
    /// </summary>
    public class ggFindSectionProperty : ggGHCompStructureAttributeFrame
    {
        public ggFindSectionProperty() : base(ggGHConstants.ComponentPrefix + "Section", "FindS", "Find a structural section by its name") { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Section", "Sec", "Section", GH_ParamAccess.item); }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddTextParameter("Name", "N", "Filename of section property text (SAP2000) or XML (Etabs)", GH_ParamAccess.item); }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string filename = "";
            // The return value is not checked, so with no input connected the lookup still runs on
            // the initial value of filename.
            DA.GetData<string>(0, ref filename);
            StructPropSec prop = pelnoVan.findSection(filename);
            // A null result ends the solve before SetData, which leaves the output empty for this
            // iteration.
            if (prop == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, filename + " unable to find");
                return;
            }
            DA.SetData(0, new GH_StructPropSec(prop));
        }
        public override Guid ComponentGuid { get { return new Guid("87c293a4-0639-49bd-aab0-9c90510bf2e6"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
}
