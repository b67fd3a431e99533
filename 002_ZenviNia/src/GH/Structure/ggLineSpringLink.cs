/*
 * Builds a line spring support from an existing link property so that a spring acts along a chosen
 * global axis at one side of the link. SolveInstance accepts the link only when its wrapped value
 * is a SAPSectLink. It then reads the axis, the universal flag, the rotational stiffness factor
 * and the side, builds a SAPLineSpring from them and outputs it as GH_LineSupport.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    public class ggLineSpringLink : ggGHCompStructureAttributeCurveLink
    {
        public ggLineSpringLink() : base("ggLineSpringLink", "LSnglL", "Create a Rayleigh Damper spring") { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddGenericParameter("Link", "Link", "Link to construct new spring property from", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(CARTAXIS));
            pManager.AddIntegerParameter("Global Axis", "Axis", "X, Y or Z axis to act as spring " + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            (pManager[1] as Param_Integer).AddNamedValues(names);
            pManager.AddBooleanParameter("Universal", "u", "Set if all degrees of freedom should have an active spring. E.g. If the X-axis is selected then so will XX, XY and XZ if set to true.", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Rotational Stiffness Factor", "f", "To specify the rotational stiffness as a factor of the translation stiffness, normally set to 0 to 1 (0 is none)", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Left", "LL", "Set as false to apply spring at right of link", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Support", "Support", "Support", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA){
            GH_StructPropSec link = null;
            // Without a link the solve ends with no output and no message; a link of any other
            // type gets an error and also no output.
            if (DA.GetData(0, ref link)){
                if (link.Value is SAPSectLink) {
                    CARTAXIS d = CARTAXIS.X;
                    int temp = 0; DA.GetData(1, ref temp);
                    // The integer is cast to CARTAXIS, so the chosen axis follows the enum's
                    // numeric values.
                    try { d = (CARTAXIS)temp; } catch (Exception) { }
                    bool u = false, left = true;
                    double av = 0;              
                    DA.GetData(2, ref u);
                    DA.GetData(3, ref av);
                    DA.GetData(4, ref left);
                    // The link is passed as SAPSectLink; av carries the rotational stiffness
                    // factor and left chooses the side of the link.
                    SAPLineSpring spring = new SAPLineSpring(link.Value as SAPSectLink, d, u, av, left);
                    DA.SetData(0, new GH_LineSupport(spring));
                }
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Link");
            }
        }
        /// <summary>
        /// Baking to the Rhino document is turned off for this component.
        /// </summary>
        public override bool IsBakeCapable { get { return false; } }
        public override Guid ComponentGuid { get { return new Guid("02AAA906-DDAF-4E65-88CF-DC887E279EF1"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Frame; } }
    }
}
