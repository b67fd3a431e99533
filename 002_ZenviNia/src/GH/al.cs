using System;
using System.Linq;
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
        public override string Name
        {
            get { return global::j.amp; }
        }
        public override string Version
        {
            get { return global::j.tgp; }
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

/// <summary>
/// Icons and description texts shared by components. The bitmaps load once when the type is first
/// used.
/// </summary>
internal class SharedResources
{
    internal static string InformationUrl = @"https://www.vendor.example/ggInformationGH";
    internal static string DocumentsUrl = @"https://www.vendor.example/welreLixDocuments";

    internal static System.Drawing.Bitmap Icon0 = ZenviNia.Properties.Resources.thg;

    internal static System.Drawing.Bitmap Icon1 = ZenviNia.Properties.Resources.tgx;
    internal static System.Drawing.Bitmap Icon2 = ZenviNia.Properties.Resources.thb;
    internal static System.Drawing.Bitmap Icon3 = ZenviNia.Properties.Resources.tha;
    internal static System.Drawing.Bitmap Icon4 = ZenviNia.Properties.Resources.thf;
    internal static System.Drawing.Bitmap Icon5 = ZenviNia.Properties.Resources.thh;
    internal static System.Drawing.Bitmap Icon6 = ZenviNia.Properties.Resources.thi;
    internal static System.Drawing.Bitmap Icon7 = ZenviNia.Properties.Resources.thd;
    internal static System.Drawing.Bitmap Icon8 = ZenviNia.Properties.Resources.tgw;
    internal static System.Drawing.Bitmap Icon9 = ZenviNia.Properties.Resources.tgy;
    internal static System.Drawing.Bitmap Icon10 = ZenviNia.Properties.Resources.tgz;
    internal static System.Drawing.Bitmap Icon11 = ZenviNia.Properties.Resources.tgv;
    internal static System.Drawing.Bitmap Icon12 = ZenviNia.Properties.Resources.thq;

    internal static string SetFromJsonDescription = @"Set from JSON file";
    internal static string JsonFileDescription  = @"JSON file";
    internal static string PointSetFromJsonDescription = @"Set from JSON file";
    internal static string ParamFromJsonDescription  = @"Param description from JSON file";

    internal static string PerimeterIdDescription = @"ID of Perimeter Object";
    internal static string EarthworksCutIdDescription = @"IfcEarthworksCut ID";
    internal static string SpaceSlabIdDescription = @"IfcSpace | IfcSlab | ID";

}
