/*
 * Grasshopper component that assembles a named load-case combination from a mixed list of analysis
 * cases and other combinations, each with an optional factor. SolveInstance sorts the inputs by
 * kind and routes each factor to the list for its kind. It then passes both sets to
 * pelnoVan.allocateCaseCombination with the chosen combination type and a text. The new
 * combination's ID is kept in mExistData. ClearData releases each kept ID through
 * pelnoVan.releaseCaseCombination before the base data is cleared.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using System.Linq;

namespace ZenviNia.GH.Structure
{

  public class ggLoadCombination : ggGHComp
    {
        public ggLoadCombination()
          : base(gg.ggt + gg.ggs[212], gg.ggl[163], gg.ggs[217], gg.ggc, gg.ggSubCategoryPrefix + gg.ggs[213])
        { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is the required combination name.
            global::System.Int32 index2 = pManager.AddTextParameter(gg.ggl[536], gg.ggl[190], gg.ggl[536], GH_ParamAccess.item);
            // Input 1 accepts both analysis cases and combinations, so one combination can nest
            // others.
            global::System.Int32 index0 = pManager.AddGenericParameter(gg.ggl[556], gg.ggl[182], gg.ggl[556], GH_ParamAccess.list);
            // Input 2 holds the factors, matched by list position to input 1; it may be shorter or
            // left empty.
            global::System.Int32 index1 = pManager.AddNumberParameter(gg.ggl[183], gg.ggl[162], gg.ggl[181], GH_ParamAccess.list);
            // The type input starts at LinearAdditive and offers every
            // StructLoadCaseCombination.Type name as a selectable value.
            global::ZenviNia.GH.Structure.ParamLoadComboType inp0 = new global::ZenviNia.GH.Structure.ParamLoadComboType();
            inp0.SetPersistentData(new object[] { new GH_LoadComboType(StructLoadCaseCombination.Type.LinearAdditive) });
            string[] inp1 = Enum.GetNames(typeof(StructLoadCaseCombination.Type));
            ggGHBasic.AddNamedValues(inp0, inp1);
            global::System.Int32 index3 = pManager.AddParameter(inp0, gg.ggl[164], gg.ggl[168], gg.ggl[169] + ggGHBasic.createOptionString(inp1), GH_ParamAccess.item);
            global::System.Int32 opt4 = pManager.AddTextParameter(gg.ggl[2], gg.ggl[190], gg.ggl[2], GH_ParamAccess.item, "");
            // Only the factor list and the trailing text are optional; the name, cases and type
            // must be supplied.
            pManager[2].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            global::System.Int32 index0 = pManager.AddGenericParameter(gg.ggl[8], gg.ggl[120], gg.ggl[122], GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string nm = null;
            // A missing name or an empty case list ends the solution without output.
            if (!DA.GetData<string>(0, ref nm))
                return;
            List<IGH_Goo> cases = new List<IGH_Goo>();
            if (!DA.GetDataList<IGH_Goo>(1, cases))
                return;
            List<GH_Number> vals = new List<GH_Number>();
            bool valsSpecified = DA.GetDataList(2, vals);
            StructLoadCaseCombination.Type type = StructLoadCaseCombination.Type.LinearAdditive;
            int ind = 0;
            // Without data on input 3 the type stays LinearAdditive; otherwise the integer read is
            // taken as the type.
            if (DA.GetData(3, ref ind))
            {
                try
                {
                    type = (StructLoadCaseCombination.Type)ind;
                }
                catch (Exception) { }
            }
            GH_String s = new GH_String();
            DA.GetData<GH_String>(4, ref s);
            List<StructAnalysisCase> analysisCases = new List<StructAnalysisCase>();
            List<StructLoadCaseCombination> combos = new List<StructLoadCaseCombination>();
            List<double> caseFactors = new List<double>();
            List<double> comboFactors = new List<double>();
            // Factors are matched by position in the input list, not by position within each kind.
            // With inputs [case, combo, case] and factors [1.2, 1.5, 0.9], caseFactors gets 1.2
            // and 0.9 and comboFactors gets 1.5.
            for (int j = 0; j < cases.Count; j++)
            {
                if (cases[j] is GH_LoadCaseCombo)
                {
                    combos.Add((StructLoadCaseCombination)((GH_LoadCaseCombo)cases[j]).Value);
                    // An item past the end of the factor list adds its case or combination without
                    // a factor, so the factor lists can end up shorter than the item lists.
                    if (j < vals.Count)
                        comboFactors.Add(vals[j].Value);
                }
                else if (cases[j] is GH_AnalysisCase)
                {
                    analysisCases.Add((StructAnalysisCase)((GH_AnalysisCase)cases[j]).Value);
                    if (j < vals.Count)
                        caseFactors.Add(vals[j].Value);
                }
                else
                {
                    // A single item of any other kind aborts the whole combination with an error,
                    // even when earlier items were valid.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gg.kge[411]);
                    return;
                }
            }
            // Analysis cases and nested combinations arrive in separate lists, each with its own
            // list of factors, plus the text from input 4.
            StructLoadCaseCombination combo = pelnoVan.allocateCaseCombination(1, nm, type, analysisCases, caseFactors, combos, comboFactors, s.Value);
            // The ID is stored so that ClearData can release this combination later.
            mExistData.Add(combo.ID);
            DA.SetData(0, new GH_LoadCaseCombo(combo));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(gg.ggl.GetGuidText(557)); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources._113;
            }
        }
        public override void ClearData()
        {
            // Every ID recorded since the last clear is released one by one, and the list is then
            // emptied so no ID is released twice.
            for (int i = 0; i < mExistData.Count; i++)
            {
                int id = mExistData[i];
                pelnoVan.releaseCaseCombination(id);
            }
            mExistData.Clear();
            base.ClearData();
        }
    }
}
