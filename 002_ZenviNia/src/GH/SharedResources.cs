/*
 * Holds icons and description texts as static fields in the global namespace, so components reach
 * them without a using directive. Because these are fields and not constants, their values are
 * read at run time and can be reassigned.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;

/// <summary>
/// Icons and description texts shared by components. The bitmaps load once when the type is first
/// used.
/// </summary>
internal class SharedResources
{
    internal static string InformationUrl = @"https://www.vendor.example/ggInformationGH";
    internal static string DocumentsUrl = @"https://www.vendor.example/welreLixDocuments";

    /// <summary>
    /// Every component that reads an icon field gets the same bitmap object, so disposing or
    /// editing it through one component affects all the components that use it.
    /// </summary>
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

    /// <summary>
    /// SetFromJsonDescription and PointSetFromJsonDescription hold the same text but are separate
    /// fields, so changing one leaves the other as it is.
    /// </summary>
    internal static string SetFromJsonDescription = @"Set from JSON file";
    internal static string JsonFileDescription  = @"JSON file";
    internal static string PointSetFromJsonDescription = @"Set from JSON file";
    internal static string ParamFromJsonDescription  = @"Param description from JSON file";

    internal static string PerimeterIdDescription = @"ID of Perimeter Object";
    internal static string EarthworksCutIdDescription = @"IfcEarthworksCut ID";
    /// <summary>
    /// The vertical bars are part of the text shown to the user.
    /// </summary>
    internal static string SpaceSlabIdDescription = @"IfcSpace | IfcSlab | ID";

}
