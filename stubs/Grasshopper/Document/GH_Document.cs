// Stands in for the add-on's definition (Grasshopper.Kernel.GH_Document): its objects, and a solution that computes them in wire order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace Grasshopper.Kernel
{
    public enum GH_ProcessStep { PreProcess, Process, PostProcess }

    public class GH_SolutionEventArgs : EventArgs
    {
        public GH_SolutionEventArgs(GH_Document document) { Document = document; }
        public GH_Document Document { get; }
    }

    public class GH_Document
    {
        public delegate void GH_ScheduleDelegate(GH_Document doc);

        static long s_lastId;
        readonly List<IGH_DocumentObject> m_objects = new List<IGH_DocumentObject>();
        List<GH_ScheduleDelegate> m_scheduled = new List<GH_ScheduleDelegate>();
        bool m_running, m_again, m_expireAll;

        public GH_Document() { RuntimeID = (ulong)Interlocked.Increment(ref s_lastId); }

        /// <summary>Tells documents apart while the program runs; not saved.</summary>
        public ulong RuntimeID { get; }
        public string FilePath { get; set; }
        public bool IsModified { get; private set; }
        public GH_ProcessStep SolutionState { get; private set; } = GH_ProcessStep.PreProcess;
        public ReadOnlyCollection<IGH_DocumentObject> Objects { get { return m_objects.AsReadOnly(); } }

        public event EventHandler<GH_SolutionEventArgs> SolutionStart;
        public event EventHandler<GH_SolutionEventArgs> SolutionEnd;

        public void Modified() { IsModified = true; }

        /// <summary>Puts the object at <paramref name="index"/> (or at the end) of the object list; it then pings this document.</summary>
        public bool AddObject(IGH_DocumentObject obj, bool update, int index = int.MaxValue)
        {
            if (obj == null || m_objects.Contains(obj))
                return false;
            m_objects.Insert(Math.Max(0, Math.Min(index, m_objects.Count)), obj);
            if (obj is GH_DocumentObject docObject)
                docObject.Document = this;
            Modified();
            return true;
        }

        /// <summary>Takes the object out with its wires.</summary>
        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            if (!m_objects.Remove(obj))
                return false;
            foreach (IGH_Param param in ParamsOf(obj))
            {
                foreach (IGH_Param source in new List<IGH_Param>(param.Sources))
                    param.RemoveSource(source);
                foreach (IGH_Param recipient in new List<IGH_Param>(param.Recipients))
                    recipient.RemoveSource(param);
            }
            if (obj is GH_DocumentObject docObject)
                docObject.Document = null;
            Modified();
            return true;
        }

        /// <summary>Runs <paramref name="callback"/> and then a solution: at once when idle, else when the running one ends. The delay is not waited.</summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            if (callback != null)
                m_scheduled.Add(callback);
            NewSolution(false);
        }

        /// <summary>
        /// Computes every expired, unlocked object, each after the objects wired into it. A call made while a
        /// solution runs (from a component, a handler or a scheduled callback) makes it run once more at its end.
        /// </summary>
        public void NewSolution(bool expireAllObjects)
        {
            m_expireAll |= expireAllObjects;
            m_again = true;
            if (m_running)
                return;
            m_running = true;
            try
            {
                while (m_again)
                {
                    m_again = false;
                    List<GH_ScheduleDelegate> callbacks = m_scheduled;
                    m_scheduled = new List<GH_ScheduleDelegate>();
                    foreach (GH_ScheduleDelegate callback in callbacks)
                        callback(this);
                    if (m_expireAll)
                    {
                        m_expireAll = false;
                        foreach (IGH_DocumentObject obj in m_objects.ToArray())
                            if (obj is IGH_ActiveObject active)
                                active.ExpireSolution(false);
                    }
                    SolutionState = GH_ProcessStep.Process;
                    GH_SolutionEventArgs args = new GH_SolutionEventArgs(this);
                    SolutionStart?.Invoke(this, args);
                    foreach (IGH_ActiveObject active in SolutionOrder())
                    {
                        if (active.Phase == GH_SolutionPhase.Computed)
                            continue;
                        // A locked object takes part as solved without data, so expiring it once unlocked expires what it feeds.
                        if (active.Locked)
                        {
                            active.Phase = GH_SolutionPhase.Computed;
                            continue;
                        }
                        active.CollectData();
                        active.ComputeData();
                    }
                    SolutionState = GH_ProcessStep.PostProcess;
                    SolutionEnd?.Invoke(this, args);
                }
            }
            finally
            {
                m_running = false;
                SolutionState = GH_ProcessStep.PostProcess;
            }
        }

        /// <summary>The active objects, each after every object it takes data from.</summary>
        List<IGH_ActiveObject> SolutionOrder()
        {
            List<IGH_ActiveObject> order = new List<IGH_ActiveObject>();
            HashSet<IGH_ActiveObject> seen = new HashSet<IGH_ActiveObject>();
            foreach (IGH_DocumentObject obj in m_objects.ToArray())
                if (obj is IGH_ActiveObject active)
                    Visit(active, seen, order);
            return order;
        }

        void Visit(IGH_ActiveObject active, HashSet<IGH_ActiveObject> seen, List<IGH_ActiveObject> order)
        {
            if (!seen.Add(active))
                return;
            foreach (IGH_ActiveObject upstream in Upstream(active))
                if (m_objects.Contains(upstream))
                    Visit(upstream, seen, order);
            order.Add(active);
        }

        /// <summary>The objects whose outputs are wired into this one's inputs: a parameter's owner, or the parameter when floating.</summary>
        static IEnumerable<IGH_ActiveObject> Upstream(IGH_ActiveObject active)
        {
            IEnumerable<IGH_Param> inputs = active is GH_Component component ? component.Params.Input : active is IGH_Param param ? new[] { param } : new IGH_Param[0];
            foreach (IGH_Param input in inputs)
                foreach (IGH_Param source in input.Sources)
                    yield return (source.Owner as IGH_ActiveObject) ?? source;
        }

        static IEnumerable<IGH_Param> ParamsOf(IGH_DocumentObject obj)
        {
            if (obj is GH_Component component)
            {
                foreach (IGH_Param param in component.Params.Input)
                    yield return param;
                foreach (IGH_Param param in component.Params.Output)
                    yield return param;
            }
            else if (obj is IGH_Param param)
                yield return param;
        }
    }
}
