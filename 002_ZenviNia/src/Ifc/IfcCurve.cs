/*
 * Base for IFC curve entities, turning them into Rhino curves and finding positions along them,
 * plus static helpers that turn Rhino curves into IFC entities. Curve(options, cache) and
 * GetGeometryWorker consult a per-product GeometryCache before generating. Curve(length, …) finds
 * the plane at a distance along the curve: first from a host linear element or alignment, then by
 * interpolating a segmented reference curve over its gradient base, then by evaluating the
 * generated Rhino curve. The fromCurve and fromPolyline helpers append the STEP ids of entities
 * they create to added when it is given.
 */
using ZenviNia.Geometry;
using ZenviNia.STEP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
namespace ZenviNia.Ifc
{
	[Serializable]
	public abstract partial class IfcCurve : IfcGeometricRepresentationItem, IfcGeometricSetSelect, IfcLinearAxisSelect
	{
		internal IfcLinearPositioningElement mPositioningElement = null;
		public IfcLinearPositioningElement PositioningElement { get { return mPositioningElement; } set { mPositioningElement = value; } }
		internal IfcEdgeCurve mOfEdge = null;
		internal SET<IfcSectionedSolid> mDirectrixOfSectionedSolids = new SET<IfcSectionedSolid>();
		internal SET<IfcOffsetCurve> mBasisCurveOfOffsets = new SET<IfcOffsetCurve>();

		protected bool mScaled = false;

		protected IfcCurve() : base() { }
		protected IfcCurve(DatabaseIfc db) : base(db) { } 
		protected IfcCurve(DatabaseIfc db, IfcCurve c, DuplicateOptions options) : base(db, c, options) { }

		/// <summary>
		/// Uses 1e-5 as the distance tolerance when no database is attached, and one degree (π/180)
		/// as the angle tolerance.
		/// </summary>
		public Rhino.Geometry.Curve Curve() { double tolerance = Database == null ? 1e-5 : Database.Tolerance; return Curve(new GeometryGenerateOptions(tolerance, tolerance, Math.PI / 180), null); }
        internal Rhino.Geometry.Curve Curve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache = null)
		{
			// Only non-null results are stored, so a curve that fails to generate is attempted
			// again on the next call.
			Rhino.Geometry.Curve curve = cache == null ? null : cache.checkCache(this);
			if (curve == null)
			{
				curve = generateCurve(options, cache);
				if (curve != null && cache != null)
					cache.addCache(this, curve);
			}
			return curve;
		}

		internal abstract Rhino.Geometry.Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache);
		/// <summary>
		/// The default ignores start and end and returns the whole curve.
		/// </summary>
		internal virtual Rhino.Geometry.Curve generateTrimmedCurve(double start, double end, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return generateCurve(options, cache); }
		/// <summary>
		/// pt and tz come back as Unset unless a strategy below fills them. When a plane is
		/// returned, tz is its X axis, the direction along the curve.
		/// </summary>
		internal Rhino.Geometry.Plane Curve(double length, out Rhino.Geometry.Point3d pt, out Rhino.Geometry.Vector3d tz, GeometryGenerateOptions options, IfcProduct.GeometryCache cache = null)
		{
			pt = Rhino.Geometry.Point3d.Unset;
			tz = Rhino.Geometry.Vector3d.Unset;
			IfcBoundedCurve bc = this as IfcBoundedCurve;
			if (bc != null)
			{
				// A bounded curve asks its hosting product first. Exceptions from planeAt are
				// swallowed so that the later strategies still run.
				IfcProduct p = bc.FindHost<IfcProduct>();
				IfcLinearElement le = p as IfcLinearElement;
				if (le != null)
				{
					try
					{
						Rhino.Geometry.Plane plane = le.planeAt(length, options.Tolerance);
						if (plane.IsValid)
						{
							pt = plane.Origin;
							tz = plane.XAxis;
							return plane;
						}
					}
					catch (Exception) { }
				}
				else
				{
					IfcAlignment alignment = p as IfcAlignment;
					if (alignment != null)
					{
						try
						{
							IfcLinearElement le2 = null;
							// Inside an alignment the nested layout is picked by curve kind: the
							// first vertical layout for a gradient curve, the first cant layout
							// for a segmented reference curve, otherwise the first horizontal
							// layout.
							if (this is IfcGradientCurve)
								le2 = alignment.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcAlignmentVertical>().FirstOrDefault();
							else if (this is IfcSegmentedReferenceCurve)
								le2 = alignment.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcAlignmentCant>().FirstOrDefault();
							else
								le2 = alignment.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcAlignmentHorizontal>().FirstOrDefault();
							if (le2 != null)
							{
								Rhino.Geometry.Plane plane = le2.planeAt(length, options.Tolerance);
								if (plane.IsValid)
								{
									pt = plane.Origin;
									tz = plane.XAxis;
									return plane;
								}
							}
						}
						catch (Exception) { }
					}
				}
			}
			IfcSegmentedReferenceCurve sr = this as IfcSegmentedReferenceCurve;
			if (sr != null)
			{
				IfcGradientCurve gradient = sr.BaseCurve as IfcGradientCurve;
				if (gradient != null)
				{
					Rhino.Geometry.Plane s = gradient.Curve(length, out pt, out tz, options, cache);
					if (s.IsValid)
					{
						// Takes the segment whose placement X, the distance along, is the last one
						// not beyond length (within tolerance). last becomes the next segment.
						// When no later segment starts beyond length, last equals seg and is
						// cleared, so the end comes from EndPoint.
						IfcCurveSegment seg = sr.Segments.First() as IfcCurveSegment;
						IfcCurveSegment last = null;
						foreach (IfcCurveSegment ics in sr.Segments.Skip(1))
						{
							last = ics;
							Rhino.Geometry.Plane p2 = ics.Placement.Plane();
							if (p2.Origin.X + options.Tolerance > length)
								break;
							else
								seg = ics;
						}
						if (last == seg) last = null;
						Rhino.Geometry.Plane p = seg.Placement.Plane();
						double angleStart = Geometry.BasicOpenNurbs.calcAngleBetweenVectors(Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis, p.Normal);
						// Maps angles above π into the negative range, so 3π/2 becomes -π/2 and
						// start and end interpolate across the short way.
						if (angleStart > Math.PI) angleStart -= 2.0 * Math.PI;
						Rhino.Geometry.Plane end = Rhino.Geometry.Plane.Unset;
						if (last != null) end = last.Placement.Plane();
						else if (sr.EndPoint != null)
							end = sr.EndPoint.Plane();
						else
							throw (new Exception(")IfcSegmentedReferenceCurve missing EndPoint"));
						// Fraction of the way through the segment. With a start X of 100, an end X
						// of 200 and a length of 150, fpart is 0.5.
						double fpart = (length - p.OriginX) / (end.OriginX - p.OriginX);
						double angleEnd = Geometry.BasicOpenNurbs.calcAngleBetweenVectors(Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis, end.Normal);
						if (angleEnd > Math.PI) angleEnd -= 2.0 * Math.PI;
						// Roll is interpolated only when the end angles differ by more than 1e-3
						// radians; otherwise the start angle is used unchanged.
						if (Math.Abs(angleEnd - angleStart) > 1e-3)
							angleStart += fpart * (angleEnd - angleStart);
						// Height is interpolated linearly from the placement Y values: with a
						// start Y of 0, an end Y of 0.1 and fpart 0.5, the plane is lifted 0.05
						// along its normal.
						double dy = p.OriginY + fpart * (end.OriginY - p.OriginY);
						s.Origin += dy * s.Normal;
						pt = s.Origin;
						// Rotates about the tangent (XAxis) through the plane's own origin, so the
						// position stays put while the cross slope tilts.
						s.Rotate(angleStart, s.XAxis, s.Origin);
						tz = s.XAxis;
						return s;
					}
				}
				// Reached when the base is not a gradient curve or gives no valid plane.
				pt = Rhino.Geometry.Point3d.Unset;
				tz = Rhino.Geometry.Vector3d.Unset;
				return Rhino.Geometry.Plane.Unset;
			}
			// Gradient curves are evaluated through the call on the IfcGradientCurve-typed
			// reference, and that result is returned directly.
			IfcGradientCurve ga = this as IfcGradientCurve;
			if(ga != null)
				return ga.Curve(length, out pt, out tz, options, cache);
			Rhino.Geometry.Curve curve = null;
			if (cache != null)
				curve = cache.checkCache(this) as Rhino.Geometry.Curve;
			if (curve == null)
			{
				curve = Curve(options, cache);
				if (cache != null)
					cache.addCache(this, curve);
			}
			if(curve != null)
			{
				// A curve also counts as horizontal when its Rhino geometry lies in a plane whose
				// normal is parallel or antiparallel to Z.
				bool horizontal = isHorizontal();
				if (!horizontal)
                {
					Rhino.Geometry.Plane p = Rhino.Geometry.Plane.Unset;
					if (curve.TryGetPlane(out p, options.Tolerance))
					{
						if (p.Normal.IsParallelTo(Rhino.Geometry.Vector3d.ZAxis) != 0)
							horizontal = true;
					}
                }
				if (horizontal)
				{
					double arclength = 0.0;
					double curveLength = curve.GetLength();
					// Lengths within tolerance of 0 or of the full length snap to the ends of the
					// domain, so that no length-to-parameter lookup is needed there.
					if (Math.Abs(length) < options.Tolerance)
						arclength = curve.Domain.Min;
					else if (Math.Abs(length - curveLength) < options.Tolerance)
						arclength = curve.Domain.Max;
					else
					{
						if (curve is Rhino.Geometry.LineCurve)
						{
							tz = curve.PointAtEnd - curve.PointAtStart;
							tz.Unitize();
							pt = curve.PointAtStart + tz * length;
							// The Y axis is Z × tangent, to the left of the direction of travel. A
							// tangent of (1,0,0) gives a Y axis of (0,1,0).
							return new Rhino.Geometry.Plane(pt, tz, Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.ZAxis, tz));
						}
						// A failed lookup yields NaN, and the method then returns Unset with pt
						// and tz left Unset.
						if (!curve.LengthParameter(length, out arclength))
							arclength = double.NaN;
					}
					if (!double.IsNaN(arclength))
					{
						pt = curve.PointAt(arclength);
						tz = curve.TangentAt(arclength);
						return new Rhino.Geometry.Plane(pt, tz, Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.ZAxis, tz));
					}
				}
                else
                {
					if (curve is Rhino.Geometry.LineCurve)
					{
						tz = curve.PointAtEnd - curve.PointAtStart;
						tz.Unitize();
						pt = curve.PointAtStart + tz * length;
						return new Rhino.Geometry.Plane(pt, tz, Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.ZAxis, tz));
					}
					// For non-horizontal curves the start window is a thousandth of the length and
					// the end window a hundredth. With a curve length of 50, lengths under 0.05
					// snap to the start and lengths within 0.5 of 50 snap to the end.
					double curveLength = curve.GetLength();
					if (Math.Abs(length) < curveLength/1000)
                    {
						pt = curve.PointAtStart;
						tz = curve.TangentAtStart;
					}
					else if(Math.Abs(curveLength - length) < curveLength/100)
					{
						pt = curve.PointAtEnd;
						tz = curve.TangentAtEnd;
					}
					else
					{
						// In this branch only pt and tz are filled; the returned plane stays
						// Unset, so callers read the out values.
						double temp = 0.0;
						if (curve.LengthParameter(length, out temp))
						{
							pt = curve.PointAt(temp);
							tz = curve.TangentAt(temp);
						}
					}
				}
			}
			return Rhino.Geometry.Plane.Unset;
		}

        internal override Rhino.Geometry.GeometryBase GetGeometryWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            // Curve(options, cache) checks the same cache again on a miss.
            Rhino.Geometry.GeometryBase geom = cache != null ? cache.checkCache(this) : null;
            if (geom == null)
            {
                geom = Curve(options, cache);
                if (cache != null)
                    cache.addCache(this, geom);
            }
            return geom;
        }

        internal virtual Rhino.Geometry.Point3d pointAt(double parameter) { return Rhino.Geometry.Point3d.Unset; }
        /// <summary>
        /// Subclasses that support distance expressions must override this; the base always throws.
        /// </summary>
        internal virtual Rhino.Geometry.Plane planeAtDistance(IfcPointByDistanceExpression expr, GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { throw (new Exception("Unsupported GeometricSetSelect " + StepClassName)); }
        internal virtual Rhino.Geometry.Interval parameterInterval() { return Rhino.Geometry.Interval.Unset; }
        internal virtual void setParameterMinimum(double min) { }
		internal virtual bool isHorizontal() { return false; }

		internal virtual bool isPlanar(double tolerance)
		{
			// Reads Database.ToleranceAngleRadians, so the curve must belong to a database. A
			// curve that fails to generate counts as not planar.
			Rhino.Geometry.Curve crv = Curve(new IfcRepresentationItem.GeometryGenerateOptions(tolerance,tolerance,Database.ToleranceAngleRadians));
			if (crv == null)
				return false;
			Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane();
			return crv.TryGetPlane(out plane, tolerance);
		}
		internal static IfcBoundedCurve fromCurve(DatabaseIfc db, Rhino.Geometry.PolylineCurve polyCurve, double tolerance, List<int> added)
		{
			return fromPolyline(db, polyCurve.ToPolyline(), tolerance, added);
		}
		internal static IfcBoundedCurve fromPolyline(DatabaseIfc db, Rhino.Geometry.Polyline pl, double tolerance, List<int> added)
		{
			Rhino.Geometry.BoundingBox bb = pl.BoundingBox;
			// A polyline whose Z extent stays within tolerance of zero is written with 2D points.
			if (Math.Abs(bb.Max.Z) < tolerance && Math.Abs(bb.Min.Z) < tolerance)
			{
				// IFC2x3 and earlier get an IfcPolyline of individual points. Later releases get
				// an IfcIndexedPolyCurve over a single point list.
				if (db.Release <= ReleaseVersion.IFC2x3)
					return new IfcPolyline(pl.ConvertAll(x => new IfcCartesianPoint(db, new Rhino.Geometry.Point2d(x.X, x.Y), added)), added);
				else
				{
					IfcCartesianPointList2D pointList = new IfcCartesianPointList2D(db, pl.ConvertAll(x => new Rhino.Geometry.Point2d(x.X, x.Y)));
					IfcIndexedPolyCurve poly = new IfcIndexedPolyCurve(pointList);
					// added may be null on the indexed paths. The point list id is recorded before
					// the curve id.
					if (added != null)
					{
						added.Add(pointList.StepId);
						added.Add(poly.StepId);
					}
					return poly;
				}
			}
			if(db.Release <= ReleaseVersion.IFC2x3)
				return new IfcPolyline(pl.ConvertAll(x => new IfcCartesianPoint(db,x,added)), added);
			IfcCartesianPointList3D pl3D = new IfcCartesianPointList3D(db, pl);
			IfcIndexedPolyCurve poly3D = new IfcIndexedPolyCurve(pl3D);
			if (added != null)
			{
				added.Add(pl3D.StepId);
				added.Add(poly3D.StepId);
			}
			return poly3D;
		}
		internal static IfcCurve fromCurve(DatabaseIfc db, Rhino.Geometry.Curve crv, IfcRepresentationItem.ConvertCurveOptions options, List<int> added)
		{
            // A curve that matches a circle within DeviationTolerance becomes an IfcCircle.
            // Anything else goes to the bounded-curve conversion.
            if (crv.TryGetCircle(out Rhino.Geometry.Circle circle, options.DeviationTolerance))
            {
                IfcAxis2Placement placement = null;
                // In XY-only mode the placement keeps just the centre, so the circle's in-plane
                // rotation and any tilt are dropped.
                if (options.XYSpaceOnly)
                    placement = new IfcAxis2Placement2D(db, new Rhino.Geometry.Point2d(circle.Plane.OriginX, circle.Plane.OriginY), added);
                else
                    placement = new IfcAxis2Placement3D(db, circle.Plane, added);
                IfcCircle ifcCir = new IfcCircle(placement, circle.Radius);
                if (added != null)
                    added.Add(ifcCir.StepId);
                return ifcCir;
            }
			return IfcBoundedCurve.fromCurve(db, crv, options, added);
		}
		/// <summary>
		/// added is used with no null check, so callers must pass a list. A non-closed arc goes
		/// through the bounded conversion as an ArcCurve, with null options.
		/// </summary>
		internal static IfcCurve fromCurve(DatabaseIfc db, Rhino.Geometry.Arc arc, List<int> added)
		{
            double tolerance = db.Tolerance;
            if (arc.IsCircle)
            {
                IfcAxis2Placement placement = null;
                // A circle centred at the origin needs a placement only when its normal is off Z
                // by more than 0.1 degree (π/1800). Otherwise placement stays null and the
                // radius-only constructor is used.
                if (arc.Plane.Origin.DistanceTo(Rhino.Geometry.Point3d.Origin) <= tolerance)
                {
                    if (arc.Plane.ZAxis.IsParallelTo(Rhino.Geometry.Vector3d.ZAxis, Math.PI / 1800) == 0)
                        placement = new IfcAxis2Placement3D(db, arc.Plane);
                }
                else
                {
                    // Off the origin, a circle lying at Z≈0 with a normal along ±Z gets a 2D
                    // placement built from its centre and X axis. Every other off-origin circle
                    // gets a 3D placement.
                    if (Math.Abs(arc.Plane.OriginZ) < tolerance)
                    {
                        if (arc.Plane.ZAxis.IsParallelTo(Rhino.Geometry.Vector3d.ZAxis, Math.PI / 1800) != 0)
                            placement = new IfcAxis2Placement2D(db, new Rhino.Geometry.Point2d(arc.Plane.OriginX, arc.Plane.OriginY),
                                    new Rhino.Geometry.Vector2d(arc.Plane.XAxis.X, arc.Plane.XAxis.Y), added);
                        else
                            placement = new IfcAxis2Placement3D(db, arc.Plane);
                    }
                    else
                        placement = new IfcAxis2Placement3D(db, arc.Plane);
                }
                IfcCircle ifcCir = placement != null ? new IfcCircle(placement, arc.Radius) : new IfcCircle(db, arc.Radius);
                added.Add(ifcCir.StepId);
                return ifcCir;
            }
            return IfcBoundedCurve.fromCurve(db, new Rhino.Geometry.ArcCurve(arc), null, added);
		}
	}
}
