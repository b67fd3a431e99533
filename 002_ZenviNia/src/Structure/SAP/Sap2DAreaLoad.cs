/*
 * Applies a surface pressure to one face of a SAP area. ToString labels the target area, the load
 * pattern name and the face. The create method converts the load to model units and passes it to
 * the area object under the load pattern's name.
 */
using System;
using ZenviNia.Structure.StructLoads;
using CSiAPIv1;
using Rhino.Geometry;
namespace ZenviNia.Structure.SAP
{
  internal class Sap2DAreaLoad : StructLoad2DFace
  {
    internal AreaFace mAppliedToSAP;
    internal string m_LoadPattern = "";
    internal Sap2DAreaLoad(int id, int patternNumber, double factor, AreaFace applied, string pattern) : base(id, patternNumber, StructLoads.AxisReference.LOCAL, false, CARTAXIS.Z, factor)
    { mAppliedToSAP=applied;
      m_LoadPattern = pattern; }
    public override string ToString()
    {
      string appl = "";
      SAPArea a = Model.mData.mSAPAreas[mAppliedTo]; 
      if (a != null)
        appl = !string.IsNullOrEmpty(a.Name) ? a.Name : a.ID.ToString();
      // "Bot" is kept only for a face that matches none of the cases below.
      string sf = "Bot";
      if (mAppliedToSAP == AreaFace.Bottom)
        sf = "Bottom";
      else if (mAppliedToSAP == AreaFace.Zero)
        sf = "Element";   
      else if (mAppliedToSAP == AreaFace.One)
        sf = "Top";   
      else if (mAppliedToSAP == AreaFace.Two)
        sf = "Bottom";   
      else if (mAppliedToSAP == AreaFace.Three)
        sf = "Joint";   
      return "Applied To-" + appl.Replace(".e0", "") + ": Face " + Model.mData.mLoadPatterns[_CaseId].Name.Replace(".e0", "") + "-" + sf + " : Load " + mLoad.ToString(valleBex.niDOT) + "(deg)";
    }
    internal override bool create(cSapModel sm, double scale, double scaleload)
    {
      SAPArea area = Model.mData.mSAPAreas[mAppliedTo];
      if (area == null)
        return false;
      // Scaled per area; for example, mLoad 5 with scaleload 1 and scale 1000 gives 0.000005.
      double val = (mLoad * scaleload) / scale / scale;
      // The face number sent to the model is the AreaFace value minus 2.
      sm.AreaObj.SetLoadSurfacePressure(area.Name, Model.mData.mLoadPatterns[_CaseId].Name, (int)mAppliedToSAP - 2, val, m_LoadPattern, false, ZenviNia.Structure.StructObj.mItemTypeObjects);
      return true;
    }   
  }
}
