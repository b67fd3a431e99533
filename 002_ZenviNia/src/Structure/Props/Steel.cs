using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Eto.Drawing;
namespace ZenviNia.Structure.Props
{
	public class StructAsymmetricIProperties : StructBasePropertiesTypPerim
	{
		internal double mWidthTop, mWidthBottom, mFlangeThickBottom, mFlangeThickTop;
		/// <summary>
		/// Both radii start as NaN; the copy constructor carries mRootRadius across, and the
		/// dimension constructor leaves both at NaN.
		/// </summary>
		internal double mRootRadius = double.NaN;
		internal double mBottomFlangeEdgeRadius = double.NaN;
		/// <summary>
		/// The web thickness is copied into mTW from p.tw, which is read on the source object.
		/// </summary>
		public StructAsymmetricIProperties(StructAsymmetricIProperties p) : base(p) { mWidthTop = p.mWidthTop; mWidthBottom = p.mWidthBottom; mTW = p.tw; mFlangeThickBottom = p.mFlangeThickBottom; mFlangeThickTop = p.mFlangeThickTop; mRootRadius = p.mRootRadius; }
		public StructAsymmetricIProperties(string name, double depth, double widthTop, double widthBot, double webThick, double FlangeThickTop, double FlangeThickBot)
			: base(name)
		{
			// Web thickness is stored in mTW, and the code reads it back through tw.
			mh = depth;mWidthTop = widthTop;mWidthBottom = widthBot;mTW = webThick;mFlangeThickTop = FlangeThickTop;mFlangeThickBottom = FlangeThickBot;
		}

		/// <summary>
		/// Fields appear as depth, top width, top flange thickness, web, bottom width, then bottom
		/// flange thickness, so two sections with equal dimensions give the same key.
		/// </summary>
		internal override string GetCatalogueFile()
		{
			// Key built with the invariant-style format valleBex.ni, so the text does not depend on
			// the current culture.
			return "h" + mh.ToString(valleBex.ni) + ";wfT" + mWidthTop.ToString(valleBex.ni) + ";tfT" + mFlangeThickTop.ToString(valleBex.ni) +
				";tw" + tw.ToString(valleBex.ni) +";wfB" + mWidthBottom.ToString(valleBex.ni) +";tfB" + mFlangeThickBottom.ToString(valleBex.ni);
		}
		/// <summary>
		/// SetISection takes depth, top width, top flange thickness, web thickness, bottom width
		/// and bottom flange thickness in that order, which is why the arguments are not in field
		/// order.
		/// </summary>
		internal override bool getProperty(CSiAPIv1.cSapModel cSapModel, string s0, string s1, int secMat, string concCol, string color, StructureAnalysisModel.BakeOptions scale, StructureAnalysisModel.BakeFactory f)
		{
			double sc = scale.factor;
			// Lengths are multiplied by scale.factor; every value is a length, so each one is scaled.
			// A zero return from the API counts as success.
			return cSapModel.PropFrame.SetISection(s0, s1, mh*sc, mWidthTop* sc, mFlangeThickTop* sc, tw* sc, mWidthBottom* sc, mFlangeThickBottom* sc, secMat, concCol, color) == 0;
		}
		internal override bool SetConcrete(CSiAPIv1.cSapModel cSapModel, string nm, string matProp, string fileName, string id, int secMat, double xo, double yo, double ar, double scale)
		{
			// The insertion offsets xo and yo are lengths and get scaled, but ar is passed through
			// unchanged; a zero return means the shape was added.
			int ret = cSapModel.PropFrame.SDShape.SetISection(nm, ref matProp, fileName, id, xo * scale, yo * scale, ar,  secMat, mh * scale, mWidthTop * scale, mFlangeThickTop * scale, tw * scale, mWidthBottom * scale, mFlangeThickBottom * scale);
			return ret == 0;
		}
		protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
		{
			// Traces the outline from the top-left corner clockwise around the profile in the Y-Z
			// plane and repeats the first point to close it; e.g. h=300, top width 150, top flange
			// 10 gives corners at z=150 and z=140, y=±75.
			List<Point3d> pts = new List<Point3d>() { new Point3d(0, -mWidthTop/2, mh/2), new Point3d(0, mWidthTop/2, mh/2), new Point3d(0, mWidthTop/2, mh / 2 - mFlangeThickTop),
				new Point3d(0, tw/2, mh / 2 - mFlangeThickTop), new Point3d(0, tw/2, -mh/2 + mFlangeThickBottom),new Point3d(0, mWidthBottom/2, -mh/2 + mFlangeThickBottom),new Point3d(0, mWidthBottom/2, -mh/2),
				new Point3d(0, -mWidthBottom/2, -mh/2), new Point3d(0, -mWidthBottom/2, -mh/2+mFlangeThickBottom), new Point3d(0, -tw/2, -mh/2+mFlangeThickBottom),new Point3d(0, -tw/2, mh/2 - mFlangeThickTop),
				new Point3d(0, -mWidthTop/2, mh/2 - mFlangeThickTop),  new Point3d(0, -mWidthTop/2, mh/2)};
			PolylineCurve pc = new PolylineCurve(pts);
			List<Curve> crvs = new List<Curve>() { pc };
			// calcXSectFromCurve works out the section geometry from the single closed outline; no
			// inner curves are passed, so the section is treated as solid.
			mGeom = calcXSectFromCurve(crvs, null, forceSecCentroid, tol);
		}

		internal override bool wireframeMesh(double yLoc, ref Mesh mesh, ref Mesh meshOpening, ref Mesh meshMesh, ref Mesh meshOpeningMesh)
		{
			// The same twelve corners as the outline, without the closing duplicate, because the
			// mesh and edge lists refer to them by index.
			List<Point3d> pts = new List<Point3d>(12);
			pts.Add(new Point3d(0, -mWidthTop / 2, mh / 2));
			pts.Add(new Point3d(0, mWidthTop / 2, mh / 2));
			pts.Add(new Point3d(0, mWidthTop / 2, mh / 2 - mFlangeThickTop));
			pts.Add(new Point3d(0, tw / 2, mh / 2 - mFlangeThickTop));
			pts.Add(new Point3d(0, tw / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, mWidthBottom / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, mWidthBottom / 2, -mh / 2));
			pts.Add(new Point3d(0, -mWidthBottom / 2, -mh / 2));
			pts.Add(new Point3d(0, -mWidthBottom / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, -tw / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, -tw / 2, mh / 2 - mFlangeThickTop));
			pts.Add(new Point3d(0, -mWidthTop / 2, mh / 2 - mFlangeThickTop));
			List<int> faces = new List<int>() { 0, 1, 2, 11, 10, 3, 4, 9, 8, 5, 6, 7 };
			// Index pairs walk the twelve corners in order and pair 11 back to 0, giving the
			// closed outline as twelve segments.
			List<int> edges = new List<int>() { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 0 };
			mesh = GeomXsect.genMesh(new StructBaseProperties.StructSectMesh(pts, faces, edges), 1);
			// Same corners and edges but no faces, so this mesh carries only the outline.
			meshOpening = GeomXsect.genMesh(new StructBaseProperties.StructSectMesh(pts, new List<int>(), edges), 1);
			// meshMesh and meshOpeningMesh are separate copies, so a caller can change one without
			// touching the other.
			meshMesh = mesh.DuplicateMesh();
			meshOpeningMesh = meshOpening.DuplicateMesh();
			return true;
		}

		public override string ToString()
		{
			if (mIsCatalogue)
				return mName;
			// Unlike the catalogue key, the order here is depth, top width, bottom width, web, top
			// flange, bottom flange; e.g. "I:300x150x200x8x10x12".
			return "I:" + mh.ToString(valleBex.ni) + "x" + mWidthTop.ToString(valleBex.ni) + "x" + mWidthBottom.ToString(valleBex.ni) + "x" + tw.ToString(valleBex.ni) + "x" + mFlangeThickTop.ToString(valleBex.ni) + "x" + mFlangeThickBottom.ToString(valleBex.ni);
		}

		public override Props.StructBaseProperties extrapSect2d (Props.StructBaseProperties sect2, double scale)
		{
			// The cast fails with InvalidCastException unless sect2 is a StructAsymmetricIProperties;
			// only depth and the two flange widths are interpolated, while web and flange
			// thicknesses keep this section's values.
			StructAsymmetricIProperties I2 = (StructAsymmetricIProperties)sect2;
			// Linear interpolation that also extrapolates when scale is outside 0 to 1; e.g. depth
			// 300 to 500 at scale 0.25 gives 300 + 200·0.25 = 350.
			double d = mh + (I2.mh - mh) * scale;
			double wt = mWidthTop + (I2.mWidthTop - mWidthTop) * scale;
			double wb = mWidthBottom + (I2.mWidthBottom - mWidthBottom) * scale;
			return new Props.StructAsymmetricIProperties ("", d, wt, wb, tw, mFlangeThickTop, mFlangeThickBottom);
		}

		public override Props.StructBaseProperties extrapSect2d (double scale)
		{
			// Depth and widths grow by scale while every thickness is kept as it is, so scale 2 on
			// a 300-deep section gives 600 with the same plates.
			return new Props.StructAsymmetricIProperties ("", mh * scale, mWidthTop * scale, mWidthBottom * scale, tw, mFlangeThickTop, mFlangeThickBottom);
		}
		public override Props.StructBaseProperties scale(double scale)
		{
			// Unlike extrapSect2d, every dimension including the thicknesses is multiplied; the
			// copy is unnamed and its radii take the NaN defaults.
			return new StructAsymmetricIProperties("", mh * scale, mWidthTop * scale, mWidthBottom * scale, tw * scale, mFlangeThickTop * scale, mFlangeThickBottom * scale);
		}
		internal override ZenviNia.Ifc.IfcProfileDef GenerateIfc(ZenviNia.Ifc.DatabaseIfc m, string s, double lengthToM, List<int> ids)
		{
			// Without a database the tolerance falls back to 0.00001 in the section's own length
			// units.
			double tol = m ==null ? 0.00001 : m.Tolerance;
			// The IFC constructor takes bottom width, depth, web thickness, bottom flange
			// thickness and top width; each is converted to metres with lengthToM.
			ZenviNia.Ifc.IfcAsymmetricIShapeProfileDef ifcI = new ZenviNia.Ifc.IfcAsymmetricIShapeProfileDef(m, s, mWidthBottom * lengthToM, h * lengthToM, tw * lengthToM , mFlangeThickBottom * lengthToM,
																								mWidthTop * lengthToM);
			// The top flange thickness is set only when it differs from the bottom by more than
			// tol, leaving the optional attribute empty when both flanges match.
			if (Math.Abs(mFlangeThickTop - mFlangeThickBottom) > tol)
				ifcI.TopFlangeThickness = mFlangeThickTop * lengthToM;
			return ifcI;
		}
	}
	/// <summary>
	/// Cold-formed Z with lips; the Z base holds depth, width, thickness and root radius, and this
	/// class adds lip depth and lip angle in degrees.
	/// </summary>
	public class StructColdZProperties : StructZProperties
	{
		public StructColdZProperties(StructColdZProperties p) : base(p) { mLipDepth = p.mLipDepth; mLipAngle = p.mLipAngle; }
		/// <summary>
		/// Thickness is passed to the base twice, so both thickness slots of the Z section share
		/// one value.
		/// </summary>
		public StructColdZProperties(string name, double depth, double width, double thick, double rootRadius, double lipDepth, double ligAngleDegrees)
			: base(name, depth, width, thick, thick, rootRadius, 0)
		{
			mLipDepth = lipDepth;
			mLipAngle = ligAngleDegrees;
		}
		internal double mLipDepth, mLipAngle;
		internal override bool getProperty(CSiAPIv1.cSapModel cSapModel, string s0, string s1, int secMat, string concCol, string color, StructureAnalysisModel.BakeOptions scale, StructureAnalysisModel.BakeFactory f)
		{
			double sc = scale.factor;
			// The lip angle stays in degrees and is not scaled; only lengths are multiplied by
			// scale.factor.
			return cSapModel.PropFrame.SetColdZ(s0, s1, h * sc, b * sc, tw * sc, mRootRadius * sc, mLipDepth*sc, mLipAngle, secMat, concCol, color) == 0;
		}
		internal override bool SetConcrete(CSiAPIv1.cSapModel cSapModel, string nm, string matProp, string fileName, string id, int secMat, double xo, double yo, double ar, double scale)
		{
			// No section-designer shape is built for this type; the false return tells the caller
			// the call did not succeed.
			return false;
		}
	}
	public class StructTapIProperties : StructBasePropertiesTypPerim
	{
		public StructTapIProperties(StructTapIProperties p) : base(p) { mWidthTop = p.mWidthTop; mWidthBottom = p.mWidthBottom; mWebThickTop = p.mWebThickTop; mWebThickBottom = p.mWebThickBottom; mFlangeThickBottom = p.mFlangeThickBottom; mFlangeThickTop = p.mFlangeThickTop; }
		public StructTapIProperties(string name, double depth, double widthTop, double widthBot, double webThickTop, double webThickBot, double FlangeThickTop, double FlangeThickBot)
			: base(name)
		{
			mh = depth; mWidthTop = widthTop;mWidthBottom = widthBot; mWebThickTop = webThickTop;mWebThickBottom = webThickBot;
			// mTW is set only when the top and bottom web thicknesses agree within 0.00001;
			// otherwise it keeps whatever the base left there.
			if (Math.Abs(webThickTop - webThickBot) < 0.00001)
				mTW = mWebThickTop;
			mFlangeThickTop = FlangeThickTop;mFlangeThickBottom = FlangeThickBot;
		}
		/// <summary>
		/// Web thickness is kept in two fields; mTW from the base is only filled when they match.
		/// </summary>
		internal double mWidthTop, mWidthBottom, mWebThickTop, mWebThickBottom, mFlangeThickBottom, mFlangeThickTop;
		internal override string GetCatalogueFile()
		{
			// Only the top web thickness appears in the key, so sections that differ only in
			// bottom web thickness give the same key.
			return "h" + h.ToString(valleBex.ni) + ";wtT" + mWidthTop.ToString(valleBex.ni) + ";tfT" + mFlangeThickTop.ToString(valleBex.ni) +
				";twT" + mWebThickTop.ToString(valleBex.ni) + ";wtB" + mWidthBottom.ToString(valleBex.ni) + ";tfB" + mFlangeThickBottom.ToString(valleBex.ni);
		}
		internal override bool getProperty(CSiAPIv1.cSapModel cSapModel, string s0, string s1, int secMat, string concCol, string color, StructureAnalysisModel.BakeOptions scale, StructureAnalysisModel.BakeFactory f)
		{
			double sc = scale.factor;
			// SetISection takes one web thickness, and the bottom value is sent, so a tapered web
			// reaches the analysis model as a uniform web of bottom thickness.
			return cSapModel.PropFrame.SetISection(s0, s1, h*sc, mWidthTop* sc, mFlangeThickTop* sc, mWebThickBottom* sc, mWidthBottom* sc, mFlangeThickBottom* sc, secMat, concCol, color) == 0;
		}
		internal override bool SetConcrete(CSiAPIv1.cSapModel cSapModel, string nm, string matProp, string fileName, string id, int secMat, double xo, double yo, double ar, double scale)
		{
			// Same single-web reduction as getProperty, with offsets scaled and ar passed
			// unscaled.
			int ret = cSapModel.PropFrame.SDShape.SetISection(nm, ref matProp, fileName, id, xo * scale, yo * scale, ar, secMat, h * scale, mWidthTop * scale, mFlangeThickTop * scale, mWebThickBottom * scale, mWidthBottom * scale, mFlangeThickBottom * scale);
			return ret == 0;
		}
		public override Props.StructBaseProperties extrapSect2d (Props.StructBaseProperties sect2, double scale)
		{
			// Throws InvalidCastException for any other section type; only depth and widths are
			// interpolated, as in the asymmetric I.
			StructTapIProperties I2 = (StructTapIProperties)sect2;
			double d = mh + (I2.mh - mh) * scale;
			double wt = mWidthTop + (I2.mWidthTop - mWidthTop) * scale;
			double wb = mWidthBottom + (I2.mWidthBottom - mWidthBottom) * scale;
			return new Props.StructTapIProperties ("", d, wt, wb, mWebThickTop, mWebThickBottom, mFlangeThickTop, mFlangeThickBottom);
		}

		public override Props.StructBaseProperties extrapSect2d (double scale)
		{
			// Depth and widths scale; both web thicknesses and both flange thicknesses stay
			// unchanged.
			return new Props.StructTapIProperties ("", mh * scale, mWidthTop * scale, mWidthBottom * scale, mWebThickTop, mWebThickBottom, mFlangeThickTop, mFlangeThickBottom);
		}
		public override Props.StructBaseProperties scale(double scale)
		{
			// Every dimension, both web thicknesses included, is multiplied, so the taper ratio is
			// kept.
			return new StructTapIProperties("", mh * scale, mWidthTop * scale, mWidthBottom * scale, mWebThickTop * scale, mWebThickBottom * scale, mFlangeThickTop * scale, mFlangeThickBottom * scale);
		}
		protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
		{
			// Same clockwise outline as the asymmetric I, but each web side runs from
			// ±top-thickness/2 under the top flange to ±bottom-thickness/2 above the bottom
			// flange, making the web a trapezoid.
			List<Point3d> pts = new List<Point3d>() { new Point3d(0, -mWidthTop / 2, mh / 2), new Point3d(0, mWidthTop / 2, mh / 2), new Point3d(0, mWidthTop / 2, mh / 2 - mFlangeThickTop),
				new Point3d(0, mWebThickTop / 2, mh / 2 - mFlangeThickTop), new Point3d(0, mWebThickBottom/2, -mh/2 + mFlangeThickBottom),new Point3d(0, mWidthBottom/2, -mh/2 + mFlangeThickBottom),new Point3d(0, mWidthBottom/2, -mh/2),
				new Point3d(0, -mWidthBottom/2, -mh/2), new Point3d(0, -mWidthBottom/2, -mh/2+mFlangeThickBottom), new Point3d(0, -mWebThickBottom/2, -mh/2+mFlangeThickBottom),new Point3d(0, -mWebThickTop/2, mh/2 - mFlangeThickTop),
				new Point3d(0, -mWidthTop/2, mh/2 - mFlangeThickTop),  new Point3d(0, -mWidthTop/2, mh/2)};
			PolylineCurve pc = new PolylineCurve(pts);
			List<Curve> crvs = new List<Curve>() { pc };
			mGeom = calcXSectFromCurve(crvs, null, forceSecCentroid, tol);
		}
		internal override bool wireframeMesh(double yLoc, ref Mesh mesh, ref Mesh meshOpening, ref Mesh meshMesh, ref Mesh meshOpeningMesh)
		{
			List<Point3d> pts = new List<Point3d>(12);
			pts.Add(new Point3d(0, -mWidthTop / 2, mh / 2));
			pts.Add(new Point3d(0, mWidthTop / 2, mh / 2));
			pts.Add(new Point3d(0, mWidthTop / 2, mh / 2 - mFlangeThickTop));
			// Corners 3 and 4 (and 10 and 9 on the other side) take different web half-widths, so
			// the web quad is a trapezoid.
			pts.Add(new Point3d(0, mWebThickTop / 2, mh / 2 - mFlangeThickTop));
			pts.Add(new Point3d(0, mWebThickBottom / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, mWidthBottom / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, mWidthBottom / 2, -mh / 2));
			pts.Add(new Point3d(0, -mWidthBottom / 2, -mh / 2));
			pts.Add(new Point3d(0, -mWidthBottom / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, -mWebThickBottom / 2, -mh / 2 + mFlangeThickBottom));
			pts.Add(new Point3d(0, -mWebThickTop / 2, mh / 2 - mFlangeThickTop));
			pts.Add(new Point3d(0, -mWidthTop / 2, mh / 2 - mFlangeThickTop));
			List<int> faces = new List<int>() { 0, 1, 2, 11, 10, 3, 4, 9, 8, 5, 6, 7 };
			List<int> edges = new List<int>() { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 0 };
			mesh = GeomXsect.genMesh(new StructBaseProperties.StructSectMesh(pts, faces, edges), 1);
			meshOpening = GeomXsect.genMesh(new StructBaseProperties.StructSectMesh(pts, new List<int>(), edges), 1);
			meshMesh = mesh.DuplicateMesh();
			meshOpeningMesh = meshOpening.DuplicateMesh();
			return true;
		}
		public override string ToString()
		{
			if (mIsCatalogue)
				return mName;
			// Uses exact equality, unlike the constructor's 0.00001 tolerance and GenerateIfc's
			// database tolerance; e.g. tops 8 and bottoms 12 give "S:300x150x150x8x12x10x10",
			// equal webs give "I:300x150x150x8x10x10".
			bool sym = (mWebThickTop == mWebThickBottom);
			return (sym ? "I:" : "S:") + mh.ToString(valleBex.ni) + "x" + mWidthTop.ToString(valleBex.ni) + "x" + mWidthBottom.ToString(valleBex.ni) + "x" + mWebThickTop.ToString(valleBex.ni) + "x" + (sym ? "" : mWebThickBottom.ToString(valleBex.ni) + "x") + mFlangeThickTop.ToString(valleBex.ni) + "x" + mFlangeThickBottom.ToString(valleBex.ni);
		}
		internal override ZenviNia.Ifc.IfcProfileDef GenerateIfc(ZenviNia.Ifc.DatabaseIfc m, string s, double lengthToM, List<int> ids)
		{
			double tol = m == null ? 0.00001 : m.Tolerance;
			bool symWeb = Math.Abs(mWebThickBottom - mWebThickTop) < tol;
			if (symWeb)
			{
				// With matching webs the bottom web thickness stands for both.
				ZenviNia.Ifc.IfcAsymmetricIShapeProfileDef ifcI = new ZenviNia.Ifc.IfcAsymmetricIShapeProfileDef(m, s, mWidthBottom * lengthToM, h* lengthToM, mWebThickBottom * lengthToM, mFlangeThickBottom * lengthToM,
																									mWidthTop * lengthToM);
				if (Math.Abs(mFlangeThickTop - mFlangeThickBottom) > tol)
					ifcI.TopFlangeThickness = mFlangeThickTop * lengthToM;
				return ifcI;
			}
			// Two-dimensional outline in IFC profile coordinates, x across the width and y along
			// the depth, starting at the right web root above the bottom flange and running
			// counter-clockwise.
			List <ZenviNia.Ifc.IfcCartesianPoint> pts = new List<ZenviNia.Ifc.IfcCartesianPoint>();
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWebThickBottom / 2 * lengthToM, (-h / 2 + mFlangeThickBottom) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWebThickTop / 2* lengthToM, (h / 2 - mFlangeThickTop) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWidthTop / 2* lengthToM, (h / 2 - mFlangeThickTop) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWidthTop / 2* lengthToM, h / 2 * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(-mWidthTop / 2* lengthToM, h / 2* lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(-mWidthTop / 2* lengthToM, (h / 2 - mFlangeThickTop) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(-mWebThickTop / 2 * lengthToM, (h / 2 - mFlangeThickTop) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(-mWebThickBottom / 2 * lengthToM, (-h / 2 + mFlangeThickBottom) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(-mWidthBottom / 2* lengthToM, (-h / 2 + mFlangeThickBottom) * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(-mWidthBottom / 2 * lengthToM, -h / 2 * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWidthBottom / 2 * lengthToM, -h / 2 * lengthToM)));
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWidthBottom / 2 * lengthToM, (-h / 2 + mFlangeThickBottom) * lengthToM)));
			// Repeats the start coordinate as a new point so the polyline closes.
			pts.Add(new ZenviNia.Ifc.IfcCartesianPoint(m, new Point2d(mWebThickBottom / 2 * lengthToM, (-h / 2 + mFlangeThickBottom) * lengthToM)));
			// Step ids are appended in creation order: the thirteen points, then the polyline,
			// then the profile.
			ids.AddRange(pts.ConvertAll<int>(x => x.StepId));
			ZenviNia.Ifc.IfcPolyline poly = new ZenviNia.Ifc.IfcPolyline(pts);
			ids.Add(poly.StepId);
			ZenviNia.Ifc.IfcProfileDef prof = new ZenviNia.Ifc.IfcArbitraryClosedProfileDef(s, poly);
			ids.Add(prof.StepId);
			return prof;
		}
	}
}
