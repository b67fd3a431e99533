using ZenviNia.Structure.StructLoads;
using CSiAPIv1;
using Rhino.Geometry;
namespace ZenviNia.Structure.SAP
{
  /// <summary>
  /// Pressure load applied to SAP Area Element (Shell / Plate / Membrane / Solid)
  /// </summary>
  internal class SapAreaUniformGradientPressureLoad : StructLoad
  {
    /// <summary>
    /// direction of gradient
    /// </summary>
    internal bool mNormal = true;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="id">Identifying number (non-positive for automatic allocation)</param>
    /// <param name="patternNumber">Identifying number of StructLoadPattern</param>
    /// <param name="loadfactor">multiplier</param>
    /// <param name="normal">Is gradient normal</param>
    internal SapAreaUniformGradientPressureLoad(int id, int patternNumber, double loadfactor, bool normal)
      : base(id, patternNumber, loadfactor)
    { mNormal = normal; }
    /// <summary>
    /// Inherited virtual function to bake element to SAP model. 
    /// </summary>
    /// <param name="sm">SAP model reference</param>
    /// <param name="scale">Unit scaling factor</param>
    /// <param name="scaleload">Load unit scaling factor</param>
    /// <returns>True for success</returns>
    internal override bool create(cSapModel sm, double scale, double scaleload)
    {
      SAPArea area = Model.mData.mSAPAreas[mAppliedTo];
      if (area == null)
        return false;
      // Same per-area conversion as surface pressure: factor times load scale, divided by the
      // length scale twice.
      double val = (mLoad * scaleload) / scale / scale;
      // Direction flag is 1 when mNormal is true and 2 otherwise; the load goes to the pattern
      // named by mPattern.
      sm.AreaObj.SetLoadWindPressure(area.Name, Model.mData.mLoadPatterns[_CaseId].Name, mNormal ? 1 : 2, val, ZenviNia.Structure.StructObj.mItemTypeObjects);
      return true;
    }   
  }
}
