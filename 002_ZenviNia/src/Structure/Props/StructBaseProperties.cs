/*
 * Holds the shared scalar values of a structural cross-section and turns text, IFC profile
 * definitions and planar curves into concrete section objects. Parse is the main entry point. It
 * tries IFC STEP or JSON text first, then a long chain of name patterns, then '|'-separated
 * descriptions handed to GetParts, and finally the static StructureModel.mCatalogue, retrying with
 * trimmed text. GetBaseProperties maps each IFC profile type to a matching section class, and
 * GenerateIfc with doSecProps writes the values back out. Geometry queries go through mGeom: some
 * methods build it on demand through genGeomXSect and the overridable genGeomXSectWorker, while
 * others return null or false when it is absent. Many members are virtual, and their base versions
 * return null, false or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Structure;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using System.Drawing;
using Rhino;
using Rhino.Collections;
using GH_IO;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.SectionCatalogue;
using ZenviNia.Structure.StructSections;

namespace ZenviNia.Structure.Props
{
  /// <summary>
  /// Base for all the section kinds dispatched in this class. It stores scalar section values in
  /// public fields and routes shape-specific work through virtual methods.
  /// </summary>
  public class StructBaseProperties
  {
    /// <summary>
    /// Starts as identity. GetBaseProperties replaces it with the operator transform of an IFC
    /// derived profile, and the copy constructor takes the source value only when that value is
    /// valid.
    /// </summary>
    internal Transform mTransform = Rhino.Geometry.Transform.Identity;
    /// <summary>
    /// Stays null until built. Face, Profile and getOuterProfileCurveSI build it on demand, while
    /// Rotate, Transform, GetBrepSect, GetBrep, getMesh and getProfileCurvesSI report failure or
    /// null when it is missing.
    /// </summary>
    public GeomXsect mGeom;
    /// <summary>
    /// Parse sets this when the catalogue holds a section with the IFC profile's name, and the copy
    /// constructor carries it over.
    /// </summary>
    public bool mIsCatalogue;
    public string CatagogueGroup = "";
    public bool mIsExplicit;
    protected GeomXsect xSectionGeom;

    /// <summary>
    /// The base version returns an empty string.
    /// </summary>
    internal virtual string GetCatalogueFile()
    {
      return "";
    }

    /// <summary>
    /// Sends the section to the CSi model through PropFrame.SetGeneral, scaling each value by the
    /// power of options.factor that matches it: mh, mb, iy and iz by the factor; A, Asy and Asz by
    /// its square; the W values by its cube; It, Iyy and Izz by its fourth power. For a factor of
    /// 1000, an A of 0.01 becomes 10000 and an Iyy of 1e-6 becomes 1e6. A return code of zero
    /// counts as success, and any other code gives false.
    /// </summary>
    internal virtual bool getProperty(CSiAPIv1.cSapModel model, string label, string catalog, int color, string notes, string guid, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
    {
      double multiplier = options.factor;
      double multiplier2 = multiplier * multiplier;
      double multiplier4 = multiplier * multiplier * multiplier * multiplier;
      double multiplier3 = multiplier * multiplier * multiplier;
      if (model.PropFrame.SetGeneral(label, catalog, mh * multiplier, mb * multiplier, A * multiplier2, Asy * multiplier2, Asz * multiplier2, It * multiplier4, Iyy * multiplier4, Izz * multiplier4, Welyy * multiplier3, Welzz * multiplier3, Wplyy * multiplier3, Wplzz * multiplier3, iy * multiplier, iz * multiplier, color, notes, guid) == 0)
        return true;
      return false;
    }

    /// <summary>
    /// The base version only prints a message naming the material and the label, and reports
    /// failure for every input.
    /// </summary>
    internal virtual bool SetConcrete(CSiAPIv1.cSapModel model, string mLabel, string catalog, string mSteelMatLabel, string mSectMaterial, int choice, double cov, double rf, double fix1, double fix2)
    {
      valleBex.printMessage("Generic Property Type '" + mSectMaterial + "' not fully supported for sections of " + mLabel);
      return false;
    }

    /// <summary>
    /// Builds mGeom on demand when it is missing, then returns the section face as a Brep scaled by
    /// SolviFen.SolviFen.mScaleToCAD. It returns null when the geometry cannot be built or when
    /// GetBrepSect gives nothing.
    /// </summary>
    public Brep Face(double tol, IfcCardinalPointReference IP, bool fillets)
    {
      if (mGeom == null)
        genGeomXSect(false, tol);
      if (mGeom == null)
        return null;
      Brep ans = mGeom.GetBrepSect(IP, fillets);
      if (ans != null)
        ans.Scale(SolviFen.SolviFen.mScaleToCAD);
      return ans;
    }
    /// <summary>
    /// Uses the same on-demand build as Face, but returns the outer profile curve, scaled by
    /// mScaleToCAD.
    /// </summary>
    public Curve Profile(double tol, IfcCardinalPointReference IP, bool fillets)
    {
      if (mGeom == null)
        genGeomXSect(false, tol);
      if (mGeom == null)
        return null;
      Curve ans = mGeom.GetOuterProfileCurve(IP, fillets);
      ans.Scale(SolviFen.SolviFen.mScaleToCAD);
      return ans;
    }

    public string Title { get { return mName; } set { mName = value; } }
    /// <summary>
    /// Backing field for Title and ToString. It stays empty for constructors that do not set a
    /// name.
    /// </summary>
    protected string mName = "";
    internal StructBaseProperties(string name)
    {
      Title = name;
    }

    /// <summary>
    /// The six values set here are the same six that copy() transfers.
    /// </summary>
    public StructBaseProperties()
    {
      A = 0;
      Iyy = 0;
      Izz = 0;
      It = 0;
      Asy = 0;
      Asz = 0;
    }

    /// <summary>
    /// Chains to the name constructor and stores the six given values. mh, mb, the W values, iy and
    /// iz keep their defaults.
    /// </summary>
    internal StructBaseProperties(string name, double area, double Iyy, double Izz, double t, double Asy, double Asz) : this(name)
    {
      A = area;
      this.Iyy = Iyy;
      this.Izz = Izz;
      It = t;
      this.Asy = Asy;
      this.Asz = Asz;
    }
    /// <summary>
    /// Takes every dimension but no name, so Title stays empty. mh and mb come from the first two
    /// arguments.
    /// </summary>
    internal StructBaseProperties(double h, double b, double a, double Asy, double Asz, double t, double Iyy, double Izz, double Welyy, double Welzz, double Wplyy, double Wplzz, double iy, double iz)
    {
      mh = h;
      mb = b;
      A = a;
      this.Asy = Asy;
      this.Asz = Asz;
      It = t;
      this.Iyy = Iyy;
      this.Izz = Izz;
      this.Welyy = Welyy;
      this.Welzz = Welzz;
      this.Wplyy = Wplyy;
      this.Wplzz = Wplzz;
      this.iy = iy;
      this.iz = iz;
    }
    /// <summary>
    /// Only the fourteen-argument constructor sets these. getProperty passes them as the first two
    /// dimensions to SetGeneral.
    /// </summary>
    internal double mh, mb;
    public double ShearLength_y, ShearLength_z;
    public double Asy, Asz, weight, A, Iyy, Welyy, Wplyy, iy, Avz, Izz, Welzz, Wplzz, iz, ss, It, Iw;

    /// <summary>
    /// Turns a section description into a section object, or returns null. Text starting with '#'
    /// is read as an IFC2x3 STEP line, and text starting with '{' as IFC JSON; if either yields no
    /// profile, parsing falls through to the text rules below. The text is then normalised and
    /// matched against name patterns, '|'-separated descriptions and the catalogue. In several
    /// branches a malformed number makes double.Parse throw rather than return null.
    /// </summary>
    public static StructBaseProperties Parse(string def)
    {
      if (string.IsNullOrEmpty(def))
        return null;
      if (def[0] == '#')
      {
        IfcProfileDef pd = ParserIfc.parseLine(def, ReleaseVersion.IFC2x3, null) as IfcProfileDef;
        if (pd != null)
        {
          // scale returns null in the base class, so a section whose type does not override it
          // becomes null here, and the catalogue lookup below takes over.
          StructBaseProperties ans = GetBaseProperties(pd);
          if (ans != null)
            ans = ans.scale(SolviFen.SolviFen.mScaleFromCAD);
          if (ans == null)
          {
            // Falls back to a catalogue section with the profile's name, passed through scale with
            // the same CAD factor.
            ans = StructureModel.mCatalogue.FindSection(pd.Name);
            if (ans == null)
              return null;
            ans = ans.scale(SolviFen.SolviFen.mScaleFromCAD);
          }
          else if (StructureModel.mCatalogue.FindSection(pd.Name) != null)
            ans.mIsCatalogue = true;
          // The IFC profile name replaces any title set by the constructor or the catalogue.
          ans.Title = pd.Name;
          return ans;
        }
      }
      else if (def[0] == '{')
      {
        // JObject.Parse throws on malformed JSON rather than returning null.
        JObject jObject = JObject.Parse(def);
        if (jObject != null)
        {
          ModelView mv = ModelView.Ifc4NotAssigned;
          // A fresh database is created only to hold this one parsed object.
          DatabaseIfc db = new DatabaseIfc(false, mv);
          IfcProfileDef pd = db.ParseJsonObject<IfcProfileDef>(jObject);
          if (pd != null)
          {
            StructBaseProperties ans = GetBaseProperties(pd);
            if (ans != null)
              ans = ans.scale(SolviFen.SolviFen.mScaleFromCAD);
            if (ans == null)
            {
              ans = StructureModel.mCatalogue.FindSection(pd.Name);
              if (ans == null)
                return null;
            }
            else
            {
              // In the JSON branch a catalogue match replaces the computed section outright, and
              // the catalogue result is returned without scaling.
              StructBaseProperties ans2 = StructureModel.mCatalogue.FindSection(pd.Name);
              if (ans2 != null)
                ans = ans2;
            }
            ans.Title = pd.Name;
            return ans;
          }
        }
      }

      // Normalises the text before pattern matching: decimal commas become points, Q becomes Z,
      // TFI becomes WI and all spaces are removed. For example, "IPE 200,5" becomes "IPE200.5".
      string s = def.Replace(",", ".");
      s = s.Replace("Q", "Z");
      s = s.Replace("TFI", "WI");
      s = s.Replace(" ", "");
      s = s.Replace("  ", "");

      // Spaces were already removed above, so only '|' can split here. A string without '|' gives
      // one part and takes the single-token rules below.
      string[] parts = s.Split(" |".ToCharArray());
      // This default length factor is the same one chosen below when the second part mentions
      // "mm".
      double multiplier = 0.001;
      if (parts.Length == 1)
      {
        // A catalogue entry with the exact normalised name takes priority over every pattern.
        StructBaseProperties StructBaseProperties = StructureModel.mCatalogue.FindSection(s);
        if (StructBaseProperties != null)
          return StructBaseProperties;

        // Handles the plain "AxB" form. "200x100" splits at index 3 into height 200 and width 100,
        // giving StructRectProperties("", 0.1, 0.2). When the active Rhino document uses inches,
        // the factor is mScaleFromCAD instead. The check index > 0 rejects a leading 'x'.
        int index = s.IndexOf('x');
        if (index > 0 && double.TryParse(s.Substring(0, index), out double height) && double.TryParse(s.Substring(index + 1), out double width))
        {
          double multiplier2 = 0.001;
          Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
          if (doc != null && doc.ModelUnitSystem == UnitSystem.Inches)
            multiplier2 = SolviFen.SolviFen.mScaleFromCAD;
          return new StructRectProperties("", width * multiplier2, height * multiplier2);
        }
        // Drops the last three characters, which is the suffix. Only the
        // number is left.
        if (s.ToUpper().EndsWith("CHS") && double.TryParse(s.Substring(0, s.Length - 3).Trim(), out double diameter))
          return new StructCircProperties("", diameter * multiplier);
        // For a "CHS" prefix, the number is first read from index 4; if that fails, it is read
        // from index 5 after trimming. Each TryParse failure lets the next rule try.
        if (s.ToUpper().StartsWith("CHS") && double.TryParse(s.Substring(4), out double DD))
          return new StructCircProperties("", DD * multiplier);
        if (s.ToUpper().StartsWith("CHS") && double.TryParse(s.Substring(5).Trim(), out double DDD))
          return new StructCircProperties("", DDD * multiplier);
        // "DIA100" gives a circle from 100 times the factor, which is 0.1.
        if (s.StartsWith("DIA") && double.TryParse(s.Substring(3), out double DIA))
          return new StructCircProperties("", DIA * multiplier);

        // Strings of two characters or fewer skip every rule in this block and go straight to the
        // ".0" retry.
        if (s.Length > 2)
        {
          // ch keeps the last character examined by the digit scans, and the RHS rule further down
          // reads it again. It stays a space when no scan runs.
          char ch = ' ';
          int i = 3;
          // Handles "R" followed by digits, 'x' and digits. "R200x100" collects "200", sees 'x',
          // collects "100" and returns StructRectProperties("", 0.1, 0.2), with the second number
          // first.
          if (s[0] == 'R')
          {
            i = 1;
            if (char.IsDigit(s[i]))
            {
              string hs = "";
              string bs = "";
              for (; i < s.Length; i++)
              {
                ch = s[i];
                if (!char.IsDigit(ch))
                  break;
                hs += ch;
              }
              if (ch == 'x')
              {
                i++;
                int h, b;
                if (int.TryParse(hs, out h))
                {
                  for (; i < s.Length; i++)
                  {
                    ch = s[i];
                    if (!char.IsDigit(ch))
                      break;
                    bs += ch;
                  }
                  if (int.TryParse(bs, out b))
                    return new StructRectProperties("", b * multiplier, h * multiplier);
                }
              }
            }
          }
          bool applicable = false;
          if (s.StartsWith("CHSD"))
          {
            applicable = true;
            i = 5;
          }
          else if (s.StartsWith("CHSH"))
          {
            applicable = true;
            i = 4;
          }
          else if (s.StartsWith("CHSI") || s.StartsWith("CHSO"))
          {
            applicable = true;
            i = 2;
          }
          else if (s.StartsWith("CHSR"))
            applicable = true;
          else if (s.StartsWith("CHSW"))
          {
            applicable = true;
            i = 6;
          }
          if (applicable && i < s.Length && char.IsDigit(s[i]))
          {
            string hs = "";
            string bs = "";
            for (; i < s.Length; i++)
            {
              ch = s[i];
              if (!char.IsDigit(ch))
                break;
              hs += ch;
            }
            // Unlike the "R" rule, the first number here becomes the first constructor argument:
            // "CHSH100x200" gives StructRectProperties("", 0.1, 0.2).
            if (ch == 'x')
            {
              i++;
              int b;
              if (int.TryParse(hs, out b))
              {
                int h;
                for (; i < s.Length; i++)
                {
                  ch = s[i];
                  if (!char.IsDigit(ch))
                    break;
                  bs += ch;
                }
                if (int.TryParse(bs, out h))
                  return new StructRectProperties("", b * multiplier, h * multiplier);
              }
            }
          }
          // Splits the text after its first two characters on '-'. Four fields, or more with the
          // fifth equal to "P500", build an RHS from fields 0, 3, 1 and 3. double.Parse throws on
          // a field that is not a number.
          if (s.StartsWith("CHSR"))
          {
            string[] str = s.Substring(2).Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (str.Length == 4 || (str.Length > 4 && str[4] == "P500"))
              return new StructRHSProperties("", double.Parse(str[0], valleBex.ni) * multiplier,
                double.Parse(str[3], valleBex.ni) * multiplier, double.Parse(str[1], valleBex.ni) * multiplier,
                double.Parse(str[3], valleBex.ni) * multiplier);
          }
          // "D" plus digits gives a solid circle: "D50" gives diameter 0.05.
          if (s[0] == 'D' && char.IsDigit(s[1]))
          {
            double D = 0;
            if (double.TryParse(s.Substring(1), out D))
              return new StructCircProperties("", D * multiplier);
          }
          // The fields come from splitting on '-' after two characters, and the two numbers go to
          // StructCHSProperties as parsed, with no factor applied.
          if (s.StartsWith("HSS") || s.StartsWith("PIP") || s.StartsWith("PIG"))
          {
            parts = s.Substring(2).Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 1)
            {
              double D = 0, t = 0;
              if (double.TryParse(parts[0], out D) && double.TryParse(parts[1], out t))
                return new StructCHSProperties("", D, t);
            }
          }

          // Handles "U" plus three 'x' fields. "U100x50x5" gives 0.1 and 0.05, then 0.005 passed
          // twice for the last two arguments.
          if (s[0] == 'U' && char.IsDigit(s[1]))
          {
            string[] parts2 = s.Substring(1).Split("x".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts2.Length == 3)
            {
              double D = 0, B = 0, t = 0;
              if (double.TryParse(parts2[0], out D) && double.TryParse(parts2[1], out B) && double.TryParse(parts2[2], out t))
                return new StructChannelProperties("", D * multiplier, B * multiplier, t * multiplier, t * multiplier);
            }
          }
          // "L" with two fields repeats the first size for both of the first two arguments, so
          // "L50x5" gives 0.05, 0.05, 0.005 and 0.005. With three fields, the second field sets
          // the second argument.
          if (s[0] == 'L' && char.IsDigit(s[1]))
          {
            string[] parts2 = s.Substring(1).Split("x".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts2.Length == 2)
            {
              double d = 0, t = 0;
              if (double.TryParse(parts2[0], out d) && double.TryParse(parts2[1], out t))
                return new StructAngleProperties("", d * multiplier, d * multiplier, t * multiplier,
                  t * multiplier);
            }
            else if (parts2.Length == 3)
            {
              double d = 0, b = 0, t = 0;
              if (double.TryParse(parts2[0], out d) && double.TryParse(parts2[1], out b) && double.TryParse(parts2[2], out t))
                return new StructAngleProperties("", d * multiplier, b * multiplier, t * multiplier,
                  t * multiplier);
            }
          }
          if (s.StartsWith("70.0x7.0") || s.StartsWith("TUB80.0"))
          {
            string[] parts2 = s.Substring(3).Split("x".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts2.Length == 3)
            {
              double d = 0, b = 0, t = 0;
              if (double.TryParse(parts2[0], out d) && double.TryParse(parts2[1], out b) && double.TryParse(parts2[1], out t))
                return new StructAngleProperties("", d * multiplier, b * multiplier, t * multiplier,
                  t * multiplier);
            }
          }
          // A trailing "MM" in any case, with two 'x' fields, builds an angle the same way as the
          // two-field "L" rule, but keeps s as its name.
          if (s.EndsWith("MM", StringComparison.CurrentCultureIgnoreCase))
          {
            string[] parts2 = s.Substring(0, s.Length - 2).Split("x".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts2.Length == 2)
            {
              double d = 0, t = 0;
              if (double.TryParse(parts2[0], out d) && double.TryParse(parts2[1], out t))
                return new StructAngleProperties(s, d * multiplier, d * multiplier, t * multiplier, t * multiplier);
            }
          }
          // IPE text has four fields after the prefix once '-' and '/' become 'x'. The first
          // argument is field 0 plus twice field 3. For "IPE200x6x100x10" that is 0.2 + 2 × 0.01 =
          // 0.22, followed by 0.1, 0.006 and 0.01.
          if (s.StartsWith("IPE"))
          {
            parts = s.Substring(3).Replace("-", "x").Replace("/", "x").Split("x".ToCharArray());
            if (parts.Length == 4)
            {
              double h = double.Parse(parts[0], valleBex.ni) * multiplier, b = double.Parse(parts[1], valleBex.ni) * multiplier, bf = double.Parse(parts[2], valleBex.ni) * multiplier, tf = double.Parse(parts[3], valleBex.ni) * multiplier;
              return new StructIProperties("", h + 2 * tf, bf, b, tf, 0);
            }
          }
          // IPN text, and "W" followed by a digit, use the same four fields but pass them in the
          // order 0, 3, 1, 2 without adding anything to the first.
          if (s.StartsWith("IPN"))
          {
            parts = s.Substring(3).Replace("-", "x").Replace("/", "x").Split("x".ToCharArray());
            if (parts.Length == 4)
            {
              double h = double.Parse(parts[0], valleBex.ni) * multiplier, b = double.Parse(parts[1], valleBex.ni) * multiplier, t1 = double.Parse(parts[3], valleBex.ni) * multiplier, t2 = double.Parse(parts[2], valleBex.ni) * multiplier;
              return new StructIProperties("", h, t1, b, t2, 0);
            }
          }
          if (s.StartsWith("W") && char.IsDigit(s[1]))
          {
            parts = s.Substring(1).Replace("-", "x").Replace("/", "x").Split("x".ToCharArray());
            if (parts.Length == 4)
            {
              double h = double.Parse(parts[0], valleBex.ni) * multiplier, b = double.Parse(parts[1], valleBex.ni) * multiplier, t1 = double.Parse(parts[3], valleBex.ni) * multiplier, t2 = double.Parse(parts[2], valleBex.ni) * multiplier;
              return new StructIProperties("", h, t1, b, t2, 0);
            }
          }
          // Four bare 'x' fields are passed in the order 0, 1, 3, 2.
          if (char.IsDigit(s[0]))
          {
            parts = s.Split("x".ToCharArray());
            if (parts.Length == 4)
              return new StructIProperties("", double.Parse(parts[0], valleBex.ni) * multiplier, double.Parse(parts[1], valleBex.ni) * multiplier,
                double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[2], valleBex.ni) * multiplier, 0);
          }
          // The three 'x' fields start after seven characters, and the third is used for both
          // thickness arguments. Missing fields or non-numbers make this throw instead of letting
          // later rules try.
          if (s.StartsWith("SHS"))
          {
            parts = s.Substring(7).Split("x".ToCharArray());
            double h = double.Parse(parts[0], valleBex.ni) * multiplier, b = double.Parse(parts[1], valleBex.ni) *
              multiplier, t = double.Parse(parts[2], valleBex.ni) * multiplier;
            return new StructRHSProperties("", h, b, t, t);
          }
          if (s.StartsWith("QHS"))
          {
            parts = s.Substring(7).Split("x".ToCharArray());
            double h = double.Parse(parts[0], valleBex.ni) * multiplier, b = double.Parse(parts[1], valleBex.ni) *
              multiplier, t = double.Parse(parts[2], valleBex.ni) * multiplier;
            return new StructRHSProperties("", h, b, t, t);
          }
          // Uses the same three-field reading as SHS, starting right after "SQ".
          if (s.StartsWith("SQ"))
          {
            parts = s.Substring(2).Split("x".ToCharArray());
            double h = double.Parse(parts[0], valleBex.ni) * multiplier, b = double.Parse(parts[1], valleBex.ni) *
              multiplier, t = double.Parse(parts[2], valleBex.ni) * multiplier;
            return new StructRHSProperties("", h, b, t, t);
          }
          // Parses two '-' fields with NumberStyles.Currency, so the symbols and group separators
          // that style allows are accepted.
          if (s.StartsWith("RC"))
          {
            parts = s.Substring(2).Split("-".ToCharArray());
            double h = 0, b = 0;
            if (parts.Length > 1 && double.TryParse(parts[0], System.Globalization.NumberStyles.Currency, valleBex.ni, out h) && double.TryParse(parts[1], System.Globalization.NumberStyles.Currency, valleBex.ni, out b))
              return new StructCHSProperties("", h * multiplier, b * multiplier);
          }
          if (s.StartsWith("CHSF", true, System.Globalization.CultureInfo.CurrentCulture) && char.IsDigit(s[1]))
          {
            parts = s.Substring(1).Split("x".ToCharArray());
            double h = 0, b = 0;
            if (parts.Length > 1 && double.TryParse(parts[0], System.Globalization.NumberStyles.Currency, valleBex.ni, out h) && double.TryParse(parts[1], System.Globalization.NumberStyles.Currency, valleBex.ni, out b))
              return new StructCHSProperties("", h * multiplier, b * multiplier);
          }
          // Reads three '-' fields after five characters and passes them in the order 0, 2, 1.
          if (s.StartsWith("SB"))
          {
            parts = s.Substring(5).Split("-".ToCharArray());
            double h = double.Parse(parts[0], valleBex.ni) * multiplier;
            double b = double.Parse(parts[1], valleBex.ni) * multiplier;
            double t = double.Parse(parts[2], valleBex.ni) * multiplier;
            return new StructTaperProperties("", h, t, b);
          }
          // Finds the first digit from index 2 onward and reads five '-' fields. The leftover ch
          // decides the type: anything but 'P' gives an RHS, and 'P' gives a StructWeldedBox. When
          // no digit follows index 2, the scan runs past the end and throws.
          if (s.StartsWith("RHS") || s.StartsWith("SHR") || s.StartsWith("RHP") || s.StartsWith("CHSR") || s.StartsWith("SHS"))
          {
            int start = 2;
            while (!char.IsDigit(s[start]))
              start++;
            parts = s.Substring(start).Split("-".ToCharArray());
            if (parts.Length == 5)
            {
              double h = double.Parse(parts[4], valleBex.ni) * multiplier;
              double b = double.Parse(parts[1], valleBex.ni) * multiplier;
              double tf = double.Parse(parts[3], valleBex.ni) * multiplier;
              if (ch != 'P')
                return new StructRHSProperties("", double.Parse(parts[0], valleBex.ni) * multiplier,
                  tf, b, double.Parse(parts[2], valleBex.ni) * multiplier);
              return new StructWeldedBox("", double.Parse(parts[0], valleBex.ni) * multiplier,
                tf, tf - 2 * (h + b), b, double.Parse(parts[2], valleBex.ni) * multiplier);
            }
          }
          // A trailing "HSS" with 'x' fields gives a tube. The catch swallows parse errors so the
          // later rules can still run.
          if (s.EndsWith("HSS"))
          {
            parts = (s.Substring(0, s.Length - 3)).Split("x".ToCharArray());
            if (parts.Length > 1)
            {
              try
              {
                double D = double.Parse(parts[0], valleBex.ni), t = double.Parse(parts[1], valleBex.ni);
                return new StructCHSProperties("", D * multiplier, t * multiplier);
              }
              catch (Exception) { }
            }
          }
        }
        // Last single-token retry: removing ".0" turns "RHS100.0" into "RHS100". The retry runs
        // only when the text changed, so each call gets a shorter string and the recursion ends.
        string variation = s.Replace(".0", "");
        if (string.Compare(variation, s, true) != 0)
          return Parse(variation);
        return null;
      }
      // For multi-part text, the unit in the second part sets the length factor. The checks run in
      // order and later ones win, so text holding both "mm" and "in" ends up with 0.0254.
      if (parts[1].IndexOf("ft", StringComparison.CurrentCultureIgnoreCase) >= 0)
        multiplier = 12 * 0.0254;
      if (parts[1].IndexOf("mm", StringComparison.CurrentCultureIgnoreCase) >= 0)
        multiplier = 0.001;
      if (parts[1].IndexOf("in", StringComparison.CurrentCultureIgnoreCase) >= 0)
        multiplier = 0.0254;
      if (parts[1].IndexOf("'", StringComparison.CurrentCultureIgnoreCase) >= 0)
        multiplier = 12 * 0.0254;
      // The section kind name is the second part up to its first 'x' or 'X'.
      string[] toks = parts[1].Split(" xX".ToCharArray());
      string name = toks[0];
      // "tapered" with exactly one ':' builds a StructNonPrismaticProperties from two GetParts
      // results. One comes from the '|' parts, and the other from the '-' list after the colon,
      // prefixed with "tapered" and the name so that its numbers also start at index 2. Without a
      // colon, a single GetParts result is returned.
      if (string.Compare("tapered", parts[0], true) == 0)
      {
        string[] parts2 = s.Split(new char[] { ':' });
        if (parts2.Length == 2)
        {
          string[] s3 = parts2[1].Trim(new char[] { ' ' }).Split("-".ToCharArray());
          string[] s2 = new string[s3.Length + 2];
          int i = 0;
          s2[i++] = "tapered";
          s2[i++] = name;
          foreach (string s4 in s3)
            s2[i++] = s4;
          return new StructNonPrismaticProperties(GetParts(name, parts, multiplier), GetParts(name, s2, multiplier));
        }
        else
          return GetParts(name, parts, multiplier);
      }
      else if (string.Compare("built-up", parts[0], true) == 0)
      {
        // Built-up descriptions go whole to StructGeomProperties.Parse with the chosen factor.
        return StructGeomProperties.Parse(s, multiplier);
      }
      else if (String.Compare("catalogue", parts[0], true) == 0)
      {
        // Looks up parts[1] and parts[2] together. If the catalogue has no match, parts[2] alone
        // is parsed again.
        StructBaseProperties ans = StructureModel.mCatalogue.GetCatalogueSection(parts[1], parts[2]);
        if (ans != null)
          return ans;
        else
          return Parse(parts[2]);
      }

      // For the remaining multi-part text, the order is: exact catalogue match, then a retry
      // without ".0", then a retry without "TUB". Each retry needs the text to change, so the
      // recursion stops.
      StructBaseProperties sp = StructureModel.mCatalogue.FindSection(s);
      if (sp != null)
        return sp;
      string multRemoved = s.Replace(".0", "");
      if (string.Compare(multRemoved, s, true) != 0)
        return Parse(multRemoved);
      multRemoved = s.Replace("TUB", "");
      if (string.Compare(multRemoved, s, true) != 0)
        return Parse(multRemoved);
      return null;
    }
    /// <summary>
    /// Builds a section from '|' parts where parts[0] is the kind, parts[1] is the name and the
    /// numbers start at parts[2], each multiplied by multiplier. Unknown names, "generic" and
    /// "doublechannel" give null. A missing index or an unparsable number throws.
    /// </summary>
    private static StructBaseProperties GetParts(string name, string[] parts, double multiplier)
    {
      if (string.Compare(name, "rectangular", true) == 0)
        return new StructRectProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier);
      if (string.Compare(name, "rhs_circular", true) == 0)
        return new StructRHSProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier);
      if (string.Compare(name, "fabricated WI", true) == 0)
        return new StructWeldedBox("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, double.Parse(parts[6], valleBex.ni) * multiplier);
      if (string.Compare(name, "circular", true) == 0)
        return new StructCircProperties("", double.Parse(parts[2], valleBex.ni) * multiplier);
      if (string.Compare(name, "circular_tube", true) == 0)
        return new StructCHSProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier);
      if (string.Compare(name, "WI", true) == 0)
        return new StructIProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, 0);
      if (string.Compare(name, "generic", true) == 0)
        return null;
      // "Z" passes field 4 twice, so it needs only fields 2 to 5.
      if (string.Compare(name, "Z", true) == 0)
        return new StructTapTeeProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier);
      if (string.Compare(name, "Channel", true) == 0)
        return new StructChannelProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier);
      // Doubles fields 2 and 4: values 100, 8, 150 and 12 with factor 0.001 give 0.2, 0.008, 0.3
      // and 0.012.
      if (string.Compare(name, "I", true) == 0)
        return new StructIProperties("", double.Parse(parts[2], valleBex.ni) * multiplier * 2, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier * 2, double.Parse(parts[5], valleBex.ni) * multiplier, 0);
      if (string.Compare(name, "Angle", true) == 0)
        return new StructAngleProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier);
      if (string.Compare(name, "doublechannel", true) == 0)
        return null;
      if (string.Compare(name, "doubleangle", true) == 0)
        return new StructAngleProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier);
      if (string.Compare(name, "Taper", true) == 0)
        return new StructTaperProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier);
      // Field 4 is an integer switch: 1 gives StructDiamProperties, and any other value gives an
      // ellipse.
      if (string.Compare(name, "Oval", true) == 0)
      {
        int c = int.Parse(parts[4]);
        if (c == 1)
          return new StructDiamProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier);
        return new StructEllipseProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier);
      }
      // "tapTee" passes field 5 twice and reads up to field 7, while "tapi" reads fields 2 to 8.
      if (string.Compare(name, "tapTee", true) == 0)
        return new StructTapIProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, double.Parse(parts[6], valleBex.ni) * multiplier, double.Parse(parts[7], valleBex.ni) * multiplier);
      if (string.Compare(name, "taptee2", true) == 0)
        return new StructTapTeeProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, double.Parse(parts[6], valleBex.ni) * multiplier);
      if (string.Compare(name, "tapang", true) == 0)
        return new StructTapAngProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, double.Parse(parts[6], valleBex.ni) * multiplier);
      if (string.Compare(name, "tapi", true) == 0)
        return new StructTapIProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier, double.Parse(parts[4], valleBex.ni) * multiplier, double.Parse(parts[5], valleBex.ni) * multiplier, double.Parse(parts[6], valleBex.ni) * multiplier, double.Parse(parts[7], valleBex.ni) * multiplier, double.Parse(parts[8], valleBex.ni) * multiplier);
      if (string.Compare(name, "rectcirc", true) == 0)
        return new StructRectCircProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier);
      if (string.Compare(name, "ellipse", true) == 0)
        return new StructEllipseProperties("", double.Parse(parts[2], valleBex.ni) * multiplier, double.Parse(parts[3], valleBex.ni) * multiplier);
      return null;
    }

    static internal string extractIPE(Curve curve, double tol, double angleTol, StructCatalogueCollection.Region region, out StructBaseProperties sp)
    {
      string ans = "";
      Plane plane;
      if (curve.TryGetPlane(out plane, tol))
      {
        Curve c = curve.DuplicateCurve();
        // Applies a change of basis between the curve's plane and world XY, so the following steps
        // treat the profile as lying in world XY.
        c.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, plane));
        AreaMassProperties amp = AreaMassProperties.Compute(c);
        PolyCurve pc = c as PolyCurve;
        if (pc == null)
        {
          Curve conv = CurvePolylineTools.SimplifyCurve(c, tol, tol, angleTol, false);
          if (conv is ArcCurve)
          {
            sp = null;
            return "";
          }
          pc = conv as PolyCurve;
        }
        List<Vector3d> firstDirs = new List<Vector3d>();

        for (int i = 0; i < pc.SegmentCount; i++)
        {
          Curve seg = pc.SegmentCurve(i);
          if (seg.IsLinear(tol))
          {
            Vector3d v = seg.PointAtEnd - seg.PointAtStart;
            v.Unitize();
            // dup stays true only when v is parallel or opposite to none of the directions already
            // tried, so each direction is measured once.
            bool dup = true;
            for (int j = 0; j < firstDirs.Count; j++)
            {
              if (v.IsParallelTo(firstDirs[j], angleTol) != 0)
              {
                dup = false;
                break;
              }
            }
            if (dup)
            {
              // Builds a frame at the centroid with x along the segment and y at right angles
              // within XY. The bounding box in that frame gives the Y extent as the first
              // dimension and the X extent as the second.
              Vector3d normal = Vector3d.CrossProduct(Vector3d.ZAxis, v);
              plane = new Plane(amp.Centroid, v, normal);
              GeometryBase g = pc.DuplicatePolyCurve();
              g.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, plane));
              BoundingBox bb = g.GetBoundingBox(true);
              // Only the two extents come from the curve; both thickness arguments are fixed
              // values.
              StructIProperties isp = new StructIProperties("", bb.Max.Y - bb.Min.Y, bb.Max.X - bb.Min.X, 0.005, 0.005, 0);
              string s = StructureModel.mCatalogue.FindMatchingSection(isp, tol, region);
              if (!string.IsNullOrEmpty(s))
              {
                sp = isp;
                return s;
              }
              else
                firstDirs.Add(v);
            }
          }
        }
      }
      sp = null;
      return ans;
    }

    public override string ToString()
    {
      return mName;
    }
    /// <summary>
    /// Copies the object by its runtime type through each class's copy constructor. `is` also
    /// matches derived types, so the order of the tests decides which constructor runs for a
    /// subclass. A type that matches none of the tests, including plain StructBaseProperties, gives
    /// null.
    /// </summary>
    internal StructBaseProperties Duplicate()
    {
      StructBaseProperties newsp = null;
      if (this is StructAngleProperties)
        newsp = new StructAngleProperties((StructAngleProperties)this);
      else if (this is StructChannelProperties)
        newsp = new StructChannelProperties((StructChannelProperties)this);
      else if (this is StructCHSProperties)
        newsp = new StructCHSProperties((StructCHSProperties)this);
      else if (this is StructCircProperties)
        newsp = new StructCircProperties((StructCircProperties)this);
      else if (this is StructCProperties)
        newsp = new StructCProperties((StructCProperties)this);
      else if (this is StructDiamProperties)
        newsp = new StructDiamProperties((StructDiamProperties)this);
      else if (this is StructEllipseProperties)
        newsp = new StructEllipseProperties((StructEllipseProperties)this);
      else if (this is StructINUFlange)
        newsp = new StructINUFlange((StructINUFlange)this);
      else if (this is StructIProperties)
        newsp = new StructIProperties((StructIProperties)this);
      else if (this is StructRectCircProperties)
        newsp = new StructRectCircProperties((StructRectCircProperties)this);
      else if (this is StructRectProperties)
        newsp = new StructRectProperties((StructRectProperties)this);
      else if (this is StructRHSProperties)
        newsp = new StructRHSProperties((StructRHSProperties)this);
      else if (this is StructTapAngProperties)
        newsp = new StructTapAngProperties((StructTapAngProperties)this);
      else if (this is StructTaperProperties)
        newsp = new StructTaperProperties((StructTaperProperties)this);
      else if (this is StructTapIProperties)
        newsp = new StructTapIProperties((StructTapIProperties)this);
      else if (this is StructTapTeeProperties)
        newsp = new StructTapTeeProperties((StructTapTeeProperties)this);
      else if (this is StructUserCurveProperties)
        newsp = new StructUserCurveProperties((StructUserCurveProperties)this);
      else if (this is StructGeoPerim)
        newsp = new StructGeoPerim((StructGeoPerim)this);
      else if (this is StructMiscProperties)
        newsp = new StructMiscProperties((StructMiscProperties)this);
      else if (this is StructZProperties)
        newsp = new StructZProperties((StructZProperties)this);
      return newsp;
    }
    /// <summary>
    /// Transfers only A, Iyy, Izz, It, Asy and Asz, and keeps every other field of this object.
    /// </summary>
    internal void copy(StructBaseProperties sp)
    {
      A = sp.A;
      Iyy = sp.Iyy;
      Izz = sp.Izz;
      It = sp.It;
      Asy = sp.Asy;
      Asz = sp.Asz;
    }
    /// <summary>
    /// Copy constructor for derived classes: the name goes through the name constructor, then the
    /// catalogue flag and the scalar values are copied. mTransform is taken only if it is valid,
    /// and mGeom gets its own GeomXsect built from the source. mh, mb, ShearLength_y,
    /// ShearLength_z, CatagogueGroup and mIsExplicit stay at their defaults.
    /// </summary>
    protected StructBaseProperties(StructBaseProperties bp) : this(bp.mName)
    {
      Asy = bp.Asy;
      Asz = bp.Asz;
      mIsCatalogue = bp.mIsCatalogue;

      weight = bp.weight;
      A = bp.A;
      Iyy = bp.Iyy;
      Welyy = bp.Welyy;
      Wplyy = bp.Wplyy;
      iy = bp.iy;
      Avz = bp.Avz;
      Izz = bp.Izz;
      Welzz = bp.Welzz;
      Wplzz = bp.Wplzz;
      iz = bp.iz;
      ss = bp.ss;
      It = bp.It;
      Iw = bp.Iw;
      if (bp.mTransform.IsValid)
        mTransform = bp.mTransform;
      if (bp.mGeom != null)
        mGeom = new GeomXsect(bp.mGeom);
    }
    public virtual StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
    {
      return null;
    }
    public virtual StructBaseProperties extrapSect2d(double scale)
    {
      return null;
    }
    /// <summary>
    /// The base version returns null. Parse assigns this result back, so a type that does not
    /// override scale loses the parsed section at that step.
    /// </summary>
    public virtual StructBaseProperties scale(double scale)
    {
      return null;
    }
    internal virtual SectionDefinition genProfileDef()
    {
      return null;
    }
    public virtual void computeAttributes()
    { }

    /// <summary>
    /// Works only on existing geometry, and returns false without building mGeom.
    /// </summary>
    public bool Rotate(double radAng, bool setVectors, bool forceSecCentroid, double tol)
    {
      if (mGeom != null)
      {
        mGeom.rotate(radAng, setVectors, forceSecCentroid, tol);
        return true;
      }
      return false;
    }

    public bool Transform(Transform xform)
    {
      if (mGeom != null)
      {
        mGeom.transform(xform);
        return true;
      }
      return false;
    }
    /// <summary>
    /// These accessors neither build mGeom nor apply the CAD scale, unlike Face and Profile. They
    /// return null when there is no geometry.
    /// </summary>
    public Brep GetBrepSect(IfcCardinalPointReference ip, bool fillets)
    {
      if (mGeom == null)
        return null;
      return mGeom.GetBrepSect(ip, fillets);
    }
    public Brep GetBrep(IfcCardinalPointReference ip, bool cap, bool fillets)
    {
      if (mGeom == null)
        return null;
      return mGeom.GetBrep(ip, cap, fillets);
    }
    public Mesh getMesh(IfcCardinalPointReference ip, bool cap, bool fillets)
    {
      if (mGeom == null)
        return null;
      return mGeom.GetMesh(ip, cap, fillets);
    }
    public List<Curve> getProfileCurvesSI(IfcCardinalPointReference ip, bool fillets)
    {
      if (mGeom != null)
        return mGeom.getProfileCurves(ip, fillets);
      return null;
    }
    /// <summary>
    /// Builds the geometry with tolerance 0.001 when it is missing, which genGeomXSect then caps
    /// further. Unlike Profile, it returns the curve without CAD scaling.
    /// </summary>
    public Curve getOuterProfileCurveSI(IfcCardinalPointReference ip, bool fillets)
    {
      if (mGeom == null)
        genGeomXSect(false, 0.001);
      if (mGeom != null)
        return mGeom.GetOuterProfileCurve(ip, fillets);
      return null;
    }
    internal virtual SectionDefinition genSectionDefinition()
    {
      return null;
    }
    internal virtual bool transform(Rhino.Geometry.Transform xform, double mEffectiveWidth)
    {
      return false;
    }

    internal virtual bool matches(StructBaseProperties other, double tol)
    {
      return false;
    }
    /// <summary>
    /// Caps the tolerance at 0.0001: a tol of 0.001 becomes 0.0001, while 0.00001 passes through
    /// unchanged.
    /// </summary>
    public void genGeomXSect(bool forceSecCentroid, double tol)
    {
      double tol2 = Math.Min(0.0001, tol);
      genGeomXSectWorker(forceSecCentroid, tol2);
    }
    /// <summary>
    /// The base version does nothing, so mGeom stays as it was.
    /// </summary>
    protected virtual void genGeomXSectWorker(bool forceSecCentroid, double tol)
    { }
    /// <summary>
    /// Reads mGeom directly without building it, so calling these before the geometry exists
    /// throws.
    /// </summary>
    public virtual double getWidth()
    {
      return mGeom.getXmax();
    }
    public virtual double getDepth()
    {
      return mGeom.getYmax();
    }
    internal virtual bool wireframeMesh(double microns, ref Mesh outerMesh, ref Mesh innerMesh, ref Mesh outerMesh2, ref Mesh innerMesh2)
    {
      return false;
    }
    /// <summary>
    /// Asks wireframeMesh for up to four meshes, passing 1 as its first argument; the base
    /// wireframeMesh returns false and leaves them null. The meshes and mName seed a GeomXsect,
    /// which gen then fills from the curves.
    /// </summary>
    protected internal GeomXsect calcXSectFromCurve(List<Curve> curves, List<Curve> noFillets, bool forceSecCentroid, double tol)
    {
      Mesh outer = null, inner = null, outerMesh2 = null, innerMesh2 = null;
      wireframeMesh(1, ref outer, ref inner, ref outerMesh2, ref innerMesh2);
      GeomXsect ans = new GeomXsect(mName, outer, inner, outerMesh2, innerMesh2);
      ans.gen(curves, noFillets, forceSecCentroid, tol);
      return ans;
    }
    /// <summary>
    /// Stores the face point list and two integer lists by reference, without copying them.
    /// </summary>
    public class StructSectMesh
    {
      public List<Point3d> mFacePoints;
      public List<int> mFaceConns, mSideConns;
      public StructSectMesh(List<Point3d> facePoints, List<int> faceConn, List<int> sideConn)
      {
        mFacePoints = facePoints;
        mFaceConns = faceConn;
        mSideConns = sideConn;
      }
      /// <summary>
      /// Point3d is a struct, so each transformed point must be written back into the list.
      /// </summary>
      public void Transform(Transform xform)
      {
        for (int i = 0; i < mFacePoints.Count; i++)
        {
          Point3d pt = mFacePoints[i];
          pt.Transform(xform);
          mFacePoints[i] = pt;
        }
      }
    }
    /// <summary>
    /// Maps an IFC profile to a section, multiplying every length by the database's ScaleSI, or by
    /// 1 when the profile has no database. IFC subtypes are tested before their supertypes (hollow
    /// circle before circle, hollow and rounded rectangle before rectangle), so each `as` cast
    /// picks the most specific type.
    /// </summary>
    internal static StructBaseProperties GetBaseProperties(IfcProfileDef ip)
    {
      double scale = (ip.Database == null ? 1 : ip.Database.ScaleSI);
      string name = ip.Name;
      IfcCircleHollowProfileDef chp = ip as IfcCircleHollowProfileDef;
      if (chp != null)
        return new StructCHSProperties(name, chp.mRadius * 2 * scale, chp.mWallThickness * scale);
      IfcCircleProfileDef cp = ip as IfcCircleProfileDef;
      if (cp != null)
        return new StructCircProperties(name, cp.mRadius * 2 * scale);
      IfcCShapeProfileDef cip = ip as IfcCShapeProfileDef;
      if (cip != null)
        return new StructCProperties(name, cip.Depth * scale, cip.Width * scale, cip.Girth * scale, cip.WallThickness * scale, cip.InternalFilletRadius * scale);
      IfcEllipseProfileDef ep = ip as IfcEllipseProfileDef;
      if (ep != null)
        return new StructEllipseProperties(name, ep.mSemiAxis1 * scale, ep.mSemiAxis2 * scale);
      IfcAsymmetricIShapeProfileDef ias = ip as IfcAsymmetricIShapeProfileDef;
      if (ias != null)
      {
        // A NaN top flange width or thickness falls back to the bottom value, so a profile with
        // only bottom values gives two equal flanges.
        StructAsymmetricIProperties sp = new StructAsymmetricIProperties(name, ias.mOverallDepth * scale, (double.IsNaN(ias.mTopFlangeWidth) ? ias.mBottomFlangeWidth : ias.mTopFlangeWidth) * scale, ias.mBottomFlangeWidth * scale, ias.mWebThickness * scale, (double.IsNaN(ias.mTopFlangeThickness) ? ias.mBottomFlangeThickness : ias.mTopFlangeThickness) * scale, ias.mBottomFlangeThickness * scale);
        // The edge radius is copied with the SI scale.
        if (!double.IsNaN(ias.BottomFlangeEdgeRadius))
          sp.mBottomFlangeEdgeRadius = ias.BottomFlangeEdgeRadius * scale;
        return sp;
      }
      IfcIShapeProfileDef ish = ip as IfcIShapeProfileDef;
      if (ish != null)
      {
        return new StructIProperties(name, ish.mOverallDepth * scale, ish.mOverallWidth * scale, ish.mWebThickness * scale, ish.mFlangeThickness * scale, ish.mFilletRadius * scale);
      }
      IfcLShapeProfileDef lshape = ip as IfcLShapeProfileDef;
      if (lshape != null)
      {
        StructAngleProperties sp = new StructAngleProperties(name, lshape.mDepth * scale, lshape.mWidth * scale, lshape.mThickness * scale, lshape.mThickness * scale);
        sp.mFilletRadius = lshape.mFilletRadius * scale;
        sp.mEdgeRadius = lshape.mEdgeRadius * scale;
        return sp;
      }
      IfcRectangleHollowProfileDef rhs = ip as IfcRectangleHollowProfileDef;
      if (rhs != null)
      {
        // Both values start at the wall thickness, and matching property values overwrite them. A
        // value that cannot be cast to double is ignored, which keeps the previous one.
        double t = rhs.mWallThickness, ft = t;
        foreach (IfcProfileProperties ipp in rhs.HasProperties)
        {
          IfcProperty p = null;
          if (ipp.Properties.TryGetValue("InternalFilletRadius", out p))
          {
            IfcPropertySingleValue psv = p as IfcPropertySingleValue;
            if (psv != null)
            {
              try { ft = (double)psv.NominalValue.Value; } catch { }
            }
          }
          if (ipp.Properties.TryGetValue("WallThickness", out p))
          {
            IfcPropertySingleValue psv = p as IfcPropertySingleValue;
            if (psv != null)
            {
              try { t = (double)psv.NominalValue.Value; } catch { }
            }
          }
        }
        return new StructRHSProperties(name, rhs.mYDim * scale, rhs.mXDim * scale, ft * scale, t * scale, rhs.mOuterFilletRadius * scale, rhs.mInnerFilletRadius * scale);
      }
      IfcRoundedRectangleProfileDef rrec = ip as IfcRoundedRectangleProfileDef;
      if (rrec != null)
        return new StructRectCircProperties(name, rrec.mYDim * scale, rrec.mXDim * scale, rrec.mRoundingRadius * scale);
      IfcRectangleProfileDef rec = ip as IfcRectangleProfileDef;
      if (rec != null)
      {
        return new StructRectProperties(name, rec.mYDim * scale, rec.mXDim * scale);
      }
      IfcTrapeziumProfileDef trap = ip as IfcTrapeziumProfileDef;
      if (trap != null)
      {
        return new StructTaperProperties(name, trap.mYDim * scale, trap.mTopXDim * scale, trap.mBottomXDim * scale);
      }
      IfcTShapeProfileDef tsh = ip as IfcTShapeProfileDef;
      if (tsh != null)
      {
        return new StructTapTeeProperties(name, tsh.mDepth * scale, tsh.mFlangeWidth * scale, tsh.mWebThickness * scale, tsh.mWebThickness * scale, tsh.mFlangeThickness * scale);
      }
      IfcUShapeProfileDef ushape = ip as IfcUShapeProfileDef;
      if (ushape != null)
      {
        return new StructChannelProperties(name, ushape.mDepth * scale, ushape.mFlangeWidth * scale, ushape.mWebThickness * scale, ushape.mFlangeThickness * scale, ushape.mFilletRadius * scale, ushape.mEdgeRadius * scale);
      }
      IfcZShapeProfileDef zshape = ip as IfcZShapeProfileDef;
      if (zshape != null)
      {
        // The second dimension is twice the flange width less half the web: a flange width of 60
        // and a web of 6 give 2 × (60 − 3) = 114, times scale.
        return new StructZProperties(name, zshape.mDepth * scale, 2 * (zshape.mFlangeWidth - zshape.mWebThickness / 2) * scale, zshape.mWebThickness * scale, zshape.mFlangeThickness * scale, zshape.mFilletRadius * scale, zshape.mEdgeRadius * scale);
      }
      IfcArbitraryClosedProfileDef acp = ip as IfcArbitraryClosedProfileDef;
      if (acp != null)
      {
        // A profile name that Parse recognises wins over the explicit curve. The outer curve is
        // turned into Rhino geometry only when Parse gives null.
        StructBaseProperties sp = Parse(ip.Name);
        if (sp != null)
          return sp;
        IfcCurve c = acp.OuterCurve;
        Rhino.Geometry.Curve crv = c.Curve(new IfcRepresentationItem.GeometryGenerateOptions(c.Database), null);
        if (crv == null)
        {
          valleBex.printMessage("Failed to create profile def for " + name + " in original units");
          return null;
        }
        // Applies a change of basis between world XY and a frame whose axes run along world Y and
        // Z before the curve is wrapped as a user-curve section. The open-profile case below uses
        // the same transform.
        Transform t = Rhino.Geometry.Transform.ChangeBasis(new Plane(new Point3d(0, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1)), Plane.WorldXY);
        crv.Transform(t);
        List<Curve> curves = new List<Curve>(new Curve[] { crv });
        return new StructUserCurveProperties(name, curves);
      }
      IfcArbitraryOpenProfileDef aop = ip as IfcArbitraryOpenProfileDef;
      if (aop != null)
      {
        Curve crv = aop.Curve.Curve(new IfcRepresentationItem.GeometryGenerateOptions(aop.Curve.Database), null);
        if (crv == null)
        {
          valleBex.printMessage("Failed to create profile def for " + name + " in original units");
          return null;
        }
        Transform t = Rhino.Geometry.Transform.ChangeBasis(
            new Plane(new Point3d(0, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1)), Plane.WorldXY);
        crv.Transform(t);
        List<Curve> curves = new List<Curve>(new Curve[] { crv });
        return new StructUserCurveProperties(name, curves);
      }
      IfcDerivedProfileDef dp = ip as IfcDerivedProfileDef;
      if (dp != null)
      {
        // A derived profile reuses its parent's section and keeps the operator's transform in
        // mTransform.
        StructBaseProperties ans = GetBaseProperties(dp.ParentProfile);
        ans.mTransform = dp.Operator.Transform();
        return ans;
      }
      // Fallback for any other profile type: the values come from a property set named exactly
      // "Pset_ProfileMechanical", compared case-sensitively. Each value stays zero unless its
      // measure has the expected type.
      double A = 0, Iy = 0, Iz = 0, It = 0;
      bool found = false;
      foreach (IfcProfileProperties ipp in ip.mHasProperties)
      {
        if (string.Compare(ipp.Name, "Pset_ProfileMechanical") == 0)
        {
          found = true;
          foreach (IfcProperty p in ipp.Properties.Values)
          {
            IfcPropertySingleValue sv = p as IfcPropertySingleValue;
            if (sv != null)
            {
              if (string.Compare(sv.Name, "CrossSectionArea") == 0)
              {
                IfcAreaMeasure am = sv.NominalValue as IfcAreaMeasure;
                if (am != null)
                  A = am.Measure;
              }
              else if (string.Compare(sv.Name, "MomentOfInertiaY") == 0)
              {
                IfcMomentOfInertiaMeasure im = sv.NominalValue as IfcMomentOfInertiaMeasure;
                if (im != null)
                  Iy = im.Measure;
              }
              else if (string.Compare(sv.Name, "MomentOfInertiaZ") == 0)
              {
                IfcMomentOfInertiaMeasure im = sv.NominalValue as IfcMomentOfInertiaMeasure;
                if (im != null)
                  Iz = im.Measure;
              }
              else if (string.Compare(sv.Name, "TorsionalConstantX") == 0)
              {
                IfcMomentOfInertiaMeasure im = sv.NominalValue as IfcMomentOfInertiaMeasure;
                if (im != null)
                  It = im.Measure;
              }
            }
          }
        }
      }
      // With no such set, A becomes 1 while the other values stay 0. A set that exists but lacks
      // CrossSectionArea leaves A at 0. The shear areas are always passed as zero.
      if (!found)
        A = 1;
      return new StructBaseProperties(name, A, Iy, Iz, It, 0, 0);
    }

    /// <summary>
    /// Passes a fresh list for the property step ids, and that list is not returned to the caller.
    /// </summary>
    public IfcProfileDef GetIFC(DatabaseIfc db, double scale)
    {
      return GenerateIfc(db, "", scale, new List<int>());
    }

    /// <summary>
    /// The base version gives null for an IFC2x3 database, and otherwise a plain IfcProfileDef
    /// carrying the section values.
    /// </summary>
    internal virtual IfcProfileDef GenerateIfc(DatabaseIfc db, string name, double scale, List<int> props)
    {
      if (db != null && db.Release == ReleaseVersion.IFC2x3)
        return null;
      IfcProfileDef ipd = new IfcProfileDef(db, name);
      return doSecProps(ipd, scale, props);
    }
    /// <summary>
    /// Writes the section values only when A is positive. A missing database or a release before
    /// IFC4 gets IfcStructuralProfileProperties, and later releases get Pset_ProfileMechanical. The
    /// new entity's StepId is appended to props, and ipd is returned either way.
    /// </summary>
    internal IfcProfileDef doSecProps(IfcProfileDef ipd, double scale, List<int> props)
    {
      if (A > 0)
      {
        if (ipd.Database == null || ipd.Database.Release < ReleaseVersion.IFC4)
          props.Add(new IfcStructuralProfileProperties(ipd) { CrossSectionArea = A, MomentOfInertiaY = Iyy, MomentOfInertiaZ = Izz, TorsionalConstantX = It, ShearDeformationAreaY = Asy, ShearDeformationAreaZ = Asz }.StepId);
        else
          props.Add(new Pset_ProfileMechanical(ipd) { CrossSectionArea = A, MomentOfInertiaY = Iyy, MomentOfInertiaZ = Izz, TorsionalConstantX = It, ShearAreaY = Asy, ShearAreaZ = Asz }.StepId);
      }
      return ipd;
    }
  }
}
