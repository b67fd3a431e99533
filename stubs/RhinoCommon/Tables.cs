// Stands in for the CAD host's document tables (Rhino.DocObjects.Tables): objects, layers, blocks, named planes and views, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc document;
        readonly List<RhinoObject> objects = new List<RhinoObject>();

        internal ObjectTable(RhinoDoc doc) { document = doc; }

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes = null)
        {
            if (geometry == null)
                return Guid.Empty;
            RhinoObject obj = Create(geometry, attributes);
            objects.Add(obj);
            return obj.Id;
        }

        /// <summary>An object holding its own copy of the geometry and attributes (the caller may go on changing theirs), not yet in the table.</summary>
        internal RhinoObject Create(GeometryBase geometry, ObjectAttributes attributes)
        {
            geometry = geometry.Duplicate();
            attributes = AttributesFor(attributes);
            if (geometry is Rhino.Geometry.Point)
                return new PointObject(document, (Rhino.Geometry.Point)geometry, attributes);
            if (geometry is Curve)
                return new CurveObject(document, (Curve)geometry, attributes);
            return new RhinoObject(document, geometry, attributes, TypeOf(geometry));
        }

        public Guid AddPoint(Point3d point, ObjectAttributes attributes = null) { return Add(new Rhino.Geometry.Point(point), attributes); }
        public Guid AddCurve(Curve curve, ObjectAttributes attributes = null) { return Add(curve, attributes); }
        public Guid AddPolyline(Polyline polyline, ObjectAttributes attributes = null) { return polyline == null ? Guid.Empty : Add(new PolylineCurve(polyline), attributes); }
        public Guid AddBrep(Brep brep, ObjectAttributes attributes = null) { return Add(brep, attributes); }
        public Guid AddExtrusion(Extrusion extrusion, ObjectAttributes attributes = null) { return Add(extrusion, attributes); }
        public Guid AddMesh(Mesh mesh, ObjectAttributes attributes = null) { return Add(mesh, attributes); }
        public Guid AddSurface(Surface surface, ObjectAttributes attributes = null) { return Add(surface, attributes); }
        public Guid AddTextDot(TextDot dot, ObjectAttributes attributes = null) { return Add(dot, attributes); }

        /// <summary>Places block definition number definitionIndex with the given transform.</summary>
        public Guid AddInstanceObject(int definitionIndex, Transform instanceXform, ObjectAttributes attributes = null)
        {
            InstanceDefinition definition = document.InstanceDefinitions[definitionIndex];
            if (definition == null)
                return Guid.Empty;
            InstanceObject obj = new InstanceObject(document, definition, instanceXform, AttributesFor(attributes));
            objects.Add(obj);
            return obj.Id;
        }

        public RhinoObject Find(Guid objectId)
        {
            if (objectId == Guid.Empty)
                return null;
            return objects.Find(o => o.Id == objectId);
        }

        public bool Delete(Guid objectId, bool quiet)
        {
            RhinoObject obj = Find(objectId);
            return obj != null && objects.Remove(obj);
        }

        public RhinoObject[] FindByLayer(Layer layer)
        {
            if (layer == null)
                return new RhinoObject[0];
            return objects.FindAll(o => o.Attributes.LayerIndex == layer.Index).ToArray();
        }

        /// <summary>A snapshot: objects may be added or deleted while it is walked.</summary>
        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings)
        {
            return objects.FindAll(settings.Accepts);
        }

        public bool ModifyAttributes(RhinoObject obj, ObjectAttributes newAttributes, bool quiet)
        {
            return obj != null && ModifyAttributes(obj.Id, newAttributes, quiet);
        }

        public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null || newAttributes == null)
                return false;
            obj.Attributes = newAttributes.Duplicate();
            return true;
        }

        public bool Show(RhinoObject obj, bool ignoreLayerMode) { return obj != null && Show(obj.Id, ignoreLayerMode); }

        /// <summary>
        /// ignoreLayerMode is ignored here: only the object's Visible attribute is set and its
        /// layer is never looked at, whereas in RhinoCommon false leaves an object on a hidden
        /// layer unseen.
        /// </summary>
        public bool Show(Guid objectId, bool ignoreLayerMode)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null)
                return false;
            obj.Attributes.Visible = true;
            return true;
        }

        public bool Select(Guid objectId)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null || obj.IsHidden)
                return false;
            obj.IsSelected = true;
            return true;
        }

        /// <summary>
        /// Returns nothing here, whereas RhinoCommon's UnselectAll returns the number of objects it
        /// unselected.
        /// </summary>
        public void UnselectAll()
        {
            foreach (RhinoObject obj in objects)
                obj.IsSelected = false;
        }

        /// <summary>Moves the object's geometry; with deleteOriginal false a moved copy is added and its id returned.</summary>
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null)
                return Guid.Empty;
            InstanceObject instance = obj as InstanceObject;
            if (!deleteOriginal)
            {
                Guid copyId = instance != null
                    ? AddInstanceObject(instance.InstanceDefinition.Index, instance.InstanceXform, obj.Attributes)
                    : Add(obj.Geometry, obj.Attributes);
                obj = Find(copyId);
                instance = obj as InstanceObject;
            }
            if (instance != null)
                instance.InstanceXform = xform * instance.InstanceXform;
            else if (obj.Geometry != null)
                obj.Geometry.Transform(xform);
            return obj.Id;
        }

        internal List<RhinoObject> Selected(ObjectType filter)
        {
            return objects.FindAll(o => o.IsSelected && (filter == ObjectType.None || (filter & o.ObjectType) != 0));
        }

        ObjectAttributes AttributesFor(ObjectAttributes attributes)
        {
            ObjectAttributes result = attributes == null ? document.CreateDefaultAttributes() : attributes.Duplicate();
            if (document.Layers[result.LayerIndex] == null)
                result.LayerIndex = document.Layers.CurrentLayerIndex;
            return result;
        }

        static ObjectType TypeOf(GeometryBase geometry)
        {
            if (geometry is Brep) return ObjectType.Brep;
            if (geometry is Mesh) return ObjectType.Mesh;
            if (geometry is Extrusion) return ObjectType.Extrusion;
            if (geometry is Surface) return ObjectType.Surface;
            if (geometry is TextDot) return ObjectType.TextDot;
            return ObjectType.None;
        }

        public IEnumerator<RhinoObject> GetEnumerator() { return objects.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class LayerTable : IEnumerable<Layer>
    {
        readonly RhinoDoc document;
        readonly List<Layer> layers = new List<Layer>();
        int current;

        internal LayerTable(RhinoDoc doc)
        {
            document = doc;
            Add("Default", Color.Black);
        }

        public int Count { get { return layers.Count; } }

        public Layer this[int index] { get { return index >= 0 && index < layers.Count ? layers[index] : null; } }

        public int CurrentLayerIndex { get { return current; } }
        public Layer CurrentLayer { get { return layers[current]; } }

        public bool SetCurrentLayerIndex(int layerIndex, bool quiet)
        {
            Layer layer = this[layerIndex];
            if (layer == null || layer.IsDeleted)
                return false;
            current = layerIndex;
            return true;
        }

        public int Add(string layerName, Color layerColor)
        {
            Layer layer = new Layer();
            layer.Name = layerName;
            layer.Color = layerColor;
            return Add(layer);
        }

        /// <summary>Adds a copy of the layer; -1 when it has no name, or its parent already has a layer of that name.</summary>
        public int Add(Layer layer)
        {
            if (layer == null || string.IsNullOrEmpty(layer.Name))
                return -1;
            if (layers.Exists(l => !l.IsDeleted && l.ParentLayerId == layer.ParentLayerId && string.Equals(l.Name, layer.Name, StringComparison.OrdinalIgnoreCase)))
                return -1;
            if (layer.Id != Guid.Empty && FindId(layer.Id) != null)
                return -1;
            Layer added = layer.Copy();
            if (added.Id == Guid.Empty)
                added.Id = Guid.NewGuid();
            added.Document = document;
            added.Index = layers.Count;
            layers.Add(added);
            return added.Index;
        }

        /// <summary>Marks the layer deleted; its index stays taken. The current layer can't be deleted.</summary>
        public bool Delete(Layer layer)
        {
            if (layer == null || layer.Index < 0 || layer.Index >= layers.Count || layer.Index == current)
                return false;
            layers[layer.Index].IsDeleted = true;
            return true;
        }

        public int Find(Guid layerId, bool ignoreDeletedLayers)
        {
            return layers.FindIndex(l => l.Id == layerId && !(ignoreDeletedLayers && l.IsDeleted));
        }

        public Layer FindId(Guid layerId)
        {
            return layerId == Guid.Empty ? null : layers.Find(l => l.Id == layerId && !l.IsDeleted);
        }

        /// <summary>Finds "Parent::Child" by its names, ignoring case.</summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            int index = layers.FindIndex(l => !l.IsDeleted && string.Equals(l.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return index < 0 ? notFoundReturnValue : index;
        }

        /// <summary>Copies name, colour, parent and visibility from newSettings into the layer at layerIndex.</summary>
        public bool Modify(Layer newSettings, int layerIndex, bool quiet)
        {
            Layer layer = this[layerIndex];
            if (layer == null || newSettings == null)
                return false;
            // Any other setting in newSettings is dropped here, whereas RhinoCommon's Modify takes
            // all of the layer settings from newSettings.
            layer.Name = newSettings.Name;
            layer.Color = newSettings.Color;
            layer.ParentLayerId = newSettings.ParentLayerId;
            layer.IsVisible = newSettings.IsVisible;
            return true;
        }

        public IEnumerator<Layer> GetEnumerator() { return layers.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class InstanceDefinitionTable
    {
        readonly RhinoDoc document;
        readonly List<InstanceDefinition> definitions = new List<InstanceDefinition>();

        internal InstanceDefinitionTable(RhinoDoc doc) { document = doc; }

        public InstanceDefinition this[int index] { get { return index >= 0 && index < definitions.Count ? definitions[index] : null; } }

        /// <summary>A block made of one piece of geometry; -1 when the name is empty or taken.</summary>
        public int Add(string name, string description, Point3d basePoint, GeometryBase geometry, ObjectAttributes attributes)
        {
            if (string.IsNullOrEmpty(name) || geometry == null || Find(name, true) != null)
                return -1;
            RhinoObject part = document.Objects.Create(geometry, attributes);
            InstanceDefinition definition = new InstanceDefinition(definitions.Count, name, description, basePoint, new[] { part });
            definitions.Add(definition);
            return definition.Index;
        }

        public InstanceDefinition Find(string instanceDefinitionName)
        {
            return Find(instanceDefinitionName, true);
        }

        public InstanceDefinition Find(string instanceDefinitionName, bool ignoreDeletedInstanceDefinitions)
        {
            return definitions.Find(d => string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase)
                && !(ignoreDeletedInstanceDefinitions && d.IsDeleted));
        }
    }

    public class NamedConstructionPlaneTable
    {
        readonly List<ConstructionPlane> planes = new List<ConstructionPlane>();

        public ConstructionPlane this[int index] { get { return index >= 0 && index < planes.Count ? planes[index] : null; } }

        /// <summary>Adds the plane under the name, or replaces the plane of that name; returns its index.</summary>
        public int Add(string name, Plane plane)
        {
            if (string.IsNullOrEmpty(name))
                return -1;
            int index = Find(name);
            if (index < 0)
            {
                planes.Add(new ConstructionPlane { Name = name });
                index = planes.Count - 1;
            }
            planes[index].Plane = plane;
            return index;
        }

        public int Find(string name)
        {
            return planes.FindIndex(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Redraw does nothing here, whereas RhinoCommon redraws the document's views.
    /// </summary>
    public class ViewTable
    {
        /// <summary>There are no views to draw.</summary>
        public void Redraw() { }
    }
}
