/*
 * Builds mesh options for general area division from Grasshopper inputs: a required ideal segment
 * size, an optional minimum size, an optional edge subdivision list and four switches.
 * SolveInstance converts both sizes from CAD units with mScaleFromCAD. It then passes every value
 * to SAPMeshOptions.GeneralAreaDivide and puts the result, wrapped in GH_SAPMeshOptions, on the
 * single output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using ZenviNia.SolviFen;
using ZenviNia.Ifc;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;
using CURVE = Rhino.Geometry.Curve;
using POINT = Rhino.Geometry.Point3d;
using SAP = ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggAreaMeshGeneralDivide : ggGHCompStructureAttributes
    {
        public ggAreaMeshGeneralDivide() : base("ggAreaMeshGeneralDivide.", "ggGSegs", "General segment division for areas - offers most flexibility") { }
        /// <summary>
        /// Places the component in the fifth (quinary) exposure group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is the only input not made optional below. Its default of 0 means it yields
            // a value unless a wire delivers no data.
            int i = pManager.AddNumberParameter("IdealSize", "Max", "Ideal length of segments", GH_ParamAccess.item, 0);
            int ii = pManager.AddNumberParameter("MinimumSize", "Min", "Minimum length of segments", GH_ParamAccess.item, -1);
            int v = pManager.AddGenericParameter("SubDivisions", "Sub", "Any subdivisions - single length will result in uniform subdivision", GH_ParamAccess.item);
            int x = pManager.AddBooleanParameter("MaintainCorners", "Co", "If enabled extra segments will try to respect corners", GH_ParamAccess.item, false);
            int y = pManager.AddBooleanParameter("LocalisedMesh", "Lo", "If enabled will automatically refine mesh around loaded areas and point loads", GH_ParamAccess.item, false);
            int z = pManager.AddBooleanParameter("MaintainBoundary", "Bn", "If enabled will enforce edge segmentation to be compatible with other areas attached to shared boundaries", GH_ParamAccess.item, false);
            int zz = pManager.AddBooleanParameter("MaintainBeamNodes", "Bs", "If enabled will enforce edge segmentation to create joints that allow beams connect at intermediate points", GH_ParamAccess.item, false);
            // Inputs 1 to 6 are optional, so the component can solve with only the ideal size.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", "O", "Options for areas", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number ideal = null;
            // Starts at -1, the same value as the MinimumSize default, so an absent minimum still
            // reaches GeneralAreaDivide as -1 before scaling. For example, with mScaleFromCAD at
            // 0.001 it arrives as -0.001.
            GH_Number minimum = new GH_Number(-1);
            // With no ideal size, nothing is computed and the output stays empty.
            if (DA.GetData(0, ref ideal))
            {
                DA.GetData(1, ref minimum);
                GH_List subDisivions = null;
                StructList edgeDivisions = null;
                // If the subdivisions input is missing or its value is not a StructList,
                // edgeDivisions stays null and no error is raised.
                if (DA.GetData(2, ref subDisivions))
                    edgeDivisions = subDisivions.Value as StructList;
                // Each switch starts false, so a missing optional input keeps it off.
                GH_Boolean maintainCorners = new GH_Boolean(false), localisedMesh = new GH_Boolean(false),
                    maintainBoundary = new GH_Boolean(false), maintainBeamNodes = new GH_Boolean(false);
                DA.GetData(3, ref maintainCorners); DA.GetData(4, ref localisedMesh); DA.GetData(5, ref maintainBoundary); DA.GetData(6, ref maintainBeamNodes);

                // Both lengths are multiplied by the same CAD scale factor. For example, an ideal
                // size of 500 with a factor of 0.001 becomes 0.5.
                SAP.SAPMeshOptions opts = SAP.SAPMeshOptions.GeneralAreaDivide(edgeDivisions, ideal.Value * SolviFen.SolviFen.mScaleFromCAD, minimum.Value * SolviFen.SolviFen.mScaleFromCAD, 
                    maintainCorners.Value, localisedMesh.Value, maintainBoundary.Value, maintainBeamNodes.Value);
                DA.SetData(0, new GH_SAPMeshOptions(opts));
            }
        }
        /// <summary>
        /// Adds nothing to the base serialization, so this component writes no extra state of its
        /// own.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("461C1029-0217-474F-9844-4320C8D5FB58"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.areaMeshDivide;
            }
        }
    }
}
