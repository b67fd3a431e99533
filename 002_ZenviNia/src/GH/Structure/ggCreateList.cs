/*
 * Gathers structural items from one flattened input list and sorts their IDs into three sets:
 * nodes, beams and finite elements. It then asks pelnoVan to allocate a single named StructList
 * from those sets, together with the group options and colour. Each allocated list ID goes into
 * mExistData. ClearData releases those IDs through pelnoVan before the component's data is reset,
 * so every solve owns exactly the lists it created. Failures are reported as runtime error
 * messages, and the output is left unset.
 */
#pragma warning disable CA2213 // Disposable fields should be disposed
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using GH_IO;
using GH_IO.Types;
using GH_IO.Serialization;
using Rhino.NodeInCode;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using static Grasshopper.Kernel.GH_Convert;
using Rhino.Geometry;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.StructLists;

namespace ZenviNia.GH.Structure
{
    public class ggCreateList : ggGHCompStructureElement
    {
        public ggCreateList(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription) { }
        public ggCreateList() : base(ggGHConstants.ComponentPrefix + "STList", "STL", "") { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("List", "List", "List", GH_ParamAccess.list); }

        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("NamedItems", "NamedItems", "Named Items", GH_ParamAccess.list);
            // Flattening merges every branch of an input tree into one list, so each solve
            // produces a single StructList.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Options", "Opt", "Options", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddIntegerParameter("Model", "Model", "Model", GH_ParamAccess.item, -1);
            pManager[3].Optional = true;
            pManager.AddColourParameter("Color", "Color", "Color", GH_ParamAccess.item, Color.Empty);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Declared outside the try block so the catch handler can report the node IDs gathered
            // before a failure. For example, nodes 3 and 7 give "3 7 ".
            string sEID = "";
            try
            {
                string sName = "";
                List<IGH_Goo> geom = new List<IGH_Goo>();
                DA.GetDataList(0, geom);
                DA.GetData(1, ref sName);
                // Hash sets collapse repeated inputs, so an item wired in twice contributes its ID
                // once.
                HashSet<int> mNodes = new HashSet<int>();
                HashSet<int> mBeams = new HashSet<int>();
                HashSet<int> mFiniteElems = new HashSet<int>();
                for (int i = 0; i < geom.Count; i++)
                {
                    IGH_Goo val = geom[i];
                    // Nodes are always added. Beams are added only when valid. SAP areas and
                    // finite elements share one set. Any other goo type is ignored without a
                    // message.
                    if (val is GH_StructNode)
                    {
                        mNodes.Add((val as GH_StructNode).Value.ID);
                        sEID += (val as GH_StructNode).Value.ID.ToString() + " ";
                    }
                    else if (val is GH_StructBeam)
                    {
                        if ((val as GH_StructBeam).IsValid)
                            mBeams.Add((val as GH_StructBeam).Value.ID);
                    }
                    else if (val is GH_SAPAreaGoo)
                    {
                        mFiniteElems.Add((val as GH_SAPAreaGoo).Value.ID);
                    }
                    else if (val is GH_StructFiniteElement)
                    {
                        mFiniteElems.Add((val as GH_StructFiniteElement).Value.ID);
                    }
                }
                // If Options is not connected, GetData leaves this default-constructed instance in
                // place, and its Value is passed on unchanged.
                GH_GroupOptions item3 = new GH_GroupOptions();
                DA.GetData(2, ref item3);
                // Color.Empty is kept when no colour arrives.
                GH_Colour color = new GH_Colour(Color.Empty);
                DA.GetData(4, ref color);
                List<GH_List> res = new List<GH_List>();
                {
                    // A new list is allocated on every solve. Recording its ID straight away lets
                    // ClearData release it even if a later step throws.
                    ZenviNia.Structure.StructLists.StructList sl = pelnoVan.allocateList(1, sName, mNodes, mBeams, mFiniteElems, item3.Value, color.Value);
                    mExistData.Add(sl.ID);
                    res.Add(new GH_List(sl));
                }
                // At this point res always holds exactly one entry, so the output is set whenever
                // allocation did not throw.
                if (res.Count > 0)
                    DA.SetDataList(0, res);
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, sEID); AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message); AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.StackTrace); }
        }
        /// <summary>
        /// Releases every list this component allocated since the last clear. Without this step the
        /// lists would stay held in pelnoVan across recomputes. The base clear runs last.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseList(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// No extra state is serialized; allocated lists are rebuilt on the next solve.
        /// </summary>
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid => new Guid("b8aa8206-ac78-4677-be02-3a65a1443728");
        protected override Bitmap Icon => Properties.Resources.tlh;
    }
}
