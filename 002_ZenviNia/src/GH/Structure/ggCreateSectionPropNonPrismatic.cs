/*
 * A Grasshopper component builds a non-prismatic section from paired lists of start and end
 * section properties, one segment per pair. It pads or generates every per-segment list to the
 * pair count and passes them all to pelnoVan.allocateTaperedSection. The ID of each allocated
 * section is kept in mExistData. ClearData hands every recorded ID to
 * pelnoVan.releaseSectionProperty before emptying the list, so allocations are held only until the
 * component's data is next cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using Rhino.Geometry;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;


namespace ZenviNia.GH.Structure
{
    public class ggCreateSectionPropNonPrismatic : ggGHCompStructureAttributeFrame, ggGHFirstSolve
    {
        public ggCreateSectionPropNonPrismatic() : base(ggGHConstants.ComponentPrefix + "CreateSection", "NonPrismatic", "Create Non Prismatic Section Property") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        public override void ClearData()
        {
            // The IDs are released before base.ClearData runs; mExistData is the only record of
            // them here.
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseSectionProperty(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Section Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Modifiers", "Mod", "Section Modifiers (i.e. ggSectionModifier)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Start SectionProperty", "S", "Structural Section Property for Start  (i.e. ggSectionMaterial", GH_ParamAccess.list);
            pManager.AddGenericParameter("End SectionProperty", "E", "Structural Section Property for End (i.e. ggSectionMaterial", GH_ParamAccess.list);
            pManager.AddNumberParameter("Lengths", "L", "Section Lengths measured form Start to End", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Absolute", "A", "Lengths are Absolute", GH_ParamAccess.list, true);
            pManager.AddIntegerParameter("Cold Formed Flanges", "F", "0:None\n1:Start\n2:End\n3:Both", GH_ParamAccess.list, 0);
            pManager.AddIntegerParameter("Cold Formed Lips", "L", "0:None\n1:Start\n2:End\n3:Both", GH_ParamAccess.list, 0);
            // Only Name and the start and end lists are required. Absolute, Flanges and Lips carry
            // defaults and are padded below rather than rejected.
            pManager[1].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Section", "S", "Structural Section", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String gName = new GH_String("");
            if (!DA.GetData(0, ref gName)) 
                return;
            // When no modifiers are supplied, a default-constructed StructPropSec.Parameters is
            // used.
            GH_StructPropSecParameters mod = new GH_StructPropSecParameters(new StructPropSec.Parameters());
            DA.GetData(1, ref mod);
            List<GH_StructPropSec> start = new List<GH_StructPropSec>(), end = new List<GH_StructPropSec>();
            if (!DA.GetDataList(2, start) || !DA.GetDataList(3, end))
                    return;
            // An empty start list is an error, and so are start and end lists of different length;
            // for example, 3 start and 2 end sections stop the solve here.
            if (start.Count < 1 || start.Count != end.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please ensure Start and End Section Properties are the same length");
                return;
            }
            List<GH_Number> gLengths = new List<GH_Number>();
            // Without Lengths, the segments get evenly spaced fractions i/n ending at 1. With 4
            // sections the list is 0.25, 0.5, 0.75, 1.0.
            if (!DA.GetDataList(4, gLengths))
                for (int i = 1; i <= start.Count; i++)
                    gLengths.Add(new GH_Number(((double)(i))/start.Count));
            if (gLengths.Count != start.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please provide either a Lengths for each of the Section Property");
                return;
            }
            List<GH_Boolean> gAbsolute = new List<GH_Boolean>();
            DA.GetDataList(5, gAbsolute);
            // Absolute is padded with true, so one default true applies to every segment. Entries
            // beyond the section count are skipped by the loop below but still passed on whole.
            if (gAbsolute.Count < start.Count)
                for (int i = gAbsolute.Count; i < start.Count; i++)
                    gAbsolute.Add(new GH_Boolean(true));
            double scale = SolviFen.SolviFen.mScaleFromCAD;
            List<double> lengths = new List<double>();
            for (int i = 0; i < gLengths.Count; i++)
            {
                double d = gLengths[i].Value;
                // An absolute length is used as given; a relative one is multiplied by the scale
                // factor. With a factor of 0.001, a relative 2000 becomes 2.
                if (gAbsolute[i].Value)
                    lengths.Add(d);
                else
                    lengths.Add(scale * d);
            }
            List<GH_Integer> gFlanges = new List<GH_Integer>();
            List<GH_Integer> gLips = new List<GH_Integer>();
            DA.GetDataList(6, gFlanges);
            DA.GetDataList(7, gLips);
            // Short flange and lip lists are padded with 1 up to the section count.
            if (gFlanges.Count < start.Count)
                for (int i = gFlanges.Count; i < start.Count; i++)
                    gFlanges.Add(new GH_Integer(1));
            if (gLips.Count < start.Count)
                for (int i = gLips.Count; i < start.Count; i++)
                    gLips.Add(new GH_Integer(1));
            // Each flange and lip integer becomes a Variation as the input minus one, so an input
            // of 1 becomes underlying value 0. Section entries whose Value is not a SAPSect become
            // null through the as cast.
            StructPropSec prop = pelnoVan.allocateTaperedSection(gName.Value, start.ConvertAll(x => x.Value as SAPSect), end.ConvertAll(x => x.Value as SAPSect), lengths, gAbsolute.ConvertAll(x => x.Value), gFlanges.ConvertAll(x => (SapSectNonPrismatic.Variation)(x.Value - 1)), gLips.ConvertAll(x => (SapSectNonPrismatic.Variation)(x.Value - 1)), mod.Value);
            // A null result leaves the output empty and records nothing to release.
            if (prop == null)
                return;

            mExistData.Add(prop.ID);
            DA.SetData(0, new GH_StructPropSec(prop));
        }
        public override Guid ComponentGuid { get { return new Guid("08cf7c85-0978-421b-b022-8bc9d4c34713"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
    }
}
