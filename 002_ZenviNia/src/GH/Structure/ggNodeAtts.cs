using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using Rhino.Geometry;

using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Every GH component inherits from the GH_Component object.
    /// </summary>
    public class ggNodeAtts : ggGHCompStructureAttributePoint
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ggNodeAtts() : base(ggGHConstants.ComponentPrefix + ggCreateOrFindNode.NickName + "Atts", "NodeAtts", "(Optional) " + ggCreateOrFindNode.NickName + " Attributes")
        {
        }
        /// <summary>
        /// Shares the tertiary panel position with the create-or-find node component it feeds.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of Node", GH_ParamAccess.item, "");
            ggParamNodeRestraint restraintParam = new ggParamNodeRestraint();
            // Persistent data gives the restraint input a value even when nothing is wired in.
            restraintParam.SetPersistentData(new GH_NodeRestraint());
            pManager.AddParameter(restraintParam, "Restraint", "Restraint", "Restraint", GH_ParamAccess.item);
            pManager.AddGenericParameter("Spring", "Spring", "Support Spring Channel", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item, Plane.Unset);
            pManager.AddGenericParameter("PointMass", "M", "Point Mass", GH_ParamAccess.item);
            // Default 1 is the value SolveInstance treats as "no ID given" when deciding whether
            // to emit attributes.
            pManager.AddIntegerParameter("ID", "ID", "Identifier id <=0 Default, default adds to end of list (e.g. 1), 0=Auto", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Merge", "M", "Merge", GH_ParamAccess.item, 0);

            // Every input is optional, so the component may run with nothing connected.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
            pManager[5].Optional = pManager[6].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggCreateOrFindNode.NickName + " Attributes", "Node Atts", "Attributes for " + ggCreateOrFindNode.NickName, GH_ParamAccess.item);
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String gName = new GH_String("");
            StructNodeAttributes atts = new StructNodeAttributes();
            // Tracks whether any input other than ID and merge set a value; when nothing was set,
            // the output stays empty.
            bool bAtt = false;
            if (DA.GetData<GH_String>(0, ref gName))
            {
                bAtt = true;
                atts.Name = gName.Value;
            }
            GH_NodeRestraint gRestraint = null;
            if (DA.GetData<GH_NodeRestraint>(1, ref gRestraint))
            {
                bAtt = true;
                atts.Restraint = gRestraint.Value;
            }
            GH_NodeSupport gSpring = null;
            if (DA.GetData<GH_NodeSupport>(2, ref gSpring))
            {
                bAtt = true;
                atts.SupportStiffness = gSpring.Value;
            }
            GH_Plane pln = null;
            if (DA.GetData<GH_Plane>(3, ref pln))
            {
                atts.mPlane = pln.Value;
                bAtt = true;
            }
            GH_PointMass gMass = null;
            // A point mass alone does not set bAtt, so with only a mass given and default ID and
            // merge, no attributes are output.
            if (DA.GetData(4, ref gMass))
                atts.PointMass = gMass.Value;
            GH_Integer id = new GH_Integer(1);
            GH_Integer merge = new GH_Integer(0);
            // If no ID arrives, the GH_Integer default of 1 is kept.
            DA.GetData<GH_Integer>(5, ref id);
            atts.mLowID = id.Value;
            DA.GetData<GH_Integer>(6, ref merge);
            atts.mMerge = merge.Value;
            // Output only when something differs from the defaults that ggCreateOrFindNode uses on
            // its own, ID 1 and merge 0.
            if (bAtt || atts.mLowID != 1 || atts.mMerge != 0)
                DA.SetData(0, new GH_NodeAtts(atts));
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // You can add image files to your project resources and access them like this:
                return Properties.Resources.Node;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("f287ab82-4204-4a62-8094-06eb51b0d779"); }
        }
    }
}
