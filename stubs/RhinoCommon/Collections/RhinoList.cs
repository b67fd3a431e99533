// Stands in for the CAD host's geometry library: Rhino.Collections lists (RhinoList, Point3dList, CurveList).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Collections
{
    public class RhinoList<T> : IList<T>, IReadOnlyList<T>
    {
        internal readonly List<T> m_items;

        /// <summary>
        /// These constructors and Point3dList's are internal in this stub, so code outside the
        /// library can't make either list with new, unlike RhinoCommon, where RhinoList and
        /// Point3dList have public constructors.
        /// </summary>
        internal RhinoList() { m_items = new List<T>(); }
        internal RhinoList(IEnumerable<T> collection) { m_items = collection == null ? new List<T>() : new List<T>(collection); }

        public int Count { get { return m_items.Count; } }
        public bool IsReadOnly { get { return false; } }
        public T this[int index] { get { return m_items[index]; } set { m_items[index] = value; } }

        public void Add(T item) { m_items.Add(item); }
        public void AddRange(IEnumerable<T> collection) { m_items.AddRange(collection); }
        public void Insert(int index, T item) { m_items.Insert(index, item); }
        public void Clear() { m_items.Clear(); }
        public bool Contains(T item) { return m_items.Contains(item); }
        public int IndexOf(T item) { return m_items.IndexOf(item); }
        public bool Remove(T item) { return m_items.Remove(item); }
        public void RemoveAt(int index) { m_items.RemoveAt(index); }
        public void Reverse() { m_items.Reverse(); }
        public void CopyTo(T[] array, int arrayIndex) { m_items.CopyTo(array, arrayIndex); }
        public RhinoList<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter) { return new RhinoList<TOutput>(m_items.ConvertAll(converter)); }
        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class Point3dList : RhinoList<Point3d>
    {
        internal Point3dList() { }
        internal Point3dList(IEnumerable<Point3d> collection) : base(collection) { }

        public void Add(double x, double y, double z) { Add(new Point3d(x, y, z)); }

        public BoundingBox BoundingBox
        {
            get
            {
                BoundingBox b = BoundingBox.Empty;
                foreach (Point3d p in m_items) b.Union(p);
                return b;
            }
        }

        public int ClosestIndex(Point3d testPoint)
        {
            int best = -1;
            double d = double.MaxValue;
            for (int i = 0; i < m_items.Count; i++)
            {
                double di = m_items[i].DistanceToSquared(testPoint);
                if (di < d) { d = di; best = i; }
            }
            return best;
        }

        public void Transform(Transform xform)
        {
            for (int i = 0; i < m_items.Count; i++) m_items[i] = xform * m_items[i];
        }
    }

    public class CurveList : RhinoList<Curve>
    {
        public CurveList() { }
        public CurveList(IEnumerable<Curve> collection) : base(collection) { }
    }
}
