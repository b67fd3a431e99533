/*
 * Models IFC tessellated geometry: polygonal faces given as indices into a point list, optionally
 * with holes, and the triangle and polygon face sets that use a coordinate list. Each class writes
 * its attributes as a STEP fragment after whatever its base writes, and parse reads the same
 * fields back in the same order, so the two must be changed together. Triangle normals and indices
 * are held inline as tuples, while polygonal faces are separate entities linked by step id and
 * resolved through the parse dictionary. For IFC4X3 the two face-set classes neither write nor
 * read a Closed field here.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcTessellatedItem: abstract supertype of tessellated items (IFC4).</summary>
	[Serializable]
	public abstract partial class IfcTessellatedItem : IfcGeometricRepresentationItem
	{
		protected IfcTessellatedItem() : base() { }
		protected IfcTessellatedItem(DatabaseIfc db) : base(db) { }
		protected IfcTessellatedItem(DatabaseIfc db, IfcTessellatedItem i, DuplicateOptions options) : base(db, i, options) { }
	}

	/// <summary>IfcIndexedPolygonalFace: CoordIndex LIST [3:?] OF IfcPositiveInteger (1-based into the face set's points).</summary>
	[Serializable]
	public partial class IfcIndexedPolygonalFace : IfcTessellatedItem
	{
		/// <summary>
		/// One-based indices into the owning face set's point list, in boundary order; for example
		/// (1,2,3,4) names a quadrilateral through the first four points.
		/// </summary>
		internal List<int> mCoordIndex = new List<int>();
		public List<int> CoordIndex { get { return mCoordIndex; } }

		internal IfcIndexedPolygonalFace() : base() { }
		/// <summary>
		/// Indices are plain integers, so copying the values gives the duplicate its own
		/// independent list.
		/// </summary>
		internal IfcIndexedPolygonalFace(DatabaseIfc db, IfcIndexedPolygonalFace f, DuplicateOptions options) : base(db, f, options) { mCoordIndex.AddRange(f.mCoordIndex); }
		public IfcIndexedPolygonalFace(DatabaseIfc db, IEnumerable<int> coordIndex) : base(db) { mCoordIndex.AddRange(coordIndex); }

		/// <summary>
		/// The only attribute is a bare parenthesised list, so indices 1, 2 and 3 become "(1,2,3)".
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", mCoordIndex) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Appends rather than replacing, so parse is expected to run on a freshly created
			// face.
			mCoordIndex.AddRange(ParserSTEP.SplitListSTPIntegers(ParserSTEP.StripField(str, ref pos, len)));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["CoordIndex"] = new JArray(mCoordIndex.ToArray());
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or non-array CoordIndex leaves the list as it is, which is empty for a new
			// object.
			if (obj["CoordIndex"] is JArray array)
				mCoordIndex.AddRange(array.Select(x => x.Value<int>()));
		}
	}

	/// <summary>IfcIndexedPolygonalFaceWithVoids: CoordIndex; InnerCoordIndices LIST [1:?] OF LIST [3:?] OF IfcPositiveInteger.</summary>
	[Serializable]
	public partial class IfcIndexedPolygonalFaceWithVoids : IfcIndexedPolygonalFace
	{
		/// <summary>
		/// One list per hole, each an index list into the same points as the outer boundary.
		/// </summary>
		internal List<List<int>> mInnerCoordIndices = new List<List<int>>();
		public List<List<int>> InnerCoordIndices { get { return mInnerCoordIndices; } }

		internal IfcIndexedPolygonalFaceWithVoids() : base() { }
		/// <summary>
		/// Each inner list is copied with ToList so the duplicate does not share hole lists with
		/// the source.
		/// </summary>
		internal IfcIndexedPolygonalFaceWithVoids(DatabaseIfc db, IfcIndexedPolygonalFaceWithVoids f, DuplicateOptions options) : base(db, f, options) { mInnerCoordIndices.AddRange(f.mInnerCoordIndices.Select(x => x.ToList())); }
		public IfcIndexedPolygonalFaceWithVoids(DatabaseIfc db, IEnumerable<int> coordIndex, IEnumerable<IEnumerable<int>> innerCoordIndices) : base(db, coordIndex) { mInnerCoordIndices.AddRange(innerCoordIndices.Select(x => x.ToList())); }

		/// <summary>
		/// Holes follow the outer boundary; holes (5,6,7) and (8,9,10) add ",((5,6,7),(8,9,10))".
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",(" + string.Join(",", mInnerCoordIndices.Select(x => "(" + string.Join(",", x) + ")")) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			string field = ParserSTEP.StripField(str, ref pos, len);
			// Only a parenthesised field is split, after its outer parentheses are removed;
			// anything else, such as an unset value, leaves no holes.
			if (field.StartsWith("(") && field.EndsWith(")"))
			{
				foreach (string inner in ParserSTEP.SplitLineFields(field.Substring(1, field.Length - 2)))
					mInnerCoordIndices.Add(ParserSTEP.SplitListSTPIntegers(inner));
			}
		}
	}

	/// <summary>IfcTriangulatedFaceSet: Coordinates; Normals OPTIONAL; Closed OPTIONAL; CoordIndex LIST OF LIST [3:3] OF IfcPositiveInteger; PnIndex OPTIONAL
	/// (IFC4X3 writes Closed with Coordinates, before Normals).</summary>
	[Serializable]
	public partial class IfcTriangulatedFaceSet : IfcTessellatedFaceSet
	{
		/// <summary>
		/// Normals as x, y, z triples, empty when the file gives none.
		/// </summary>
		internal List<Tuple<double, double, double>> mNormals = new List<Tuple<double, double, double>>();
		/// <summary>
		/// Each triangle as three one-based indices into the coordinate list.
		/// </summary>
		internal List<Tuple<int, int, int>> mCoordIndex = new List<Tuple<int, int, int>>();
		public List<Tuple<double, double, double>> Normals { get { return mNormals; } }
		public List<Tuple<int, int, int>> CoordIndex { get { return mCoordIndex; } }

		internal IfcTriangulatedFaceSet() : base() { }
		internal IfcTriangulatedFaceSet(DatabaseIfc db, IfcTriangulatedFaceSet s, DuplicateOptions options) : base(db, s, options)
		{
			// Tuples cannot be changed after creation, so sharing them between source and copy is
			// harmless.
			mNormals.AddRange(s.mNormals);
			mCoordIndex.AddRange(s.mCoordIndex);
			mClosed = s.mClosed;
		}
		public IfcTriangulatedFaceSet(IfcCartesianPointList coordinates, IEnumerable<Tuple<int, int, int>> coordIndex) : base(coordinates) { mCoordIndex.AddRange(coordIndex); }

		private static string triples(IEnumerable<Tuple<int, int, int>> t) { return "(" + string.Join(",", t.Select(x => "(" + x.Item1 + "," + x.Item2 + "," + x.Item3 + ")")) + ")"; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An empty normal list is written as "$" (unset); otherwise each normal becomes a
			// parenthesised triple inside an outer list.
			string normals = mNormals.Count == 0 ? "$" : "(" + string.Join(",", mNormals.Select(x => "(" + ParserSTEP.DoubleToString(x.Item1) + "," + ParserSTEP.DoubleToString(x.Item2) + "," + ParserSTEP.DoubleToString(x.Item3) + ")")) + ")";
			// For IFC4X3 no Closed field is written here; the trailing "$" is the unset PnIndex in
			// every release.
			if (release == ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + "," + normals + "," + triples(mCoordIndex) + ",$";
			// Closed is written as unset when its logical value is UNKNOWN.
			return base.BuildStringSTEP(release) + "," + normals + "," + (mClosed == IfcLogicalEnum.UNKNOWN ? "$" : ParserSTEP.BoolToString(Closed)) + "," + triples(mCoordIndex) + ",$";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			string normals = ParserSTEP.StripField(str, ref pos, len);
			// "$" does not start with a parenthesis, so an unset Normals field leaves the list
			// empty; each normal must hold at least three numbers or indexing fails.
			if (normals.StartsWith("("))
			{
				foreach (string n in ParserSTEP.SplitLineFields(normals.Substring(1, normals.Length - 2)))
				{
					List<double> d = ParserSTEP.SplitListDoubles(n);
					mNormals.Add(new Tuple<double, double, double>(d[0], d[1], d[2]));
				}
			}
			// Mirrors BuildStringSTEP: Closed is read only for releases other than IFC4X3.
			if (release != ReleaseVersion.IFC4X3)
				mClosed = ParserIfc.StripLogical(str, ref pos, len);
			string indices = ParserSTEP.StripField(str, ref pos, len);
			if (indices.StartsWith("("))
			{
				foreach (string t in ParserSTEP.SplitLineFields(indices.Substring(1, indices.Length - 2)))
				{
					List<int> i = ParserSTEP.SplitListSTPIntegers(t);
					mCoordIndex.Add(new Tuple<int, int, int>(i[0], i[1], i[2]));
				}
			}
			// Consumes the PnIndex field without keeping it, so the position ends after this
			// entity's attributes.
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcPolygonalFaceSet: Coordinates; Closed OPTIONAL; Faces LIST [1:?] OF IfcIndexedPolygonalFace; PnIndex OPTIONAL.</summary>
	[Serializable]
	public partial class IfcPolygonalFaceSet : IfcTessellatedFaceSet
	{
		/// <summary>
		/// Faces are separate entities, referenced by step id rather than held inline.
		/// </summary>
		internal LIST<IfcIndexedPolygonalFace> mFaces = new LIST<IfcIndexedPolygonalFace>();
		public LIST<IfcIndexedPolygonalFace> Faces { get { return mFaces; } }

		internal IfcPolygonalFaceSet() : base() { }
		internal IfcPolygonalFaceSet(DatabaseIfc db, IfcPolygonalFaceSet s, DuplicateOptions options) : base(db, s, options)
		{
			mClosed = s.mClosed;
			// Each face is duplicated through the factory, so the copy gets its own face entities
			// in the target database.
			mFaces.AddRange(s.mFaces.ConvertAll(x => db.Factory.Duplicate(x, options)));
		}
		public IfcPolygonalFaceSet(IfcCartesianPointList coordinates, IEnumerable<IfcIndexedPolygonalFace> faces) : base(coordinates) { mFaces.AddRange(faces); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Faces with step ids 12 and 13 are written as "(#12,#13)".
			string faces = "(" + string.Join(",", mFaces.Select(x => "#" + x.StepId)) + ")";
			if (release == ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + "," + faces + ",$";
			return base.BuildStringSTEP(release) + "," + (mClosed == IfcLogicalEnum.UNKNOWN ? "$" : ParserSTEP.BoolToString(Closed)) + "," + faces + ",$";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			if (release != ReleaseVersion.IFC4X3)
				mClosed = ParserIfc.StripLogical(str, ref pos, len);
			// Each step id is looked up among already-created entities; an entity that is not a
			// polygonal face gives a null entry.
			mFaces.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcIndexedPolygonalFace));
		}
		protected override List<T> Extract<T>(Type type)
		{
			// Adds what each face yields to what the base gathers, so a search over the face set
			// also reaches its faces.
			List<T> result = base.Extract<T>(type);
			foreach (IfcIndexedPolygonalFace f in mFaces)
				result.AddRange(f.Extract<T>());
			return result;
		}
	}
}
