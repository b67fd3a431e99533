/*
 * Wraps the structural result, option and store types in Grasshopper goo classes so they can
 * travel along component wires, and turns nested lists of raw results into a Grasshopper data
 * tree. Every wrapper derives from GH_GG_Goo<T>, which supplies the shared behaviour: no casting
 * to other types, validity that is always true, and ToString passed on to the wrapped value. Most
 * concrete wrappers offer three constructors: an empty one that seeds a newly built result object,
 * one that takes a result object, and a copy constructor that Duplicate uses.
 * GH_ResultsExtract.convert walks the outer list and gives each inner list to convertValues.
 * convertValues picks a wrapper by runtime type and falls back to GH_Number.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

using ZenviNia.Structure;
using ZenviNia.Structure.Results;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry.Intersect;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// All the wrappers below follow one pattern. The copy constructor passes the source's Value
    /// straight to the base, so Duplicate gives a new wrapper around that same Value object and
    /// does not clone the result. TypeName and TypeDescription are the strings Grasshopper shows
    /// for the type.
    /// </summary>
    public class GH_ResultSet1dElements : GH_GG_Goo<ResultSet1dElements>
    {
        public GH_ResultSet1dElements() : base(new ResultSet1dElements()) { }
        public GH_ResultSet1dElements(ResultSet1dElements a) : base(a) { }
        public GH_ResultSet1dElements(GH_ResultSet1dElements a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSet1dElements(this); }
        public override string TypeDescription => "Results 1d Elements Goo Wrapper";
        public override string TypeName => "GH_ResultSet1dElements";
    }

    /// <summary>
    /// Holds 1d element force results; convertValues tests for this type right after plain 1d
    /// element results.
    /// </summary>
    public class GH_ResultSet1dElementForces : GH_GG_Goo<ResultSet1dElementForces>
    {
        public GH_ResultSet1dElementForces() : base(new ResultSet1dElementForces()) { }
        public GH_ResultSet1dElementForces(ResultSet1dElementForces a) : base(a) { }
        public GH_ResultSet1dElementForces(GH_ResultSet1dElementForces a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSet1dElementForces(this); }
        public override string TypeDescription => "Results 1d Element Forces Goo Wrapper";
        public override string TypeName => "GH_ResultSet1dElementForces";
    }

    /// <summary>
    /// Carries the option object for 1d extraction instead of a result, so convertValues never
    /// produces it; it is built only through these constructors.
    /// </summary>
    public class GH_Results1dOptions : GH_GG_Goo<Results1DOption>
    {
        public GH_Results1dOptions() : base(new Results1DOption()) { }
        public GH_Results1dOptions(Results1DOption a) : base(a) { }
        public GH_Results1dOptions(GH_Results1dOptions a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_Results1dOptions(this); }
        public override string TypeDescription => "Results 1d extraction options";
        public override string TypeName => "GH_Results1dOptions";
    }

    /// <summary>
    /// Declared over the frame summary type, so it can hold more than one kind of frame summary.
    /// convertValues sends both steel and cold-formed summaries here, and the empty constructor
    /// seeds a steel summary.
    /// </summary>
    public class GH_ResultSetFrameUtilisationSummary : GH_GG_Goo<SAPResultsSetFrameUtilisationSummary>
    {
        public GH_ResultSetFrameUtilisationSummary() : base(new SAPResultsSetSteelUtilisationSummary()) { }
        public GH_ResultSetFrameUtilisationSummary(SAPResultsSetFrameUtilisationSummary a) : base(a) { }
        public GH_ResultSetFrameUtilisationSummary(GH_ResultSetFrameUtilisationSummary a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetFrameUtilisationSummary(this); }
        public override string TypeDescription => "Results Utilisation Summary Goo Wrapper";
        public override string TypeName => "GH_ResultSetFrameUtilisationSummary";
    }

    /// <summary>
    /// Concrete beam summaries get their own wrapper, separate from the frame summary wrapper.
    /// </summary>
    public class GH_ResultSetConcBeamUtilisationSummary : GH_GG_Goo<SAPResultsSetConcBeamUtilisationSummary>
    {
        public GH_ResultSetConcBeamUtilisationSummary() : base(new SAPResultsSetConcBeamUtilisationSummary()) { }
        public GH_ResultSetConcBeamUtilisationSummary(SAPResultsSetConcBeamUtilisationSummary a) : base(a) { }
        public GH_ResultSetConcBeamUtilisationSummary(GH_ResultSetConcBeamUtilisationSummary a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetConcBeamUtilisationSummary(this); }
        public override string TypeDescription => "Results Concrete Beam Utilisation Summary Goo Wrapper";
        public override string TypeName => "GH_ResultSetConcBeamUtilisationSummary";
    }

    /// <summary>
    /// Concrete column summaries likewise have their own wrapper, which convertValues checks right
    /// after the beam summary.
    /// </summary>
    public class GH_ResultSetConcColumnUtilisationSummary : GH_GG_Goo<SAPResultsSetConcColumnUtilisationSummary>
    {
        public GH_ResultSetConcColumnUtilisationSummary() : base(new SAPResultsSetConcColumnUtilisationSummary()) { }
        public GH_ResultSetConcColumnUtilisationSummary(SAPResultsSetConcColumnUtilisationSummary a) : base(a) { }
        public GH_ResultSetConcColumnUtilisationSummary(GH_ResultSetConcColumnUtilisationSummary a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetConcColumnUtilisationSummary(this); }
        public override string TypeDescription => "Results Concrete Column Utilisation Summary Goo Wrapper";
        public override string TypeName => "GH_ResultSetConcColumnUtilisationSummary";
    }

    /// <summary>
    /// Wraps a SAP database table result; in convertValues it is matched right after modal
    /// frequencies.
    /// </summary>
    public class GH_ResultSetDatabaseTable : GH_GG_Goo<SAPDatabaseTableResult>
    {
        public GH_ResultSetDatabaseTable() : base(new SAPDatabaseTableResult()) { }
        public GH_ResultSetDatabaseTable(SAPDatabaseTableResult a) : base(a) { }
        public GH_ResultSetDatabaseTable(GH_ResultSetDatabaseTable a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetDatabaseTable(this); }
        public override string TypeDescription => "SAP Results Database Table Goo Wrapper";
        public override string TypeName => "GH_ResultSetDatabaseTable";
    }

    /// <summary>
    /// The 2d counterpart of GH_Results1dOptions; its empty constructor seeds a newly constructed
    /// Results2DOption.
    /// </summary>
    public class GH_Results2dOptions : GH_GG_Goo<Results2DOption>
    {
        public GH_Results2dOptions() : base(new Results2DOption()) { }
        public GH_Results2dOptions(Results2DOption a) : base(a) { }
        public GH_Results2dOptions(GH_Results2dOptions a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_Results2dOptions(this); }
        public override string TypeDescription => "Results 2d extraction options";
        public override string TypeName => "GH_Results2dOptions";
    }

    /// <summary>
    /// Buckling factor results; convertValues has no branch for this type, so it is wrapped only
    /// through these constructors.
    /// </summary>
    public class GH_ResultSetBucklingFactors : GH_GG_Goo<ResultSetBucklingFactors>
    {
        public GH_ResultSetBucklingFactors() : base(new ResultSetBucklingFactors()) { }
        public GH_ResultSetBucklingFactors(ResultSetBucklingFactors a) : base(a) { }
        public GH_ResultSetBucklingFactors(GH_ResultSetBucklingFactors a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetBucklingFactors(this); }
        public override string TypeDescription => "Results Buckling Factors";
        public override string TypeName => "GH_ResultSetBucklingFactors";
    }

    /// <summary>
    /// Modal frequency results; convertValues maps ResultSetModalFreq values to this wrapper.
    /// </summary>
    public class GH_ResultSetModalFreqs : GH_GG_Goo<ResultSetModalFreq>
    {
        public GH_ResultSetModalFreqs() : base(new ResultSetModalFreq()) { }
        public GH_ResultSetModalFreqs(ResultSetModalFreq a) : base(a) { }
        public GH_ResultSetModalFreqs(GH_ResultSetModalFreqs a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetModalFreqs(this); }
        public override string TypeDescription => "Results Modal Frequencies";
        public override string TypeName => "GH_ResultSetModalFreqs";
    }

    /// <summary>
    /// Footfall summary results; like buckling factors, they are built only through these
    /// constructors.
    /// </summary>
    public class GH_ResultSetFootfallSummary : GH_GG_Goo<ResultSetFootfallSummary>
    {
        public GH_ResultSetFootfallSummary() : base(new ResultSetFootfallSummary()) { }
        public GH_ResultSetFootfallSummary(ResultSetFootfallSummary a) : base(a) { }
        public GH_ResultSetFootfallSummary(GH_ResultSetFootfallSummary a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetFootfallSummary(this); }
        public override string TypeDescription => "Results Footfall Summary";
        public override string TypeName => "GH_ResultSetFootfallSummary";
    }

    /// <summary>
    /// Node result sets; convertValues checks for this type right after 2d element results.
    /// </summary>
    public class GH_ResultSetNode : GH_GG_Goo<ResultSetNode>
    {
        public GH_ResultSetNode() : base(new ResultSetNode()) { }
        public GH_ResultSetNode(ResultSetNode a) : base(a) { }
        public GH_ResultSetNode(GH_ResultSetNode a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetNode(this); }
        public override string TypeDescription => "Results Nodes Goo Wrapper";
        public override string TypeName => "GH_ResultSetNode";
    }

    /// <summary>
    /// The empty constructor seeds a ResultNodeMass built with 0 and an empty string. It is the
    /// only wrapper here that passes arguments to its seed object.
    /// </summary>
    public class GH_ResultNodeMass : GH_GG_Goo<ResultNodeMass>
    {
        public GH_ResultNodeMass() : base(new ResultNodeMass(0, "")) { }
        public GH_ResultNodeMass(ResultNodeMass a) : base(a) { }
        public GH_ResultNodeMass(GH_ResultNodeMass a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultNodeMass(this); }
        public override string TypeDescription => "Results Node Mass";
        public override string TypeName => "GH_ResultNodeMass";
    }

    /// <summary>
    /// 2d element result sets; after meshes, this is the first result type convertValues tests.
    /// </summary>
    public class GH_ResultSet2dElements : GH_GG_Goo<ResultSet2dElements>
    {
        public GH_ResultSet2dElements() : base(new ResultSet2dElements()) { }
        public GH_ResultSet2dElements(ResultSet2dElements a) : base(a) { }
        public GH_ResultSet2dElements(GH_ResultSet2dElements a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSet2dElements(this); }
        public override string TypeDescription => "Results 2d Elements Goo Wrapper";
        public override string TypeName => "GH_ResultSet2dElements";
    }

    public class GH_ResultSetPrincipalStress : GH_GG_Goo<ResultSet2dElementsPrincipalStress>
    {
        public GH_ResultSetPrincipalStress() : base(new ResultSet2dElementsPrincipalStress()) { }
        public GH_ResultSetPrincipalStress(ResultSet2dElementsPrincipalStress a) : base(a) { }
        public GH_ResultSetPrincipalStress(GH_ResultSetPrincipalStress a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetPrincipalStress(this); }
        public override string TypeDescription => "Results Principal Stress Goo Wrapper";
        public override string TypeName => "GH_ResultSetPrincipalStress";
    }

    /// <summary>
    /// Section cut forces for individual results; the envelope variant below has a separate
    /// wrapper.
    /// </summary>
    public class GH_ResultSetSectionCutForces : GH_GG_Goo<SAPResultsSetSectionCut>
    {
        public GH_ResultSetSectionCutForces() : base(new SAPResultsSetSectionCut()) { }
        public GH_ResultSetSectionCutForces(SAPResultsSetSectionCut a) : base(a) { }
        public GH_ResultSetSectionCutForces(GH_ResultSetSectionCutForces a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetSectionCutForces(this); }
        public override string TypeDescription => "SAP Results Section cut Forces Goo Wrapper";
        public override string TypeName => "GH_ResultSetSectionCutForces";
    }

    /// <summary>
    /// Envelope of section cut forces; convertValues matches it right after the plain section cut
    /// type.
    /// </summary>
    public class GH_ResultSetSectionCutForcesEnvelope : GH_GG_Goo<SAPResultsSetSectionCutEnvelope>
    {
        public GH_ResultSetSectionCutForcesEnvelope() : base(new SAPResultsSetSectionCutEnvelope()) { }
        public GH_ResultSetSectionCutForcesEnvelope(SAPResultsSetSectionCutEnvelope a) : base(a) { }
        public GH_ResultSetSectionCutForcesEnvelope(GH_ResultSetSectionCutForcesEnvelope a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetSectionCutForcesEnvelope(this); }
        public override string TypeDescription => "SAP Section Cut  Forces Envelope Goo Wrapper";
        public override string TypeName => "GH_ResultSetSectionCutForcesEnvelope";
    }

    /// <summary>
    /// Utilization result sets; its TypeName string is set independently of the class name.
    /// </summary>
    public class GH_ResultSetUtilizations : GH_GG_Goo<ResultSetUtilization>
    {
        public GH_ResultSetUtilizations() : base(new ResultSetUtilization()) { }
        public GH_ResultSetUtilizations(ResultSetUtilization a) : base(a) { }
        public GH_ResultSetUtilizations(GH_ResultSetUtilizations a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultSetUtilizations(this); }
        public override string TypeDescription => "SAP Results Utilization Goo Wrapper";
        public override string TypeName => "GH_ResultSetUtilization";
    }

    /// <summary>
    /// Besides wrapping a ResultsExtract, holds the static helpers that turn untyped result lists
    /// into goo. Its empty constructor does not seed a value, unlike the other wrappers.
    /// </summary>
    public class GH_ResultsExtract : GH_GG_Goo<ResultsExtract>
    {
        /// <summary>
        /// Builds one tree branch per outer entry, and path {i} matches the outer index, so
        /// results[2] lands on branch {2}. An empty outer list gives an empty tree. A null inner
        /// list skips conversion, and null is passed on to AppendRange for that path.
        /// </summary>
        public static GH_Structure<IGH_Goo> convert(List<List<object>> results)
        {
            GH_Structure<IGH_Goo> ghp = new GH_Structure<IGH_Goo>();
            for (int i = 0; i < results.Count; i++)
            {
                List<object> arrVals = results[i];
                List<IGH_Goo> ghGoos = arrVals == null ? null : convertValues(arrVals);
                ghp.AppendRange(ghGoos, new GH_Path(i));
            }
            return ghp;
        }
        /// <summary>
        /// Tests each value against the known result types in order and wraps it on the first
        /// match. Output keeps the input order. Because the first match wins, a listed type that
        /// derives from one tested earlier gets the earlier wrapper.
        /// </summary>
        internal static List<IGH_Goo> convertValues(List<object> a)
        {
            List<IGH_Goo> ghGoos = new List<IGH_Goo>();
            foreach (object val in a)
            {
                // Mesh is tested first and becomes a GH_Mesh. Further down, both the steel and the
                // cold-formed summaries go to the shared frame summary wrapper, so downstream they
                // carry the same goo type.
                if (val is Mesh meshv)
                    ghGoos.Add(new GH_Mesh(meshv));
                else if (val is ResultSet2dElements results2dElements)
                    ghGoos.Add(new GH_ResultSet2dElements(results2dElements));
                else if (val is ResultSetNode resultNodes)
                    ghGoos.Add(new GH_ResultSetNode(resultNodes));
                else if (val is ResultSet2dElementsPrincipalStress resultsPrincipalStress)
                    ghGoos.Add(new GH_ResultSetPrincipalStress(resultsPrincipalStress));
                else if (val is ResultSet1dElements results1dElements)
                    ghGoos.Add(new GH_ResultSet1dElements(results1dElements));
                else if (val is ResultSet1dElementForces results1dElementForces)
                    ghGoos.Add(new GH_ResultSet1dElementForces(results1dElementForces));
                else if (val is ResultSetModalFreq resultEigenValues)
                    ghGoos.Add(new GH_ResultSetModalFreqs(resultEigenValues));
                else if (val is SAPDatabaseTableResult sAPDatabaseTableResult)
                    ghGoos.Add(new GH_ResultSetDatabaseTable(sAPDatabaseTableResult));
                else if (val is SAPResultsSetSectionCut sapSectionCutResult)
                    ghGoos.Add(new GH_ResultSetSectionCutForces(sapSectionCutResult));
                else if (val is SAPResultsSetSectionCutEnvelope sapSectionCutEnvelope)
                    ghGoos.Add(new GH_ResultSetSectionCutForcesEnvelope(sapSectionCutEnvelope));
                else if (val is ResultBaseReaction resultBaseReaction)
                    ghGoos.Add(new GH_ResultBaseReaction(resultBaseReaction));
                else if (val is SAPResultsSetSteelUtilisationSummary sapSteelUtilSummary)
                    ghGoos.Add(new GH_ResultSetFrameUtilisationSummary(sapSteelUtilSummary));
                else if (val is SAPResultsSetConcBeamUtilisationSummary sapConcBeamUtilSummary)
                    ghGoos.Add(new GH_ResultSetConcBeamUtilisationSummary(sapConcBeamUtilSummary));
                else if (val is SAPResultsSetConcColumnUtilisationSummary sapConcColumnUtilSummary)
                    ghGoos.Add(new GH_ResultSetConcColumnUtilisationSummary(sapConcColumnUtilSummary));
                else if (val is SAPResultsSetColdFormedUtilisationSummary sapCFSUtilSummary)
                    ghGoos.Add(new GH_ResultSetFrameUtilisationSummary(sapCFSUtilSummary));
                else
                {
                    try
                    {
                        double dblValue = Convert.ToDouble(val);
                        ghGoos.Add(new GH_Number(dblValue));
                    }
                    catch(Exception) { }
                }
            }
            return ghGoos;
        }
        public GH_ResultsExtract() { }
        public GH_ResultsExtract(ResultsExtract a) : base(a) { }
        public GH_ResultsExtract(GH_ResultsExtract a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultsExtract(this); }
        public override string TypeDescription => "Results Extract Goo Wrapper";
        public override string TypeName => "GH_ResultsExtract";
    }

    /// <summary>
    /// Wraps the store type from the StructLoads namespace; convertValues has no branch for it, so
    /// it enters trees only through these constructors.
    /// </summary>
    public class GH_ResultsStore : GH_GG_Goo<ZenviNia.Structure.StructLoads.Result>
    {
        public GH_ResultsStore() : base(new ZenviNia.Structure.StructLoads.Result()) { }
        public GH_ResultsStore(ZenviNia.Structure.StructLoads.Result a) : base(a) { }
        public GH_ResultsStore(GH_ResultsStore a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ResultsStore(this); }
        public override string TypeDescription => "Results Store Goo Wrapper";
        public override string TypeName => "GH_ResultsStore";
    }

    /// <summary>
    /// Shared base for every wrapper in this namespace. Subclasses supply only constructors,
    /// Duplicate and the two type strings.
    /// </summary>
    public abstract class GH_GG_Goo<T> : GH_Goo<T>
    {

        public GH_GG_Goo() { }
        public GH_GG_Goo(T a) : base(a) { }
        /// <summary>
        /// Always resets target and reports failure, so Grasshopper cannot turn these wrappers into
        /// other parameter types. Receiving components must accept the wrapper itself.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            target = default;
            return false;
        }
        /// <summary>
        /// Panels and tooltips show whatever the wrapped result type returns from its own ToString.
        /// </summary>
        public override string ToString() { return Value.ToString(); }

        /// <summary>
        /// Reports valid for any Value, so Grasshopper never flags these items as invalid data.
        /// </summary>
        public override bool IsValid { get { return true; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return false; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
    }
}
