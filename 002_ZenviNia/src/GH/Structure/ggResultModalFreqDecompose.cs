/*
 * Unpacks one modal-frequency result set into fifteen separate Grasshopper outputs. These are the
 * analysis case name, per-mode lists of mode numbers, periods, frequencies, circular frequencies,
 * eigenvalues, modal masses and stiffnesses, six lists of vectors for participation factors and
 * mass ratios, and a tree of mode-shape points. RegisterOutputParams fixes the output order and
 * SolveInstance writes to those same indices, so the two must change together. Only the mode-shape
 * points are multiplied by SolviFen.mScaleToCAD; every other value passes through as stored in the
 * result set.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.Results;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ggResultModalFreqDecompose : GH_Component
    {
        public ggResultModalFreqDecompose()
          : base(ggGHConstants.ComponentPrefix + "Decompose Modal Results"," Decompose Modal Results", "Decompose Modal Results", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A generic input lets the custom GH_ResultSetModalFreqs value arrive; its type is
            // checked only when SolveInstance reads it into that type.
            pManager.AddGenericParameter("Modal Results", "ModalResults", "Grasshopper GH_ResultSetModalFreqs", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Indices follow registration order: 0 is the case name, 1 to 13 are per-mode lists,
            // and 14 is the shape tree. The SetData calls in SolveInstance address outputs by
            // these numbers.
            pManager.AddTextParameter("Analysis Case", "Case", "Analysis Case", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Modes", "Modes", "Modes", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal periods", "Periods", "Modal periods", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal Frequencies", "Freqs", "Modal Frequencies", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal Circular Frequencies", "CircFreqs", "Modal Circular Frequencies", GH_ParamAccess.list);
            pManager.AddNumberParameter("Eigen Values", "Eigen", "Eigen Values", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal Masses Calculated", "ModalMass", "Modal Masses Calculated", GH_ParamAccess.list);
            pManager.AddNumberParameter("Modal Stiffness Calculated", "ModalStiff", "Modal Stiffness Calculated", GH_ParamAccess.list);
            pManager.AddVectorParameter("Modal Participation Factors XYZ", "Translation Participation Factors", "Translation Participation Factors", GH_ParamAccess.list);
            pManager.AddVectorParameter("Modal Participation Factors ZYX", "Rotation Participation Factors", "Rotation Participation Factors", GH_ParamAccess.list);
            pManager.AddVectorParameter("Modal Translation Mass Participating Ratios XYZ", "Translation Mass Participating Ratios", "Translation Mass Participating Ratios", GH_ParamAccess.list);
            pManager.AddVectorParameter("Modal Translation Accumulative Mass Ratios XYZ", "Translation Cummulative Mass Participating Ratios", "Translation Cummulative Mass Participating Ratios", GH_ParamAccess.list);
            pManager.AddVectorParameter("Modal Rotation Mass Participating Ratios XYZ", "Rotation Mass Participating Ratios", "Rotation Mass Participating Ratios", GH_ParamAccess.list);
            pManager.AddVectorParameter("Modal Rotation Accumulative Mass Ratios XYZ", "Rotation Cummulative Mass Participating Ratios", "Rotation Cummulative Participating Ratios", GH_ParamAccess.list);
            // Tree access puts each mode's shape points in its own branch instead of one flat
            // list.
            pManager.AddPointParameter("Modal Shapes ", "Shapes", "Grasshopper Datatree indexed by modes", GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSetModalFreqs d = null;
            if (!DA.GetData(0, ref d))
                return;
            ResultSetModalFreq r = d.Value;
            // The scale factor is read once per solve and applied only to the mode-shape points
            // written to output 14.
            double s = SolviFen.SolviFen.mScaleToCAD;
            DA.SetData(0, new GH_String(r.mCase));
            // Each list is converted on its own, so output lengths follow the stored lists and are
            // not checked against each other or against the mode count.
            DA.SetDataList(1, new List<GH_Integer>(r.mModes.ConvertAll((x) => new GH_Integer(x))));
            DA.SetDataList(2, new List<GH_Number>(r.mPeriods.ConvertAll((x) => new GH_Number(x))));
            DA.SetDataList(3, new List<GH_Number>(r.mFreqs.ConvertAll((x) => new GH_Number(x))));
            DA.SetDataList(4, new List<GH_Number>(r.mCircFreqs.ConvertAll((x) => new GH_Number(x))));
            DA.SetDataList(5, new List<GH_Number>(r.mEigens.ConvertAll((x) => new GH_Number(x))));
            DA.SetDataList(6, new List<GH_Number>(r.mModalMass.ConvertAll((x) => new GH_Number(x))));
            DA.SetDataList(7, new List<GH_Number>(r.mModalStiff.ConvertAll((x) => new GH_Number(x))));
            // Vector outputs keep the X, Y and Z components exactly as stored; GH_Vector wraps
            // each vector without scaling.
            DA.SetDataList(8, new List<GH_Vector>(r.mTranslationParticipationFactors.ConvertAll((x) => new GH_Vector(x))));
            DA.SetDataList(9, new List<GH_Vector>(r.mRotationParticipationFactors.ConvertAll((x) => new GH_Vector(x))));
            DA.SetDataList(10, new List<GH_Vector>(r.mTranslationMassParticipatingRatios.ConvertAll((x) => new GH_Vector(x))));
            DA.SetDataList(11, new List<GH_Vector>(r.mTranslationMassAccumulativeParticipatingRatios.ConvertAll((x) => new GH_Vector(x))));
            DA.SetDataList(12, new List<GH_Vector>(r.mRotationMassParticipatingRatios.ConvertAll((x) => new GH_Vector(x))));
            DA.SetDataList(13, new List<GH_Vector>(r.mRotationMassAccumalativeParticipatingRatios.ConvertAll((x) => new GH_Vector(x))));
            Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Point> tree = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Point>();
            // Branches are built under the target path of input 0 so that results from different
            // solve iterations land in separate branches. Mode i goes to that path with i
            // appended, so an input path {0;1} gives mode 2 the branch {0;1;2}.
            Grasshopper.Kernel.Data.GH_Path path = DA.ParameterTargetPath(0);
            for (int i = 0; i < r.mModeShapes.Count; i++)
                tree.AppendRange(r.mModeShapes[i].ConvertAll((x) => new Grasshopper.Kernel.Types.GH_Point(s * x)), path.AppendElement(i));
            DA.SetDataTree(14, tree);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override Guid ComponentGuid => new Guid("4dd57147-c5a4-46b6-91f6-27e15329c5d6");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.tgw;
    }
}
