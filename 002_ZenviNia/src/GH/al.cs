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

/// <summary>
/// Names, nicknames and descriptions of the section designer, frame property parameter and point
/// mass components and their inputs. Their text is not part of the source: each gives its own
/// name.
/// </summary>
internal static class al
{
    internal const string ggCreateFrameSectionDesignerGeomAbbrev = nameof(ggCreateFrameSectionDesignerGeomAbbrev);
    internal const string ggCreateFrameSectionDesignerGeomDesc = nameof(ggCreateFrameSectionDesignerGeomDesc);
    internal const string ggCreateFrameSectionDesignerGeomName = nameof(ggCreateFrameSectionDesignerGeomName);
    internal const string ggCreateFrameSectionDesignerRadiAbbrev = nameof(ggCreateFrameSectionDesignerRadiAbbrev);
    internal const string ggCreateFrameSectionDesignerRadiDesc = nameof(ggCreateFrameSectionDesignerRadiDesc);
    internal const string ggCreateFrameSectionDesignerRadiName = nameof(ggCreateFrameSectionDesignerRadiName);
    internal const string ggCreateFrameSectionDesignerShNameAbbrev = nameof(ggCreateFrameSectionDesignerShNameAbbrev);
    internal const string ggCreateFrameSectionDesignerShNameDesc = nameof(ggCreateFrameSectionDesignerShNameDesc);
    internal const string ggCreateFrameSectionDesignerShNameName = nameof(ggCreateFrameSectionDesignerShNameName);
    internal const string ggCreateFrameSectionDesignerShPolygonErrPL = nameof(ggCreateFrameSectionDesignerShPolygonErrPL);
    internal const string ggCreateFrameSectionDesignerShPolygonErrPlPlanar = nameof(ggCreateFrameSectionDesignerShPolygonErrPlPlanar);
    internal const string ggCreateFrameSectionDesignerShapeAbbrev = nameof(ggCreateFrameSectionDesignerShapeAbbrev);
    internal const string ggCreateFrameSectionDesignerShapeDesc = nameof(ggCreateFrameSectionDesignerShapeDesc);
    internal const string ggCreateFrameSectionDesignerShapeLevelAbbrev = nameof(ggCreateFrameSectionDesignerShapeLevelAbbrev);
    internal const string ggCreateFrameSectionDesignerShapeLevelDesc = nameof(ggCreateFrameSectionDesignerShapeLevelDesc);
    internal const string ggCreateFrameSectionDesignerShapeLevelName = nameof(ggCreateFrameSectionDesignerShapeLevelName);
    internal const string ggCreateFrameSectionDesignerShapeMaterialAbbrev = nameof(ggCreateFrameSectionDesignerShapeMaterialAbbrev);
    internal const string ggCreateFrameSectionDesignerShapeMaterialDesc = nameof(ggCreateFrameSectionDesignerShapeMaterialDesc);
    internal const string ggCreateFrameSectionDesignerShapeMaterialName = nameof(ggCreateFrameSectionDesignerShapeMaterialName);
    internal const string ggCreateFrameSectionDesignerShapeName = nameof(ggCreateFrameSectionDesignerShapeName);
    internal const string ggCreateFrameSectionDesignerShapeOffset2Abbrev = nameof(ggCreateFrameSectionDesignerShapeOffset2Abbrev);
    internal const string ggCreateFrameSectionDesignerShapeOffset2Desc = nameof(ggCreateFrameSectionDesignerShapeOffset2Desc);
    internal const string ggCreateFrameSectionDesignerShapeOffset2Name = nameof(ggCreateFrameSectionDesignerShapeOffset2Name);
    internal const string ggCreateFrameSectionDesignerShapeOffset3Abbrev = nameof(ggCreateFrameSectionDesignerShapeOffset3Abbrev);
    internal const string ggCreateFrameSectionDesignerShapeOffset3Desc = nameof(ggCreateFrameSectionDesignerShapeOffset3Desc);
    internal const string ggCreateFrameSectionDesignerShapeOffset3Name = nameof(ggCreateFrameSectionDesignerShapeOffset3Name);
    internal const string ggCreateFrameSectionDesignerShapePolygonAbbrev = nameof(ggCreateFrameSectionDesignerShapePolygonAbbrev);
    internal const string ggCreateFrameSectionDesignerShapePolygonDesc = nameof(ggCreateFrameSectionDesignerShapePolygonDesc);
    internal const string ggCreateFrameSectionDesignerShapePolygonName = nameof(ggCreateFrameSectionDesignerShapePolygonName);
    internal const string ggCreateFrameSectionDesignerShapePropAbbrev = nameof(ggCreateFrameSectionDesignerShapePropAbbrev);
    internal const string ggCreateFrameSectionDesignerShapePropDesc = nameof(ggCreateFrameSectionDesignerShapePropDesc);
    internal const string ggCreateFrameSectionDesignerShapePropName = nameof(ggCreateFrameSectionDesignerShapePropName);
    internal const string ggCreateFrameSectionDesignerShapeRotAbbrev = nameof(ggCreateFrameSectionDesignerShapeRotAbbrev);
    internal const string ggCreateFrameSectionDesignerShapeRotDesc = nameof(ggCreateFrameSectionDesignerShapeRotDesc);
    internal const string ggCreateFrameSectionDesignerShapeRotName = nameof(ggCreateFrameSectionDesignerShapeRotName);
    internal const string ggCreateFrameSectionDesignerShapeShAbbrev = nameof(ggCreateFrameSectionDesignerShapeShAbbrev);
    internal const string ggCreateFrameSectionDesignerShapeShDesc = nameof(ggCreateFrameSectionDesignerShapeShDesc);
    internal const string ggCreateFrameSectionDesignerShapeShName = nameof(ggCreateFrameSectionDesignerShapeShName);
    internal const string ggCreateFrameSectionDesignerShapeShNameAbbrev = nameof(ggCreateFrameSectionDesignerShapeShNameAbbrev);
    internal const string ggCreateFrameSectionDesignerShapeShNameDesc = nameof(ggCreateFrameSectionDesignerShapeShNameDesc);
    internal const string ggCreateFrameSectionDesignerShapeShNameName = nameof(ggCreateFrameSectionDesignerShapeShNameName);
    internal const string ggFramePropertyParameters4OldAbbrev = nameof(ggFramePropertyParameters4OldAbbrev);
    internal const string ggFramePropertyParametersAbbrev = nameof(ggFramePropertyParametersAbbrev);
    internal const string ggFramePropertyParametersColourAbbrev = nameof(ggFramePropertyParametersColourAbbrev);
    internal const string ggFramePropertyParametersColourDesc = nameof(ggFramePropertyParametersColourDesc);
    internal const string ggFramePropertyParametersColourName = nameof(ggFramePropertyParametersColourName);
    internal const string ggFramePropertyParametersConcreteAttsAbbrev = nameof(ggFramePropertyParametersConcreteAttsAbbrev);
    internal const string ggFramePropertyParametersConcreteAttsDesc = nameof(ggFramePropertyParametersConcreteAttsDesc);
    internal const string ggFramePropertyParametersConcreteAttsName = nameof(ggFramePropertyParametersConcreteAttsName);
    internal const string ggFramePropertyParametersDesc = nameof(ggFramePropertyParametersDesc);
    internal const string ggFramePropertyParametersMatDensAbbrev = nameof(ggFramePropertyParametersMatDensAbbrev);
    internal const string ggFramePropertyParametersMatDensDesc = nameof(ggFramePropertyParametersMatDensDesc);
    internal const string ggFramePropertyParametersMatDensName = nameof(ggFramePropertyParametersMatDensName);
    internal const string ggFramePropertyParametersName = nameof(ggFramePropertyParametersName);
    internal const string ggFramePropertyParametersNameAbbrev = nameof(ggFramePropertyParametersNameAbbrev);
    internal const string ggFramePropertyParametersNameDesc = nameof(ggFramePropertyParametersNameDesc);
    internal const string ggFramePropertyParametersNameName = nameof(ggFramePropertyParametersNameName);
    internal const string ggFramePropertyParametersPropAbbrev = nameof(ggFramePropertyParametersPropAbbrev);
    internal const string ggFramePropertyParametersPropDesc = nameof(ggFramePropertyParametersPropDesc);
    internal const string ggFramePropertyParametersPropName = nameof(ggFramePropertyParametersPropName);
    internal const string ggFramePropertyParametersPropSecModAbbrev = nameof(ggFramePropertyParametersPropSecModAbbrev);
    internal const string ggFramePropertyParametersPropSecModDesc = nameof(ggFramePropertyParametersPropSecModDesc);
    internal const string ggFramePropertyParametersPropSecModName = nameof(ggFramePropertyParametersPropSecModName);
    internal const string ggFramePropertyParametersSetAbbrev = nameof(ggFramePropertyParametersSetAbbrev);
    internal const string ggFramePropertyParametersSetDesc = nameof(ggFramePropertyParametersSetDesc);
    internal const string ggFramePropertyParametersSetName = nameof(ggFramePropertyParametersSetName);
    internal const string ggFramePropertyParametersTimeNotAbbrev = nameof(ggFramePropertyParametersTimeNotAbbrev);
    internal const string ggFramePropertyParametersTimeNotDesc = nameof(ggFramePropertyParametersTimeNotDesc);
    internal const string ggFramePropertyParametersTimeNotName = nameof(ggFramePropertyParametersTimeNotName);
    internal const string ggGHStructureSAPPointMassAbbrev = nameof(ggGHStructureSAPPointMassAbbrev);
    internal const string ggGHStructureSAPPointMassDesc = nameof(ggGHStructureSAPPointMassDesc);
    internal const string ggGHStructureSAPPointMassLocalAbbrev = nameof(ggGHStructureSAPPointMassLocalAbbrev);
    internal const string ggGHStructureSAPPointMassLocalDesc = nameof(ggGHStructureSAPPointMassLocalDesc);
    internal const string ggGHStructureSAPPointMassLocalName = nameof(ggGHStructureSAPPointMassLocalName);
    internal const string ggGHStructureSAPPointMassMMI1Abbrev = nameof(ggGHStructureSAPPointMassMMI1Abbrev);
    internal const string ggGHStructureSAPPointMassMMI1Desc = nameof(ggGHStructureSAPPointMassMMI1Desc);
    internal const string ggGHStructureSAPPointMassMMI1Name = nameof(ggGHStructureSAPPointMassMMI1Name);
    internal const string ggGHStructureSAPPointMassMMI2Abbrev = nameof(ggGHStructureSAPPointMassMMI2Abbrev);
    internal const string ggGHStructureSAPPointMassMMI2Desc = nameof(ggGHStructureSAPPointMassMMI2Desc);
    internal const string ggGHStructureSAPPointMassMMI2Name = nameof(ggGHStructureSAPPointMassMMI2Name);
    internal const string ggGHStructureSAPPointMassMMI3Abbrev = nameof(ggGHStructureSAPPointMassMMI3Abbrev);
    internal const string ggGHStructureSAPPointMassMMI3Desc = nameof(ggGHStructureSAPPointMassMMI3Desc);
    internal const string ggGHStructureSAPPointMassMMI3Name = nameof(ggGHStructureSAPPointMassMMI3Name);
    internal const string ggGHStructureSAPPointMassMass2Abbrev = nameof(ggGHStructureSAPPointMassMass2Abbrev);
    internal const string ggGHStructureSAPPointMassMass2Desc = nameof(ggGHStructureSAPPointMassMass2Desc);
    internal const string ggGHStructureSAPPointMassMass2Name = nameof(ggGHStructureSAPPointMassMass2Name);
    internal const string ggGHStructureSAPPointMassMass3Abbrev = nameof(ggGHStructureSAPPointMassMass3Abbrev);
    internal const string ggGHStructureSAPPointMassMass3Desc = nameof(ggGHStructureSAPPointMassMass3Desc);
    internal const string ggGHStructureSAPPointMassMass3Name = nameof(ggGHStructureSAPPointMassMass3Name);
    internal const string ggGHStructureSAPPointMassMassPAbbrev = nameof(ggGHStructureSAPPointMassMassPAbbrev);
    internal const string ggGHStructureSAPPointMassMassPDesc = nameof(ggGHStructureSAPPointMassMassPDesc);
    internal const string ggGHStructureSAPPointMassMassPName = nameof(ggGHStructureSAPPointMassMassPName);
    internal const string ggGHStructureSAPPointMassName = nameof(ggGHStructureSAPPointMassName);
    internal const string ggGHStructureSAPPointMassPMAbbrev = nameof(ggGHStructureSAPPointMassPMAbbrev);
    internal const string ggGHStructureSAPPointMassPMDesc = nameof(ggGHStructureSAPPointMassPMDesc);
    internal const string ggGHStructureSAPPointMassPMName = nameof(ggGHStructureSAPPointMassPMName);

    internal static System.Drawing.Bitmap ggPointMass2
    {
        get { return ZenviNia.Properties.Resources.BlankIcon(); }
    }
}
