/*
 * Grasshopper component that opens a load-case combination back up into its parts. It outputs the
 * combination's ID and name, then two pairs of outputs. One pair is the case factors with the
 * analysis cases, which Cases() returns as SAPLoadCase and which are wrapped as GH_AnalysisCase.
 * The other pair is the combination factors with the nested combinations, each wrapped as
 * GH_LoadCaseCombo. It only reads the combination and records no IDs.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class ggDecomposeCombo : ggGHComp
    {
        public ggDecomposeCombo()
          : base(gg.ggt + gg.ggs[218], gg.ggl[147], gg.ggl[148], gg.ggc, gg.ggSubCategoryPrefix + gg.ggs[214])
        { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The single input must hold a GH_LoadCaseCombo; anything else makes GetData fail and
            // nothing is output.
            global::System.Int32 index0 = pManager.AddGenericParameter(gg.ggl[412], gg.ggl[406], gg.ggl[405], GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            global::System.Int32 index0 = pManager.AddIntegerParameter(gg.ggl[31], gg.ggl[11], gg.ggl[31], GH_ParamAccess.item);
            global::System.Int32 index1 = pManager.AddTextParameter(gg.ggl[98], gg.ggl[104], gg.ggl[98], GH_ParamAccess.item);
            // Outputs 2 and 3 carry the analysis-case factors and the cases, and outputs 4 and 5
            // the combination factors and the nested combinations.
            global::System.Int32 opt2 = pManager.AddNumberParameter(gg.ggl[150], gg.ggl[128], gg.ggl[129], GH_ParamAccess.list);
            global::System.Int32 opt3 = pManager.AddGenericParameter(gg.ggl[133], gg.ggl[607], gg.ggl[92], GH_ParamAccess.list);
            global::System.Int32 opt4 = pManager.AddNumberParameter(gg.ggl[553], gg.ggl[128], gg.ggl[129], GH_ParamAccess.list);
            global::System.Int32 opt5 = pManager.AddGenericParameter(gg.ggl[587], gg.ggl[607], gg.ggl[587], GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LoadCaseCombo lc = null;
            if (!DA.GetData<GH_LoadCaseCombo>(0, ref lc))
                return;
            ZenviNia.Structure.StructLoads.StructLoadCaseCombination combo = lc.Value as ZenviNia.Structure.StructLoads.StructLoadCaseCombination;
            DA.SetData(0, combo.ID);
            DA.SetData(1, combo.Name);
            // The factor lists are output as stored; since factors are optional when a combination
            // is built, a factor list can hold fewer entries than its item list.
            DA.SetDataList(2, combo.mFactorsCases);
            // Each SAPLoadCase from Cases() is wrapped as a GH_AnalysisCase in its original order.
            DA.SetDataList(3, combo.Cases().ConvertAll(new Converter<SAPLoadCase, GH_AnalysisCase>(m => new GH_AnalysisCase(m))));
            DA.SetDataList(4, combo.mFactorsCombos);
            // Each nested combination from Combos() is wrapped as a GH_LoadCaseCombo, so it can be
            // fed back into this component to open further levels.
            DA.SetDataList(5, combo.Combos().ConvertAll(new Converter<StructLoadCaseCombination, GH_LoadCaseCombo>(m => new GH_LoadCaseCombo(m))));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(gg.ggl.GetGuidText(608)); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources._113;
            }
        }
    }
}
