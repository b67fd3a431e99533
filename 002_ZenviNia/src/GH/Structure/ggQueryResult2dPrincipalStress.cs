/*
 * Grasshopper component that queries principal stress results for 2d area elements across several
 * load cases or combinations. SolveInstance reads the areas, then the load aggregates, and copies
 * each aggregate's ID into a list kept in step with the aggregates. An empty ID list raises an
 * error. Otherwise the optional Results2d options are read, and each aggregate yields one
 * GH_ResultsExtract from pelnoVan.createResult2dPrincipalStress over all area IDs. No output is
 * set when either of the first two reads fails.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using ZenviNia.Structure.Elements;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Eto.Drawing;
using Grasshopper.GUI;
using Colour = System.Drawing.Color;
using System.Windows.Forms;
using ZenviNia.Structure;

using Grasshopper;
using Grasshopper.GUI.Canvas;
using Rhino;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Parameters.Hints;
using ZenviNia.Properties;
using System.Security.Policy;
using GH_IO.Serialization;
using Eto.Forms;
using Grasshopper.Kernel.Special;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggQueryResult2dPrincipalStress : GH_Component
    {
        public ggQueryResult2dPrincipalStress() : base(nameof(ggQueryResult2dPrincipalStress).Substring(5)+ " 0" + ".13797", nameof(GH_ResultsExtract) + " For 2d", "Queries the slurry of analysis results in sap to determine 2d Element Principal Stress Results", ggGHConstants.Category, nameof(ggQueryResult2dPrincipalStress).Substring(5))
        {   }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams( GH_InputParamManager pManager ) {
            pManager.AddGenericParameter("Element2ds for which results need to be queried", "Areas", "Element2ds for which results need to be queried", GH_ParamAccess.list);
      // Grafting gives each area its own branch, so each solve normally handles one area.
      pManager[0].DataMapping = GH_DataMapping.Graft;
      pManager.AddGenericParameter("Load cases or combinations for which results need to be queried", "Analysis", "Load cases or combinations for which results need to be queried", GH_ParamAccess.list);
      pManager.AddGenericParameter("Results2d Options", "Options", "Results2d Options", GH_ParamAccess.item);
      // Options may be left unconnected; SolveInstance then falls back to a default-constructed
      // GH_Results2dOptions.
      pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("analysis results for the specified Element2ds", "Results", "analysis results for the specified Element2ds", GH_ParamAccess.item);
    }
        protected override void SolveInstance( IGH_DataAccess DA ) {
            List<GH_SAPAreaGoo> areaGoos = new List<GH_SAPAreaGoo>();
            if (DA.GetDataList<GH_SAPAreaGoo>(0, areaGoos)) {
                List<GH_LoadAggregate> loadaggregates = new List<GH_LoadAggregate>();
                bool b = DA.GetDataList<GH_LoadAggregate>(1, loadaggregates);
                if (b) {
          List<int> analysisIDs = new List<int>(loadaggregates.Count);
          for (int i = 0; i < loadaggregates.Count; i++)
            analysisIDs.Add(loadaggregates[i].Value.ID);
          // Reached when the aggregate list was read but holds no items; with zero IDs there is
          // nothing to query, so an error is shown and no output is set.
          if (analysisIDs.Count < 1)
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No analysis results found");
          else {
            GH_Results2dOptions options = new GH_Results2dOptions();
            // If the optional input is empty, options keeps the instance built just above, so
            // options itself is not null when its Value is read below.
            DA.GetData<GH_Results2dOptions>(2, ref options);
            List<int> areaIDs = new List<int>(areaGoos.Count);
            for (int i = 0; i < areaGoos.Count; i++)
              areaIDs.Add(areaGoos[i].Value.ID);
            List<GH_ResultsExtract> extracts = new List<GH_ResultsExtract>();
            for (int i = 0; i < loadaggregates.Count; i++)
              extracts.Add(new GH_ResultsExtract(pelnoVan.createResult2dPrincipalStress(areaIDs, analysisIDs[i], options.Value, loadaggregates[i] is GH_LoadCaseCombo)));
            DA.SetDataList(0, extracts);
          }
        }
      }
    }
        public override bool Write(GH_IWriter writer) {
    return base.Write(writer);
  }
        /// <summary>
        /// Fixed identifier by which saved definitions find this component; it must stay unchanged
        /// for existing files to load it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b1d07496-421c-49a1-964c-9d34a9b2fd3e");
        protected override System.Drawing.Bitmap Icon =>
    Resources.thb;
  }
}
