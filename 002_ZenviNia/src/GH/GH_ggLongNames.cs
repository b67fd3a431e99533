namespace ZenviNia.GH
{
    /// <summary>
    /// Long descriptions of the nonlinear analysis components' inputs. Their text is not part of
    /// the source: each gives its own name.
    /// </summary>
    internal static class GH_ggLongNames
    {
        internal const string FULL_LOAD_APP_DEFAULTS = nameof(FULL_LOAD_APP_DEFAULTS);
        internal const string LoadApplicationControl = nameof(LoadApplicationControl);
        internal const string NONLINEAR_SOLUTION_DEFAULTS = nameof(NONLINEAR_SOLUTION_DEFAULTS);
        internal const string SEQUENCED_LOAD_CASE_SOLUTION_OPTIONS = nameof(SEQUENCED_LOAD_CASE_SOLUTION_OPTIONS);
        internal const string TARGET_FORCE_OPTS = nameof(TARGET_FORCE_OPTS);

        internal static class IterateLoadCase
        {
            internal const string iTERATE_StaticNonlinear = nameof(iTERATE_StaticNonlinear);
        }

        internal static class ResultsSaved
        {
            internal const string dDES_noteStepResults = nameof(dDES_noteStepResults);
            internal const string rESULTS_SAVED = nameof(rESULTS_SAVED);
        }
    }
}
