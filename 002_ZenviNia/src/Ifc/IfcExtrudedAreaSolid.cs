/*
 * Represents a profile swept along a direction by a depth, and moves that data to and from STEP
 * text, JSON and XML. It also builds such solids from Rhino curves and Rhino extrusions, and
 * derives the sweep's axis line and bounding boxes. When a direction is assigned through the
 * ExtrudedDirection setter, this solid is added to that direction's Users set, and DisposeWorker
 * later removes it. The builders record the StepId of each entity they create in the caller's
 * integer list. convertExtrusion calls getProfiles first, which returns the profiles in local
 * plane coordinates with the outer boundary first; profile building, the miter handling and
 * clipping rely on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Collections.Concurrent;

using Newtonsoft.Json.Linq ;

using Rhino.Geometry;

using ZenviNia.Geometry;
using ZenviNia.STEP ;

namespace ZenviNia.Ifc
{
	[Serializable]
	public partial class IfcExtrudedAreaSolid : IfcSweptAreaSolid
	{
		private IfcDirection mExtrudedDirection ;
		private double mDepth ;
		/// <summary>
		/// A non-null direction gets this solid added to its Users set. A null value is stored
		/// without any registration.
		/// </summary>
		public IfcDirection ExtrudedDirection { get { return mExtrudedDirection ; } set { mExtrudedDirection = value ; if(mExtrudedDirection != null) mExtrudedDirection.Users.Add(this); } }
		public double Depth { get { return mDepth ; } set { mDepth = value ; } }
		
		internal IfcExtrudedAreaSolid() : base() { }
		/// <summary>
		/// The copy constructor duplicates the direction into the target database through its
		/// factory, so the copy refers to an entity that belongs to db. The depth is copied as a
		/// plain value.
		/// </summary>
		internal IfcExtrudedAreaSolid(DatabaseIfc db, IfcExtrudedAreaSolid s, DuplicateOptions op) : base(db, s, op) { ExtrudedDirection = db.Factory.Duplicate(s.ExtrudedDirection,op) as IfcDirection ; mDepth = s.mDepth ; }
        /// <summary>
        /// With no direction given, the factory's Z axis is assigned through the setter, so it is
        /// registered like any other direction.
        /// </summary>
        public IfcExtrudedAreaSolid(IfcProfileDef prof, double depth) : base(prof) { ExtrudedDirection = Database.Factory.ZAxis ; mDepth = depth ; }
		public IfcExtrudedAreaSolid(IfcProfileDef prof, IfcDirection dir, double depth) : base(prof) { mExtrudedDirection = dir ; mDepth = depth ; }
		public IfcExtrudedAreaSolid(IfcProfileDef prof, IfcAxis2Placement3D position, double depth) : base(prof, position) { ExtrudedDirection = Database.Factory.ZAxis ; mDepth = depth ; }
		/// <summary>
		/// A null dir leaves the direction unset. getRelativeVector then falls back to a plain Z
		/// vector of length Depth.
		/// </summary>
		public IfcExtrudedAreaSolid(IfcProfileDef prof, IfcAxis2Placement3D position, IfcDirection dir, double depth) : base(prof, position) { if(dir != null) mExtrudedDirection = dir ; mDepth = depth ; }

        /// <summary>
        /// The direction is replaced only when the JSON holds an object under that key, so a
        /// missing entry keeps whatever was set before. The depth is always read.
        /// </summary>
        internal override void parseJObject(JObject obj)	{
			base.parseJObject(obj) ;
			JObject jobj = obj[nameof(ExtrudedDirection)] as JObject ;
			if(jobj != null)
				ExtrudedDirection = Database.ParseJsonObject<IfcDirection>(jobj) ;
			mDepth = extractDouble(obj[nameof(Depth)]) ;
		}
		/// <summary>
		/// The direction is serialized with this solid passed as its host, after the base class has
		/// written the shared swept-area fields.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)	{
			base.setJSON(obj, host, options) ;
			obj[nameof(ExtrudedDirection)] = ExtrudedDirection.getJson(this, options) ;
            obj[nameof(Depth)] = mDepth ;
		}
        /// <summary>
        /// Direction then depth, the same order parse reads them.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mExtrudedDirection.StepId.ToString() + ","+formatLength(mDepth) ; }

        /// <summary>
        /// The base fields are consumed first so that pos sits on the direction link. The link is
        /// resolved through dictEntities, so the referenced id must already be a key there. The
        /// cast gives null when that entity is not a direction.
        /// </summary>
        internal override void parse(string str, ref int pos, ReleaseVersion release, int ind, ConcurrentDictionary<int, BaseClassIfc> dictEntities)  {
			base.parse(str, ref pos, release, ind, dictEntities) ;
			ExtrudedDirection = dictEntities[ParserSTEP.StripLink(str, ref pos, ind)] as IfcDirection ;
			mDepth = ParserSTEP.StripDouble(str, ref pos, ind) ;
        }
        /// <summary>
        /// Child elements are matched by name without regard to case. A lowercase depth attribute,
        /// when present, is applied after the children and so takes precedence over a Depth child
        /// element.
        /// </summary>
        internal override void ParseXml(XmlElement elem)		{
			base.ParseXml(elem) ; 
			foreach(XmlNode node in elem.ChildNodes)
			{
				string name = node.Name ;
				if(string.Compare(name, nameof(ExtrudedDirection), true) == 0)
					ExtrudedDirection = Database.ParseXml<IfcDirection>(node as XmlElement) ;
				else if(string.Compare(name, nameof(Depth), true) == 0)
					mDepth = Double.Parse(node.InnerText) ;
			}
			if(elem.HasAttribute(nameof(Depth).ToLower()))	mDepth = Double.Parse(elem.Attributes[nameof(Depth).ToLower()].Value) ;
		}	
		/// <summary>
		/// The direction is written as a nested element and the depth as a lowercase attribute,
		/// which is the form ParseXml reads back.
		/// </summary>
		internal override void SetXML( XmlElement elem, BaseClassIfc host, Dictionary<string,XmlElement> dictExisting)	
		{ 
			base.SetXML(elem, host, dictExisting) ; 
			elem.AppendChild(ExtrudedDirection.GetXML(elem.OwnerDocument,nameof(ExtrudedDirection), this, dictExisting)) ;
			elem.SetAttribute(nameof(Depth).ToLower(),mDepth.ToString()); 
		}	

		/// <summary>
		/// The cheap checks run first: the type and then the depth, compared against the database
		/// tolerance. After that the direction is compared using tol, and only then does the base
		/// class compare the profile and placement.
		/// </summary>
		internal override bool isDuplicate(BaseClassIfc a, double tol)
		{
			IfcExtrudedAreaSolid other = a as IfcExtrudedAreaSolid ;
			if(other == null || Math.Abs(mDepth-other.mDepth) > Database.Tolerance )
				return false ;
			if(!(ExtrudedDirection.isDuplicate(other.ExtrudedDirection,tol)))
				return false ;
			return base.isDuplicate(a, tol) ;
		}
		/// <summary>
		/// Only a plain extruded solid passes through. The tapered subtype, or any other item,
		/// gives null, so a caller can tell when no straight extrusion is available.
		/// </summary>
		internal static IfcExtrudedAreaSolid convert(IfcRepresentationItem s, double tol)
		{
			IfcExtrudedAreaSolid sol = s as IfcExtrudedAreaSolid ;
            if (sol == null || s is IfcExtrudedAreaSolidTapered)
                return null;
            if (tol > 0)
                sol.ExtrudedDirection.Vector3d.IsParallelTo(Vector3d.ZAxis, tol);
            return sol ;
		}

        /// <summary>
        /// The new StepId is recorded in added, when that list is given, before the Z axis
        /// direction is assigned.
        /// </summary>
        internal IfcExtrudedAreaSolid(IfcProfileDef prof, IfcAxis2Placement3D position, double depth, List<int> added) : base(prof, position)
        {
            if(added != null)
				added.Add(StepId) ;
            ExtrudedDirection = Database.Factory.ZAxis;
            mDepth = depth;
        }

		/// <summary>
		/// This solid is always removed from the direction's Users set. The direction itself is
		/// disposed only when children is true, so a direction shared with other users survives a
		/// shallow dispose.
		/// </summary>
		protected override bool  DisposeWorker(bool children)
		{
			if( ExtrudedDirection != null )
			{
				ExtrudedDirection.Users.Remove(this) ;
				if(children)
					ExtrudedDirection.Dispose(true) ;
			}
			return base.DisposeWorker(children) ;
		}

        /// <summary>
        /// After rounding, the snapping tolerance for the placement axes shrinks as the depth
        /// grows, so longer solids get their directions snapped more tightly. For example, digits 3
        /// and depth 2 give t = 0.0001 / 2 = 0.00005.
        /// </summary>
        public override void roundDimensions(int digits)
        {
            base.roundDimensions(digits);
            mDepth = Math.Round(mDepth, digits);
            IfcAxis2Placement3D ax = Position;
            if (ax != null)
            {
                double t = Math.Pow(10, -(digits + 1)) / mDepth;
				IfcDirection di = ax.RefDirection ;
                if(di != null)
					di.snapToTolerance(t) ;
                di = ax.Axis; 
                if (di != null)
                    di.snapToTolerance(t);
			}
        }
		/// <summary>
		/// Reports the direction's StepId when one is set; otherwise the base class decides.
		/// </summary>
		internal override int GetCoreStepId()
		{ IfcDirection s = ExtrudedDirection ; if(s != null) return s.StepId ; return base.GetCoreStepId() ; }
		/// <summary>
		/// Builds a world Z direction in the profile's database, registers its id in ints, and
		/// chains to the plane-based constructor below.
		/// </summary>
		internal IfcExtrudedAreaSolid(IfcProfileDef prf, Plane pln, double bottom, List<int> ints) : this(prf,pln,IfcDirection.FromVector(prf.Database, Vector3d.ZAxis ,ints),bottom,ints) {}
		internal IfcExtrudedAreaSolid(IfcProfileDef prf, Plane pln, IfcDirection dir, double bottom, List<int> ints) : base(prf,pln,ints)
		{mExtrudedDirection=dir; mDepth=bottom;}	

		/// <summary>
		/// Centres the solid on the curve's plane. The copied curve is moved back by half the
		/// length along the unit plane normal, then extruded by the full length. For example, c =
		/// 10 shifts the curve by -5 and extrudes it 10, so the solid spans -5 to +5 about the
		/// original plane. Returns null when the curve is not planar.
		/// </summary>
		internal static IfcExtrudedAreaSolid extrudeCentered(DatabaseIfc a, Rhino.Geometry.Curve b, double c, List<int> d, double e)
		{
			Rhino.Geometry.Plane g = CurvePolylineTools.CurvePlane(b,e) ;
			if(g.IsValid)
			{
				Rhino.Geometry.Curve f = b.DuplicateCurve() ;
				Rhino.Geometry.Vector3d h = g.ZAxis ;
				h.Unitize() ;
				f.Translate(-h * c/2d) ;
				return extrudeCurve(a, f, h * c, "", d, e) ;
			}
			else
				valleBex.printMessage("Cannot create135 solid profile def from non planar input!") ;
			return null ;
		
		}
		/// <summary>
		/// Returns null when the curve is open and cannot be closed within e. It also returns null
		/// when no plane can be found for it and it is not a closed three-point polyline (four
		/// vertices with a repeated start).
		/// </summary>
		internal static IfcExtrudedAreaSolid extrudeCurve(DatabaseIfc a, Rhino.Geometry.Curve b, Rhino.Geometry.Vector3d c, string d, List<int> ints,  double e)
		{
			Rhino.Geometry.Curve  f = b.DuplicateCurve() ;
			if(!f.IsClosed)
			{
				if(!f.IsClosable(e))
					return null ;
				else
					f.MakeClosed(e) ;
			}

			Rhino.Geometry.Plane g = CurvePolylineTools.CurvePlane(f,e) ;
			if(!g.IsValid)
			{
				Rhino.Geometry.Polyline pl = new Rhino.Geometry.Polyline(); 
				if(f.TryGetPolyline(out pl))
				{
					if(pl.Count == 4)
						g = new Rhino.Geometry.Plane(pl[0], pl[1], pl[2]) ;
					else return null ;
				}
				else return null ;
			}
			// The plane is flipped by negating its Y axis, which reverses its normal, so that the
			// normal points to the same side as the extrusion vector.
			if(BasicOpenNurbs.calcAngleBetweenVectors(g.ZAxis, c) > Math.PI/2)
				g = new Rhino.Geometry.Plane(g.Origin, g.XAxis, -g.YAxis) ;
			Rhino.Geometry.Polyline polyline = new Rhino.Geometry.Polyline() ;
			IfcProfileDef prof = null ;
			IfcAxis2Placement3D position = null ;
			// A closed polyline with five vertices has four distinct corners. The code tests
			// whether they form a rectangle, so it can emit a rectangle profile instead of a
			// general outline.
			if(f.TryGetPolyline(out polyline) && polyline.Count == 5)
			{
				Rhino.Geometry.Point3d p0 = polyline[0], p1 = polyline[1], p2 = polyline[2], p3 = polyline[3] ;
				// The plane sits at the centroid of the four corners, with axes taken from the two
				// edges that leave p0. A rectangle's profile is centred on its own origin, so the
				// centroid is used as the placement.
				Rhino.Geometry.Point3d cen = new Rhino.Geometry.Point3d((p0.X + p1.X + p2.X + p3.X)/ 4, (p0.Y + p1.Y + p2.Y + p3.Y)/ 4, (p0.Z + p1.Z + p2.Z + p3.Z)/ 4 ) ;
				Rhino.Geometry.Plane p = new Rhino.Geometry.Plane(cen, p1-p0, p3-p0) ;
				if(BasicOpenNurbs.calcAngleBetweenVectors(p.ZAxis, c) > Math.PI/2)
					g = new Rhino.Geometry.Plane(p.Origin, p.XAxis, -p.YAxis) ;
				else
					g = p ;
				// The fourth corner must lie within e of the plane spanned by the other three;
				// otherwise the outline is not planar enough to count as a rectangle.
				Rhino.Geometry.Point3d p4 = g.ClosestPoint(p2) ;
				if(p4.DistanceTo(p2) < e)
				{
					Rhino.Geometry.Transform t = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, g) ;
					p0.Transform(t) ;
					p1.Transform(t) ;
					p2.Transform(t) ;
					p3.Transform(t) ;
					// In local coordinates each edge must run along a local axis. For a 4 by 2
					// rectangle starting at local (-2,-1), the points are p1 = (2,-1), p2 = (2,1)
					// and p3 = (-2,1). All four equalities hold, giving side lengths 4 and 2.
					if(Math.Abs(p0.X - p3.X) < e && Math.Abs(p0.Y - p1.Y) < e 
						&& Math.Abs(p1.X - p2.X) < e && Math.Abs(p2.Y- p3.Y) < e)
					{
						prof = new IfcRectangleProfileDef(a, d, Math.Abs(p3.Y-p0.Y), Math.Abs(p1.X-p0.X), ints) ;
						position = new IfcAxis2Placement3D(a, g, ints) ;
					}
				}
			}
			Rhino.Geometry.Vector3d vec = c;
			if(prof == null)
			{
				// IsParallelTo returns 1 for parallel, -1 for opposite and 0 otherwise. That
				// result selects how the curve is brought into the XY plane.
				int inst = g.ZAxis.IsParallelTo(Rhino.Geometry.Vector3d.ZAxis) ;
                // The plane lies at zero height with a vertical normal, so the curve's world
                // coordinates are already profile coordinates and world XY is used as the plane.
                if (Math.Abs(g.Origin.Z) < e && inst != 0)
					g = Rhino.Geometry.Plane.WorldXY ;
				else if(Math.Abs(g.Origin.Z) > e && inst == -1)
				{
					inst = 1 ;
					g = new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(0d, 0, g.Origin.Z), Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis) ;
					Rhino.Geometry.Transform trans = Rhino.Geometry.Transform.Translation(new Rhino.Geometry.Vector3d(0d, 0, -g.Origin.Z)) ;
					f.Transform(trans) ;
					position = new IfcAxis2Placement3D(a, g, ints) ;	
				}
                else if (Math.Abs(g.Origin.Z) > e || inst != 1)
                {
                    Rhino.Geometry.Transform t = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, g);
                    f.Transform(t);
					Rhino.Geometry.Point3d p = g.Origin + vec ;
					p.Transform(t) ;
					vec = new Rhino.Geometry.Vector3d(p.X, p.Y, p.Z) ;
					position = new IfcAxis2Placement3D(a, g, ints) ;	
                }
                Rhino.Geometry.Circle circ = Rhino.Geometry.Circle.Unset;
                // A curve that is circular within e becomes a circle profile. Its 2D placement is
                // left null when the centre is within the database tolerance of the origin.
                if(f.TryGetCircle(out circ,e))
				{
					IfcCircleProfileDef cp = new IfcCircleProfileDef(a, "", circ.Radius, ints) ;
					cp.Position = circ.Center.DistanceTo(Rhino.Geometry.Point3d.Origin) < a.Tolerance ? null : new IfcAxis2Placement2D(a, new Rhino.Geometry.Point2d(circ.Center.X, circ.Center.Y),ints) ;
					prof = cp ;
				}
                else
				{
					// The general outline is converted with e for both tolerances, a one-degree
					// angle tolerance and snapping to X and Y. A failed conversion aborts the
					// whole extrusion.
					IfcBoundedCurve bc = IfcBoundedCurve.fromCurve(a, f, new IfcRepresentationItem.ConvertCurveOptions(e, e, Math.PI/ 180) { SnapX = true, SnapY = true}, ints) ;
					if(bc == null)
						return null ;
					prof = new IfcArbitraryClosedProfileDef(d, bc ) ;
					ints.Add(prof.StepId) ;
				}
            }
            else
            {
				// For a rectangle profile the extrusion vector is expressed in the rectangle
				// plane's coordinates, measured from the plane origin.
				Rhino.Geometry.Point3d pt = g.Origin + c ;
				pt.Transform(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, g));
				vec = new Rhino.Geometry.Vector3d(pt.X, pt.Y, pt.Z) ;
            }
            if (prof == null)
                return null;
            ints.Add(prof.StepId);
            // The direction is stored as a unit vector and the length of c becomes the depth. For
            // example, c = (0,0,3) gives direction (0,0,1) and depth 3.
            vec.Unitize() ;
            IfcDirection dir = IfcDirection.FromVector(a, vec, ints) ;
            // Without an explicit placement, the plane-based constructor builds the placement from
            // g.
            if (position == null)
                return new IfcExtrudedAreaSolid(prof, g, dir, c.Length, ints);
            IfcExtrudedAreaSolid extrud = new IfcExtrudedAreaSolid(prof, position, dir, c.Length) ;
            ints.Add(extrud.StepId) ;
            return extrud ;
		}


		/// <summary>
		/// One curve is extruded along the plane normal scaled by depth, and no curves give null.
		/// With several curves, the one with the largest bounding-box diagonal becomes the outer
		/// boundary and the others become voids. A tie keeps the earlier curve because the
		/// comparison is strict.
		/// </summary>
		internal static IfcExtrudedAreaSolid extrudeCurves(DatabaseIfc a, Rhino.Geometry.Plane plane, Rhino.Geometry.Curve[] curves, double depth, string name, List<int> ints,  double e)
		{
			switch(curves.Length)
			{
				case 1:
					Rhino.Geometry.Vector3d vec = plane.ZAxis ;
					vec.Unitize() ;
					return extrudeCurve(a, curves[0], depth * vec, name, ints, e) ;
				case 0:
					return null ;
			}
			int ind = 0 ;
			double max = curves[0].GetBoundingBox(true).Diagonal.Length ;
			for(int i=1; i<curves.Length; i++)
			{
				double d = curves[i].GetBoundingBox(true).Diagonal.Length ;
				if(d > max)
				{
					ind = i ;
					max = d ;
				}
			}
			// Each curve is copied and changed into the plane's basis, so the profile and its
			// voids are expressed in the plane's coordinates while the input curves stay
			// untouched.
			Rhino.Geometry.Transform tr = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, plane) ;
			Rhino.Geometry.Curve crv = curves[ind].DuplicateCurve() ;
			crv.Transform(tr);
			IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(e, e, Math.PI / 180) { SnapX = true, SnapY = true };
			IfcBoundedCurve bc = IfcBoundedCurve.fromCurve(a, crv, cco, ints) ;
			List<IfcCurve> voids = new List<IfcCurve>(curves.Length-1) ;
			for(int i=0; i<curves.Length; ++i)
			{
				if(i != ind)
				{
					crv = curves[i].DuplicateCurve();
					crv.Transform(tr);
					voids.Add(IfcBoundedCurve.fromCurve(a, crv, cco, ints)) ;
				}
			}
			IfcArbitraryProfileDefWithVoids voided = new IfcArbitraryProfileDefWithVoids(string.IsNullOrEmpty(name) ? "" : name, bc, voids) ;
			ints.Add(voided.StepId) ;
			return new IfcExtrudedAreaSolid(voided, plane, depth,ints) ;
		}
        /// <summary>
        /// Gives the sweep axis in placed coordinates: from the local origin to the depth-scaled
        /// direction, with both ends taken through the object location.
        /// </summary>
        internal Rhino.Geometry.Line getLine()
        {
            Rhino.Geometry.Point3d from = Rhino.Geometry.Point3d.Origin ;
            Rhino.Geometry.Vector3d v = getRelativeVector() ;
            Rhino.Geometry.Transform location = getObjectLocation();
			from.Transform(location) ;
			Rhino.Geometry.Point3d to = new Rhino.Geometry.Point3d(v.X, v.Y, v.Z) ;
			to.Transform(location);
			return new Rhino.Geometry.Line(from, to); 	
        }
        internal Rhino.Geometry.Vector3d getRelativeVector()
        {
            if (ExtrudedDirection == null) return new Rhino.Geometry.Vector3d(0, 0, mDepth);
            return mDepth * ExtrudedDirection.Vector3d;
        }
		/// <summary>
		/// World XY is moved first by this solid's own placement and then by loc, so the plane
		/// reports the placement as seen through the outer transform.
		/// </summary>
		internal override Rhino.Geometry.Plane getObjectPosition(Rhino.Geometry.Transform loc, IfcRepresentationItem.GeometryGenerateOptions go, IfcProduct.GeometryCache cache)	{
			Rhino.Geometry.Plane pln = Rhino.Geometry.Plane.WorldXY ;
            pln.Transform(getObjectLocation());
            pln.Transform(loc);
            return pln;
		}
		
        /// <summary>
        /// The profile box is taken in placed coordinates, and each of its corners is then shifted
        /// by the world extrusion vector. The union covers both end faces, because shifting the box
        /// equals the box of the shifted profile. An invalid profile box gives an empty result.
        /// </summary>
        public override Rhino.Geometry.BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            IfcRepresentationItem.GeometryGenerateOptions go = new IfcRepresentationItem.GeometryGenerateOptions(Database);
			go.Precise = accurate ;
            Rhino.Geometry.Transform t = getObjectLocation();
			Rhino.Geometry.BoundingBox b = SweptArea.GetBoundingBox(t,go, null) ;
			if(!b.IsValid)
				return Rhino.Geometry.BoundingBox.Empty ;
			Rhino.Geometry.Line l = new Rhino.Geometry.Line(Rhino.Geometry.Point3d.Origin, Rhino.Geometry.Point3d.Origin + ExtrudedDirection.Vector3d * mDepth) ;
			l.Transform(t) ;
			Rhino.Geometry.Vector3d diff = l.To-l.From ;
			Rhino.Geometry.Point3d[] corners = b.GetCorners() ;
			for(int i=0; i<corners.Length; ++i)
			{
				Rhino.Geometry.Point3d p = corners[i] ;
				b.Union(p + diff) ;
			}
			return b ;
        }
		/// <summary>
		/// The profile box is measured in the given plane. Only the extrusion tip from the local
		/// origin is added, and only when it can be remapped into plane space.
		/// </summary>
		public override Rhino.Geometry.BoundingBox GetBoundingBox(Rhino.Geometry.Plane plane, bool accurate, double tol)
        {
            Rhino.Geometry.Transform t = getObjectLocation();
            Rhino.Geometry.BoundingBox b = SweptArea.GetBoundingBox(plane, t,tol) ;
            Rhino.Geometry.Point3d p = Rhino.Geometry.Point3d.Origin + ExtrudedDirection.Vector3d * mDepth; 
            p.Transform(t);
            Rhino.Geometry.Point3d to = Rhino.Geometry.Point3d.Unset;
            if(plane.RemapToPlaneSpace(p, out to))
                b.Union(to);
			return b ;	
        }
		
        /// <summary>
        /// A depth above a already settles the answer as false; otherwise the base class decides.
        /// </summary>
        internal override bool bigger(double a)
        {
            if (mDepth > a) return false;
            return base.bigger(a);
        }
        /// <summary>
        /// The profile box and the extrusion tip are combined in placement coordinates before t is
        /// applied to the whole box.
        /// </summary>
        internal override Rhino.Geometry.BoundingBox getBoundingBox(Rhino.Geometry.Transform t, double tol)
		{
			Rhino.Geometry.Transform tLocal = getObjectLocation() ;
			Rhino.Geometry.BoundingBox b = SweptArea.GetBoundingBox(tLocal, new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, Math.PI / 180), null);
			Rhino.Geometry.Point3d p = Rhino.Geometry.Point3d.Origin + mDepth * ExtrudedDirection.Vector3d;
            p.Transform(tLocal);
			b.Union(p);
			b.Transform(t);
			return b ;
		}
		internal override Rhino.Geometry.Curve getCurve(Rhino.Geometry.Transform lcs, IfcRepresentationItem.GeometryGenerateOptions go, IfcProduct.GeometryCache cache)
		{
			Rhino.Geometry.Line line = getLine() ;
			line.Transform(lcs) ;	
			return new Rhino.Geometry.LineCurve(line.From, line.To) ;
		}

		/// <summary>
		/// rt is one hundredth of a degree in radians and serves as the angle tolerance for the
		/// parallel tests. An extrusion whose world bounding box is thinner than tol along any axis
		/// is skipped with a message.
		/// </summary>
		internal static IfcGeometricRepresentationItem convertExtrusion(DatabaseIfc a, Rhino.Geometry.Extrusion extr, IfcRepresentationItem.GeometryOptions go, Guid guid, List<int> ints, List<BaseClassIfc> entities)	{	//already validated
			double tol = go.Tolerance;
			double rt = Math.PI/ 180 /100;
			IfcProfileDef nominated = null ;
            BoundingBox bx = extr.GetBoundingBox(true);
            Vector3d diag = bx.Diagonal;
            if (Math.Abs(diag.X) < tol || Math.Abs(diag.Y) < tol || Math.Abs(diag.Z) < tol)
            {
                valleBex.printMessage("Cannot convert extrusion with dimension within tolerance: Extrusion skipped due to dimensions. " + (guid == Guid.Empty ? "" : "ID = " + guid.ToString()));
                return null;
            }
			Plane pln = Plane.Unset ;
			Line ln = Line.Unset;
			// getProfiles returns the profiles in the path plane's local coordinates, sorted so
			// the outer boundary comes first, along with the recentred path line and its plane.
			List<Curve> crvs = getProfiles(extr, out ln, out pln, a.Tolerance, rt) ;
			if(crvs == null || crvs.Count == 0)
				return null ;
            bx = crvs.First().GetBoundingBox(true);
            diag = bx.Diagonal;
            if (Math.Abs(diag.X) < tol || Math.Abs(diag.Y) < tol)
            {
                valleBex.printMessage("Cannot convert extrusion with dimension within tolerance: Extrusion skipped due to dimensions. " + (guid == Guid.Empty ? "" : "ID = " + guid.ToString()));
                return null;
            }
            Vector3d vecProf = ln.To - ln.From;
			Transform trans = Transform.ChangeBasis(Plane.WorldXY, pln) ;
			Transform tr2 = Transform.ChangeBasis(pln,Plane.WorldXY) ;

            Curve crvSt = extr.Profile3d(0,0); Curve crvEnd = extr.Profile3d(0,1);
            Plane plSt = Plane.WorldXY, plEnd = Plane.WorldXY;
            // The cap planes come from the first profile at both path ends, and the clipping
            // half-spaces below are built from them, so non-planar caps abort the conversion.
            if (!crvSt.TryGetPlane(out plSt, tol))
            {
                valleBex.printMessage("One of ends of extrusion not planar - not converted. ");
                return null;
            }
			else if (!crvEnd.TryGetPlane(out plEnd, tol))
			{
				valleBex.printMessage("One of ends of extrusion not planar - not converted. ");
                return null;
			}
            
            // The start cap's normal is turned to point along the path and the end cap's normal
            // against it, so each cap faces into the solid.
            if(BasicOpenNurbs.calcAngleBetweenVectors(vecProf, plSt.ZAxis) > Math.PI/2)
                plSt = new Plane(plSt.Origin, plSt.XAxis, -plSt.YAxis) ;
   			if(BasicOpenNurbs.calcAngleBetweenVectors(vecProf, plEnd.ZAxis) < Math.PI/2)
                plEnd = new Plane(plEnd.Origin, plEnd.XAxis, -plEnd.YAxis) ;
			
			// A nominated profile replaces the converted one when its orientation plane is valid.
			// If that plane is offset from the origin or turned off the X axis, the path line is
			// shifted by the negated offset in plane coordinates, and the plane is rebuilt with
			// the nominated X axis mapped into it.
			if(go.NominatedProfile != null)
			{
				Plane f = go.NominatedProfile.orientationPlane(new List<Curve>() { crvs[0] }) ;
				if(f.IsValid)
				{
					nominated = go.NominatedProfile ;
					if(f.Origin.DistanceTo(Point3d.Origin) > tol || f.XAxis.IsParallelTo(Vector3d.XAxis, rt) != 1)
					{
						Vector3d mv = pln.PointAt(-f.Origin.X, -f.Origin.Y) - pln.Origin ;
						ln.Transform(Transform.Translation(mv)) ;
						Vector3d vx = f.XAxis ;
						Vector3d vy = Vector3d.CrossProduct(Vector3d.ZAxis, vx) ;
						Vector3d vev = pln.PointAt(vx.X, vx.Y) - pln.Origin ;		//Vector from plane origin to end of X-Axis (the desired plane X-Axis)
						Vector3d vYev = pln.PointAt(vy.X, vy.Y) - pln.Origin ;
						pln = new Plane(pln.Origin + mv, vev, vYev) ;
					}
				}
			}

			// For mitered ends, the path line is stretched to the extrusion's full extent along
			// the plane normal, so that the half-spaces can cut the miters. The extent is inflated
			// by 1/200 of the path length on each side. For example, a 2000-long path gains 10 at
			// each end, so the straight solid reaches past the cut planes.
			if(extr.IsMiteredAtStart || extr.IsMiteredAtEnd)
			{
				BoundingBox bound = extr.GetBoundingBox(pln);
				bound.Inflate(0, 0, ln.Length/200);
				Point3d pt0 = pln.PointAt(0, 0, bound.Min.Z) ;
				Point3d pt1 = pln.PointAt(0, 0, bound.Max.Z) ;
                if (extr.IsMiteredAtStart)
                {
                    if (extr.IsMiteredAtEnd)
                    {
                        // pt0 is the low end along the plane normal. Whichever path end lies
                        // nearer to it is moved onto pt0, and the other end onto pt1, so the line
                        // keeps its original sense.
                        if (pt0.DistanceTo(ln.From) < pt0.DistanceTo(ln.To))
                            ln = new Line(ln.ClosestPoint(pt0, false), ln.ClosestPoint(pt1, false));
                        else
                            ln = new Line(ln.ClosestPoint(pt1, false), ln.ClosestPoint(pt0, false));
                    }
					else if (pt0.DistanceTo(ln.From) < pt0.DistanceTo(ln.To))
						ln = new Line(ln.ClosestPoint(pt0, false), ln.To);
					else
						ln = new Line(ln.ClosestPoint(pt1, false), ln.To);
                }
				else
				{
					if (pt0.DistanceTo(ln.From) < pt0.DistanceTo(ln.To))
						ln = new Line(ln.From, ln.ClosestPoint(pt1, false));
					else
						ln = new Line(ln.From, ln.ClosestPoint(pt0, false));
				}
				vecProf = ln.To - ln.From;
			}
			if(nominated == null)
			{
				IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(go){SnapX = true, SnapY = true} ;
				if (extr.ProfileCount == 1)
				{
					// An open single profile that is a polyline is closed. The last vertex is
					// dropped and re-added only when it is farther than the deviation tolerance
					// from the start, and then the start is repeated. For example, A,B,C,D with D
					// very close to A becomes A,B,C,A.
					Curve crv0 = crvs[0] ;
					if (crv0.PointAtStart.DistanceTo(crv0.PointAtEnd) > tol)
					{
						Polyline closer = new Polyline() ;
						if(crv0.TryGetPolyline(out closer))
						{
							Polyline cls = new Polyline(closer.Take(closer.Count - 1));
							Point3d ptEnd = closer.Last();
							if (ptEnd.DistanceTo(closer[0]) > go.DeviationTolerance)
								cls.Add(ptEnd);
							cls.Add(cls[0]);

							crv0 = new PolylineCurve(cls);
						}
					}
					nominated = IfcProfileDef.ConvertCurve(a, "", crv0, cco, ints);
				}
				else
				{
					if (crvs.Count == 2)
					{
						Arc a0 = Arc.Unset, a1 = Arc.Unset;
						// Two arcs centred on the origin are treated as a tube. Because profiles
						// come sorted largest first, a0 is the outer radius and the wall thickness
						// a0 - a1 is positive.
						if (alveLor.GeometryExtensions.IsArc(crvs[0], tol, out a0) && alveLor.GeometryExtensions.IsArc(crvs[1], tol, out a1) && a1.Center.DistanceTo(Point3d.Origin) < tol && a0.Center.DistanceTo(Point3d.Origin) < tol )
						{
							// This model view gets two circles as boundary and void; other views
							// get the hollow circle profile.
							if (a.ModelView == ModelView.Ifc4DesignTransfer)
							{
								IfcCircle c0 = new IfcCircle(a, a0.Radius);
								IfcCircle c1 = new IfcCircle(a, a1.Radius);
								nominated = new IfcArbitraryProfileDefWithVoids("", c0, c1);
							}
							else
								nominated = new IfcCircleHollowProfileDef(a, "", a0.Radius, a0.Radius - a1.Radius);
						}
					}
					if (nominated == null)
					{
						// The first curve is the outer boundary. Each remaining profile, up to the
						// extrusion's profile count, is added as a void.
						IfcBoundedCurve bc = IfcBoundedCurve.fromCurve(a, crvs[0], cco, ints);
						if (bc == null)
							return null;
						List<IfcCurve> voids = new List<IfcCurve>();
						for (int i = 1; i < extr.ProfileCount; ++i)
							voids.Add(IfcCurve.fromCurve(a, crvs[i], cco, ints));
						nominated = new IfcArbitraryProfileDefWithVoids("", bc, voids, ints);
					}
				}
			}
			if(nominated == null)
				return null ;
				
			// ints is optional in this method, so every registration is guarded.
			if(ints != null)
				ints.Add(nominated.StepId) ;
			// The straight solid starts at the path start with the plane's axes and spans the path
			// length. It is clipped by the start cap half-space and then, if needed, by the end
			// cap, and the result is wrapped in a CSG solid.
			if(extr.IsMiteredAtStart)
			{
				IfcBooleanClippingResult bcr = new IfcBooleanClippingResult(new IfcExtrudedAreaSolid(nominated, new Plane(ln.From, pln.XAxis, pln.YAxis),ln.Length,ints), new IfcHalfSpaceSolid(a,plSt,true,ints)) ;
				if(ints != null)
					ints.Add(bcr.StepId) ;
				if(extr.IsMiteredAtEnd)
				{
					bcr = new IfcBooleanClippingResult(bcr, new IfcHalfSpaceSolid(a,plEnd,true,ints)) ;
					if(ints != null)
						ints.Add(bcr.StepId) ;
				}
				IfcCsgSolid csgSolid = new IfcCsgSolid(bcr);
				
				if(ints != null)
					ints.Add(csgSolid.StepId) ;
				return csgSolid ;
			}
			else if(extr.IsMiteredAtEnd)
			{
				IfcBooleanClippingResult bcr = new IfcBooleanClippingResult(new IfcExtrudedAreaSolid(nominated, new Plane(ln.From, pln.XAxis, pln.YAxis),ln.Length,ints), new IfcHalfSpaceSolid(a,plEnd,true,ints)) ;
				IfcCsgSolid csgSolid = new IfcCsgSolid(bcr);
				if(ints != null)
				{
					ints.Add(bcr.StepId) ;
					ints.Add(csgSolid.StepId) ;
				}
				return csgSolid ;
			}
			// Without miters, the plain extrusion is returned directly.
			return new IfcExtrudedAreaSolid(nominated, new Plane(ln.From, pln.XAxis, pln.YAxis),ln.Length,ints) ;
		}
  
		/// <summary>
		/// Profiles are sampled at the middle of the path. The path plane supplies the local frame,
		/// and the path line is shifted along with the profile's recentring so the two stay
		/// consistent.
		/// </summary>
		internal static List<Curve> getProfiles(Rhino.Geometry.Extrusion extr, out Line l,out Plane pln, double tol, double rt)
		{
			Vector3d direction = extr.PathEnd - extr.PathStart ;
			l = new Line(extr.PathStart,extr.PathEnd) ;
			pln = Plane.Unset ;
			
			Curve crv = extr.Profile3d(0,0.5) ;
			if(crv == null)
				return null ;
			pln = extr.GetPathPlane(0.5) ;
			Plane plProf = Plane.Unset ;
			crv = crv.DuplicateCurve() ;
			crv.TryGetPlane(out plProf, tol) ;
            
			Polyline polyline = new Polyline() ;
			// For a vertical path whose profile has a segment along world X or Y, the frame is
			// reset to world X and dirZ times world Y. dirZ is 1 or -1, so a downward path gets a
			// plane whose normal also points down.
			int dirZ = direction.IsParallelTo(Vector3d.ZAxis, rt);
			if (dirZ != 0)
			{
				if (crv.TryGetPolyline(out polyline))
				{
					for (int i = 0; i < polyline.SegmentCount; ++i)
					{
						Line seg = polyline.SegmentAt(i);
						Vector3d vSeg = seg.Direction;
						if (vSeg.IsParallelTo(Vector3d.XAxis, rt) != 0 || vSeg.IsParallelTo(Vector3d.YAxis, rt) != 0)
						{
							pln = new Plane(pln.Origin, Vector3d.XAxis, dirZ * Vector3d.YAxis);
							break;
						}
					}
				}
				else if (crv is PolyCurve)
				{
					PolyCurve pcm = crv as PolyCurve;
					for (int i = 0; i < pcm.SegmentCount; ++i)
					{
						Vector3d vSeg = pcm.SegmentCurve(i).TangentAtStart;
						if (vSeg.IsParallelTo(Vector3d.XAxis, rt) != 0 || vSeg.IsParallelTo(Vector3d.YAxis, rt) != 0)
						{
							pln = new Plane(pln.Origin, Vector3d.XAxis, dirZ * Vector3d.YAxis);
							break;
						}
					}
				}
			}
			// When the profile is not perpendicular to the path, the plane is rebuilt with the
			// path as its normal and the curve is projected onto it.
			Vector3d vecP = plProf.ZAxis;
            if (vecP.IsParallelTo(direction,rt) == 0)
			{
				pln = new Plane(pln.Origin, direction);
				crv.Transform(Transform.PlanarProjection(pln));
			}

			// The centre of the profile's bounding box in plane coordinates becomes the new
			// origin. For example, a box from (2,0) to (6,4) moves the origin by (4,2) in plane
			// terms, and the path line moves by the same world vector.
			BoundingBox bx = crv.GetBoundingBox(pln) ;
			Point3d midPoint = bx.Center ;
			Point3d newOrigin = pln.PointAt(midPoint.X, midPoint.Y);
			Vector3d translation = newOrigin - pln.Origin ;

			l.Transform(Transform.Translation(translation)) ;
			pln = new Plane(newOrigin, pln.XAxis, pln.YAxis) ;
			
			crv.Transform(Transform.ChangeBasis(Plane.WorldXY, pln)) ;
			List<Curve> crvs = new List<Curve>() ;
			Transform pj = Transform.PlanarProjection(pln) ;
			Transform tr = Transform.ChangeBasis(Plane.WorldXY, pln) ;
			crvs.Add(crv) ;
			// Later profiles are projected onto the plane before being changed into its basis, so
			// they all share the first profile's coordinates.
			for(int i=1; i<extr.ProfileCount; i++)
			{
				crv = extr.Profile3d(i, 0.5) ;
				crv.Transform(pj);
				crv.Transform(tr) ;
				crvs.Add(crv) ;
			}
			// Sorting by bounding-box diagonal, largest first, puts the outer boundary at index 0
			// for the callers.
			return crvs.OrderByDescending(x => x.GetBoundingBox(true).Diagonal.Length).ToList() ;
		}
		/// <summary>
		/// Works on a copy of the Brep. A null copy or 150 or more faces gives null. Coplanar faces
		/// are merged only when merge is set, and kinked faces are split before the simplified
		/// conversion.
		/// </summary>
		internal static Rhino.Geometry.Extrusion extrusionFromBrep(Rhino.Geometry.Brep brepOrig, double tol, bool merge, double ptDev)
		{
			Rhino.Geometry.Brep brep = brepOrig.DuplicateBrep() ;
			if(brep == null || brep.Faces.Count >= 150)
				return null ;
			if (merge)
				brep.MergeCoplanarFaces(tol);
			brep.Faces.SplitKinkyFaces();
			return BrepExtrusion.Convert(brep, new BrepExtrusion.Settings(tol) { Simplify = true }, ptDev) ;
		}

		internal Rhino.Geometry.Extrusion getExtrusion(IfcExtrudedAreaSolid ax, IfcRepresentationItem.GeometryGenerateOptions go, IfcProduct.GeometryCache cache)
		{
			return null ;
		}

		internal static IfcExtrudedAreaSolid fromMesh(DatabaseIfc a, Rhino.Geometry.Mesh m, double ang, double ptDev)
		{
			Rhino.Geometry.BoundingBox bx = m.GetBoundingBox(true) ;
			return null ;
		}


	}
}
