/*
 * Grasshopper component that unpacks one 1d element result set into separate outputs.
 * SolveInstance copies the element IDs as a list and wraps the single case, component and unit
 * strings as one-item lists. It rebuilds the nested position and value lists as data trees: each
 * inner list of mPos or mResults becomes one branch, numbered by its index under the current
 * target path. The maximum and minimum are emitted as single items. Nothing is set when the input
 * cannot be read as GH_ResultSet1dElements.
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
    public class ggResult1dDecompose : GH_Component
    {
        public ggResult1dDecompose( ) : base(nameof(ggResult1dDecompose).Substring(5)+" 0" + ".19711", nameof(ggResult1dDecompose).Substring(5), "Decomposes a list of 1d Element results into their components ID, Case, Component and Result value", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access means one result set per solve; when a list arrives, Grasshopper calls
            // SolveInstance once for each item.
            pManager.AddGenericParameter("Result1d", "R1d", "List of Element1d Result", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
      pManager.AddIntegerParameter("List of Element1d ID", "ID", "List of Element1d ID", GH_ParamAccess.list);
      pManager.AddTextParameter("Load Case", "Case", "Load Case", GH_ParamAccess.list);
      pManager.AddTextParameter("Result Component", "Component", "Result Component", GH_ParamAccess.list);
      pManager.AddTextParameter("Unit of result", "Unit", "Unit of result", GH_ParamAccess.list);
      pManager.AddNumberParameter("Position", "Pos", "Position as fractional distance along element (0-1)", GH_ParamAccess.list);
      pManager.AddNumberParameter("Requested Result values at each position", "Result", "Requested Result values at each position", GH_ParamAccess.tree);
      pManager.AddNumberParameter("Maximum value", "Value", "Maximum value", GH_ParamAccess.item);
      pManager.AddNumberParameter("Minimum value", "Value", "Minimum value", GH_ParamAccess.item);
    }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSet1dElements result1d = null;
            if (DA.GetData(0, ref result1d))
            {
                ZenviNia.Structure.Results.ResultSet1dElements res = result1d.Value;
                DA.SetDataList(0, res.mIDs);
                // Case, component and unit are single strings on the result set, but their outputs
                // are lists, so each is wrapped in a one-element list.
                DA.SetDataList(1, new List<GH_String>() { new GH_String(res.mCase) });
                DA.SetDataList(2, new List<GH_String>() { new GH_String(res.mResult) });
                DA.SetDataList(3, new List<GH_String>() { new GH_String(res.mUnit) });
                GH_Structure<GH_Number> treePos = new GH_Structure<GH_Number>();
                for(int i = 0; i < res.mPos.Count; i++)
                {
                    var tmp = res.mPos[i];
                    List<GH_Number> list = new List<GH_Number>(tmp.Count);
                    for (int j = 0; j < tmp.Count; j++)
                        list.Add(new GH_Number(tmp[j]));
                    // Appending i to the target path keeps branches from different solves apart:
                    // with target path {0} and three position lists, the branches are {0;0}, {0;1}
                    // and {0;2}.
                    treePos.AppendRange(list, DA.ParameterTargetPath(4).AppendElement(i));
                }
                DA.SetDataTree(4, treePos);
                GH_Structure<GH_Number> treeRes = new GH_Structure<GH_Number>();
                for(int i = 0; i < res.mResults.Count; i++)
                {
                    var tmp = res.mResults[i];
                    List<GH_Number> list = new List<GH_Number>(tmp.Count);
                    for (int j = 0; j < tmp.Count; j++)
                        list.Add(new GH_Number(tmp[j]));
                    // This uses the same path scheme as the position tree, so branch i in both
                    // trees comes from entry i of its outer list.
                    treeRes.AppendRange(list, DA.ParameterTargetPath(5).AppendElement(i));
                }
                DA.SetDataTree(5, treeRes);
                // Max and min come straight from the result set and are not recomputed from the
                // trees above.
                DA.SetData(6, res.mMax);
                DA.SetData(7, res.mMin);
            }
        }
        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Fixed identifier that saved definitions use to find this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b1d07496-421c-49a1-964c-9d34a9b2f409");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.tgw;
    }
}
