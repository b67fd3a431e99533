/*
 * Holds area, solid and mesh settings for the SAP bridge and writes them into the analysis program
 * through its API. Area lines from the model text are parsed into SAPArea objects obtained through
 * the model's area list by ID. bakeToSAP then adds or edits an area and assigns orientation,
 * opening, offsets, springs, modifiers and edge constraint. Node IDs in mNodes index the model's
 * joint list, which Perimeter, GetBrep and the IFC conversion read to rebuild geometry.
 * SAPMeshOptions applies an automatic mesh to a named area object, and SAPSolid adds eight-node
 * solids, creating missing joints first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using RhinoMatrix = Rhino.Geometry.Transform;
using valleBex = ZenviNia.valleBex;
using ZenviNia.Structure.StructLists;
using Rhino.Geometry;
using ZenviNia.Structure.Props;
using Rhino.Geometry.Intersect;
using ZenviNia.Ifc;
using CSiAPIv1;

namespace ZenviNia.Structure.SAP
{
	/// <summary>
	/// An area element whose mNodes holds joint IDs in perimeter order; the parameterless
	/// constructor starts with four slots, and the connectivity constructor sets mNumNodes to the
	/// array length.
	/// </summary>
	public class SAPArea : SAPElem, IStructFiniteElement
	{
		/// <summary>
		/// Springs written one by one through SetSpring during bakeToSAP.
		/// </summary>
		public List<SAPAreaSpring> mAreaSprings = new List<SAPAreaSpring>();
		/// <summary>
		/// Offsets in model length units; bakeToSAP multiplies them by the length factor and pads
		/// three values to four with a zero.
		/// </summary>
		public List<double> JointOffsets = new List<double>();
		public bool mGenerateEdgeConstraint = false;
		/// <summary>
		/// When null, no modifiers are written.
		/// </summary>
		public SAPShell.PROP_SHELL_MOD mModifier = null;
		/// <summary>
		/// Heading of the area lines in the model text.
		/// </summary>
		internal static string AreasHeading = "AREAS";
		/// <summary>
		/// Shape of one perimeter edge; Perimeter draws an arc through mPoints[0] for the Arc type
		/// and a straight line for any other type. The constructor always makes an Arc whose first
		/// point is the given interior point.
		/// </summary>
		internal class EdgeCurve
		{
			internal enum EdgeCurveType { Straight, Arc, Circle, Spline, Polyline }
			internal EdgeCurveType mCurveType;
			internal List<Point3d> mPoints = new List<Point3d>();
			internal EdgeCurve(Rhino.Geometry.Point3d a)
			{
				this.mCurveType = EdgeCurveType.Arc;
				this.mPoints.Add(a);
			}
		}
		/// <summary>
		/// Edge shapes in perimeter order, entry i running from node i to node i+1 and wrapping to
		/// node 0; null or empty means every edge is straight.
		/// </summary>
		internal List<EdgeCurve> mEdgeCurves = null;
		internal SAPArea(IStructFiniteElement basis) : base(basis)
		{
			mType = StructElem.ELEMTYPE.AREA;
		}
		public SAPArea()
		{
			mType = StructElem.ELEMTYPE.AREA;
			mNodes = new int[4];
		}
		internal SAPArea(int id, int p, int[] conn) : base(id, p, conn)
		{
			mType = StructElem.ELEMTYPE.AREA;
			this.mNumNodes = conn.Length;
		}
		internal static SAPArea Parse(string strDef, StructureAnalysisModel mb, double scale)
		{
			List<string> values = TextParsing.SplitWords(strDef);
			return Parse(values, mb, scale);
		}
		/// <summary>
		/// Reads tokens such as AREA&lt;id&gt;, NUMPOINTS&lt;n&gt; and POINT0 to POINT3, each with
		/// one separator character after the keyword, so AREA=12 gives ID 12. Returns null for an
		/// empty list or when the first token does not start with AREA, ignoring case; int.Parse
		/// throws on a non-numeric value. The point fields are written into whatever object
		/// establishByID returns for the ID.
		/// </summary>
		internal static SAPArea Parse(List<string> values, StructureAnalysisModel mb, double scale)
		{
			int count = values.Count;
			if (count < 1)
				return null;
			bool boundary = values[0].StartsWith("AREA", true, System.Globalization.CultureInfo.CurrentCulture);
			if (!boundary)
				return null;
			int id = int.Parse(values[0].Substring(5));
			SAPArea retValue = new SAPArea(id, -1, new int[4]);
			retValue = mb.mData.mSAPAreas.establishByID(id, retValue);

			int i = 1;
			while (i < count)
			{
				// NUMPOINTS replaces the node array, so points read before it on the same line are
				// dropped.
				if (values[i].StartsWith("NUMPOINTS", true, System.Globalization.CultureInfo.CurrentCulture))
				{
					int numP = int.Parse(values[i].Substring(10));
					retValue.mNodes = new int[numP];
					retValue.mNumNodes = numP;
					i++;
					if (i >= count)
						break;
				}
				// POINT3 fills slot 0 and POINT0 fills slot 3, so point numbers are stored in
				// reverse order.
				if (values[i].StartsWith("POINT3", true, System.Globalization.CultureInfo.CurrentCulture))
				{
					retValue.mNodes[0] = int.Parse(values[i].Substring(7));
					i++;
					if (i >= count)
						break;
				}
				if (values[i].StartsWith("POINT2", true, System.Globalization.CultureInfo.CurrentCulture))
				{
					retValue.mNodes[1] = int.Parse(values[i].Substring(7));
					i++;
					if (i >= count)
						break;
				}
				if (values[i].StartsWith("POINT1", true, System.Globalization.CultureInfo.CurrentCulture))
				{
					retValue.mNodes[2] = int.Parse(values[i].Substring(7));
					i++;
					if (i >= count)
						break;
				}
				if (values[i].StartsWith("POINT0", true, System.Globalization.CultureInfo.CurrentCulture))
				{
					retValue.mNodes[3] = int.Parse(values[i].Substring(7));
					i++;
					if (i >= count)
						break;
				}
				i++;
			}
			return retValue;
		}
		/// <summary>
		/// Writes Point1 to PointN from mNodes in array order, taking the count from the array
		/// length rather than mNumNodes.
		/// </summary>
		public override string ToString()
		{
			int numP = this.mNodes.GetUpperBound(0) + 1;
			string retValue = "Area " + mID.ToString() + " NumPoints " + numP.ToString();
			for (int i = 1; i <= numP; i++)
				retValue += " Point" + i.ToString() + " " + this.mNodes[i - 1].ToString();
			return retValue;
		}
		/// <summary>
		/// Adds the area, or when mExisting is set, changes the connectivity and property of an existing
		/// area. It then sets orientation, the opening flag, offsets, springs, modifiers and the
		/// edge constraint.
		/// </summary>
		internal override bool bakeToSAP(CSiAPIv1.cSapModel itsModel, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			// factor converts model lengths to the program's units; factorLoads scales the other
			// units used in spring stiffness.
			double meters = options.factor, scaleOtherUnits = options.factorLoads;
			CSiAPIv1.cAreaObj sapAreaObj = itsModel.AreaObj;

			// A property ID of zero or below means no property, so the placeholder name AWAIT is
			// used; a negative ID also marks the area as an opening below.
			Struct2DProp spProp = propID > 0 ? Model.mData.mAreaProps[propID] : null;
			string sapShell = spProp == null ? "AWAIT" : spProp.Name;
			int numP = this.mNodes.Length;
			string[] saNames = new string[numP];
			// Node IDs are mapped to joint names in the same order, since the program links areas
			// by point name.
			for (int i = 0; i < numP; i++)
			{
				StructNode a = Model.mData.mJoints[this.mNodes[i]];
				saNames.SetValue(a.Name, i);
			}
			int res = 0;
			// For an existing area only the status of SetProperty is checked; for a new area mName
			// receives the name the program assigns, which every later call uses.
			if (mExisting)
			{
				itsModel.EditArea.ChangeConnectivity(Name, saNames.Length, ref saNames);
				res = itsModel.AreaObj.SetProperty(Name, sapShell, StructObj.mItemTypeObjects);
			}
			else
				res = sapAreaObj.AddByPoint(numP, ref saNames, ref mName, sapShell, Name);
			// A nonzero status means failure; all later assignments are skipped and the caller
			// gets false.
			if (res != 0)
			{
				valleBex.printMessage("Area add failed, DOF: " + mName + " ID: " + mID.ToString() + " NumPoints: " + numP.ToString() + " ID: " + String.Join(",", saNames));
				return false;
			}
			// The local axes are set from the X axis of the orientation plane, given as a vector
			// in the Global system.
			Plane plane = OrientationPlane();
			int[] axisOption = new int[] { 1, 1 };
			string[] axisVector = new string[] { "", "" };
			double[] axisAngle = new double[] { plane.XAxis.X, plane.XAxis.Y, plane.XAxis.Z };
			if (propID < 0)//Set as Openning
				res = sapAreaObj.SetOpening(mName, true, StructObj.mItemTypeObjects);
			res = sapAreaObj.SetLocalAxesAdvanced(mName, true, 31, 3, ETABSConstants.AREA_LOCAL_AXIS_FROM_GLOBAL_VECTOR, ref axisOption, ref axisVector, ref axisAngle, StructObj.mItemTypeObjects);
			// Example: offsets {0.1, 0.2, 0.3} with a length factor of 1000 become {100, 200, 300,
			// 0}.
			if (JointOffsets != null && JointOffsets.Count > 0)
			{
				List<double> arrOffsets = new List<double>(JointOffsets.Select(d => d * meters));
				if (arrOffsets.Count == 3) arrOffsets.Add(0);
				double[] jOffsets = arrOffsets.ToArray();
				res = sapAreaObj.SetOffsets(mName, 2, "", 1, ref jOffsets, StructObj.mItemTypeObjects);
			}
			//area springs
			if (mAreaSprings.Count > 0)
			{
				// m keeps the status of the most recent SetSpring call, which the check after the
				// loop reads.
				int m = 1;
				foreach (SAPAreaSpring spring in mAreaSprings)
				{
					double[] localOneDir = new double[] { 1, 0, 0 };
					// Face numbers are 1-based, and the sign is reversed for the opposite side.
					// For example, mAxis 2 with mNegativeDirection true gives -3.
					int faceDirGlobal1 = ((int)spring.mAxis + 1) * (spring.mNegativeDirection ? -1 : 1);
					// The local-one type ordinal is shifted to a 1-based code.
					int directionLocal = (int)spring.mSpringLocalOneType + 1;
					// When mSiScale is set, the stiffness is scaled by length³ times the other-unit
					// factor. For example, a length factor of 0.001 and another factor of 1 give
					// 1e-9.
					double springk1 = spring.mStiffness * (spring.mSiScale ? meters * meters * meters * scaleOtherUnits : 1.0);
					m = sapAreaObj.SetSpring(mName, (int)spring.mSpringType, springk1, (int)spring.mSimpleSpringType + 1, spring.mLinkName, spring.mFace, directionLocal, faceDirGlobal1, spring.mOutward, ref localOneDir, spring.mAngle, false, spring.mLinearname, StructObj.mItemTypeObjects);
				}
				if (m != 0)
					valleBex.printMessage("Area add Springs failed, DOF: " + mName);
			}

			if (mModifier != null)
			{
				// The ten factors go in the order F11, F22, F12, M11, M22, M12, V13, V23, mass,
				// weight.
				double[] arrModifiers = new double[] {mModifier.mF11,mModifier.mF22,mModifier.mF12,mModifier.mM11,mModifier.mM22,mModifier.mM12,mModifier.mV13,mModifier.mV23,mModifier.mMass,mModifier.mWeight};
				itsModel.AreaObj.SetModifiers(mName, ref arrModifiers, eItemType.Objects);
			}
			// The edge constraint is always written, as false when mGenerateEdgeConstraint is not
			// set, and its status does not affect the return value.
			res = itsModel.AreaObj.SetEdgeConstraint(mName, mGenerateEdgeConstraint, StructObj.mItemTypeObjects);
			return true;
		}
		/// <summary>
		/// A failed group assignment is ignored for areas marked mExisting, but reported and
		/// returned as false for new ones.
		/// </summary>
		internal bool assignToGroup(cSapModel itsModel, string sapGroupCreated)
		{
			int res = itsModel.AreaObj.SetGroupAssign(mName, sapGroupCreated, false,StructObj.mItemTypeObjects);
			if (res != 0)
			{
				if (mExisting)
					return true;
				valleBex.printMessage("Area set Group Assign failed (Group: " + sapGroupCreated + ") on element: " + mName);
				return false;
			}
			return true;
		}
		public int NodeC { get { return this.mNodes[2]; } }
		/// <summary>
		/// Returns 0 for a triangle, whose node array has only three entries.
		/// </summary>
		public int NodeD { get { return this.mNodes.Length > 3 ? this.mNodes[3] : 0; } }
		/// <summary>
		/// Builds the closed outline from joint model points. With edge curves, one segment is made
		/// per curve and the end index wraps to 0, so with four nodes and four curves the last edge
		/// runs from node 3 back to node 0. Without them, straight lines join the nodes in order
		/// and a final line returns to the first node.
		/// </summary>
		public PolyCurve Perimeter()
		{
			PolyCurve pc = new PolyCurve();
			StructureArrayAdvanced<SAPNode> lp = Model.mData.mJoints;
			Point3d end0 = lp[this.mNodes[0]].ModelPoint;
			Point3d start = end0;
			if(mEdgeCurves != null && mEdgeCurves.Count > 0)
			{
				Point3d next;
				int n = mNodes.Length;
				for (int i = 0; i < mEdgeCurves.Count; i++)
				{
					int iindex = (i + 1 >= n) ? 0 : (i + 1);
					int end = mNodes[iindex];
					next = lp[end].ModelPoint;
					EdgeCurve ls = mEdgeCurves[i];
					if(ls == null || ls.mCurveType != EdgeCurve.EdgeCurveType.Arc)						
						pc.Append(new Line(start, next));
					else
					{
						Point3d via = ls.mPoints[0];
						pc.Append(new Arc(start, via, next));
					}
					start = next;
				}
			}
			else
			{
				foreach(int index in mNodes.Skip(1))
				{
					Point3d next = lp[index].ModelPoint;
					pc.Append(new Line(start, next));
					start = next;
				}
				pc.Append(new Line(start, end0));
			}
			return pc;
		}
		/// <summary>
		/// Returns the planar Brep built from the perimeter at a tolerance of 0.0001, or null when
		/// the outline does not yield exactly one face.
		/// </summary>
		public virtual Brep GetBrep()
		{
			PolyCurve pc = Perimeter();
			if (pc != null)
			{
				Brep[] breps = Brep.CreatePlanarBreps(pc, 0.0001);
				if (breps != null && breps.Length == 1)
					return breps[0];
			}
			return null;
		}
		public List<int> Nodes()
		{
			return this.mNodes.ToList();
		}

		/// <summary>
		/// Collects the IFC vertex of each joint in node order and builds the surface member from
		/// them through convertSurfaceAnalytic.
		/// </summary>
		internal override IfcStructuralMember convertIfcAnalytic(IfcStructuralAnalysisModel model, StructureAnalysisModel.ConvertToIfcOptions options, StructureModel.IfcLookup context)
		{
			List<IfcVertexPoint> vertices = new List<IfcVertexPoint>();
			foreach (int n in mNodes)
			{
				SAPNode lp = Model.mData.mJoints[n];
				vertices.Add(lp.mIfcConnection.Vertex);
			}
			return convertSurfaceAnalytic(model, vertices, context);
		}

		public string AnalysisSection { get { return realAnalysisSection; } }
		internal static string s_defaultSectionName = "AWAIT";
		static string s_cachedSectionName = "";
		static int s_cachedSectionId = 0;
		/// <summary>
		/// The cache is static and shared by all areas: a matching property ID returns the stored
		/// name, otherwise the property is looked up and, if found, replaces the cached pair. A
		/// missing property returns an empty string and leaves the cache unchanged.
		/// </summary>
		internal string realAnalysisSection
		{
			get
			{
				int id = propID;
				if(id == s_cachedSectionId)
					return s_cachedSectionName;
				SAPAreaProp asec = Model.mData.mAreaProps[propID];
				if (asec != null)
				{
					s_cachedSectionName = asec.Name;
					s_cachedSectionId = propID;
					return asec.Name;
				}
				return "";
			}
		}
	}

	/// <summary>
	/// Settings for the program's automatic area meshing; each factory sets mType, the group ID and
	/// the fields its mesh type uses, leaving the rest at their defaults.
	/// </summary>
	public class SAPMeshOptions
	{
		/// <summary>
		/// The ordinal is sent as the mesh type code, so NONE is 0, NUM is 1 and GENDIVIDE is 6;
		/// reordering members changes what is sent.
		/// </summary>
		public enum MeshType { NONE, NUM, MAXAREA, PERIMPOINTS, COOKIECUTPERIMLINES, COOKIECUTPOINTS, GENDIVIDE };
		internal MeshType mType = MeshType.NONE;
		/// <summary>
		/// ID of a model list whose name limits the mesh; 0 means the group All.
		/// </summary>
		public int mGroup = 0;
		public int mN1 = 0, mN2 = 0; public double mMaxSize1 = 0, mMaxSize2 = 0, mRotation = 0, mMaxSizeGeneral = 0, mSubMeshSize = 0;
		public bool mPointOnEdgeFromLine = false, mPointOnEdgeFromPoint = false, mExtendCookieCutLines = false;
		public bool mLocalAxesOnEdge = true, mLocalAxesOnFace = false, mRestraintsOnEdge = false, mRestraintsOnFace = false;
		internal SAPMeshOptions()
		{
		}
		internal SAPMeshOptions(double submeshSize, bool localAxisEdges, bool localAxisFaces, bool restraintEdges, bool restraintFaces)
		{
			mSubMeshSize = submeshSize;
			mLocalAxesOnEdge = localAxisEdges;
			mLocalAxesOnFace = localAxisFaces;
			mRestraintsOnEdge = restraintEdges;
			mRestraintsOnFace = restraintFaces;
		}
		public static SAPMeshOptions MaxArea(StructList group, double maxSize1, double maxSize2, bool locAxEdge, bool locAxFace, bool restrEdge, bool restrFace)
		{
			SAPMeshOptions result = new SAPMeshOptions(0, locAxEdge, locAxFace, restrEdge, restrFace);
			result.mType = MeshType.MAXAREA;
			if (group != null)
				result.mGroup = group.ID;
			result.mMaxSize1 = maxSize1;
			result.mMaxSize2 = maxSize2;
			return result;
		}
		public static SAPMeshOptions GeneralAreaDivide(StructList group, double maxSize, double subMeshSize, bool locAxEdge, bool locAxFace, bool restrEdge, bool restrFace)
		{
			SAPMeshOptions result = new SAPMeshOptions(subMeshSize, locAxEdge, locAxFace, restrEdge, restrFace);
			result.mType = MeshType.GENDIVIDE;
			if (group != null)
				result.mGroup = group.ID;
			result.mMaxSizeGeneral = maxSize;
			return result;
		}
		public static SAPMeshOptions CookieCutLines(StructList group, bool extend, double subMeshSize, bool locAxEdge, bool locAxFace, bool restrEdge, bool restrFace)
		{
			SAPMeshOptions result = new SAPMeshOptions(subMeshSize, locAxEdge, locAxFace, restrEdge, restrFace);
			result.mType = MeshType.COOKIECUTPERIMLINES;
			if (group != null)
				result.mGroup = group.ID;
			result.mExtendCookieCutLines = extend;
			return result;
		}
		public static SAPMeshOptions PerimeterPoints(StructList group, bool pointOnEdgeFromLine, bool pointOnEdgeFromPoint, double subMeshSize, bool locAxEdge, bool locAxFace, bool restrEdge, bool restrFace)
		{
			SAPMeshOptions result = new SAPMeshOptions(subMeshSize, locAxEdge, locAxFace, restrEdge, restrFace);
			result.mType = MeshType.PERIMPOINTS;
			if (group != null)
				result.mGroup = group.ID;
			result.mPointOnEdgeFromLine = pointOnEdgeFromLine;
			result.mPointOnEdgeFromPoint = pointOnEdgeFromPoint;
			return result;
		}
		/// <summary>
		/// Sizes are multiplied by scale, so mMaxSize1 of 2.5 with scale 1000 is sent as 2500. A
		/// positive mSubMeshSize turns on submeshing and a negative one is sent as 0. A failure
		/// only writes a message; the method returns true either way.
		/// </summary>
		internal bool applyAutoMesh(StructureAnalysisModel mb, CSiAPIv1.cSapModel itsModel, string sapName, double scale)
		{
			switch (mType)
			{
				default:
					string groupname = "All";
					if (mGroup > 0)
						groupname = mb.mData.mLists[mGroup].Name;
					if (itsModel.AreaObj.SetAutoMesh(sapName, (int)mType, mN1, mN2, mMaxSize1 * scale, mMaxSize2 * scale, mPointOnEdgeFromLine, mPointOnEdgeFromPoint, mExtendCookieCutLines,
							mRotation, mMaxSizeGeneral * scale, mLocalAxesOnEdge, mLocalAxesOnFace, mRestraintsOnEdge, mRestraintsOnFace, groupname, mSubMeshSize > 0, mSubMeshSize < 0 ? 0 : mSubMeshSize * scale, StructObj.mItemTypeObjects) != 0)
						valleBex.printMessage("Surface mesh operation failed");
					break;
				case MeshType.NONE:
					break;
			}
			return true;
		}
		public override string ToString()
		{
			return "Mesh Option: " + this.mType.ToString();
		}
	}
	/// <summary>
	/// An eight-node solid element; mNodes holds joint IDs in the order passed to the program.
	/// </summary>
	public class SAPSolid : SAPElem
	{
		public SAPSolidSpring mSolidSpring = null;
		public SAPSolid() { mNodes = new int[8]; }
		internal SAPSolid(int id, int p, int[] conn) : base(id, p, conn) { }
		/// <summary>
		/// Uses AWAIT_ plus the property ID as the property name when none is found, adds any of
		/// the eight joints for which GetSpecialPoint returns a nonzero status, and gives the solid
		/// the user name UserNum plus the element ID.
		/// </summary>
		internal override bool bakeToSAP(CSiAPIv1.cSapModel itsModel, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			double meters = options.factor, scaleOtherUnits = options.factorLoads;
			string name = genName();

			string sapSolid = "AWAIT_" + propID.ToString();
			SAPSolidProp propSolid = Model.mData.mLinks[propID];
			if (propSolid != null)
				sapSolid = propSolid.Name;

			string[] pointNames = new string[8];
			double[] xCoords = new double[8];
			double[] yCoords = new double[8];
			double[] zCoords = new double[8];
			bool DOF = false;
			for (int i = 0; i < 8; i++)
			{
				SAPNode node = Model.mData.mJoints[this.mNodes[i]];
				if (itsModel.PointObj.GetSpecialPoint(node.Name, ref DOF) != 0)
					node.addToModel(itsModel, null, null, meters, scaleOtherUnits);
				pointNames.SetValue(node.Name, i);
				xCoords[i] = node.ModelPoint.X * meters;
				yCoords[i] = node.ModelPoint.Y * meters;
				zCoords[i] = node.ModelPoint.Z * meters;
			}
			// The solid's name is returned through name, and the spring call below addresses it
			// by that name.
			if(itsModel.SolidObj.AddByPoint(ref pointNames, ref name, sapSolid, "UserNum" + mID.ToString()) != 0)
				return false;
			// Stiffness scaling and direction codes follow the same rules as area springs, but the
			// replace flag comes from the spring.
			if (mSolidSpring != null)
			{
				SAPSolidSpring spring = mSolidSpring;
				double[] vector = new double[] { 1, 0, 0 };
				itsModel.SolidObj.SetSpring(name, (int)spring.mSpringType, spring.mStiffness * (spring.mSiScale ? meters * meters * meters * scaleOtherUnits : 1), (int)spring.mSimpleSpringType + 1, spring.mLinkName, spring.mFace,
					(int)spring.mSpringLocalOneType + 1, (((int)spring.mAxis + 1) * (spring.mNegativeDirection ? -1 : 1)), spring.mOutward, ref vector, spring.mAngle, spring.mReplace, spring.mLinearname, StructObj.mItemTypeObjects);
			}
			return true;
		}
	}
	/// <summary>
	/// An area whose layered shell property is assigned after the areas are in the model.
	/// </summary>
	public class LayeredShellArea : SAPArea
	{
		internal SAPShell mLayeredShell = null;
	}
	/// <summary>
	/// Names the analysis program's API takes as arguments.
	/// </summary>
	internal static class ETABSConstants
	{
		/// <summary>
		/// The coordinate system in which an area's local axis vector is given.
		/// </summary>
		internal const string AREA_LOCAL_AXIS_FROM_GLOBAL_VECTOR = "Global";
	}
}
