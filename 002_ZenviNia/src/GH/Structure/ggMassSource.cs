/*
 * Grasshopper component that builds a mass-source definition from a name, self-mass and
 * additional-mass switches, optional load cases with multipliers, and a gravity flag.
 * SolveInstance constructs a SAPMassSource and sets it on the output wrapped in GH_MassSource. It
 * then registers it through pelnoVan.allocateMassSource and stores its ID in mExistData. ClearData
 * releases each stored ID one at a time through pelnoVan.releaseMassSource, rather than as a
 * batch, before emptying the list.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.Structure
{
    public class ggMassSource : ggGHComp
    {
        public ggMassSource() : base(ggGHConstants.ComponentPrefix + "12. Materials¦Structure", "ggMassSource", "Assign Mass Source", ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return Grasshopper.Kernel.GH_Exposure.primary; }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Self Mass", "SM", "Include model self-mass? Defults to true", Grasshopper.Kernel.GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Additional Mass", "AM", "Include additional mass? Defults to true", Grasshopper.Kernel.GH_ParamAccess.item, true);
            pManager.AddGenericParameter("Load Cases", "LC", "Load Case(s) MultiplierGood", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddNumberParameter("Multipliers", "M", "Multipliers on each Case", Grasshopper.Kernel.GH_ParamAccess.list);
            // The default passed here is false.
            pManager.AddBooleanParameter("Gravity", "G", "Include gravity in the calculation? Defults to true", Grasshopper.Kernel.GH_ParamAccess.item, false);
            ((pManager as Grasshopper.Kernel.GH_Component.GH_ParamManager)[3]).Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Mass Source", "MS", "Mass Source created", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            string name = "";
            // The name is the only input whose absence stops the method; every other input has a
            // default or is optional.
            if(DA.GetData(0, ref name))
            {
                bool mass = true;
                DA.GetData(1, ref mass);
                bool add = true;
                DA.GetData(2, ref add);
                List<GH_LoadCase> lcs = new List<GH_LoadCase>();
                // The lc flag is set to true only when input 3 delivers a list; it is passed to
                // SAPMassSource together with the patterns and factors.
                bool lc = false;
                List<ZenviNia.Structure.SAP.SAPLoadPattern> patterns = new List<ZenviNia.Structure.SAP.SAPLoadPattern>();
                List<double> factors = new List<double>();
                if(DA.GetDataList(3, lcs))
                {
                    lc = true;
                    List<double> doubles = new List<double>();
                    // The multiplier list may be shorter or longer than the case list; entries
                    // beyond the case count are ignored.
                    DA.GetDataList(4, doubles);
                    patterns =new List<ZenviNia.Structure.SAP.SAPLoadPattern>(lcs.Count);
                    factors = new List<double>(lcs.Count);
                    for (int i = 0; i < lcs.Count; i++)
                    {
                        patterns.Add(lcs[i].Value);
                        // Missing multipliers default to 1; for example, three cases with
                        // multipliers [0.5] give factors [0.5, 1, 1].
                        if (i < doubles.Count)
                            factors.Add(doubles[i]);
                        else
                            factors.Add(1);
                    }
                }
                bool gravity = false;
                DA.GetData(5, ref gravity);
                // When no load cases are given, patterns and factors are empty lists, not null.
                ZenviNia.Structure.SAP.SAPMassSource ms = new ZenviNia.Structure.SAP.SAPMassSource(name, mass, add, lc, gravity, patterns, factors);
                GH_MassSource source = new GH_MassSource(ms);
                DA.SetData(0, source);
                // The output is set before the mass source is registered, and its ID is recorded
                // so that ClearData can release it.
                pelnoVan.allocateMassSource(ms, false);
                mExistData.Add(ms.ID);
            }
        }
        public override Guid ComponentGuid { get => new Guid("d5e486be-e502-43fd-9c96-907b14c1e773");        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.AreaLoad;
        public override void ClearData()
        {
            // Each recorded ID is released separately through releaseMassSource before the list is
            // cleared.
            for (int i = 0; i < mExistData.Count; i++)
            {
                int id = mExistData[i];
                pelnoVan.releaseMassSource(id);
            }
            mExistData.Clear();
            base.ClearData();
        }
    }
}
