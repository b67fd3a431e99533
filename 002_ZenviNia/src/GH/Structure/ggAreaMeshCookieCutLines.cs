/*
 * Builds cookie-cut mesh options for area objects inside Grasshopper. The component reads a
 * cookie-cut flag, an element size, an optional guide list and four division flags. It hands them
 * to SAPMeshOptions.CookieCutLines and outputs the result wrapped in GH_SAPMeshOptions. The
 * element size is converted from CAD units by SolviFen.mScaleFromCAD before the call. The output
 * is assigned only when the CookieCut input delivers a value.
 */
using System;
using System.Reflection;

using Grasshopper.Kernel;

using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

using static ZenviNia.GHLocalization;

namespace ZenviNia.GH.Structure
{
    public class ggAreaMeshCookieCutLines : ggGHCompStructureAttributes 
    {
        /// <summary>
        /// The internal name is the component prefix plus the class name without its first two
        /// characters, giving "AreaMeshCookieCutLines". The display name and description come from
        /// the localized PS_AreaMesh keys.
        /// </summary>
        public ggAreaMeshCookieCutLines()
            : base(ggGHConstants.ComponentPrefix + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2),  tGH.UI("PS_AreaMesh.Name"), tGH.UI("PS_AreaMesh.Description"))
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        /// <summary>
        /// SolveInstance reads these inputs by position 0 to 6, so reordering them here means
        /// changing every index there.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("CookieCut", tGH.UIn("PS_AreaMeshCookieCut.CookieCut"), tGH.UDe("PS_AreaMeshCookieCut.CookieCut"), GH_ParamAccess.item,false);
            pManager.AddNumberParameter("ElementSize", tGH.UIn("PS_AreaMeshMaxArea.ElementSize"), tGH.UDe("PS_AreaMeshMaxArea.ElementSize"), GH_ParamAccess.item, -1);
            pManager.AddGenericParameter("DivGuides", tGH.UIn("PS_AreaMesh.DivGuides"), tGH.UDe("PS_AreaMesh.DivGuides"), GH_ParamAccess.item);
            pManager.AddBooleanParameter("DivObjects", tGH.UIn("PS_AreaMesh.DivObjects"), tGH.UDe("PS_AreaMesh.DivObjects"), GH_ParamAccess.item,false);
            pManager.AddBooleanParameter("DivAreas", tGH.UIn("PS_AreaMesh.DivAreas"), tGH.UDe("PS_AreaMesh.DivAreas"), GH_ParamAccess.item,false);
            pManager.AddBooleanParameter("DivEdges", tGH.UIn("PS_AreaMesh.DivEdges"), tGH.UDe("PS_AreaMesh.DivEdges"), GH_ParamAccess.item,false);
            pManager.AddBooleanParameter("DivIntersect", tGH.UIn("PS_AreaMesh.DivIntersect"), tGH.UDe("PS_AreaMesh.DivIntersect"), GH_ParamAccess.item,false);

            // Inputs 1 and 2 (ElementSize and DivGuides) become optional. CookieCut at index 0
            // stays required.
            for (int i = 1; i < 3; i++)
                pManager[i].Optional = true;
            // The four division flags at indices 3 to 6 are optional too, so each one falls back
            // to false.
            for (int i = 3; i < 7; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", tGH.UIn("PS_AreaMeshCookieCut.Options"), tGH.UDe("PS_AreaMeshCookieCut.Options"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // If index 1 yields nothing, this -1 is kept and scaled like any other size, so it
            // reaches CookieCutLines still negative.
            double elementSize = -1;
            {
                bool cookie = false;
                // When no CookieCut value can be read, GetData returns false, the whole block is
                // skipped and the output stays empty.
                if (DA.GetData(0, ref cookie))
                {
                    DA.GetData(1, ref elementSize);
                    ZenviNia.Structure.StructLists.StructList guides = null;
                    // The guides arrive wrapped in GH_List. The "as" cast leaves guides null both
                    // when the input is empty and when the wrapped value is not a StructList.
                    GH_List list = null;
                    if (DA.GetData(2, ref list))
                        guides = list.Value as ZenviNia.Structure.StructLists.StructList;

                    // GetData leaves a variable unchanged when it fails, so any flag it cannot
                    // read stays false.
                    bool divObjects = false, divAreas =false, divEdges =false, divIntersect = false;
                    DA.GetData(3, ref divObjects);
                    DA.GetData(4, ref divAreas);
                    DA.GetData(5, ref divEdges);
                    DA.GetData(6, ref divIntersect);

                    // Only the element size is scaled. The guides and flags pass through
                    // unchanged, in the order CookieCutLines expects: guides, cookie, size, then
                    // the four flags.
                    SAPMeshOptions meshOptions = SAPMeshOptions.CookieCutLines(guides,cookie,elementSize*SolviFen.SolviFen.mScaleFromCAD, divObjects, divAreas, divEdges, divIntersect);
                    DA.SetData(0, new GH_SAPMeshOptions(meshOptions));
                }
            }
        }
        /// <summary>
        /// Serialization defers entirely to the base class, so the component stores no state of its
        /// own.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Saved Grasshopper documents find this component by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{f7243db6-93a5-4744-9a6b-fdbb053bf653}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ecc; } }
    }
}
