/*
 * Adds STEP output and geometry conversions to an IFC advanced face, which is a face on a surface
 * with ordered bounds. IfcProfileDefSingleLoop recognises a single circle or two concentric
 * circles as a circle or hollow circle profile. Otherwise it converts the bound curves into an
 * arbitrary profile in the plane passed by reference, and it may move that plane's origin.
 * AddRhinoFace rebuilds the surface over the bounds' bounding box and appends a face with its
 * outer and inner loops to a Brep, passing the caller's vertex and edge dictionaries to every
 * loop. The cylinder and revolution helpers test whether the surface and its two bounds form a
 * cylinder or a surface of revolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
  [Serializable]
  public partial class IfcAdvancedFace : IfcFaceSurface
  {

    internal IfcAdvancedFace() : base() { }
    internal IfcAdvancedFace(DatabaseIfc db, IfcAdvancedFace i, DuplicateOptions options) : base(db, i, options) { }
    public IfcAdvancedFace(IfcFaceOuterBound bound, IfcSurface f, bool sense) : base(bound, f, sense) { }
    public IfcAdvancedFace(List<IfcFaceBound> bounds, IfcSurface f, bool sense) : base(bounds, f, sense) { }
    public IfcAdvancedFace(IfcFaceOuterBound outer, IfcFaceBound inner, IfcSurface f, bool sense) : base(outer, inner, f, sense) { }

    /// <summary>
    /// For releases before IFC4 this returns an empty string, so the entity produces no STEP text;
    /// IFC4 and later use the base face serialization.
    /// </summary>
    protected override string BuildStringSTEP(ReleaseVersion release)
    {
      if (release >= ReleaseVersion.IFC4)
        return base.BuildStringSTEP(release);
      return "";
    }

    /// <summary>
    /// Returns null at once if location is invalid; in the circle cases location keeps its axes but
    /// its origin moves to the circle centre, and the caller sees that change.
    /// </summary>
    internal IfcProfileDef IfcProfileDefSingleLoop(ref Rhino.Geometry.Plane location)
    {
      double tol = Database.Tolerance;
      double angleTol = Database.ToleranceAngleRadians;
      if (!location.IsValid)
        return null;
      // The first ordered bound is treated as the outer one; its edge list drives both circle
      // checks below.
      List<IfcFaceBound> bounds = OrderedBounds();
      IfcFaceBound bound = bounds[0];
      IList<IfcOrientedEdge> edges = (bound.Bound as IfcEdgeLoop).EdgeList;
      if (bounds.Count == 1)
      {
        if (edges.Count == 1)
        {
          IfcCurve edge = (edges[0].EdgeElement as IfcEdgeCurve).EdgeGeometry;
          Rhino.Geometry.Circle circ = Rhino.Geometry.Circle.Unset;
          // Only a circle or an intersection curve that resolves to a circle at tolerance tol is
          // recognised; any other curve leaves circ unset and falls through to the general
          // conversion.
          if (edge is IfcCircle)
            circ = ((IfcCircle)edge).Circle;
          else if(edge is IfcIntersectionCurve)
            circ = ((IfcIntersectionCurve)edge).Circ(tol);
          if (circ.IsValid)
          {
            location = new Rhino.Geometry.Plane(circ.Plane.Origin, location.XAxis, location.YAxis);
            return new IfcCircleProfileDef(Database, "", circ.Radius);
          }
        }
      }
      if(bounds.Count == 2)
      {
        IList<IfcOrientedEdge> edgesOther = (bounds[1].Bound as IfcEdgeLoop).EdgeList;
        if(edges.Count == 1 && edgesOther.Count == 1)
        {
          IfcCurve edge = (edges[0].EdgeElement as IfcEdgeCurve).EdgeGeometry;
          IfcCurve edgeOther = (edgesOther[0].EdgeElement as IfcEdgeCurve).EdgeGeometry;
          if(edge is IfcCircle)
          {
            if (edgeOther is IfcCircle)
            {
              // The origin is set from the first circle before the tests, so it stays moved even
              // if they fail and the general conversion runs.
              location = new Rhino.Geometry.Plane(((IfcCircle)edge).Position.Plane().Origin, location.XAxis, location.YAxis);
              Rhino.Geometry.Plane p = (edgeOther as IfcCircle).Position.Plane();
              if(p.Origin.DistanceTo(location.Origin) < tol)
              {
                // IsParallelTo is non-zero for both parallel and antiparallel normals; the first
                // circle is taken as the outer one, so radii 50 and 45 give a wall thickness of 5.
                if(p.Normal.IsParallelTo(location.Normal, angleTol) != 0)
                  return new IfcCircleHollowProfileDef(Database, "", ((IfcCircle)edge).Radius, ((IfcCircle)edge).Radius - (edgeOther as IfcCircle).Radius);
              }
            }
          }
        }
      }

      Rhino.Geometry.Curve outer = bound.Bound.getCurve(tol);
      // The same change of basis between world XY and location is applied to the outer curve and
      // to every void, so they stay aligned in the profile plane.
      Rhino.Geometry.Transform rot = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, location);
      outer.Transform(rot);
      IfcRepresentationItem.ConvertCurveOptions b = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol);
      // With one bound the outer curve alone becomes the profile; otherwise each remaining bound
      // becomes a void.
      if (bounds.Count == 1)
        return IfcProfileDef.ConvertCurve(Database, "", outer, b, new List<int>());
      List<IfcCurve> voids = new List<IfcCurve>();
      foreach (IfcFaceBound b2 in bounds.Skip(1))
      {
        Rhino.Geometry.Curve crv = b2.Bound.getCurve(tol);
        // A single inner bound without a curve makes the whole conversion return null.
        if (crv == null)
          return null;
        crv.Transform(rot);
        voids.Add(IfcCurve.fromCurve(Database, crv, b, new List<int>()));
      }
      return new IfcArbitraryProfileDefWithVoids("", IfcBoundedCurve.fromCurve(Database, outer), voids);
    }

    /// <summary>
    /// Returns false when there is no surface, when any bound is not an edge loop, or when AddLoop
    /// fails; by then the face and some loops may already be in b.
    /// </summary>
    internal bool AddRhinoFace(Rhino.Geometry.Brep b, IfcRepresentationItem.GeometryGenerateOptions options, Dictionary<int, Rhino.Geometry.BrepVertex> dVertices, Dictionary<int, Tuple<Rhino.Geometry.BrepEdge, Rhino.Geometry.Curve>> dic, IfcProduct.GeometryCache cache)
    {
      IfcSurface surface = FaceSurface;
      if (surface is null)
        return false;
      List<IfcFaceBound> bounds = OrderedBounds();
      Rhino.Geometry.BoundingBox bbox = Rhino.Geometry.BoundingBox.Empty; 
      // The union of all bounds' boxes limits the extent of the reconstructed surface.
      bounds.ForEach(x => bbox.Union(x.GetBoundingBox(options.Precise, options.Tolerance)));
      Rhino.Geometry.Surface s = surface.ReconstructSurface(bbox, options, cache);
      // For a single-bound planar face, a plane is fitted to the loop as a polyline, or to its
      // curve approximated as a polyline when no direct polyline exists.
      if(bounds.Count == 1 && s is Rhino.Geometry.PlaneSurface)
      {
        IfcLoop l = bounds[0].Bound;
        Rhino.Geometry.Polyline pLine = l.Polyline(options.DeviationTolerance);
        if(pLine is null)
        {
          Rhino.Geometry.Curve ca = l.getCurve(options.DeviationTolerance);
          if(ca is not null)
            pLine = CurvePolylineTools.ToPolyline(ca, options.DeviationTolerance, options.DeviationTolerance, options.AngleTolerance);
        }
        if(pLine is not null)
        {
          Rhino.Geometry.Plane p = CurvePolylineTools.PolylinePlane(pLine, options.Tolerance);
          if(p.IsValid)
          {
            // When the fitted normal is opposite to the surface normal at (0,0) (result -1), the
            // surface is replaced by a plane built from the fitted plane and sized to bbox.
            if(p.Normal.IsParallelTo(((Rhino.Geometry.PlaneSurface)s).NormalAt(0, 0), options.AngleTolerance) == -1)
              s = IfcPlane.CreateRhinoPlane(p, bbox);
          }
        }
      }

      Rhino.Geometry.BrepFace face = b.Faces.Add(b.AddSurface(s));
      // The Rhino face is reversed when the IFC face does not share the surface's sense.
      face.OrientationIsReversed = !SameSense;
      List<IfcFaceBound> faceBounds = OrderedBounds();
      IfcFaceBound bounding = faceBounds[0];
      // The outer loop must be created on the face before AddLoop fills it with trims.
      Rhino.Geometry.BrepLoop loop = b.Loops.Add(Rhino.Geometry.BrepLoopType.Outer, face);
      if (bounding.Bound is IfcEdgeLoop)
      {
        if (!(bounding.Bound as IfcEdgeLoop).AddLoop(b, loop, s, dVertices, dic, options.Tolerance))
          return false;
      }
      else
        return false;
      // Every bound after the first becomes an inner loop; a bound that is not an edge loop fails
      // the whole face.
      foreach (IfcFaceBound boundC in faceBounds.Skip(1))
      {
        IfcEdgeLoop innerL = boundC.Bound as IfcEdgeLoop;
        if (innerL is not null)
        {
          loop = b.Loops.Add(Rhino.Geometry.BrepLoopType.Inner, face);
          if (!innerL.AddLoop(b, loop, s, dVertices, dic, options.Tolerance))
            return false;
        }
        else
          return false;
      }
      return true;
    }

    /// <summary>
    /// Groups lists of control point and weight indices with a node octree created with a 1e-6
    /// argument.
    /// </summary>
    internal class OctreeData
    {
      internal List<int> ctrlIndices = new List<int>();
      internal List<int> weightIndices = new List<int>();
      internal Geometry.NodeOctree nodeOctree = new Geometry.NodeOctree(1e-6);

    }

    /// <summary>
    /// A null surface or any surface type other than the two handled ones gives Cylinder.Unset.
    /// </summary>
    internal Rhino.Geometry.Cylinder getRhinoCylinder(Rhino.Geometry.BoundingBox bounds, double tolerance)
    {
      IfcSurface surface = FaceSurface;
      if (surface is null)
        return Rhino.Geometry.Cylinder.Unset;
      if (surface is IfcCylindricalSurface)
        return ((IfcCylindricalSurface)surface).RhinoCylinder(bounds);
      if (surface is IfcBSplineSurfaceWithKnots)
        return ((IfcBSplineSurfaceWithKnots)surface).WillisCylinder(tolerance);
      return Rhino.Geometry.Cylinder.Unset;
    }
    /// <summary>
    /// Requires a valid cylinder and exactly two bounds that are both edge loops whose every edge
    /// is an IfcEdgeCurve resolving to an arc; anything else gives Cylinder.Unset.
    /// </summary>
    internal static Rhino.Geometry.Cylinder CylinderIsBoundedBy(Rhino.Geometry.Cylinder c, IList<IfcFaceBound> bounds, double tolerance, double angleTol)
    {
      bool get = c.IsValid;
      if (get && bounds.Count == 2)
      {
        Rhino.Geometry.Plane plane = c.BasePlane;
        IfcEdgeLoop b0 = bounds[0].Bound as IfcEdgeLoop;
        IfcEdgeLoop b1 = bounds[1].Bound as IfcEdgeLoop;
        // The axis is a unit line from the base plane origin along its normal.
        Rhino.Geometry.Line ln = new Rhino.Geometry.Line(plane.Origin, plane.Origin + plane.Normal);
        if (b0 == null || b1 == null)
          return Rhino.Geometry.Cylinder.Unset;
        Rhino.Geometry.Circle circ = Rhino.Geometry.Circle.Unset;
        foreach (IfcOrientedEdge oe in b0.EdgeList)
        {
          if (oe.EdgeElement is IfcEdgeCurve)
          {
            IfcEdgeCurve ec = (IfcEdgeCurve)oe.EdgeElement;
            Rhino.Geometry.Arc a = Rhino.Geometry.Arc.Unset;
            if (ec.Arc(ec.EdgeStart.Location, ec.EdgeEnd.Location, out a, tolerance))
            {
              Rhino.Geometry.Plane p = a.Plane;
              // An arc is rejected only when its centre is off the axis by more than tolerance and
              // its normal is also not parallel to the axis.
              if (p.Origin.DistanceTo(ln.ClosestPoint(p.Origin, false)) > tolerance && p.Normal.IsParallelTo(plane.Normal, angleTol) == 0)
                return Rhino.Geometry.Cylinder.Unset;
              circ = new Rhino.Geometry.Circle(a);
            }
            else
              return Rhino.Geometry.Cylinder.Unset;
          }
          else
            return Rhino.Geometry.Cylinder.Unset;
        }
        Rhino.Geometry.Point3d pt = Rhino.Geometry.Point3d.Unset;
        foreach (IfcOrientedEdge oe in b1.EdgeList)
        {
          if (oe.EdgeElement is IfcEdgeCurve)
          {
            IfcEdgeCurve ec = (IfcEdgeCurve)oe.EdgeElement;
            Rhino.Geometry.Arc a = Rhino.Geometry.Arc.Unset;
            if (ec.Arc(ec.EdgeStart.Location, ec.EdgeEnd.Location, out a, tolerance))
            {
              Rhino.Geometry.Plane p = a.Plane;
              pt = ln.ClosestPoint(p.Origin, false);
              if (p.Origin.DistanceTo(pt) > tolerance && p.Normal.IsParallelTo(plane.Normal, angleTol) == 0)
                return Rhino.Geometry.Cylinder.Unset;
            }
            else
              return Rhino.Geometry.Cylinder.Unset;
          }
          else
            return Rhino.Geometry.Cylinder.Unset;
        }
        // Height is the unsigned distance from the last first-loop circle centre to the axis point
        // nearest the last second-loop arc centre; centres at (0,0,0) and (0,0,3) on the axis give
        // height 3.
        return new Rhino.Geometry.Cylinder(circ, pt.DistanceTo(circ.Plane.Origin));
      }
      return Rhino.Geometry.Cylinder.Unset;
    }

    /// <summary>
    /// length acts as the tolerance for circle, arc and distance tests; an existing surface of
    /// revolution is returned unchanged.
    /// </summary>
    internal IfcSurfaceOfRevolution isSurfaceOfRevolution(double length)
    {
      IfcSurface s = FaceSurface;
      if (s == null)
        return null;
      if(s is IfcSurfaceOfRevolution)
      {
        IfcSurfaceOfRevolution rev = (IfcSurfaceOfRevolution)s;
        return rev;
      }

      if (s is IfcBSplineSurfaceWithKnots)
      {
        List<IfcFaceBound> bounds = Bounds.ToList();
        if (bounds.Count == 2)
        {
          IfcBSplineSurfaceWithKnots bs = (IfcBSplineSurfaceWithKnots)s;
          // Only a degree 2 by 2 B-spline bounded by two single-edge loops, each a valid circle,
          // is examined further.
          if (bs.UDegree == 2 && bs.VDegree == 2)
          {
            IfcEdgeLoop l1 = bounds[0].Bound as IfcEdgeLoop;
            IfcEdgeLoop l2 = bounds[1].Bound as IfcEdgeLoop;
            if (l1 != null && l2 != null && l1.EdgeList.Count == 1 && l2.EdgeList.Count == 1)
            {
              IfcEdgeCurve e1 = l1.EdgeList[0].EdgeElement as IfcEdgeCurve;
              IfcEdgeCurve e2 = l2.EdgeList[0].EdgeElement as IfcEdgeCurve;
              if (e1 != null && e2 != null)
              {
                Rhino.Geometry.Circle c1 = e1.Circle(length);
                Rhino.Geometry.Circle c2 = e2.Circle(length);
                if (c1.IsValid && c2.IsValid)
                {
                  ZenviNia.STEP.LIST<ZenviNia.STEP.LIST<IfcCartesianPoint>> pts = bs.ControlPointsList;
                  IfcBSplineCurveWithKnots spine = null;
                  // With exactly three rows no spine is built, so the method returns null;
                  // otherwise the middle point of each row is taken, and any row without three
                  // points clears the list.
                  if (pts.Count != 3)
                  {
                    List<IfcCartesianPoint> cpts = new List<IfcCartesianPoint>();
                    List<double> w  = new List<double>();
                    for (int i = 0; i < pts.Count; i++)
                    {
                      ZenviNia.STEP.LIST<IfcCartesianPoint> ptl = pts[i];
                      if (ptl.Count == 3)
                        cpts.Add(ptl[1]);
                      else
                      {
                        cpts.Clear();
                        break;
                      }
                    }
                    if (cpts.Count > 0)
                    {
                      IfcRationalBSplineSurfaceWithKnots ir = bs as IfcRationalBSplineSurfaceWithKnots;
                      // Only rational surfaces yield a spine, weighted by the middle weight of each row.
                      if (ir != null)
                      {
                        w.AddRange(ir.WeightsData.Select(x => x[1]));
                        spine = new IfcRationalBSplineCurveWithKnots(2, cpts, ir.UMultiplicities, ir.UKnots, IfcKnotType.UNSPECIFIED, w);
                      }
                    }
                  }
                  if(spine != null)
                  {
                    // The spine must be an arc within length.
                    Rhino.Geometry.Arc a = spine.Arc(length);
                    if(a.IsValid)
                    {
                      Rhino.Geometry.Line li1 = Rhino.Geometry.Line.Unset;
                      Rhino.Geometry.Line li2 = Rhino.Geometry.Line.Unset;
                      // li1 is the line where the two circle planes meet, a candidate axis; it is
                      // accepted only if both ends of the line where c1's plane meets the arc
                      // plane lie within length of it.
                      if (Rhino.Geometry.Intersect.Intersection.PlanePlane(c1.Plane, c2.Plane, out li1) && Rhino.Geometry.Intersect.Intersection.PlanePlane(c1.Plane, a.Plane, out li2))
                      {
                        double t = li1.ClosestParameter(li2.From);
                        double tEnd = li1.ClosestParameter(li2.To);
                        Rhino.Geometry.Point3d point = li1.PointAt(t);
                        if (point.DistanceTo(li2.From) < length)
                        {
                          point = li1.PointAt(tEnd);
                          if (point.DistanceTo(li2.To) < length)
                          {
                            // The axis is re-anchored at the projection of c1's centre onto li1
                            // and keeps li1's direction and length.
                            Rhino.Geometry.Point3d ctrFirst = li1.ClosestPoint(c1.Plane.Origin, false);
                            Rhino.Geometry.Vector3d v = li1.To - li1.From;
                            Rhino.Geometry.Vector3d second = c1.Center - ctrFirst;
                            Rhino.Geometry.Vector3d opp = c2.Center - ctrFirst;
                            Rhino.Geometry.Vector3d ctr = a.Center - ctrFirst;
                            li1 = new Rhino.Geometry.Line(ctrFirst, ctrFirst + v);
                            double angOpp = Geometry.BasicOpenNurbs.calcAngleBetweenVectors(v, opp, second);
                            double angCtr = Geometry.BasicOpenNurbs.calcAngleBetweenVectors(v, ctr, second);
                            // When both the second circle's centre and the arc centre give
                            // negative angles against the axis, the axis direction is reversed.
                            if(angOpp < 0 && angCtr < 0)
                              li1 = new Rhino.Geometry.Line(li1.To, li1.From);
                            Rhino.Geometry.Plane p = c1.Plane;
                            // Points one unit behind and in front of c1's plane are compared: with
                            // the arc centre at origin-2N, the point behind is 1 away and the
                            // point in front 3, so the Y axis is negated, which flips the plane's
                            // normal.
                            point = p.Origin - p.Normal;
                            double f = point.DistanceTo(a.Center);
                            point = p.Origin + p.Normal;
                            if(f < point.DistanceTo(a.Center))
                              p = new Rhino.Geometry.Plane(p.Origin, p.XAxis, -p.YAxis);
                            li1.Transform(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, p));

                            // The profile is a circle of c1's radius placed at p, swept around the
                            // axis expressed in p's basis.
                            return new IfcSurfaceOfRevolution(new IfcCircleProfileDef(Database, "", c1.Radius), p, new IfcAxis1Placement(Database, li1.From, li1.To - li1.From, new List<int>()), new List<int>());
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        return null;
      }
      return null;
    }
  }
}
