// Stands in for the add-on's archive reader and writer interfaces (GH_IO.Serialization.GH_IReader, GH_IWriter).
using System.Collections.Generic;
using GH_IO.Types;

namespace GH_IO.Serialization
{
    /// <summary>
    /// The library's reader also has GetBoolean, GetDouble and getters for more types, such as
    /// points and colours; this one covers four.
    /// </summary>
    public interface GH_IReader
    {
        string Name { get; }
        int Index { get; }
        List<GH_Item> Items { get; }
        int ItemCount { get; }
        List<GH_IReader> Chunks { get; }
        int ChunkCount { get; }
        GH_IReader FindChunk(string name);
        GH_IReader FindChunk(string name, int index);
        bool ChunkExists(string name);
        bool ItemExists(string name);
        int GetInt32(string name);
        string GetString(string name);
        bool TryGetBoolean(string name, ref bool value);
        bool TryGetInt32(string name, ref int value);
        bool TryGetDouble(string name, ref double value);
        bool TryGetString(string name, ref string value);
    }

    public interface GH_IWriter
    {
        string Name { get; }
        int Index { get; }
        GH_IWriter CreateChunk(string name);
        GH_IWriter CreateChunk(string name, int index);
        void SetBoolean(string name, bool value);
        void SetInt32(string name, int value);
        void SetDouble(string name, double value);
        void SetString(string name, string value);
    }
}
