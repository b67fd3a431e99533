// Stands in for the CAD host's document items (Rhino.DocObjects): objects, their attributes, layers, blocks and named planes.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>
    /// The flag values differ from RhinoCommon's, where Curve is 4, Surface 8, Brep 16 and Mesh 32,
    /// so stored or combined values don't carry over between the two.
    /// </summary>
    [Flags]
    public enum ObjectType
    {
        None = 0,
        Point = 1,
        Curve = 2,
        Surface = 4,
        Brep = 8,
        Mesh = 16,
        Extrusion = 32,
        TextDot = 64,
        InstanceReference = 128,
    }

    public enum ObjectColorSource
    {
        ColorFromLayer = 0,
        ColorFromObject = 1,
    }

    public class ObjectAttributes
    {
        Dictionary<string, string> userStrings = new Dictionary<string, string>();

        public ObjectAttributes()
        {
            Name = "";
            Visible = true;
            ObjectColor = Color.Black;
            ColorSource = ObjectColorSource.ColorFromLayer;
        }

        public int LayerIndex { get; set; }
        public string Name { get; set; }
        public Color ObjectColor { get; set; }
        public ObjectColorSource ColorSource { get; set; }
        public bool Visible { get; set; }

        public string GetUserString(string key)
        {
            string value;
            return key != null && userStrings.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>A null value removes the key.</summary>
        public bool SetUserString(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
                return false;
            if (value == null)
                userStrings.Remove(key);
            else
                userStrings[key] = value;
            return true;
        }

        public ObjectAttributes Duplicate()
        {
            ObjectAttributes copy = (ObjectAttributes)MemberwiseClone();
            copy.userStrings = new Dictionary<string, string>(userStrings);
            return copy;
        }
    }

    public class RhinoObject
    {
        internal RhinoObject(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes, ObjectType type)
        {
            Id = Guid.NewGuid();
            Document = document;
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
            ObjectType = type;
        }

        public Guid Id { get; internal set; }
        public RhinoDoc Document { get; internal set; }
        /// <summary>
        /// In RhinoCommon, edits made through an object's Attributes take effect only once
        /// CommitChanges is called, and this stub has no CommitChanges.
        /// </summary>
        public GeometryBase Geometry { get; internal set; }
        /// <summary>The attributes the document keeps: changes to them take effect at once.</summary>
        public ObjectAttributes Attributes { get; internal set; }
        public ObjectType ObjectType { get; private set; }
        public bool IsHidden { get { return !Attributes.Visible; } }
        public bool IsSelected { get; internal set; }
    }

    public class PointObject : RhinoObject
    {
        internal PointObject(RhinoDoc document, Rhino.Geometry.Point point, ObjectAttributes attributes)
            : base(document, point, attributes, ObjectType.Point) { }
        public Rhino.Geometry.Point PointGeometry { get { return (Rhino.Geometry.Point)Geometry; } }
    }

    public class CurveObject : RhinoObject
    {
        internal CurveObject(RhinoDoc document, Curve curve, ObjectAttributes attributes)
            : base(document, curve, attributes, ObjectType.Curve) { }
        public Curve CurveGeometry { get { return (Curve)Geometry; } }
    }

    public class InstanceObject : RhinoObject
    {
        internal InstanceObject(RhinoDoc document, InstanceDefinition definition, Transform xform, ObjectAttributes attributes)
            : base(document, null, attributes, ObjectType.InstanceReference)
        {
            InstanceDefinition = definition;
            InstanceXform = xform;
        }
        public InstanceDefinition InstanceDefinition { get; private set; }
        public Transform InstanceXform { get; internal set; }
    }

    public class ObjRef
    {
        readonly RhinoDoc document;

        public ObjRef(RhinoDoc doc, Guid id)
        {
            document = doc;
            ObjectId = id;
        }

        public Guid ObjectId { get; private set; }
        public RhinoObject Object() { return document == null ? null : document.Objects.Find(ObjectId); }
        public Curve Curve()
        {
            RhinoObject found = Object();
            return found == null ? null : found.Geometry as Curve;
        }
    }

    public class ObjectEnumeratorSettings
    {
        public ObjectEnumeratorSettings()
        {
            NormalObjects = true;
            LockedObjects = true;
            ActiveObjects = true;
            ReferenceObjects = true;
            IncludeLights = true;
            IncludeGrips = true;
        }

        public bool NormalObjects { get; set; }
        public bool HiddenObjects { get; set; }
        public bool LockedObjects { get; set; }
        public bool DeletedObjects { get; set; }
        public bool ActiveObjects { get; set; }
        public bool ReferenceObjects { get; set; }
        public bool IncludeLights { get; set; }
        public bool IncludeGrips { get; set; }
        public bool IncludePhantoms { get; set; }
        /// <summary>Only objects on visible layers.</summary>
        public bool VisibleFilter { get; set; }
        /// <summary>None lets every type through.</summary>
        public ObjectType ObjectTypeFilter { get; set; }

        /// <summary>
        /// Only the type filter, HiddenObjects, NormalObjects and VisibleFilter are checked, so the
        /// locked, deleted, active, reference, light, grip and phantom settings change nothing
        /// here, whereas RhinoCommon uses them to decide which objects an enumeration returns.
        /// </summary>
        internal bool Accepts(RhinoObject obj)
        {
            if (ObjectTypeFilter != ObjectType.None && (ObjectTypeFilter & obj.ObjectType) == 0)
                return false;
            if (obj.IsHidden ? !HiddenObjects : !NormalObjects)
                return false;
            if (VisibleFilter)
            {
                Layer layer = obj.Document.Layers[obj.Attributes.LayerIndex];
                if (layer != null && !layer.IsVisible)
                    return false;
            }
            return true;
        }
    }

    public class Layer : Rhino.Runtime.CommonObject
    {
        public Layer()
        {
            Name = "";
            Color = Color.Black;
            IsVisible = true;
            Index = -1;
        }

        internal RhinoDoc Document { get; set; }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public Guid ParentLayerId { get; set; }
        public bool IsVisible { get; set; }
        public bool IsDeleted { get; internal set; }
        public int Index { get; internal set; }
        public int LayerIndex { get { return Index; } }

        public override bool IsValid { get { return !string.IsNullOrEmpty(Name); } }

        /// <summary>Names from the top layer down to this one, joined by "::".</summary>
        public string FullPath
        {
            get
            {
                Layer parent = Document == null || ParentLayerId == Guid.Empty ? null : Document.Layers.FindId(ParentLayerId);
                return parent == null ? Name : parent.FullPath + "::" + Name;
            }
        }

        /// <summary>The layers whose parent is this one, or null when there are none.</summary>
        public Layer[] GetChildren()
        {
            if (Document == null)
                return null;
            List<Layer> children = new List<Layer>();
            foreach (Layer layer in Document.Layers)
                if (!layer.IsDeleted && layer.ParentLayerId == Id && Id != Guid.Empty)
                    children.Add(layer);
            return children.Count == 0 ? null : children.ToArray();
        }

        internal Layer Copy()
        {
            Layer copy = (Layer)MemberwiseClone();
            copy.Document = null;
            copy.Index = -1;
            return copy;
        }
    }

    public class InstanceDefinition
    {
        internal InstanceDefinition(int index, string name, string description, Point3d basePoint, RhinoObject[] objects)
        {
            Index = index;
            Name = name;
            Description = description;
            BasePoint = basePoint;
            this.objects = objects;
        }

        readonly RhinoObject[] objects;

        public int Index { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public Point3d BasePoint { get; private set; }
        public bool IsDeleted { get; internal set; }

        /// <summary>The objects the block is made of; they are not in the document's object table.</summary>
        public RhinoObject[] GetObjects() { return (RhinoObject[])objects.Clone(); }
    }

    public class ConstructionPlane
    {
        public ConstructionPlane() { Name = ""; }
        public string Name { get; set; }
        public Plane Plane { get; set; }
    }
}
