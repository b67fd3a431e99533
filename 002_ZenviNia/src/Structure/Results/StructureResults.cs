/*
 * Holds structural analysis results in two forms. The storey and diaphragm set classes extend
 * ResultSet with nested lists of vectors, matching location data, step ID and type, and
 * caller-supplied extremes. The single-item classes derive from Result and store an item ID, a
 * load case and the result components. Each item class turns itself into one tab-started text
 * line. The fields in that line are joined by valleBex separator members, which differ from class
 * to class, and numbers are formatted with valleBex.ni.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Structure.Results
{
	/// <summary>
	/// A result set for stories that carries step data alongside the base case, result name and
	/// unit.
	/// </summary>
	public class ResultSetStorey : ResultSet
	{
		/// <summary>
		/// Has the same nesting as mLocations, which holds string labels. The constructor does not
		/// check that the two shapes match.
		/// </summary>
		public List<List<Vector3d>> mResults;
		/// <summary>
		/// Supplied by the caller. Nothing here derives them from mResults, so they can disagree
		/// with the stored vectors.
		/// </summary>
		public Vector3d mMax, mMin;
		public List<List<string>> mLocations;
		public string mStepID, mStepType;
		public ResultSetStorey() : base() { }
		/// <summary>
		/// The base class gets the ids, case, result name and unit. The lists are stored by
		/// reference, so later changes the caller makes to them show up in this set.
		/// </summary>
		public ResultSetStorey(List<int> ids, string caseID, string result, string unit, string stepid, string steptype, List<List<string>> locations, List<List<Vector3d>> ForcesR, Vector3d max, Vector3d min) : base(ids, caseID, result, unit)
		{
			mStepID = stepid; mStepType = steptype;
			mResults = ForcesR; mLocations = locations; mMax = max; mMin = min;
		}
		/// <summary>
		/// The text line joins result name, case, step type, step ID and unit with the valleBex.kha
		/// separator.
		/// </summary>
		public override string ToString() { return mResult + valleBex.kha + mCase + valleBex.kha + mStepType + valleBex.kha + mStepID + valleBex.kha + mUnit; }
	}
	/// <summary>
	/// Like the storey set, but it adds story labels and stores locations as points instead of
	/// strings.
	/// </summary>
	public class ResultSetDiaphragm : ResultSet
	{
		/// <summary>
		/// Nested string labels that sit beside mResults and mLocations. Their shape is not checked
		/// against those lists.
		/// </summary>
		public List<List<string>> mStories;
		public List<List<Vector3d>> mResults;
		public List<List<Point3d>> mLocations;
		public string mStepID, mStepType;

		public Vector3d mMax, mMin;
		public ResultSetDiaphragm() : base() { }
		public ResultSetDiaphragm(List<int> ids, string caseID, string result, string unit, List<List<string>> stories, string stepid, string steptype, List<List<Point3d>> locations, List<List<Vector3d>> ForcesR, Vector3d max, Vector3d min) : base(ids, caseID, result, unit)
		{
			mStories = stories;
			mStepID = stepid; mStepType = steptype;
			mResults = ForcesR; mLocations = locations; mMax = max; mMin = min;
		}
		/// <summary>
		/// Uses valleBex.jh as separator, unlike the storey set, so the two line formats are not
		/// interchangeable.
		/// </summary>
		public override string ToString() { return mResult + valleBex.jh + mCase + valleBex.jh + mStepType + valleBex.jh + mStepID + valleBex.jh + mUnit; }
	}
	/// <summary>
	/// Which constructor runs decides which case field is filled. The int overload sets mCase and
	/// leaves mCaseName null. The string overload sets mCaseName and leaves mCase at 0.
	/// </summary>
	public abstract class Result
	{
		public int mID, mCase;
		public string mCaseName;
		protected Result(int id, string loadCase) { mID = id; mCaseName = loadCase; }
		protected Result(int id, int loadCase) { mID = id; mCase = loadCase; }
	}
	public class ResultNodeDisplacement : Result
	{
		Vector3d mDisplacement;
		/// <summary>
		/// The three scalars are packed into one vector, which ToString later writes back out as X,
		/// Y and Z fields.
		/// </summary>
		public ResultNodeDisplacement(int node, int loadCase, double x, double y, double z) : base(node, loadCase) { mDisplacement = new Vector3d(x, y, z); }
		/// <summary>
		/// For node 12 in case 3, the line is the tag, then 12, 3 and the three components, with
		/// valleBex.iko between each pair.
		/// </summary>
		public override string ToString() { return "ResultNodeDisplacement\t" + mID.ToString() + valleBex.iko + mCase.ToString() + valleBex.iko + mDisplacement.X.ToString(valleBex.ni) + valleBex.iko + mDisplacement.Y.ToString(valleBex.ni) + valleBex.iko + mDisplacement.Z.ToString(valleBex.ni); }
	}
	/// <summary>
	/// Keeps its case as text in mCaseStr. The base gets 0, so mCase stays 0 and mCaseName stays
	/// null.
	/// </summary>
	public class ResultNodeMass : Result
	{
		/// <summary>
		/// These are public and get filled after construction. Any value that is never set prints
		/// as 0.
		/// </summary>
		public double mMass, mIXX, mIYY, mIZZ, mIXY, mIYZ, mIZX;
		public string mCaseStr = "";
		public ResultNodeMass(int node, string loadCase) : base(node, 0) { mCaseStr = loadCase; }
		/// <summary>
		/// Writes mCaseStr rather than mCase, followed by the mass and the six inertia terms in a
		/// fixed order.
		/// </summary>
		public override string ToString() { return "ResultNodeMass\t" + mID.ToString() + valleBex.iku + mCaseStr + valleBex.iku + mMass.ToString(valleBex.ni) + valleBex.iku + mIXX.ToString(valleBex.ni) + valleBex.iku + mIYY.ToString(valleBex.ni) + valleBex.iku + mIZZ.ToString(valleBex.ni) + valleBex.iku + mIXY.ToString(valleBex.ni) + valleBex.iku + mIYZ.ToString(valleBex.ni) + valleBex.iku + mIZX.ToString(valleBex.ni); }
	}
	public class ResultNodeRotation : Result
	{
		Vector3d mRotation;
		public ResultNodeRotation(int node, int loadCase, double x, double y, double z) : base(node, loadCase) { mRotation = new Vector3d(x, y, z); }
		public override string ToString() { return "ResultNodeRotation\t" + mID.ToString() + valleBex.ika + mCase.ToString() + valleBex.ika + mRotation.X.ToString(valleBex.ni) + valleBex.ika + mRotation.Y.ToString(valleBex.ni) + valleBex.ika + mRotation.Z.ToString(valleBex.ni); }
	}
	public class ResultNodeReactionForce : Result
	{
		Vector3d mReaction;
		public ResultNodeReactionForce(int node, int loadCase, double x, double y, double z) : base(node, loadCase) { mReaction = new Vector3d(x, y, z); }
		public override string ToString() { return "ResultNodeReactionForce\t" + mID.ToString() + valleBex.ikb + mCase.ToString() + valleBex.ikb + mReaction.X.ToString(valleBex.ni) + valleBex.ikb + mReaction.Y.ToString(valleBex.ni) + valleBex.ikb + mReaction.Z.ToString(valleBex.ni); }
	}
	public class ResultNodeReactionMoment : Result
	{
		Vector3d mReaction;
		public ResultNodeReactionMoment(int node, int loadCase, double x, double y, double z) : base(node, loadCase) { mReaction = new Vector3d(x, y, z); }
		public override string ToString() { return "ResultNodeReactionMoment\t" + mID.ToString() + valleBex.ikf + mCase.ToString() + valleBex.ikf + mReaction.X.ToString(valleBex.ni) + valleBex.ikf + mReaction.Y.ToString(valleBex.ni) + valleBex.ikf + mReaction.Z.ToString(valleBex.ni); }
	}
	public class ResultElemDisplacement : Result
	{
		Vector3d mStart, mEnd;
		/// <summary>
		/// The first argument is named node but is stored as mID, which is the element ID here.
		/// </summary>
		public ResultElemDisplacement(int node, int loadCase, double startX, double startY, double startZ, double endX, double endY, double endZ) : base(node, loadCase) { mStart = new Vector3d(startX, startY, startZ); mEnd = new Vector3d(endX, endY, endZ); }
		/// <summary>
		/// Writes the start and end parts into one string. The start part uses valleBex.ikg and the
		/// end part uses valleBex.ikk between the case and the first component. valleBex.ikj
		/// separates the other fields.
		/// </summary>
		public override string ToString() { return "ResultElemDisplacementFrameStart\t" + mID.ToString() + valleBex.ikj + mCase.ToString() + valleBex.ikg + mStart.X.ToString(valleBex.ni) + valleBex.ikj + mStart.Y.ToString(valleBex.ni) + valleBex.ikj + mStart.Z.ToString(valleBex.ni) + "ResultElemDisplacementFrameEnd\t" + mID.ToString() + valleBex.ikj + mCase.ToString() + valleBex.ikk + mEnd.X.ToString(valleBex.ni) + valleBex.ikj + mEnd.Y.ToString(valleBex.ni) + valleBex.ikj + mEnd.Z.ToString(valleBex.ni); }
	}
	public class ResultElemRotation : Result
	{
		Vector3d fStart, fEnd;
		public ResultElemRotation(int node, int loadCase, double startX, double startY, double startZ, double endX, double endY, double endZ) : base(node, loadCase) { fStart = new Vector3d(startX, startY, startZ); fEnd = new Vector3d(endX, endY, endZ); }
		/// <summary>
		/// Has the same two-part layout as the displacement line. valleBex.ikl and valleBex.ikm sit
		/// before the start and end components, and valleBex.ikh is used elsewhere.
		/// </summary>
		public override string ToString() { return "ResultElemRotationFrameStart\t" + mID.ToString() + valleBex.ikh + mCase.ToString() + valleBex.ikl + fStart.X.ToString(valleBex.ni) + valleBex.ikh + fStart.Y.ToString(valleBex.ni) + valleBex.ikh + fStart.Z.ToString(valleBex.ni) + "ResultElemRotationFrameEnd\t" + mID.ToString() + valleBex.ikh + mCase.ToString() + valleBex.ikm + fEnd.X.ToString(valleBex.ni) + valleBex.ikh + fEnd.Y.ToString(valleBex.ni) + valleBex.ikh + fEnd.Z.ToString(valleBex.ni); }
	}
	public class ResultElem2dForce : Result
	{
		Vector3d mResult;
		/// <summary>
		/// Written as the third field, between the case and the components.
		/// </summary>
		int mPos;
		/// <summary>
		/// The xx, yy and xy values go into X, Y and Z, so Z holds the xy component.
		/// </summary>
		public ResultElem2dForce(int elem, int loadCase, int pos, double xx, double yy, double xy) : base(elem, loadCase) { mPos = pos; mResult = new Vector3d(xx, yy, xy); }
		public override string ToString() { return "ResultElemForceShell\t" + mID.ToString() + valleBex.ike + mCase.ToString() + valleBex.ike + mPos.ToString() + valleBex.ike + mResult.X.ToString(valleBex.ni) + valleBex.ike + mResult.Y.ToString(valleBex.ni) + valleBex.ike + mResult.Z.ToString(valleBex.ni); }
	}
	public class ResultElem2dMoment : Result
	{
		Vector3d mResult;
		int mPos;
		public ResultElem2dMoment(int elem, int loadCase, int pos, double xx, double yy, double xy) : base(elem, loadCase) { mPos = pos; mResult = new Vector3d(xx, yy, xy); }
		/// <summary>
		/// Uses the same field order as the shell force line (ID, case, position, then three
		/// components) but with the valleBex.ikn separator.
		/// </summary>
		public override string ToString() { return "ResultElemMomentShell\t" + mID.ToString() + valleBex.ikn + mCase.ToString() + valleBex.ikn + mPos.ToString() + valleBex.ikn + mResult.X.ToString(valleBex.ni) + valleBex.ikn + mResult.Y.ToString(valleBex.ni) + valleBex.ikn + mResult.Z.ToString(valleBex.ni); }
	}
	public class ResultElem2dShear : Result
	{
		/// <summary>
		/// A two-component vector, so the shear line ends after the X and Y fields.
		/// </summary>
		Vector2d mResult;
		int mPos;
		public ResultElem2dShear(int elem, int loadCase, int pos, double x, double y) : base(elem, loadCase) { mPos = pos; mResult = new Vector2d(x, y); }
		public override string ToString() { return "ResultElemShearShell\t" + mID.ToString() + valleBex.iko + mCase.ToString() + valleBex.iko + mPos.ToString() + valleBex.iko + mResult.X.ToString(valleBex.ni) + valleBex.iko + mResult.Y.ToString(valleBex.ni); }
	}
}
