/*
 * Grasshopper component that unpacks one 2d element result set into its parts. SolveInstance sends
 * the element IDs out as a list and the case, component and unit as single items. It turns the
 * nested node and value lists into two data trees. Each inner list becomes one branch whose last
 * index is its position in the outer list, so node branch i and value branch i are built from
 * entries at the same index. Maximum and minimum are passed through as items, and no output is set
 * when the input is not a GH_ResultSet2dElements.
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
    public class ggResult2dDecompose : GH_Component
    {
        public ggResult2dDecompose( ) : base(nameof(ggResult2dDecompose).Substring(5), nameof(ggResult2dDecompose).Substring(5), "Decomposes a list of 2d Element results into their components ID, Case, Component and Result value", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access, so SolveInstance runs once per incoming result set; the list in the
            // description refers to the data inside a single set.
            pManager.AddGenericParameter("Result2d", "R2d", "List of Element2d Result", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
      pManager.AddIntegerParameter("List of Element2d ID", "ID", "List of Element2d ID", GH_ParamAccess.list);
      // These three text outputs use item access, so the strings are set directly without the
      // one-element list wrapping the 1d decomposer uses.
      pManager.AddTextParameter("Load Case", "Case", "Load Case", GH_ParamAccess.item);
      pManager.AddTextParameter("Result Component", "Component", "Result Component", GH_ParamAccess.item);
      pManager.AddTextParameter("Unit of result", "Unit", "Unit of result", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Nodes", "N", "Nodes from which results obtained", GH_ParamAccess.tree);
      pManager.AddNumberParameter("Requested Result values at each Node", "Result", "Requested Result values at each Node", GH_ParamAccess.tree);
      pManager.AddNumberParameter("Maximum value", "Value", "Maximum value", GH_ParamAccess.item);
      pManager.AddNumberParameter("Minimum value", "Value", "Minimum value", GH_ParamAccess.item);
    }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSet2dElements result2d = null;
            if (DA.GetData(0, ref result2d))
            {
                ZenviNia.Structure.Results.ResultSet2dElements res = result2d.Value;
                DA.SetDataList(0, res.mIDs);
                DA.SetData(1, res.mCase);
                DA.SetData(2, res.mResult);
                DA.SetData(3, res.mUnit);
                GH_Structure<GH_Integer> treeNodes = new GH_Structure<GH_Integer>();
                for (int i = 0; i < res.mNodes.Count; i++)
                {
                    var nodes = res.mNodes[i];
                    // Each node ID is wrapped as GH_Integer because GH_Structure only holds goo
                    // types.
                    List<GH_Integer> temp = new List<GH_Integer>(nodes.Count);
                    for (int j = 0; j < nodes.Count; j++)
                        temp.Add(new GH_Integer(nodes[j]));
                    // Branches are {i} paths appended to the target path of this iteration, so
                    // results from several input items keep separate branch paths.
                    treeNodes.AppendRange(temp, DA.ParameterTargetPath(4).AppendElement(i));
                }
                DA.SetDataTree(4, treeNodes);
                GH_Structure<GH_Number> treeRes = new GH_Structure<GH_Number>();
                for(int i = 0; i < res.mResults.Count; i++)
                {
                    var val = res.mResults[i];
                    List<GH_Number> temp = new List<GH_Number>(val.Count);
                    for (int j = 0; j < val.Count; j++)
                        temp.Add(new GH_Number(val[j]));
                    // This follows the same path rule as the node tree: a result set with two node
                    // lists and two value lists gives branches {p;0} and {p;1} in both outputs,
                    // where p is this solve's target path.
                    treeRes.AppendRange(temp, DA.ParameterTargetPath(5).AppendElement(i));
                }
                DA.SetDataTree(5, treeRes);
                // The extremes are taken as stored on the result set rather than derived from the
                // value tree.
                DA.SetData(6, res.mMax);
                DA.SetData(7, res.mMin);
            }
        }
        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Fixed identifier by which saved definitions reattach to this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b1d07496-421c-49a1-964c-9d34a9b2f097");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.thb;
    }
}
