/*
 * Builds maximum-area mesh options for area objects. The component reads an element size, a ramp
 * size, an optional guide list and four division flags. It passes them to SAPMeshOptions.MaxArea
 * and outputs the result wrapped in GH_SAPMeshOptions. Both sizes are converted from CAD units
 * with SolviFen.mScaleFromCAD, and nothing is output unless ElementSize yields a value.
 */
using System;
using System.Reflection;

using Grasshopper.Kernel;

using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

using static ZenviNia.GHLocalization;

namespace ZenviNia.GH.Structure
{
    public class ggAreaMeshMaxArea : ggGHCompStructureAttributes 
    {
        /// <summary>
        /// The internal name is the prefix plus the class name minus its first two characters,
        /// giving "AreaMeshMaxArea".
        /// </summary>
        public ggAreaMeshMaxArea()
            : base(ggGHConstants.ComponentPrefix + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2), tGH.UI("PS_AreaMeshMaxArea.Name"), tGH.UI("PS_AreaMeshMaxArea.Description"))
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        /// <summary>
        /// The input positions 0 to 6 are the indices SolveInstance reads, so the two must change
        /// together.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("ElementSize", tGH.UIn("PS_AreaMeshMaxArea.ElementSize"), tGH.UIDe("PS_AreaMeshMaxArea.ElementSize"), GH_ParamAccess.item,0);
            pManager.AddNumberParameter("RampSize", tGH.UIn("PS_AreaMeshRamp.RampSize"), tGH.UIDe("PS_AreaMeshRamp.RampSize"), GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("DivGuides", tGH.UIn("PS_AreaMesh.DivGuides"), tGH.UIDe("PS_AreaMesh.DivGuides"), GH_ParamAccess.item);
            pManager.AddBooleanParameter("DivObjects", tGH.UIn("PS_AreaMesh.DivObjects"), tGH.UDe("PS_AreaMesh.DivObjects"), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("DivAreas", tGH.UIn("PS_AreaMesh.DivAreas"), tGH.UIDe("PS_AreaMesh.DivAreas"), GH_ParamAccess.item,false);
            pManager.AddBooleanParameter("DivEdges", tGH.UIn("PS_AreaMesh.DivEdges"), tGH.UIDe("PS_AreaMesh.DivEdges"), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("DivIntersect", tGH.UIn("PS_AreaMesh.DivIntersect"), tGH.UIDe("PS_AreaMesh.DivIntersect"), GH_ParamAccess.item, false);

            // RampSize and DivGuides at indices 1 and 2 are optional. ElementSize at index 0
            // remains required.
            for (int i = 1; i < 3; i++)
                pManager[i].Optional = true;
            for (int i = 3; i < 7; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", tGH.UIn("PS_AreaMeshMaxArea.Options"), tGH.UDe("PS_AreaMeshMaxArea.Options"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double elementSize = 0;
            // If ElementSize cannot be read, no output is set.
            if (DA.GetData(0, ref elementSize))
            {
                // The ramp size starts equal to the element size, so it falls back to that value
                // whenever GetData on index 1 returns false. With an element size of 2 and no ramp
                // value, both sizes enter the scaling as 2.
                double rampSize = elementSize;
                DA.GetData(1, ref rampSize);
                ZenviNia.Structure.StructLists.StructList objects = null;
                GH_List objs = null;
                // The cast yields null when the wrapped value is not a StructList, and MaxArea
                // then receives null guides.
                if (DA.GetData(2, ref objs))
                    objects = objs.Value as ZenviNia.Structure.StructLists.StructList;
                // Any flag that GetData cannot read keeps its false default.
                bool divObjects = false, divAreas = false, divEdges = false, divIntersect = false;
                DA.GetData(3, ref divObjects);
                DA.GetData(4, ref divAreas);
                DA.GetData(5, ref divEdges);
                DA.GetData(6, ref divIntersect);

                // Both sizes are multiplied by the same CAD scale factor. For example, with a
                // factor s, an element size of 2 and a ramp of 3 become 2s and 3s.
                SAPMeshOptions meshOptions = SAPMeshOptions.MaxArea(objects, elementSize * SolviFen.SolviFen.mScaleFromCAD, rampSize*SolviFen.SolviFen.mScaleFromCAD, divObjects, divAreas, divEdges, divIntersect);
                DA.SetData(0, new GH_SAPMeshOptions(meshOptions));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// This fixed GUID is what saved documents use to locate the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{e189be26-e2d7-4656-8a5f-887b7939879d}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ecc; } }
    }
}
