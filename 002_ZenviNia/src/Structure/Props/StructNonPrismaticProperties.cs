/*
 * Builds the geometry for a member whose cross-section changes from a start section to an end
 * section. It reads the section geometry already held by the two stored properties, shifts every
 * end curve one unit along X, and lofts each start curve to its matching end curve. Lofted sides
 * are capped with planar faces from the section curves, then joined and meshed, and the result
 * replaces the inherited mGeom.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using ZenviNia.Ifc;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace ZenviNia.Structure.Props
{
	public class StructNonPrismaticProperties : StructBaseProperties
	{
		/// <summary>
		/// References to the sections at each end, stored as given rather than copied, so later
		/// changes to either one appear in the next geometry build.
		/// </summary>
		internal StructBaseProperties mStart, mEnd;
		internal StructNonPrismaticProperties(StructBaseProperties start, StructBaseProperties end)
		{
			mStart = start; mEnd = end;
		}

		protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
		{
			Transform xform = Rhino.Geometry.Transform.Translation(new Vector3d(1, 0, 0));
			// Without both sections and their geometry the method returns early and leaves mGeom
			// as it was.
			if (mStart == null || mEnd == null)
				return;
			if (mStart.mGeom == null || mEnd.mGeom == null)
				return;
			Curve outline = mStart.mGeom.GetOuterProfileCurve(IfcCardinalPointReference.MID, false); 
			Curve outline2 = mEnd.mGeom.GetOuterProfileCurve(IfcCardinalPointReference.MID, false);
			// Moving the end profile one unit along X places it apart from the start profile, so
			// the loft between them has unit length.
			outline2.Transform(xform);
			List<Curve> lstOuter = mStart.mGeom.GetSectCurves(IfcCardinalPointReference.MID, true);
			List<Curve> lstOuter2 = mEnd.mGeom.GetSectCurves(IfcCardinalPointReference.MID, true);
			List<Curve> lstInner = mStart.mGeom.GetSectCurves(IfcCardinalPointReference.MID, false);
			List<Curve> lstInner2 = mEnd.mGeom.GetSectCurves(IfcCardinalPointReference.MID, false);
			List<Curve> crvs0 = new List<Rhino.Geometry.Curve>();
			crvs0.Add(outline);
			crvs0.Add(outline2);
			Brep[] b = Brep.CreateFromLoft(crvs0, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);
			Brep solidBrep = null, bottomBrep = null, topBrep = null, wireBrep = null;
			if (b != null)
			{
				// A loft that gives several pieces is joined, and if joining still leaves more
				// than one, the pieces are merged into a single brep.
				if (b.Length == 1)
					solidBrep = b[0];
				else
				{
					b = Brep.JoinBreps(b, tol);
					if (b != null)
						solidBrep = b.Length == 1 ? b[0] : Brep.MergeBreps(b, tol);
				}
			}
			List<Brep> breps = new List<Rhino.Geometry.Brep>(lstOuter.Count);
			List<Brep> breps2 = new List<Rhino.Geometry.Brep>(lstOuter.Count);
			// Curves are paired by index, so the start lists and lstInner2 need at least as many
			// curves as lstOuter2. Each end curve is moved in place here, and the caps built below
			// rely on that shift.
			for (int i = 0; i < lstOuter2.Count; i++)
			{
				lstOuter2[i].Transform(xform);
				lstInner2[i].Transform(xform);
				List<Curve> crvs = new List<Rhino.Geometry.Curve>(2);
				crvs.Add(lstOuter[i]);
				crvs.Add(lstOuter2[i]);
				List<Curve> crvs2 = new List<Rhino.Geometry.Curve>(2);
				crvs2.Add(lstInner[i]);
				crvs2.Add(lstInner2[i]);
				b = Brep.CreateFromLoft(crvs, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);
				if (b != null)
					breps.AddRange(b);
				b = Brep.CreateFromLoft(crvs2, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);
				if (b != null)
					breps2.AddRange(b);
			}
			// The outer sides are capped with planar faces at both ends before being joined into
			// topBrep. The inner curves get the same treatment for wireBrep below.
			b = Brep.CreatePlanarBreps(lstOuter, tol);
			if (b != null)
				breps.AddRange(b);
			b = Brep.CreatePlanarBreps(lstOuter2, tol);
			if (b != null)
				breps.AddRange(b);
			b = Brep.JoinBreps(breps, tol);
			if (b != null)
			{ 
				if (b.Length == 1)
					topBrep = b[0];
				else
					topBrep = Brep.MergeBreps(b, tol); 
			} 
			b = Brep.CreatePlanarBreps(lstInner, tol);
			if (b != null)
				breps2.AddRange(b);
			b = Brep.CreatePlanarBreps(lstInner2, tol);
			if (b != null)
				breps2.AddRange(b);
			b = Brep.JoinBreps(breps2, tol);
			if (b != null)
			{ 
				if (b.Length == 1)
					wireBrep = b[0];
				else
					wireBrep = Brep.MergeBreps(b, tol); 
			}
			crvs0.Clear();
			// Only the first outer curve pair is lofted for bottomBrep, so at least one section
			// curve is needed.
			crvs0.Add(lstOuter[0]);
			crvs0.Add(lstOuter2[0]);
			b = Brep.CreateFromLoft(crvs0, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);
			if (b != null)
			{
				if (b.Length == 1)
					bottomBrep = b[0];
				else
				{
					b = Brep.JoinBreps(b, tol);
					if (b != null)
						bottomBrep = b.Length == 1 ? b[0] : Brep.MergeBreps(b, tol);
				}
			} 
			MeshingParameters mp = MeshingParameters.Minimal;
			// Minimal meshing settings are used, and only the first mesh from each brep is kept. A
			// missing brep gives a null mesh.
			Mesh topMesh = (topBrep == null) ? null : Mesh.CreateFromBrep(topBrep, mp)[0];
			Mesh seaMesh = (bottomBrep == null) ? null : Mesh.CreateFromBrep(bottomBrep, mp)[0];
			Mesh solidMesh = (solidBrep == null) ? null : Mesh.CreateFromBrep(solidBrep, mp)[0];
			Mesh wireMesh = (wireBrep == null) ? null : Mesh.CreateFromBrep(wireBrep, mp)[0];
			mGeom = new GeomXsect(mName, topMesh, seaMesh, wireMesh, solidMesh, topBrep, bottomBrep, wireBrep, solidBrep);
		}
	}
}
