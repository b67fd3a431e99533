using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public partial class IfcRepresentationItem
	{
		/// <summary>A number that equal geometry gives alike (used to find shared geometry).</summary>
		internal virtual int hashGeometry() { return StepId; }
		/// <summary>Rounds the lengths of this item to digits decimals.</summary>
		public virtual void roundDimensions(int digits) { }
	}

	/// <summary>IfcGeometricRepresentationItem: abstract supertype of geometric items.</summary>
	[Serializable]
	public abstract partial class IfcGeometricRepresentationItem : IfcRepresentationItem
	{
		protected IfcGeometricRepresentationItem() : base() { }
		protected IfcGeometricRepresentationItem(DatabaseIfc db) : base(db) { }
		protected IfcGeometricRepresentationItem(DatabaseIfc db, IfcGeometricRepresentationItem e, DuplicateOptions options) : base(db, e, options) { }
	}

	/// <summary>IfcTopologicalRepresentationItem: abstract supertype of topology (faces, loops, edges, vertices).</summary>
	[Serializable]
	public abstract partial class IfcTopologicalRepresentationItem : IfcRepresentationItem
	{
		protected IfcTopologicalRepresentationItem() : base() { }
		protected IfcTopologicalRepresentationItem(DatabaseIfc db) : base(db) { }
		protected IfcTopologicalRepresentationItem(DatabaseIfc db, IfcTopologicalRepresentationItem e, DuplicateOptions options) : base(db, e, options) { }
	}

	/// <summary>IfcGeometricSetSelect: SELECT (IfcCurve, IfcPoint, IfcSurface).</summary>
	public interface IfcGeometricSetSelect : IBaseClassIfc { }
	/// <summary>IfcLinearAxisSelect: SELECT (IfcAlignment, IfcCurve) (IFC4X3).</summary>
	public interface IfcLinearAxisSelect : IBaseClassIfc { }
	/// <summary>IfcBooleanOperand: SELECT (IfcBooleanResult, IfcCsgPrimitive3D, IfcHalfSpaceSolid, IfcSolidModel, IfcTessellatedFaceSet).</summary>
	public interface IfcBooleanOperand : IBaseClassIfc { }
	/// <summary>IfcCurveOrEdgeCurve: SELECT (IfcBoundedCurve, IfcEdgeCurve).</summary>
	public interface IfcCurveOrEdgeCurve : IBaseClassIfc { }
	/// <summary>IfcSolidOrShell: SELECT (IfcClosedShell, IfcSolidModel).</summary>
	public interface IfcSolidOrShell : IBaseClassIfc { }
	/// <summary>IfcPointOrVertexPoint: SELECT (IfcPoint, IfcVertexPoint).</summary>
	public interface IfcPointOrVertexPoint : IBaseClassIfc { Point3d Location { get; } }
	/// <summary>IfcShell: SELECT (IfcClosedShell, IfcOpenShell).</summary>
	public interface IfcShell : IBaseClassIfc { SET<IfcFace> CfsFaces { get; } }
}

namespace ZenviNia.Ifc
{
	public partial class IfcCurve
	{
		/// <summary>Whether the curve lies in 2D (its points have two coordinates).</summary>
		internal virtual bool Is2D() { return false; }
	}
}
