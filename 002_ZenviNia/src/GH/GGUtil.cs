/*
 * Provides two abstract base components with one or two buttons: one derives from GH_Component and
 * the other from ggGHSolveBase. Both replace the default attributes with
 * ggGHButtonComponent_Attributes, built from the subclass's labels. They read the button state
 * back through the attributes' Activate and Activate2 flags.
 */
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH
{
    public abstract class ggGHButtonComponentNonSolve : Grasshopper.Kernel.GH_Component
    {
        /// <summary>
        /// Label for the first button, read when CreateAttributes runs.
        /// </summary>
        public abstract string getButtonText();
        /// <summary>
        /// Label for the second button; it is empty unless a subclass overrides it.
        /// </summary>
        public virtual string getButtonTextTwo()
        {
            return "";
        }

        public ggGHButtonComponentNonSolve()
          : base("ggGH Button Component", "BC",
              "Used to Initiate Button Pressed Actions",
              "ggGH", "ggGH") { }

        public ggGHButtonComponentNonSolve(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
        }

        /// <summary>
        /// Installs the button attributes; the labels are taken from the subclass at this moment,
        /// so later changes to them are not shown.
        /// </summary>
        public override void CreateAttributes()
        {
            m_attributes = new ggGHButtonComponent_Attributes(this, getButtonText(), getButtonTextTwo());
        }
        /// <summary>
        /// Returns the attributes' first-button flag, or false when the attributes are not button
        /// attributes.
        /// </summary>
        protected bool ButtonActivate()
        {
            ggGHButtonComponent_Attributes attr = m_attributes as ggGHButtonComponent_Attributes;
            return attr != null ? attr.Activate : false;
        }
        /// <summary>
        /// Same rule for the second button, using Activate2.
        /// </summary>
        protected bool ButtonTwoActivate()
        {
            ggGHButtonComponent_Attributes attr = m_attributes as ggGHButtonComponent_Attributes;
            return attr != null ? attr.Activate2 : false;
        }
    }
    /// <summary>
    /// Same button handling as ggGHButtonComponentNonSolve, but built on ggGHSolveBase.
    /// </summary>
    public abstract class ggGHButtonComponentSolveBase : ggGHSolveBase
    {
        /// <summary>
        /// Set when a component's toggle input, rather than its button, asked for the action.
        /// </summary>
        internal bool mToggleActivated;
        public abstract string getButtonText();
        public virtual string getButtonTextTwo()
        {
            return "";
        }

        public ggGHButtonComponentSolveBase()
          : base("ggGH Button Component", "BC",
              "Used to Initiate Button Pressed Actions",
              "ggGH", "ggGH") { }

        public ggGHButtonComponentSolveBase(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
        }

        public override void CreateAttributes()
        {
            m_attributes = new ggGHButtonComponent_Attributes(this, getButtonText(), getButtonTextTwo());
        }
        protected bool ButtonActivate()
        {
            ggGHButtonComponent_Attributes attr = m_attributes as ggGHButtonComponent_Attributes;
            return attr != null ? attr.Activate : false;
        }
        protected bool ButtonTwoActivate()
        {
            ggGHButtonComponent_Attributes attr = m_attributes as ggGHButtonComponent_Attributes;
            return attr != null ? attr.Activate2 : false;
        }
    }
}
