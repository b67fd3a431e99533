/*
 * Supplies the registration strings, fixed component GUIDs, the assembly version and shared icons
 * that components read. The literals at the top feed component constructors: ggStreamBakeIfc
 * passes ComponentPrefix + "StreamIFC", which gives "ggStreamIFC", along with Category and
 * SubCategory. The GH_ constants are nameof values equal to their own identifiers. Version reads
 * the assembly on each call instead of storing a value.
 */
using System.Drawing;

/// <summary>
/// Names under which the components register: the prefix of their names, the category and the
/// sub-categories they show in, the application's name and version, and the texts and icons that
/// several components share.
/// </summary>
internal static class ggGHConstants
{
    internal const string AppName = "ZenviNia";
    internal const string ComponentPrefix = "gg";
    /// <summary>
    /// Grasshopper groups components by the exact category and sub-category text, so changing these
    /// literals moves components to another tab or panel.
    /// </summary>
    internal const string Category = "lorbeNex";
    /// <summary>
    /// Unlike the literals around it, Abbreviation is a nameof value and holds "Abbreviation".
    /// </summary>
    internal const string Abbreviation = nameof(Abbreviation);
    internal const string SubCategory = "Structure";
    /// <summary>
    /// The "4-" is part of the panel text; SubCategoryLoads and SubCategoryResults carry no such
    /// prefix.
    /// </summary>
    internal const string SubCategoryAnalysis = "4-Analysis";
    internal const string SubCategoryLoads = "Loads";
    internal const string SubCategoryResults = "Results";
    /// <summary>
    /// A single semicolon; joining and splitting must both use this same constant for text to
    /// round-trip.
    /// </summary>
    internal const string Separator = ";";
    internal const string UnderConstructionPrepend = nameof(UnderConstructionPrepend);

    /// <summary>
    /// Names, nicknames and descriptions of the constraint and model extract components and their
    /// inputs. Their text is not part of the source: each gives its own name. The constraint
    /// components' ids are their own.
    /// </summary>
    internal const string GH_ComponentGUIDBodyConstraint = "6C83D22C-DD3C-4E5E-A772-A97F00298C2B";
    /// <summary>
    /// Each GUID string is in the 36-character 8-4-4-4-12 form that new Guid(string) parses.
    /// Grasshopper matches saved components by ComponentGuid, so a GUID used that way must not
    /// change.
    /// </summary>
    internal const string GH_ComponentGUIDConstraintEqual = "1D372BA2-FDE6-4B3D-B1D5-5D11E54A5085";
    internal const string GH_ComponentGUIDConstraintLine = "129FC2A8-37CC-4F3E-AAC9-9F23E62C398E";
    internal const string GH_ComponentGUIDConstraintWeld = "D7E63EB3-7907-4016-914F-782017E09C05";
    /// <summary>
    /// From here on every value is nameof text equal to its identifier; for example, GH_NameFile
    /// holds "GH_NameFile".
    /// </summary>
    internal const string GH_DescriptionBodyConstraint = nameof(GH_DescriptionBodyConstraint);
    internal const string GH_DescriptionBodyConstraintX = nameof(GH_DescriptionBodyConstraintX);
    internal const string GH_DescriptionBodyConstraintXRot = nameof(GH_DescriptionBodyConstraintXRot);
    internal const string GH_DescriptionBodyConstraintY = nameof(GH_DescriptionBodyConstraintY);
    internal const string GH_DescriptionBodyConstraintYRot = nameof(GH_DescriptionBodyConstraintYRot);
    internal const string GH_DescriptionBodyConstraintZ = nameof(GH_DescriptionBodyConstraintZ);
    internal const string GH_DescriptionBodyConstraintZRot = nameof(GH_DescriptionBodyConstraintZRot);
    internal const string GH_DescriptionConstraint = nameof(GH_DescriptionConstraint);
    internal const string GH_DescriptionConstraintEqual = nameof(GH_DescriptionConstraintEqual);
    internal const string GH_DescriptionConstraintLine = nameof(GH_DescriptionConstraintLine);
    internal const string GH_DescriptionFile = nameof(GH_DescriptionFile);
    internal const string GH_DescriptionModelExtract = nameof(GH_DescriptionModelExtract);
    internal const string GH_DescriptionStructList = nameof(GH_DescriptionStructList);
    internal const string GH_DescriptionWeldConstraint = nameof(GH_DescriptionWeldConstraint);
    internal const string GH_NameBodyConstraint = nameof(GH_NameBodyConstraint);
    internal const string GH_NameBodyConstraintX = nameof(GH_NameBodyConstraintX);
    internal const string GH_NameBodyConstraintXRot = nameof(GH_NameBodyConstraintXRot);
    internal const string GH_NameBodyConstraintY = nameof(GH_NameBodyConstraintY);
    internal const string GH_NameBodyConstraintYRot = nameof(GH_NameBodyConstraintYRot);
    internal const string GH_NameBodyConstraintZ = nameof(GH_NameBodyConstraintZ);
    internal const string GH_NameBodyConstraintZRot = nameof(GH_NameBodyConstraintZRot);
    internal const string GH_NameConstraint = nameof(GH_NameConstraint);
    internal const string GH_NameConstraintEqual = nameof(GH_NameConstraintEqual);
    internal const string GH_NameConstraintLine = nameof(GH_NameConstraintLine);
    /// <summary>
    /// The weld constraint's name and its tolerance name are separate values: GH_NameWeldConstraint
    /// versus GH_NameConstraintWeldTolerance.
    /// </summary>
    internal const string GH_NameConstraintWeldTolerance = nameof(GH_NameConstraintWeldTolerance);
    internal const string GH_NameFile = nameof(GH_NameFile);
    internal const string GH_NameKeepModelSAP = nameof(GH_NameKeepModelSAP);
    internal const string GH_NameModelExtract = nameof(GH_NameModelExtract);
    /// <summary>
    /// GH_NameNickConstraint and GH_NickNameConstraint are different identifiers and therefore
    /// different strings.
    /// </summary>
    internal const string GH_NameNickConstraint = nameof(GH_NameNickConstraint);
    internal const string GH_NameStructList = nameof(GH_NameStructList);
    internal const string GH_NameWeldConstraint = nameof(GH_NameWeldConstraint);
    internal const string GH_NickNameBodyConstraintX = nameof(GH_NickNameBodyConstraintX);
    internal const string GH_NickNameBodyConstraintXRot = nameof(GH_NickNameBodyConstraintXRot);
    internal const string GH_NickNameBodyConstraintY = nameof(GH_NickNameBodyConstraintY);
    internal const string GH_NickNameBodyConstraintYRot = nameof(GH_NickNameBodyConstraintYRot);
    internal const string GH_NickNameBodyConstraintZ = nameof(GH_NickNameBodyConstraintZ);
    internal const string GH_NickNameBodyConstraintZRot = nameof(GH_NickNameBodyConstraintZRot);
    internal const string GH_NickNameConstraint = nameof(GH_NickNameConstraint);
    internal const string GH_NickNameConstraintWeldTolerance = nameof(GH_NickNameConstraintWeldTolerance);
    internal const string GH_NickNameFile = nameof(GH_NickNameFile);
    internal const string GH_NickNameKeepModelSAP = nameof(GH_NickNameKeepModelSAP);
    internal const string GH_NickNameStructList = nameof(GH_NickNameStructList);
    internal const string GH_TitleBodyConstraint = nameof(GH_TitleBodyConstraint);
    internal const string GH_TitleConstraintEqual = nameof(GH_TitleConstraintEqual);
    internal const string GH_TitleConstraintLine = nameof(GH_TitleConstraintLine);
    internal const string GH_TitleWeldConstraint = nameof(GH_TitleWeldConstraint);
    /// <summary>
    /// The trailing underscore is kept in the value "HISTORYCASEPRIME_".
    /// </summary>
    internal const string HISTORYCASEPRIME_ = nameof(HISTORYCASEPRIME_);
    internal const string mGroupPrefix = nameof(mGroupPrefix);
    internal const string mGroupSuffixloads = nameof(mGroupSuffixloads);

    /// <summary>
    /// Its single constant is reached as ggGHConstants.GH_Panels.Etabs and holds "Etabs".
    /// </summary>
    internal static class GH_Panels
    {
        internal const string Etabs = nameof(Etabs);
    }

    /// <summary>
    /// The version of this assembly, as the assembly info shows it.
    /// </summary>
    internal static string Version
    {
        // GetName returns the assembly's identity, and Version.ToString gives the dotted form;
        // ggGHBasic.LabelVersion puts " v" in front of it.
        get { return typeof(ggGHConstants).Assembly.GetName().Version.ToString(); }
    }

    /// <summary>
    /// IconSAP, Icon2dProp and THFICON_ all make the same BlankIcon resource call, so the three
    /// properties give the same image.
    /// </summary>
    internal static Bitmap IconSAP
    {
        get { return ZenviNia.Properties.Resources.BlankIcon(); }
    }
    internal static Bitmap Icon2dProp
    {
        get { return ZenviNia.Properties.Resources.BlankIcon(); }
    }
    /// <summary>
    /// Each get calls BlankIcon again rather than keeping a bitmap in a field.
    /// </summary>
    internal static Bitmap THFICON_
    {
        get { return ZenviNia.Properties.Resources.BlankIcon(); }
    }
}
