// Stands in for Grasshopper.Kernel.GH_Component: a node with inputs and outputs whose SolveInstance runs once per item or branch.
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.DocObjects;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component : GH_ActiveObject
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; private set; }

        /// <summary>The short text shown under the component.</summary>
        public string Message { get; set; }

        /// <summary>Whether the component's geometry preview is switched off.</summary>
        public bool Hidden { get; set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }

        public override void CreateAttributes() { m_attributes = new GH_ComponentAttributes(this); }

        public virtual bool IsBakeCapable { get { return false; } }

        public virtual void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids) { BakeGeometry(doc, null, obj_ids); }

        /// <summary>Bakes every output item that knows how to bake itself and collects the new object ids.</summary>
        public virtual void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            foreach (IGH_Param output in Params.Output)
                foreach (GH_Path path in output.VolatileData.Paths)
                    foreach (object item in output.VolatileData.get_Branch(path))
                    {
                        IGH_BakeAwareData bake = item as IGH_BakeAwareData;
                        Guid id;
                        if (bake != null && bake.BakeGeometry(doc, att, out id))
                            obj_ids.Add(id);
                    }
        }

        public override void ClearData()
        {
            base.ClearData();
            foreach (IGH_Param input in Params.Input)
                input.ClearData();
            foreach (IGH_Param output in Params.Output)
                output.ClearData();
        }

        public override void CollectData()
        {
            Phase = GH_SolutionPhase.Collecting;
            foreach (IGH_Param input in Params.Input)
                input.CollectData();
            Phase = GH_SolutionPhase.Collected;
        }

        /// <summary>
        /// Solves the component on the collected input data. Branches are matched by position (the inputs with fewer
        /// branches repeat their last one); within a branch the component runs once per item of its longest item input
        /// (shorter ones repeat their last item), list inputs getting the whole branch and tree inputs all their data.
        /// A required input without data stops the solution with a warning; an exception becomes an error message and ends it.
        /// </summary>
        public override void ComputeData()
        {
            if (Locked || Phase == GH_SolutionPhase.Computed)
                return;
            Phase = GH_SolutionPhase.Computing;
            foreach (IGH_Param output in Params.Output)
                output.ClearData();
            bool missing = false;
            foreach (IGH_Param input in Params.Input)
                if (!input.Optional && input.VolatileDataCount == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter " + input.NickName + " failed to collect data");
                    missing = true;
                }
            if (missing)
            {
                Phase = GH_SolutionPhase.Computed;
                return;
            }

            List<IGH_Param> inputs = Params.Input;
            int master = -1, branchCount = 1;
            for (int i = 0; i < inputs.Count; i++)
                if (inputs[i].Access != GH_ParamAccess.tree && inputs[i].VolatileData.PathCount > (master < 0 ? 0 : branchCount))
                {
                    master = i;
                    branchCount = inputs[i].VolatileData.PathCount;
                }

            BeforeSolveInstance();
            GH_ComponentDataAccess da = new GH_ComponentDataAccess(this);
            int iteration = 0;
            for (int b = 0; b < branchCount && !da.Aborted; b++)
            {
                GH_Path path = master < 0 ? new GH_Path(0) : inputs[master].VolatileData.Paths[b];
                int items = 1;
                for (int i = 0; i < inputs.Count; i++)
                {
                    IGH_Structure data = inputs[i].VolatileData;
                    if (inputs[i].Access == GH_ParamAccess.item && data.PathCount > 0)
                        items = Math.Max(items, data.get_Branch(data.Paths[Math.Min(b, data.PathCount - 1)]).Count);
                }
                for (int k = 0; k < items && !da.Aborted; k++)
                {
                    da.SetIteration(iteration++, path, b, k, items > 1);
                    try
                    {
                        SolveInstance(da);
                    }
                    catch (Exception e)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message);
                        da.AbortComponentSolution();
                    }
                }
            }
            AfterSolveInstance();
            Phase = GH_SolutionPhase.Computed;
        }

        /// <summary>Writes the component and, in a chunk each, its inputs (their persistent data).</summary>
        public override bool Write(GH_IWriter writer)
        {
            if (!base.Write(writer))
                return false;
            for (int i = 0; i < Params.Input.Count; i++)
                if (!Params.Input[i].Write(writer.CreateChunk("param_input", i)))
                    return false;
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            if (!base.Read(reader))
                return false;
            for (int i = 0; i < Params.Input.Count; i++)
            {
                GH_IReader chunk = reader.FindChunk("param_input", i);
                if (chunk != null && !Params.Input[i].Read(chunk))
                    return false;
            }
            return true;
        }

        protected override void ExpireDownStreamObjects()
        {
            foreach (IGH_Param output in Params.Output)
                foreach (IGH_Param recipient in new List<IGH_Param>(output.Recipients))
                    ((recipient.Owner as IGH_ActiveObject) ?? recipient).ExpireSolution(false);
        }
    }
}
