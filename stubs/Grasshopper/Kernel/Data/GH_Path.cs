// Stands in for Grasshopper.Kernel.Data.GH_Path: the address {a;b;c} of a branch in a data tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel.Data
{
    public partial class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
    {
        private int[] m_indices;

        public GH_Path() { m_indices = new int[] { 0 }; }
        public GH_Path(params int[] indices) { m_indices = indices == null || indices.Length == 0 ? new int[] { 0 } : (int[])indices.Clone(); }
        public GH_Path(GH_Path other) { m_indices = (int[])other.m_indices.Clone(); }
        public GH_Path(string path) : this() { FromString(path); }

        public GH_Path AppendElement(int element)
        {
            int[] indices = new int[m_indices.Length + 1];
            m_indices.CopyTo(indices, 0);
            indices[m_indices.Length] = element;
            return new GH_Path(indices);
        }

        /// <summary>Reads "{0;1;2}" (braces optional); false leaves the path as it was.</summary>
        public bool FromString(string path)
        {
            if (path == null)
                return false;
            string[] parts = path.Trim().TrimStart('{').TrimEnd('}').Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return false;
            int[] indices = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!int.TryParse(parts[i].Trim(), out indices[i]))
                    return false;
            m_indices = indices;
            return true;
        }

        public override string ToString() { return "{" + string.Join(";", m_indices) + "}"; }

        public int CompareTo(GH_Path other)
        {
            if (other == null) return 1;
            for (int i = 0; i < Math.Min(m_indices.Length, other.m_indices.Length); i++)
                if (m_indices[i] != other.m_indices[i])
                    return m_indices[i].CompareTo(other.m_indices[i]);
            return m_indices.Length.CompareTo(other.m_indices.Length);
        }

        public bool Equals(GH_Path other) { return other != null && m_indices.SequenceEqual(other.m_indices); }
        public override bool Equals(object obj) { return Equals(obj as GH_Path); }

        public override int GetHashCode()
        {
            int h = 17;
            foreach (int i in m_indices)
                h = h * 31 + i;
            return h;
        }
    }
}
