/*
 * Finds, and on request creates, the Rhino layer tree for one structure model: a root layer named
 * from the model prefix, with child layers for nodes, centre lines, 3D solids, lines, loads, areas
 * and grid lines. SetupLayers decides for each child whether it may be created, based on the
 * model's content and the document drawing options. It stores every result in the fields for later
 * drawing code to read. GetRootLayer resolves only the root and falls back to the document's
 * current layer.
 */
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using ZenviNia.Structure.SAP;
using System.Drawing;
using Rhino.DocObjects.Tables;
using Rhino.Geometry.Collections;

namespace ZenviNia.Structure
{
    internal class PluginInfo
    {
        public PluginInfo()
        {
        }
    }

    internal class ModelLayers
    {
        internal Layer rootLayer = null;
        internal Layer layer3D = null;
        internal Layer centreLineLayer = null;
        internal Layer nodeLayer = null;
        internal Layer loadLayer = null;
        internal Layer lineLayer = null;
        internal Layer areaLayer = null;
        internal Layer gridLayer = null;
        internal bool initialized = false;

        internal ModelLayers()
        {
        }

        /// <summary>
        /// The create flag lets findLayer add missing layers. The all flag forces the node, centre
        /// line and 3D layers whatever the model holds, but the line, load, area and grid layers
        /// still need create plus content. With both flags false, the layers are only looked up.
        /// The method always returns true.
        /// </summary>
        internal bool SetupLayers(RhinoDoc doc, StructureModel model, bool create, bool all)
        {
            // initialized is only ever set here, and only by a call that may create layers; a
            // lookup-only call leaves it as it was.
            bool bl = create || all;
            if (bl)
                initialized = true;
            string layerName = StructureAnalysisModel.mNamePrefix;
            // With several models in one document, each model gets its own root: the prefix joined
            // to model.mData.mModel by a resource separator.
            if (StructureModel.mDocOptions.optMultipleModel)
                layerName = StructureAnalysisModel.mNamePrefix + StringResources.Get(176422) + model.mData.mModel;
            rootLayer = SolviFen.SolviFen.findLayer(doc, layerName, null, create);

            bl = all || (create && model.mData.mJoints.Last > 0 && StructureModel.mDocOptions.optDrawNodes);
            Color color = Color.FromArgb(200, 0, 0);
            nodeLayer = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176440), rootLayer, bl, color);

            // Centre lines get their own layer only when they are not drawn on the 3D layer. The
            // next step creates the 3D layer when either 3D drawing or centre-line-on-3D drawing
            // is on.
            bl = all || (create && (model.mData.mFrames.Last > 0 || model.mData.mSAPAreas.Last > 0) && StructureModel.mDocOptions.optDrawCL && !StructureModel.mDocOptions.optDrawCLon3dLayer);
            centreLineLayer = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176397), rootLayer, bl, color);

            bl = all || (create && (model.mData.mFrames.Last > 0 || model.mData.mSAPAreas.Last > 0) && (StructureModel.mDocOptions.optDraw3D || StructureModel.mDocOptions.optDrawCLon3dLayer));
            color = Color.FromArgb(0, 200, 0);
            layer3D = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176412), rootLayer, bl, color);

            bl = create && model.mData.mLines.Last > 0 && StructureModel.mDocOptions.optDrawLines;
            lineLayer = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176400), rootLayer, bl);

            bl = create && model.mData.mPolyLines.Last > 0;
            loadLayer = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176407), rootLayer, bl);

            bl = create && model.mData.mAreas.Last > 0 && StructureModel.mDocOptions.optDrawArea;
            areaLayer = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176869), rootLayer, bl);
            bl = create && (model.mData.mGridLines.Last > 0 && StructureModel.mDocOptions.optDrawGridLine);
            gridLayer = SolviFen.SolviFen.findLayer(doc, layerName + StringResources.Get(176782), rootLayer, bl);
            return true;
        }

        internal Layer GetRootLayer(RhinoDoc doc, string name, bool create)
        {
            Layer l = SolviFen.SolviFen.findLayer(doc, name, null, create);
            rootLayer = l;
            // When findLayer yields no layer, the current layer is used instead, so callers get a
            // layer to draw on whenever doc is given.
            if (rootLayer == null && doc != null)
                rootLayer = doc.Layers.CurrentLayer;
            return rootLayer;
        }
    }
}
