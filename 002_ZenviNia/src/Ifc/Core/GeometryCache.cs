using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	public partial class IfcProduct
	{
		/// <summary>Geometry already generated from entities, so entities shared by several products are generated once.</summary>
		public class GeometryCache
		{
			private Dictionary<BaseClassIfc, GeometryBase> mItems = new Dictionary<BaseClassIfc, GeometryBase>();
			private Dictionary<BaseClassIfc, List<GeometryBase>> mGeometry = new Dictionary<BaseClassIfc, List<GeometryBase>>();
			private Dictionary<BaseClassIfc, List<Curve>> mCurves = new Dictionary<BaseClassIfc, List<Curve>>();

			public GeometryCache() { }

			/// <summary>The curve generated from entity, null when none is cached.</summary>
			internal Curve checkCache(BaseClassIfc entity) { return entity != null && mItems.TryGetValue(entity, out GeometryBase g) ? g as Curve : null; }
			internal void addCache(BaseClassIfc entity, GeometryBase geometry) { if (entity != null && geometry != null) mItems[entity] = geometry; }
			/// <summary>The geometry generated from an item (null when none is cached; an empty list when it gave none).</summary>
			internal List<GeometryBase> GetGeometry(BaseClassIfc entity) { return entity != null && mGeometry.TryGetValue(entity, out List<GeometryBase> g) ? g : null; }
			internal void SetGeometry(BaseClassIfc entity, List<GeometryBase> geometry) { if (entity != null) mGeometry[entity] = geometry ?? new List<GeometryBase>(); }
			/// <summary>The curves of a profile.</summary>
			internal List<Curve> getCurves(BaseClassIfc entity) { return entity != null && mCurves.TryGetValue(entity, out List<Curve> c) ? c : null; }
			internal void setCurves(BaseClassIfc entity, List<Curve> curves) { if (entity != null) mCurves[entity] = curves; }
		}
	}
}
