/*
 * Tracks which Grasshopper document is active and spreads the solving of the plugin's components
 * over several solutions. At each solution start, the unlocked plugin components are sorted into
 * groups by type and locked, so the running solution skips them. Imports are locked only while
 * still uncomputed. Each solution end unlocks the next non-empty group and schedules a new
 * solution whose callback expires that group. Attach, canvas switches and solution starts keep
 * CurrentDocumentId and the pelnoVan database in step with the document in use. Rhino document
 * events, plus the stored settings when running headless, pass units to SolviFen.setScales.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino;
using ZenviNia;
using ZenviNia.GH;
using ZenviNia.Ifc;

internal class DocumentSolutionMonitor
{
    /// <summary>
    /// Refers to the most recently constructed monitor, because the constructor overwrites it each
    /// time; it is null until one is built.
    /// </summary>
    internal static DocumentSolutionMonitor Instance = null;
    internal DocumentSolutionMonitor()
    {
        Instance = this;
    }

    /// <summary>
    /// Set to null at every solution start and replaced with a new empty cache at every solution
    /// end, before the sequencing check, so it is null while a solution runs.
    /// </summary>
    internal IfcProduct.GeometryCache SolutionGeometryCache = null;
    public void RhinoDocumentChanged(object sender, Rhino.DocumentEventArgs e)
    {
        ZenviNia.SolviFen.SolviFen.setScales(e.Document);
    }
    public void RhinoDocumentOpened(object sender, Rhino.DocumentOpenEventArgs e)
    {
        ZenviNia.SolviFen.SolviFen.setScales(e.Document);
    }

    /// <summary>
    /// One-shot flag: the first AttachDocument call tries to hook the active canvas and clears the
    /// flag even when no canvas exists, so later calls never try again.
    /// </summary>
    bool mHookCanvas = true;
    internal void AttachDocument(GH_Document doc)
    {
        if (mHookCanvas)
        {
            Grasshopper.GUI.Canvas.GH_Canvas activeCanvas = Grasshopper.Instances.ActiveCanvas;
            if (activeCanvas != null)
                activeCanvas.DocumentChanged += CanvasDocumentChanged;
            mHookCanvas = false;
        }
        // Unlike changedDoc, this switches the database and sets CurrentDocumentId without first
        // comparing IDs.
        pelnoVan.changeDatabase(doc.RuntimeID);
        CurrentDocumentId = doc.RuntimeID;
        doc.SolutionStart += DocumentSolutionStart;
        doc.SolutionEnd += DocumentSolutionEnd;
        // The bake component's setting is used once: its maintainUniqueIds goes to
        // pelnoVan.UpdateTag and the static slot is cleared, so later attaches keep that value
        // until a new component fills the slot.
        GH_GGBakeStructure bakeComponent = GH_GGBakeStructure.activeComponent;
        if (bakeComponent != null)
            pelnoVan.UpdateTag = bakeComponent.maintainUniqueIds;
        GH_GGBakeStructure.activeComponent = null;
        // Without a UI, the units stored in the document's settings object are applied, but only
        // when that object exists and its units are not None.
        if (Rhino.RhinoApp.IsRunningHeadless)
        {
            ggGHSettingsDocObject ggS = ggGHSettingsDocObject.FindSettings(doc);
            if (ggS != null && ggS.DocumentUnits != Rhino.UnitSystem.None)
                ZenviNia.SolviFen.SolviFen.setScales(ggS.DocumentUnits);
        }

    }
    /// <summary>
    /// Set when a solution start locks the groups and cleared once a solution end finds every group
    /// list empty; while it is set, solution starts skip re-sorting so the staged run is not
    /// restarted.
    /// </summary>
    internal bool Sequencing = false;
    /// <summary>
    /// When false, solution starts never sort or lock components, so everything solves in one
    /// ordinary pass.
    /// </summary>
    internal bool SequencingEnabled = true;
    /// <summary>
    /// The groups are released one per solution in this order: imports, first-solve, other, staged,
    /// solve; ExpireNextStage empties each list after expiring its members.
    /// </summary>
    internal List<GH_Component> ImportComponents = new List<GH_Component>();
    internal List<GH_Component> FirstSolveComponents = new List<GH_Component>();
    internal List<GH_Component> OtherComponents = new List<GH_Component>();
    internal List<GH_Component> StagedComponents = new List<GH_Component>();
    internal List<GH_Component> SolveComponents = new List<GH_Component>();
    internal bool StateFlagA = false;
    internal bool SolutionStarted = false;
    internal bool StateFlagB = false;
    /// <summary>
    /// Only records that some solution has started; the document argument is not used.
    /// </summary>
    public void MarkSolutionStarted(GH_Document doc)
    {
        SolutionStarted = true;

    }

    bool mReservedFlag = false;
    /// <summary>
    /// Decides whether staging is needed, then sorts and locks components so that
    /// DocumentSolutionEnd can release them one group at a time.
    /// </summary>
    public void DocumentSolutionStart(object sender, GH_SolutionEventArgs e)
    {
        SolutionGeometryCache = null;
        if (!SolutionStarted)
            MarkSolutionStarted(e.Document);
        // A solution may run on a document other than the tracked one, so the database follows it
        // before any sorting.
        if (e.Document.RuntimeID != CurrentDocumentId)
            changedDoc(e.Document);
        if (!SequencingEnabled)
            return;

        if (Sequencing)
            return;
        bool hasSolveRoot = false;
        ImportComponents.Clear();
        FirstSolveComponents.Clear();
        OtherComponents.Clear();
        StagedComponents.Clear();
        SolveComponents.Clear();
        List<ggGHComp> docGG = new List<ggGHComp>();
        List<ggGHComp> solveComps = new List<ggGHComp>();
        List<ggGHComp> dataFindGG = new List<ggGHComp>();
        // The first pass only decides whether to stage: locked components, non-plugin components
        // and decompose components are ignored, and every other plugin component is collected in
        // docGG.
        foreach (IGH_DocumentObject o in e.Document.Objects)
        {
            if (o is GH_Component cmp && !cmp.Locked)
            {
                if (cmp is ggGHComp gg && !(cmp is ggGHDecomposeComponent))
                {
                    docGG.Add(gg);

                    // An uncomputed root solve, import or first-solve component is enough to
                    // trigger staging; any other uncomputed plugin component only becomes a
                    // candidate in solveComps. A root solve component skips the staged check
                    // through continue.
                    if (cmp.Phase != GH_SolutionPhase.Computed)
                    {
                        if (cmp is ggGHSolveBase ggSolv && ggSolv.IsRoot())
                        {
                            dataFindGG.Add(ggSolv);
                            hasSolveRoot = true;
                            continue;
                        }
                        else if (cmp is ggGHImportModel || cmp is ggGHFirstSolve)
                            hasSolveRoot = true;
                        else
                            solveComps.Add(gg);
                    }
                    else
                    {
                        // Computed root solve components, and staged components, are recorded in
                        // dataFindGG; together with an uncomputed candidate in solveComps they
                        // also trigger staging.
                        if (cmp is ggGHSolveBase ggSolv2 && ggSolv2.IsRoot())
                            dataFindGG.Add(gg);
                    }

                    if (cmp is ggGHStaged)
                        dataFindGG.Add(gg);
                }
            }
        }
        // Example: one computed root solve component plus one uncomputed ordinary plugin component
        // gives dataFindGG 1 and solveComps 1, so staging runs; the uncomputed component alone
        // would not trigger it.
        if (!hasSolveRoot)
        {
            if (dataFindGG.Count > 0 && solveComps.Count > 0)
                hasSolveRoot = true;
        }
        if (!hasSolveRoot)
            return;
        // Nothing has been locked yet, so the early return above leaves the solution untouched.
        ggGHSettingsDocObject.EnsureSettings(e.Document);
        // The second pass puts each component into one group, testing types in this order, so a
        // component that matches several types lands in the first matching group. Every group
        // except imports is locked even when already computed.
        foreach (GH_Component cmp in docGG)
        {
            if (!cmp.Locked)
            {
                if (cmp is ggGHImportModel)
                {
                    if (cmp.Phase != GH_SolutionPhase.Computed)
                    {
                        ImportComponents.Add(cmp);
                        cmp.Locked = true;
                        Sequencing = true;
                    }
                }
                else if (cmp is ggGHFirstSolve)
                {
                    FirstSolveComponents.Add(cmp);
                    cmp.Locked = true;
                    Sequencing = true;
                }
                else if (cmp is ggGHStaged)
                {
                    StagedComponents.Add(cmp);
                    cmp.Locked = true;
                    Sequencing = true;
                }
                else if (cmp is ggGHSolveBase)
                {
                    SolveComponents.Add(cmp);
                    cmp.Locked = true;
                    Sequencing = true;
                }
                else
                {
                    OtherComponents.Add(cmp);
                    cmp.Locked = true;
                    Sequencing = true;
                }
            }
        }
    }
    /// <summary>
    /// Runs after each solution: unlocks the next non-empty group and schedules a zero-delay
    /// solution whose callback expires it, or clears Sequencing when every group is empty.
    /// </summary>
    public void DocumentSolutionEnd(object sender, GH_SolutionEventArgs e)
    {
        SolutionGeometryCache = new IfcProduct.GeometryCache();
        int delay = 0;
        if (!Sequencing)
            return;
        // If imports are queued but none of them is still locked, the queue is cleared and the
        // following groups are handled below as usual.
        if (ImportComponents.Count > 0)
        {
            bool unlock = false;
            foreach (GH_Component cmp in ImportComponents.ToList())
            {
                if (cmp.Locked)
                {
                    cmp.Locked = false;
                    unlock = true;
                }
            }
            // ExpireNextStage runs before the scheduled solution, expiring the imports and
            // emptying their list. If no import was still locked, the list is cleared here
            // instead.
            if (unlock)
            {
                e.Document.ScheduleSolution(delay, ExpireNextStage);
                return;
            }
            ImportComponents.Clear();
        }
        // Trace with one uncomputed import and one ordinary component: end 1 unlocks the import;
        // the callback expires it and clears the list; start 2 returns early because Sequencing is
        // set. End 2 unlocks OtherComponents. End 3 finds every list empty and clears Sequencing.
        if (FirstSolveComponents.Count > 0)
        {
            foreach (GH_Component cmp in FirstSolveComponents)
                cmp.Locked = false;
            e.Document.ScheduleSolution(delay, ExpireNextStage);
        }
        else if (OtherComponents.Count > 0)
        {
            foreach (GH_Component cmp in OtherComponents)
                cmp.Locked = false;
            e.Document.ScheduleSolution(delay, ExpireNextStage);
        }
        else if (StagedComponents.Count > 0)
        {
            foreach (GH_Component cmp in StagedComponents)
                cmp.Locked = false;
            e.Document.ScheduleSolution(delay, ExpireNextStage);
        }
        else if (SolveComponents.Count > 0)
        {
            foreach (GH_Component cmp in SolveComponents)
                cmp.Locked = false;
            e.Document.ScheduleSolution(delay, ExpireNextStage);
        }
        else
            Sequencing = false;
    }
    /// <summary>
    /// Expires the first non-empty group, which matches the group DocumentSolutionEnd just unlocked
    /// because both walk the lists in the same order. It then clears that list so the next solution
    /// end moves on to the next group.
    /// </summary>
    private void ExpireNextStage(GH_Document doc)
    {
        if (ImportComponents.Count > 0)
        {
            foreach (GH_Component cmp in ImportComponents)
                cmp.ExpireSolution(false);
            ImportComponents.Clear();
        }
        else if (FirstSolveComponents.Count > 0)
        {
            foreach (GH_Component cmp in FirstSolveComponents)
                cmp.ExpireSolution(false);
            FirstSolveComponents.Clear();
        }
        else if (OtherComponents.Count > 0)
        {
            foreach (GH_Component cmp in OtherComponents)
                cmp.ExpireSolution(false);
            OtherComponents.Clear();
        }
        else if (StagedComponents.Count > 0)
        {
            foreach (GH_Component cmp in StagedComponents)
                cmp.ExpireSolution(false);
            StagedComponents.Clear();
        }
        else if (SolveComponents.Count > 0)
        {
            foreach (GH_Component cmp in SolveComponents)
                cmp.ExpireSolution(false);
            SolveComponents.Clear();
        }
    }

    /// <summary>
    /// Ignores a null document and finishes opening through the settings object before attaching.
    /// </summary>
    public void DocumentAdded(GH_DocumentServer server, GH_Document doc)
    {
        if (doc == null)
            return;
        ggGHSettingsDocObject.FinishOpeningDoc(doc);
        AttachDocument(doc);
    }

    /// <summary>
    /// Clears the cached data of every plugin component in the closing document, then closes its
    /// pelnoVan database by runtime ID.
    /// </summary>
    public void DocumentRemoved(GH_DocumentServer server, GH_Document doc)
    {
        foreach (IGH_DocumentObject obj in doc.Objects)
        {
            if (obj is GH_Component comp)
            {
                if (comp is ggGHComp cmp)
                    cmp.ClearData();
            }
        }
        pelnoVan.closeDatabase(doc.RuntimeID);
    }

    public void CanvasDocumentChanged(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.Canvas.GH_CanvasDocumentChangedEventArgs e)
    {
        changedDoc(e.NewDocument);
    }

    /// <summary>
    /// Runtime ID of the document whose pelnoVan database is active; it stays 0 until a document is
    /// attached.
    /// </summary>
    internal ulong CurrentDocumentId = 0;
    /// <summary>
    /// Ignores null and switches only when the ID differs, so repeated events for the same document
    /// cause no database change.
    /// </summary>
    internal void changedDoc(GH_Document doc)
    {
        if (doc != null)
        {
            if (doc.RuntimeID != CurrentDocumentId)
            {
                CurrentDocumentId = doc.RuntimeID;
                pelnoVan.changeDatabase(CurrentDocumentId);
            }
        }
    }
}

namespace ZenviNia.GH
{
    /// <summary>
    /// Goo that wraps an area unit; the parameterless constructor uses m2.
    /// </summary>
    public class GH_AreaUnit : GH_SSIEnum<ZenviNia.Units.Area>
    {
        public GH_AreaUnit()
            : base(Units.Area.m2)
        { }
        public GH_AreaUnit(Units.Area a)
            : base(a)
        { }
    }
}
