/*
 * Abstract results-extract base whose constructors only pass the ids, result case, combination
 * flag and model on to ResultsExtract.
 */
using System.Collections.Generic;

namespace ZenviNia.Structure.Results
{
    public abstract class SAPResultsExtract : ResultsExtract
    {
        public SAPResultsExtract() { }
        public SAPResultsExtract(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb) { }
    }
}
