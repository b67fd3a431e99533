namespace ZenviNia.Properties
{
    /// <summary>
    /// The type names and the type description of the goo the components pass between them. Their
    /// text is not part of the source: each gives its own name.
    /// </summary>
    internal partial class Resources
    {
        internal const string ConstructorString = nameof(ConstructorString);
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
    }
}
