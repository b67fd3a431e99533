using System;
using System.Drawing;
using ZenviNia.Structure.SAP;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// References a frame section by name; the section is created in the model if it does not
    /// exist.
    /// </summary>
    public class fensaNoPropFrameByRef : ggGHCompReference
    {
        public fensaNoPropFrameByRef()
          : base("Frame Prop by Reference", "SAPFPropByRef", "Create new SAP Frame Property by reference;\n   Property may exist in SAP model or it will be created;  modifying this property may be done by using fensaNoPropFrame")
        { }
        public override GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Frame Property", "FProp", "SAP Frame Property by reference", GH_ParamAccess.item);
        }
        /// <summary>
        /// Frame, link and hinge references all release through releaseSectionProperty, so they
        /// share one allocation pool.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseSectionProperty(id);
            mExistData.Clear();
            base.ClearData();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = "";
            if (DA.GetData(0, ref text))
            {
                // A null result means no section could be allocated for this name, and then
                // nothing is output or tracked.
                SAPSect prop = pelnoVan.allocateReferenceSection(text);
                if (prop != null)
                {
                    // The material is cleared so that the reference carries only the section name
                    // and does not override the model material.
                    prop.Material = "";
                    mExistData.Add(prop.ID);
                    DA.SetData(0, new GH_StructPropSec(prop));
                }
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("66332047-0C2E-4d81-BFF3-7E3C5A167209"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.FpropRef; }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
    }
    /// <summary>
    /// References a link property by name, following the same allocate, track and release pattern
    /// as frame sections.
    /// </summary>
    public class fensaNoPropLinkByRef : ggGHCompReference
    {
        public fensaNoPropLinkByRef()
          : base("Link Prop by Reference", "SAPLPropByRef", "Create new SAP Link Property by reference;\n   Property may exist in SAP model or it will be created;  modifying this property may be done by using fensaNoPropLink")
        { }
        public override GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Link Property", "LProp", "SAP Link Property by reference", GH_ParamAccess.item);
        }
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseSectionProperty(id);
            mExistData.Clear();
            base.ClearData();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = "";
            if (DA.GetData(0, ref text))
            {
                // Null means the link could not be allocated; in that case the ID list is left
                // untouched.
                SAPSectLink prop = pelnoVan.allocateReferenceLink(text);
                if (prop != null)
                {
                    prop.Material = "";
                    mExistData.Add(prop.ID);
                    // The link is wrapped in the frame property goo type, so downstream components
                    // receive it as a frame property.
                    DA.SetData(0, new GH_StructPropSec(prop));
                }
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("90048EF3-B34B-4bfe-8180-F9A9225E3557"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.FpropRef; }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
    }
    /// <summary>
    /// References a hinge property by name and creates it if missing.
    /// </summary>
    public class fensaNoPropHingeByRef : ggGHCompReference
    {
        public fensaNoPropHingeByRef()
          : base("Hinge by Reference", "SAPHPropByRef", "Create SAP Hinge Property as a reference to the model;  if Property by name doesn't exist it will be created.  To modify these values use fensaNoPropHinge")
        { }
        public override GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Hinge Property", "HProp", "SAP Hinge Property by reference", GH_ParamAccess.item);
        }

        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseSectionProperty(id);
            mExistData.Clear();
            base.ClearData();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = "";
            if (DA.GetData(0, ref text))
            {
                // Unlike frame and link, the material is not cleared here; the object is handled
                // as the base StructPropSec.
                ZenviNia.Structure.Props.StructPropSec prop = pelnoVan.allocationPropertyHingeByRef(text);
                if (prop != null)
                {
                    mExistData.Add(prop.ID);
                    DA.SetData(0, new GH_StructPropSec(prop));
                }
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("42c3e7a8-8754-485c-95a0-663933e76a94"); }
        }
        /// <summary>
        /// No Icon override is present, so this component uses the icon the base class provides.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
    }
    /// <summary>
    /// References a 2D shell property by name, creating it when the name is absent.
    /// </summary>
    public class fensaNoPropShellByRef : ggGHCompReference
    {
        public fensaNoPropShellByRef()
          : base("Shell Prop by Reference", "SAPShellPropByRef", "Get 2D Shell Property by name;  Property is created if name doesn't exist;  To modify use fensaNo2dProp component")
        { }
        public override GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Shell Property", "ShellProp", "SAP 2d Shell Property by reference", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = "";
            if (DA.GetData(0, ref text))
            {
                // There is no null check, unlike the frame, link and hinge components; a null
                // return would throw on prop.ID.
                ZenviNia.Structure.Props.Struct2DProp prop = pelnoVan.allocate2dPropByRef(text);
                mExistData.Add(prop.ID);
                GH_Struct2dProp gh_prop = new GH_Struct2dProp(prop);
                DA.SetData(0, gh_prop);
            }
        }
        /// <summary>
        /// Shell properties use release2dProp, which pairs with allocate2dPropByRef and not with
        /// the section pool.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.release2dProp(id);
            mExistData.Clear();
            base.ClearData();
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("cea2c737-fa5e-402a-a0d7-c2816da519bd"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.ShellPropRef;}
        }
    }
}
