/*
 * Gives Grasshopper the plug-in's identity by overriding GH_AssemblyInfo properties, and each of
 * these returns a fixed value or reads one from the plug-in's resources or constants.
 */
using Grasshopper.Kernel;

namespace ZenviNia.GH
{
    /// <summary>
    /// Identity shown for the plug-in in Grasshopper. Name and version are read from string
    /// constants.
    /// </summary>
    public class GHBanner : Grasshopper.Kernel.GH_AssemblyInfo
    {
        public override System.Drawing.Bitmap Icon
        {
            get => ZenviNia.Properties.Resources.thj;
        }
        public override string Description
        {
            get { return "Load IFC into Grasshopper, rationalise geometry for different use cases"; }
        }
        /// <summary>
        /// Name and Version follow the shared constants, so changing those constants also changes
        /// what Grasshopper shows here.
        /// </summary>
        public override string Name
        {
            get { return ggGHConstants.AppName; }
        }
        public override string Version
        {
            get { return ggGHConstants.Version; }
        }
        public override string AuthorContact
        {
            get { return "info@vendor.example"; }
        }

        public override string AuthorName
        {
            get { return "ZenviNia"; }
        }
    }
}
