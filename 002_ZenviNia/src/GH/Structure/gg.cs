using System.Drawing;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Names and descriptions of some components, read from string tables by index. Their text is not
    /// part of the source: a table gives its name followed by the index, and each single string
    /// gives its own name.
    /// </summary>
    internal static class gg
    {
        internal static readonly StringResources.Table ggl = new StringResources.Table("ggl");
        internal static readonly StringResources.Table ggs = new StringResources.Table("ggs");
        internal static readonly StringResources.Table kge = new StringResources.Table("kge");

        internal static readonly string ggt = "ggt";
        internal static readonly string ggc = "ggc";
        internal static readonly string ggSubCategoryPrefix = "ggSubCategoryPrefix";
        internal static readonly string Sap = "Sap";
        internal static readonly string SubAssembly = "SubAssembly";

        internal static Bitmap SapIcon
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }
}
