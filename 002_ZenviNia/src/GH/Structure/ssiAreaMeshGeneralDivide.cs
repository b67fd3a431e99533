using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Every GH component inherits from the GH_Component object.
    /// </summary>
    public class ssiAreaMeshGeneralDivide : ggGHCompStructureAttributes
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ssiAreaMeshGeneralDivide() : base(ggGHConstants.ComponentPrefix + "AreaMeshGeneralDivide", "MeshDivide", "General Area Mesh Division Options")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // MinSize is the only required input; without it the component produces no output.
            pManager.AddNumberParameter("MinSize", "MinSize (Optional)", "Minimum Mesh Size", GH_ParamAccess.item, 0);
            // -1 means "not provided"; it is still multiplied by the scale factor before being
            // passed on, e.g. -1 with a scale of 0.001 becomes -0.001.
            pManager.AddNumberParameter("MaxSize", "MinSize (Optional)", "Maximum Mesh Size, default=minSize or -1 if not provided", GH_ParamAccess.item, -1);
            // Only a StructList is accepted; any other list type leaves the points null.
            pManager.AddGenericParameter("Points", "Points (Optional)", "Must be provided if no lines provided", GH_ParamAccess.item);
            pManager.AddBooleanParameter("ExistingMeshMapSkip", "MapToAreaSkip (Optional)", "Mapped Mesh Flag - Skip attempting to map existing mesh, temporary property", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("MeshAreaSkip", "MapToAreaSkip (Optional)", "Mesh Area flag - Skip meshing the area, temporary property", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("CheckPointsOnArea", "CheckPointsOnArea (Optional)", "Flag-Skip checking points are on border, temporary property", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("CheckLinesAreSeparated", "CheckPointsOnArea (Optional)", "Flag-Skip checking lines are not on border, temporary property", GH_ParamAccess.item, false);

            // The list marks input 0 as required by leaving it out.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAPMeshOptionsParam", "SAPMeshOptionsParams", "Structural Mesh Option Creation", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.GH_Number oMinSize = null;
            // Starts at -1 so an unconnected MaxSize keeps the "not provided" marker.
            Grasshopper.Kernel.Types.GH_Number oMaxSize = new Grasshopper.Kernel.Types.GH_Number(-1);
            if (!DA.GetData(0, ref oMinSize))
                return;
            DA.GetData(1, ref oMaxSize);
            GH_List p = null;
            StructList pts = null;
            // The `as` check keeps pts null for list values that are not a StructList.
            if (DA.GetData(2, ref p) && p.Value as StructList != null)
                pts = p.Value as StructList;
            Grasshopper.Kernel.Types.GH_Boolean oExistingMap = new Grasshopper.Kernel.Types.GH_Boolean(false);
            Grasshopper.Kernel.Types.GH_Boolean oSkipArea = new Grasshopper.Kernel.Types.GH_Boolean(false);
            Grasshopper.Kernel.Types.GH_Boolean oCheckPointsOnArea = new Grasshopper.Kernel.Types.GH_Boolean(false);
            Grasshopper.Kernel.Types.GH_Boolean oCheckLinesAreSeparated = new Grasshopper.Kernel.Types.GH_Boolean(false);
            DA.GetData(3, ref oExistingMap);
            DA.GetData(4, ref oSkipArea);
            DA.GetData(5, ref oCheckPointsOnArea);
            DA.GetData(6, ref oCheckLinesAreSeparated);
            // Sizes are converted from CAD to model units here, e.g. a MinSize of 500 with a scale
            // of 0.001 becomes 0.5; the four flags are passed on unchanged.
            ZenviNia.Structure.SAP.SAPMeshOptions atts = ZenviNia.Structure.SAP.SAPMeshOptions.GeneralAreaDivide(pts, oMaxSize.Value * SolviFen.SolviFen.mScaleFromCAD, (oMinSize as Grasshopper.Kernel.Types.GH_Number).Value * SolviFen.SolviFen.mScaleFromCAD, oExistingMap.Value, oSkipArea.Value, oCheckPointsOnArea.Value, oCheckLinesAreSeparated.Value);
            DA.SetData(0, new GH_SAPMeshOptions(atts));
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // You can add image files to your project resources and access them like this:
                return Properties.Resources.areaMeshGeneralDivide;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("26ea252f-9a2a-4019-916a-60011d68bf9b"); }
        }
    }
}
