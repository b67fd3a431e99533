// Stands in for the analysis program's API model object (cSapModel): its load, case, combination, function, design, table, analysis and results sub-objects.
namespace CSiAPIv1
{
    /// <summary>These sub-objects keep nothing themselves: all they set is on the model's tables.</summary>
    public partial class cSapModel
    {
        cLoadPatterns loadPatterns;
        cLoadCases loadCases;
        cCombo respCombo;
        cFunction func;
        cMassSource sourceMass;
        cDesignSteel designSteel;
        cDesignConcrete designConcrete;
        cDesignConcreteShell designConcreteShell;
        cDesignColdFormed designColdFormed;
        cDatabaseTables databaseTables;
        cAnalyze analyze;
        cAnalysisResults results;

        public cLoadPatterns LoadPatterns => loadPatterns ?? (loadPatterns = new cLoadPatterns(this));
        public cLoadCases LoadCases => loadCases ?? (loadCases = new cLoadCases(this));
        public cCombo RespCombo => respCombo ?? (respCombo = new cCombo(this));
        public cFunction Func => func ?? (func = new cFunction(this));
        public cMassSource SourceMass => sourceMass ?? (sourceMass = new cMassSource(this));
        public cDesignSteel DesignSteel => designSteel ?? (designSteel = new cDesignSteel(this));
        public cDesignConcrete DesignConcrete => designConcrete ?? (designConcrete = new cDesignConcrete(this));
        public cDesignConcreteShell DesignConcreteShell => designConcreteShell ?? (designConcreteShell = new cDesignConcreteShell(this));
        public cDesignColdFormed DesignColdFormed => designColdFormed ?? (designColdFormed = new cDesignColdFormed(this));
        public cDatabaseTables DatabaseTables => databaseTables ?? (databaseTables = new cDatabaseTables(this));
        public cAnalyze Analyze => analyze ?? (analyze = new cAnalyze(this));
        public cAnalysisResults Results => results ?? (results = new cAnalysisResults(this));
    }
}
