/*
 * A reduced decomposer for modal-frequency results that outputs only the case name and the
 * per-mode lists of mode numbers, periods, frequencies, circular frequencies and eigenvalues. Its
 * six outputs use the same order and indices as the first six outputs of the full decomposer, so
 * wiring for these values can move between the two. Mode shapes, masses, stiffnesses and
 * participation data are left out, and no scale factor is applied.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.Results;

namespace ZenviNia.GH.Structure
{
    public class ggResultModalFreqDecomposeSS : GH_Component
    {
        public ggResultModalFreqDecomposeSS()
          : base(ggGHConstants.ComponentPrefix + "Decompose Modal Results SS", "Decompose Modal Results SS", "Decompose Modal Results SS", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        /// <summary>
        /// Hidden from the toolbar panels; the separate GUID below still lets saved definitions
        /// load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.obscure | GH_Exposure.hidden;


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Modal Results", "ModalResults", "Modal Results", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Analysis Case", "Case", "Analysis Case", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Modes", "Modes", "Modes", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal periods", "Periods", "Modal periods", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal Frequencies", "Freqs", "Modal Frequencies", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal Circular Frequencies", "CircFreqs", "Modal Circular Frequencies", GH_ParamAccess.list);
            pManager.AddNumberParameter("Eigen Values", "Eigen", "Eigen Values", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSetModalFreqs d = null;
            // When no result set is read, the block is skipped and all six outputs stay empty for
            // this iteration.
            if (DA.GetData(0, ref d))
            {
                ResultSetModalFreq r = d.Value;
                // Each list is converted independently, so its length is whatever the result set
                // holds and is not cross-checked against the others.
                DA.SetData(0, new GH_String(r.mCase));
                DA.SetDataList(1, new List<GH_Integer>(r.mModes.ConvertAll((x) => new GH_Integer(x))));
                DA.SetDataList(2, new List<GH_Number>(r.mPeriods.ConvertAll((x) => new GH_Number(x))));
                DA.SetDataList(3, new List<GH_Number>(r.mFreqs.ConvertAll((x) => new GH_Number(x))));
                DA.SetDataList(4, new List<GH_Number>(r.mCircFreqs.ConvertAll((x) => new GH_Number(x))));
                DA.SetDataList(5, new List<GH_Number>(r.mEigens.ConvertAll((x) => new GH_Number(x))));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Saved definitions use this GUID to find the hidden decomposer, so it must stay unchanged
        /// and distinct from the full decomposer's GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("250bab94-3bcb-44b5-8ece-a85ea9492e2a");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.tgw;
    }
}
