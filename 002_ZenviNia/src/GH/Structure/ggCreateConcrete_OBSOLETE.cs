/*
 * Hidden Grasshopper component that turns a standard concrete choice into a structural material.
 * The input value goes to pelnoVan.allocateConcrete, and the result is wrapped as
 * GH_StructMaterial on the single output.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ggCreateConcrete_OBSOLETE : ggGHCompStructureAttributes
    {
        public ggCreateConcrete_OBSOLETE()
          : base(ggGHConstants.ComponentPrefix + "Create Concrete Material", "M_Conc", "Create concrete material")
        {

        }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            ParamStructStandardConcrete p = new ParamStructStandardConcrete();
            // A default GH_StdConcrete stored as persistent data gives the input a value even when
            // nothing is connected.
            p.SetPersistentData(new GH_StdConcrete());
            _ = pManager.AddParameter(p, "_Conc", "std", "Concrete material", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Concrete", "C", "Concrete material", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StdConcrete gr = null;
            // The output is set only when the input can be read; otherwise it stays empty for this
            // solve.
            if (DA.GetData(0, ref gr))
                DA.SetData(0, new GH_StructMaterial(pelnoVan.allocateConcrete(gr.Value)));
        }
        /// <summary>
        /// Saved definitions locate this component by its GUID, so the value must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d3b32ad0-a6a3-434b-aa36-e9528d47480b");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;
    }
}
