/*
 * Models an IFC trimmed curve: a basis curve cut between two trim selections, each holding a
 * parameter value, a cartesian point or both, plus a sense flag and a preference for which trim
 * form wins. Constructors build it from existing IFC curves, from three 2D points (circle, or
 * polyline when collinear), from two points (line), or from Rhino arcs, where the circle's x-axis
 * is placed at the start point so the trims become 0 and the arc angle. The STEP, JSON and XML
 * writers and readers use the same five attributes in the same order. For geometry, generateCurve
 * tries a polynomial basis, then TryGetArc, then TryGetEllipseCurve, then point or parameter
 * trimming, and reverses the result when the sense flag is false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using valleBex = ZenviNia.valleBex;
namespace ZenviNia.Ifc
{
	[Serializable]
	public partial class IfcTrimmedCurve : IfcBoundedCurve
	{
		private IfcCurve mBasisCurve = null;
		/// <summary>
		/// Internal rather than private so the copy constructor and isDuplicate can read the trims
		/// of another instance directly.
		/// </summary>
		internal IfcTrimmingSelect mTrim1;
		internal IfcTrimmingSelect mTrim2;
		private bool mSenseAgreement;
		internal IfcTrimmingPreference mMasterRepresentation;


		public IfcCurve BasisCurve { get { return mBasisCurve; } set { mBasisCurve = value; } }
		public IfcTrimmingSelect Trim1 { get { return mTrim1; } set { mTrim1 = value; } }
		public IfcTrimmingSelect Trim2 { get { return mTrim2; } set { mTrim2 = value; } }
		public bool SenseAgreement { get { return mSenseAgreement; } set { mSenseAgreement = value; } }
		public IfcTrimmingPreference MasterRepresentation { get { return mMasterRepresentation; } set { mMasterRepresentation = value; } }
		internal IfcTrimmedCurve() : base() { }
		internal IfcTrimmedCurve(DatabaseIfc m) : base(m) { }
		/// <summary>
		/// Copy constructor for moving the entity into database m: the basis curve and any trim
		/// points go through the factory's Duplicate. The trim selections themselves are rebuilt
		/// from the source parameter values, so source and copy never share an IfcTrimmingSelect
		/// object. Both source trims must be non-null.
		/// </summary>
		internal IfcTrimmedCurve(DatabaseIfc m, IfcTrimmedCurve p, DuplicateOptions options) : base(m, p, options)
		{
			BasisCurve = m.Factory.Duplicate<IfcCurve>(p.BasisCurve, options);

			mTrim1 = new IfcTrimmingSelect(p.mTrim1.ParameterValue);
			mTrim2 = new IfcTrimmingSelect(p.mTrim2.ParameterValue);
			if (p.mTrim1.CartesianPoint != null)
				mTrim1.CartesianPoint = m.Factory.Duplicate<IfcCartesianPoint>(p.mTrim1.CartesianPoint, options);
			if (p.mTrim2.CartesianPoint != null)
				mTrim2.CartesianPoint = m.Factory.Duplicate<IfcCartesianPoint>(p.mTrim2.CartesianPoint, options);

			mSenseAgreement = p.mSenseAgreement;
			mMasterRepresentation = p.mMasterRepresentation;
		}
		/// <summary>
		/// The four public overloads accept only these basis types. Each routes through the private
		/// constructor and assigns BasisCurve afterwards.
		/// </summary>
		public IfcTrimmedCurve(IfcConic basis, IfcTrimmingSelect start, IfcTrimmingSelect end, bool senseAgreement, IfcTrimmingPreference tp) : this(basis.Database, start, end, senseAgreement, tp) { BasisCurve = basis; }
		public IfcTrimmedCurve(IfcLine basis, IfcTrimmingSelect start, IfcTrimmingSelect end, bool senseAgreement, IfcTrimmingPreference tp) : this(basis.Database, start, end, senseAgreement, tp) { BasisCurve = basis; }
		public IfcTrimmedCurve(IfcPolynomialCurve basis, IfcTrimmingSelect start, IfcTrimmingSelect end, bool senseAgreement, IfcTrimmingPreference tp) : this(basis.Database, start, end, senseAgreement, tp) { BasisCurve = basis; }
		public IfcTrimmedCurve(IfcClothoid basis, IfcTrimmingSelect start, IfcTrimmingSelect end, bool senseAgreement, IfcTrimmingPreference tp) : this(basis.Database, start, end, senseAgreement, tp) { BasisCurve = basis; }
		/// <summary>
		/// Stores the trims, sense and preference exactly as given and leaves BasisCurve unset for
		/// the calling overload to assign.
		/// </summary>
		private IfcTrimmedCurve(DatabaseIfc db, IfcTrimmingSelect st, IfcTrimmingSelect end, bool sa, IfcTrimmingPreference mr) : base(db)
		{
			mTrim1 = st; mTrim2 = end; mSenseAgreement = sa; mMasterRepresentation = mr;
		}
		/// <summary>
		/// Three-point arc through sp, middle and ep. Only the X and Y of each point are used,
		/// because middle carries just two values.
		/// </summary>
		internal IfcTrimmedCurve(IfcCartesianPoint sp, Tuple<double, double> middle, IfcCartesianPoint ep) : base(sp.Database) //3 pt arc
		{
			ZenviNia.STEP.LIST<double> sL = sp.Coordinates;
			ZenviNia.STEP.LIST<double> eL = ep.Coordinates;

			DatabaseIfc m = sp.Database;

			//finding the center of the circle which passes through three points
			double o_x1 = middle.Item1 - sL[0], o_y1 = middle.Item2 - sL[1];
			// (o_x1, o_y1) is the chord from start to middle and (o_x2, o_y2) is the chord from
			// middle to end.
			double o_x2 = eL[0] - middle.Item1, o_y2 = eL[1] - middle.Item2;
			double cx = 0, cy = 0;
			double deltaFlat = 0.000000001;
			// Slopes are undefined here: the first chord is vertical and the second horizontal, so
			// the centre is read off the two chord midpoints. For example, (0,0), (0,2), (2,2)
			// gives centre (1,1) and radius √2, which is also the distance to the middle point.
			if (Math.Abs(o_x1) < deltaFlat && Math.Abs(o_y2) < deltaFlat) //case for curve
			{
				cx = (middle.Item1 + eL[0]) / 2;
				cy = (sL[1] + middle.Item2) / 2;
			}
			//default case for curve
			else
			{
				//slope of lines which pass through the first and the second points
				double a = o_y1 / o_x1, b = o_y2 / o_x2;
				// Equal chord slopes mean the three points are collinear. The curve then becomes a
				// polyline from start to end, trimmed by the parameters 0 and 1.
				if (Math.Abs(a - b) < deltaFlat)
				{
					BasisCurve = new IfcPolyline(sp, ep);
					mTrim1 = new IfcTrimmingSelect(0);
					mTrim2 = new IfcTrimmingSelect(1);
					MasterRepresentation = IfcTrimmingPreference.PARAMETER;

					return; //case for line
				}
				// Intersection of the two chords' perpendicular bisectors. For example, (0,0),
				// (1,1), (2,0) gives a = 1 and b = -1, so cx = (0 - 1 - 3) / (2·(-2)) = 1 and cy =
				// -(1 - 0.5)/1 + 0.5 = 0. That is centre (1,0) with radius 1.
				cx = (a * b * (sL[1] - eL[1]) + b * (sL[0] + middle.Item1) - a * (middle.Item1 + eL[0])) / (2 * (b - a));
				cy = -1 * (cx - (sL[0] + middle.Item1) / 2) / a + (sL[1] + middle.Item2) / 2;
			}
			double radius = Math.Sqrt(Math.Pow((sL[0] - cx), 2) + Math.Pow((sL[1] - cy), 2));
			// RefDirection points from the centre to the start point, so the start lies at circle
			// parameter 0 and Trim1 can be 0.
			BasisCurve = new IfcCircle(new IfcAxis2Placement2D(new IfcCartesianPoint(m, cx, cy)) { RefDirection = new IfcDirection(m, sL[0] - cx, sL[1] - cy) }, radius);
			mTrim1 = new IfcTrimmingSelect(0, sp);
			// Sign of the 2D cross product of the two chords: positive means the points turn
			// counterclockwise. In the (0,0), (1,1), (2,0) example the result is 1·(-1) - 1·1 =
			// -2, so the sense is false (clockwise).
			mSenseAgreement = (middle.Item1 - sL[0]) * (eL[1] - middle.Item2) - (middle.Item2 - sL[1]) * (eL[0] - middle.Item1) > 0;

			//calculate the angle of the section
			double endAngle = Math.Atan2(eL[1] - cy, eL[0] - cx);
			double startAngle = Math.Atan2(sL[1] - cy, sL[0] - cx);
			// Moves a negative atan2 result into [0, 2π). The angle difference is then divided by
			// the plane-angle unit scale to convert radians into the model's angle unit.
			endAngle = endAngle < 0 ? (2 * Math.PI + endAngle) : endAngle;
			mTrim2 = new IfcTrimmingSelect((endAngle - startAngle) / m.Context.UnitsInContext.ScaleSI(IfcUnitEnum.PLANEANGLEUNIT), ep);
			MasterRepresentation = IfcTrimmingPreference.PARAMETER;
		}
		internal override void parseJObject(JObject jo)
		{
			base.parseJObject(jo);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["BasisCurve"] = BasisCurve.getJson(this, options);
			obj["Trim1"] = Trim1.getJson(Database);
			obj["Trim2"] = Trim2.getJson(Database);
			obj["SenseAgreement"] = mSenseAgreement;
			obj["MasterRepresentation"] = mMasterRepresentation.ToString();
		}
		/// <summary>
		/// Attribute order is basis reference, Trim1, Trim2, sense, then the preference wrapped in
		/// dots. This string is also the cache key in Duplicate, so changing its format changes
		/// which curves get merged.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return "#" + mBasisCurve.StepId.ToString() + "," + mTrim1.ToString() + "," + mTrim2.ToString() + "," + STEP.ParserSTEP.BoolToString(mSenseAgreement) + ",." + 
				mMasterRepresentation.ToString() + ".";
		}
		/// <summary>
		/// Reads fields in the same order that BuildStringSTEP writes them. The
		/// ConcurrentDictionary indexer throws if the basis id is not yet in d.
		/// </summary>
		internal override void parse(string strLine, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> d)		{
			base.parse(strLine, ref pos, release, len, d);
			mBasisCurve = d[STEP.ParserSTEP.StripLink(strLine, ref pos, len)] as IfcCurve;
			mTrim1 = IfcTrimmingSelect.Parse(d, STEP.ParserSTEP.StripField(strLine, ref pos, len));
			mTrim2 = IfcTrimmingSelect.Parse(d, STEP.ParserSTEP.StripField(strLine, ref pos, len));
			mSenseAgreement = STEP.ParserSTEP.StripBool(strLine, ref pos, len);
			// Dots are stripped and matching ignores case. If parsing fails, TryParse leaves
			// mMasterRepresentation at the enum's default value.
			Enum.TryParse(STEP.ParserSTEP.StripField(strLine, ref pos, len).Replace(".", ""), true, out mMasterRepresentation);
		}
		/// <summary>
		/// Reads the basis and trims from child elements and ignores any other child names. The
		/// sense and preference come from attributes; an absent or unparsable attribute leaves the
		/// field at its previous value or the TryParse default.
		/// </summary>
		internal override void ParseXml(System.Xml.XmlElement x)
		{
			base.ParseXml(x);
			foreach (System.Xml.XmlNode node in x.ChildNodes)
			{
				switch (node.Name)
				{
					case "BasisCurve":
						BasisCurve = Database.ParseXml<IfcCurve>(node as System.Xml.XmlElement);
						break;
					case "Trim1":
						mTrim1 = IfcTrimmingSelect.Parse(node as System.Xml.XmlElement, Database);
						break;
					case "Trim2":
						mTrim2 = IfcTrimmingSelect.Parse(node as System.Xml.XmlElement, Database);
						break;
				}
			}
			if (x.HasAttribute("SenseAgreement"))
				bool.TryParse(x.Attributes["SenseAgreement"].Value, out mSenseAgreement);
			if (x.HasAttribute("MasterRepresentation"))
				Enum.TryParse(x.Attributes["MasterRepresentation"].Value, true, out mMasterRepresentation);
		}
		internal override void SetXML(System.Xml.XmlElement x, BaseClassIfc host, Dictionary<string, System.Xml.XmlElement> map)
		{
			base.SetXML(x, host, map);
			x.AppendChild(BasisCurve.GetXML(x.OwnerDocument, "BasisCurve", this, map));
			x.AppendChild(mTrim1.GetXML(x.OwnerDocument, "Trim1", map, Database));
			x.AppendChild(mTrim2.GetXML(x.OwnerDocument, "Trim2", map, Database));
			// Values are written in lower case. ParseXml reads them back because bool.TryParse
			// ignores case and Enum.TryParse is called with ignoreCase true.
			x.SetAttribute("SenseAgreement", mSenseAgreement.ToString().ToLower());
			x.SetAttribute("MasterRepresentation", mMasterRepresentation.ToString().ToLower());
		}
		/// <summary>
		/// Straight segment: an IfcLine from s along the vector e − s, trimmed only by the two
		/// points, with CARTESIAN as the preference.
		/// </summary>
		public IfcTrimmedCurve(IfcCartesianPoint s, IfcCartesianPoint e) : base(s.Database)
		{
			BasisCurve = new IfcLine(s, new IfcVector(s.Database, e.Location - s.Location));
			mTrim1 = new IfcTrimmingSelect(s);
			mTrim2 = new IfcTrimmingSelect(e);
			mMasterRepresentation = IfcTrimmingPreference.CARTESIAN;
			mSenseAgreement = true;
		}
		/// <summary>
		/// Builds the circle and parameter trims through the constructor below, then attaches trim
		/// points. A given st is reused as the start point. The new end point is returned through
		/// end, so the caller can pass it on as the next segment's start. Planar output keeps only
		/// X and Y.
		/// </summary>
		internal IfcTrimmedCurve(DatabaseIfc m, Rhino.Geometry.Arc arc, bool planar, IfcCartesianPoint st, out IfcCartesianPoint end) : this(m, arc, planar) 
		{
			Rhino.Geometry.Point3d sp = arc.StartPoint;
			Rhino.Geometry.Point3d ep = arc.EndPoint;

			if (st != null)
				mTrim1.CartesianPoint = st;
			else if(planar)
				mTrim1.CartesianPoint = new IfcCartesianPoint(m, new Rhino.Geometry.Point2d(sp.X, sp.Y));
			else
				mTrim1.CartesianPoint = new IfcCartesianPoint(m, sp);
			end = planar ? new IfcCartesianPoint(m, new Rhino.Geometry.Point2d(ep.X, ep.Y)) : new IfcCartesianPoint(m, ep);
			mTrim2.CartesianPoint = end;
		}
		/// <summary>
		/// Places the circle's x-axis through the arc start, so the arc runs from parameter 0 to
		/// arc.Angle, converted into the model's angle unit.
		/// </summary>
		internal IfcTrimmedCurve(DatabaseIfc m, Rhino.Geometry.Arc arc, bool planar) : base(m) 
		{
			Rhino.Geometry.Point3d center = arc.Plane.Origin;
			Rhino.Geometry.Point3d sp = arc.StartPoint;
			Rhino.Geometry.Point3d ep = arc.EndPoint;
			Rhino.Geometry.Vector3d v = sp - center;
			double angleScale = Database.Context.UnitsInContext.ScaleSI(IfcUnitEnum.PLANEANGLEUNIT);
			mSenseAgreement = true;
			if (planar)
			{
				// A downward plane normal means the arc runs clockwise in plan. The x-axis is then
				// put at the end point, the trims become (angle, 0) and the sense false, so the
				// counterclockwise arc from end to start is traced in reverse. A quarter arc in
				// radians gives trims (π/2, 0).
				if (arc.Plane.ZAxis.Z < 0)
				{
					//move starting point to angle zero
					mSenseAgreement = false;
					v = ep - center;
					IfcAxis2Placement2D axis = new IfcAxis2Placement2D(m, new Rhino.Geometry.Point2d(center.X, center.Y), new Rhino.Geometry.Vector2d(v.X, v.Y));
					BasisCurve = new IfcCircle(axis, arc.Radius);
					mTrim1 = new IfcTrimmingSelect(arc.Angle / angleScale);
					mTrim2 = new IfcTrimmingSelect(0);
				}
				else
				{
					IfcAxis2Placement2D axis = new IfcAxis2Placement2D(m, new Rhino.Geometry.Point2d(center.X, center.Y), new Rhino.Geometry.Vector2d(v.X, v.Y));
					BasisCurve = new IfcCircle(axis, arc.Radius);
					mTrim1 = new IfcTrimmingSelect(0);
					mTrim2 = new IfcTrimmingSelect(arc.Angle / angleScale);
				}
			}
			else
			{
				//move starting point to angle zero
				Rhino.Geometry.Vector3d normal = Rhino.Geometry.Vector3d.CrossProduct(arc.Plane.ZAxis, v);
				Rhino.Geometry.Plane plane3d = new Rhino.Geometry.Plane(center, v, normal);
				IfcAxis2Placement3D placement3d = new IfcAxis2Placement3D(m, plane3d);
				BasisCurve = new IfcCircle(placement3d, arc.Radius);
				mTrim1 = new IfcTrimmingSelect(0);
				mTrim2 = new IfcTrimmingSelect(arc.Angle / angleScale);
			}
			mMasterRepresentation = IfcTrimmingPreference.PARAMETER;
		}
		/// <summary>
		/// Curves count as duplicates when the sense matches, each trim parameter matches within a
		/// fixed 1e-6 (so 0.5 and 0.5000005 match), and NaN only matches NaN. Trim points must be
		/// both null, or duplicates within delta. Finally the basis curves and base attributes are
		/// compared.
		/// </summary>
		internal override bool isDuplicate(BaseClassIfc o, double delta)
		{
			IfcTrimmedCurve insertCurve = o as IfcTrimmedCurve;
			if (insertCurve == null) return false;
			if (SenseAgreement != insertCurve.SenseAgreement) return false;
			if (double.IsNaN(mTrim1.ParameterValue))
			{
				if (!double.IsNaN(insertCurve.mTrim1.ParameterValue))
					return false;
			}
			else
			{
				if (double.IsNaN(insertCurve.mTrim1.ParameterValue)) return false;
				if (Math.Abs(mTrim1.ParameterValue - insertCurve.mTrim1.ParameterValue) > (1e-6)) return false;
			}
			if (double.IsNaN(mTrim2.ParameterValue))
			{
				if (!double.IsNaN(insertCurve.mTrim2.ParameterValue)) return false;
			}
			else
			{
				if (double.IsNaN(insertCurve.mTrim2.ParameterValue)) return false;
				if (Math.Abs(mTrim2.ParameterValue - insertCurve.mTrim2.ParameterValue) > (1e-6)) return false;
			}
			IfcCartesianPoint pt1 = mTrim1.CartesianPoint, pt2 = insertCurve.mTrim1.CartesianPoint;
			if (pt1 == null)
			{
				if (pt2 != null) return false;
			}
			else
			{
				if (pt2 == null) return false;
				if (!pt1.isDuplicate(pt2, delta)) return false;
			}
			pt1 = mTrim2.CartesianPoint; pt2 = insertCurve.mTrim2.CartesianPoint;
			if (pt1 == null)
			{
				if (pt2 != null) return false;
			}
			else
			{
				if (pt2 == null) return false;
				if (!pt1.isDuplicate(pt2, delta)) return false;
			}
			if (!BasisCurve.isDuplicate(insertCurve.BasisCurve, delta)) return false;
			return base.isDuplicate(o, delta);
		}
		internal IfcTrimmedCurve(IfcCartesianPoint s, IfcCartesianPoint end, List<int> entities) : base(s.Database)
		{
			// Records this entity's id before the line and its sub-entities add their own ids to
			// the same list.
			entities.Add(StepId);
			BasisCurve = new IfcLine(s, end, entities);
			mTrim1 = new IfcTrimmingSelect(s);
			mTrim2 = new IfcTrimmingSelect(end);
			mMasterRepresentation = IfcTrimmingPreference.CARTESIAN;
			mSenseAgreement = true;
		}
		/// <summary>
		/// Acts only when CommonGeometry is set, and otherwise returns null. The copy's STEP string
		/// is the cache key. On a hit, the new copy's slot in o is cleared and the cached curve is
		/// returned instead. The key embeds the basis step id, so only curves whose basis was
		/// already merged into one entity can match.
		/// </summary>
		internal override BaseClassIfc Duplicate(DatabaseIfc o, DuplicateOptions options)
		{
			if (options.CommonGeometry)
			{
				IfcTrimmedCurve prop = o.Factory.DuplicateWorker(this, options) as IfcTrimmedCurve;
				string str = prop.BuildStringSTEP(o.Release);
				if (options.CommonGeometryCache.TrimmedCurves.TryGetValue(str, out IfcTrimmedCurve existing))
				{
					o[prop.StepId] = null;
					return existing;
				}
				options.CommonGeometryCache.TrimmedCurves[str] = prop;
				return prop;
			}
			else
				return null;
		}

		/// <summary>
		/// Delegates to the basis curve's hash when the basis is a representation item, and
		/// otherwise falls back to this entity's StepId.
		/// </summary>
		internal override int hashGeometry()
		{
			if (BasisCurve is IfcRepresentationItem rep)
				return rep.hashGeometry();
			return StepId;
		}
		protected override bool DisposeWorker(bool children)
		{
			// The basis curve is disposed only when children are requested.
			if (children)
				mBasisCurve.Dispose(children);
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// Each route runs only if the earlier ones produced nothing. TryGetEllipseCurve sets curve
		/// to null before it checks the basis type, and the null checks below rely on that.
		/// </summary>
		internal override Rhino.Geometry.Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache geomCache)
		{
			if (BasisCurve is IfcPolynomialCurve nc)
				return nc.generateTrimmedCurve(mTrim1.ParameterValue, mTrim2.ParameterValue, options, geomCache);
			if (TryGetArc(out Rhino.Geometry.Arc arc, options.DeviationTolerance))
				return new Rhino.Geometry.ArcCurve(arc);
			if (TryGetEllipseCurve(out Rhino.Geometry.Curve curve, options.DeviationTolerance))
				return curve;
			IfcCurve bc = BasisCurve;
			if(mMasterRepresentation == IfcTrimmingPreference.CARTESIAN)
			{
				IfcCartesianPoint pt1 = mTrim1.CartesianPoint, pt2 = mTrim2.CartesianPoint;
				if (pt1 != null && pt2 != null)
				{
					Rhino.Geometry.Point3d sp = pt1.Location, ep = pt2.Location;
					// With a parameter missing, the stored points are projected instead. On a
					// line, ClosestPoint with false projects onto the unbounded line; on any other
					// basis, the full curve is trimmed between the points' closest parameters.
					if (double.IsNaN(mTrim1.ParameterValue) || double.IsNaN(mTrim2.ParameterValue))
					{
						if (bc is IfcLine line)
						{
							Rhino.Geometry.Line rl = line.Line();
							curve = new Rhino.Geometry.LineCurve(rl.ClosestPoint( sp, false), rl.ClosestPoint(ep, false));
						}
						if(curve == null)
						{
							curve = bc.Curve(options, geomCache);
							if (curve.ClosestPoint(sp, out double tstart) && curve.ClosestPoint(ep, out double tEnd))
								curve = curve.Trim(tstart, tEnd);
						}
					}
					else 
					{
						// Both parameters exist: trim by parameter, then snap the ends onto the
						// stored points so the endpoints match them exactly.
						curve = bc.generateTrimmedCurve(mTrim1.ParameterValue, mTrim2.ParameterValue, options, geomCache);
						curve.SetStartPoint(sp);
						curve.SetEndPoint(ep);
					}
				}
			}
			// Reached when the preference is not CARTESIAN, a point is missing, or the steps above
			// produced nothing. A NaN parameter yields the untrimmed basis curve.
			if (curve == null)
			{
				if (double.IsNaN(mTrim1.ParameterValue) || double.IsNaN(mTrim2.ParameterValue))
					curve = bc.Curve(options, geomCache);
				else
					curve = bc.generateTrimmedCurve(mTrim1.ParameterValue, mTrim2.ParameterValue, options, geomCache);
			}
			if(!mSenseAgreement)
				curve.Reverse();
			return curve;
		}
		/// <summary>
		/// Removes whole turns of valleBex.TWOPI once |d| reaches one turn. Because Math.Floor
		/// rounds down, 2.5 turns becomes 0.5 turns, and -1.5 turns also becomes 0.5 turns (floor
		/// gives -2).
		/// </summary>
		private double normaliseAngle(double d)
		{
			double abs = Math.Abs(d);
			if(abs >= valleBex.TWOPI)
				d -= (int)Math.Floor(d / valleBex.TWOPI) * valleBex.TWOPI;
			return d;
		}
		/// <summary>
		/// If the requested range equals this curve's own trims within tolerance, the full trimmed
		/// curve from Curve is returned. Otherwise the basis is trimmed directly with low and high,
		/// and this curve's own trims are ignored.
		/// </summary>
		internal override Rhino.Geometry.Curve generateTrimmedCurve(double low, double high, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache geomCache)
		{
			if (Math.Abs(low - mTrim1.ParameterValue) < options.Tolerance && Math.Abs(high - mTrim2.ParameterValue) < options.Tolerance)
				return Curve(options, geomCache);
			if(BasisCurve is IfcCurve bc)
				return bc.generateTrimmedCurve(low, high, options, geomCache);
			return null;
		}
		/// <summary>
		/// Applies only to circular bases. Every result is an arc: either a full circle or an arc
		/// through start, mid and end points, with the mid point on the side that the sense flag
		/// selects.
		/// </summary>
		internal bool TryGetArc(out Rhino.Geometry.Arc arc, double t)
		{
			double angleScale = Database.ScaleAngle();
			if (BasisCurve is IfcCircle circle)
			{
				// Converts the length tolerance into an angle, since arc length is radius times
				// angle. For example, t = 0.001 and radius 2 give 0.0005 radians.
				double angleTol = t / circle.Radius;
				double p1 = mTrim1.ParameterValue, p2 = mTrim2.ParameterValue;
				IfcCartesianPoint cpTrim1 = mTrim1.CartesianPoint, cpTrim2 = mTrim2.CartesianPoint;
				Rhino.Geometry.Point3d spt = cpTrim1 == null ? Rhino.Geometry.Point3d.Unset : cpTrim1.Location, ept = cpTrim2 == null ? Rhino.Geometry.Point3d.Unset : cpTrim2.Location;
				Rhino.Geometry.Point3d xpt = circle.pointAt(0);
				// The parameter route is used when either point is missing or the preference is
				// PARAMETER. Angles are converted to radians and wrapped into one turn.
				if (spt.IsValid == false || ept.IsValid == false || mMasterRepresentation == IfcTrimmingPreference.PARAMETER)
				{
					p1 = normaliseAngle(p1 * angleScale);
					p2 = normaliseAngle(p2 * angleScale);
					// The three checks for the endpoints (2π, 0), (0, 2π) and (0, 0) all give a
					// full circle.
					if (Math.Abs(p1 - Math.PI * 2) < angleTol && Math.Abs(p2) < angleTol)
					{
						arc = new Rhino.Geometry.Arc(circle.Circle, Math.PI * 2);
						return true;
					}
					if (Math.Abs(p2 - Math.PI * 2) < angleTol && Math.Abs(p1) < angleTol)
					{
						arc = new Rhino.Geometry.Arc(circle.Circle, Math.PI * 2);
						return true;
					}
					if (Math.Abs(p1) < angleTol && Math.Abs(p2) < angleTol)
					{
						arc = new Rhino.Geometry.Arc(circle.Circle, Math.PI * 2);
						return true;
					}
					// A start at zero gives either the forward arc [0, p2], or the circle reversed
					// and run for 2π − p2, which is the same span traced the other way.
					if (Math.Abs(p1) < angleTol && p2 > angleTol)
					{
						if (mSenseAgreement)
							arc = new Rhino.Geometry.Arc(circle.Circle, new Rhino.Geometry.Interval(0, p2));
						else
						{
							Rhino.Geometry.Circle c = circle.Circle;
							c.Reverse();
							arc = new Rhino.Geometry.Arc(c, new Rhino.Geometry.Interval(0, Math.PI * 2 - p2));
						}
						return true;
					}
					Rhino.Geometry.Point3d mid = Rhino.Geometry.Point3d.Unset;
					// The mid point fixes which way the arc goes round. For example, p1 = π/2, p2
					// = π with the sense true gives mid at 3π/4. If the sense is false, the arc
					// passes through the x-axis point xpt instead, the long way round.
					if (Math.Abs(p2) < angleTol && p1 > angleTol)
						mid = circle.pointAt(mSenseAgreement ? (Math.PI * 2 + p1) / 2 : p1 / 2);
					else if (p1 < p2)
						mid = mSenseAgreement ? circle.pointAt((p1 + p2) / 2) : xpt;
					else
						mid = mSenseAgreement ? xpt : circle.pointAt((p1 + p2) / 2);
					arc = new Rhino.Geometry.Arc(circle.pointAt(p1), mid, circle.pointAt(p2));
					return (true);
				}
				// Both points on the circle's x-axis point give a full circle, with the radius
				// measured from the plane origin to the start point.
				if (spt.DistanceTo(xpt) < t && ept.DistanceTo(xpt) < t)
				{
					//full circle
					Rhino.Geometry.Plane pln = circle.Plane();
					arc = new Rhino.Geometry.Arc(pln, pln.Origin.DistanceTo(spt), 2 * Math.PI); return (true);
				}
				Rhino.Geometry.Circle rescircle = circle.Circle;
				// When one parameter is zero, only the other one is recomputed from its point, and
				// the mid point is chosen relative to the seam at angle zero.
				if (!double.IsNaN(p1) && !double.IsNaN(p2))
				{
					if (Math.Abs(p1) < angleTol && p2 > angleTol)
					{
						rescircle.ClosestParameter(ept, out p2);
						arc = new Rhino.Geometry.Arc(spt, circle.pointAt(mSenseAgreement ? p2 / 2 : (p2 + 2 * Math.PI) / 2), ept);
						return (true);
					}
					if (Math.Abs(p2) < angleTol && p1 > angleTol)
					{
						rescircle.ClosestParameter(spt, out p1);
						arc = new Rhino.Geometry.Arc(spt, circle.pointAt(mSenseAgreement ? (p1 + 2 * Math.PI) / 2 : p1 / 2), ept);
						return (true);
					}
				}
				// General case: both parameters come from projecting the points onto the circle.
				// For example, p1 = π/2, p2 = π with the sense false puts the mid point at 3π/2,
				// so the arc takes the other side.
				rescircle.ClosestParameter(spt, out p1); rescircle.ClosestParameter(ept, out p2);
					
				Rhino.Geometry.Point3d midPoint = Rhino.Geometry.Point3d.Unset;
				if(spt.DistanceTo(xpt) < t)
					midPoint = circle.pointAt(mSenseAgreement ? p2 / 2 : (2 * Math.PI + p2) / 2);
				else if(ept.DistanceTo(xpt) < t)
					midPoint = circle.pointAt(mSenseAgreement ? (2 * Math.PI + p1) / 2 : p1 / 2);
				else if (p1 < p2)
					midPoint = circle.pointAt(mSenseAgreement ? (p1 + p2) / 2 : (p2 + 2 * Math.PI) / 2);
				else
					midPoint = circle.pointAt(mSenseAgreement ? (p1 + 2 * Math.PI) / 2 : (p1 + p2) / 2);
				arc = new Rhino.Geometry.Arc(spt, midPoint, ept);
				return (true);
			}
			// A non-circular basis returns false with a default arc, so generateCurve moves on to
			// the ellipse and trimming routes.
			arc = new Rhino.Geometry.Arc();
			return false;
		}
		/// <summary>
		/// Starts from the full ellipse curve and trims it. For a false sense, the reflection
		/// through the plane normal to the ellipse's X axis maps the ellipse onto itself with the
		/// direction reversed. Trimming the reflected image and reflecting it back gives the
		/// portion traced the other way.
		/// </summary>
		internal bool TryGetEllipseCurve(out Rhino.Geometry.Curve curve, double t)
		{
			curve = null;
			double angleScale = Database.ScaleAngle();
			if (BasisCurve is IfcEllipse ellipse)
			{
				curve = ellipse.Curve(new IfcRepresentationItem.GeometryGenerateOptions(Database), null);
				Rhino.Geometry.Plane pln = ellipse.Plane();
				ellipse.Ellipse(true);
				if (mMasterRepresentation == IfcTrimmingPreference.PARAMETER)
				{
					// Parameters are converted to radians. Values above valleBex.TWOPI are reduced
					// by whole turns.
					double low = mTrim1.ParameterValue * angleScale, high = mTrim2.ParameterValue * angleScale;
					if (low > valleBex.TWOPI)
					{
						int i = (int)Math.Floor(low / valleBex.TWOPI);
						low -= i * valleBex.TWOPI;
					}
					if (high > valleBex.TWOPI)
					{
						int i = (int)Math.Floor(high / valleBex.TWOPI);
						high -= i * valleBex.TWOPI;
					}
					// Both trims near zero leave the untrimmed full ellipse in curve.
					if (low < t && high < t)
						return true;
					if (low < t && high > t)//start is on xaxis
					{
						Rhino.Geometry.Point3d hp = ellipse.pointAt(high);
						curve.ClosestPoint(hp, out high);
						if (mSenseAgreement)
						{
							curve = curve.Trim(curve.Domain.Min, high);
							return true;
						}
						curve = curve.Trim(high, curve.Domain.Max);
						curve.Reverse();
						return true;
					}
					if (high < t && low > t)//end is on xaxisS
					{
						Rhino.Geometry.Point3d hp = ellipse.pointAt(low);
						curve.ClosestPoint(hp, out low);
						if (mSenseAgreement)
						{
							curve = curve.Trim(low, curve.Domain.Max);
							return true;
						}
						curve = curve.Trim(curve.Domain.Min, low);
						curve.Reverse();
						return true;
					}
					if (high > low)
					{
						if (mSenseAgreement)
						{
							Rhino.Geometry.Point3d hp1 = ellipse.pointAt(low), hp2 = ellipse.pointAt(high);
							curve.ClosestPoint(hp1, out low);
							curve.ClosestPoint(hp2, out high);
							curve = curve.Trim(low, high);
							return true;
						}
						Rhino.Geometry.Transform t1 = Rhino.Geometry.Transform.Mirror(pln.Origin, pln.XAxis);
						Rhino.Geometry.Point3d pte1 = ellipse.pointAt(low);
						pte1.Transform(t1);
						curve.ClosestPoint(pte1, out low);
						pte1 = ellipse.pointAt(high);
						pte1.Transform(t1);
						curve.ClosestPoint(pte1, out high);
						curve = curve.Trim(low, high);
						curve.Transform(t1);
						return true;
					}
					else
					{
						if (mSenseAgreement)
						{
							Rhino.Geometry.Point3d hp1 = ellipse.pointAt(low), hp2 = ellipse.pointAt(high);
							Rhino.Geometry.Transform t1 = Rhino.Geometry.Transform.Mirror(pln.Origin, pln.XAxis);
							hp1.Transform(t1);
							curve.ClosestPoint(hp1, out low);
							hp2.Transform(t1);
							curve.ClosestPoint(hp2, out high);
							curve = curve.Trim(high, low);
							curve.Transform(t1);
							curve.Reverse();
							return true;
						}
						Rhino.Geometry.Point3d hp = ellipse.pointAt(high);
						curve.ClosestPoint(hp, out high);
						hp = ellipse.pointAt(low);
						curve.ClosestPoint(hp, out low);
						curve = curve.Trim(high, low);
						curve.Reverse();
						return true;
					}
				}
				// Point route: both trim points must be set here, because their Location is read
				// directly. Each point is mapped to its closest parameter on the full ellipse.
				IfcCartesianPoint cpTrim1 = mTrim1.CartesianPoint, cpTrim2 = mTrim2.CartesianPoint;
				Rhino.Geometry.Point3d spt = cpTrim1.Location, ept = cpTrim2.Location;
				curve.ClosestPoint(spt, out double p1);
				curve.ClosestPoint(ept, out double p2);
				// Both points at the curve's start point mean a full ellipse, so curve is returned
				// untrimmed.
				if (spt.DistanceTo(curve.PointAtStart) < t && ept.DistanceTo(curve.PointAtStart) < t)
					return true;
				if (p1 < p2)
				{
					if (mSenseAgreement)
					{
						curve = curve.Trim(p1, p2);
						return true;
					}
					Rhino.Geometry.Transform t1 = Rhino.Geometry.Transform.Mirror(pln.Origin, pln.XAxis);
					spt.Transform(t1);
					ept.Transform(t1);
					curve.ClosestPoint(spt, out p1);
					curve.ClosestPoint(ept, out p2);
					curve = curve.Trim(p1, p2);
					curve.Transform(t1);
					return true;
				}
				else if (mSenseAgreement)
				{
					Rhino.Geometry.Transform t1 = Rhino.Geometry.Transform.Mirror(pln.Origin, pln.XAxis);
					spt.Transform(t1);
					ept.Transform(t1);
					curve.ClosestPoint(spt, out p1);
					curve.ClosestPoint(ept, out p2);
					curve = curve.Trim(p2, p1);
					curve.Transform(t1);
					curve.Reverse();
				}
				else
				{
					curve = curve.Trim(p2, p1);
					curve.Reverse();
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns a stored trim point when v matches that trim's parameter within the database
		/// tolerance, so the curve ends land exactly on those points. Any other v goes to the base
		/// implementation.
		/// </summary>
		internal override Rhino.Geometry.Point3d pointAt(double v)
		{
			double t = Database.Tolerance;
			if (Math.Abs(v - mTrim1.ParameterValue) < t && mTrim1.CartesianPoint != null)
				return mTrim1.CartesianPoint.Location;
			if (Math.Abs(v - mTrim2.ParameterValue) < t && mTrim2.CartesianPoint != null)
				return mTrim2.CartesianPoint.Location;
			return base.pointAt(v);
		}

		internal override bool isHorizontal()
		{
			return BasisCurve.isHorizontal();
		}
		/// <summary>
		/// Same circle construction as the constructor above, but the trim points are shared
		/// through the octree. An existing point found there is reused through its StepId;
		/// otherwise a new point is created and registered. The octree must be non-null. Ids are
		/// collected in entities only when it is given.
		/// </summary>
		internal IfcTrimmedCurve(DatabaseIfc m, Rhino.Geometry.Arc arc, bool planar, ZenviNia.Geometry.NodeOctree octree, List<int> entities) : base(m)
		{
			double a = m.ScaleAngle();
			if (entities != null)
				entities.Add(StepId);
			Rhino.Geometry.Point3d pt = arc.Plane.Origin;
			Rhino.Geometry.Point3d sp = arc.StartPoint;
			Rhino.Geometry.Point3d ep = arc.EndPoint;
			Rhino.Geometry.Vector3d v = sp - pt;
			mSenseAgreement = true;
			ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> tn = null;
			IfcCartesianPoint trimSP = null, trimEP = null;
			tn = octree.findPoint(sp);
			if (tn == null)
			{
				if (planar)
					trimSP = new IfcCartesianPoint(m, new Rhino.Geometry.Point2d(sp.X, sp.Y), entities);
				else
					trimSP = new IfcCartesianPoint(m, sp, entities);
				octree.addPoint(trimSP.StepId, sp);
			}
			else
				trimSP = m[tn.Item] as IfcCartesianPoint;
			tn = octree.findPoint(ep);
			if (tn == null)
			{
				if (planar)
					trimEP = new IfcCartesianPoint(m, new Rhino.Geometry.Point2d(ep.X, ep.Y), entities);
				else
					trimEP = new IfcCartesianPoint(m, ep, entities);
				octree.addPoint(trimEP.StepId, ep);
			}
			else
				trimEP = m[tn.Item] as IfcCartesianPoint;
			//move starting point to angle zero
			if (planar)
			{
				// A planar arc lifted off Z = 0 is rebuilt from its start, mid and end points
				// dropped to Z = 0, so the circle centre lies in plan.
				if (Math.Abs(arc.Plane.OriginZ) > m.Tolerance)
				{
					Rhino.Geometry.Point3d pm = arc.MidPoint;
					arc = new Rhino.Geometry.Arc(new Rhino.Geometry.Point3d(sp.X, sp.Y, 0), new Rhino.Geometry.Point3d(pm.X, pm.Y, 0), new Rhino.Geometry.Point3d(ep.X, ep.Y, 0));
					pt = arc.Plane.Origin;
				}
				if (arc.Plane.ZAxis.Z < 0)
				{

					//move starting point to angle zero
					mSenseAgreement = false;
					v = ep - pt;
					IfcAxis2Placement2D axis = new IfcAxis2Placement2D(m, new Rhino.Geometry.Point2d(pt.X, pt.Y), new Rhino.Geometry.Vector2d(v.X, v.Y), entities);
					BasisCurve = new IfcCircle(axis, arc.Radius);
					if (entities != null)
						entities.Add(BasisCurve.StepId);
					mTrim1 = new IfcTrimmingSelect(arc.Angle / a, trimSP);
					mTrim2 = new IfcTrimmingSelect(0, trimEP);
				}
				else
				{
					IfcAxis2Placement2D axis = new IfcAxis2Placement2D(m, new Rhino.Geometry.Point2d(pt.X, pt.Y), new Rhino.Geometry.Vector2d(v.X, v.Y), entities);
					BasisCurve = new IfcCircle(axis, arc.Radius);
					if (entities != null)
						entities.Add(BasisCurve.StepId);
					mTrim1 = new IfcTrimmingSelect(0, trimSP);
					mTrim2 = new IfcTrimmingSelect(arc.Angle / a, trimEP);
				}
			}
			else
			{
				//move starting point to angle zero
				Rhino.Geometry.Vector3d normal = Rhino.Geometry.Vector3d.CrossProduct(arc.Plane.ZAxis, v);
				Rhino.Geometry.Plane plane3d = new Rhino.Geometry.Plane(pt, v, normal);
				IfcAxis2Placement3D placement3d = new IfcAxis2Placement3D(m, plane3d, entities);
				BasisCurve = new IfcCircle(placement3d, arc.Radius);
				if (entities != null)
					entities.Add(BasisCurve.StepId);
				mTrim1 = new IfcTrimmingSelect(0, trimSP);
				mTrim2 = new IfcTrimmingSelect(arc.Angle / a, trimEP);
			}
			mMasterRepresentation = IfcTrimmingPreference.PARAMETER;
		}
		/// <summary>
		/// Planar if either the basis curve or the base check says so.
		/// </summary>
		internal override bool isPlanar(double x) { return BasisCurve.isPlanar(x) || base.isPlanar(x); }

		/// <summary>
		/// CARTESIAN always returns the stored parameter interval. Any other preference returns it
		/// only when the two parameters differ; for example, trims 0 and 0 under PARAMETER fall
		/// through to the base interval.
		/// </summary>
		internal override Rhino.Geometry.Interval parameterInterval()
		{
			switch (mMasterRepresentation)
			{
				case IfcTrimmingPreference.CARTESIAN:
					return new Rhino.Geometry.Interval(mTrim1.ParameterValue, mTrim2.ParameterValue);
				default:
					if(mTrim1.ParameterValue != mTrim2.ParameterValue)
						return new Rhino.Geometry.Interval(mTrim1.ParameterValue, mTrim2.ParameterValue);
					break;
			}

			return base.parameterInterval();
		}

		/// <summary>
		/// Builds the curve with fresh options and no cache. An empty box is returned when no curve
		/// can be made.
		/// </summary>
		public override Rhino.Geometry.BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			if (Curve(new IfcRepresentationItem.GeometryGenerateOptions(Database), null) is Rhino.Geometry.Curve curve)
				return curve.GetBoundingBox(accurate);
			return Rhino.Geometry.BoundingBox.Empty;
		}
		/// <summary>
		/// Forwarded to the basis curve, and this curve's own trim values are left unchanged.
		/// </summary>
		internal override void setParameterMinimum(double min)
		{
			BasisCurve.setParameterMinimum(min);
		}
	}
}
