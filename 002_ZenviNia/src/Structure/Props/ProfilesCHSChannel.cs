/*
 * Two steel section types, a circular hollow tube and a channel, each turn their stored dimensions
 * into the forms the rest of the program uses. These are a catalogue name, a frame section in a
 * CSi analysis model, derived section constants, scaled or interpolated copies, Rhino outline
 * curves for section calculation, coarse wireframe meshes and an IFC profile. Diameter, depth,
 * width and the web and flange thicknesses live in base-class fields and are read back through d,
 * t, h, b, tw and tf. The channel's outline builder briefly overwrites its radius fields and
 * restores them before it returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenviNia.Structure.Props
{
  public class StructCHSProperties : StructCircProperties
  {
    /// <summary>
    /// Wall thickness of the tube; when it is not positive, genGeomXSectWorker builds a solid disc
    /// instead of a ring.
    /// </summary>
    internal double mThickness;

    internal override string GetCatalogueFile() {
      // Joins the prefix, diameter and thickness with "X" separators using the valleBex.ni
      // formatter; TryParse reads the same layout back but treats the numbers as thousandths.
      return "CHS" + d.ToString(valleBex.ni) + "X" + t.ToString(valleBex.ni);
    }
    internal override bool getProperty(CSiAPIv1.cSapModel Model, string Name, string MatProp, int Color, string Notes,
                                                       string GUID, StructureAnalysisModel.BakeOptions MO, StructureAnalysisModel.BakeFactory SBF) {
      double f = MO.factor;
      // This succeeds only when the API returns 0. MO.factor converts the model's lengths into the
      // analysis program's units.
      return (Model.PropFrame.SetPipe(Name, MatProp, d * f, t * f, Color, Notes, GUID) == 0);
    }
    /// <summary>
    /// All lengths, including R1 and R2, are multiplied by scale before the call, and only a return
    /// code of 0 counts as success.
    /// </summary>
    internal override bool SetConcrete(CSiAPIv1.cSapModel Model, string Name, string MatProp, string pattern, string PieceName, int Color, double R1, double R2, double R3, double scale) {
      int n = Model.PropFrame.SDShape.SetPipe(Name, ref MatProp, pattern, PieceName, R1 * scale, R2 * scale, Color, d * scale, t * scale);
      return (n == 0);
    }
    /// <summary>
    /// Read-only; thickness can only be set through the constructors.
    /// </summary>
    public double t { get { return mThickness; }  }
    /// <summary>
    /// The base constructor copies the shared fields, and this one adds the thickness on top.
    /// </summary>
    internal StructCHSProperties(StructCHSProperties inp) : base(inp) { 
      mThickness = inp.mThickness;
    }
    /// <summary>
    /// Each constant is filled only while it is still zero, so values loaded from a catalogue
    /// through the dims constructor are kept.
    /// </summary>
    public override void computeAttributes() {
      // Ring area is π(D² − (D − 2t)²)/4; for D = 0.1 and t = 0.005 the inner diameter is 0.09 and
      // A = π(0.01 − 0.0081)/4 ≈ 0.001492.
      if (this.A == 0)
        this.A = Math.PI * (Math.Pow(mDiameter, 2) - Math.Pow(mDiameter - 2 * mThickness, 2)) / 4;
      // A circle is symmetric, so both second moments get the same value π(D⁴ − (D − 2t)⁴)/64, and
      // a zero in either one overwrites both.
      if (Iyy == 0 || Izz == 0) Iyy = Izz = Math.PI * (Math.Pow(mDiameter, 4) - Math.Pow(mDiameter - 2 * mThickness, 4)) / 64;
      // This is the thin-wall torsion constant, using the mean diameter mDiameter − mThickness.
      if (It == 0) It = Math.PI * Math.Pow(mDiameter - mThickness, 3) * mThickness / 4;
      // Each shear area is taken as half the gross area, and it is computed after A so that a
      // freshly derived A is used.
      if (Asy == 0 || Asz == 0) Asy = Asz = 0.5 * A;
    }
    public StructCHSProperties()
      : base() {
    }
    public StructCHSProperties(string name, double diam, double thickness)
      : base(name, diam) {
      mThickness = thickness;
    }
    /// <summary>
    /// Drops the first three characters without checking them, splits on 'X' and needs exactly two
    /// numbers, divided by 1000; for example "CHS114.3X6" gives d = 0.1143 and t = 0.006. Strings
    /// shorter than three characters make Substring throw, and any other mismatch returns null.
    /// </summary>
    public static new StructCHSProperties TryParse(string str) {
      string[] words = str.Substring(3, str.Length - 3).Split('X');
      if (words.Length == 2) {
        double d, t;
        if (double.TryParse(words[0], NumberStyles.Any, valleBex.niDOT, out d))
          if (double.TryParse(words[1], NumberStyles.Any, valleBex.niDOT, out t))
            return new StructCHSProperties(str, d / 1000, t / 1000);
      }
      return null;
    }

    /// <summary>
    /// dims order is diameter, thickness, A, Iyy, Izz, It, so at least six entries are needed; Asy
    /// and Asz stay zero for computeAttributes to fill.
    /// </summary>
    public StructCHSProperties(string name, double[] dims):base() {
      mName = name;
      mDiameter = dims[0];
      mThickness = dims[1];
      A = dims[2];
      Iyy = dims[3];
      Izz = dims[4];
      It = dims[5];
    }
    /// <summary>
    /// Interpolates only the diameter linearly: scale 0 keeps this one and 1 gives sect2's, so D
    /// 0.1 to 0.2 at 0.25 gives 0.125. Thickness stays this section's, and a sect2 that is not a
    /// CHS makes the cast throw.
    /// </summary>
    public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale) {
        StructCHSProperties tmp = (StructCHSProperties)sect2;
        return new StructCHSProperties("", mDiameter + (tmp.mDiameter - mDiameter) * scale, mThickness);
    }
    /// <summary>
    /// Scales the diameter but keeps the wall thickness.
    /// </summary>
    public override StructBaseProperties extrapSect2d(double scale) {
      return new StructCHSProperties("", mDiameter * scale, mThickness);
    }
    /// <summary>
    /// Unlike extrapSect2d, this scales thickness too, so the result is a uniform enlargement.
    /// </summary>
    public override StructBaseProperties scale(double scale) {
      return new StructCHSProperties("", mDiameter * scale, mThickness * scale);
    }
    /// <summary>
    /// Outer circle of radius D/2 centred at the origin in the YZ plane (x = 0), defined by three
    /// points on it.
    /// </summary>
    protected override void genGeomXSectWorker(bool forceSecCentroid, double tol) {
      Rhino.Geometry.ArcCurve circle = new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Circle(new Rhino.Geometry.Point3d(0, -mDiameter / 2, 0), new Rhino.Geometry.Point3d(0, mDiameter / 2, 0), new Rhino.Geometry.Point3d(0, 0, mDiameter / 2)));
      // The inner circle is added only for a positive thickness when the document's simple-profile
      // option is off; otherwise the section is a solid disc.
      if (mThickness > 0 && !StructureModel.mDocOptions.optSimpleProfiles) {
        Rhino.Geometry.Curve circle2 = new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Circle(new Rhino.Geometry.Point3d(0, -mDiameter / 2 + mThickness, 0), new Rhino.Geometry.Point3d(0, mDiameter / 2 - mThickness, 0), new Rhino.Geometry.Point3d(0, 0, mDiameter / 2 - mThickness)));
        List<Rhino.Geometry.Curve> l1 = new List<Rhino.Geometry.Curve>(new Rhino.Geometry.Curve[] { circle, circle2 });
        mGeom = calcXSectFromCurve(l1, null, forceSecCentroid, tol);
      } else {
        List<Rhino.Geometry.Curve> l1 = new List<Rhino.Geometry.Curve>(new Rhino.Geometry.Curve[] { circle });
        mGeom = calcXSectFromCurve(l1, null, forceSecCentroid, tol);
      }
    }
    /// <summary>
    /// Approximates the circle by an octagon of vertices at 45° steps, where h2 = r·cos45°; for D =
    /// 0.2, hx = 0.1 and h2 ≈ 0.0707.
    /// </summary>
    internal override bool wireframeMesh(double secPlaneZ, ref Rhino.Geometry.Mesh massMesh, ref Rhino.Geometry.Mesh areaMesh,
                                                       ref Rhino.Geometry.Mesh massMeshNoHoles, ref Rhino.Geometry.Mesh areaMeshNoHoles) {
      List<Rhino.Geometry.Point3d> verts = new List<Rhino.Geometry.Point3d>(4);
      double hx = mDiameter / 2, h2 = hx * Math.Cos(Math.PI / 4);
      verts.Add(new Rhino.Geometry.Point3d(0, 0, hx));
      verts.Add(new Rhino.Geometry.Point3d(0, h2, h2));
      verts.Add(new Rhino.Geometry.Point3d(0, hx, 0));
      verts.Add(new Rhino.Geometry.Point3d(0, h2, -h2));
      verts.Add(new Rhino.Geometry.Point3d(0, 0, -hx));
      verts.Add(new Rhino.Geometry.Point3d(0, -h2, -h2));
      verts.Add(new Rhino.Geometry.Point3d(0, -hx, 0));
      verts.Add(new Rhino.Geometry.Point3d(0, -h2, h2));
      // Index pairs give the closed edge loop 0–1, 1–2 … 7–0.
      List<int> bounds = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 0 });

      StructBaseProperties.StructSectMesh smesh = new StructBaseProperties.StructSectMesh(verts, new List<int>(), bounds);
      // The empty polygon list leaves only the outer boundary, so the area mesh is a filled
      // octagon.
      areaMesh = GeomXsect.genMesh(smesh, 1);
      // DuplicateMesh gives the no-holes variant its own copy rather than a shared reference.
      areaMeshNoHoles = areaMesh.DuplicateMesh();
      verts.Clear();
      verts.Add(new Rhino.Geometry.Point3d(0, 0, hx));
      verts.Add(new Rhino.Geometry.Point3d(0, h2, h2));
      verts.Add(new Rhino.Geometry.Point3d(0, hx, 0));
      verts.Add(new Rhino.Geometry.Point3d(0, h2, -h2));
      verts.Add(new Rhino.Geometry.Point3d(0, 0, -hx));
      verts.Add(new Rhino.Geometry.Point3d(0, -h2, -h2));
      verts.Add(new Rhino.Geometry.Point3d(0, -hx, 0));
      verts.Add(new Rhino.Geometry.Point3d(0, -h2, h2));
      // Inner octagon vertices 8–15 use the radius reduced by the thickness; with D = 0.2 and t =
      // 0.01 that is hx = 0.09 and h2 ≈ 0.0636.
      hx -= mThickness;
      h2 = hx * Math.Cos(Math.PI / 4);
      verts.Add(new Rhino.Geometry.Point3d(0, 0, hx));
      verts.Add(new Rhino.Geometry.Point3d(0, h2, h2));
      verts.Add(new Rhino.Geometry.Point3d(0, hx, 0));
      verts.Add(new Rhino.Geometry.Point3d(0, h2, -h2));
      verts.Add(new Rhino.Geometry.Point3d(0, 0, -hx));
      verts.Add(new Rhino.Geometry.Point3d(0, -h2, -h2));
      verts.Add(new Rhino.Geometry.Point3d(0, -hx, 0));
      verts.Add(new Rhino.Geometry.Point3d(0, -h2, h2));
      // Eight quads, each joining outer edge i,i+1 to inner vertices i+9,i+8, with the last quad
      // 7,0,8,15 wrapping around to close the ring.
      List<int> indexPolys = new List<int>(new int[] { 0, 1, 9, 8, 1, 2, 10, 9, 2, 3, 11, 10, 3, 4, 12, 11, 4, 5, 13, 12, 5, 6, 14, 13, 6, 7, 15, 14, 7, 0, 8, 15 });
      // Two closed loops, the outer 0–7 and the inner 8–15, mark the ring's boundaries.
      bounds = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 0, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13, 14, 14, 15, 15, 8 });
      smesh = new StructBaseProperties.StructSectMesh(verts, indexPolys, bounds);
      massMesh = GeomXsect.genMesh(smesh, 1);
      massMeshNoHoles = massMesh.DuplicateMesh();
      return true;
    }

    public override String ToString() {
      // Catalogue sections show their stored name; others show the diameter and thickness.
      return mIsCatalogue ? mName : ("CHS D== " + mDiameter.ToString(valleBex.ni) + ", t == " + mThickness.ToString(valleBex.ni));
    }
    internal override ZenviNia.Ifc.IfcProfileDef GenerateIfc(ZenviNia.Ifc.DatabaseIfc model, string name, double scale, List<int> steptype) {
      // The IFC hollow circle profile takes a radius, hence d / 2, and both lengths are scaled.
      var prof = new ZenviNia.Ifc.IfcCircleHollowProfileDef(model, name, d / 2 * scale, t * scale);
      steptype.Add(prof.StepId);
      return prof;
    }
  }

  public class StructChannelProperties : StructBasePropertiesTypPerim
  {
    /// <summary>
    /// The root radius is the web-to-flange fillet, the toe radius is the flange-tip fillet, the
    /// flange angle is an inner-face slope in degrees, and mSlopePivotY is the y coordinate the
    /// slope turns about. An angle of 0 means parallel flanges.
    /// </summary>
    internal double mRootRadius, mToeRadius, mFlangeAngle, mSlopePivotY;

    internal override string GetCatalogueFile() {
      // The field order here is h, b, tf, tw, while ToString and the string constructor use tw
      // before tf.
      return "CHANNEL" + h.ToString(valleBex.ni) + "X" + b.ToString(valleBex.ni) + "X" + tf.ToString(valleBex.ni) + "X" + tw.ToString(valleBex.ni);
    }
    internal override bool getProperty(CSiAPIv1.cSapModel Model, string Name, string MatProp, int Color, string Notes,
                                                       string GUID, StructureAnalysisModel.BakeOptions MO, StructureAnalysisModel.BakeFactory SBF) {
      double f = MO.factor;
      // Passes depth, width, flange thickness and web thickness, all multiplied by the unit
      // factor; a return of 0 means success.
      return (Model.PropFrame.SetChannel(Name, MatProp, h * f, b * f, tf * f, tw * f, Color, Notes, GUID) == 0);
    }
    internal override bool SetConcrete(CSiAPIv1.cSapModel Model, string Name, string MatProp, string pattern, string PieceName, int Color, double R1, double R2, double R3, double scale) {
      int n = Model.PropFrame.SDShape.SetChannel(Name, ref MatProp, pattern, PieceName, R1 * scale, R2 * scale, R3, Color, h * scale, b * scale, tf * scale, tw * scale);
      return (n == 0);
    }
    /// <summary>
    /// Root radius, read-only.
    /// </summary>
    public double r { get { return mRootRadius; } }
    /// <summary>
    /// Toe radius, read-only.
    /// </summary>
    public double er { get { return mToeRadius; } }
    public StructChannelProperties() : base("") { }
    /// <summary>
    /// mh, mb, mTW and mTF are base fields read back through h, b, tw and tf; the radii and flange
    /// angle stay zero, which selects sharp parallel flanges.
    /// </summary>
    public StructChannelProperties(string name, double depth, double width, double webThick, double flangeThick)
      : base(name) {
      mh = depth;
      mb = width;
      mTW = webThick;
      mTF = flangeThick;
    }
    /// <summary>
    /// On top of what the base constructor copies, this takes the thicknesses, both radii, the
    /// flange angle and the slope pivot from inp.
    /// </summary>
    internal StructChannelProperties(StructChannelProperties inp) : base(inp) {
      mTW = inp.tw; mTF = inp.tf; mRootRadius = inp.mRootRadius; mToeRadius = inp.mToeRadius; mFlangeAngle = inp.mFlangeAngle; mSlopePivotY = inp.mSlopePivotY;
    }
    public StructChannelProperties(string name, double depth, double width, double webThick, double flangeThick, double rootRadius, double toeRadius)
      : this(name, depth, width, webThick, flangeThick) {
      mRootRadius = rootRadius; mToeRadius = toeRadius;
    }
    public StructChannelProperties(string name, double depth, double width, double webThick, double flangeThick, double rootRadius, double toeRadius, double flangeAngle)
      : this(name, depth, width, webThick, flangeThick, rootRadius, toeRadius) {
      mFlangeAngle = flangeAngle;
    }
    
    /// <summary>
    /// Skips the first two characters, splits on 'X' and reads depth, width, web and flange
    /// thickness in thousandths; text "200X75X6X9" gives 0.2, 0.075, 0.006 and 0.009. Fewer than
    /// four parts or bad numbers make it throw.
    /// </summary>
    internal StructChannelProperties(string name) : base("") {
      mName = name;
      string[] dims = name.Substring(2, name.Length - 2).Split('X');
      mh = double.Parse(dims[0], valleBex.ni) / 1000;
      mb = double.Parse(dims[1], valleBex.ni) / 1000;
      mTW = double.Parse(dims[2], valleBex.ni) / 1000;
      mTF = double.Parse(dims[3], valleBex.ni) / 1000;
    }
    /// <summary>
    /// dims holds h, b, tw, tf, root radius and toe radius; with more than six entries both [6]
    /// angle and [7] pivot are read, so such an array needs eight.
    /// </summary>
    internal StructChannelProperties(string name, double[] dims) : base(name) {
      mh = dims[0]; mb = dims[1]; mTW = dims[2]; mTF = dims[3]; mRootRadius = dims[4];
      mToeRadius = dims[5]; if (dims.Length > 6) {
        mFlangeAngle = dims[6];
        mSlopePivotY = dims[7];
      }
    }

    /// <summary>
    /// Interpolates depth and width linearly toward sect2 while keeping this section's thicknesses;
    /// the radii, angle and pivot of the result stay zero.
    /// </summary>
    public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale) {
        StructChannelProperties tmp = (StructChannelProperties)sect2;
        return new StructChannelProperties("", h + (tmp.h - h) * scale, b + (tmp.b - b) * scale, tw, tf);
    }

    /// <summary>
    /// Scales depth and width only; thicknesses are kept and the fillet and slope data are not
    /// carried over.
    /// </summary>
    public override StructBaseProperties extrapSect2d(double scale) {
      return new StructChannelProperties("", h * scale, b * scale, tw, tf);
    }
    public override StructBaseProperties scale(double scale) {
      // Every length, including the radii and the slope pivot, is scaled, while the angle is left
      // alone because an angle does not change with size.
      return new StructChannelProperties("", h * scale, b * scale, tw * scale, tf * scale, mRootRadius * scale, mToeRadius * scale, mFlangeAngle) { mSlopePivotY = mSlopePivotY * scale };
    }
    protected override void genGeomXSectWorker(bool forceSecCentroid, double tol) {
      // The filleted outline is passed as the first curve list and the sharp-cornered outline as
      // the second.
      Rhino.Geometry.Curve pl1Curve = getCurve(true), pl2Curve = getCurve(false);
      List<Rhino.Geometry.Curve> l1 = new List<Rhino.Geometry.Curve>(new Rhino.Geometry.Curve[] { pl1Curve });
      List<Rhino.Geometry.Curve> l2 = new List<Rhino.Geometry.Curve>(new Rhino.Geometry.Curve[] { pl2Curve });
      mGeom = calcXSectFromCurve(l1, l2, forceSecCentroid, tol);
    }
    /// <summary>
    /// Returns a closed outline in the YZ plane centred on the bounding box, with the web on the −Y
    /// side and the flanges reaching to +Y; fillets false forces sharp corners.
    /// </summary>
    protected virtual Rhino.Geometry.Curve getCurve(bool fillets) {
      Rhino.Geometry.Curve pl;
      if (mFlangeAngle == 0) {
        // Nine points trace the outer top, back and bottom edges, then the bottom tip, the inner
        // bottom corner, the inner top corner and the top tip, repeating the first point to close.
        if (fillets == false || (mToeRadius == 0 && mRootRadius == 0))
          pl = new Rhino.Geometry.PolylineCurve(new List<Rhino.Geometry.Point3d>() { new Rhino.Geometry.Point3d(0, b / 2, h / 2),
           new Rhino.Geometry.Point3d(0, -b / 2, h / 2), new Rhino.Geometry.Point3d(0, -b / 2, -h / 2), new Rhino.Geometry.Point3d(0, b / 2, -h / 2),
           new Rhino.Geometry.Point3d(0, b / 2, -h / 2 + tf), new Rhino.Geometry.Point3d(0, -b / 2 + tw, -h / 2 + tf), new Rhino.Geometry.Point3d(0, -b / 2 + tw, h / 2 - tf),
           new Rhino.Geometry.Point3d(0, b / 2, h / 2 - tf), new Rhino.Geometry.Point3d(0, b / 2, h / 2) });
        else {
          // p1 and p2 alternate as the running end point so each segment starts where the previous
          // one ended.
          Rhino.Geometry.PolyCurve tmppl = new Rhino.Geometry.PolyCurve();
          Rhino.Geometry.Point3d p1 = new Rhino.Geometry.Point3d(0, b / 2, h / 2), p2;
          tmppl.Append(new Rhino.Geometry.Line(p1, p2 = new Rhino.Geometry.Point3d(0, -b / 2, h / 2)));
          tmppl.Append(new Rhino.Geometry.Line(p2, p1 = new Rhino.Geometry.Point3d(0, -b / 2, -h / 2)));
          tmppl.Append(new Rhino.Geometry.Line(p1, p2 = new Rhino.Geometry.Point3d(0, b / 2, -h / 2)));
          // The Arc constructor takes a start point, a start tangent and an end point; the bottom
          // toe arc starts heading +Z up the tip and ends on the inner flange face.
          if (mToeRadius == 0) tmppl.Append(new Rhino.Geometry.Line(p2, p2 = new Rhino.Geometry.Point3d(0, b / 2, -h / 2 + tf)));
          else {
            tmppl.Append(new Rhino.Geometry.Line(p2, p1 = new Rhino.Geometry.Point3d(0, b / 2, -h / 2 + tf - mToeRadius)));
            tmppl.Append(new Rhino.Geometry.Arc(p1, Rhino.Geometry.Vector3d.ZAxis, p2 = new Rhino.Geometry.Point3d(0, b / 2 - mToeRadius, -h / 2 + tf)));
          }
          if (mRootRadius == 0) {
            tmppl.Append(new Rhino.Geometry.Line(p2, p1 = new Rhino.Geometry.Point3d(0, -b / 2 + tw, -h / 2 + tf)));
            tmppl.Append(new Rhino.Geometry.Line(p1, p2 = new Rhino.Geometry.Point3d(0, -b / 2 + tw, h / 2 - tf)));
          } else {
            // The root fillet runs along the flange face to tw + rootRadius from the back, turns
            // with start tangent −Y onto the web face, then climbs to the mirrored point where z
            // is negated.
            tmppl.Append(new Rhino.Geometry.Line(p2, p1 = new Rhino.Geometry.Point3d(0, -b / 2 + tw + mRootRadius, -h / 2 + tf)));
            tmppl.Append(new Rhino.Geometry.Arc(p1, new Rhino.Geometry.Vector3d(0, -1, 0), p2 = new Rhino.Geometry.Point3d(0, -b / 2 + tw, -h / 2 + tf + mRootRadius)));
            tmppl.Append(new Rhino.Geometry.Line(p2, p1 = new Rhino.Geometry.Point3d(0, p2.Y, -p2.Z)));
            tmppl.Append(new Rhino.Geometry.Arc(p1, Rhino.Geometry.Vector3d.ZAxis, p2 = new Rhino.Geometry.Point3d(0, -b / 2 + tw + mRootRadius, h / 2 - tf)));
          }
          // Top tip treatment mirrors the bottom: a sharp corner, or a line and an arc rising to
          // the flange tip.
          if (mToeRadius == 0) tmppl.Append(new Rhino.Geometry.Line(p2, p2 = (new Rhino.Geometry.Point3d(0, b / 2, h / 2 - tf))));
          else {
            tmppl.Append(new Rhino.Geometry.Line(p2, p1 = new Rhino.Geometry.Point3d(0, b / 2 - mToeRadius, h / 2 - tf)));
            tmppl.Append(new Rhino.Geometry.Arc(p1, Rhino.Geometry.Vector3d.YAxis, p2 = new Rhino.Geometry.Point3d(0, b / 2, h / 2 - tf + mToeRadius)));
          }
          // Closes the loop at the start point (b/2, h/2).
          tmppl.Append(new Rhino.Geometry.Line(p2, new Rhino.Geometry.Point3d(0, b / 2, h / 2)));
          pl = tmppl;
        }
      } else {
        // The radii are saved and zeroed when fillets are off so the fillet searches use radius 0;
        // they are restored at the end, which must stay after every use.
        double hold = mToeRadius, hold2 = mRootRadius;
        if (fillets == false) { mToeRadius = 0; mRootRadius = 0; }
        Rhino.Geometry.Point3d pt;
        Rhino.Geometry.PolyCurve tmppl = new Rhino.Geometry.PolyCurve();
        tmppl.Append(new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(0, -b / 2, -h / 2), pt = new Rhino.Geometry.Point3d(0, b / 2, -h / 2)));
        // l1 is the flange-tip edge up to the unsloped inner height, and pl2 is the inner flange
        // face, run on to y = b so it still crosses the tip edge after being tilted.
        Rhino.Geometry.Curve l1 = new Rhino.Geometry.LineCurve(pt, new Rhino.Geometry.Point3d(0, b / 2, -h / 2 + tf));
        Rhino.Geometry.Curve pl2 = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(0, -b / 2, -h / 2 + tf), new Rhino.Geometry.Point3d(0, b, -h / 2 + tf));
        Rhino.Geometry.Point3d ptTrans = new Rhino.Geometry.Point3d(0, mSlopePivotY, -h / 2 + tf);
        // This tilts the inner flange face by mFlangeAngle degrees, rotating about the X axis around the
        // point at y = mSlopePivotY on the unsloped inner face. A value of 0 for mFlangeAngle takes the
        // parallel-flange branch instead, so this code only runs for tapered flanges.
        pl2.Transform(Rhino.Geometry.Transform.Rotation(-mFlangeAngle * Math.PI / 180, Rhino.Geometry.Vector3d.XAxis, ptTrans));
        double t1 = 0, t2 = 0; Rhino.Geometry.Plane pln;
        // Only the lower half is built from the fillet points; t1 and t2 are the parameters on l1
        // and pl2 where a fillet of mToeRadius touches them.
        if (Rhino.Geometry.Curve.GetFilletPoints(l1, pl2, mToeRadius, l1.Domain.Min, pl2.Domain.Min, out t1, out t2, out pln)) {
          Rhino.Geometry.Line l = new Rhino.Geometry.Line(pt, l1.PointAt(t1)); tmppl.Append(l);
          Rhino.Geometry.Arc arc = new Rhino.Geometry.Arc(l1.PointAt(t1), Rhino.Geometry.Vector3d.ZAxis, pt = pl2.PointAt(t2)); tmppl.Append(arc);
          // pl3 is the inner web face over the full depth, and the root fillet between it and the
          // sloped face is found at t3 and t4.
          Rhino.Geometry.Curve pl3 = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(0, -b / 2 + tw, -h / 2), new Rhino.Geometry.Point3d(0, -b / 2 + tw, h / 2));
          double t3, t4;Rhino.Geometry.Curve.GetFilletPoints(pl3, pl2, mRootRadius, pl3.Domain.Mid, pl2.Domain.Mid, out t3, out t4, out pln);
          Rhino.Geometry.Line l2 = new Rhino.Geometry.Line(pt, pl2.PointAt(t4));
          Rhino.Geometry.Point3d pp = pl3.PointAt(t3);
          tmppl.Append(l2);
          // arc2 runs from the web to the sloped face; arc3 is the same arc rebuilt from end to
          // start so the lower path runs from the flange face to the web.
          Rhino.Geometry.Arc arc2 = new Rhino.Geometry.Arc(pp, new Rhino.Geometry.Vector3d(0, 0, -1), pl2.PointAt(t4)),arc3=new Rhino.Geometry.Arc(arc2.EndPoint, arc2.MidPoint, arc2.StartPoint);tmppl.Append(arc3);
          // Mirroring across the WorldXY plane negates z, so the upper half is made from the lower
          // pieces taken in reverse order.
          Rhino.Geometry.Transform x = Rhino.Geometry.Transform.Mirror(Rhino.Geometry.Plane.WorldXY);
          Rhino.Geometry.Line l3 = new Rhino.Geometry.Line(pp, new Rhino.Geometry.Point3d(0, pp.Y, -pp.Z)); tmppl.Append(l3);
          arc2.Transform(x); tmppl.Append(arc2);
          Rhino.Geometry.Line l4 = new Rhino.Geometry.Line(pl2.PointAt(t4), pt); l4.Transform(x); tmppl.Append(l4);
          Rhino.Geometry.Arc arc4 = new Rhino.Geometry.Arc(arc.EndPoint, arc.MidPoint, arc.StartPoint); arc4.Transform(x);
          tmppl.Append(arc4);
          // l5 reverses the tip line so that, once mirrored, it ends at the top corner (b/2, h/2),
          // where the next segment starts.
          Rhino.Geometry.Line l5 = new Rhino.Geometry.Line(l.To, l.From);
          l5.Transform(x);
          tmppl.Append(l5);
        }
        mRootRadius = hold2; mToeRadius = hold;
        // The top and back outer edges close the loop back to (−b/2, −h/2).
        tmppl.Append(new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(0, b / 2, h / 2), pt = new Rhino.Geometry.Point3d(0, -b / 2, h / 2)));
        tmppl.Append(new Rhino.Geometry.Line(pt, new Rhino.Geometry.Point3d(0, -b / 2, -h / 2)));
        pl = tmppl;
      }
      return pl;
    }
    internal override bool wireframeMesh(double secPlaneZ, ref Rhino.Geometry.Mesh massMesh, ref Rhino.Geometry.Mesh areaMesh,
                                                       ref Rhino.Geometry.Mesh massMeshNoHoles, ref Rhino.Geometry.Mesh areaMeshNoHoles) {
      // Uses only the eight sharp corners, ignoring fillets and taper; −hwy is the inner web face
      // at −b/2 + tw, and ±htz are the inner flange faces.
      double hy = b / 2, hz = h / 2, hwy = b / 2 - tw, htz = h / 2 - tf;
      List<Rhino.Geometry.Point3d> verts = new List<Rhino.Geometry.Point3d>(8);
      verts.Add(new Rhino.Geometry.Point3d(0, hy, hz));
      verts.Add(new Rhino.Geometry.Point3d(0, -hy, hz));
      verts.Add(new Rhino.Geometry.Point3d(0, -hy, -hz));
      verts.Add(new Rhino.Geometry.Point3d(0, hy, -hz));
      verts.Add(new Rhino.Geometry.Point3d(0, hy, -htz));
      verts.Add(new Rhino.Geometry.Point3d(0, -hwy, -htz));
      verts.Add(new Rhino.Geometry.Point3d(0, -hwy, htz));
      verts.Add(new Rhino.Geometry.Point3d(0, hy, htz));

      // Three quads: the top flange, the web and the bottom flange.
      List<int> indexPolys = new List<int>(new int[] { 0, 1, 6, 7, 1, 2, 5, 6, 2, 3, 4, 5 });
      List<int> bounds = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 0 });
      StructBaseProperties.StructSectMesh smesh = new StructBaseProperties.StructSectMesh(verts, indexPolys, bounds);
      massMesh = GeomXsect.genMesh(smesh, 1);
      // An empty polygon list with the same boundary gives the outline-only area mesh.
      smesh = new StructBaseProperties.StructSectMesh(verts, new List<int>(), bounds);
      areaMesh = GeomXsect.genMesh(smesh, 1);
      areaMeshNoHoles = areaMesh.DuplicateMesh();
      massMeshNoHoles = massMesh.DuplicateMesh();
      return true;
    }

    public override String ToString() {
      // Non-catalogue sections list depth, width, web thickness and flange thickness in that
      // order.
      return mIsCatalogue ? mName : "C == " + h.ToString(valleBex.ni) + "X" + b.ToString(valleBex.ni) + "X" + tw.ToString(valleBex.ni) + "X" +  tf.ToString(valleBex.ni);
    }
    internal override ZenviNia.Ifc.IfcProfileDef GenerateIfc(ZenviNia.Ifc.DatabaseIfc model, string name, double scale, List<int> steptype) {
      // The IFC U-shape takes depth, width, web thickness and flange thickness, each multiplied by
      // scale.
      var prof = new ZenviNia.Ifc.IfcUShapeProfileDef(model, name, h * scale, b * scale, tw * scale, tf * scale);
      // IFC's fillet radius is the root radius mRootRadius, and its edge radius is the toe radius mToeRadius.
      prof.FilletRadius = mRootRadius * scale;
      prof.EdgeRadius = mToeRadius * scale;
      steptype.Add(prof.StepId);
      return prof;
    }
  }

}
