/*
 * Builds a gap-link section property from a required name plus up to six per-direction inputs and
 * a set of scalar values, and outputs it wrapped as GH_StructPropSec. Each direction input may be
 * a GH_LinkPropDirParamsGap (such as the one ggLinkPropDirParamsGap produces) or a boolean.
 * SolveInstance sorts these into exists/default flags and per-direction value arrays. It scales
 * the length-like values by SolviFen.mScaleFromCAD and hands everything to
 * pelnoVan.allocatePropertyGapLink in one call. Successful results have their ID recorded in
 * mExistData before being set on the single output.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.Structure
{
    public class ggCreateLinkGapProperty : ggGHCompStructureAttributeCurveLink
    {
        public ggCreateLinkGapProperty() : base(ggGHConstants.ComponentPrefix + StringResources.Get(8936), StringResources.Get(8903), StringResources.Get(8924)) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(StringResources.Get(8880), StringResources.Get(8861), StringResources.Get(8863), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(8826), StringResources.Get(8826), StringResources.Get(8829), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(9209), StringResources.Get(9209), StringResources.Get(8829), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(9122), StringResources.Get(9122), StringResources.Get(8829), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(9136), StringResources.Get(9136), StringResources.Get(8829), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(9139), StringResources.Get(9139), StringResources.Get(8829), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(9142), StringResources.Get(9142), StringResources.Get(8829), GH_ParamAccess.item);
            pManager.AddNumberParameter(StringResources.Get(9097), StringResources.Get(9101), StringResources.Get(9088), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(9010), StringResources.Get(9014), StringResources.Get(8969), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(15547), StringResources.Get(15536), StringResources.Get(15442), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(15362), StringResources.Get(15386), StringResources.Get(15389), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(15838), StringResources.Get(15830), StringResources.Get(15785), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(15722), StringResources.Get(15714), StringResources.Get(15717), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(15654), StringResources.Get(15677), StringResources.Get(15679), GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter(StringResources.Get(16118), StringResources.Get(16075), StringResources.Get(16077), GH_ParamAccess.item, 1.0);
            pManager.AddGenericParameter(StringResources.Get(16011), StringResources.Get(16026), StringResources.Get(16028), GH_ParamAccess.item);
            pManager.AddTextParameter(StringResources.Get(15934), StringResources.Get(8861), StringResources.Get(15934), GH_ParamAccess.item, "");
            // Only input 0, the name, is required; inputs 1 to 16 are optional, so unconnected
            // ones keep their registered defaults or leave the matching local variable at its
            // initial value.
            Params.Input[1].Optional = Params.Input[2].Optional = Params.Input[3].Optional = Params.Input[4].Optional = Params.Input[5].Optional = Params.Input[6].Optional = Params.Input[7].Optional = Params.Input[8].Optional = Params.Input[9].Optional = Params.Input[10].Optional = Params.Input[11].Optional = Params.Input[12].Optional = Params.Input[13].Optional = Params.Input[14].Optional = Params.Input[15].Optional = Params.Input[16].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(16266), StringResources.Get(16281), StringResources.Get(16275), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            string description = "";
            // gu and gv start at 1, the same default as inputs 13 and 14. The other coefficients
            // start at 0.
            double cx = 0, cy = 0, cz = 0, cxx = 0, gu = 1, gv = 1; 
            double modifier = SolviFen.SolviFen.mScaleFromCAD;
            // Without a name nothing is computed and no output or message is produced for this
            // solve.
            if (DA.GetData(0, ref name))
            {
                // Index i of these six variable sets belongs to input i+1. The attrib flag says
                // whether that direction is used, and the group holds its explicit parameters when
                // one was supplied.
                bool attrib0 = false, attrib1 = false, attrib2 = false, attrib3 = false, attrib4 = false, attrib5 = false; 
                IGH_Goo attribute0 = null, attribute1 = null, attribute2 = null, attribute3 = null, attribute4 = null, attribute5 = null; 
                GH_LinkPropDirParamsGap group0 = null, group1 = null, group2 = null, group3 = null, group4 = null, group5 = null;
                double rotation = 0, kui_sm = 0; 
                modifier = SolviFen.SolviFen.mScaleFromCAD;
                IGH_Goo dcap = null;
                // A direction input is accepted in two forms. A GH_LinkPropDirParamsGap marks the
                // direction as used with its own values. Anything else is tried as a boolean
                // through secondary conversion, so a plain true marks the direction as used with
                // default values. Failed conversion posts an error but the solve goes on. The same
                // pattern repeats for the other five directions.
                if (DA.GetData(1, ref attribute0))
                {
                    if (attribute0 is GH_LinkPropDirParamsGap)
                    {
                        group0 = attribute0 as GH_LinkPropDirParamsGap;
                        attrib0 = true;
                    }
                    else if (!GH_Convert.ToBoolean(attribute0, out attrib0, GH_Conversion.Secondary))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14442));
                }
                if (DA.GetData(2, ref attribute1))
                {
                    if (attribute1 is GH_LinkPropDirParamsGap)
                    {
                        group1 = attribute1 as GH_LinkPropDirParamsGap;
                        attrib1 = true;
                    }
                    else if (!GH_Convert.ToBoolean(attribute1, out attrib1, GH_Conversion.Secondary))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14442));
                }
                if (DA.GetData(3, ref attribute2))
                {
                    if (attribute2 is GH_LinkPropDirParamsGap)
                    {
                        group2 = attribute2 as GH_LinkPropDirParamsGap;
                        attrib2 = true;
                    }
                    else if (!GH_Convert.ToBoolean(attribute2, out attrib2, GH_Conversion.Secondary))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14442));
                }
                if (DA.GetData(4, ref attribute3))
                {
                    if (attribute3 is GH_LinkPropDirParamsGap)
                    {
                        group3 = attribute3 as GH_LinkPropDirParamsGap;
                        attrib3 = true;
                    }
                    else if (!GH_Convert.ToBoolean(attribute3, out attrib3, GH_Conversion.Secondary))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14442));
                }
                if (DA.GetData(5, ref attribute4))
                {
                    if (attribute4 is GH_LinkPropDirParamsGap)
                    {
                        group4 = attribute4 as GH_LinkPropDirParamsGap;
                        attrib4 = true;
                    }
                    else if (!GH_Convert.ToBoolean(attribute4, out attrib4, GH_Conversion.Secondary))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14442));
                }
                if (DA.GetData(6, ref attribute5))
                {
                    if (attribute5 is GH_LinkPropDirParamsGap)
                    {
                        group5 = attribute5 as GH_LinkPropDirParamsGap;
                        attrib5 = true;
                    }
                    else if (!GH_Convert.ToBoolean(attribute5, out attrib5, GH_Conversion.Secondary))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14442));
                }
                // Each remaining input is read independently; an empty optional input leaves its
                // variable at the value set above.
                DA.GetData(7, ref rotation);
                DA.GetData(8, ref kui_sm);
                DA.GetData(9, ref cx); 
                DA.GetData(10, ref cy);
                DA.GetData(11, ref cz);
                DA.GetData(12, ref cxx);
                DA.GetData(13, ref gu);
                DA.GetData(14, ref gv);
                DA.GetData(15, ref dcap);
                DA.GetData(16, ref description);
                // attributeExist marks every direction that is used. attributeDefault marks only
                // those that are used but came from a boolean rather than a parameter object. For
                // example, a true boolean on input 3 gives exist true and default true for index
                // 2, while a parameter object on input 1 gives exist true and default false for
                // index 0.
                bool[] attributeExist = new bool[] { attrib0, attrib1, attrib2, attrib3, attrib4, attrib5 };
                bool[] attributeDefault = new bool[] { attrib0 && group0 == null, attrib1 && group1 == null, attrib2 && group2 == null, attrib3 && group3 == null, attrib4 && group4 == null, attrib5 && group5 == null };
                // The per-direction value arrays read Ke, Ce, NonLinear, K and dis from each
                // group. Directions without a parameter object get 0 or false, so all five arrays
                // stay length 6 and aligned with attributeExist.
                double[] distances = new double[] { group0 != null ? group0.Value.Ke : 0, group1 != null ? group1.Value.Ke : 0, group2 != null ? group2.Value.Ke : 0, group3 != null ? group3.Value.Ke : 0, group4 != null ? group4.Value.Ke : 0, group5 != null ? group5.Value.Ke : 0 };
                double[] krs = new double[] { group0 != null ? group0.Value.Ce : 0, group1 != null ? group1.Value.Ce : 0, group2 != null ? group2.Value.Ce : 0, group3 != null ? group3.Value.Ce : 0, group4 != null ? group4.Value.Ce : 0, group5 != null ? group5.Value.Ce : 0 };
                bool[] isNonLinear = new bool[] { group0 != null ? group0.Value.NonLinear : false, group1 != null ? group1.Value.NonLinear : false, group2 != null ? group2.Value.NonLinear : false, group3 != null ? group3.Value.NonLinear : false, group4 != null ? group4.Value.NonLinear : false, group5 != null ? group5.Value.NonLinear : false };
                double[] powers = new double[] { group0 != null ? group0.Value.K : 0, group1 != null ? group1.Value.K : 0, group2 != null ? group2.Value.K : 0, group3 != null ? group3.Value.K : 0, group4 != null ? group4.Value.K : 0, group5 != null ? group5.Value.K : 0 };
                // Only the dis value is scaled. With a modifier of 2, a dis of 0.5 becomes a width
                // of 1.
                double[] widths = new double[] { group0 != null ? group0.Value.dis * modifier : 0, group1 != null ? group1.Value.dis * modifier : 0, group2 != null ? group2.Value.dis * modifier : 0, group3 != null ? group3.Value.dis * modifier : 0, group4 != null ? group4.Value.dis * modifier : 0, group5 != null ? group5.Value.dis * modifier : 0 };
                // rotation, kui_sm and gu are multiplied by modifier once, and gv by modifier
                // squared. With a modifier of 2 and gv of 3, the value passed is 12. cx, cy, cz
                // and cxx are passed unscaled.
                ZenviNia.Structure.Props.StructPropSec st = pelnoVan.allocatePropertyGapLink(name, attributeExist, attributeDefault, isNonLinear, distances, krs, powers, widths,
                                                                     rotation * modifier, kui_sm * modifier, cx, cy, cz, cxx, gu * modifier, gv * modifier * modifier, description);
                // A null result posts an error and leaves the output empty. On success the new
                // property's ID goes into mExistData before the wrapped section is set on output
                // 0.
                if (st != null)
                {
                    var gh = new GH_StructPropSec(st);
                    mExistData.Add(st.ID);
                    DA.SetData(0, gh);
                }
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(14430));
            }
        }
        public override Guid ComponentGuid
        {
            // A new Guid is parsed from the resource text on every access. The text must therefore
            // be a valid GUID string and stay the same, or saved definitions will not find this
            // component again.
            get { return new Guid(StringResources.GetGuidText(13602)); }
        }
    }
}
