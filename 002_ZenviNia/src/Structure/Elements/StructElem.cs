/*
 * Models one structural member (a curve, an area or a volume) that refers to joints, sections and
 * area properties by id in Model.mData, and derives all its geometry from them: the axis curve,
 * the orientation plane, meshes and Breps. That geometry is built in model coordinates and passed
 * through SolviFen.SolviFen.mXformToCAD (or scaled by mScaleToCAD) before it reaches the Rhino
 * document. CreateElem draws frames into the document and can merge a run of consecutive frame ids
 * into one object; each frame in the run then stores that object's Guid. Both the analytic IFC
 * conversion (convertIfcAnalytic) and the physical one (convertIfcElement) cache their result in
 * mIfcMember and mIfcElement. Whichever runs second adds the analytic member to the physical
 * element, so they link in either order. Neighbour lookups are done either by frame id (mID ± 1)
 * for drawing and mitering, or through the joints' element lists for IFC chains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Geometry;
using ZenviNia.Ifc;
using ZenviNia.STEP;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Props;

namespace ZenviNia.Structure.Elements
{
	/// <summary>
	/// Holds the node ids in mNodes: two for a curve and three or four for an area, while volumes
	/// index up to eight entries. mType decides which branch each geometric method takes. Offsets,
	/// releases, rotation and the orientation node come from the base class and are interpreted
	/// here.
	/// </summary>
	[Serializable()]
	public class StructElem : StructElementBase, IStructElement
	{
		/// <summary>
		/// Backing field for mAxisCurve. When it is set, curveLoc and lineOfElem take their
		/// geometry from it and ignore the node positions.
		/// </summary>
		private Curve centreLine;
		/// <summary>
		/// Defaults to CURVE. The node-array constructor switches it to AREA when more than two
		/// nodes are given, and setAtts forces it back to CURVE.
		/// </summary>
		internal ELEMTYPE mType = ELEMTYPE.CURVE;
		/// <summary>
		/// When positive, this limits how many entries of mNodes are used for area geometry (Face,
		/// getMidPoint, CreateElem). At zero the full array length is used instead.
		/// </summary>
		internal int mNumNodes = 0;
		internal int mMaterialID = 0;
		/// <summary>
		/// Thickness override for areas. CreateElem falls back to the area property thickness when
		/// this is zero or less, and convertSurfaceAnalytic falls back when it is below 1e-6.
		/// </summary>
		internal double mExtrusion;
		internal IfcCardinalPointReference mJustification;
		protected double mOffset;
		protected POS mPos = POS.CENT;
		internal IfcStructuralMember mIfcMember;
		internal IfcBuiltElement mIfcElement;
		/// <summary>
		/// Always reports BEAM, whatever mType is.
		/// </summary>
		internal ZenviNia.DSTV.ElementTypeEnum dstvElementType() { return ZenviNia.DSTV.ElementTypeEnum.BEAM; }
		/// <summary>
		/// Applied to section geometry (meshes, Breps, profiles) before the geometry is placed on
		/// the axis. The merge tests require neighbours to have an equal transform, so differing
		/// transforms stop merging.
		/// </summary>
		protected Transform mSectTransform = Transform.Translation(0, 0, 0);
		protected Vector3d mNorm = Vector3d.Unset;
		/// <summary>
		/// Together with the four fields below, these are the defaults passed to
		/// OrientationTools.generateElemPlane for vertical and non-vertical members.
		/// </summary>
		protected AXIS mOrientionAxisWhenVertical = AXIS.Y;
		protected Vector3d mDefaultDirectionWhenNonVertical = Vector3d.ZAxis;
		protected Vector3d mVerticalDirection = Vector3d.ZAxis;
		protected Vector3d mDefaultDirectionWhenVertical = Vector3d.XAxis;
		protected AXIS mOrientationAxisWhenNonVertical = AXIS.Y;
		/// <summary>
		/// When valid, OrientationPlane uses start + unity as the orientation point and overrides
		/// the orientation node. offset() sets it only for as long as it takes to measure an angle.
		/// </summary>
		private Vector3d unity = Vector3d.Unset;
		/// <summary>
		/// When startExtra is valid, startExtra and endExtra replace the joint positions as the
		/// axis ends. endExtra must then also be valid, or no axis is produced.
		/// </summary>
		internal Point3d startExtra = Point3d.Unset;
		internal Point3d endExtra = Point3d.Unset;
		internal IfcStructuralCurveMemberTypeEnum mIFCTypeCurve = IfcStructuralCurveMemberTypeEnum.RIGID_JOINED_MEMBER;
		/// <summary>
		/// Read only by lineOfElem. When true, offsets are added as global vectors; when false,
		/// they are resolved along the orientation plane axes. curveLoc always adds them as global
		/// vectors.
		/// </summary>
		internal bool globalOffset = true;

		public StructElem(int id) : base(id)
		{
		}
		/// <summary>
		/// Copies only the two end nodes and the property id from the interface, so the copy always
		/// has exactly two nodes.
		/// </summary>
		public StructElem(IStructElement elem) : base((StructElementBase)elem)
		{
			mNodes = new int[2];
			mNodes[0] = elem.NodeA;
			mNodes[1] = elem.NodeB;
			propID = elem.PropID;
		}

		/// <summary>
		/// Builds a one-face mesh from the area's joints in CAD coordinates. It returns null for
		/// non-areas, for missing node arrays and whenever a referenced joint is missing.
		/// </summary>
		public Mesh Face
		{
			get
			{
				if (!IsArea())
					return null;
				if (mNodes == null)
					return null;
				// GetUpperBound(0) + 1 is the array length. A positive mNumNodes overrides it.
				int numVert = mNodes.GetUpperBound(0) + 1;
				if (mNumNodes > 0)
					numVert = mNumNodes;
				if (numVert == 4)
				{
					// A quad whose fourth node repeats the first or the third is drawn as a
					// triangle from the first three nodes.
					if (mNodes[3] == mNodes[0] || mNodes[3] == mNodes[2])
						numVert = 3;
				}
				Mesh m = new Mesh();
				for (int i = 0; i < numVert; i++)
				{
					StructNode n = Model.mData.mJoints[mNodes[i]];
					if (n == null)
						return null;
					m.Vertices.Add(n.ModelPoint);
				}
				if (numVert == 3)
					m.Faces.AddFace(0, 1, 2);
				else
					m.Faces.AddFace(0, 1, 2, 3);
				m.Transform(SolviFen.SolviFen.mXformToCAD);
				return m;
			}
		}
		/// <summary>
		/// The getter returns a fresh curve from curveLoc, so transforming it does not touch stored
		/// geometry. The setter stores a duplicate, also passed through mXformToCAD, and null
		/// clears the axis curve.
		/// </summary>
		public Curve Curve
		{
			get
			{
				Curve c = curveLoc;
				if (c == null)
					return null;
				c.Transform(SolviFen.SolviFen.mXformToCAD);
				return c;
			}
			set
			{
				if (value == null)
					mAxisCurve = null;
				else
				{
					mAxisCurve = value.DuplicateCurve();
					mAxisCurve.Transform(SolviFen.SolviFen.mXformToCAD);
				}
			}
		}
		/// <summary>
		/// Scales the model-space mesh uniformly by mScaleToCAD about the origin, rather than
		/// applying the full CAD transform.
		/// </summary>
		public Mesh MeshRep
		{
			get
			{
				Mesh m = meshRep();
				if (m != null)
					m.Scale(SolviFen.SolviFen.mScaleToCAD);
				return m;
			}
		}
		public Curve mAxisCurve { get { return centreLine; } set { centreLine = value; } }
		internal bool IsCurve() { return mType == ELEMTYPE.CURVE; }
		internal bool IsArea() { return mType == ELEMTYPE.AREA; }
		internal bool IsSingular() { return mType == ELEMTYPE.VOLUME; }
		public ELEMTYPE Type { get { return mType; } }
		internal Vector3d unityVec { get { return unity; } set { unity = value; } }

		/// <summary>
		/// The base class bakes nothing and reports false. Subclasses override this to write to the
		/// analysis model.
		/// </summary>
		internal virtual bool bakeToSAP(CSiAPIv1.cSapModel sapModel, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			return false;
		}

		/// <summary>
		/// Copy constructor. The axis curve is duplicated so the two elements never share a curve
		/// object. The value fields and the release end points are copied as they are.
		/// </summary>
		internal StructElem(StructElem el) : base(el)
		{
			mType = el.mType;
			mJustification = el.mJustification;
			startExtra = el.startExtra;
			endExtra = el.endExtra;
			if (el.mAxisCurve != null)
				mAxisCurve = el.mAxisCurve.DuplicateCurve();
			mMaterialID = el.mMaterialID;
			mOrientionAxisWhenVertical = el.mOrientionAxisWhenVertical;
			mOrientationAxisWhenNonVertical = el.mOrientationAxisWhenNonVertical;
			mDefaultDirectionWhenVertical = el.mDefaultDirectionWhenVertical;
			mVerticalDirection = el.mVerticalDirection;
			unity = el.unity;
			mExtrusion = el.mExtrusion;
			mOffset = el.mOffset;
			mNumNodes = el.mNumNodes;
			mSectTransform = el.mSectTransform;
			mNorm = el.mNorm;
			mPos = el.mPos;
		}
		public StructElem() : base() { }
		/// <summary>
		/// Convenience form for a two-node frame, which the array constructor below classifies as a
		/// CURVE.
		/// </summary>
		internal StructElem(int id, int propID, int nodeA, int nodeB) : this(id, propID, new int[] { nodeA, nodeB }) { }
		internal StructElem(int id, int propID, int[] nodes) : base(id)
		{
			this.propID = propID;
			mNodes = nodes;
			// Exactly two nodes make a CURVE. Any other count, including three or four, makes an
			// AREA; VOLUME is never set here.
			mType = nodes.Length == 2 ? ELEMTYPE.CURVE : ELEMTYPE.AREA;
		}
		/// <summary>
		/// Creates a frame with property 1 and negative node ids, which match no joint.
		/// </summary>
		internal static StructElem placeholder(int id) { return new StructElem(id, 1, -1, -2); }
		public override string ToString() { return base.ToString(); }

		/// <summary>
		/// Splits the text into fields and hands them to initFromFields. An element is created even
		/// when the later parsing throws for short or malformed input.
		/// </summary>
		internal static StructElem Parse(string str, StructureAnalysisModel sm)
		{
			if (!str.StartsWith(""))
				return null;
			List<string> fields = str.Split("".ToCharArray()).ToList();
			StructElem elem = new StructElem();
			elem.initFromFields(fields);
			return elem;
		}
		/// <summary>
		/// Reads a fixed header and then count-prefixed lists. Index 1 holds the id, 2 the GUID, 3
		/// the name, 4 the description and 5 the dummy flag as an integer. From index 6 come the
		/// node count and nodes, then property, group, material, orientation node and rotation.
		/// After those come the offset count and offsets, the release count and release codes, and
		/// finally the justification name. Example: with two nodes, the node ids sit at 7 and 8 and
		/// propID at 9.
		/// </summary>
		protected override void initFromFields(List<string> fields)
		{
			int pos = 6;
			mID = int.Parse(fields[1]);
			if (!string.IsNullOrEmpty(fields[2]))
			{
				// A GUID field that does not parse is ignored, and the element keeps its current
				// Guid.
				try
				{
					Guid = new System.Guid(fields[2]);
				}
				catch (Exception) { }
			}
			mName = fields[3];
			mDescription = fields[4];
			// Any nonzero integer means dummy. A non-integer throws.
			mDummy = Convert.ToBoolean(int.Parse(fields[5]));
			int count = int.Parse(fields[pos++]);
			// A count of zero leaves mNodes untouched rather than creating an empty array.
			if (count > 0)
			{
				mNodes = new int[count];
				for (int i = 0; i < count; i++)
					mNodes[i] = int.Parse(fields[pos++]);
			}
			propID = int.Parse(fields[pos++]);
			mGroupID = int.Parse(fields[pos++]);
			mMaterialID = int.Parse(fields[pos++]);
			mOrientNode = int.Parse(fields[pos++]);
			RotationAngleInternal = double.Parse(fields[pos++]);
			count = int.Parse(fields[pos++]);
			if (count > 0)
			{
				mOffsets = new Vector3d[count];
				for (int i = 0; i < count; i++)
					mOffsets[i] = ZenviNia.Geometry.BasicOpenNurbs.VecFromString(fields[pos++]);
			}
			count = int.Parse(fields[pos++]);
			if (count > 0)
			{
				mReleases = new StructElementRelease[count];
				for (int i = 0; i < count; i++)
				{
					// Each release code is read by position: characters 0–5 map to x, y, z, xx, yy
					// and zz, and 'R' releases that freedom. Any other character leaves it fixed.
					// For example, a code with 'R' only in positions 3–5 releases the three
					// rotations. A code shorter than six characters throws.
					string code = fields[pos++];
					mReleases[i] = new StructElementRelease();
					if (code[0] == 'R')
						mReleases[i].x = true;
					if (code[1] == 'R')
						mReleases[i].y = true;
					if (code[2] == 'R')
						mReleases[i].z = true;
					if (code[3] == 'R')
						mReleases[i].xx = true;
					if (code[4] == 'R')
						mReleases[i].yy = true;
					if (code[5] == 'R')
						mReleases[i].zz = true;
				}
			}
			// Enum.Parse throws when the field is not an IfcCardinalPointReference name.
			mJustification = (IfcCardinalPointReference)Enum.Parse(typeof(IfcCardinalPointReference), fields[pos++]);
		}
		internal virtual bool suppressRepresentation { get { return false; } }
		/// <summary>
		/// Linear scan of mNodes. A null node array throws.
		/// </summary>
		internal bool hasNode(int nodeID)
		{
			for (int i = 0; i < mNodes.Length; i++)
			{
				if (mNodes[i] == nodeID)
					return true;
			}
			return false;
		}
		internal virtual string[] extraFields() { return null; }
		/// <summary>
		/// Returns the neighbours of nodeID around the element, previous first and then next in
		/// node order. A curve returns its other node. It returns null for volumes, for missing
		/// arrays and when the node is not on the element.
		/// </summary>
		internal List<int> adjacentNodes(int nodeID)
		{
			if (IsSingular())
				return null;
			if (IsArea())
			{
				if (mNodes == null)
					return null;
				// A three-node array, or a quad whose third and fourth nodes coincide, is handled
				// as a triangle. The length test comes first so the index-3 check is never reached
				// on a three-entry array.
				if (mNodes.GetUpperBound(0) == 2 || mNodes[2] == mNodes[3])
				{
					if (mNodes[0] == nodeID)
						return new List<int>(new int[] { mNodes[2], mNodes[1] });
					if (mNodes[1] == nodeID)
						return new List<int>(new int[] { mNodes[0], mNodes[2] });
					if (mNodes[2] == nodeID)
						return new List<int>(new int[] { mNodes[1], mNodes[0] });
					return null;
				}
				// For a quad the order runs cyclically, so node 0 reports node 3 as its previous
				// neighbour and node 1 as its next.
				if (mNodes[0] == nodeID)
					return new List<int>(new int[] { mNodes[3], mNodes[1] });
				if (mNodes[1] == nodeID)
					return new List<int>(new int[] { mNodes[0], mNodes[2] });
				if (mNodes[2] == nodeID)
					return new List<int>(new int[] { mNodes[1], mNodes[3] });
				if (mNodes[3] == nodeID)
					return new List<int>(new int[] { mNodes[2], mNodes[0] });
				return null;
			}
			if (mNodes == null)
				return null;
			if (mNodes[0] == nodeID)
				return new List<int>(new int[] { mNodes[1] });
			if (mNodes[1] == nodeID)
				return new List<int>(new int[] { mNodes[0] });
			return null;
		}
		/// <summary>
		/// Grows mOffsets to at least Pos + 1 entries and keeps the existing values. Any new slots
		/// hold the zero vector, which is the default for Vector3d. The return value is always
		/// false.
		/// </summary>
		public bool addOffsets(Vector3d Offset, int Pos)
		{
			if (mOffsets == null)
				mOffsets = new Vector3d[Pos + 1];
			else
			{
				if (mOffsets.GetUpperBound(0) < Pos)
					Array.Resize<Vector3d>(ref mOffsets, Pos + 1);
			}
			mOffsets[Pos] = Offset;
			return false;
		}
		#region engineering
		/// <summary>
		/// Reverses the element direction. A frame swaps its two nodes. A triangle keeps node 0 and
		/// swaps nodes 1 and 2, which reverses the winding. Larger arrays keep node 0 and reverse
		/// the rest, so [a,b,c,d] becomes [a,d,c,b]. Volumes return false before the general case
		/// is reached.
		/// </summary>
		public bool flipElem()
		{
			int nodeIndex = mNodes.GetUpperBound(0);
			if (nodeIndex == 1)
			{
				int nodeTemp = mNodes[0];
				mNodes[0] = mNodes[1];
				mNodes[1] = nodeTemp;
				return true;
			}
			else if (nodeIndex == 2)
			{
				int nodeTemp = mNodes[1];
				mNodes[1] = mNodes[2];
				mNodes[2] = nodeTemp;
				return true;
			}
			else if (IsSingular())
			{
				return false;
			}
			else if (nodeIndex > 2)
			{
				// halfSideCount swaps suffice to reverse nodes 1..nodeIndex. For five nodes
				// (nodeIndex 4), the pairs (1,4) and (2,3) are swapped.
				int halfSideCount = nodeIndex / 2;
				for (int i = 0; i < halfSideCount; i++)
				{
					int nodeTemp = mNodes[i + 1];
					mNodes[i + 1] = mNodes[nodeIndex - i];
					mNodes[nodeIndex - i] = nodeTemp;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies curve attributes to a frame. The section at propID is looked up only to choose
		/// the name prefix for link and cable sections. A null attribute set just gives the element
		/// a name built from its id.
		/// </summary>
		internal virtual void setAtts(StructCurveElemAtts e)
		{
			mType = ELEMTYPE.CURVE;
			SAPSectLink link = Model.mData.mSections[propID] as SAPSectLink;
			SAPSectCable cable = Model.mData.mSections[propID] as SAPSectCable;
			bool isLink = link != null;
			bool isCable = cable != null;
			if (e == null)
			{
				mName = (Model.SaveExtraInformation ? (isLink ? "SSect: " : (isCable ? "Section: " : "")) : "") + mID.ToString();
				return;
			}
			mColor = e.mColor;
			mGroupID = e.mGroup;

			if (Model.SaveExtraInformation)
			{
				mName = (isLink ? "SSect: " : (isCable ? "Section: " : "")) + mID.ToString() +
					(e != null && !string.IsNullOrEmpty(e.Name) ? " - " + e.Name : "");
			}
			else
			{
				// Without extra information, the given name is used directly unless another frame
				// already owns it, in which case the id is prefixed. If that frame is this
				// element, the name is left unchanged.
				if (!string.IsNullOrEmpty(e.Name))
				{
					SAPFrame SAPElem = Model.mData.mFrames.getByName(e.Name);
					if (SAPElem == null)
						mName = e.Name;
					else if (SAPElem != this)
						mName = mID.ToString() + " - " + e.Name;
				}
				else
					mName = mID.ToString();
			}
			mDummy = e.mDummy;
			// An offset is applied only when one end exceeds 0.0005 in length. The values are
			// added to any existing offsets rather than replacing them, and a two-entry zero array
			// is created first when none exists.
			if (e.mOffsetStart.Length > 0.0005 || e.mOffsetEnd.Length > 0.0005)
			{
				if (mOffsets == null)
					mOffsets = new Vector3d[] { Vector3d.Zero, Vector3d.Zero };
				if (e.mOffsetStart.IsValid)
					mOffsets[0] += e.mOffsetStart;
				if (e.mOffsetEnd.IsValid)
					mOffsets[1] += e.mOffsetEnd;
			}

			// Releases are stored only when at least one end has a released freedom or a spring
			// value; NaN spring values count as unset. A missing end is replaced by a default
			// release, so the array always has two entries.
			bool set = false;
			StructElementRelease left = e.mReleaseStart;
			StructElementRelease right = e.mReleaseEnd;
			if (left != null && (left.x || left.y || left.z || left.xx || left.yy || left.zz || !double.IsNaN(left.Sx)
				|| !double.IsNaN(left.Sy) || !double.IsNaN(left.Sz)
				|| !double.IsNaN(left.Sxx) || !double.IsNaN(left.Syy) || !double.IsNaN(left.Szz)))
				set = true;
			if (!set && right != null && (right.x || right.y || right.z || right.xx || right.yy || right.zz
				|| !double.IsNaN(right.Sx) || !double.IsNaN(right.Sy) || !double.IsNaN(right.Sz) || !double.IsNaN(right.Sxx) || !double.IsNaN(right.Syy) || !double.IsNaN(right.Szz)))
				set = true;
			if (set)
				mReleases = new StructElementRelease[] { left == null ? new StructElementRelease() : left, right == null ? new StructElementRelease() : right };
		}
		#endregion //engineering
		internal virtual string subTypeString() { return "BEAM"; }
		internal virtual string typeString() { return "CURVE"; }

		/// <summary>
		/// Builds a transform that places geometry laid along world X into the orientation plane,
		/// with the plane origin multiplied by scale. The rebuilt plane uses -Z as its Y axis,
		/// which makes the original plane's Y its new Z. It returns Identity when the plane is
		/// invalid.
		/// </summary>
		internal Transform mat4x4(double scale)
		{
			Plane p = OrientationPlane();
			Point3d pt = scale * p.Origin;
			p.Origin = pt;
			p = new Plane(p.Origin, p.XAxis, -p.ZAxis);
			if (p.IsValid)
				return Transform.ChangeBasis(p, Plane.WorldXY);
			return Transform.Identity;
		}
		/// <summary>
		/// Computes the rotation angle, in degrees, that makes point act as the orientation point,
		/// then adds rotAngle (NaN counts as 0). The orientation node and rotation are cleared
		/// first, so basePlane is the default plane. unity is set to the start-to-point vector only
		/// long enough to build the comparison plane, and is then cleared. The final orientation
		/// therefore depends only on RotationAngleInternal. Returns 0, with the node and rotation
		/// still cleared, when there is no axis.
		/// </summary>
		internal double offset(Point3d point, double rotAngle)
		{
			mOrientNode = 0;
			RotationAngleInternal = 0;
			unity = Vector3d.Unset;
			Plane basePlane = OrientationPlane();
			Curve line = curveLoc;
			if (line == null)
				return 0;
			Vector3d v = point - line.PointAtStart;
			unityVec = v;
			Plane p = OrientationPlane();
			unity = Vector3d.Unset;
			double angA = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(p.XAxis, basePlane.YAxis, p.YAxis) * 180 / Math.PI;
			RotationAngle = 0;
			RotationAngleInternal = angA + (double.IsNaN(rotAngle) ? 0 : rotAngle);
			return RotationAngleInternal;
		}
		/// <summary>
		/// For a curve, this returns the point 30% along the straight chord direction, measured by
		/// curve length, in CAD coordinates. A 10-unit straight member from the origin along X
		/// gives (3,0,0) before the CAD transform. For an area, it returns the average of the
		/// joints, multiplied by mScaleToCAD.
		/// </summary>
		internal Point3d getMidPoint()
		{
			if (IsCurve())
			{
				Curve c = curveLoc;
				if (c == null)
					return default(Point3d);
				c.Transform(SolviFen.SolviFen.mXformToCAD);
				Vector3d v = c.PointAtEnd - c.PointAtStart;
				v.Unitize();
				double length = c.GetLength();
				v *= length * 0.3;
				return c.PointAtStart + v;
			}
			// Uses mNumNodes when it is positive, otherwise every entry of mNodes.
			int count = mNumNodes;
			if (count <= 0)
				count = mNodes.GetUpperBound(0) + 1;
			Point3d sum = default(Point3d);
			for (int i = 0; i < count; i++)
			{
				StructNode n = Model.mData.mJoints[mNodes[i]];
				if (n != null)
					sum += n.ModelPoint;
			}
			// The divisor counts missing joints too. If one of four joints is missing, the sum of
			// the other three is still divided by 4.
			double factor = SolviFen.SolviFen.mScaleToCAD / count;
			return new Point3d(factor * sum.X, factor * sum.Y, factor * sum.Z);
		}
		/// <summary>
		/// Stores rotation and then, when orientation is valid, converts the direction into a
		/// rotation angle. For areas the angle is measured in the current orientation plane. For
		/// curves it goes through offset() with the point start + v. It returns false only for
		/// elements that are neither areas nor curves.
		/// </summary>
		internal bool setOrientation(Vector3d orientation, double rotation)
		{
			RotationAngleInternal = rotation;
			if (!orientation.IsValid)
				return true;
			Plane plane = OrientationPlane();
			Vector3d v = orientation;
			v.Unitize();
			if (IsArea())
			{
				RotationAngleInternal = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(plane.ZAxis, plane.XAxis, v) * 180 / Math.PI + rotation;
				return true;
			}
			if (IsCurve())
			{
				Curve c = curveLoc;
				offset(c.PointAtStart + v, rotation);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The cosine of one degree, passed to OrientationTools.generateElemPlane as its tolerance.
		/// </summary>
		static double cosTol = Math.Cos(0.017453292519943295);//1degree
		protected static string mDefaultRelese = "";

		/// <summary>
		/// Builds a plane on an area for dimensioning, with its origin at getMidPoint. The normal
		/// is the cross product of the two diagonals C−A and D−B, taken after per-node offsets.
		/// With global-axis properties the axes follow world directions; otherwise X runs from A to
		/// B. Returns Plane.Unset for non-areas and for a missing first, second or third joint.
		/// </summary>
		internal Plane fetchDimensionedRepPlane(bool flip)
		{
			Plane basePlane = Plane.Unset;
			if (!IsArea())
				return basePlane;
			Struct2DProp prop = Model.mData.mAreaProps[propID];
			StructNode n = Model.mData.mJoints[mNodes[0]];
			if (n == null)
				return basePlane;
			Point3d pA = n.ModelPoint;
			n = Model.mData.mJoints[mNodes[1]];
			if (n == null)
				return basePlane;
			Point3d pB = n.ModelPoint;
			n = Model.mData.mJoints[mNodes[2]];
			if (n == null)
				return basePlane;
			Point3d pC = n.ModelPoint;
			Point3d pD = pA;
			// A fourth corner is used only when the array has at least four entries and mNumNodes
			// is either unset (0) or greater than 3. Otherwise pD stays at pA, so the second
			// diagonal becomes A−B.
			bool hasFourth = mNodes.GetUpperBound(0) > 2 && (mNumNodes == 0 || mNumNodes > 3);
			if (hasFourth)
			{
				n = Model.mData.mJoints[mNodes[3]];
				if (n != null)
					pD = n.ModelPoint;
			}
			Vector3d x, y, ortho;

			// Offsets are applied per corner, only for as many entries as mOffsets holds, and
			// Unset entries are skipped.
			if (mOffsets != null)
			{
				int offsetCount = mOffsets.GetUpperBound(0);
				if (offsetCount >= 0)
				{
					Vector3d v = mOffsets[0];
					if (v != Vector3d.Unset)
						pA = pA + v;
					if (offsetCount > 0)
					{
						v = mOffsets[1];
						if (v != Vector3d.Unset)
							pB = pB + v;
						if (offsetCount > 1)
						{
							v = mOffsets[2];
							if (v != Vector3d.Unset)
								pC = pC + v;
							if (hasFourth && offsetCount > 2)
							{
								v = mOffsets[3];
								if (v != Vector3d.Unset)
									pD = pD + v;
							}
						}
					}
				}
			}

			x = pC - pA;
			y = pD - pB;
			x.Unitize();
			y.Unitize();
			ortho = Vector3d.CrossProduct(x, y);
			ortho.Unitize();
			Point3d p = getMidPoint();
			if (prop.mGlobalAxis)
			{
				// When the normal lies within mCosAngleTolerance of ±X, the in-plane X axis comes
				// from normal × Z. Otherwise it comes from normal × X, which keeps the cross
				// product away from a near-zero result.
				if (Math.Abs(Math.Cos(ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(ortho, Vector3d.XAxis))) > Model.mCosAngleTolerance)
				{
					Vector3d xx = Vector3d.CrossProduct(ortho, Vector3d.ZAxis);
					Vector3d yy = Vector3d.CrossProduct(xx, ortho);
					return new Plane(p, -xx, yy);
				}
				else
				{
					Vector3d xx = Vector3d.CrossProduct(ortho, Vector3d.XAxis);
					Vector3d yy = Vector3d.CrossProduct(xx, ortho);
					return new Plane(p, yy, xx);
				}
			}
			else
			{
				Vector3d xx = pB - pA;
				Vector3d yy = Vector3d.CrossProduct(ortho, xx);
				return new Plane(p, xx, yy);
			}
		}
		/// <summary>
		/// Same corner and diagonal construction as fetchDimensionedRepPlane, but it always uses
		/// the global-axis rule and then turns both axes by RotationAngleInternal about world Z.
		/// Here the normal is not unitized.
		/// </summary>
		internal Plane fetch2dRepPlane()
		{
			Plane basePlane = Plane.Unset;
			if (!IsArea())
				return basePlane;
			StructNode n = Model.mData.mJoints[mNodes[0]];
			if (n == null)
				return basePlane;
			Point3d pA = n.ModelPoint;
			n = Model.mData.mJoints[mNodes[1]];
			if (n == null)
				return basePlane;
			Point3d pB = n.ModelPoint;
			n = Model.mData.mJoints[mNodes[2]];
			if (n == null)
				return basePlane;
			Point3d pC = n.ModelPoint;
			Point3d pD = pA;
			bool hasFourth = mNodes.GetUpperBound(0) > 2 && (mNumNodes == 0 || mNumNodes > 3);
			if (hasFourth)
			{
				n = Model.mData.mJoints[mNodes[3]];
				if (n != null)
					pD = n.ModelPoint;
			}
			if (mOffsets != null)
			{
				int offsetCount = mOffsets.GetUpperBound(0);
				if (offsetCount >= 0)
				{
					Vector3d v = mOffsets[0];
					if (v != Vector3d.Unset)
						pA = pA + v;
					if (offsetCount > 0)
					{
						v = mOffsets[1];
						if (v != Vector3d.Unset)
							pB = pB + v;
						if (offsetCount > 1)
						{
							v = mOffsets[2];
							if (v != Vector3d.Unset)
								pC = pC + v;
							if (hasFourth && offsetCount > 2)
							{
								v = mOffsets[3];
								if (v != Vector3d.Unset)
									pD = pD + v;
							}
						}
					}
				}
			}
			Vector3d x = pC - pA;
			Vector3d y = pD - pB;
			x.Unitize();
			y.Unitize();
			Vector3d ortho = Vector3d.CrossProduct(x, y);
			Point3d p = getMidPoint();
			if (Math.Abs(Math.Cos(ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(Vector3d.XAxis, ortho))) > Model.mCosAngleTolerance)
			{
				Vector3d xx = Vector3d.CrossProduct(ortho, Vector3d.ZAxis);
				xx.Unitize();
				Vector3d yy = Vector3d.CrossProduct(xx, ortho);
				// Rotations smaller than 1e-6 degrees are skipped. The rotation is about world Z
				// through the origin and acts only on the direction vectors.
				if (Math.Abs(RotationAngleInternal) > 1e-6)
				{
					Transform trans = Transform.Rotation(RotationAngleInternal * Math.PI / 180, Vector3d.ZAxis, Point3d.Origin);
					yy.Transform(trans);
					xx.Transform(trans);
				}
				return new Plane(p, yy, xx);
			}
			else
			{
				Vector3d xx = Vector3d.CrossProduct(ortho, Vector3d.XAxis);
				xx.Unitize();
				Vector3d yy = Vector3d.CrossProduct(xx, ortho);
				if (Math.Abs(RotationAngleInternal) > 1e-6)
				{
					Transform trans = Transform.Rotation(RotationAngleInternal * Math.PI / 180, Vector3d.ZAxis, Point3d.Origin);
					yy.Transform(trans);
					xx.Transform(trans);
				}
				return new Plane(p, yy, xx);
			}
		}
		/// <summary>
		/// Gives the element plane at parameter t, using the tangent there as the member direction
		/// and pt as the orientation point.
		/// </summary>
		internal Plane planeAt(double t, Point3d pt, Curve curve)
		{
			Vector3d tangent = curve.TangentAt(t);
			Point3d origin = curve.PointAt(t);
			return generateElemPlane(origin, origin + tangent, pt);
		}
		/// <summary>
		/// Delegates to OrientationTools with this element's unity vector, rotation and default
		/// axes, so every curve plane in the class follows the same rules.
		/// </summary>
		internal Plane generateElemPlane(Point3d start, Point3d end, Point3d pt)
		{
			return OrientationTools.generateElemPlane(start, end, pt, unity, RotationAngleInternal,
				mVerticalDirection, mDefaultDirectionWhenVertical, mOrientionAxisWhenVertical,
				mDefaultDirectionWhenNonVertical, mOrientationAxisWhenNonVertical, cosTol);
		}

		/// <summary>
		/// Areas take their plane from the offset corners, with origin getMidPoint and normal from
		/// the diagonals. It is rotated about the normal by RotationAngleInternal. Curves take
		/// their plane from the start point and start tangent, with the orientation point coming
		/// from the orientation node or from unity. It returns Plane.Unset when joints or the axis
		/// are missing.
		/// </summary>
		public virtual Plane OrientationPlane()
		{
			Point3d pt = Point3d.Unset;
			if (IsArea())
			{
				Struct2DProp prop = Model.mData.mAreaProps[propID];
				StructNode n = Model.mData.mJoints[mNodes[0]];
				if (n == null)
					return Plane.Unset;
				Point3d pA = n.ModelPoint;
				n = Model.mData.mJoints[mNodes[1]];
				if (n == null)
					return Plane.Unset;
				Point3d pB = n.ModelPoint;
				n = Model.mData.mJoints[mNodes[2]];
				if (n == null)
					return Plane.Unset;
				Point3d pC = n.ModelPoint;
				Point3d pD = pA;
				bool hasFourth = mNodes.GetUpperBound(0) > 2 && (mNumNodes == 0 || mNumNodes > 3);
				if (hasFourth)
				{
					n = Model.mData.mJoints[mNodes[3]];
					if (n != null)
						pD = n.ModelPoint;
				}
				Vector3d x, y, ortho;

				if (mOffsets != null)
				{
					int offsetCount = mOffsets.GetUpperBound(0);
					if (offsetCount >= 0)
					{
						Vector3d v = mOffsets[0];
						if (v != Vector3d.Unset)
							pA = pA + v;
						if (offsetCount > 0)
						{
							v = mOffsets[1];
							if (v != Vector3d.Unset)
								pB = pB + v;
							if (offsetCount > 1)
							{
								v = mOffsets[2];
								if (v != Vector3d.Unset)
									pC = pC + v;
								if (hasFourth && offsetCount > 2)
								{
									v = mOffsets[3];
									if (v != Vector3d.Unset)
										pD = pD + v;
								}
							}
						}
					}
				}

				x = pC - pA;
				y = pD - pB;
				x.Unitize();
				y.Unitize();
				ortho = Vector3d.CrossProduct(x, y);
				ortho.Unitize();
				pt = getMidPoint();
				// Local axes: X runs along A→B and Y is normal × X. For the unit square A(0,0,0),
				// B(1,0,0), C(1,1,0), D(0,1,0), the diagonals give normal (0,0,1), X = (1,0,0) and
				// Y = (0,1,0). A missing property is treated as local.
				if (prop == null || !prop.mGlobalAxis)
				{
					Vector3d xx = pB - pA;
					xx.Unitize();
					Vector3d yy = Vector3d.CrossProduct(ortho, xx);
					if (Math.Abs(RotationAngleInternal) > 1e-6)
					{
						Transform trans = Transform.Rotation(RotationAngleInternal * Math.PI / 180, ortho, Point3d.Origin);
						xx.Transform(trans);
						yy.Transform(trans);
					}
					return new Plane(pt, xx, yy);
				}
				// With an orthogonal property the local axes follow the global axes. Z is used as
				// reference when the normal lies within the minimum angle of global X, either way,
				// and X otherwise.
				if (Math.Abs(Math.Cos(ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(Vector3d.XAxis, ortho))) > Model.mCosAngleTolerance)
				{
					Vector3d xx = Vector3d.CrossProduct(ortho, Vector3d.ZAxis);
					xx.Unitize();
					Vector3d yy = Vector3d.CrossProduct(xx, ortho);
					if (Math.Abs(RotationAngleInternal) > 1e-6)
					{
						Transform trans = Transform.Rotation(RotationAngleInternal * Math.PI / 180, ortho, Point3d.Origin);
						yy.Transform(trans);
						xx.Transform(trans);
					}
					return new Plane(pt, yy, xx);
				}
				else
				{
					Vector3d xx = Vector3d.CrossProduct(ortho, Vector3d.XAxis);
					xx.Unitize();
					Vector3d yy = Vector3d.CrossProduct(xx, ortho);
					if (Math.Abs(RotationAngleInternal) > 1e-6)
					{
						Transform trans = Transform.Rotation(RotationAngleInternal * Math.PI / 180, ortho, Point3d.Origin);
						yy.Transform(trans);
						xx.Transform(trans);
					}
					return new Plane(pt, yy, xx);
				}
			}

			Curve curveLoc = this.curveLoc;
			if (curveLoc == null)
				return Plane.Unset;
			Point3d start = curveLoc.PointAtStart;
			// end is start plus the start tangent, so only the direction at the start of a curved
			// axis affects orientation.
			Point3d end = start + curveLoc.TangentAt(curveLoc.Domain.Min);
			Plane axisPlane = Plane.Unset;
			// An orientation node id of 0 means none. A nonzero id whose joint is missing makes
			// the whole plane Unset. A valid unity overrides the node point.
			if (mOrientNode > 0)
			{
				StructNode n = Model.mData.mJoints[mOrientNode];
				if (n == null)
					return axisPlane;
				pt = n.ModelPoint;
			}
			if (unity.IsValid)
				pt = start + unity;
			return generateElemPlane(start, end, pt);
		}

		/// <summary>
		/// Returns the straight line between the axis ends. The ends come from mAxisCurve
		/// endpoints, from startExtra/endExtra, or from the two joints, and offsets are added
		/// afterwards. Returns Line.Unset for areas or volumes without an axis curve, for
		/// coincident or missing nodes, and for an unpaired startExtra.
		/// </summary>
		internal Line lineOfElem()
		{
			if (mAxisCurve != null)
				return new Line(mAxisCurve.PointAtStart, mAxisCurve.PointAtEnd);
			if (IsArea() || IsSingular())
				return Line.Unset;
			Point3d pA, pB;
			if (startExtra.IsValid)
			{
				pA = startExtra;
				if (!endExtra.IsValid)
					return Line.Unset;
				pB = endExtra;
			}
			else
			{
				if (mNodes[0] == mNodes[1])
					return Line.Unset;
				StructNode n = Model.mData.mJoints[mNodes[0]];
				if (n == null)
					return Line.Unset;
				pA = n.ModelPoint;
				n = Model.mData.mJoints[mNodes[1]];
				if (n == null)
					return Line.Unset;
				pB = n.ModelPoint;
			}

			Point3d ptA = pA;
			Point3d ptB = pB;
			if (mOffsets != null)
			{
				Vector3d v;
				// Global offsets are added as vectors, so an offset of (0,0,-0.2) lowers that end
				// by 0.2. A single-entry array offsets only the start.
				if (globalOffset)
				{
					v = mOffsets[0];
					if (v != Vector3d.Unset)
						ptA = pA + v;
					if (mOffsets.GetUpperBound(0) <= 0)
						return new Line(ptA, ptB);
					v = mOffsets[1];
					if (v != Vector3d.Unset)
						ptB = pB + v;
					return new Line(ptA, ptB);
				}

				// Local offsets are resolved in the orientation plane: X, Y and Z components scale
				// that plane's axes. For example, (0,0.1,0) moves the end 0.1 along the plane's Y.
				// An Unset end offset leaves that end unmoved.
				Plane p = OrientationPlane();

				v = mOffsets[0];
				if (v != Vector3d.Unset)
					ptA = pA + (v.X * p.XAxis) + (v.Y * p.YAxis) + (v.Z * p.ZAxis);
				if (mOffsets.GetUpperBound(0) <= 0)
					return new Line(ptA, ptB);
				v = mOffsets[1];
				if (v == Vector3d.Unset)
					return new Line(ptA, ptB);
				ptB = pB + (v.X * p.XAxis) + (v.Y * p.YAxis) + (v.Z * p.ZAxis);
			}
			return new Line(ptA, ptB);
		}
		internal virtual IfcCardinalPointReference cardinalPoint { get { return mJustification; } }
		/// <summary>
		/// Places the section profile on the axis using the orientation point origin + Z and the
		/// element rotation, then converts it to CAD coordinates. Returns null when the section or
		/// the axis is missing.
		/// </summary>
		internal Curve GetSection()
		{
			Transform tr = mat4x4(1);
			if (!tr.IsValid)
				return null;
			StructPropSec ss = Model.mData.mSections[propID];
			if (ss == null)
				return null;
			Plane p = OrientationPlane();
			Curve cl = curveLoc;
			if (cl == null)
				return null;
			Curve c = ss.getProfileOnCurve(cl, p.Origin + p.ZAxis, RotationAngleInternal);
			if (c != null)
				c.Transform(SolviFen.SolviFen.mXformToCAD);
			return c;
		}
		/// <summary>
		/// The worker's Brep is duplicated before the CAD transform, so the worker's result itself
		/// stays in model coordinates.
		/// </summary>
		public Brep GetBrep(bool accurate)
		{
			Brep b = getBrepWorker(accurate);
			if (b == null)
				return null;
			b = b.DuplicateBrep();
			b.Transform(SolviFen.SolviFen.mXformToCAD);
			return b;
		}
		/// <summary>
		/// In non-accurate mode, caps and fillets are switched off on the shared section object for
		/// the duration of the call and restored afterwards. The tolerance is the document's
		/// absolute tolerance converted to model units, or 1e-5 when no document is active. A solid
		/// whose orientation is inward is flipped. Results that are not Breps come back as null.
		/// </summary>
		protected virtual Brep getBrepWorker(bool accurate)
		{
			StructPropSec ss = Model.mData.mSections[propID];
			if (ss == null)
				return null;
			Curve c = curveLoc;
			Plane p = OrientationPlane();
			bool cap = ss.mCap;
			bool fillets = ss.Fillets;
			if (!accurate)
			{
				ss.mCap = false;
				ss.Fillets = false;
			}
			double tol = 0.00001;
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			if (doc != null)
				tol = doc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD;
			GeometryBase g = ss.getGeometry(c, p.Origin + p.ZAxis, 0, tol, accurate, cardinalPoint);
			ss.Cap = cap;
			ss.Fillets = fillets;
			if (g == null)
				return null;

			if (mSectTransform.IsValid)
				g.Transform(mSectTransform);
			Brep b = g as Brep;
			if (b != null && b.SolidOrientation == BrepSolidOrientation.Inward)
				b.Flip();
			return g as Brep;
		}
		/// <summary>
		/// Takes one of two paths. A non-linear axis gets swept section geometry, meshed coarsely
		/// if it is a Brep. A linear axis gets the section mesh, stretched along world X by the
		/// axis length and then placed with mat4x4. Any exception is swallowed and gives null.
		/// </summary>
		internal virtual Mesh meshRep()
		{
			try
			{
				Transform tr = mat4x4(1);
				if (!tr.IsValid)
					return null;
				Curve c = curveLoc;
				if (c == null)
					return null;
				StructPropSec ss = Model.mData.mSections[propID];
				if (ss == null)
					return null;
				Plane p = OrientationPlane();
				// After this rebuild the plane's Z is the original Y axis, so the orientation
				// point passed to getGeometry lies one unit along the original Y.
				p = new Plane(p.Origin, p.XAxis, -p.ZAxis);

				double tol = 0.0001;
				RhinoDoc doc = RhinoDoc.ActiveDoc;
				if (doc != null)
					tol = doc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD;

				if (!c.IsLinear(tol))
				{
					bool cap = ss.mCap;
					bool fillets = ss.Fillets;
					ss.mCap = false;
					ss.Fillets = false;
					GeometryBase g = ss.getGeometry(c, p.Origin + p.ZAxis, RotationAngleInternal, tol, false, cardinalPoint);
					ss.Cap = cap;
					ss.Fillets = fillets;
					if (g == null)
						return null;

					if (mSectTransform.IsValid)
						g.Transform(mSectTransform);
					if (g is Mesh)
						return (Mesh)g;

					Brep b = g as Brep;
					if (b != null)
					{
						// Coarse meshing with a relative tolerance of 0.2. All meshes after the
						// first are appended into the first.
						MeshingParameters mp = MeshingParameters.Coarse;
						mp.RelativeTolerance = .2;
						Mesh[] meshes = Mesh.CreateFromBrep(b, mp);
						if (meshes != null && meshes.Length > 0)
						{
							Mesh mm = meshes[0];
							for (int i = 1; i < meshes.Length; i++)
								mm.Append(meshes[i]);
							return mm;
						}
					}
					return null;
				}

				Mesh m = ss.getMesh(cardinalPoint);
				if (m == null)
					return null;

				if (mSectTransform.IsValid)
					m.Transform(mSectTransform);

				// Only the X extent is multiplied by the length. For a 4-unit member, an X
				// coordinate of 0.5 in the section mesh becomes 2.
				double scale = c.GetLength();

				Transform t = Transform.Scale(Plane.WorldXY, scale, 1, 1);
				m.Transform(t);

				m.Transform(tr);
				return m;
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Returns the joint positions in node order, or null as soon as one joint is missing.
		/// </summary>
		internal List<Point3d> points()
		{
			List<Point3d> pts = new List<Point3d>();
			for (int i = 0; i <= mNodes.GetUpperBound(0); i++)
			{
				StructNode n = Model.mData.mJoints[mNodes[i]];
				if (n == null)
					return null;
				pts.Add(n.ModelPoint);
			}
			return pts;
		}
		/// <summary>
		/// Returns Point3d.Unset for an index past the last node.
		/// </summary>
		internal Point3d point(int i)
		{
			if (i > mNodes.GetUpperBound(0))
				return Point3d.Unset;
			return Model.mData.mJoints[mNodes[i]].ModelPoint;
		}
		/// <summary>
		/// Collects this frame together with collinear, same-section neighbours chained through its
		/// joints on both ends.
		/// </summary>
		internal List<StructElem> ContinuousSameDimension() { return continuousElement(ContElemMode.DIM, true); }
		internal enum ContElemMode { NODE_A, NODE_B, DIM };
		/// <summary>
		/// Walks neighbouring frames through the joints' element lists. In DIM mode this element is
		/// included and the search runs past node B and then node A. NODE_B searches only past B,
		/// and NODE_A only past A. A neighbour qualifies when that end is not released and it has
		/// the same propID, no IFC element yet, is not a dummy and has a straight axis. It must
		/// also be collinear within 0.001 and have a plane Z parallel within 0.1°.
		/// </summary>
		private List<StructElem> continuousElement(ContElemMode mode, bool first)
		{
			if (IsArea() || IsSingular())
				return new List<StructElem>();
			LineCurve line = curveLoc as LineCurve;
			if (line == null)
				return new List<StructElem>();
			List<StructElem> elems = new List<StructElem>();
			StructNode nodeA = Model.mData.mJoints[mNodes[0]];
			StructNode nodeB = Model.mData.mJoints[mNodes[1]];
			Plane p = OrientationPlane();
			if (mode == ContElemMode.DIM)
				elems.Add(this);
			Point3d pt;
			Vector3d z;
			if (mode != ContElemMode.NODE_A)
			{
				bool released = false;
				if (mReleases != null)
				{
					StructElementRelease r = mReleases[1];
					released = r.x || r.y || r.z || r.xx || r.yy || r.zz;
				}
				if (!released && nodeB != null)
				{
					foreach (int id in nodeB.mElementIds)
					{
						if (id == mID)
							continue;
						StructElem elem = Model.mData.mFrames[id];
						if (elem == null || elem.propID != propID || elem.mIfcElement != null || elem.mDummy)
							continue;
						LineCurve line2 = elem.curveLoc as LineCurve;
						if (line2 == null)
							continue;
						pt = line2.PointAtStart;
						double distStart = pt.DistanceTo(line.PointAtEnd);
						pt = line2.PointAtEnd;
						// Builds a line from this start to the neighbour's far end and checks that
						// this end lies on it. With this frame at (0,0,0)–(1,0,0) and a neighbour
						// at (1,0,0)–(2,0,0), the distance is 0 and the neighbour is accepted. A
						// neighbour ending at (2,0.5,0) puts the closest point off (1,0,0) and is
						// rejected.
						bool farStart = distStart > pt.DistanceTo(line.PointAtEnd);
						Line extended = new Line(line.PointAtStart, farStart ? line2.PointAtStart : line2.PointAtEnd);
						pt = extended.ClosestPoint(line.PointAtEnd, true);
						if (pt.DistanceTo(line.PointAtEnd) > 0.001)
							continue;
						Plane p2 = elem.OrientationPlane();
						z = p.ZAxis;
						if (z.IsParallelTo(p2.ZAxis, Math.PI / 1800) == 1)
						{
							// The recursion continues from the neighbour's far end. If its NodeA
							// is the shared node, the search goes on past its NodeB.
							ContElemMode next = elem.NodeA == NodeB ? ContElemMode.NODE_B : ContElemMode.NODE_A;
							if (mode == ContElemMode.DIM || !first)
							{
								elems.Add(elem);
								elems.AddRange(elem.continuousElement(next, false));
							}
							else
							{
								// In NODE_B mode with first set, found elements and their further
								// chain are put in front, and the chain is inserted ahead of the
								// neighbour.
								elems.Insert(0, elem);
								elems.InsertRange(0, elem.continuousElement(next, true));
							}
						}
					}
				}
			}
			if (mode == ContElemMode.NODE_B)
				return elems;
			bool releasedA = false;
			if (mReleases != null)
			{
				StructElementRelease r = mReleases[0];
				releasedA = r.x || r.y || r.z || r.xx || r.yy || r.zz;
			}
			if (releasedA || nodeA == null)
				return elems;
			foreach (int id in nodeA.mElementIds)
			{
				if (id == mID)
					continue;
				StructElem elem = Model.mData.mFrames[id];
				if (elem == null || elem.propID != propID || elem.mIfcElement != null || elem.mDummy)
					continue;
				LineCurve line2 = elem.curveLoc as LineCurve;
				if (line2 == null)
					continue;
				pt = line2.PointAtStart;
				double distStart = pt.DistanceTo(line.PointAtStart);
				pt = line2.PointAtEnd;
				bool nearStart = distStart < pt.DistanceTo(line.PointAtStart);
				Line extended = new Line(nearStart ? line2.PointAtEnd : line2.PointAtStart, line.PointAtEnd);
				pt = extended.ClosestPoint(line.PointAtStart, true);
				if (pt.DistanceTo(line.PointAtStart) > 0.001)
					continue;
				Plane p2 = elem.OrientationPlane();
				z = p.ZAxis;
				if (z.IsParallelTo(p2.ZAxis, Math.PI / 1800) == 1)
				{
					// Elements found past node A are inserted at the front when first is set, with
					// their own chain inserted ahead of them. The finished list therefore runs
					// from the far A-side frame to the far B-side frame.
					ContElemMode next = elem.NodeA == NodeA ? ContElemMode.NODE_B : ContElemMode.NODE_A;
					if (first)
					{
						elems.Insert(0, elem);
						elems.InsertRange(0, elem.continuousElement(next, first));
					}
					else
					{
						elems.Add(elem);
						elems.AddRange(elem.continuousElement(next, first));
					}
				}
			}
			return elems;
		}
		/// <summary>
		/// Builds a new straight LineCurve on every call unless an axis curve is set, in which case
		/// a duplicate of it is returned. Offsets are always added as global vectors. Returns null
		/// for areas or volumes without an axis curve, for coincident or missing nodes, and for an
		/// unpaired startExtra.
		/// </summary>
		internal virtual Curve curveLoc
		{
			get
			{
				if (mAxisCurve != null)
					return mAxisCurve.DuplicateCurve();
				if (IsArea() || IsSingular())
					return null;
				Point3d pA, pB;
				if (startExtra.IsValid)
				{
					pA = startExtra;
					if (endExtra == Point3d.Unset)
						return null;
					pB = endExtra;
				}
				else
				{
					if (mNodes[0] == mNodes[1])
						return null;
					StructNode n = Model.mData.mJoints[mNodes[0]];
					if (n == null)
						return null;
					pA = n.ModelPoint;
					n = Model.mData.mJoints[mNodes[1]];
					if (n == null)
						return null;
					pB = n.ModelPoint;
				}

				Point3d ptA = pA;
				Point3d ptB = pB;
				if (mOffsets != null)
				{
					Vector3d v0 = Vector3d.Unset;
					Vector3d v1 = Vector3d.Unset;
					// A single-entry offset array shifts only the start. Unset entries leave that
					// end where it is.
					v0 = mOffsets[0];
					if (mOffsets.GetUpperBound(0) > 0)
						v1 = mOffsets[1];

					if (v0 != Vector3d.Unset)
						ptA = pA + v0;
					if (v1 != Vector3d.Unset)
						ptB = pB + v1;
				}
				return new LineCurve(new Line(ptA, ptB));
			}
		}

		/// <summary>
		/// Builds a planar face from joint ids. Every id except the last is always used. The last
		/// is used only when it is nonzero and differs from the one before it, so a quad padded
		/// with 0 or a repeated id becomes a triangle. The outline is closed by repeating the first
		/// point. Returns null when a joint is missing.
		/// </summary>
		private Brep planarFace(List<int> nodes)
		{
			int count = nodes.Count;
			double tol = .0001;
			List<Point3d> pts = new List<Point3d>(count);
			for (int j = 0; j < count - 1; j++)
			{
				StructNode n2 = Model.mData.mJoints[nodes[j]];
				if (n2 == null)
					return null;
				pts.Add(n2.ModelPoint);
			}
			int k = nodes[count - 1];
			if (k != 0 && k != nodes[count - 2])
			{
				StructNode n3 = Model.mData.mJoints[k];
				if (n3 == null)
					return null;
				pts.Add(n3.ModelPoint);
			}
			pts.Add(pts[0]);
			// Five points means a closed quad, built from its four corners. Anything else, such as
			// a closed triangle of four points, goes through CreatePlanarBreps.
			if (pts.Count == 5)
				return Brep.CreateFromCornerPoints(pts[0], pts[1], pts[2], pts[3], tol);
			Brep[] be = Brep.CreatePlanarBreps(new PolylineCurve(pts), tol);
			if (be != null && be.Length > 0)
				return be[0];
			return null;
		}
		/// <summary>
		/// When mNodes[3] is 0, four planar faces are built from the listed triples. Otherwise a
		/// hexahedron is built: 0–3 and 4–7 form opposite faces, joined by four side quads. The
		/// result is non-null only when all faces join into a single Brep.
		/// </summary>
		private Brep volumeBrep()
		{
			double tol = .0001;
			Brep BRP = null;
			if (mNodes[3] == 0)
			{
				Brep[] faces = new Brep[4];
				List<int> nodes = new List<int>() { mNodes[0], mNodes[1], mNodes[2] };
				faces[0] = planarFace(nodes);
				nodes = new List<int>() { mNodes[0], mNodes[1], mNodes[4] };
				faces[1] = planarFace(nodes);
				nodes = new List<int>() { mNodes[1], mNodes[2], mNodes[4] };
				faces[2] = planarFace(nodes);
				nodes = new List<int>() { mNodes[2], mNodes[3], mNodes[4] };
				faces[3] = planarFace(nodes);
				Brep[] bes = Brep.JoinBreps(faces, tol);
				if (bes.Length == 1)
					BRP = bes[0];
				return BRP;
			}
			Brep[] sides = new Brep[6];
			List<int> quad = new List<int>() { mNodes[0], mNodes[1], mNodes[2], mNodes[3] };
			sides[0] = planarFace(quad);
			quad = new List<int>() { mNodes[4], mNodes[5], mNodes[6], mNodes[7] };
			sides[1] = planarFace(quad);
			quad = new List<int>() { mNodes[0], mNodes[1], mNodes[5], mNodes[4] };
			sides[2] = planarFace(quad);
			quad = new List<int>() { mNodes[1], mNodes[2], mNodes[6], mNodes[5] };
			sides[3] = planarFace(quad);
			quad = new List<int>() { mNodes[2], mNodes[3], mNodes[7], mNodes[6] };
			sides[4] = planarFace(quad);
			quad = new List<int>() { mNodes[3], mNodes[0], mNodes[4], mNodes[7] };
			sides[5] = planarFace(quad);
			Brep[] joined = Brep.JoinBreps(sides, tol);
			if (joined.Length == 1)
				BRP = joined[0];
			return BRP;
		}
		/// <summary>
		/// With an axis curve, the first planar Brep it bounds is returned. Otherwise a planar face
		/// is built from all node ids.
		/// </summary>
		private Brep CreateElemLoc()
		{
			if (mAxisCurve != null)
				return Brep.CreatePlanarBreps(new Rhino.Collections.CurveList(new Curve[] { mAxisCurve }))[0];
			Brep face = planarFace(mNodes.ToList());
			if (face == null)
				return null;
			return face;
		}
		/// <summary>
		/// Fills in Rhino attributes for this element. The range user string records mID as the
		/// first id and layer as the last id covered by the drawn object. When the two differ, the
		/// last element's name is appended. The layer comes from the section for curves and from
		/// the area property otherwise. An element colour overrides a section colour.
		/// </summary>
		internal ObjectAttributes setAttributes(RhinoDoc doc, int layer)
		{
			ObjectAttributes attr = doc.CreateDefaultAttributes();
			attr.Name = genName();
			attr.SetUserString(UserStringKeys.mRangeKey, "<Model=" + mID.ToString() + ";BRP_IDS=" + layer.ToString());
			if (layer != mID)
			{
				StructElem elem = Model.mData.mFrames[layer];
				if (elem != null)
					attr.Name = attr.Name + ": " + elem.genName();
				else
					attr.Name = attr.Name + ": " + layer.ToString();
			}
			if (IsCurve())
			{
				StructPropSec prop = Model.mData.mSections[propID];
				if (prop != null)
				{
					attr.LayerIndex = prop.get3DLayer(doc);
					if (prop.mColor != System.Drawing.Color.Empty)
					{
						attr.ObjectColor = prop.mColor;
						attr.ColorSource = ObjectColorSource.ColorFromObject;
					}
					attr.SetUserString("", prop.Def);
				}
			}
			else
			{
				Struct2DProp prop2D = Model.mData.mAreaProps.getByID(propID);
				if (prop2D != null)
					attr.LayerIndex = prop2D.get3DLayer(doc);
			}
			if (mColor != System.Drawing.Color.Empty)
			{
				attr.ObjectColor = mColor;
				attr.ColorSource = ObjectColorSource.ColorFromObject;
			}
			return attr;
		}
		/// <summary>
		/// True when the range user string exists and is not empty, that is, when setAttributes
		/// tagged the object.
		/// </summary>
		internal static bool hasBRP(ObjectAttributes attr)
		{
			string strUserAttr = attr.GetUserString(UserStringKeys.mRangeKey);
			if (strUserAttr == null || strUserAttr == "")
				return false;
			return true;
		}
		/// <summary>
		/// Reads back the id range stored by setAttributes and lists the ids other than this one.
		/// Splitting "&lt;Model=5;BRP_IDS=9" on space, '&lt;', '=' and ';' gives five parts with 5
		/// at index 2 and 9 at index 4, so the result is 6–9. Returns null when the object or the
		/// fifth part is missing, and an empty list when no tag exists.
		/// </summary>
		internal List<int> ElementsIncludes(RhinoDoc doc)
		{
			List<int> includes = new List<int>();
			RhinoObject rhObj = doc.Objects.Find(Guid);
			if (rhObj == null)
				return null;
			string strUserAttr = rhObj.Attributes.GetUserString(UserStringKeys.mRangeKey);
			if (strUserAttr != null && strUserAttr != "")
			{
				String[] split = strUserAttr.Split(new char[] { ' ', '<', '=', ';' });
				if (split.Length < 5)
					return null;
				int startIndex = Int32.Parse(split[2]);
				int endIndex = Int32.Parse(split[4]);
				for (int i = startIndex; i <= endIndex; i++)
				{
					if (i != mID)
						includes.Add(i);
				}
			}
			return includes;
		}
		/// <summary>
		/// Draws the solid representation and returns the highest frame id it covers. That is mID
		/// unless consecutive frames were merged into one object, in which case it is the last
		/// merged id. The old object is deleted before anything is drawn.
		/// </summary>
		internal virtual int CreateElem(RhinoDoc doc)
		{
			if (suppressRepresentation)
				return mID;
			StructPropSec prop = Model.mData.mSections[propID];
			if (prop == null)
				return mID;
			if (mDummy && !StructureModel.mDocOptions.optDrawDummy)
				return mID;

			MiterPlane startMiter = null;
			MiterPlane endMiter = null;
			int END_ID = mID;
			bool drawn = false;
			deleteRepresentation(doc);

			// A dummy gets this far only when dummies are drawn. Its old object has been deleted
			// and nothing new is added here.
			if (mDummy)
				return mID;
			if (IsSingular())
				return mID;
			double tol = doc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD;
			Curve c;
			StructElem next;

			if (IsArea())
			{
				// Areas are thickened planar breps. Thickness comes from mExtrusion, or from the
				// area property when mExtrusion is not positive, which also moves the object to
				// that property's layer. Zero thickness draws nothing.
				double dThickTemp = mExtrusion;
				ObjectAttributes attr2 = setAttributes(doc, mID);
				attr2.LayerIndex = StructureModel.mLayers.layer3D.LayerIndex;
				if (dThickTemp <= 0)
				{
					Struct2DProp prop2D = Model.mData.mAreaProps.getByID(propID);
					if (prop2D == null)
						return mID;
					dThickTemp = prop2D.mThickness;
					attr2.LayerIndex = prop2D.get3DLayer(doc);
				}
				if (dThickTemp <= 0)
					return mID;

				List<Point3d> pts = new List<Point3d>();
				int limit = mNumNodes > 0 ? mNumNodes : mNodes.GetUpperBound(0) + 1;
				for (int i = 0; i < limit; i++)
				{
					Point3d pt = Model.mData.mJoints[mNodes[i]].ModelPoint;
					pts.Add(pt);
				}
				Brep[] faces = Brep.CreatePlanarBreps(new PolylineCurve(pts), tol);
				Brep face = faces != null && faces.Length > 0 ? faces[0] : null;
				if (face != null)
				{
					if (dThickTemp > 0)
						face = SolidTools.thicken(face, dThickTemp, tol);

					face.Transform(SolviFen.SolviFen.mXformToCAD);
					Guid = doc.Objects.AddBrep(face, attr2);
					RhinoObject rhObj = doc.Objects.Find(Guid);
					ObjectAttributes attr3 = rhObj.Attributes;
					attr3.SetUserString(UserStringKeys.mRepGuidKey, Guid.ToString());
					attr3.LayerIndex = attr3.LayerIndex;
					doc.Objects.ModifyAttributes(rhObj, attr3, true);
					return mID;
				}
				valleBex.printMessage("Member: " + mID.ToString() + " failed to create surface");
				return mID;
			}
			if (!IsCurve())
				return mID;
			if (!prop.mSectionOptions.mDraw)
				return mID;
			c = curveLoc;
			if (c == null)
				return mID;
			// Curved axes are always drawn alone and never merged.
			if (!c.IsLinear())
			{
				drawElement(doc, c, tol);
				drawn = true;
			}
			else if (prop.getOuterProfile() != null)
			{
				int last = Model.mData.mFrames.Last;
				if (!prop.mSectionOptions.mNoMerge)
				{
					if (prop.mSectionOptions.mMergeCurved && !StructureModel.mDocOptions.optDrawMeshElements && canMergeCurved(this))
					{
						// END_ID advances while each successor can merge with the next one. The
						// final successor is always included because the previous test approved
						// it. Example: frames 10, 11 and 12 where 10→11 and 11→12 merge but 12→13
						// does not. END_ID steps to 11, then 12, then stops, so frames 10–12 are
						// covered.
						next = Model.mData.mFrames[++END_ID];
						while (END_ID < last && canMergeCurved(next))
						{
							next.deleteRepresentation(doc);
							next = Model.mData.mFrames[++END_ID];
						}
						next.deleteRepresentation(doc);
						if (prop.mSectionOptions.mMiterStart)
							startMiter = miterPlane(true, tol);
						// The start miter comes from this frame's section options and the end
						// miter from the last merged frame's section options.
						if (Model.mData.mSections[Model.mData.mFrames[END_ID].propID].mSectionOptions.mMiterEnd)
							endMiter = Model.mData.mFrames[END_ID].miterPlane(false, tol);
						drawMergedCurved(doc, END_ID, startMiter, endMiter);
						drawn = true;
					}
					if (!drawn)
					{
						Curve v = curveLoc;
						if (v == null)
							return mID;
						Vector3d dir = v.PointAtEnd - v.PointAtStart;
						dir.Unitize();
						Point3d origin = v.PointAtStart;
						double length = v.GetLength();
						// Straight merging tracks the accumulated length from this frame's start
						// along its direction. The next frame must end at origin + dir × (length +
						// its length); a 3-unit frame followed by a collinear 2-unit frame must
						// end 5 units from origin.
						if (canMergeStraight(this, origin, dir, length))
						{
							next = Model.mData.mFrames[++END_ID];
							v = next.curveLoc;
							length += v.GetLength();
							while (END_ID < last && canMergeStraight(next, origin, dir, length))
							{
								next.deleteRepresentation(doc);
								next = Model.mData.mFrames[++END_ID];
								v = next.curveLoc;
								length += v.GetLength();
							}
							next.deleteRepresentation(doc);
							if (prop.mSectionOptions.mMiterStart)
								startMiter = miterPlane(true, tol);
							if (Model.mData.mSections[Model.mData.mFrames[END_ID].propID].mSectionOptions.mMiterEnd)
								endMiter = Model.mData.mFrames[END_ID].miterPlane(false, tol);
							drawMergedStraight(doc, END_ID, startMiter, endMiter);
							drawn = true;
						}
					}
				}
			}
			if (!drawn)
				drawElement(doc, c, tol);
			else
			{
				// Every merged frame receives the Guid of the single drawn object. The object is
				// tagged with that Guid as its representation key.
				for (int id = mID; id <= END_ID; id++)
				{
					StructElem elem = Model.mData.mFrames[id];
					elem.Guid = Guid;
					RhinoObject rhObj = doc.Objects.Find(elem.Guid);
					if (rhObj != null)
					{
						ObjectAttributes attr = rhObj.Attributes;
						attr.SetUserString(UserStringKeys.mRepGuidKey, Guid.ToString());
						attr.LayerIndex = attr.LayerIndex;
						doc.Objects.ModifyAttributes(rhObj, attr, true);
					}
				}
			}
			return END_ID;
		}
		protected Brep getSweptBrep(Curve cl, double tol)
		{
			StructPropSec prop = Model.mData.mSections[propID];
			if (prop == null)
				return null;
			Plane p = OrientationPlane();
			return prop.getSweptBrep(cl, p.Origin + p.ZAxis, RotationAngleInternal, tol);
		}
		/// <summary>
		/// Draws one frame. A non-linear axis becomes profile geometry along the curve. A linear
		/// axis becomes either the section mesh, when mesh drawing is on, or an extrusion with
		/// optional miters at both ends. The extrusion length includes the start and end extensions
		/// scaled to CAD units. Returns false when nothing was added.
		/// </summary>
		private bool drawElement(RhinoDoc doc, Curve curve, double tol)
		{
			double scale = SolviFen.SolviFen.mScaleToCAD;
			StructPropSec prop = Model.mData.mSections[propID];
			if (prop == null)
				return false;
			SectionDrawOptions options = prop.mSectionOptions;
			ObjectAttributes attr = setAttributes(doc, mID);
			attr.LayerIndex = prop.get3DLayer(doc);
			RhinoObject rhObj;
			ObjectAttributes attr2;
			if (!curve.IsLinear())
			{
				Plane plane = OrientationPlane();
				Point3d pt = plane.Origin + plane.ZAxis;
				GeometryBase g = prop.getGeometry(curve, pt, RotationAngleInternal, tol, StructureModel.mDocOptions.optSimpleProfiles, cardinalPoint);
				if (g == null)
					return false;
				g.Transform(SolviFen.SolviFen.mXformToCAD);
				if (g is Mesh)
					Guid = doc.Objects.AddMesh((Mesh)g, attr);
				else if (g is Brep)
					Guid = doc.Objects.AddBrep((Brep)g, attr);
				if (doc.Objects.Find(Guid) != null)
				{
					rhObj = doc.Objects.Find(Guid);
					if (rhObj != null)
					{
						attr2 = rhObj.Attributes.Duplicate();
						attr2.SetUserString(UserStringKeys.mRepGuidKey, Guid.ToString());
						attr2.LayerIndex = attr2.LayerIndex;
						doc.Objects.ModifyAttributes(rhObj, attr2, true);
					}
				}
				return true;
			}
			double length = curve.GetLength();
			// Extensions are stored in model units and scaled by mScaleToCAD. A total of exactly
			// zero aborts.
			length += scale * (options.mExtendStart + options.mExtendEnd);
			if (length == 0)
				return false;
			if (StructureModel.mDocOptions.optDrawMeshElements)
			{
				Mesh m = meshRep();
				m.Transform(SolviFen.SolviFen.mXformToCAD);
				Guid = doc.Objects.AddMesh(m, attr);
				if (doc.Objects.Find(Guid) == null)
					return false;
				rhObj = doc.Objects.Find(Guid);
				attr2 = rhObj.Attributes.Duplicate();
				attr2.SetUserString(UserStringKeys.mRepGuidKey, Guid.ToString());
				attr2.LayerIndex = attr2.LayerIndex;
				doc.Objects.ModifyAttributes(rhObj, attr2, true);
				return true;
			}
			MiterPlane startMiter = null;
			MiterPlane endMiter = null;
			if (prop.mSectionOptions.mMiterStart)
				startMiter = miterPlane(true, tol);
			if (prop.mSectionOptions.mMiterEnd)
				endMiter = miterPlane(false, tol);
			Guid = addExtrusion(doc, length, startMiter, endMiter, attr, cardinalPoint);
			if (doc.Objects.Find(Guid) == null)
				return false;
			rhObj = doc.Objects.Find(Guid);
			if (rhObj != null)
			{
				attr2 = rhObj.Attributes.Duplicate();
				attr2.SetUserString(UserStringKeys.mRepGuidKey, Guid.ToString());
				attr2.LayerIndex = attr2.LayerIndex;
				doc.Objects.ModifyAttributes(rhObj, attr2, true);
			}
			return true;
		}
		/// <summary>
		/// Lofts merged curved frames from mID to endID. The spine runs from the first start node
		/// through each frame's end node, with end offsets added. The path is extended at both ends
		/// by the section extension plus a miter allowance. Profiles go at the start, at each frame
		/// and at the end, then the loft is cut by the miter planes. One object is added with
		/// attributes spanning mID to endID.
		/// </summary>
		internal bool drawMergedCurved(RhinoDoc doc, int endID, MiterPlane startMiter, MiterPlane endMiter)
		{
			int id;
			double tol = doc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD;
			List<Point3d> pts = new List<Point3d>();
			int nodeID = mNodes[0];
			StructNode node = Model.mData.mJoints[nodeID];
			if (node == null)
				return false;
			Point3d pt = node.ModelPoint;
			if (mOffsets != null)
				pt += mOffsets[0];
			pts.Add(pt);
			StructElem elem;
			for (id = mID; id < endID; id++)
			{
				elem = Model.mData.mFrames[id];
				nodeID = elem.mNodes[1];
				pt = Model.mData.mJoints[nodeID].ModelPoint;
				if (elem.mOffsets != null)
					pt += elem.mOffsets[1];
				pts.Add(pt);
			}
			elem = Model.mData.mFrames[id];
			nodeID = elem.mNodes[1];
			node = Model.mData.mJoints[nodeID];
			if (node == null)
				return false;
			pt = node.ModelPoint;
			if (elem.mOffsets != null)
				pt += elem.mOffsets[1];
			pts.Add(pt);
			// The points are used as control points of an open degree-3 curve, so the spine passes
			// through the first and last points and generally only near the interior ones.
			NurbsCurve spine = NurbsCurve.Create(false, 3, pts);
			List<Curve> profiles = new List<Curve>();
			Curve profile;
			StructPropSec otherProp;
			StructPropSec prop = Model.mData.mSections[propID];
			double extendStart = prop.mSectionOptions.mExtendStart;
			// The miter allowance is the larger of width and depth divided by atan of the miter
			// angle. For a 45° miter (0.785 rad), atan gives about 0.666, so a 0.3 deep section
			// adds about 0.45.
			if (startMiter != null)
				extendStart += Math.Max(prop.mStructProperty.getWidth(), prop.mStructProperty.getDepth()) / Math.Atan(startMiter.mAngle);
			Curve path = spine.DuplicateCurve();
			Curve extended = path.Extend(CurveEnd.Start, extendStart, CurveExtensionStyle.Smooth);
			if (extended != null)
				path = extended;
			Curve thisCurve = curveLoc;
			Curve nextCurve = Model.mData.mFrames[mID + 1].curveLoc;
			Point3d nextMid = nextCurve.PointAt(nextCurve.Domain.Mid);
			// When the next frame has a different section, the start profile is interpolated
			// between the two sections. extrapSect2d takes the ratio of the distance from the
			// extended start to the next midpoint over the distance between the two midpoints.
			double span = thisCurve.PointAt(thisCurve.Domain.Mid).DistanceTo(nextMid);
			Point3d pathStart = path.PointAtStart;
			nextMid = Model.mData.mFrames[mID + 1].curveLoc.PointAt(0.5);
			double distance = pathStart.DistanceTo(nextMid);
			StructBaseProperties otherSection;
			StructBaseProperties thisSection = prop.mStructProperty;
			elem = Model.mData.mFrames[mID + 1];
			if (elem.propID == prop.mID)
				profile = prop.getOuterProfile();
			else
			{
				otherProp = Model.mData.mSections[elem.propID];
				otherSection = otherProp.mStructProperty;
				profile = thisSection.extrapSect2d(otherSection, distance / span).getOuterProfileCurveSI(prop.IP, true);
			}
			if (elem.mSectTransform.IsValid)
				profile.Transform(elem.mSectTransform);
			Point3d orientPt = Point3d.Unset;
			StructNode orientNode = Model.mData.mJoints[mOrientNode];
			if (orientNode != null)
				orientPt = orientNode.ModelPoint;
			// The start profile is placed in the path's plane at its first parameter, using this
			// frame's orientation node when one exists.
			Transform tr = Transform.ChangeBasis(planeAt(path.Domain.Min, orientPt, path), Plane.WorldXY);
			profile.Transform(tr);
			profiles.Add(profile);
			Point3d previous = Model.mData.mJoints[mNodes[0]].ModelPoint;
			double rotation = RotationAngleInternal;
			// One profile per merged member, placed at the path point closest to that member's
			// chord midpoint. RotationAngleInternal is overwritten per member so planeAt uses that
			// member's roll. It is restored after the end profile.
			for (id = mID; id <= endID; id++)
			{
				elem = Model.mData.mFrames[id];
				RotationAngleInternal = elem.RotationAngleInternal;
				Point3d end = Model.mData.mJoints[elem.mNodes[1]].ModelPoint;
				if (elem.mOffsets != null)
					end += elem.mOffsets[1];
				Point3d mid = ZenviNia.Geometry.BasicOpenNurbs.calcMidPoint(previous, end);
				prop = Model.mData.mSections[elem.propID];
				profile = prop.getOuterProfile();
				if (elem.mSectTransform.IsValid)
					profile.Transform(elem.mSectTransform);
				orientPt = Point3d.Unset;
				orientNode = Model.mData.mJoints[elem.mOrientNode];
				if (orientNode != null)
					orientPt = orientNode.ModelPoint;
				double t = 0;
				path.ClosestPoint(mid, out t);
				tr = Transform.ChangeBasis(planeAt(t, orientPt, path), Plane.WorldXY);
				profile.Transform(tr);
				profiles.Add(profile);
				previous = end;
			}
			// The end is handled the same way, using the last frame's section and rotation.
			// RotationAngleInternal is then restored to this frame's value. The end plane is
			// evaluated on the spine at the extended path's last parameter.
			StructElem last = Model.mData.mFrames[endID];
			prop = Model.mData.mSections[last.propID];
			double extendEnd = prop.mSectionOptions.mExtendEnd;
			if (endMiter != null)
				extendEnd += prop.mStructProperty.getWidth() / Math.Atan(endMiter.mAngle);
			extended = path.Extend(CurveEnd.End, extendEnd, CurveExtensionStyle.Smooth);
			if (extended != null)
				path = extended;
			orientPt = Point3d.Unset;
			orientNode = Model.mData.mJoints[last.mOrientNode];
			if (orientNode != null)
				orientPt = orientNode.ModelPoint;
			RotationAngleInternal = last.RotationAngleInternal;
			Plane endPlane = planeAt(path.Domain.Max, orientPt, spine);
			RotationAngleInternal = rotation;
			tr = Transform.ChangeBasis(endPlane, Plane.WorldXY);
			Point3d pathEnd = path.PointAtEnd;
			nextMid = last.curveLoc.PointAt(0.5);
			StructElem before = Model.mData.mFrames[endID - 1];
			Point3d beforeMid = before.curveLoc.PointAt(0.5);
			span = nextMid.DistanceTo(beforeMid);
			distance = pathEnd.DistanceTo(beforeMid);
			thisSection = prop.mStructProperty;
			otherProp = Model.mData.mSections[before.propID];
			if (prop.mID == otherProp.mID)
				profile = prop.getOuterProfile().DuplicateCurve();
			else
			{
				otherSection = otherProp.mStructProperty;
				profile = thisSection.extrapSect2d(otherSection, distance / span).getOuterProfileCurveSI(prop.IP, true);
			}
			if (last.mSectTransform.IsValid)
				profile.Transform(last.mSectTransform);
			profile.Transform(tr);
			profiles.Add(profile);
			// When both miters are present, the start cut keeps split piece 0 and the end cut
			// keeps split piece 1.
			Brep brep = SolviFen.SolviFen.loftCurves(profiles, tol);
			if (brep != null)
			{
				if (startMiter != null || endMiter != null)
				{
					BoundingBox box = expandedBox(brep);
					PlaneSurface cutter;
					if (startMiter != null)
					{
						cutter = PlaneSurface.CreateThroughBox(startMiter.mPlane, box);
						brep = brep.Split(cutter.ToBrep(), tol)[0];
					}
					if (endMiter != null)
					{
						cutter = PlaneSurface.CreateThroughBox(endMiter.mPlane, box);
						brep = brep.Split(cutter.ToBrep(), tol)[1];
					}
				}
				brep.Transform(SolviFen.SolviFen.mXformToCAD);
				ObjectAttributes attr = setAttributes(doc, endID);
				Guid = doc.Objects.AddBrep(brep, attr);
				return true;
			}
			valleBex.printMessage("Member: " + mID.ToString() + " surface/curve sweep failed to create Brep");
			return false;
		}
		/// <summary>
		/// Draws merged straight frames as one object spanning from this frame's start to the last
		/// frame's end. The object uses this frame's section and orientation plane. In mesh mode,
		/// the section mesh is placed with mat4x4 without being stretched.
		/// </summary>
		internal bool drawMergedStraight(RhinoDoc doc, int endID, MiterPlane startMiter, MiterPlane endMiter)
		{
			Curve c = curveLoc;
			Point3d end = Model.mData.mFrames[endID].curveLoc.PointAtEnd;
			double length = end.DistanceTo(c.PointAtStart);
			ObjectAttributes attr = setAttributes(doc, endID);
			if (StructureModel.mDocOptions.optDrawMeshElements)
			{
				Transform tr = mat4x4(1);
				Mesh m = Model.mData.mSections[propID].getMesh(mJustification);
				if (m == null)
					return false;
				if (mSectTransform.IsValid)
					m.Transform(mSectTransform);
				m.Transform(tr);
				m.Transform(SolviFen.SolviFen.mXformToCAD);
				Guid = doc.Objects.AddMesh(m, attr);
				return true;
			}
			Guid = addExtrusion(doc, length, startMiter, endMiter, attr, cardinalPoint);
			return true;
		}
		/// <summary>
		/// Lofts two profiles: the section scaled by the taper ratio and by its inverse, so a ratio
		/// of 0.8 gives 0.8 and 1.25. The second profile is moved along local X by the axis length
		/// before placement. Returns null when the orientation plane is invalid.
		/// </summary>
		internal Brep taperedBrep(RhinoDoc doc)
		{
			double tol = doc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD;
			StructPropSec prop = Model.mData.mSections[propID];
			List<Curve> profiles = new List<Curve>(2);
			Transform tr = mat4x4(1);
			if (!tr.IsValid)
				return null;
			profiles.Add(prop.mStructProperty.extrapSect2d(prop.mSectionOptions.mTaperRatio).getOuterProfileCurveSI(prop.IP, true));
			profiles.Add(prop.mStructProperty.extrapSect2d(1 / prop.mSectionOptions.mTaperRatio).getOuterProfileCurveSI(prop.IP, true));
			profiles[0].Transform(tr);
			Transform shift = Transform.Translation(new Vector3d(curveLoc.GetLength(), 0, 0));
			profiles[1].Transform(tr * shift);
			Brep brep = SolviFen.SolviFen.loftCurves(profiles, tol);
			if (brep != null)
				brep.Transform(SolviFen.SolviFen.mXformToCAD);
			return brep;
		}
		/// <summary>
		/// Builds a Rhino Extrusion along the orientation plane X axis. The path runs from
		/// extendStart before the origin to length + extendEnd past it, with the plane Y as the up
		/// direction. The first profile curve is the outer boundary and any further curves become
		/// holes. Miter normals are taken from the miter planes' Z axes. Returns Guid.Empty when
		/// there are no profiles or the extrusion is invalid.
		/// </summary>
		internal System.Guid addExtrusion(RhinoDoc doc, double length, MiterPlane startMiter, MiterPlane endMiter, ObjectAttributes attr, IfcCardinalPointReference cardinal)
		{
			StructPropSec prop = Model.mData.mSections[propID];
			double extendStart = prop.mSectionOptions.mExtendStart * SolviFen.SolviFen.mScaleToCAD;
			double extendEnd = prop.mSectionOptions.mExtendEnd * SolviFen.SolviFen.mScaleToCAD;
			List<Curve> profiles = prop.getProfileCurves(cardinal);
			if (profiles == null)
				return System.Guid.Empty;
			Plane plane = OrientationPlane();
			Point3d start = plane.Origin - plane.XAxis * extendStart;
			Point3d end = plane.Origin + plane.XAxis * (length + extendEnd);
			start.Transform(SolviFen.SolviFen.mXformToCAD);
			end.Transform(SolviFen.SolviFen.mXformToCAD);
			Extrusion extrusion = new Extrusion();
			extrusion.SetPathAndUp(start, end, plane.YAxis);
			Curve profile = profiles[0];
			// Profiles are re-expressed between the world XY and world YZ bases and then passed
			// through the CAD transform, after the optional section transform.
			Transform tr = SolviFen.SolviFen.mXformToCAD * Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ);
			if (mSectTransform.IsValid)
				profile.Transform(mSectTransform);
			profile.Transform(tr);
			extrusion.SetOuterProfile(profile, prop.mCap);
			for (int i = 1; i < profiles.Count; i++)
			{
				profile = profiles[i];
				if (mSectTransform.IsValid)
					profile.Transform(mSectTransform);
				profile.Transform(tr);
				extrusion.AddInnerProfile(profile);
			}
			if (startMiter != null)
				extrusion.MiterPlaneNormalAtStart = startMiter.mPlane.ZAxis;
			if (endMiter != null)
				extrusion.MiterPlaneNormalAtEnd = endMiter.mPlane.ZAxis;
			if (extrusion.IsValid)
				return doc.Objects.AddExtrusion(extrusion, attr);
			return System.Guid.Empty;
		}
		/// <summary>
		/// Stretches the section Brep along X to the scaled length plus both extensions. It is
		/// shifted back by the start extension and placed with mat4x4 at the CAD-scaled origin.
		/// Miters add width/atan(angle) to the extensions and then cut the solid. After each cut
		/// the piece kept is the one whose area centroid is nearest the opposite end of the axis.
		/// Only the result of the end cut has its planar holes capped.
		/// </summary>
		internal Brep extrusionBrep(double length, MiterPlane startMiter, MiterPlane endMiter, bool accurate, double tol)
		{
			StructPropSec prop = Model.mData.mSections[propID];
			double extendStart = prop.mSectionOptions.mExtendStart * SolviFen.SolviFen.mScaleToCAD;
			double extendEnd = prop.mSectionOptions.mExtendEnd * SolviFen.SolviFen.mScaleToCAD;
			if (startMiter != null)
				extendStart += prop.mStructProperty.getWidth() / Math.Atan(startMiter.mAngle) * SolviFen.SolviFen.mScaleToCAD;
			if (endMiter != null)
				extendEnd += prop.mStructProperty.getWidth() / Math.Atan(endMiter.mAngle) * SolviFen.SolviFen.mScaleToCAD;
			Transform stretch = Transform.Scale(Plane.WorldXY, length * SolviFen.SolviFen.mScaleToCAD + extendStart + extendEnd, 1, 1);
			Transform shift = Transform.Translation(-extendStart, 0, 0);
			Transform tr = mat4x4(SolviFen.SolviFen.mScaleToCAD);
			if (!tr.IsValid)
				return null;
			Brep brep = prop.getBrep(mJustification);
			if (brep == null)
				return null;
			if (mSectTransform.IsValid)
				brep.Transform(mSectTransform);
			brep.Transform(tr * shift * stretch);
			if (startMiter == null && endMiter == null)
				return brep;
			BoundingBox box = expandedBox(brep);
			PlaneSurface cutter;
			Brep[] pieces;
			Curve axis = curveLoc;
			if (startMiter != null)
			{
				cutter = PlaneSurface.CreateThroughBox(startMiter.mPlane, box);
				pieces = brep.Split(cutter.ToBrep(), tol);
				double closest = AreaMassProperties.Compute(pieces[0]).Centroid.DistanceTo(axis.PointAtEnd);
				int best = 0;
				for (int i = 1; i < pieces.Length; i++)
				{
					double d = AreaMassProperties.Compute(pieces[i]).Centroid.DistanceTo(axis.PointAtEnd);
					if (d < closest)
					{
						closest = d;
						best = i;
					}
				}
				brep = pieces[best];
			}
			if (endMiter == null)
				return brep;
			cutter = PlaneSurface.CreateThroughBox(endMiter.mPlane, box);
			pieces = brep.Split(cutter.ToBrep(), tol);
			double nearest = AreaMassProperties.Compute(pieces[0]).Centroid.DistanceTo(axis.PointAtStart);
			int chosen = 0;
			for (int i = 1; i < pieces.Length; i++)
			{
				double d = AreaMassProperties.Compute(pieces[i]).Centroid.DistanceTo(axis.PointAtStart);
				if (d < nearest)
				{
					nearest = d;
					chosen = i;
				}
			}
			brep = pieces[chosen];
			brep = brep.CapPlanarHoles(tol);
			return brep;
		}
		/// <summary>
		/// Tests whether the frame with the next id can be merged after elem into a curved loft.
		/// The next frame must exist, must not be a dummy and must be a curve. Its section must
		/// have an outer profile and allow curved merging without taper. It must start at elem's
		/// end node with the same section id and an equal section transform. The shared point must
		/// lie within dNodeTol of the chord from elem's start to next's end.
		/// </summary>
		internal static bool canMergeCurved(StructElem elem)
		{
			if (elem.mID >= elem.Model.mData.mFrames.Last)
				return false;
			StructElem next = elem.Model.mData.mFrames[elem.mID + 1];
			if (next == null)
				return false;
			if (next.mDummy)
				return false;
			if (!next.IsCurve())
				return false;
			StructPropSec prop = elem.Model.mData.mSections[next.propID];
			if (prop == null)
				return false;
			if (prop.getOuterProfile() == null)
				return false;
			if (prop.mSectionOptions.mNoMerge)
				return false;
			if (prop.mSectionOptions.mTapered)
				return false;
			if (!prop.mSectionOptions.mMergeCurved)
				return false;
			if (elem.mNodes[1] != next.mNodes[0])
				return false;
			// The section ids are integers, so this passes only when they are equal, provided
			// mTolerance is below 1.
			if (Math.Abs(elem.propID - next.propID) > elem.Model.mTolerance)
				return false;
			if (elem.mSectTransform != next.mSectTransform)
				return false;
			Curve c1 = elem.curveLoc;
			Curve c2 = next.curveLoc;
			Point3d pt = c1.PointAtEnd;
			if (pt.DistanceTo(c2.PointAtStart) > StructureModel.mDocOptions.dNodeTol)
				return false;
			// Rejects sharp kinks. For elem (0,0,0)–(1,0,0) followed by (1,0,0)–(2,1,0), the chord
			// from the origin to (2,1,0) passes about 0.45 from (1,0,0), so the frames are not
			// merged unless dNodeTol exceeds that.
			Line line = new Line(c1.PointAtStart, c2.PointAtEnd);
			pt = line.ClosestPoint(c1.PointAtEnd, true);
			if (pt.DistanceTo(c1.PointAtEnd) > StructureModel.mDocOptions.dNodeTol)
				return false;
			return true;
		}
		/// <summary>
		/// Tests whether the frame with the next id continues the straight run. It must have the
		/// same section and transform, start within pointTol of elem's end, and end within pointTol
		/// of origin + direction × (length + its own length).
		/// </summary>
		internal static bool canMergeStraight(StructElem elem, Point3d origin, Vector3d direction, double length)
		{
			if (elem.mID >= elem.Model.mData.mFrames.Last)
				return false;
			StructElem next = elem.Model.mData.mFrames[elem.mID + 1];
			if (next == null)
				return false;
			if (next.mDummy)
				return false;
			if (!next.IsCurve())
				return false;
			StructPropSec prop = elem.Model.mData.mSections[next.propID];
			if (prop == null)
				return false;
			if (prop.getOuterProfile() == null)
				return false;
			if (prop.mSectionOptions.mNoMerge)
				return false;
			if (elem.mSectTransform != next.mSectTransform)
				return false;
			Curve c1 = elem.curveLoc;
			Curve c2 = next.curveLoc;
			if (c2 == null)
				return false;
			Point3d pt = c1.PointAtEnd;
			if (pt.DistanceTo(c2.PointAtStart) > StructureModel.mDocOptions.pointTol)
				return false;
			if (elem.propID != next.propID)
				return false;
			double nextLength = c2.GetLength();
			Point3d expected = origin + direction * (length + nextLength);
			pt = c2.PointAtEnd;
			if (pt.DistanceTo(expected) > StructureModel.mDocOptions.pointTol)
				return false;
			return true;
		}
		/// <summary>
		/// Pads the box by twice each extent on every side, so it becomes five times as large in
		/// each direction. An extent from 0 to 1 grows to −2 to 3. A flat direction stays flat.
		/// </summary>
		internal BoundingBox expandedBox(Brep brep)
		{
			BoundingBox box = brep.GetBoundingBox(false);
			double dx = box.Max.X - box.Min.X;
			double dy = box.Max.Y - box.Min.Y;
			double dz = box.Max.Z - box.Min.Z;
			Vector3d v = new Vector3d(dx * 2, dy * 2, dz * 2);
			return new BoundingBox(box.Min - v, box.Max + v);
		}
		/// <summary>
		/// Uses the stored name when present. Otherwise the name is composed from the model prefix,
		/// subTypeString() and the id.
		/// </summary>
		public override string genName()
		{
			if (!string.IsNullOrEmpty(mName))
				return mName;
			return StructureAnalysisModel.mNamePrefix + "" + subTypeString() + "" + mID.ToString();
		}
		public override string genNamePref()
		{
			return StructureAnalysisModel.mNamePrefix + "" + subTypeString();
		}
		/// <summary>
		/// Draws the analytic representation and deletes any previous object first. Volumes become
		/// a joined Brep; areas become a mesh, only when 2D centre lines are drawn; curves become
		/// the axis curve in CAD coordinates. Axes shorter than the document's absolute tolerance
		/// are rejected.
		/// </summary>
		internal virtual bool drawAnalytical(RhinoDoc doc, int layer)
		{
			doc.Objects.Delete(Guid, true);
			if (mDummy && !StructureModel.mDocOptions.optDrawDummy)
				return false;
			ObjectAttributes attr = doc.CreateDefaultAttributes();
			attr.LayerIndex = layer;
			setAttributes(attr);
			StructPropSec prop = Model.mData.mSections[propID];
			if (prop != null && prop.mColor != System.Drawing.Color.Empty)
			{
				attr.ObjectColor = prop.mColor;
				attr.ColorSource = ObjectColorSource.ColorFromObject;
			}
			if (mColor != System.Drawing.Color.Empty)
			{
				attr.ObjectColor = mColor;
				attr.ColorSource = ObjectColorSource.ColorFromObject;
			}
			if (IsSingular())
			{
				Brep b = volumeBrep();
				if (b != null)
				{
					b.Transform(SolviFen.SolviFen.mXformToCAD);
					Guid = doc.Objects.AddBrep(b, attr);
				}
				return true;
			}
			if (IsArea())
			{
				if (!StructureModel.mDocOptions.optDraw2DCL)
					return false;
				Mesh face = Face;
				if (face != null)
				{
					Mesh m = face.DuplicateMesh();
					Guid = doc.Objects.AddMesh(m, attr);
					return true;
				}
				valleBex.printMessage("" + mID.ToString() + "");
				return false;
			}
			Curve c = curveLoc;
			if (c == null)
			{
				valleBex.printMessage("" + mID.ToString() + "" + mNodes[0].ToString() + "" + mNodes[1].ToString() + "");
				return false;
			}
			c.Transform(SolviFen.SolviFen.mXformToCAD);
			if (c.PointAtStart.DistanceTo(c.PointAtEnd) < doc.ModelAbsoluteTolerance)
			{
				valleBex.printMessage("" + mID.ToString() + "");
				return false;
			}
			Guid = doc.Objects.AddCurve(c, attr);
			return true;
		}
		/// <summary>
		/// Only non-curve elements whose section has an outer profile are drawn here, as a section
		/// Brep placed by mat4x4. Every path except an invalid transform or a missing Brep returns
		/// true.
		/// </summary>
		internal virtual bool drawSolid(RhinoDoc doc)
		{
			if (!IsCurve())
			{
				StructPropSec prop = Model.mData.mSections[propID];
				if (prop != null && prop.getOuterProfile() != null)
				{
					Transform tr = mat4x4(1);
					if (!tr.IsValid)
						return false;
					Brep b = prop.getBrep(mJustification);
					if (b == null)
						return false;
					b.Transform(tr);
					b.Transform(SolviFen.SolviFen.mXformToCAD);
					ObjectAttributes attr = doc.CreateDefaultAttributes();
					attr.Name = StructureAnalysisModel.mNamePrefix + "" + subTypeString() + "" + mID.ToString();
					Guid = doc.Objects.AddBrep(b, attr);
				}
			}
			return true;
		}
		/// <summary>
		/// Builds the miter at a joint shared with the previous or next frame by id. The neighbour
		/// must exist and touch within tol. v1 is the reversed tangent of the member arriving at
		/// the joint and v2 the tangent of the member leaving it. The miter plane passes through
		/// the joint and contains the bisector of v1 and v2 and their common normal.
		/// </summary>
		internal MiterPlane miterPlane(bool atStart, double tol)
		{
			Curve c = curveLoc;
			Vector3d v1, v2;
			Point3d pt;
			StructElem other;
			if (atStart)
			{
				other = Model.mData.mFrames[mID - 1];
				if (other == null)
					return null;
				Curve prevCurve = other.curveLoc;
				pt = prevCurve.PointAtEnd;
				if (pt.DistanceTo(c.PointAtStart) > tol)
					return null;
				v1 = prevCurve.TangentAtEnd * -1;
				v2 = c.TangentAtStart;
			}
			else
			{
				if (mID >= Model.mData.mFrames.Last)
					return null;
				other = Model.mData.mFrames[mID + 1];
				if (other == null)
					return null;
				pt = c.PointAtEnd;
				Curve nextCurve = other.curveLoc;
				if (pt.DistanceTo(nextCurve.PointAtStart) > tol)
					return null;
				v1 = c.TangentAtEnd * -1;
				v2 = nextCurve.TangentAtStart;
			}
			v1.Unitize();
			v2.Unitize();
			// v1 is already reversed. For a U-turn it equals v2, the difference is tiny, and no
			// miter plane is returned. For a straight run it is opposite to v2, the sum is tiny,
			// and the member ends square, with no miter plane either.
			Vector3d diff = v1 - v2;
			if (diff.IsTiny(tol) || (v1 + v2).IsTiny(tol))
				return null;
			// The plane's Z axis (bisector × normal), later used as the miter normal, lies in the
			// plane of the two members. For v1 = (−1,0,0) and v2 = (0,1,0), the bisector is
			// (−1,1,0), the normal is (0,0,−1) and Z is (−1,−1,0)/√2.
			Vector3d normal = Vector3d.CrossProduct(v1, v2);
			Vector3d bisector = v1 + v2;
			// The miter angle is half the supplement of the angle between the reversed incoming
			// and the outgoing tangents. A 90° corner gives (180° - 90°) / 2 = 45°. A straight run
			// would give 0° and a U-turn 90°, but both are caught earlier by the tiny tests.
			double angle = (Math.PI - Math.Acos(Vector3d.Multiply(v1, v2))) / 2;
			return new MiterPlane(new Plane(pt, bisector, normal), angle);
		}
		internal bool deleteRepresentation(RhinoDoc doc)
		{
			return doc.Objects.Delete(Guid, true);
		}
		/// <summary>
		/// The Rhino object is deleted only when removeHigher is set. The base cleanup runs either
		/// way.
		/// </summary>
		public override bool deleteObj(RhinoDoc rhinoDoc, bool removeHigher)
		{
			if (removeHigher)
				deleteRepresentation(rhinoDoc);
			return base.deleteObj(rhinoDoc);
		}
		/// <summary>
		/// The base version returns the stored curve member type and leaves objectType unchanged.
		/// </summary>
		internal virtual IfcStructuralCurveMemberTypeEnum curveMemberType(ref string objectType)
		{
			return mIFCTypeCurve;
		}
		/// <summary>
		/// Copies the element name into both the name and the description of the analytic member,
		/// when a name exists. It expects mIfcMember to be set already.
		/// </summary>
		protected void setIfcAnalytic()
		{
			if (string.IsNullOrEmpty(mName))
				return;
			mIfcMember.Description = mName;
			mIfcMember.Name = mName;
		}
		/// <summary>
		/// Converts the element into a physical IFC element and caches it in mIfcElement. Frames
		/// become beams, or columns when within 10° of vertical, with the type cached per section
		/// id. They can span a chain from ContinuousSameDimension. Areas become slabs or walls by
		/// plane orientation, or go through convertSurfaceMember when an analytic surface member
		/// exists.
		/// </summary>
		internal IfcBuiltElement convertIfcElement(IfcProduct host, StructureAnalysisModel.ConvertToIfcOptions options, StructureModel.IfcLookup cache, List<IfcStructuralSurfaceMember.StoreyFaces> storeys)
		{
			if (mIfcElement != null)
				return mIfcElement;
			if (mDummy)
				return null;
			DatabaseIfc db = host.Database;
			if (IsCurve())
			{
				StructPropSec prop = Model.mData.mSections[propID];
				if (prop == null)
				{
					valleBex.printMessage("" + mID.ToString() + "" + mName);
					return null;
				}
				// The section is initialised on demand. An explicit section without structural
				// properties cannot be exported.
				if (!prop.mSectionInitialized)
					prop.initSection(true);
				if (prop.mIsExplicit && prop.mStructProperty == null)
					return null;
				Line line = lineOfElem();
				Plane plane = OrientationPlane();
				List<StructElem> elems;
				if (!options.MergeAdjacentCurveElements)
				{
					elems = new List<StructElem>();
					elems.Add(this);
				}
				else
					elems = ContinuousSameDimension();
				if (elems.Count > 1)
				{
					Line l = elems[0].lineOfElem();
					// Extends the line to the chain's outer ends by taking, on each end element,
					// the endpoint farther from the opposite end. For a chain 0–3, 3–5, 5–8
					// started from 3–5: the first element contributes 0, the last contributes 8,
					// and the line runs 0–8.
					line.From = l.From.DistanceTo(line.To) > l.To.DistanceTo(line.To) ? l.From : l.To;
					l = elems[elems.Count - 1].lineOfElem();
					line.To = l.To.DistanceTo(line.From) > l.From.DistanceTo(line.From) ? l.To : l.From;
				}
				if (line.Length < 0.001)
					return null;
				Vector3d yAxis = plane.YAxis;
				// Requires this element to be a SAPFrame; the cast throws for any other type.
				IfcCardinalPointReference cardinal = SAPSect.convert(((SAPFrame)this).mCardinal);
				IfcMaterial material = null;
				if (mMaterialID > 0)
				{
					StructMaterial structMaterial = Model.mData.mMaterials[mMaterialID];
					if (structMaterial != null)
						material = structMaterial.ToIfc(db, cache);
				}
				IfcMaterialProfileSet profileSet = prop.getMaterialProfileSet(db, Model, material, cache);
				// The primary profile must be a strict subclass of IfcProfileDef.
				if (!profileSet.PrimaryMaterialProfile().Profile.GetType().IsSubclassOf(typeof(IfcProfileDef)))
					return null;
				Vector3d direction = line.To - line.From;
				IfcBuiltElement element = null;
				double angleTol = Math.PI / 18;
				// IsParallelTo returns 0 when the direction is not within 10° of ±Z, so those
				// members become beams.
				if (direction.IsParallelTo(Vector3d.ZAxis, angleTol) == 0)
				{
					// A horizontal beam, within 10°, with no rotation and no orientation node is
					// aligned to its top middle.
					if (options.AlignBeamsToTop && direction.IsPerpendicularTo(Vector3d.ZAxis, angleTol) && Math.Abs(RotationAngleInternal) < 1e-6 && mOrientNode == 0)
						cardinal = IfcCardinalPointReference.TOPMID;
					IfcBeamType beamType = null;
					if (!cache.mBeamTypes.TryGetValue(prop.mID, out beamType))
					{
						IfcBeamType newType;
						// Tapered profile sets are attached to the type through mTapering. Plain
						// ones are passed to the type constructor.
						if (profileSet.mTaperEnd != null)
						{
							newType = new IfcBeamType(db, prop.mName, IfcBeamTypeEnum.BEAM);
							newType.mTapering = profileSet;
						}
						else
							newType = new IfcBeamType(prop.mName, profileSet, IfcBeamTypeEnum.BEAM);
						beamType = newType;
						db.Context.AddDeclared(beamType);
						cache.mBeamTypes[prop.mID] = beamType;
					}
					element = new IfcBeamStandardCase(host, beamType, line, yAxis, cardinal, null, new List<int>()) { Guid = Guid, Name = Name };
				}
				else
				{
					IfcColumnType columnType = null;
					if (!cache.mColumnTypes.TryGetValue(prop.mID, out columnType))
					{
						IfcColumnType newType;
						if (profileSet.mTaperEnd != null)
						{
							newType = new IfcColumnType(db, prop.mName, IfcColumnTypeEnum.COLUMN);
							newType.mTapering = profileSet;
						}
						else
							newType = new IfcColumnType(prop.mName, profileSet, IfcColumnTypeEnum.COLUMN);
						columnType = newType;
						db.Context.AddDeclared(columnType);
						cache.mColumnTypes[prop.mID] = columnType;
					}
					// Column axes are stored bottom to top.
					if (line.From.Z > line.To.Z)
						line = new Line(line.To, line.From);
					element = new IfcColumn(host, columnType, line, yAxis, cardinal, null, new List<int>()) { Guid = Guid, Name = Name };
				}
				// A global id stored as a tag in mDescription is reused when it parses as a GUID.
				// Otherwise the element keeps the Guid given in its initializer. The chosen id is
				// written back into the description.
				string globalId = TextParsing.GetTagValue(mDescription, "");
				System.Guid guid = System.Guid.NewGuid();
				if (!string.IsNullOrEmpty(globalId) && System.Guid.TryParse(globalId, out guid))
					element.Guid = guid;
				mDescription = TextParsing.SetTagValue(mDescription, "", element.Guid.ToString());
				IfcStyleAssignmentSelect style;
				// A cached style for the section is applied to each non-curve representation item
				// that has no style yet.
				if (cache.mStyleAssignments.TryGetValue(propID, out style) && element.Representation != null)
				{
					foreach (IfcRepresentationItem item in element.Representation.Representations.SelectMany<IfcShapeModel, IfcRepresentationItem>(x => x.Items))
					{
						if (item.mStyledByItem == null && !(item is IfcCurve))
							new IfcStyledItem(item, style);
					}
				}
				// Every frame in a chain points to the same IFC element, which collects their
				// analytic members.
				if (elems.Count > 1)
				{
					foreach (StructElem elem in elems)
					{
						if (elem.mIfcMember != null)
							element.AddMember(elem.mIfcMember);
						elem.mIfcElement = element;
					}
				}
				else
				{
					mIfcElement = element;
					if (mIfcMember != null)
						element.AddMember(mIfcMember);
				}
				return element;
			}
			if (mNodes.Length != 0)
			{
				IfcStructuralSurfaceMember surfaceMember = mIfcMember as IfcStructuralSurfaceMember;
				if (surfaceMember != null)
					return convertSurfaceMember(host, surfaceMember, cache, storeys);
				mNodes.Select(x => nodeByID(x)).ToList();
				Brep brep = CreateElemLoc();
				if (brep == null)
					return null;
				Struct2DProp prop2D = Model.mData.mAreaProps[propID];
				if (prop2D == null)
					return null;
				if (prop2D.mThickness < db.Tolerance)
					return null;
				Plane plane = default(Plane);
				// Slabs are used for planes within 30° of horizontal. The plane offset is half the
				// thickness below, which centres the slab on the face.
				if (brep.Faces[0].TryGetPlane(out plane, host.Database.Tolerance))
				{
					if (plane.Normal.IsParallelTo(Vector3d.ZAxis, Math.PI / 6) != 0)
					{
						IfcSlabType slabType = null;
						if (!cache.mSlabTypes.TryGetValue(prop2D.mID, out slabType))
						{
							slabType = new IfcSlabType(db, prop2D.Name, IfcSlabTypeEnum.FLOOR);
							StructMaterial structMaterial = Model.mData.mMaterials[prop2D.mMatIndex];
							IfcMaterial material = structMaterial == null ? null : structMaterial.ToIfc(db, cache);
							IfcMaterialLayer layer = material == null ? new IfcMaterialLayer(db, prop2D.mThickness, prop2D.Name) : new IfcMaterialLayer(material, prop2D.mThickness, prop2D.Name);
							slabType.MaterialSelect = new IfcMaterialLayerSet(layer, prop2D.Name);
							cache.mSlabTypes[prop2D.mID] = slabType;
						}
						IfcRepresentationItem.ConvertCurveOptions curveOptions = new IfcRepresentationItem.ConvertCurveOptions(db);
						IfcSlab slab = new IfcSlab(host, slabType, brep, -prop2D.mThickness / 2, true, new List<Plane>(), curveOptions, new List<int>());
						mIfcElement = slab;
						return slab;
					}
					// Walls are made only for vertical quads, within 30°, with exactly four nodes.
					if (plane.Normal.IsPerpendicularTo(Vector3d.ZAxis, Math.PI / 6) && mNodes.Length == 4)
					{
						IfcWallType wallType = null;
						if (!cache.mWallTypes.TryGetValue(prop2D.mID, out wallType))
						{
							wallType = new IfcWallType(db, prop2D.Name, IfcWallTypeEnum.STANDARD);
							StructMaterial structMaterial = Model.mData.mMaterials[prop2D.mMatIndex];
							IfcMaterial material = structMaterial == null ? null : structMaterial.ToIfc(db, cache);
							IfcMaterialLayer layer = material == null ? new IfcMaterialLayer(db, prop2D.mThickness, prop2D.Name) : new IfcMaterialLayer(material, prop2D.mThickness, prop2D.Name);
							wallType.MaterialSelect = new IfcMaterialLayerSet(layer, prop2D.Name);
							cache.mWallTypes[prop2D.mID] = wallType;
						}
						// The wall base is the edge with the lowest midpoint, and the height is
						// the length of an edge next to it. For corners (0,0,0), (4,0,0), (4,0,3),
						// (0,0,3), the edge 0–1 is lowest, so the base runs along it with height
						// |p2−p1| = 3.
						List<Point3d> pts = mNodes.ToList().ConvertAll(x => nodeLocation(x));
						Line baseLine = new Line(pts[3], pts[0]);
						double height = pts[1].DistanceTo(pts[0]);
						Point3d lowest = baseLine.PointAt(0.5);
						for (int i = 0; i < 3; i++)
						{
							Line edge = new Line(pts[i], pts[i + 1]);
							Point3d mid = edge.PointAt(0.5);
							if (mid.Z < lowest.Z)
							{
								lowest = mid;
								baseLine = edge;
								height = i == 2 ? pts[1].DistanceTo(pts[2]) : pts[i + 2].DistanceTo(pts[i + 1]);
							}
						}
						return mIfcElement = new IfcWall(host, wallType, baseLine, height, -prop2D.mThickness / 2, true, new List<Plane>(), new List<int>());
					}
				}
			}
			return null;
		}
		internal virtual IfcRepresentationItem representationItem(DatabaseIfc db, List<IfcStyleAssignmentSelect> styles)
		{
			return null;
		}
		/// <summary>
		/// Converts the element into an analytic IFC member and caches it in mIfcMember. Non-curves
		/// become surface members using the vertices of every node id greater than 0. Frames get
		/// boundary conditions from the releases and eccentricities from the offsets. The profile
		/// comes from the section, and the orientation is the plane's Y axis, or world Z when the
		/// plane is invalid.
		/// </summary>
		internal virtual IfcStructuralMember convertIfcAnalytic(IfcStructuralAnalysisModel model, StructureAnalysisModel.ConvertToIfcOptions options, StructureModel.IfcLookup cache)
		{
			if (mDummy && options.IgnoreDummyElements)
				return null;
			if (model == null)
				return null;
			DatabaseIfc db = model.Database;
			if (!IsCurve())
			{
				List<IfcVertexPoint> vertices = mNodes.Where(x => x > 0).Select(x => nodeVertex(x)).ToList();
				return convertSurfaceAnalytic(model, vertices, cache);
			}
			// A frame whose two nodes are the same is reported and skipped.
			if (mNodes[0] == mNodes[1])
			{
				valleBex.printMessage("" + mID.ToString() + "" + ToString());
				return null;
			}
			StructNode nodeA = Model.mData.mJoints[mNodes[0]];
			StructNode nodeB = Model.mData.mJoints[mNodes[1]];
			if (nodeA == null || nodeB == null)
				return null;
			StructPropSec prop = Model.mData.mSections[propID];
			Plane plane = OrientationPlane();
			string objectType = "";
			IfcBoundaryNodeCondition startCondition = null;
			IfcBoundaryNodeCondition endCondition = null;
			if (mReleases != null)
			{
				startCondition = db.Factory.convertRelease(mReleases[0], model.Database);
				endCondition = db.Factory.convertRelease(mReleases[1], model.Database);
			}
			IfcStructuralCurveMember.ExtremityAttributes startAtts = new IfcStructuralCurveMember.ExtremityAttributes() { BoundaryCondition = startCondition };
			IfcStructuralCurveMember.ExtremityAttributes endAtts = new IfcStructuralCurveMember.ExtremityAttributes() { BoundaryCondition = endCondition };
			// Offsets are written as eccentricities at both ends. Index 1 is read, so the array
			// must hold two entries.
			if (mOffsets != null)
			{
				Vector3d v = mOffsets[0];
				startAtts.Eccentricity = new Tuple<double, double, double>(v.X, v.Y, v.Z);
				v = mOffsets[1];
				endAtts.Eccentricity = new Tuple<double, double, double>(v.X, v.Y, v.Z);
			}
			IfcMaterial material = null;
			if (mMaterialID > 0)
			{
				StructMaterial structMaterial = Model.mData.mMaterials[mMaterialID];
				if (structMaterial != null)
					material = structMaterial.ToIfc(db, cache);
			}
			IfcMaterialProfileSet profileSet = null;
			if (prop != null)
				profileSet = prop.getMaterialProfileSet(db, Model, material, cache);
			// The first profile of the set is used, with a single material profile from the
			// section as a fallback.
			IfcMaterialProfile profile = null;
			if (profileSet != null)
				profile = profileSet.mMaterialProfiles[0];
			else if (prop != null)
				profile = prop.getMaterialProfile(db, Model, material, cache);
			Vector3d orientation = plane.IsValid ? plane.YAxis : Vector3d.ZAxis;
			IfcStructuralCurveMember member = new IfcStructuralCurveMember(model, nodeA.mIfcConnection, startAtts, nodeB.mIfcConnection, endAtts, profile, orientation, mID);
			mIfcMember = member;
			member.PredefinedType = curveMemberType(ref objectType);
			if (!string.IsNullOrEmpty(objectType))
				member.ObjectType = objectType;
			if (mIfcElement != null)
				mIfcElement.AddMember(mIfcMember);
			SAPFrame frame = this as SAPFrame;
			if (frame != null)
			{
				StructPropSec.Section_Analysis modifiers = frame.mPropertyModifier;
				// Only modifiers that differ from 1 by more than 1e-6 are exported as ratio
				// properties.
				if (modifiers != null)
				{
					double tol = 1e-6;
					IfcPropertySet propertySet = new IfcPropertySet(member, "");
					if (Math.Abs(modifiers.mAreaMod - 1) > tol)
						propertySet.AddProperty(new IfcPropertySingleValue(db, "", new IfcRatioMeasure(modifiers.mAreaMod)));
					if (Math.Abs(modifiers.mI2Mod - 1) > tol)
						propertySet.AddProperty(new IfcPropertySingleValue(db, "", new IfcRatioMeasure(modifiers.mI2Mod)));
					if (Math.Abs(modifiers.mI3Mod - 1) > tol)
						propertySet.AddProperty(new IfcPropertySingleValue(db, "", new IfcRatioMeasure(modifiers.mI3Mod)));
					if (Math.Abs(modifiers.mShear2Mod - 1) > tol)
						propertySet.AddProperty(new IfcPropertySingleValue(db, "", new IfcRatioMeasure(modifiers.mShear2Mod)));
					if (Math.Abs(modifiers.mShear3Mod - 1) > tol)
						propertySet.AddProperty(new IfcPropertySingleValue(db, "", new IfcRatioMeasure(modifiers.mShear3Mod)));
					if (Math.Abs(modifiers.mTorsionMod - 1) > tol)
						propertySet.AddProperty(new IfcPropertySingleValue(db, "", new IfcRatioMeasure(modifiers.mTorsionMod)));
				}
			}
			setIfcAnalytic();
			return member;
		}
		/// <summary>
		/// Builds a SHELL surface member from the given vertices. Load-type area properties give
		/// null. The material comes from the element, then from the property's material index, then
		/// from its Material. Thickness comes from mExtrusion, or from the property when mExtrusion
		/// is below 1e-6.
		/// </summary>
		internal IfcStructuralSurfaceMember convertSurfaceAnalytic(IfcStructuralAnalysisModel model, List<IfcVertexPoint> vertices, StructureModel.IfcLookup cache)
		{
			List<int> tags = new List<int>();
			StructMaterial material = null;
			if (mMaterialID > 0)
				material = Model.mData.mMaterials[mMaterialID];
			double thickness = mExtrusion;
			double tol = 1e-6;
			IfcFace face = new IfcFace(vertices, tags);
			Struct2DProp prop = Model.mData.mAreaProps[propID];
			if (prop != null)
			{
				if (prop.mType == Struct2DProp.PROP2DTYPE.LOAD)
					return null;
				if (material == null)
				{
					if (prop.mMatIndex > 0)
						material = Model.mData.mMaterials[prop.mMatIndex];
					else
						material = Model.mData.mMaterials[prop.Material];
				}
				if (thickness < tol)
					thickness = prop.mThickness;
				if (thickness < tol)
					thickness = prop.mThickness;
			}
			IfcMaterial ifcMaterial = null;
			if (material != null)
				ifcMaterial = material.ToIfc(model.Database, cache);
			IfcStructuralSurfaceMember member = new IfcStructuralSurfaceMember(model, face, IfcStructuralSurfaceMemberTypeEnum.SHELL, thickness, ifcMaterial, mID, tags) { Guid = Guid };
			mIfcMember = member;
			setIfcAnalytic();
			return member;
		}
		/// <summary>
		/// Turns an analytic surface member into physical output. Every path returns null: the
		/// results are either recorded in storeys or created as walls attached to the surface
		/// member. Horizontal faces, within 5°, are grouped per property into connected face sets
		/// of the matching storey. Vertical quad faces each become a wall on their bottom edge.
		/// </summary>
		internal IfcBuiltElement convertSurfaceMember(IfcProduct host, IfcStructuralSurfaceMember surfaceMember, StructureModel.IfcLookup cache, List<IfcStructuralSurfaceMember.StoreyFaces> storeys)
		{
			if (propID < 1)
				return null;
			Struct2DProp prop = Model.mData.mAreaProps[propID];
			Struct2dPropLoad load = prop as Struct2dPropLoad;
			double tol = host.Database.Tolerance;
			if (load != null)
				return null;
			if (prop != null && prop.mThickness < tol)
				return null;
			bool vertical = false;
			List<IfcFace> faces = surfaceMember.Representation.Extract<IfcFace>();
			if (faces.Count == 0)
				return null;
			Curve boundary = faces[0].OuterBound.Bound.getCurve(tol);
			Plane plane = Plane.Unset;
			if (!boundary.TryGetPlane(out plane, 0.001 * host.Database.ScaleSI))
				return null;
			bool horizontal = plane.Normal.IsParallelTo(Vector3d.ZAxis, Math.PI / 36) != 0;
			vertical = plane.Normal.IsPerpendicularTo(Vector3d.ZAxis, Math.PI / 36);
			double elevation = plane.Origin.Z;
			if (horizontal)
			{
				foreach (IfcFace face in faces)
				{
					IfcStructuralSurfaceMember.StoreyFaces storey = storeys[0];
					// Picks the highest storey whose elevation is no more than the face elevation
					// plus 1. With storeys at 0, 3 and 6, a face at 3.5 stops at 6 and is assigned
					// to the storey at 3, and so is a face at 2.5.
					for (int i = 1; i < storeys.Count; i++)
					{
						if (storeys[i].Storey.Elevation > elevation + 1)
							break;
						storey = storeys[i];
					}
					if (!storey.FaceSets.ContainsKey(propID))
						storey.FaceSets.Add(propID, new IfcConnectedFaceSet(new List<IfcFace>() { face }));
					else
						storey.FaceSets[propID].CfsFaces.Add(face);
				}
				return null;
			}
			if (vertical)
			{
				foreach (IfcFace face in faces)
				{
					SET<IfcFaceBound> bounds = face.Bounds;
					if (bounds.Count != 1)
						continue;
					Polyline pl = bounds.First().Bound.Polyline(tol);
					// A closed quad polyline has five points, the first repeated at the end.
					// Anything else is skipped.
					if (pl.Count != 5)
						continue;
					Point3d p0 = pl[0];
					Point3d p1 = pl[1];
					Point3d p2 = pl[2];
					// Reorders the corners so that p0–p1 lies on the bottom edge, with height as
					// the vertical difference between the two rows. The cases cover which pair of
					// consecutive corners is lower.
					double height = p2.Z - p0.Z;
					if (p2.Z < p0.Z)
					{
						height = p0.Z - p2.Z;
						if (p1.Z < pl[3].Z)
						{
							p0 = p1;
							p1 = p2;
						}
						else
						{
							p0 = p2;
							p1 = pl[3];
						}
					}
					else if (pl[3].Z < p1.Z)
					{
						height = p1.Z - pl[3].Z;
						p1 = p0;
						p0 = pl[3];
					}
					IfcWallType wallType = null;
					// Wall types are cached per property id. A property without a material layer
					// ends the whole conversion with null.
					if (!cache.mWallTypes.TryGetValue(prop.mID, out wallType))
					{
						IfcMaterialLayer layer = prop.getMaterialLayer(host.Database, cache);
						if (layer == null)
							return null;
						wallType = new IfcWallType(prop.Name, new IfcMaterialLayerSet(layer, ""), IfcWallTypeEnum.STANDARD);
						cache.mWallTypes[prop.mID] = wallType;
					}
					IfcWall wall = new IfcWall(host, wallType, new Line(p0, p1), height, -prop.mThickness / 2, true, null, new List<int>());
					wall.AddMember(surfaceMember);
				}
			}
			return null;
		}
		private StructNode nodeByID(int id)
		{
			return Model.mData.mJoints[id];
		}
		private Point3d nodeLocation(int id)
		{
			return Model.mData.mJoints[id].ModelPoint;
		}
		private IfcVertexPoint nodeVertex(int id)
		{
			return Model.mData.mJoints[id].mIfcConnection.Vertex;
		}

		/// <summary>
		/// Attribute bundle applied to frames by setAtts. NaN tension and compression limits mean
		/// no limit. The copy constructor shares the release, modifier and helper objects with the
		/// source, and copies the bracing and hinge lists into new lists.
		/// </summary>
		public class StructCurveElemAtts : StructObj.StructAtts
		{
			public StructPropSec.Section_Analysis mPropertyModifier;
			public SAPFrame.AutoMesh mAutoMesh;
			public SAPElem.DESIGNPROCEDURE mDesignProcedure;
			public SAPLineSpring mLineSpring;
			public StationsFrame mFrameStations;
			public SAPFrameEndLengthOffsets mEndOffsets;
			public bool mTransformFrameStiff = false;
			internal double coincTol;
			public bool GlobalOffset { set { mGlobalOffset = value; } get { return mGlobalOffset; } }
			public double CompressionLimit { get { return mCL; } set { mCL = value; } }
			public double TensionLimit { get { return mTL; } set { mTL = value; } }
			internal StructElementRelease mReleaseStart = new StructElementRelease();
			internal StructElementRelease mReleaseEnd = new StructElementRelease();
			internal Vector3d mOffsetStart = Vector3d.Zero;
			internal Vector3d mOffsetEnd = Vector3d.Zero;
			private bool mGlobalOffset = true;
			public int mLowNodeID = 1;
			public SAPSect.Cardinal mCardinal = SAPSect.Cardinal.CENTROID;
			public List<SAPFrameLateralBracing> mBracing = new List<SAPFrameLateralBracing>();
			public List<SAPHingeAssign> mHingeAssignments = new List<SAPHingeAssign>();
			double mCL = double.NaN;
			double mTL = double.NaN;
			public bool mTransformAreaLoads = true;

			public StructCurveElemAtts(StructCurveElemAtts atts) : base(atts)
			{
				mReleaseStart = atts.mReleaseStart;
				mReleaseEnd = atts.mReleaseEnd;
				mOffsetStart = atts.mOffsetStart;
				mOffsetEnd = atts.mOffsetEnd;
				GlobalOffset = atts.GlobalOffset;
				mLowNodeID = atts.mLowNodeID;
				coincTol = atts.coincTol;
				mPropertyModifier = atts.mPropertyModifier;
				mAutoMesh = atts.mAutoMesh;
				mDesignProcedure = atts.mDesignProcedure;
				mLineSpring = atts.mLineSpring;
				mCardinal = atts.mCardinal;
				mBracing.AddRange(atts.mBracing);
				mHingeAssignments.AddRange(atts.mHingeAssignments);
				mFrameStations = atts.mFrameStations;
				mEndOffsets = atts.mEndOffsets;
				mTransformFrameStiff = atts.mTransformFrameStiff;
				CompressionLimit = atts.CompressionLimit;
				TensionLimit = atts.TensionLimit;
				mTransformAreaLoads = atts.mTransformAreaLoads;
			}
			public StructCurveElemAtts() : base() { }
			public StructCurveElemAtts(int lowID, string name, System.Drawing.Color col, bool dummy, int lowNodeID, StructElementRelease rA, StructElementRelease rB,
				Vector3d offA, Vector3d offB, double coincTol) : base(lowID, name, 0, col, dummy)
			{
				mLowNodeID = lowNodeID;
				mReleaseStart = rA;
				mReleaseEnd = rB;
				mOffsetStart = offA;
				mOffsetEnd = offB;
				this.coincTol = coincTol;
			}
			public StructCurveElemAtts(int lowID, string name, System.Drawing.Color col, bool dummy, int lowNodeID, double coincTol) : base(lowID, name, 0, col, dummy)
			{
				mLowNodeID = lowNodeID;
				this.coincTol = coincTol;
			}
		}

		/// <summary>
		/// Attribute bundle for finite elements. applyTo copies offsets, releases, colour and name
		/// onto an element.
		/// </summary>
		public class StructFiniteElemAtts : StructObj.StructAtts
		{
			internal StructElementRelease[] mReleases;
			internal Vector3d[] mOffsets;
			public double mCoincTol;
			public double mAngle;
			internal bool mQuadraticElems;
			public int mLowNodeID = 1;
			public StructFiniteElemAtts() : base() { }
			public StructFiniteElemAtts(int lowID, string name, int group, System.Drawing.Color col, bool dummy, int lowNodeID, StructElementRelease[] releases,
				Vector3d[] offsets, double coincTol, double angle) : base(lowID, name, group, col, dummy)
			{
				mLowNodeID = lowNodeID;
				mReleases = releases;
				mOffsets = offsets;
				mCoincTol = coincTol;
				mAngle = angle;
			}
			public StructFiniteElemAtts(int lowID, string name, int group, System.Drawing.Color col, bool dummy, int lowNodeID, StructElementRelease[] releases,
				Vector3d[] offsets, double coincTol, double angle, bool quadraticElems) : base(lowID, name, group, col, dummy)
			{
				mLowNodeID = lowNodeID;
				mReleases = releases;
				mOffsets = offsets;
				mCoincTol = coincTol;
				mAngle = angle;
				mQuadraticElems = quadraticElems;
			}
			internal void applyTo(StructElem elem)
			{
				if (mOffsets != null)
				{
					// The offsets are sized to the element's mNumNodes, so a value of 0 gives an
					// empty array. Missing entries are padded with zero vectors, and the release
					// array is shared rather than copied.
					elem.mOffsets = new Vector3d[elem.mNumNodes];
					for (int i = 0; i < elem.mNumNodes; i++)
						elem.mOffsets[i] = i < mOffsets.Length ? mOffsets[i] : Vector3d.Zero;
				}
				if (mReleases != null)
					elem.mReleases = mReleases;
				elem.mColor = mColor;
				elem.mName = Name;
			}
		}

		/// <summary>
		/// Pairs a miter plane with its angle in radians, as computed by miterPlane.
		/// </summary>
		internal class MiterPlane
		{
			internal Plane mPlane;
			internal double mAngle;
			internal MiterPlane(Plane plane, double angle)
			{
				mPlane = plane;
				mAngle = angle;
			}
		}

		/// <summary>
		/// Parses an axis name, ignoring case and accepting a leading minus sign. Unrecognised text
		/// leaves NA, and ToString returns an empty string for NA.
		/// </summary>
		internal class OrientationAxis
		{
			internal AXIS mAxis = AXIS.NA;
			internal OrientationAxis(string str)
			{
				if (0 == string.Compare("X", str, true))
					mAxis = AXIS.X;
				if (0 == string.Compare("Y", str, true))
					mAxis = AXIS.Y;
				if (0 == string.Compare("Z", str, true))
					mAxis = AXIS.Z;
				if (0 == string.Compare("-X", str, true))
					mAxis = AXIS.NEGX;
				if (0 == string.Compare("-Y", str, true))
					mAxis = AXIS.NEGY;
				if (0 == string.Compare("-Z", str, true))
					mAxis = AXIS.NEGZ;
			}
			public override string ToString()
			{
				if (mAxis == AXIS.X)
					return "X";
				if (mAxis == AXIS.Y)
					return "Y";
				if (mAxis == AXIS.Z)
					return "Z";
				if (mAxis == AXIS.NEGX)
					return "-X";
				if (mAxis == AXIS.NEGY)
					return "-Y";
				if (mAxis == AXIS.NEGZ)
					return "-Z";
				return "";
			}
			public enum AXIS { X, Y, Z, NEGX, NEGY, NEGZ, NA };
		}

		/// <summary>
		/// Only the name is set by the constructor; the key and value lists start as null.
		/// </summary>
		internal class NamedLists
		{
			internal string mName;
			internal List<string> mKeys;
			internal List<string> mValues;
			internal NamedLists(string name)
			{
				mName = name;
			}
		}

		/// <summary>
		/// Holds two parallel value lists under one index. Both start empty.
		/// </summary>
		internal class IndexedValues
		{
			internal int mIndex;
			internal List<double> mFirstValues = new List<double>();
			internal List<double> mSecondValues = new List<double>();
			internal IndexedValues(int index)
			{
				mIndex = index;
			}
		}

		/// <summary>
		/// IsCurve, IsArea and IsSingular test for CURVE, AREA and VOLUME respectively.
		/// </summary>
		public enum ELEMTYPE { CURVE, AREA, VOLUME, MASS };
		protected enum POS { CENT, ABOV, BELO };
	}
}
