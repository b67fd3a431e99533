// Stands in for Grasshopper.Kernel.IGH_DataAccess and the data access a component gets while it is being solved.
using System;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public partial interface IGH_DataAccess
    {
        int Iteration { get; }
        void AbortComponentSolution();
        GH_Path ParameterTargetPath(int paramIndex);
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataList<T>(string name, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetData(string name, object data);
        bool SetDataList(int index, IEnumerable data);
        bool SetDataList(string name, IEnumerable data);
        bool SetDataTree(int index, IGH_Structure tree);
    }

    /// <summary>
    /// One iteration of a component's solution: an item input gives the item of this iteration, a list input
    /// the whole branch, a tree input all its data; outputs are filled at the path of the branch being solved.
    /// </summary>
    public partial class GH_ComponentDataAccess : IGH_DataAccess
    {
        private readonly GH_Component m_component;
        private readonly IList[] m_branches;
        private GH_Path m_path = new GH_Path(0);
        private int m_item;
        private bool m_listPerItem;

        public GH_ComponentDataAccess(GH_Component component)
        {
            m_component = component;
            m_branches = new IList[component.Params.Input.Count];
        }

        public int Iteration { get; private set; }
        public bool Aborted { get; private set; }

        public void AbortComponentSolution() { Aborted = true; }

        /// <summary>Moves to the next iteration: item <paramref name="item"/> of the branches at <paramref name="path"/>.</summary>
        public void SetIteration(int iteration, GH_Path path, int branch, int item, bool severalItems)
        {
            Iteration = iteration;
            m_path = path;
            m_item = item;
            m_listPerItem = severalItems;
            List<IGH_Param> inputs = m_component.Params.Input;
            for (int i = 0; i < inputs.Count; i++)
            {
                IGH_Structure data = inputs[i].VolatileData;
                m_branches[i] = data.PathCount == 0 ? null : data.get_Branch(data.Paths[Math.Min(branch, data.PathCount - 1)]);
            }
        }

        public GH_Path ParameterTargetPath(int paramIndex)
        {
            IGH_Param output = m_component.Params.Output[paramIndex];
            return output.Access == GH_ParamAccess.list && m_listPerItem ? m_path.AppendElement(m_item) : m_path;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            IList branch = m_branches[index];
            if (branch == null || branch.Count == 0)
                return false;
            IGH_Param input = m_component.Params.Input[index];
            object data = branch[input.Access == GH_ParamAccess.item ? Math.Min(m_item, branch.Count - 1) : 0];
            return Convert(input, data, ref destination);
        }

        public bool GetData<T>(string name, ref T destination) { return GetData(InputIndex(name), ref destination); }

        public bool GetDataList<T>(int index, List<T> list)
        {
            IList branch = m_branches[index];
            if (branch == null || branch.Count == 0)
                return false;
            IGH_Param input = m_component.Params.Input[index];
            foreach (object data in branch)
            {
                T value = default(T);
                if (Convert(input, data, ref value))
                    list.Add(value);
            }
            return true;
        }

        public bool GetDataList<T>(string name, List<T> list) { return GetDataList(InputIndex(name), list); }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            IGH_Param input = m_component.Params.Input[index];
            IGH_Structure data = input.VolatileData;
            foreach (GH_Path path in data.Paths)
            {
                List<T> branch = tree.EnsurePath(path);
                foreach (object item in data.get_Branch(path))
                {
                    T value = default(T);
                    branch.Add(item != null && Convert(input, item, ref value) ? value : default(T));
                }
            }
            return true;
        }

        public bool SetData(int index, object data) { return Output(index).AddVolatileData(ParameterTargetPath(index), data); }
        public bool SetData(string name, object data) { return SetData(OutputIndex(name), data); }

        public bool SetDataList(int index, IEnumerable data)
        {
            Output(index).AddVolatileDataList(ParameterTargetPath(index), data);
            return true;
        }

        public bool SetDataList(string name, IEnumerable data) { return SetDataList(OutputIndex(name), data); }

        public bool SetDataTree(int index, IGH_Structure tree)
        {
            if (tree == null)
                return false;
            Output(index).AddVolatileDataTree(tree);
            return true;
        }

        private IGH_Param Output(int index) { return m_component.Params.Output[index]; }

        private bool Convert<T>(IGH_Param input, object data, ref T destination)
        {
            if (data == null)
                return false;
            if (GH_Convert.ToType(data, ref destination))
                return true;
            IGH_Goo goo = data as IGH_Goo;
            m_component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid cast: " + (goo != null ? goo.TypeName : data.GetType().Name) + " » " + typeof(T).Name + " (input " + input.NickName + ")");
            return false;
        }

        private int InputIndex(string name) { return IndexOf(m_component.Params.Input, name); }
        private int OutputIndex(string name) { return IndexOf(m_component.Params.Output, name); }

        private static int IndexOf(List<IGH_Param> parameters, string name)
        {
            int index = parameters.FindIndex(p => p.Name == name);
            if (index < 0)
                index = parameters.FindIndex(p => p.NickName == name);
            if (index < 0)
                throw new ArgumentException("No parameter named " + name);
            return index;
        }
    }
}
