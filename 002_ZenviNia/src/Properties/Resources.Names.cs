/*
 * Each constant's value is its own identifier, taken by nameof: GH_DampingName, for example, holds
 * the text "GH_DampingName". Renaming an identifier therefore changes its text as well, and any
 * stored or compared copy of the old text would stop matching. All of them are const, so the
 * compiler copies the values into the code that reads them, and that code is rebuilt with them.
 * The only non-constant member is the ggPointMass2 image, which is produced on demand by a
 * Resources method rather than held as data.
 */
using System.Drawing;

namespace ZenviNia.Properties
{
    /// <summary>
    /// The type names and the type description of the goo the components pass between them, and
    /// the names, nicknames and descriptions of the section designer, frame property parameter and
    /// point mass components and their inputs. Their text is not part of the source: each gives its
    /// own name.
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// Like every constant below, this is a compile-time string that can appear in switch cases
        /// and attribute arguments. Its value is exactly its name, ConstructorString.
        /// </summary>
        internal const string ConstructorString = nameof(ConstructorString);
        /// <summary>
        /// The list runs in ordinal order: this name and the GH_ names sort before the gg names
        /// because upper-case letters come before lower-case ones. Placing a new name by that same
        /// order keeps the list easy to scan for an existing entry.
        /// </summary>
        internal const string GH_AppliedLoadName = nameof(GH_AppliedLoadName);
        internal const string GH_AutoMeshName = nameof(GH_AutoMeshName);
        internal const string GH_ConcreteDesignName = nameof(GH_ConcreteDesignName);
        internal const string GH_ConcreteStandardName = nameof(GH_ConcreteStandardName);
        internal const string GH_DampingName = nameof(GH_DampingName);
        internal const string GH_FiberHingeDataName = nameof(GH_FiberHingeDataName);
        internal const string GH_FramePropConcreteDesignAttsName = nameof(GH_FramePropConcreteDesignAttsName);
        internal const string GH_FrequencyName = nameof(GH_FrequencyName);
        internal const string GH_GroupOptionsName = nameof(GH_GroupOptionsName);
        internal const string GH_HingeAssignmentName = nameof(GH_HingeAssignmentName);
        internal const string GH_HingeNonIControlName = nameof(GH_HingeNonIControlName);
        internal const string GH_LateralBracingName = nameof(GH_LateralBracingName);
        internal const string GH_MaterialParamsName = nameof(GH_MaterialParamsName);
        internal const string GH_ModalCaseDampName = nameof(GH_ModalCaseDampName);
        internal const string GH_ModalCaseFreqName = nameof(GH_ModalCaseFreqName);
        internal const string GH_NotionalSizeName = nameof(GH_NotionalSizeName);
        internal const string GH_PSDAppliedLoadingName = nameof(GH_PSDAppliedLoadingName);
        internal const string GH_RebarStandardsName = nameof(GH_RebarStandardsName);
        internal const string GH_ShellReinforcingLayerName = nameof(GH_ShellReinforcingLayerName);
        internal const string GH_SolverOptionsName = nameof(GH_SolverOptionsName);
        internal const string GH_SteelStandardsName = nameof(GH_SteelStandardsName);
        internal const string GH_StructModDeleteBaseName = nameof(GH_StructModDeleteBaseName);
        internal const string GH_StructStageName = nameof(GH_StructStageName);
        internal const string GH_StructStageOperationName = nameof(GH_StructStageOperationName);
        internal const string GH_TendonStandardName = nameof(GH_TendonStandardName);
        /// <summary>
        /// From here on, most entries come in threes for one component or input: an Abbrev, a Desc
        /// and a Name that share the same stem. A new input gets all three so the sets stay
        /// parallel.
        /// </summary>
        internal const string ggCreateFrameSectionDesignerGeomAbbrev = nameof(ggCreateFrameSectionDesignerGeomAbbrev);
        internal const string ggCreateFrameSectionDesignerGeomDesc = nameof(ggCreateFrameSectionDesignerGeomDesc);
        /// <summary>
        /// Geom, Radi, ShName and Shape are separate stems, so each carries its own Abbrev, Desc
        /// and Name. Two stems never share a value, because each value is the stem plus its suffix.
        /// </summary>
        internal const string ggCreateFrameSectionDesignerGeomName = nameof(ggCreateFrameSectionDesignerGeomName);
        internal const string ggCreateFrameSectionDesignerRadiAbbrev = nameof(ggCreateFrameSectionDesignerRadiAbbrev);
        internal const string ggCreateFrameSectionDesignerRadiDesc = nameof(ggCreateFrameSectionDesignerRadiDesc);
        internal const string ggCreateFrameSectionDesignerRadiName = nameof(ggCreateFrameSectionDesignerRadiName);
        internal const string ggCreateFrameSectionDesignerShNameAbbrev = nameof(ggCreateFrameSectionDesignerShNameAbbrev);
        internal const string ggCreateFrameSectionDesignerShNameDesc = nameof(ggCreateFrameSectionDesignerShNameDesc);
        internal const string ggCreateFrameSectionDesignerShNameName = nameof(ggCreateFrameSectionDesignerShNameName);
        /// <summary>
        /// These two entries end in ErrPL and ErrPlPlanar and have no Abbrev, Desc or Name
        /// alongside them. They break the threes pattern, so a search for complete sets of three
        /// should skip them.
        /// </summary>
        internal const string ggCreateFrameSectionDesignerShPolygonErrPL = nameof(ggCreateFrameSectionDesignerShPolygonErrPL);
        internal const string ggCreateFrameSectionDesignerShPolygonErrPlPlanar = nameof(ggCreateFrameSectionDesignerShPolygonErrPlPlanar);
        /// <summary>
        /// The Shape stem has its own Abbrev, Desc and Name, and longer stems such as ShapeLevel
        /// and ShapeMaterial have theirs. So ggCreateFrameSectionDesignerShapeName and
        /// ggCreateFrameSectionDesignerShapeLevelName are different constants with different text,
        /// even though one name begins with the other's stem.
        /// </summary>
        internal const string ggCreateFrameSectionDesignerShapeAbbrev = nameof(ggCreateFrameSectionDesignerShapeAbbrev);
        internal const string ggCreateFrameSectionDesignerShapeDesc = nameof(ggCreateFrameSectionDesignerShapeDesc);
        internal const string ggCreateFrameSectionDesignerShapeLevelAbbrev = nameof(ggCreateFrameSectionDesignerShapeLevelAbbrev);
        internal const string ggCreateFrameSectionDesignerShapeLevelDesc = nameof(ggCreateFrameSectionDesignerShapeLevelDesc);
        internal const string ggCreateFrameSectionDesignerShapeLevelName = nameof(ggCreateFrameSectionDesignerShapeLevelName);
        internal const string ggCreateFrameSectionDesignerShapeMaterialAbbrev = nameof(ggCreateFrameSectionDesignerShapeMaterialAbbrev);
        internal const string ggCreateFrameSectionDesignerShapeMaterialDesc = nameof(ggCreateFrameSectionDesignerShapeMaterialDesc);
        internal const string ggCreateFrameSectionDesignerShapeMaterialName = nameof(ggCreateFrameSectionDesignerShapeMaterialName);
        internal const string ggCreateFrameSectionDesignerShapeName = nameof(ggCreateFrameSectionDesignerShapeName);
        /// <summary>
        /// Offset2 and Offset3 are separate stems, so they are separate sets of three. Their values
        /// differ only in that one digit.
        /// </summary>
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
        /// <summary>
        /// ShapeShName differs from the ShName set above it and from ShapeSh just before it. Since
        /// each value is spelled out from its full identifier, the three sets never collide,
        /// although their names share long runs of letters.
        /// </summary>
        internal const string ggCreateFrameSectionDesignerShapeShNameAbbrev = nameof(ggCreateFrameSectionDesignerShapeShNameAbbrev);
        internal const string ggCreateFrameSectionDesignerShapeShNameDesc = nameof(ggCreateFrameSectionDesignerShapeShNameDesc);
        internal const string ggCreateFrameSectionDesignerShapeShNameName = nameof(ggCreateFrameSectionDesignerShapeShNameName);
        /// <summary>
        /// 4Old comes with an Abbrev only, with no Desc or Name next to it. So
        /// ggFramePropertyParameters4OldAbbrev is a single entry and not the start of a set.
        /// </summary>
        internal const string ggFramePropertyParameters4OldAbbrev = nameof(ggFramePropertyParameters4OldAbbrev);
        /// <summary>
        /// Entries with no input segment after ggFramePropertyParameters, namely Abbrev, Desc and
        /// Name, form the component's own set. The entries with a segment such as Colour or MatDens
        /// belong to its inputs.
        /// </summary>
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
        /// <summary>
        /// PropSecMod is a stem of its own and differs from the Prop set above it, so
        /// ggFramePropertyParametersPropSecModName and ggFramePropertyParametersPropName hold
        /// different text.
        /// </summary>
        internal const string ggFramePropertyParametersPropSecModAbbrev = nameof(ggFramePropertyParametersPropSecModAbbrev);
        internal const string ggFramePropertyParametersPropSecModDesc = nameof(ggFramePropertyParametersPropSecModDesc);
        internal const string ggFramePropertyParametersPropSecModName = nameof(ggFramePropertyParametersPropSecModName);
        internal const string ggFramePropertyParametersSetAbbrev = nameof(ggFramePropertyParametersSetAbbrev);
        internal const string ggFramePropertyParametersSetDesc = nameof(ggFramePropertyParametersSetDesc);
        internal const string ggFramePropertyParametersSetName = nameof(ggFramePropertyParametersSetName);
        internal const string ggFramePropertyParametersTimeNotAbbrev = nameof(ggFramePropertyParametersTimeNotAbbrev);
        internal const string ggFramePropertyParametersTimeNotDesc = nameof(ggFramePropertyParametersTimeNotDesc);
        internal const string ggFramePropertyParametersTimeNotName = nameof(ggFramePropertyParametersTimeNotName);
        /// <summary>
        /// The ggGHStructureSAPPointMass entries with no further segment (Abbrev, Desc and Name)
        /// form the component's set. Local, MMI1 to MMI3, Mass2, Mass3, MassP and PM are separate
        /// input stems, each with its own Abbrev, Desc and Name.
        /// </summary>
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
        /// <summary>
        /// Mass2 and Mass3 are separate stems, just as MMI1, MMI2 and MMI3 are. Their values differ
        /// only by the digit, so a copied line that keeps the wrong digit still compiles but gives
        /// the wrong text.
        /// </summary>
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

        /// <summary>
        /// This is an expression-bodied property, so BlankIcon runs again on every read rather than
        /// once for the class. Code that reads ggPointMass2 several times gets the result of
        /// several separate calls.
        /// </summary>
        internal static Bitmap ggPointMass2 => BlankIcon();
    }
}
