// Stands in for the CAD host's file classes (Rhino.FileIO): the plug-in data archive, kept in memory, and the read/write options.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    public class FileReadOptions
    {
        public FileReadOptions() { }
    }

    public class FileWriteOptions
    {
        public FileWriteOptions()
        {
            FileVersion = RhinoApp.ExeVersion;
        }

        public int FileVersion { get; set; }
        public bool WriteSelectedObjectsOnly { get; set; }
    }

    /// <summary>Writes a plug-in's document data into memory; ToArray gives the bytes a BinaryArchiveReader reads back.</summary>
    public class BinaryArchiveWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public BinaryArchiveWriter() { writer = new BinaryWriter(stream, Encoding.UTF8); }

        public void Write3dmChunkVersion(int major, int minor)
        {
            writer.Write(major);
            writer.Write(minor);
        }

        public void WriteString(string value)
        {
            writer.Write(value != null);
            if (value != null)
                writer.Write(value);
        }

        public byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }
    }

    /// <summary>Reads what a BinaryArchiveWriter wrote, in the same order; reading past the end throws EndOfStreamException.</summary>
    public class BinaryArchiveReader
    {
        readonly BinaryReader reader;

        public BinaryArchiveReader(byte[] data) { reader = new BinaryReader(new MemoryStream(data ?? new byte[0]), Encoding.UTF8); }

        public void Read3dmChunkVersion(out int major, out int minor)
        {
            major = reader.ReadInt32();
            minor = reader.ReadInt32();
        }

        public string ReadString()
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }
    }

    /// <summary>The CAD host's model file. Its format is the host's own, and this stand-in can't read it.</summary>
    public class File3dm
    {
        public File3dm()
        {
            Settings = new File3dmSettings();
            Objects = new File3dmObjectTable();
            Layers = new File3dmLayerTable();
        }

        public File3dmSettings Settings { get; private set; }
        public File3dmObjectTable Objects { get; private set; }
        public File3dmLayerTable Layers { get; private set; }

        public static File3dm Read(string path)
        {
            throw new NotSupportedException("The CAD host's model files can't be read here: " + path);
        }
    }

    public class File3dmSettings
    {
        public UnitSystem ModelUnitSystem { get; set; }
    }

    public class File3dmObject
    {
        internal File3dmObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
        }

        public GeometryBase Geometry { get; private set; }
        public ObjectAttributes Attributes { get; private set; }
    }

    /// <summary>
    /// Neither this table nor the layer table below has a way to add items, and File3dm.Read
    /// throws, so both stay empty and every layer index gives null; in RhinoCommon they hold the
    /// objects and layers of the model that was read.
    /// </summary>
    public class File3dmObjectTable : IEnumerable<File3dmObject>
    {
        readonly List<File3dmObject> objects = new List<File3dmObject>();
        public IEnumerator<File3dmObject> GetEnumerator() { return objects.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class File3dmLayerTable
    {
        readonly List<Layer> layers = new List<Layer>();
        public Layer this[int index] { get { return index >= 0 && index < layers.Count ? layers[index] : null; } }
    }
}
