/*
 * Builds perimeter-point mesh options for area objects and holds two components that do so. The
 * current component reads eight inputs and forwards them to SAPMeshOptions.PerimeterPoints, after
 * converting the mesh size from CAD units. The hidden older variant reads only three inputs and
 * passes a distance of 0 with all division flags false. Both wrap the result in GH_SAPMeshOptions.
 * Neither sets an output unless its first two boolean inputs can be read.
 */
using System;
using System.Reflection;

using Grasshopper.Kernel;

using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

using static ZenviNia.GHLocalization;

namespace ZenviNia.GH.Structure
{
    public class ggAreaMeshPerimPoints : ggGHCompStructureAttributes 
    {
        /// <summary>
        /// The internal name is the prefix plus the class name without its first two characters,
        /// giving "AreaMeshPerimPoints".
        /// </summary>
        public ggAreaMeshPerimPoints()
            : base(ggGHConstants.ComponentPrefix + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2), tGH.UI("PS_AreaMeshPerimPoints.Name"), tGH.UI("PS_AreaMeshPerimPoints.Description"))
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        /// <summary>
        /// SolveInstance reads these inputs by index, but not in this order: DivGuides at index 3
        /// is read after the flags at 4 to 7.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("LocalAxes", tGH.UIn("PS_AreaMesh.LocalAxes"), tGH.UDe("PS_AreaMesh.LocalAxes"), GH_ParamAccess.item,false);
            pManager.AddBooleanParameter("SplitAtPoints", tGH.UIn("PS_AreaMeshPerimPoints.SplitAtPoints"), tGH.UDe("PS_AreaMeshPerimPoints.SplitAtPoints"), GH_ParamAccess.item,false);
            pManager.AddNumberParameter("MeshSize", tGH.UIn("PS_AreaMesh.MeshSize"), tGH.UDe("PS_AreaMesh.MeshSize"), GH_ParamAccess.item,-1);
            pManager.AddGenericParameter("DivGuides", tGH.UIn("PS_AreaMesh.DivGuides"), tGH.UDe("PS_AreaMesh.DivGuides"), GH_ParamAccess.item);
            pManager.AddBooleanParameter("DivObjects", tGH.UIn("PS_AreaMesh.DivObjects"), tGH.UDe("PS_AreaMesh.DivObjects"), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("DivAreas", tGH.UIn("PS_AreaMesh.DivAreas"), tGH.UDe("PS_AreaMesh.DivAreas"), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("DivEdges", tGH.UIn("PS_AreaMesh.DivEdges"), tGH.UDe("PS_AreaMesh.DivEdges"), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("DivIntersect", tGH.UIn("PS_AreaMesh.DivIntersect"), tGH.UDe("PS_AreaMesh.DivIntersect"), GH_ParamAccess.item, false);

            // Every input except LocalAxes at index 0 is optional.
            for (int i = 1; i < 8; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", tGH.UIn("PS_AreaMeshPerimPoints.Plural"), tGH.UIDe("PS_AreaMeshPerimPoints.Plural"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool useUV = false;
            // The LocalAxes input is stored in useUV and passed as PerimeterPoints' second
            // argument.
            if (DA.GetData(0, ref useUV))
            {
                bool split = false;
                // Even though input 1 is optional, failing to read it ends the solve with no
                // output. Its registered default of false normally keeps it readable.
                if (!DA.GetData(1, ref split))
                    return;
                // When MeshSize yields nothing, -1 stays and is scaled, so the value passed on is
                // still negative.
                double maxDistance =-1;
                DA.GetData(2, ref maxDistance);
                bool divObjects = false, divAreas = false, divEdges = false, divIntersect = false;
                DA.GetData(4, ref divObjects);
                DA.GetData(5, ref divAreas);
                DA.GetData(6, ref divEdges);
                DA.GetData(7, ref divIntersect);

                ZenviNia.Structure.StructLists.StructList guides = null;
                GH_List list = null;
                // Guides stay null when the input is empty or does not wrap a StructList.
                if (DA.GetData(3, ref list))
                    guides = list.Value as ZenviNia.Structure.StructLists.StructList;

                // The argument order is guides, useUV, split, then the scaled distance and the
                // four flags. Only the distance is converted from CAD units.
                SAPMeshOptions meshOptions = SAPMeshOptions.PerimeterPoints(guides, useUV, split, maxDistance*SolviFen.SolviFen.mScaleFromCAD, divObjects, divAreas, divEdges, divIntersect);
                DA.SetData(0, new GH_SAPMeshOptions(meshOptions));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("{dea98f56-9bbb-4e9a-a439-aae276d45578}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ecc; } }
    }
    /// <summary>
    /// Keeps an earlier three-input form of the component. Its own GUID lets documents saved with
    /// it still load.
    /// </summary>
    public class ggAreaMeshPerimPoints_OBSOLETE : ggGHCompStructureAttributes
    {
        public ggAreaMeshPerimPoints_OBSOLETE()
            : base(ggGHConstants.ComponentPrefix + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2), tGH.UI("PS_AreaMeshPerimPoints.Name"), tGH.UI("PS_AreaMeshPerimPoints.Description"))
        { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while it still resolves from saved
        /// files.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Only Points at index 2 is optional. UseUV and Split must both yield values.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("UseUV", tGH.UIn("PS_AreaMeshPerimPoints.UseUV"), tGH.UDe("PS_AreaMeshPerimPoints.UseUV"), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Split", tGH.UIn("PS_AreaMeshPerimPoints.Split"), tGH.UDe("PS_AreaMeshPerimPoints.Split"), GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Points", tGH.UIn("opPoints"), tGH.UDe("PS_AreaMeshPerimPoints.Points"), GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", tGH.UIn("PS_AreaMeshPerimPoints.Plural"), tGH.UDe("PS_AreaMeshPerimPoints.Plural"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool useUV = false;
            if (DA.GetData(0, ref useUV))
            {
                bool split = false;
                // Split is nested under UseUV, so the output appears only when both booleans are
                // read.
                if (DA.GetData(1, ref split))
                {
                    ZenviNia.Structure.StructLists.StructList lst = null;
                    GH_List list = null;
                    if (DA.GetData(2, ref list))
                        lst = list.Value as ZenviNia.Structure.StructLists.StructList;

                    // The distance is fixed at 0 and all four division flags at false. The points
                    // list is passed as the guides argument.
                    SAPMeshOptions meshOptions = SAPMeshOptions.PerimeterPoints(lst, useUV, split,0,false,false,false,false);
                    DA.SetData(0, new GH_SAPMeshOptions(meshOptions));
                }
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// This GUID is distinct from the current component's, so both kinds can coexist in one
        /// document.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{bb7477f0-2595-43ec-866e-e78b30ecb39d}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ecc; } }
    }
}
