/*
 * Grasshopper component that splits a node result set into its parts for further use. The single
 * input must be a GH_ResultSetNode. Its ResultSetNode value is read field by field: the IDs, the
 * case, the result and unit texts, the per-node result vectors, and the maximum and minimum
 * vectors. It derives from GH_Component instead of ggGHComp and creates nothing, so it keeps no
 * IDs and has nothing to release.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Linq;
using ZenviNia.Structure;
using ZenviNia.Structure.Results;

namespace ZenviNia.GH.Structure
{

  public class ggResultNodeDecompose : GH_Component
    {
        public ggResultNodeDecompose()
          : base(gg.ggt + gg.ggs[210], gg.ggl[278], gg.ggl[179], gg.ggc, gg.ggSubCategoryPrefix + gg.ggs[211])
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The only input is the node result set, one item per solution.
            pManager.AddGenericParameter(gg.ggl[202], gg.ggl[437], gg.kge[260], GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 lists the IDs and output 4 lists the vectors; outputs 1 to 3 carry single
            // texts and outputs 5 and 6 single vectors.
            global::System.Int32 index0 = pManager.AddIntegerParameter(gg.ggl[186], gg.ggl[167], gg.ggl[186], GH_ParamAccess.list);
            global::System.Int32 index1 = pManager.AddTextParameter(gg.ggl[13], gg.ggl[8], gg.ggl[13], GH_ParamAccess.item);
            global::System.Int32 index2 = pManager.AddTextParameter(gg.ggl[10], gg.ggl[20], gg.ggl[10], GH_ParamAccess.item);
            global::System.Int32 index3 = pManager.AddTextParameter(gg.ggl[51], gg.kge[72], gg.ggl[51], GH_ParamAccess.item);
            global::System.Int32 index4 = pManager.AddVectorParameter(gg.kge[74], gg.kge[220], gg.kge[74], GH_ParamAccess.list);
            global::System.Int32 index5 = pManager.AddVectorParameter(gg.ggl[459], gg.ggl[228], gg.ggl[459], GH_ParamAccess.item);
            global::System.Int32 index6 = pManager.AddVectorParameter(gg.ggl[434], gg.ggl[228], gg.ggl[434], GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSetNode res = null;
            // Input that is missing or not a GH_ResultSetNode ends the solution with no output.
            if (!DA.GetData<GH_ResultSetNode>(0, ref res))
                return;
            ResultSetNode ret = res.Value as ResultSetNode;
            DA.SetDataList(0, ret.mIDs);
            DA.SetData(1, ret.mCase);
            DA.SetData(2, ret.mResult);
            DA.SetData(3, ret.mUnit);
            // Each entry of mResults is wrapped as a GH_Vector in its original order, and the list
            // is pre-sized to that count.
            List<GH_Vector> ghvs = new List<GH_Vector>(ret.mResults.Count);
            for (int i = 0; i < ret.mResults.Count; i++)
                ghvs.Add(new GH_Vector(ret.mResults[i]));
            DA.SetDataList(4, ghvs);
            // The maximum goes to output 5 and the minimum to output 6, even though both outputs
            // share one description.
            DA.SetData(5, ret.mMax);
            DA.SetData(6, ret.mMin);
        }

        /// <summary>
        /// Writing only delegates to the base class, so no extra state is saved with the component.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(gg.ggl.GetGuidText(542)); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources._83;
            }
        }
    }
}
