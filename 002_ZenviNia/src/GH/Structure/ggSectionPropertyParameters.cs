using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Every GH component inherits from the GH_Component object.
    /// </summary>
    public class ggSectionPropertyParameters : ggGHCompStructureAttributeCurve
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ggSectionPropertyParameters() : base(ggGHConstants.ComponentPrefix + "SectionPropertyParameters", "SectParam", "Creates")
        {
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SectionPropertyParam", "SectionPropertyParams", "Structural Sectional Property Creation", GH_ParamAccess.item);
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Color.Empty is the default when no colour is connected.
            pManager.AddColourParameter("Colour", "Colour", "Colour", GH_ParamAccess.item, Color.Empty);
            pManager.AddGenericParameter("SectionProperty", "Sect", "Section Property", GH_ParamAccess.item);
            pManager.AddGenericParameter("SectionParameters", "SectParams", "OPTIONAL Section Parameters", GH_ParamAccess.item);
            // The slab material name is passed through as text.
            pManager.AddTextParameter("MaterialConcretSlab", "ConS", "OPTIONAL Concrete Slab Material Name.", GH_ParamAccess.item, "");
            // This text is parsed as a Guid in SolveInstance, not used as a name.
            pManager.AddTextParameter("MaterialConcretRebar", "ConR", "OPTIONAL Concrete Reinforcing Material Name.", GH_ParamAccess.item, "");
            // The default haunch length is 0.01 in model units multiplied by the CAD scale, e.g. a
            // scale of 1000 gives 10.
            pManager.AddNumberParameter("BeamHaunchLength", "HaunchLength", "OPTIONAL Concrete Haunch Length.", GH_ParamAccess.item, .01 * SolviFen.SolviFen.mScaleToCAD);
            // Material names and haunch length have defaults, so only the first three inputs are
            // marked optional.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Same default as the haunch input, used if that input yields no value.
            double length = .01 * SolviFen.SolviFen.mScaleToCAD;
            GH_Colour gC = new GH_Colour();
            StructPropSec.Section_Analysis def = null;
            GH_PropSecMod section = new GH_PropSecMod();
            // The insertion point is always centroid; no input changes it.
            ZenviNia.Structure.SAP.SAPSect.Cardinal cardinal = ZenviNia.Structure.SAP.SAPSect.Cardinal.CENTROID;
            DA.GetData(0, ref gC);
            if(DA.GetData(1, ref section))
                def = section.Value;
            GH_FramePropConcreteDesignAtts gAtts = null;
            ZenviNia.Structure.Design.SAPDesignConcreteElementAtts atts = null;
            if (DA.GetData(2, ref gAtts))
                atts = gAtts.Value;
            string mat = "", mats = "";
            DA.GetData(3, ref mat);
            DA.GetData(4, ref mats);
            DA.GetData(5, ref length);
            // A fresh Guid is used when the rebar text is empty or cannot be parsed, so each solve
            // without a valid Guid produces a different ID.
            Guid id = Guid.NewGuid();
            try
            {
                // Parse failures are swallowed, which leaves the freshly generated Guid in place.
                if (!string.IsNullOrEmpty(mats))
                    id = new Guid(mats);
            }
            catch (Exception)
            { }
            // def and atts stay null when their optional inputs are missing and are passed on as
            // null.
            GH_StructPropSecParameters gP = new GH_StructPropSecParameters(new StructPropSec.Parameters(def, mat, id, length, gC.Value, cardinal, atts));
            DA.SetData(0, gP);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // You can add image files to your project resources and access them like this:
                return ZenviNia.Properties.Resources.iSectionParameter;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("ae3f6bf6-4e16-4b82-80dc-2ffbc49c4915"); }
        }
    }
}
