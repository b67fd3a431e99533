/*
 * Prepares a result layer under the model's prefixed level layer by removing its old objects,
 * making it current and returning its index.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using ZenviNia.Structure;
using ZenviNia.SolviFen;

namespace alveLor
{
  internal static class rh_common
  {
        private static int findLayer(RhinoDoc doc, string level, string resultName, bool deleteObjs)
        {
            // The last argument of findLayer is true in both calls, which is passed to create the
            // level and result layers.
            Layer Level = SolviFen.findLayer(doc, StructureAnalysisModel.mNamePrefix + "::" + level, StructureModel.mLayers.rootLayer, true);
            Layer AnalysisResult = SolviFen.findLayer(doc, resultName, Level, true);
            RhinoObject[] existingObjs = doc.Objects.FindByLayer(AnalysisResult);
            if (existingObjs != null)
                foreach (var eo in existingObjs)
                    if (eo != null)
                    {
                        // With deleteObjs false, only meshes are removed and other geometry on the
                        // layer stays.
                        if (deleteObjs)
                            doc.Objects.Delete(eo.Id, true);
                        else if (eo.Geometry is Mesh)
                            doc.Objects.Delete(eo.Id, true);
                    }
            // The quiet flag keeps Rhino from prompting or reporting the layer change.
            doc.Layers.SetCurrentLayerIndex(AnalysisResult.Index, true);
            return AnalysisResult.Index;
        }
    }
}
