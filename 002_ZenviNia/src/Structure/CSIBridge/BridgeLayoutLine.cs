using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Structure.CSIBridge
{
	/// <summary>
	/// A layout line on the deck along which bridge vehicles move, kept in the model by priority.
	/// </summary>
	public class BridgeLayoutLine : StructObj
	{
		internal const string csLABEL = "Label";
		internal double mOffset;
		internal Polyline mPolyline = new Polyline();
		/// <summary>
		/// The point written for the line's point object: the first vertex of the polyline.
		/// </summary>
		internal Point3d mFirstPoint = Point3d.Origin;
		internal List<BridgeTableEntry> GuidedData = new List<BridgeTableEntry>();

		public BridgeLayoutLine() : base() { }
		public BridgeLayoutLine(int priority, string name, double offset, Polyline polyline) : base(priority, name)
		{
			mOffset = offset;
			mPolyline = new Polyline(polyline);
			if (mPolyline.Count > 0)
				mFirstPoint = mPolyline[0];
		}
	}
}
