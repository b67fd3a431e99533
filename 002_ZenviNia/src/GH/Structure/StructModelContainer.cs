/*
 * Carries a structural analysis model between Grasshopper components. StructModelContainer is the
 * goo's Value. It holds the bake and solve options, plus flags recording whether the model has
 * been baked or analysed. The model itself sits in the internal mModel field of GH_StructModel,
 * outside Value.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
  public class StructModelContainer
  {
    public StructureAnalysisModel.BakeOptions mBakeOptions = null;
    public ZenviNia.Structure.SolveOptions mSolveOptions = null;
    public bool mBaked = false;
    public bool mAnalysed = false;
    public StructModelContainer() { }
    /// <summary>
    /// Only the baked flag is set; both option fields stay null.
    /// </summary>
    public StructModelContainer(bool baked) { mBaked = baked; }
    public StructModelContainer(bool baked, StructureAnalysisModel.BakeOptions bakeOptions) { mBaked = baked; mBakeOptions = bakeOptions; }
    public override string ToString() => "Structural Analysis Model";
  }
  public class GH_StructModel : GH_Goo<StructModelContainer>
  {
    internal StructureAnalysisModel mModel = null;
    public GH_StructModel() : base(new StructModelContainer()) { }
    public GH_StructModel(StructModelContainer a) : base(a) { }
    /// <summary>
    /// Copies share the same container, but mModel is not carried over, so a duplicate starts with
    /// a null model.
    /// </summary>
    public GH_StructModel(GH_StructModel a) : base(a.Value) { }

    /// <summary>
    /// No casts are offered; the model only travels as this goo.
    /// </summary>
    public override bool CastTo<T>(ref T target)
    {
      target = default(T);
      return false;
    }
    public override string ToString() => Value.ToString();
    public override IGH_Goo Duplicate() => new GH_StructModel(this);
    public override bool IsValid => true;
    public override string TypeDescription => "GGStructure Model";
    public override string TypeName => "Model";

    /// <summary>
    /// Read returns false and Write writes no data, so neither the container nor mModel is saved
    /// with the document.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader) => false;
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) => true;
  }
}
