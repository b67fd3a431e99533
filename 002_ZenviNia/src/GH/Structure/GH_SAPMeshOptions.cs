/*
 * Wraps a SAPMeshOptions as Grasshopper data. There is no parameterless constructor, so each
 * instance is built from a given options object or from another wrapper's Value. Duplicate routes
 * through DuplicateSolid, which builds the new wrapper, and IsValid is always true.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class GH_SAPMeshOptions : GH_Goo<SAPMeshOptions>
    {
        public GH_SAPMeshOptions(SAPMeshOptions pl) : base(pl) { }
        public GH_SAPMeshOptions(GH_SAPMeshOptions pl) : base(pl.Value) { }
        public GH_SAPMeshOptions DuplicateSolid()
        {
            return new GH_SAPMeshOptions(this);
        }
        public override IGH_Goo Duplicate()
        {
            return DuplicateSolid();
        }

        public override bool IsValid
        {
            get { return true; }
        }
        public override string ToString()
        {
            // The null-conditional call makes a null Value print as just the prefix instead of
            // throwing.
            return "SAP2000 mesh options: " + Value?.ToString();
        }

        public override string TypeDescription
        {
            get { return "SAP2000 mesh options"; }
        }
        public override string TypeName
        {
            get { return "SAPMeshOptions"; }
        }
    }
}
