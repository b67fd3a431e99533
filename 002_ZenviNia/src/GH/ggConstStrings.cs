/*
 * Collects text keys and identifiers for the response analysis components as compile-time
 * constants in an internal static class. Most constants are built with nameof, so each equals its
 * own identifier; for example, AnalysisCaseName holds the text AnalysisCaseName. Five constants
 * hold literal GUID text instead, written in the 8-4-4-4-12 hexadecimal form that System.Guid
 * accepts. Because nameof ties each value to its name, renaming one of those constants changes the
 * string it carries. The GUID constants change only when their literal is edited.
 */
namespace ZenviNia.GH
{
    /// <summary>
    /// Names, nicknames and descriptions of the response analysis components (steady state, PSD,
    /// response spectrum, damping and frequency data) and their inputs. Their text is not part of
    /// the source: each gives its own name.
    /// </summary>
    internal static class ggConstStrings
    {
        /// <summary>
        /// The constants are listed in ordinal string order. Upper-case initials come before
        /// lower-case ones, which is why the run starting at angle_nickname comes last.
        /// </summary>
        internal const string AnalysisCaseName = nameof(AnalysisCaseName);
        internal const string AnalysisCaseNickName = nameof(AnalysisCaseNickName);
        internal const string AnalysisCaseParam = nameof(AnalysisCaseParam);
        internal const string AngleToRotate = nameof(AngleToRotate);
        internal const string AppliedLoadingNickName = nameof(AppliedLoadingNickName);
        internal const string AppliedLoading_Help = nameof(AppliedLoading_Help);
        internal const string BaseFrequency = nameof(BaseFrequency);
        internal const string BaseFrequencyNickName = nameof(BaseFrequencyNickName);
        internal const string CalculateDirectResponse = nameof(CalculateDirectResponse);
        internal const string ComponentFrequencyAnalysisDataName = nameof(ComponentFrequencyAnalysisDataName);
        /// <summary>
        /// This is literal GUID text, not nameof, so its value does not follow its name. Guid
        /// parsing treats the upper-case hex digits here the same as lower-case ones.
        /// </summary>
        internal const string ComponentIDFrequencyAnalysisData = "6997C757-7D01-446C-8FFB-BA86657EFC8A";
        /// <summary>
        /// A fixed identifier like the one above. Editing any hex digit produces a different GUID.
        /// </summary>
        internal const string ComponentIDInterpolateDamping = "91634E04-DF45-42A6-AB32-78448F1B416B";
        internal const string ComponentIDResponseSpectrumOptions = "9EB4242D-5801-4B65-A6A7-C68A381A0F5C";
        internal const string ComponentResponseSpectrumOptionsNickName = nameof(ComponentResponseSpectrumOptionsNickName);
        internal const string DampingAngleData = nameof(DampingAngleData);
        internal const string DampingDataError = nameof(DampingDataError);
        internal const string Description_AnalysisCase = nameof(Description_AnalysisCase);
        internal const string Description_AppliedLoading = nameof(Description_AppliedLoading);
        internal const string FreqDependentDamping = nameof(FreqDependentDamping);
        internal const string FreqDependentDampingName = nameof(FreqDependentDampingName);
        internal const string FreqDependentDampingNickName = nameof(FreqDependentDampingNickName);
        internal const string FreqUnits = nameof(FreqUnits);
        internal const string FrequencyAnalysisData = nameof(FrequencyAnalysisData);
        internal const string FrequencyAnalysisDataName = nameof(FrequencyAnalysisDataName);
        internal const string FrequencyAnalysisDataNickName = nameof(FrequencyAnalysisDataNickName);
        internal const string FrequencyAnalysisDataOutputHelp = nameof(FrequencyAnalysisDataOutputHelp);
        internal const string FrequencyAnalysisDataOutputNickName = nameof(FrequencyAnalysisDataOutputNickName);
        internal const string FrequencyBaseUnitData = nameof(FrequencyBaseUnitData);
        internal const string FrequencyDependentDampingOverwriteAll = nameof(FrequencyDependentDampingOverwriteAll);
        internal const string FrequencyDependentDampingOverwriteAllHelp = nameof(FrequencyDependentDampingOverwriteAllHelp);
        internal const string FrequencyHelp = nameof(FrequencyHelp);
        internal const string FrequencySi = nameof(FrequencySi);
        internal const string FrequencyStep = nameof(FrequencyStep);
        internal const string FrequencyStepHelp = nameof(FrequencyStepHelp);
        internal const string FrequencyStepNickName = nameof(FrequencyStepNickName);
        internal const string FrequencyUnitsHelp = nameof(FrequencyUnitsHelp);
        internal const string FundamentalFrequency = nameof(FundamentalFrequency);
        /// <summary>
        /// It uses a GUID_ prefix rather than ComponentID, yet it holds the same kind of literal
        /// GUID text as the three constants above.
        /// </summary>
        internal const string GUID_SAPPSDLC = "079BD1C9-001F-4581-8315-5ECD34A0CC0B";
        /// <summary>
        /// In ordinal order an underscore (0x5F) sorts after the letter P (0x50), so GUID_SAP_SSLC
        /// follows GUID_SAPPSDLC.
        /// </summary>
        internal const string GUID_SAP_SSLC = "933A17D3-E702-4C66-9D36-4BEEA99622D1";
        internal const string InterpolatedResults = nameof(InterpolatedResults);
        internal const string InterpolatedResultsHelp = nameof(InterpolatedResultsHelp);
        internal const string LoadCaseHelp = nameof(LoadCaseHelp);
        internal const string LoadCasePSD = nameof(LoadCasePSD);
        internal const string LoadCaseSteadyState = nameof(LoadCaseSteadyState);
        internal const string MethodType = nameof(MethodType);
        /// <summary>
        /// Inside this class an unqualified Name refers to this constant, whose value is the
        /// four-letter text Name.
        /// </summary>
        internal const string Name = nameof(Name);
        internal const string Output_Help_ResponseSpectrumOptions = nameof(Output_Help_ResponseSpectrumOptions);
        internal const string ProjectTabNameSAP = nameof(ProjectTabNameSAP);
        internal const string ReplaceLike = nameof(ReplaceLike);
        internal const string ResponseSpectrumOptionsName = nameof(ResponseSpectrumOptionsName);
        internal const string ResponseSpectrumOptionsNickName = nameof(ResponseSpectrumOptionsNickName);
        internal const string ResultantDampingData = nameof(ResultantDampingData);
        internal const string SpectrumAngle = nameof(SpectrumAngle);
        internal const string SpectrumAngleNickName = nameof(SpectrumAngleNickName);
        internal const string SteadyStateLoadCase = nameof(SteadyStateLoadCase);
        internal const string angle_nickname = nameof(angle_nickname);
        internal const string cData = nameof(cData);
        internal const string cDataNickName = nameof(cDataNickName);
        internal const string constantDamping = nameof(constantDamping);
        internal const string constantDampingNickName = nameof(constantDampingNickName);
        internal const string curveDampingValuesHelp = nameof(curveDampingValuesHelp);
        internal const string dampingAngelsHelp = nameof(dampingAngelsHelp);
        internal const string dampingvalues_nickname = nameof(dampingvalues_nickname);
        /// <summary>
        /// nameof keeps case, so description and Description_AnalysisCase are separate constants.
        /// The lower-case ones hold lower-case text.
        /// </summary>
        internal const string description = nameof(description);
        internal const string dircombtype = nameof(dircombtype);
        internal const string dircombtype_help = nameof(dircombtype_help);
        internal const string directCombRules = nameof(directCombRules);
        internal const string directCombRulesHelp = nameof(directCombRulesHelp);
        internal const string directCombRulesNickName = nameof(directCombRulesNickName);
        internal const string freqDampingData = nameof(freqDampingData);
        internal const string gtu_percent = nameof(gtu_percent);
        internal const string gtu_percent_help = nameof(gtu_percent_help);
        internal const string messType = nameof(messType);
        /// <summary>
        /// Underscores inside an identifier carry into the value. This constant holds
        /// mess_period_shifting, while messType above holds messType, and T sorts before the
        /// underscore.
        /// </summary>
        internal const string mess_period_shifting = nameof(mess_period_shifting);
        internal const string numStep = nameof(numStep);
        internal const string numStepHelp = nameof(numStepHelp);
        internal const string numStepNickName = nameof(numStepNickName);
        internal const string omega2 = nameof(omega2);
        internal const string omega2_help = nameof(omega2_help);
        internal const string period_shifting = nameof(period_shifting);
        internal const string referencenodeDescription = nameof(referencenodeDescription);
        internal const string referencenodeHelp = nameof(referencenodeHelp);
        internal const string referencenodeNickname = nameof(referencenodeNickname);
        internal const string rhoDescription = nameof(rhoDescription);
        internal const string rhoValue = nameof(rhoValue);
        internal const string sType = nameof(sType);
        /// <summary>
        /// sType sorts before sfOld because upper-case T (0x54) precedes lower-case f (0x66) in
        /// ordinal comparison.
        /// </summary>
        internal const string sfOld = nameof(sfOld);
        internal const string sfOldNickName = nameof(sfOldNickName);
        internal const string skipFrequencyDescription = nameof(skipFrequencyDescription);
        internal const string skipFrequencyHelp = nameof(skipFrequencyHelp);
        internal const string skipFrequencyNickName = nameof(skipFrequencyNickName);
        internal const string some_description = nameof(some_description);
        internal const string ssAngle = nameof(ssAngle);
        internal const string ssAngleNickName = nameof(ssAngleNickName);
        /// <summary>
        /// type is a legal C# identifier rather than a keyword, so nameof(type) compiles and yields
        /// the text type.
        /// </summary>
        internal const string type = nameof(type);
    }
}
