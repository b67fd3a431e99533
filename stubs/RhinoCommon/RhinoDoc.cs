// Stands in for the CAD host's document (Rhino.RhinoDoc): objects, layers, blocks, named planes and settings kept in memory.
using System;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace Rhino
{
    public enum UnitSystem
    {
        None = 0,
        Microns = 1,
        Millimeters = 2,
        Centimeters = 3,
        Meters = 4,
        Kilometers = 5,
        Mils = 7,
        Inches = 8,
        Feet = 9,
        Miles = 10,
        CustomUnits = 11,
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(RhinoDoc document) { Document = document; }
        public RhinoDoc Document { get; private set; }
    }

    public class DocumentOpenEventArgs : DocumentEventArgs
    {
        public DocumentOpenEventArgs(RhinoDoc document, string fileName) : base(document) { FileName = fileName; }
        public string FileName { get; private set; }
    }

    public class RhinoDoc
    {
        static RhinoDoc active;

        /// <summary>The document commands work on; one is made on first use. Setting it raises ActiveDocumentChanged.</summary>
        public static RhinoDoc ActiveDoc
        {
            get
            {
                if (active == null)
                    active = new RhinoDoc();
                return active;
            }
            set
            {
                active = value;
                ActiveDocumentChanged?.Invoke(null, new DocumentEventArgs(value));
            }
        }

        public static event EventHandler<DocumentEventArgs> ActiveDocumentChanged;
        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;

        /// <summary>Raises EndOpenDocument, for a host that has read a file into this document.</summary>
        public void RaiseEndOpenDocument(string fileName)
        {
            EndOpenDocument?.Invoke(this, new DocumentOpenEventArgs(this, fileName));
        }

        public RhinoDoc()
        {
            Objects = new ObjectTable(this);
            Layers = new LayerTable(this);
            InstanceDefinitions = new InstanceDefinitionTable(this);
            NamedConstructionPlanes = new NamedConstructionPlaneTable();
            Views = new ViewTable();
            ModelUnitSystem = UnitSystem.Meters;
            ModelAbsoluteTolerance = 0.001;
            ModelAngleToleranceRadians = Math.PI / 180.0;
        }

        public ObjectTable Objects { get; private set; }
        public LayerTable Layers { get; private set; }
        public InstanceDefinitionTable InstanceDefinitions { get; private set; }
        public NamedConstructionPlaneTable NamedConstructionPlanes { get; private set; }
        public ViewTable Views { get; private set; }

        public UnitSystem ModelUnitSystem { get; set; }
        public double ModelAbsoluteTolerance { get; set; }
        public double ModelAngleToleranceRadians { get; set; }

        /// <summary>Attributes for a new object: on the current layer, colour taken from the layer.</summary>
        public ObjectAttributes CreateDefaultAttributes()
        {
            ObjectAttributes attributes = new ObjectAttributes();
            attributes.LayerIndex = Layers.CurrentLayerIndex;
            return attributes;
        }
    }
}
