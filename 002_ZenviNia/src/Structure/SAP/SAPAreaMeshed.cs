/*
 * Defines an area object that can carry mesh options. It is built either from existing node IDs or
 * from a polyline whose vertices are looked up or created as joints in the model's data.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Structure;

namespace ZenviNia.Structure.SAP
{
    internal class SAPAreaMeshed : SAPArea
    {
        internal SAPMeshOptions mMeshOptions;

        internal SAPAreaMeshed(int index, int level, int[] ids) : base(index, level, ids)
        {
        }
        internal SAPAreaMeshed(int index, int level, int[] ids, SAPMeshOptions options) : this(index, level, ids)
        {
            mMeshOptions = options;
        }
        internal SAPAreaMeshed(int index, int level, Polyline pl, StructureAnalysisModel model) : base(index, level, new int[0])
        {
            this.Model = model;
            List<int> ptIds = new List<int>();
            int cnt = 1;
            bool defaultNew = false;
            for (int i = 0; i < pl.Count; i++)
            {
                // A closed Rhino polyline repeats its first point as its last, so that point is
                // skipped; a closed square stored as 5 points yields 4 node IDs.
                if (i == pl.Count - 1 && pl.IsClosed) break;
                // cnt is passed by reference, so whatever the joint lookup does to it carries into
                // the next vertex.
                SAPNode pt = model.mData.GetOrCreateJoint(pl[i], ref cnt, out defaultNew);
                ptIds.Add(pt.mID);
            }
            mNodes = ptIds.ToArray();
        }
    }
}
