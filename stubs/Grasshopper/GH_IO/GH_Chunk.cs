// Stands in for the add-on's archive chunk (GH_IO.Serialization.GH_Chunk): named items and child chunks, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using GH_IO.Types;

namespace GH_IO.Serialization
{
    /// <summary>
    /// Nothing here writes a chunk out; the library's chunk can also write itself to and read
    /// itself from XML or binary archives.
    /// </summary>
    public class GH_Chunk : GH_IReader, GH_IWriter
    {
        readonly List<GH_Item> m_items = new List<GH_Item>();
        readonly List<GH_IReader> m_chunks = new List<GH_IReader>();

        public GH_Chunk(string name) : this(name, -1) { }
        public GH_Chunk(string name, int index)
        {
            Name = name;
            Index = index;
        }
        public string Name { get; }
        public int Index { get; }
        public List<GH_Item> Items { get { return m_items; } }
        public int ItemCount { get { return m_items.Count; } }
        public List<GH_IReader> Chunks { get { return m_chunks; } }
        public int ChunkCount { get { return m_chunks.Count; } }

        static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        public GH_IWriter CreateChunk(string name) { return CreateChunk(name, -1); }
        public GH_IWriter CreateChunk(string name, int index)
        {
            GH_Chunk chunk = new GH_Chunk(name, index);
            m_chunks.Add(chunk);
            return chunk;
        }
        public GH_IReader FindChunk(string name) { return FindChunk(name, -1); }
        public GH_IReader FindChunk(string name, int index)
        {
            return m_chunks.Find(c => Same(c.Name, name) && c.Index == index);
        }
        public bool ChunkExists(string name) { return FindChunk(name) != null; }
        public bool RemoveChunk(string name)
        {
            GH_IReader chunk = FindChunk(name);
            return chunk != null && m_chunks.Remove(chunk);
        }
        public bool RemoveChunk(GH_IReader chunk) { return m_chunks.Remove(chunk); }

        GH_Item FindItem(string name) { return m_items.Find(i => Same(i.Name, name)); }
        public bool ItemExists(string name) { return FindItem(name) != null; }

        void SetItem(string name, object value)
        {
            GH_Item item = FindItem(name);
            if (item == null)
                m_items.Add(new GH_Item(name, value));
            else
                item.Value = value;
        }
        public void SetBoolean(string name, bool value) { SetItem(name, value); }
        public void SetInt32(string name, int value) { SetItem(name, value); }
        public void SetDouble(string name, double value) { SetItem(name, value); }
        public void SetString(string name, string value) { SetItem(name, value); }

        T GetItem<T>(string name)
        {
            GH_Item item = FindItem(name);
            if (item == null)
                throw new InvalidOperationException("Item '" + name + "' not found in chunk '" + Name + "'");
            return (T)Convert.ChangeType(item.Value, typeof(T), CultureInfo.InvariantCulture);
        }
        bool TryGetItem<T>(string name, ref T value)
        {
            GH_Item item = FindItem(name);
            if (item == null)
                return false;
            try { value = (T)Convert.ChangeType(item.Value, typeof(T), CultureInfo.InvariantCulture); }
            catch (Exception) { return false; }
            return true;
        }
        /// <summary>
        /// Only integer and text getters exist here; the library's chunk also has GetBoolean,
        /// GetDouble and getters for its other value types.
        /// </summary>
        public int GetInt32(string name) { return GetItem<int>(name); }
        public string GetString(string name) { return GetItem<string>(name); }
        public bool TryGetBoolean(string name, ref bool value) { return TryGetItem(name, ref value); }
        public bool TryGetInt32(string name, ref int value) { return TryGetItem(name, ref value); }
        public bool TryGetDouble(string name, ref double value) { return TryGetItem(name, ref value); }
        public bool TryGetString(string name, ref string value) { return TryGetItem(name, ref value); }
    }
}
