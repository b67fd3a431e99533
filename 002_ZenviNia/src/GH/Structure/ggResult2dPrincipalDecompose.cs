/*
 * Grasshopper component that splits one principal stress result set for 2d elements into nine
 * outputs. SolveInstance reads the input and returns without output when the read fails or the
 * wrapped value is null. Otherwise it copies each field straight to its output, with no conversion
 * or reordering. IDs, locations, stress magnitudes and their direction vectors go out as lists,
 * while the case, component and unit go out as single items.
 */
using System;
using System.Collections.Generic;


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
    public class ggResult2dPrincipalDecompose : GH_Component
    {
        public ggResult2dPrincipalDecompose( ) : base(nameof(ggResult2dPrincipalDecompose).Substring(5), nameof(ggResult2dPrincipalDecompose).Substring(5), "Decomposes a list of 2d Principal Stress results into their components", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access, so each principal stress result set is decomposed in its own solve.
            pManager.AddGenericParameter("Principal Stress Results", "PS", "List of Element2d Principal Stress Results", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
      pManager.AddIntegerParameter("List of Element2d ID", "ID", "List of Element2d ID", GH_ParamAccess.list);
      pManager.AddTextParameter("Load Case", "Case", "Load Case", GH_ParamAccess.item);
      pManager.AddTextParameter("Result Component", "Component", "Result Component", GH_ParamAccess.item);
      pManager.AddTextParameter("Unit of result", "Unit", "Unit of result", GH_ParamAccess.item);
      // Locations, stresses and directions are filled from lists below, so like the IDs they are
      // list outputs, one entry per sampling point.
      pManager.AddPointParameter("Locations", "Loc", "Locations", GH_ParamAccess.list);
      pManager.AddNumberParameter("Maximum Principal Stress", "Max", "Maximum Principal Stress", GH_ParamAccess.list);
      pManager.AddNumberParameter("Minimum Principal Stress", "Min", "Minimum Principal Stress", GH_ParamAccess.list);
      pManager.AddVectorParameter("Direction for maximum Principal Stress", "DirMax", "Direction for maximum Principal Stress", GH_ParamAccess.list);
      pManager.AddVectorParameter("Direction for minimum Principal Stress", "DirMin", "Direction for minimum Principal Stress", GH_ParamAccess.list);
    }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSetPrincipalStress res = null;
            if (DA.GetData(0, ref res))
            {
                ZenviNia.Structure.Results.ResultSet2dElementsPrincipalStress ps = res.Value;
                // The goo can be read and still wrap no result set; this check leaves all outputs
                // empty in that case instead of dereferencing null.
                if (ps != null)
                {
            DA.SetDataList(0, ps.mIDs);
            DA.SetData(1, ps.mCase);
            DA.SetData(2, ps.mResult);
            DA.SetData(3, ps.mUnit);
            // The lists are passed on unchanged, so whatever index pairing the result set keeps
            // between locations, stresses and directions carries over to the outputs.
            DA.SetDataList(4, ps.mLocations);
            DA.SetDataList(5, ps.mStressMax);
            DA.SetDataList(6, ps.mStressMin);
          DA.SetDataList(7, ps.mDirMax);
          DA.SetDataList(8, ps.mDirMin);
          }
        }
  }
        /// <summary>
        /// This adds nothing to the base serialization, since the component holds no fields of its
        /// own to save.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Fixed identifier that saved definitions use to find this component; changing it detaches
        /// existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b1d07496-421c-49a1-964c-9d34a9b2fd3d");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.thb;
    }
}
