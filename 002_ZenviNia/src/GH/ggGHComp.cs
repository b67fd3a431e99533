using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using alveLor;
using Grasshopper.Kernel.Types;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using ZenviNia.Structure;
using Licensing;

namespace ZenviNia.GH
{
    /// <summary>
    /// Provides all bases for all updateable components.
    /// </summary>
    public abstract class ggGHComp : GH_Component
    {
        private static bool sEnableSSI = false;

        internal List<Guid> mBakedGuids = new List<Guid>();
        protected List<int> mExistData = new List<int>();

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ggGHComp abstract class.
        /// </summary>
        public ggGHComp()
          : base("GGSCGrasshopperBasicComponent", "ggGHComp", "Unspecified Component Used for Basis of Other Grasshopper Components", @"Gg", @"Gg")
        { }

        /// <summary>
        /// Initializes a new instance of the ggGHComp class.
        /// </summary>
        /// <param name="description">The instance description.</param>
        public ggGHComp(GH_InstanceDescription description)
          : base(description.Name, description.NickName, description.Description, description.Category, description.SubCategory)
        { }

        public ggGHComp(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        { }

        #endregion Constructors
        #region Methods

        /// <summary>
        /// Deletes the objects from the previous bake before baking again, so repeated bakes
        /// replace geometry instead of stacking copies.
        /// </summary>
        public override void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
        {
            for (int i = 0; i < mBakedGuids.Count; i++)
                pelnoVan.deleteRhinoStructureElement(doc, mBakedGuids[i]);
            // Keeps a reference to the caller's list, not a copy, so ids the base bake adds to
            // obj_ids are the ones deleted on the next bake.
            mBakedGuids = obj_ids;
            base.BakeGeometry(doc, obj_ids);
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        { }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Ordinary components always check the analysis file, with no IFC shortcut.
            SolveInstance(DA, false);
        }
        protected void SolveInstanceIFCImport(IGH_DataAccess DA)
        {
            SolveInstance(DA, true);
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        void SolveInstance(IGH_DataAccess DA, bool IFCImport)
        {
            GH_Document Document = OnPingDocument();

            LicenseValidator ioCSi = LicenseValidator.Current;
            if (ioCSi == null)
                throw new Exception("Problem with zalteZaBridgeComponent");
            string sErr = "";
            LicenseValidator.VALIDATE valid = LicenseValidator.VALIDATE.NOFILE;
            // An IFC import may go ahead on a valid IFC state alone; only when that fails does it
            // fall through to the analysis file check.
            if (IFCImport)
            {
                valid = LicenseValidator.Current.validateIFC();
                if (valid == LicenseValidator.VALIDATE.VALID || valid == LicenseValidator.VALIDATE.VALIDIFC)
                    return;
            }
            valid = LicenseValidator.Current.Validate(ref sErr);
            // These states mean the link itself cannot work, so the message is passed on as it is,
            // without the save hint.
            if (valid == LicenseValidator.VALIDATE.INCAPABLE || valid == LicenseValidator.VALIDATE.INUSE || valid == LicenseValidator.VALIDATE.NOTINITIALIZED)
                throw new Exception(sErr);
            if (valid == LicenseValidator.VALIDATE.VALID)
                return;
            if (valid == LicenseValidator.VALIDATE.NOFILE)
                throw new Exception(sErr);
            // Any remaining state gets the hint to save, since a new unsaved model has no file for
            // the link to work with.
            throw new Exception(sErr + " " + System.Environment.NewLine + "Consider saving the CSiAPI file");
        }
        #endregion Methods



        /// <summary>
        /// Hidden from the ribbon; only subclasses that override this appear.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Selects every component of this family in the document and leaves other selections as
        /// they are.
        /// </summary>
        public static void SelectSSI(GH_Document doc)
        {
            foreach (var x in doc.Objects)
            {
                GH_Component c = x as GH_Component;
                if (c == null)
                    continue;
                ggGHComp gsi = c as ggGHComp;
                if (gsi == null)
                    continue;
                c.Attributes.Selected = true;
            }                        
            GH_Canvas canvas = Instances.ActiveCanvas;
            if (canvas != null)
                canvas.Refresh();
        }

        /// <summary>
        /// Stores the flag first so components that run after this see the new state. Enabling
        /// unlocks and recomputes at once; disabling locks and expires without a new solution.
        /// </summary>
        public static void enableSSI(GH_Document doc, bool enable)
        {
            ggGHAssembly.Instance.documentWatcher.SequencingEnabled = enable;
            if (enable)
            {
                foreach (var x in doc.Objects)
                {
                    GH_Component c = x as GH_Component;
                    if (c == null)
                        continue;
                    ggGHComp gsi = c as ggGHComp;
                    if (gsi == null)
                        continue;
                    gsi.Locked = false;
                    gsi.ExpireSolution(true);
                }
            }
            else
            {
                foreach (var x in doc.Objects)
                {
                    GH_Component c = x as GH_Component;
                    if (c == null)
                        continue;
                    ggGHComp gsi = c as ggGHComp;
                    if (gsi == null)
                        continue;
                    gsi.Locked = true;
                    gsi.ExpireSolution(false);
                }
            }
            GH_Canvas canvas = Instances.ActiveCanvas;
            if (canvas != null)
                canvas.Refresh();
        }
        /// <summary>
        /// Sets Hidden only when it differs, but always expires the preview so the viewport redraws
        /// either way.
        /// </summary>
        public static void previewStatusSSI(GH_Document doc, bool hidden)
        {
            foreach (var x in doc.Objects)
            {
                GH_Component c = x as GH_Component;
                if (c == null)
                    continue;
                ggGHComp gsi = c as ggGHComp;
                if (gsi == null)
                    continue;
                if (gsi.Hidden != hidden)
                    gsi.Hidden = hidden;
                gsi.ExpirePreview(true);
            }
            GH_Canvas canvas = Instances.ActiveCanvas;
            if (canvas != null)
                canvas.Refresh();
        }

        /// <summary>
        /// Only feet and inches count as imperial; with no active Rhino document the result is
        /// false.
        /// </summary>
        protected bool isActiveRhinoImperial()
        {
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc == null)
                return false;
            Rhino.UnitSystem usys = doc.ModelUnitSystem;
            if (usys == Rhino.UnitSystem.Feet)
                return true;
            return usys == Rhino.UnitSystem.Inches;
        }

        /// <summary>
        /// Unlike SolveInstance this does not throw; it adds an error message and returns false,
        /// with a default text when the check gives none.
        /// </summary>
        protected bool validate()
        {
            string sErr = "";
            LicenseValidator.VALIDATE valid = LicenseValidator.Current.Validate(ref sErr);
            if (valid == LicenseValidator.VALIDATE.VALID)
                return true;
            if (string.IsNullOrEmpty(sErr))
                sErr = @"No CSI File Open" + Environment.NewLine;
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, sErr);
            return false;
        }
    }

    /// <summary>
    /// Marks a component that reads a model in; the staged solution computes these first.
    /// </summary>
    public interface ggGHImportModel { }

    /// <summary>
    /// Marks a component that computes before the others in the staged solution.
    /// </summary>
    public interface ggGHFirstSolve { }

    /// <summary>
    /// Marks a component that computes in its own stage of the staged solution.
    /// </summary>
    public interface ggGHStaged { }

    /// <summary>
    /// Marks a component that takes a model object apart; the staged solution leaves it out.
    /// </summary>
    public interface ggGHDecomposeComponent { }
}
