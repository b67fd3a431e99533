using System;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// This class provides an implementation of a Grasshopper component
    /// </summary>
    public class ggCreateOrFindNode: ggGHCompStructureElement, ggGHFirstSolve
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ggCreateOrFindNode() : base(ggGHConstants.ComponentPrefix + "CreateOrFind" + NickName, "CreateOrFind" + NickName, "Create or Find Structural Node " + NickName)
        {
        }
        /// <summary>
        /// Overload for subclasses that register under their own name, abbreviation and description
        /// instead of the node defaults.
        /// </summary>
        public ggCreateOrFindNode(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// Shared by the attribute component, so renaming it changes the registered names and
        /// labels of both components.
        /// </summary>
        internal static string NickName = "ggNode"; 
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Pt", "Pt", "Point to Create or Find Node at" + NickName, GH_ParamAccess.item);
            pManager.AddGenericParameter(NickName + " Atts", "Atts", "(Optional) Node Attributes" + NickName, GH_ParamAccess.item);
            // Without attributes the node is built with default ID 1, merge 0 and an unset plane.
            pManager[1].Optional = true;
            // Default 0 means no moving; ClearData and SolveInstance treat -1 as a distinct value
            // that is passed through unclamped.
            pManager.AddNumberParameter("T", "T", "Merge Tolerance, Allows moving Node If already exists within tolerance", GH_ParamAccess.item, 0);
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Node", "N", "Node(Structural Node) to be used, Stored in Drawing", GH_ParamAccess.item);
        }
        public override void ClearData()
        {
            // Every node allocated in earlier solves is released before the outputs are cleared,
            // so a re-solve does not leave orphan nodes behind.
            foreach (int i in mExistData)
                pelnoVan.releaseNode(i);
            mExistData.Clear();
            base.ClearData();
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.GH_Point pt = null;
            // An unreadable or invalid point produces no output and allocates nothing, so nothing
            // is added to mExistData.
            if (!DA.GetData<Grasshopper.Kernel.Types.GH_Point>(0, ref pt) || !pt.IsValid)
                return;
            GH_NodeAtts gAtt = null;
            StructNodeAttributes atts = null;
            int lowID = 1, merge = 0;
            if (DA.GetData<GH_NodeAtts>(1, ref gAtt))
            {
                atts = gAtt.Value;
                // The attribute object's ID replaces the default of 1 only when attributes are
                // supplied.
                lowID = atts.mLowID;
            }
            Grasshopper.Kernel.Types.GH_Number tol = null;
            // The tolerance input has a default value, so tol is expected to be set here; the call
            // result is not checked.
            DA.GetData<Grasshopper.Kernel.Types.GH_Number>(2, ref tol);
            Plane p = Plane.Unset;
            if(atts != null)
            {
                merge = atts.mMerge;
                p = atts.mPlane;
            }
            // Tolerance -1 is kept as is, and any other value is clamped at zero, e.g. -0.5
            // becomes 0 and 2.5 stays 2.5.
            GH_StructNode gN = new GH_StructNode(pelnoVan.allocateNode(pt.Value, atts, p, lowID, merge, tol.Value == -1 ? -1 : Math.Max(0, tol.Value), true));
            // The ID is recorded so ClearData can release this node on the next solve.
            mExistData.Add(gN.Value.ID);
            DA.SetData(0, gN);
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
                return Properties.Resources.createOrFindNode;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("86d717f4-37f4-47ba-bf34-f2526e61d73f"); }
        }
    }
}
