/*
 * Collects one direction's parameters for a multi-linear link: Ke, Ce, a non-linear switch,
 * displacement and force lists, a hysteresis type and its optional values. SolveInstance packs the
 * two lists into a SAPForceDeformationDefinition and combines it with the other values into
 * MultiLinearDirParameters. It outputs the result wrapped as GH_LinkPropDirParamsMultiLinear, the
 * object type the multi-linear link property component accepts for each direction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Ifc;
using CURVE = Rhino.Geometry.Curve;
using SAP = ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggLinkPropDirParamsMultiLinear : ggGHCompStructureAttributeCurveLink
    {
        public ggLinkPropDirParamsMultiLinear() : base("ggLinkPropDirParamsMultiLinear.", "ggMDirParams", "tst") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = pManager.AddNumberParameter("Ke", "Ke", "Ke", GH_ParamAccess.item, 0.0);
            int j = pManager.AddNumberParameter("Ce", "Ce", "Ce", GH_ParamAccess.item, 0.0);
            int k = pManager.AddBooleanParameter("NonLinear", "NL", "NonLinear", GH_ParamAccess.item, false);
            int m = pManager.AddNumberParameter("Displacements", "D", "Displacements", GH_ParamAccess.list);
            int n = pManager.AddNumberParameter("Force", "F", "Forces", GH_ParamAccess.list);

            // The type names come from the MyType enum, so the Type input's named values follow
            // that enum's members and their order.
            string[] names = Enum.GetNames(typeof(SAP.SAPSectMultiLinearLink.MultiLinearDirParameters.MyType));
            int o = pManager.AddIntegerParameter("Type", "T", "Type (0 " + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            // Index 5 is the Type parameter registered just above as o. The named values let users
            // pick a type by name while the input stays an integer.
            ggGHBasic.AddNamedValues(pManager[5] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            int p = pManager.AddNumberParameter("YieldPoint", "Yp", "YieldPoint (option)", GH_ParamAccess.item);
            int q = pManager.AddNumberParameter("R1", "R1", "Isotropic hysteretic parameter R1(option)", GH_ParamAccess.item);
            int r = pManager.AddNumberParameter("R2", "R2", "Isotropic hysteretic parameter R2(option)", GH_ParamAccess.item);
            int s = pManager.AddNumberParameter("R3", "R3", "Isotropic hysteretic parameter R3(option)", GH_ParamAccess.item);
            int t = pManager.AddNumberParameter("RuleExponent", "Er", "RuleExponent (option)", GH_ParamAccess.item);
            // Ke, Ce and NonLinear have defaults and stay required. Every input from the lists
            // onward is optional.
            pManager[m].Optional = pManager[n].Optional = pManager[o].Optional = pManager[p].Optional = 
                pManager[q].Optional = pManager[r].Optional = pManager[s].Optional = pManager[t].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MultiLinearDirParameters", "MD", "MultiLinearDirParameters", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double Ke = 0, Ce = 0;
            bool nonLinear = false;
            int type = 0;
            // Kinematic is the type used when no Type value is read.
            SAP.SAPSectMultiLinearLink.MultiLinearDirParameters.MyType t = SAP.SAPSectMultiLinearLink.MultiLinearDirParameters.MyType.Kinematic;
            double YieldPoint = 0, R1 = 0, R2 = 0, R3 = 0, RuleExp = 0;
            List<double> disps = new List<double>(), forces = new List<double>();
            DA.GetData(0, ref Ke);
            DA.GetData(1, ref Ce);
            // The remaining inputs are read only when the NonLinear input yields a value, whether
            // true or false. If it yields none, the lists stay empty and the optional values stay
            // 0.
            if (DA.GetData(2, ref nonLinear))
            {
                DA.GetDataList(3, disps);
                DA.GetDataList(4, forces);
                if (DA.GetData(5, ref type))
                {
                    try
                    {
                        // The integer selects a MyType member by its numeric value, and 0 is the
                        // input default.
                        t = (SAP.SAPSectMultiLinearLink.MultiLinearDirParameters.MyType)type;
                    }
                    catch { }
                }
                DA.GetData(6, ref YieldPoint); DA.GetData(7, ref R1); DA.GetData(8, ref R2); DA.GetData(9, ref R3);
                DA.GetData(10, ref RuleExp);
            }
            // Differing list lengths raise a warning. The definition takes a point per force, so
            // extra displacements are left out (more forces than displacements throws).
            if (disps.Count != forces.Count)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Displacements and Forces lists have different numbers of entries");
            // The definition is created even when both lists are empty. It is then passed, with
            // the type and optional values, into MultiLinearDirParameters.
            SAP.SAPForceDeformationDefinition fd = new SAP.SAPForceDeformationDefinition(forces, disps);
            SAP.SAPSectMultiLinearLink.MultiLinearDirParameters mp = new SAP.SAPSectMultiLinearLink.MultiLinearDirParameters(Ke, Ce, nonLinear, fd, t, YieldPoint, R1, R2, R3, RuleExp);
            DA.SetData(0, new GH_LinkPropDirParamsMultiLinear(mp));
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("A199F07B-CD56-446D-BE7B-68B6AF96FEF5"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.thl;
            }
        }
    }
}
