/*
 * Wraps a hinge property into a SAP hinge assignment, taking the property from a section-property
 * wrapper along with a distance type and a plastic hinge length. The distance type's option names
 * come from the SAPHingeAssign.DISTTYPE enum, so the integer input follows that enum's order.
 * Absolute lengths are converted with the CAD-to-model scale factor, while relative distances pass
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using ZenviNia.Structure;
using Grasshopper.GUI;
using Rhino.Geometry;
using Rhino.NodeInCode;
using ZenviNia.Structure.Props;
using System.Security.Cryptography;
using ZenviNia.Structure.SAP;
using ZenviNia.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using GH_IO.Serialization;
namespace ZenviNia.GH.Structure
{   
    public class fensaNoFrameHingeAssign : ggGHCompStructureAttributeFrameAdvanced
    {

        public fensaNoFrameHingeAssign() : base(ggGHConstants.ComponentPrefix + "SAP Hinge Assign", "HingeAssign", "Assignment of Frame Hinge Property to List of Frame Objects") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {   
            pManager.AddGenericParameter("Frame Object(s)", "FO", "List of strucural objects that support hinge property", GH_ParamAccess.item);
            // The member names are read at registration time, so both the description string and
            // the named values on input 1 follow the enum; the default 0 selects whichever member
            // has the value 0.
            string[] names = Enum.GetNames(typeof(SAPHingeAssign.DISTTYPE));
            pManager.AddIntegerParameter("Distance Type", "DT", "Distance Type" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues((pManager[1]) as Param_Integer, names);
            pManager.AddNumberParameter("Plastic Hinge Length", "PHL", "Plastic Hinge Length, unit: length", GH_ParamAccess.item, 0.1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("HingeAssign", "HA", "HingeAssignment", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructPropSec goBeam = null;
            // Without a frame input the component sets no output and raises no message.
            if (DA.GetData(0, ref goBeam))
            {
                // The input arrives as a section-property wrapper; only a wrapped SAPHinge goes
                // on, and any other value falls to the error branch below.
                SAPHinge beam = goBeam.Value as SAPHinge;
                if (beam != null)
                {
                    SAPHingeAssign objs = new SAPHingeAssign(beam);
                    int distType = 0;
                    DA.GetData(1, ref distType);
                    objs.mDistType = (SAPHingeAssign.DISTTYPE)distType;
                    double dScale = SolviFen.SolviFen.mScaleFromCAD;
                    double dist = 0.1;
                    DA.GetData(2, ref dist);
                    // Only non-relative distances are treated as lengths in CAD units. With a
                    // scale factor of 1000, a length of 0.1 is stored as 100, whereas a RelDist
                    // value of 0.1 stays 0.1.
                    if (objs.mDistType != SAPHingeAssign.DISTTYPE.RelDist)
                        objs.mDistance = dist * dScale;
                    else
                        objs.mDistance = dist;
                    DA.SetData(0, new GH_HingeAssign(objs));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to find Hinge Property from " + goBeam.Value.ToString());
            }
        }
        /// <summary>
        /// Serialization adds nothing of its own and defers entirely to the base class.
        /// </summary>
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("6E399262-A04B-4847-91F4-197A951645ED"); } }
        protected override System.Drawing.Bitmap Icon { get { return ggGHConstants.IconSAP; } }
    }
}
