// Stands in for Grasshopper.Kernel.GH_ComponentParamServer: the input and output parameters of a component.
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    public partial class GH_ComponentParamServer
    {
        public GH_ComponentParamServer(GH_Component owner) { Owner = owner; }

        public GH_Component Owner { get; private set; }
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();

        public event EventHandler ParameterChanged;

        /// <summary>
        /// Only appends; Grasshopper also has an overload inserting at a given index.
        /// </summary>
        public void RegisterInputParam(IGH_Param param) { Register(Input, param); }
        public void RegisterOutputParam(IGH_Param param) { Register(Output, param); }

        private void Register(List<IGH_Param> list, IGH_Param param)
        {
            param.Owner = Owner;
            list.Add(param);
            ParameterChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
