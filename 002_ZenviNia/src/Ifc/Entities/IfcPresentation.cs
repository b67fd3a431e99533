/*
 * Defines the presentation entities of an IFC model (surface styles, surface shading, RGB colours,
 * colour lists, indexed colour maps and the abstract texture coordinate bases) and moves them to
 * and from STEP text. In each class, parse reads the attributes in the same order that
 * BuildStringSTEP writes them, and subclasses call the base first so inherited attributes come
 * first on the line. The duplicating constructors copy plain values and pass every referenced
 * entity through db.Factory.Duplicate, so the copy refers to entities in the target database. The
 * isDuplicate overrides compare values with fixed tolerances to find equivalent entities.
 * IfcIndexedColourMap also keeps a back link on the face set it maps to.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcSurfaceSide: which side of a surface a style applies to.</summary>
	public enum IfcSurfaceSide { POSITIVE, NEGATIVE, BOTH }
	/// <summary>IfcPresentationStyleSelect (before IFC4, the styles of an assignment).</summary>
	public interface IfcPresentationStyleSelect : IBaseClassIfc { }
	/// <summary>IfcSurfaceStyleElementSelect: SELECT (IfcExternallyDefinedSurfaceStyle, IfcSurfaceStyleLighting, IfcSurfaceStyleRefraction, IfcSurfaceStyleShading, IfcSurfaceStyleWithTextures).</summary>
	public interface IfcSurfaceStyleElementSelect : IBaseClassIfc { }

	/// <summary>IfcPresentationItem (IFC4): abstract supertype of colours, shadings and texture coordinates; no attributes.</summary>
	[Serializable]
	public abstract partial class IfcPresentationItem : BaseClassIfc
	{
		protected IfcPresentationItem() : base() { }
		protected IfcPresentationItem(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// options is only accepted so that subclasses can pass it through; this level has no
		/// attributes to copy.
		/// </summary>
		protected IfcPresentationItem(DatabaseIfc db, IfcPresentationItem i, DuplicateOptions options) : base(db, i) { }
	}

	/// <summary>IfcPresentationStyle: Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcPresentationStyle : BaseClassIfc, IfcStyleAssignmentSelect, IfcPresentationStyleSelect, NamedObjectIfc
	{
		internal string mName = "";
		/// <summary>
		/// The setter turns null into an empty string, so a null assigned through the property is
		/// stored as "".
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcPresentationStyle() : base() { }
		protected IfcPresentationStyle(DatabaseIfc db) : base(db) { }
		protected IfcPresentationStyle(DatabaseIfc db, IfcPresentationStyle s, DuplicateOptions options) : base(db, s) { mName = s.mName; }
		/// <summary>
		/// Styles match only when the base comparison holds and the names are equal under
		/// string.Compare, which is case-sensitive.
		/// </summary>
		internal override bool isDuplicate(BaseClassIfc e, double tol) { return base.isDuplicate(e, tol) && string.Compare(((IfcPresentationStyle)e).mName, mName) == 0; }
		/// <summary>
		/// The name is the whole attribute list here, written as an optional value; subclasses
		/// append their attributes after it with a leading comma.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mName); }
		/// <summary>
		/// Reading the name moves pos past it, so a subclass's parse continues from the next
		/// attribute.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = StepText.ReadString(str, ref pos, len); }
	}

	/// <summary>IfcSurfaceStyle: IfcPresentationStyle's attributes; Side IfcSurfaceSide; Styles SET [1:5] OF IfcSurfaceStyleElementSelect.</summary>
	[Serializable]
	public partial class IfcSurfaceStyle : IfcPresentationStyle
	{
		/// <summary>
		/// BOTH is the side used by the shading constructor, which does not set one.
		/// </summary>
		internal IfcSurfaceSide mSide = IfcSurfaceSide.BOTH;
		internal SET<IfcSurfaceStyleElementSelect> mStyles = new SET<IfcSurfaceStyleElementSelect>();
		public IfcSurfaceSide Side { get { return mSide; } set { mSide = value; } }
		public SET<IfcSurfaceStyleElementSelect> Styles { get { return mStyles; } }

		internal IfcSurfaceStyle() : base() { }
		/// <summary>
		/// The side is copied as a value, while each style is duplicated into db so the copy never
		/// points at entities of the source database.
		/// </summary>
		internal IfcSurfaceStyle(DatabaseIfc db, IfcSurfaceStyle s, DuplicateOptions options) : base(db, s, options)
		{
			mSide = s.mSide;
			foreach (IfcSurfaceStyleElementSelect style in s.mStyles)
				mStyles.Add(db.Factory.Duplicate(style, options));
		}
		/// <summary>A style of both sides shaded by shading.</summary>
		public IfcSurfaceStyle(IfcSurfaceStyleShading shading) : base(shading.Database) { mStyles.Add(shading); }

		/// <summary>
		/// Styles are compared by position, so the same styles in a different order do not count as
		/// duplicates.
		/// </summary>
		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcSurfaceStyle s = e as IfcSurfaceStyle;
			// The cheap checks (type, base attributes, side and style count) run before any style
			// is compared.
			if (s == null || !base.isDuplicate(e, tol) || s.mSide != mSide || s.mStyles.Count != mStyles.Count)
				return false;
			for (int i = 0; i < mStyles.Count; i++)
			{
				// A style that is not a BaseClassIfc fails the match at once.
				if (!(mStyles[i] is BaseClassIfc a) || !a.isDuplicate(s.mStyles[i] as BaseClassIfc, tol))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Writes Name, then Side as an enumeration, then the style links, which is the order parse
		/// reads them back.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Enum(mSide) + "," + StepText.Links(mStyles); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mSide);
			// ReadLinks results are appended, so parse expects a freshly made style with an empty
			// set.
			mStyles.AddRange(StepText.ReadLinks<IfcSurfaceStyleElementSelect>(str, ref pos, len, dictionary));
		}
	}

	/// <summary>IfcSurfaceStyleShading: SurfaceColour IfcColourRgb; Transparency OPTIONAL IfcNormalisedRatioMeasure (IFC4).</summary>
	[Serializable]
	public partial class IfcSurfaceStyleShading : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// A shading made by the parameterless constructor has no colour until one is set or
		/// parsed.
		/// </summary>
		internal IfcColourRgb mSurfaceColour = null;
		/// <summary>
		/// NaN stands for an unset transparency.
		/// </summary>
		internal double mTransparency = double.NaN;
		public IfcColourRgb SurfaceColour { get { return mSurfaceColour; } set { mSurfaceColour = value; } }
		public double Transparency { get { return mTransparency; } set { mTransparency = value; } }

		internal IfcSurfaceStyleShading() : base() { }
		internal IfcSurfaceStyleShading(DatabaseIfc db, IfcSurfaceStyleShading s, DuplicateOptions options) : base(db, s, options)
		{
			// The colour goes through the property, duplicated into db.
			SurfaceColour = db.Factory.Duplicate(s.SurfaceColour, options);
			mTransparency = s.mTransparency;
		}
		/// <summary>
		/// The shading joins the colour's database; the colour must not be null.
		/// </summary>
		public IfcSurfaceStyleShading(IfcColourRgb colour) : base(colour.Database) { mSurfaceColour = colour; }

		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcSurfaceStyleShading s = e as IfcSurfaceStyleShading;
			// A set and an unset transparency never match. Two NaNs pass, because NaN - NaN is NaN
			// and NaN > 1e-6 is false. For example, 0.5 and 0.5000005 differ by 5e-7 and pass.
			if (s == null || !base.isDuplicate(e, tol) || (double.IsNaN(s.mTransparency) != double.IsNaN(mTransparency)) || Math.Abs(s.mTransparency - mTransparency) > 1e-6)
				return false;
			// A missing colour matches only another missing colour; otherwise the colours decide
			// through IfcColourRgb.isDuplicate.
			return mSurfaceColour == null ? s.mSurfaceColour == null : mSurfaceColour.isDuplicate(s.mSurfaceColour, tol);
		}
		/// <summary>
		/// Before IFC4 only the colour link is written; from IFC4 the transparency follows after a
		/// comma.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mSurfaceColour) + (release < ReleaseVersion.IFC4 ? "" : "," + StepText.Length(mTransparency)); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSurfaceColour = StepText.ReadLink<IfcColourRgb>(str, ref pos, len, dictionary);
			// Transparency is read only for IFC4 and later and only while text remains, so an
			// older file leaves it NaN.
			if (release >= ReleaseVersion.IFC4 && pos < len)
				mTransparency = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcColourSpecification: Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcColourSpecification : IfcPresentationItem, NamedObjectIfc
	{
		/// <summary>
		/// The colour's optional label, kept apart from its channels.
		/// </summary>
		internal string mName = "";
		/// <summary>
		/// The setter turns null into an empty string.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcColourSpecification() : base() { }
		protected IfcColourSpecification(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Passes options on to IfcPresentationItem and copies the name.
		/// </summary>
		protected IfcColourSpecification(DatabaseIfc db, IfcColourSpecification c, DuplicateOptions options) : base(db, c, options) { mName = c.mName; }
		/// <summary>
		/// The name is written first, so IfcColourRgb appends its channels after it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mName); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = StepText.ReadString(str, ref pos, len); }
	}

	/// <summary>IfcColourRgb: IfcColourSpecification's attributes; Red, Green, Blue IfcNormalisedRatioMeasure.</summary>
	[Serializable]
	public partial class IfcColourRgb : IfcColourSpecification
	{
		/// <summary>
		/// The channels are normalised ratios, expected from 0 to 1.
		/// </summary>
		internal double mRed = 0, mGreen = 0, mBlue = 0;
		public double Red { get { return mRed; } set { mRed = value; } }
		public double Green { get { return mGreen; } set { mGreen = value; } }
		public double Blue { get { return mBlue; } set { mBlue = value; } }
		/// <summary>
		/// Each channel is scaled by 255 and rounded with Math.Round, which rounds halves to even:
		/// 0.5 gives 127.5 and then 128. The three-argument Color.FromArgb gives full alpha and
		/// throws for a channel outside 0..1, because the scaled value then falls outside 0..255.
		/// </summary>
		public Color Colour { get { return Color.FromArgb((int)Math.Round(mRed * 255), (int)Math.Round(mGreen * 255), (int)Math.Round(mBlue * 255)); } }

		internal IfcColourRgb() : base() { }
		internal IfcColourRgb(DatabaseIfc db, IfcColourRgb c, DuplicateOptions options) : base(db, c, options) { mRed = c.mRed; mGreen = c.mGreen; mBlue = c.mBlue; }
		/// <summary>
		/// Alpha is dropped, and each byte becomes a fraction: 128 becomes 128 / 255.0, about
		/// 0.50196.
		/// </summary>
		public IfcColourRgb(DatabaseIfc db, Color colour) : base(db) { mRed = colour.R / 255.0; mGreen = colour.G / 255.0; mBlue = colour.B / 255.0; }

		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcColourRgb c = e as IfcColourRgb;
			// Only the name and the three channels are compared, each within 1e-4; the tol
			// argument is not used. One byte step (1/255, about 0.0039) is larger than 1e-4, so
			// colours one step apart do not match.
			return c != null && string.Compare(c.mName, mName) == 0 && Math.Abs(c.mRed - mRed) < 1e-4 && Math.Abs(c.mGreen - mGreen) < 1e-4 && Math.Abs(c.mBlue - mBlue) < 1e-4;
		}
		/// <summary>
		/// Writes the name, then red, green and blue, the same order parse uses.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mRed) + "," + ParserSTEP.DoubleToString(mGreen) + "," + ParserSTEP.DoubleToString(mBlue); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The channels follow the name, one number each, in the order red, green, blue.
			mRed = ParserSTEP.StripDouble(str, ref pos, len);
			mGreen = ParserSTEP.StripDouble(str, ref pos, len);
			mBlue = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcPresentationStyleAssignment (before IFC4): Styles SET [1:?] OF IfcPresentationStyleSelect.</summary>
	[Serializable]
	public partial class IfcPresentationStyleAssignment : BaseClassIfc, IfcStyleAssignmentSelect
	{
		/// <summary>
		/// The styles of this assignment, written and read as a list of links.
		/// </summary>
		internal SET<IfcPresentationStyleSelect> mStyles = new SET<IfcPresentationStyleSelect>();
		public SET<IfcPresentationStyleSelect> Styles { get { return mStyles; } }

		internal IfcPresentationStyleAssignment() : base() { }
		internal IfcPresentationStyleAssignment(DatabaseIfc db, IfcPresentationStyleAssignment a, DuplicateOptions options) : base(db, a)
		{
			// Each style is duplicated into db, in the order of the source set.
			foreach (IfcPresentationStyleSelect style in a.mStyles)
				mStyles.Add(db.Factory.Duplicate(style, options));
		}
		/// <summary>
		/// Wraps a single style, in the style's database.
		/// </summary>
		public IfcPresentationStyleAssignment(IfcPresentationStyle style) : base(style.Database) { mStyles.Add(style); }

		/// <summary>
		/// The style links are the only attribute.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Links(mStyles); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Appends to the set, so parsing assumes a fresh assignment.
			mStyles.AddRange(StepText.ReadLinks<IfcPresentationStyleSelect>(str, ref pos, len, dictionary));
		}
	}

	/// <summary>IfcColourRgbList (IFC4): ColourList LIST [1:?] OF LIST [3:3] OF IfcNormalisedRatioMeasure.</summary>
	[Serializable]
	public partial class IfcColourRgbList : IfcPresentationItem
	{
		/// <summary>
		/// Each tuple holds red, green and blue as fractions from 0 to 1, in list order.
		/// </summary>
		internal List<Tuple<double, double, double>> mColourList = new List<Tuple<double, double, double>>();
		public List<Tuple<double, double, double>> ColourList { get { return mColourList; } }

		internal IfcColourRgbList() : base() { }
		/// <summary>
		/// Tuples are immutable, so sharing them with the source list cannot change either list
		/// later.
		/// </summary>
		internal IfcColourRgbList(DatabaseIfc db, IfcColourRgbList l, DuplicateOptions options) : base(db, l, options) { mColourList.AddRange(l.mColourList); }
		/// <summary>
		/// Each colour's bytes are divided by 255.0, and alpha is dropped.
		/// </summary>
		public IfcColourRgbList(DatabaseIfc db, IEnumerable<Color> colours) : base(db) { mColourList.AddRange(colours.Select(x => new Tuple<double, double, double>(x.R / 255.0, x.G / 255.0, x.B / 255.0))); }

		/// <summary>The colours of the list, in order.</summary>
		public List<Color> getColours() { return mColourList.ConvertAll(x => Color.FromArgb((int)Math.Round(x.Item1 * 255), (int)Math.Round(x.Item2 * 255), (int)Math.Round(x.Item3 * 255))); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes a list of lists: outer parentheses around the colours, each written by
			// StepText.Doubles from its three values.
			return "(" + string.Join(",", mColourList.Select(x => StepText.Doubles(new double[] { x.Item1, x.Item2, x.Item3 }))) + ")";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The whole nested list is taken as one field and trimmed before its brackets are
			// removed.
			string field = ParserSTEP.StripField(str, ref pos, len).Trim();
			// A field shorter than two characters cannot hold the outer parentheses, so the list
			// is left empty.
			if (field.Length < 2)
				return;
			// Dropping the first and last characters removes the outer parentheses; the rest is
			// split into one text per colour.
			foreach (string colour in ParserSTEP.SplitLineFields(field.Substring(1, field.Length - 2)))
			{
				List<double> rgb = ParserSTEP.SplitListDoubles(colour);
				// Only entries with exactly three numbers are kept; others are skipped, so the
				// list can hold fewer colours than the file.
				if (rgb.Count == 3)
					mColourList.Add(new Tuple<double, double, double>(rgb[0], rgb[1], rgb[2]));
			}
		}
	}

	/// <summary>IfcIndexedColourMap (IFC4): MappedTo IfcTessellatedFaceSet; Opacity OPTIONAL IfcNormalisedRatioMeasure; Colours IfcColourRgbList;
	/// ColourIndex LIST [1:?] OF IfcPositiveInteger (one per face, into Colours, 1-based). Setting MappedTo sets the face set's HasColours.</summary>
	[Serializable]
	public partial class IfcIndexedColourMap : IfcPresentationItem
	{
		/// <summary>
		/// The face set coloured by this map; change it only through MappedTo so the back link
		/// stays right.
		/// </summary>
		internal IfcTessellatedFaceSet mMappedTo = null;
		/// <summary>
		/// NaN stands for an unset opacity.
		/// </summary>
		internal double mOpacity = double.NaN;
		internal IfcColourRgbList mColours = null;
		/// <summary>
		/// One 1-based index into Colours per face. For example, [1, 1, 2] gives the first two
		/// faces colour 1 and the third colour 2.
		/// </summary>
		internal List<int> mColourIndex = new List<int>();
		public IfcTessellatedFaceSet MappedTo
		{
			get { return mMappedTo; }
			set
			{
				// The old face set's link is cleared only while it still points here, so a face
				// set that has since been taken by another map keeps that map.
				if (mMappedTo != null && mMappedTo.mHasColours == this)
					mMappedTo.mHasColours = null;
				mMappedTo = value;
				// The new face set's HasColours now points here and replaces any map that was
				// linked before.
				if (value != null)
					value.mHasColours = this;
			}
		}
		public double Opacity { get { return mOpacity; } set { mOpacity = value; } }
		public IfcColourRgbList Colours { get { return mColours; } set { mColours = value; } }
		public List<int> ColourIndex { get { return mColourIndex; } }

		internal IfcIndexedColourMap() : base() { }
		internal IfcIndexedColourMap(DatabaseIfc db, IfcIndexedColourMap m, DuplicateOptions options) : base(db, m, options)
		{
			mOpacity = m.mOpacity;
			// Colours and indices are copied before MappedTo, which goes through the setter so the
			// duplicated face set links to this copy.
			Colours = db.Factory.Duplicate(m.Colours, options);
			mColourIndex.AddRange(m.mColourIndex);
			MappedTo = db.Factory.Duplicate(m.MappedTo, options);
		}
		public IfcIndexedColourMap(IfcTessellatedFaceSet mappedTo, IfcColourRgbList colours, IEnumerable<int> colourIndex) : base(mappedTo.Database)
		{
			// MappedTo is set through the property to make the face set's back link; colours is
			// stored as given.
			MappedTo = mappedTo;
			mColours = colours;
			mColourIndex.AddRange(colourIndex);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes MappedTo, Opacity, Colours, then the indices in parentheses: [1, 1, 2]
			// becomes (1,1,2), and an empty list becomes ().
			return ParserSTEP.ObjToLinkString(mMappedTo) + "," + StepText.Length(mOpacity) + "," + ParserSTEP.ObjToLinkString(mColours) + ",(" + string.Join(",", mColourIndex) + ")";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Goes through the MappedTo setter, so parsing also links the face set back to this
			// map.
			MappedTo = StepText.ReadLink<IfcTessellatedFaceSet>(str, ref pos, len, dictionary);
			mOpacity = ParserSTEP.StripDouble(str, ref pos, len);
			mColours = StepText.ReadLink<IfcColourRgbList>(str, ref pos, len, dictionary);
			// The index list is read as one field and split into integers, which are appended to
			// any indices already held.
			string field = ParserSTEP.StripField(str, ref pos, len);
			mColourIndex.AddRange(ParserSTEP.SplitListSTPIntegers(field));
		}
	}

	/// <summary>IfcTextureCoordinate (IFC4): abstract; Maps LIST [1:?] OF IfcSurfaceTexture. Textures are not modelled here, so texture
	/// coordinates of a file are not read.</summary>
	[Serializable]
	public abstract partial class IfcTextureCoordinate : IfcPresentationItem
	{
		protected IfcTextureCoordinate() : base() { }
		/// <summary>
		/// Texture coordinates carry no modelled attributes, so duplicating copies only what the
		/// bases hold.
		/// </summary>
		protected IfcTextureCoordinate(DatabaseIfc db, IfcTextureCoordinate c, DuplicateOptions options) : base(db, c, options) { }
	}
	/// <summary>IfcTextureMap: IfcTextureCoordinate's attributes; Vertices LIST [3:?] OF IfcTextureVertex; MappedTo IfcFace (not modelled).</summary>
	[Serializable]
	public abstract partial class IfcTextureMap : IfcTextureCoordinate
	{
		protected IfcTextureMap() : base() { }
	}
	/// <summary>IfcIndexedTextureMap: abstract; IfcTextureCoordinate's attributes; MappedTo IfcTessellatedFaceSet; TexCoords IfcTextureVertexList (not modelled).</summary>
	[Serializable]
	public abstract partial class IfcIndexedTextureMap : IfcTextureCoordinate
	{
		protected IfcIndexedTextureMap() : base() { }
	}
}
