/*
 * Wraps the IFC conversion options, and the class filter nested inside them, as Grasshopper goo so
 * they can flow between components. Both wrappers always report themselves as valid. Their display
 * text and type names are fixed strings that do not describe the held value.
 */
using System;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Types.Transforms;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using IOModel = ZenviNia.Structure.StructureAnalysisModel;

namespace ZenviNia.GH.Structure
{
  public class GH_ConvertFromIfcOptions : GH_Goo<ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions>
  {
    /// <summary>
    /// Default options are built with the argument 1; what that argument selects is defined by
    /// ConvertFromIfcOptions.
    /// </summary>
    public GH_ConvertFromIfcOptions(): base(new ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions(1)) { }
    /// <summary>
    /// The copy constructor hands over the same options object, so Duplicate yields a second
    /// wrapper around a shared instance and a change through one is seen by the other.
    /// </summary>
    public GH_ConvertFromIfcOptions(GH_ConvertFromIfcOptions other) : base(other.Value) { }
    public GH_ConvertFromIfcOptions(ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions value) : base(value) { }
    public override string ToString() => "IFC Convert Options";
    public override IGH_Goo Duplicate() => new GH_ConvertFromIfcOptions(this);
    public override bool IsValid => true;
    public override string TypeDescription => "IFC Convert Options";
    public override string TypeName => "IFC Convert Options";
  }
  public class GH_ConvertFromIfcClassFilter : GH_Goo<ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter>
  {
    /// <summary>
    /// Defaults to a freshly constructed filter rather than null, so IsValid being always true
    /// holds here too.
    /// </summary>
    public GH_ConvertFromIfcClassFilter() : base(new ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter()) { }
    public GH_ConvertFromIfcClassFilter(GH_ConvertFromIfcClassFilter other) : base(other.Value) { }
    /// <summary>
    /// Like the options wrapper, copies made from this value share one filter object.
    /// </summary>
    public GH_ConvertFromIfcClassFilter(ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter value) : base(value) { }
    public override string ToString() => "IFC Class Filter";
    public override IGH_Goo Duplicate() => new GH_ConvertFromIfcClassFilter(this);
    public override bool IsValid => true;
    public override string TypeDescription => "IFC Filter";
    public override string TypeName => "IFC Class Filter";
  }
}
