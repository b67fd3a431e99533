/*
 * Grasshopper parameter for picking a ShellType value. It is built on the generic ggEnumParam base
 * and carries a fixed GUID and an embedded icon.
 */
#pragma warning disable CA2213 // Disposable fields should be disposed
using Grasshopper.Kernel;
using GH_IO.Serialization;
using ZenviNia.Structure.SAP;
using System.Drawing;
using System.Windows.Forms;
using ZenviNia.Structure;
using System;
using ZenviNia.Properties;
using GH_IO;
using GH_IO.Types;
using System.Windows.Forms.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace ZenviNia.GH.Structure
{
    public class ggAreaType : ggEnumParam<ShellType>
    {
        public ggAreaType() : base("TODO_AreaType", "Type") {  }
        /// <summary>
        /// Grasshopper finds saved parameters by this GUID, so changing it breaks existing
        /// definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("97040db9-3f68-431d-8adf-cd19aed8bd22"); } }
        protected override Bitmap Icon => ZenviNia.Properties.Resources.thh;
    }
}
