/*
 * Holds an IFC structural analysis model and reads and writes it in STEP, JSON and XML. The model
 * keeps its analysis type, the orientation of its 2D plane, a shared placement, and its load and
 * result groups, each linked back to the model. It can convert itself into a
 * StructureAnalysisModel, and it finds or creates point connections through an octree keyed by
 * database index. It also builds surface members from meshes and curve members from curves. Nested
 * types turn building elements into analysis members: NodeDetector snaps node locations to storey
 * elevations and to grid or projection planes, and ElementClassifier sorts elements, splits their
 * axes where they meet, and converts them in a fixed order. ProjectionPlaneCurve is a plane that
 * can be bounded by a curve.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ZenviNia.STEP;
using ZenviNia.Structure;
using ZenviNia.Geometry;
using Newtonsoft.Json.Linq;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// An IFC system that owns structural items through its grouping relations and links to the
	/// load groups applied to it and the result groups computed for it.
	/// </summary>
	[Serializable]
	public class IfcStructuralAnalysisModel : IfcSystem
	{
		/// <summary>
		/// The analysis type. The property setter checks it against the release, but the STEP, JSON
		/// and XML parsers write the field directly with Enum.TryParse. A text that does not parse
		/// leaves the enum's zero value here.
		/// </summary>
		private IfcAnalysisModelTypeEnum mPredefinedType;
		/// <summary>
		/// Optional placement that orients the plane of a 2D analysis. It is written only when set.
		/// </summary>
		internal IfcAxis2Placement3D mOrientationOf2DPlane;
		/// <summary>
		/// Placement shared by the model's members. memberTransform and memberPlacement compare and
		/// build member placements against it by StepId.
		/// </summary>
		internal IfcObjectPlacement mSharedPlacement;
		/// <summary>
		/// Load groups applied to this model. Add them through addLoadGroup so that each group's
		/// mLoadGroupFor gets this model as well.
		/// </summary>
		internal SET<IfcStructuralLoadGroup> mLoadedBy = new SET<IfcStructuralLoadGroup>();
		/// <summary>
		/// Result groups of this model. addResultGroup also sets each group's single owner,
		/// mResultGroupFor.
		/// </summary>
		internal SET<IfcStructuralResultGroup> mHasResults = new SET<IfcStructuralResultGroup>();
		/// <summary>
		/// Numbered tables used only to hand out the lowest free ID through findLowestAvailableID,
		/// when findOrCreatePoint and createCurveMember create items.
		/// </summary>
		internal StructureArray<IfcStructuralPointConnection> mPoints = new StructureArray<IfcStructuralPointConnection>(null, 1);
		internal StructureArray<IfcStructuralCurveMember> mCurveMembers = new StructureArray<IfcStructuralCurveMember>(null, 1);
		internal StructureArray<IfcStructuralSurfaceMember> mSurfaceMembers = new StructureArray<IfcStructuralSurfaceMember>(null, 1);
		/// <summary>
		/// Spatial index of point connections. Each node's Item is used as a database index, so a
		/// lookup turns back into an IfcStructuralPointConnection through mDatabase[node.Item].
		/// </summary>
		internal NodeOctree mOcTree = new NodeOctree(0.001);

		public IfcAnalysisModelTypeEnum PredefinedType
		{
			get { return mPredefinedType; }
			// Validates against the database's release. Before the model has a database, it
			// validates against IFC4X3.
			set { mPredefinedType = validPredefinedType<IfcAnalysisModelTypeEnum>(value, mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release); }
		}
		public IfcAxis2Placement3D OrientationOf2DPlane
		{
			get { return mOrientationOf2DPlane; }
			set { mOrientationOf2DPlane = value; }
		}
		public SET<IfcStructuralLoadGroup> LoadedBy { get { return mLoadedBy; } }
		public SET<IfcStructuralResultGroup> HasResults { get { return mHasResults; } }
		public IfcObjectPlacement SharedPlacement
		{
			get { return mSharedPlacement; }
			// A non-null placement records this model in its mPlacesAnalysisModels, which lets the
			// placement find the models that use it. Setting null only clears the field.
			set
			{
				mSharedPlacement = value;
				if (value != null)
					value.mPlacesAnalysisModels.Add(this);
			}
		}

		internal IfcStructuralAnalysisModel() { }
		/// <summary>
		/// Copy constructor into database db. The type and the orientation are always copied. Load
		/// and result groups are copied only when DuplicateDownstream is set. If the target
		/// database has no project yet, the source project is duplicated without its downstream
		/// content, so that the copy has a project to sit under.
		/// </summary>
		internal IfcStructuralAnalysisModel(DatabaseIfc db, IfcStructuralAnalysisModel model, DuplicateOptions options) : base(db, model, options)
		{
			PredefinedType = model.PredefinedType;
			if (model.mOrientationOf2DPlane != null)
				OrientationOf2DPlane = db.Factory.Duplicate<IfcAxis2Placement3D>(model.OrientationOf2DPlane);
			if (options.DuplicateDownstream)
			{
				model.LoadedBy.ToList().ForEach(x => addLoadGroup(db.Factory.Duplicate<IfcStructuralLoadGroup>(x)));
				model.HasResults.ToList().ForEach(x => addResultGroup(db.Factory.Duplicate<IfcStructuralResultGroup>(x)));
			}
			if (model.mSharedPlacement != null)
				SharedPlacement = db.Factory.Duplicate<IfcObjectPlacement>(model.SharedPlacement);
			if (db.Project == null)
				db.Factory.Duplicate<IfcProject>(model.mDatabase.Project, new DuplicateOptions(options) { DuplicateDownstream = false });
		}
		/// <summary>
		/// Creates a model under a facility. Before IFC4 the model reuses the facility's placement
		/// object. From IFC4 on it gets its own local placement, relative to the facility's
		/// placement, using the factory's XY plane placement.
		/// </summary>
		public IfcStructuralAnalysisModel(IfcSpatialElement facility, string name, IfcAnalysisModelTypeEnum type) : base(facility, name)
		{
			PredefinedType = type;
			if (mDatabase.Release < ReleaseVersion.IFC4)
				SharedPlacement = facility.ObjectPlacement;
			else
				SharedPlacement = new IfcLocalPlacement(facility.ObjectPlacement, mDatabase.Factory.XYPlanePlacement);
		}

		/// <summary>
		/// The back link is added only when AddItem reports a new entry, so adding the same group
		/// twice does not record the model twice in the group's mLoadGroupFor.
		/// </summary>
		internal void addLoadGroup(IfcStructuralLoadGroup group)
		{
			if (mLoadedBy.AddItem(group))
				group.mLoadGroupFor.Add(this);
		}
		/// <summary>
		/// A result group has a single owner, so this overwrites any model the group was assigned
		/// to before.
		/// </summary>
		internal void addResultGroup(IfcStructuralResultGroup group)
		{
			mHasResults.Add(group);
			group.mResultGroupFor = this;
		}

		/// <summary>
		/// Extends the base extraction with items of type T found inside the load groups and result
		/// groups. Callers that extract from a model therefore also reach loads and results.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcStructuralLoadGroup group in LoadedBy)
				result.AddRange(group.Extract<T>());
			foreach (IfcStructuralResultGroup group in HasResults)
				result.AddRange(group.Extract<T>());
			return result;
		}

		/// <summary>
		/// Reads the same fields that setJSON writes. Load and result groups go through
		/// addLoadGroup and addResultGroup, so their back links are set. The enum match ignores
		/// case.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj[StringResources.Get(257475)];
			if (token != null)
				Enum.TryParse<IfcAnalysisModelTypeEnum>(JsonIFCExtensions.GetValue<string>(token), true, out mPredefinedType);
			JObject jobj = obj[StringResources.Get(257492)] as JObject;
			if (jobj != null)
				OrientationOf2DPlane = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(jobj);
			mDatabase.extractJArray<IfcStructuralLoadGroup>(obj[StringResources.Get(257465)] as JArray).ForEach(x => addLoadGroup(x));
			mDatabase.extractJArray<IfcStructuralResultGroup>(obj[StringResources.Get(257417)] as JArray).ForEach(x => addResultGroup(x));
			// Assigned whether or not the key exists, so whatever ParseJsonObject returns for a
			// missing object replaces any earlier placement.
			SharedPlacement = mDatabase.ParseJsonObject<IfcObjectPlacement>(obj[StringResources.Get(257431)] as JObject);
		}
		/// <summary>
		/// NOTDEFINED is left out of the JSON, and so are an unset orientation and an unset shared
		/// placement. Load and result groups are written as arrays through createArray.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (mPredefinedType != IfcAnalysisModelTypeEnum.NOTDEFINED)
				obj[StringResources.Get(257745)] = mPredefinedType.ToString();
			if (mOrientationOf2DPlane != null)
				obj[StringResources.Get(257713)] = OrientationOf2DPlane.getJson(this, options);
			createArray(obj, StringResources.Get(257580), LoadedBy, this, options);
			createArray(obj, StringResources.Get(257573), HasResults, this, options);
			if (mSharedPlacement != null)
				obj[StringResources.Get(257584)] = SharedPlacement.getJson(this, options);
		}

		/// <summary>
		/// Appends this entity's attributes in STEP order: predefined type, orientation link or
		/// empty marker, load group list, and result group list. Empty lists are written with their
		/// own placeholder. The shared placement link is written only for releases after IFC2x3,
		/// because parse reads it only for those releases.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + StringResources.Get(257558) + mPredefinedType.ToString() + StringResources.Get(258028) +
				(mOrientationOf2DPlane == null ? StringResources.Get(256124) : StringResources.Get(257890) + mOrientationOf2DPlane.StepId.ToString()) +
				(mLoadedBy.Count == 0 ? StringResources.Get(256488) : StringResources.Get(256126) + string.Join(StringResources.Get(256113), mLoadedBy.Select(x => StringResources.Get(250665) + x.StepId.ToString())) + StringResources.Get(256074)) +
				(mHasResults.Count == 0 ? StringResources.Get(256124) : StringResources.Get(256492) + string.Join(StringResources.Get(256113), mHasResults.Select(x => StringResources.Get(260461) + x.StepId.ToString())) + StringResources.Get(256494)) +
				(release > ReleaseVersion.IFC2x3 ? StringResources.Get(256113) + ParserSTEP.ObjToLinkString(mSharedPlacement) : "");
		}
		/// <summary>
		/// Reads attributes in the order that BuildStringSTEP writes them. A link that is missing
		/// from the dictionary gives a null orientation or placement.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			Enum.TryParse<IfcAnalysisModelTypeEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(StringResources.Get(261256), ""), true, out mPredefinedType);
			mOrientationOf2DPlane = dictionary.TryGetValue(ParserSTEP.StripLink(str, ref pos, len), out BaseClassIfc orientation) ? orientation as IfcAxis2Placement3D : null;
			// Each load group id must be present in the dictionary, since the indexer throws when
			// it is not. Groups go through addLoadGroup, so their back links are set.
			foreach (IfcStructuralLoadGroup group in ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcStructuralLoadGroup))
				addLoadGroup(group);
			// Result groups are added straight to the set. Unlike addResultGroup, this does not
			// set mResultGroupFor.
			HasResults.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcStructuralResultGroup));
			if (release > ReleaseVersion.IFC2x3)
				SharedPlacement = dictionary.TryGetValue(ParserSTEP.StripLink(str, ref pos, len), out BaseClassIfc placement) ? placement as IfcObjectPlacement : null;
		}

		/// <summary>
		/// Reads the type from an attribute and the other fields from child elements matched by
		/// exact name. Wrapper children hold one element per load or result group.
		/// </summary>
		internal override void ParseXml(XmlElement xml)
		{
			base.ParseXml(xml);
			if (xml.HasAttribute(StringResources.Get(261274)))
				Enum.TryParse<IfcAnalysisModelTypeEnum>(xml.Attributes[StringResources.Get(261274)].Value, true, out mPredefinedType);
			foreach (XmlNode child in xml.ChildNodes)
			{
				string name = child.Name;
				if (string.Compare(name, StringResources.Get(261227)) == 0)
					OrientationOf2DPlane = mDatabase.ParseXml<IfcAxis2Placement3D>(child as XmlElement);
				else if (string.Compare(name, StringResources.Get(261236)) == 0)
				{
					foreach (XmlNode node in child.ChildNodes)
					{
						IfcStructuralLoadGroup group = mDatabase.ParseXml<IfcStructuralLoadGroup>(node as XmlElement);
						if (group != null)
							addLoadGroup(group);
					}
				}
				else if (string.Compare(name, StringResources.Get(261184)) == 0)
				{
					foreach (XmlNode node in child.ChildNodes)
					{
						IfcStructuralResultGroup group = mDatabase.ParseXml<IfcStructuralResultGroup>(node as XmlElement);
						if (group != null)
							addResultGroup(group);
					}
				}
				else if (string.Compare(name, StringResources.Get(261200)) == 0)
					SharedPlacement = mDatabase.ParseXml<IfcObjectPlacement>(child as XmlElement);
			}
		}
		/// <summary>
		/// Writes the type in lower case and skips NOTDEFINED. Wrapper elements for load and result
		/// groups are created only when there is something to put in them. The processed map is
		/// passed on, so that already written objects can be handled by GetXML.
		/// </summary>
		internal override void SetXML(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.SetXML(xml, host, processed);
			if (mPredefinedType != IfcAnalysisModelTypeEnum.NOTDEFINED)
				xml.SetAttribute(StringResources.Get(261152), mPredefinedType.ToString().ToLower());
			if (mOrientationOf2DPlane != null)
				xml.AppendChild(mOrientationOf2DPlane.GetXML(xml.OwnerDocument, StringResources.Get(261183), this, processed));
			if (mLoadedBy.Count > 0)
			{
				XmlElement element = xml.OwnerDocument.CreateElement(StringResources.Get(261124), mDatabase.mXmlNamespace);
				xml.AppendChild(element);
				foreach (IfcStructuralLoadGroup group in mLoadedBy)
					element.AppendChild(group.GetXML(xml.OwnerDocument, "", this, processed));
			}
			if (mHasResults.Count > 0)
			{
				XmlElement element = xml.OwnerDocument.CreateElement(StringResources.Get(261149), mDatabase.mXmlNamespace);
				xml.AppendChild(element);
				foreach (IfcStructuralResultGroup group in mHasResults)
					element.AppendChild(group.GetXML(xml.OwnerDocument, "", this, processed));
			}
			if (mSharedPlacement != null)
				xml.AppendChild(SharedPlacement.GetXML(xml.OwnerDocument, StringResources.Get(261611), this, processed));
		}

		/// <summary>
		/// Fills a StructureAnalysisModel in dependency order. Nodes come first, so that members
		/// can refer to them. Frame and area members follow, then load cases, then one list per
		/// group, and last the section colours. Each numbering starts at the lowest ID still free
		/// in its table, at or above 1, so content that is already in the structure is kept.
		/// </summary>
		internal void toStructureModel(StructureAnalysisModel structure, Transform transform, ConvertFromIfcOptions options)
		{
			int loadCaseId = structure.mData.mLoadPatterns.findLowestAvailableID(1);
			int nodeId = structure.mData.mJoints.findLowestAvailableID(1);
			int memberId = structure.mData.mFrames.findLowestAvailableID(1);
			int elementId = structure.mData.mSAPAreas.findLowestAvailableID(1);
			// Grouped items that are neither point connections nor groups. They are converted
			// after all nodes exist.
			List<IfcObjectDefinition> others = new List<IfcObjectDefinition>();
			// Groups that decompose this model are collected first. Groups found among the grouped
			// items are appended in the loop below.
			List<IfcGroup> groups = mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcGroup>().ToList();
			// Names already used by converted nodes. A second point with the same name is
			// converted without a name, and its own name is restored right after, so the IFC data
			// stays unchanged.
			HashSet<string> names = new HashSet<string>();
			foreach (IfcObjectDefinition related in mIsGroupedBy.SelectMany(x => x.RelatedObjects))
			{
				IfcStructuralPointConnection point = related as IfcStructuralPointConnection;
				if (point != null)
				{
					string name = point.Name;
					if (!string.IsNullOrEmpty(name) && !names.Add(name))
						point.Name = "";
					point.ToStructure(structure, transform, ref nodeId);
					point.Name = name;
				}
				else
				{
					IfcGroup group = related as IfcGroup;
					if (group != null)
						groups.Add(group);
					else
						others.Add(related);
				}
			}
			// An exception thrown by one member is caught and ignored, so that the other members
			// are still converted.
			foreach (IfcObjectDefinition related in others)
			{
				try
				{
					IfcStructuralCurveMember curveMember = related as IfcStructuralCurveMember;
					if (curveMember != null)
					{
						// When setSAP reports that a frame was written, the next frame ID becomes
						// the lowest free one at or above memberId, which skips IDs already taken.
						if (curveMember.setSAP(structure, ref memberId, this))
							memberId = structure.mData.mFrames.findLowestAvailableID(memberId);
					}
					else
					{
						IfcStructuralSurfaceMember surfaceMember = related as IfcStructuralSurfaceMember;
						if (surfaceMember != null && surfaceMember.ToStructure(structure, options, ref elementId))
							elementId = structure.mData.mSAPAreas.findLowestAvailableID(elementId);
					}
				}
				catch (Exception) { }
			}
			List<IfcStructuralLoadGroup> remaining = new List<IfcStructuralLoadGroup>();
			// Load cases are converted first, and each returns the next load case ID to use. Other
			// group types are kept in remaining.
			foreach (IfcStructuralLoadGroup loadGroup in LoadedBy)
			{
				if (loadGroup.PredefinedType == IfcLoadGroupTypeEnum.LOAD_CASE)
					loadCaseId = loadGroup.ToStructure(structure, loadCaseId);
				else
					remaining.Add(loadGroup);
			}
			foreach (IfcStructuralLoadGroup loadGroup in remaining)
			{
				if (loadGroup.PredefinedType == IfcLoadGroupTypeEnum.LOAD_COMBINATION)
				{
					structure.mData.mLoadCombinations.findLowestAvailableID(1);
					int combinationId;
					if (int.TryParse(loadGroup.Description, out combinationId))
						_ = structure.mData.mLoadCombinations[combinationId];
				}
			}
			// Each group that holds at least one node, frame or area member becomes a structure
			// list named after the group. It holds the IDs of its point connections, curve members
			// and surface members.
			foreach (IfcGroup group in groups)
			{
				List<IfcObjectDefinition> related = group.mIsGroupedBy.SelectMany(x => x.RelatedObjects).ToList();
				List<IfcStructuralPointConnection> points = new List<IfcStructuralPointConnection>();
				List<IfcStructuralCurveMember> curveMembers = new List<IfcStructuralCurveMember>();
				List<IfcStructuralSurfaceMember> surfaceMembers = new List<IfcStructuralSurfaceMember>();
				foreach (IfcObjectDefinition od in related)
				{
					IfcStructuralCurveMember curveMember = od as IfcStructuralCurveMember;
					if (curveMember != null)
						curveMembers.Add(curveMember);
					else
					{
						IfcStructuralSurfaceMember surfaceMember = od as IfcStructuralSurfaceMember;
						if (surfaceMember != null)
							surfaceMembers.Add(surfaceMember);
						else
						{
							IfcStructuralPointConnection point = od as IfcStructuralPointConnection;
							if (point != null)
								points.Add(point);
						}
					}
				}
				if (points.Count > 0 || curveMembers.Count > 0 || surfaceMembers.Count > 0)
				{
					int listId = structure.mData.mLists.findLowestAvailableID(1);
					List<int> nodeIds = points.ConvertAll(x => x.ID);
					List<int> memberIds = curveMembers.ConvertAll(x => x.ID);
					List<int> elementIds = surfaceMembers.ConvertAll(x => x.ID);
					ZenviNia.Structure.StructLists.StructList list = new ZenviNia.Structure.StructLists.StructList(listId, group.Name, nodeIds, memberIds, elementIds);
					structure.mData.AddList(list);
				}
			}
			// Gives each section a colour along a contour scale by its index. For example, with
			// Last at 4, section 2 gets valleBex.contourColour(0.5). The check that Last is above
			// zero avoids dividing by zero.
			int last = structure.mData.mSections.Last;
			if (last > 0)
			{
				for (int i = 0; i <= last; i++)
				{
					ZenviNia.Structure.Props.StructPropSec section = structure.mData.mSections[i];
					if (section != null)
						section.Color = valleBex.contourColour((double)i / last);
				}
			}
		}

		/// <summary>
		/// Gives the transform of a member relative to the shared placement where it can. A member
		/// on the shared placement gets identity. A local placement with no parent gets its own
		/// transform. A local placement whose parent is the shared placement gets only its relative
		/// part. Anything else falls back to the full placement transform, or to identity when
		/// there is no placement.
		/// </summary>
		internal Transform memberTransform(IfcStructuralMember member)
		{
			IfcObjectPlacement placement = member.ObjectPlacement;
			IfcLocalPlacement localPlacement = placement as IfcLocalPlacement;
			if (localPlacement != null && mSharedPlacement != null)
			{
				if (localPlacement.StepId == mSharedPlacement.StepId)
					return Transform.Identity;
				if (localPlacement.PlacementRelTo == null)
					return localPlacement.Transform();
				if (localPlacement.PlacementRelTo.StepId == mSharedPlacement.StepId)
					return localPlacement.RelativePlacement.Transform();
			}
			if (placement != null)
				return placement.Transform();
			return Transform.Identity;
		}
		/// <summary>
		/// Matches the placement choice in the public constructor. Before IFC4, members get a new
		/// local placement on the shared one. From IFC4 on, they use the shared placement itself.
		/// </summary>
		internal IfcObjectPlacement memberPlacement()
		{
			if (mDatabase.Release < ReleaseVersion.IFC4)
				return new IfcLocalPlacement(mSharedPlacement, mDatabase.Factory.XYPlanePlacement);
			return mSharedPlacement;
		}
		/// <summary>
		/// Takes a snapshot of the grouping relations with ToList before flattening them, then
		/// keeps only structural items.
		/// </summary>
		internal IEnumerable<IfcStructuralItem> StructuralItems
		{
			get { return mIsGroupedBy.ToList().SelectMany(x => x.RelatedObjects).OfType<IfcStructuralItem>(); }
		}

		/// <summary>
		/// Looks up the node at the point's exact coordinates, with no tolerance, so a point that
		/// has moved since it was indexed is not found.
		/// </summary>
		internal void removeFromOctree(IfcStructuralPointConnection point)
		{
			TreeNode<int, PointLocation> node = mOcTree.findPoint(point.Coordinates);
			if (node != null)
				mOcTree.remove(node);
		}
		/// <summary>
		/// A positive tol overrides the database tolerance. When tol is zero or negative the
		/// database tolerance is used, for example 0.001. If that is not positive either, nothing
		/// is searched and null is returned.
		/// </summary>
		internal IfcStructuralPointConnection findPoint(Point3d point, double tol)
		{
			double tolerance = mDatabase.Tolerance;
			if (tol > 0)
				tolerance = tol;
			if (tolerance > 0)
			{
				TreeNode<int, PointLocation> node = mOcTree.findPoint(point, tolerance);
				if (node != null)
					return mDatabase[node.Item] as IfcStructuralPointConnection;
			}
			return null;
		}
		/// <summary>
		/// Public form without node snapping. The IDs of created objects are collected in a list
		/// that is then dropped.
		/// </summary>
		public IfcStructuralPointConnection FindOrCreatePoint(Point3d pt, IfcBoundaryNodeCondition optBC, double tol, int id)
		{
			return findOrCreatePoint(pt, optBC, tol, id, null, new List<int>());
		}
		/// <summary>
		/// Returns an existing connection within tol of the location, or creates one. When a
		/// detector is given, the location is first snapped through it, and its cartesian point is
		/// reused for the new vertex.
		/// </summary>
		internal IfcStructuralPointConnection findOrCreatePoint(Point3d point, IfcBoundaryNodeCondition condition, double tol, int id, NodeDetector detector, List<int> created)
		{
			Point3d location = point;
			IfcCartesianPoint cartesianPoint = null;
			if (detector != null)
			{
				cartesianPoint = detector.FindOrCreate(point);
				location = cartesianPoint.Location;
			}
			// A tol of zero or less skips the search, so a new connection is always created.
			IfcStructuralPointConnection existing = tol > 0 ? findPoint(location, tol) : null;
			if (existing != null)
			{
				// A found connection gets the new boundary condition only when one is given.
				// Passing null keeps its current condition.
				if (condition != null)
					existing.AppliedCondition = condition;
				return existing;
			}
			if (cartesianPoint == null)
				cartesianPoint = new IfcCartesianPoint(Database, location);
			// The new connection takes the lowest free ID at or above id, and its StepId is
			// appended to created.
			int pointId = mPoints.findLowestAvailableID(id);
			IfcStructuralPointConnection connection = new IfcStructuralPointConnection(this, new IfcVertexPoint(cartesianPoint), pointId, new List<int>()) { AppliedCondition = condition };
			mPoints.Add(connection);
			created.Add(connection.StepId);
			return connection;
		}
		/// <summary>
		/// Turns the range into a centre and a half width before searching. For min 2 and max 6,
		/// the search is find(4, 2).
		/// </summary>
		internal List<Point3d> pointsBetween(double min, double max)
		{
			return mOcTree.find((min + max) / 2, (max - min) / 2).ConvertAll(x => x.Node.Location);
		}

		/// <summary>
		/// Turns a mesh into one surface member per face. Each vertex becomes a point connection,
		/// which is reused when one lies within tol, and is linked to every face that uses it. Node
		/// and element IDs climb from nodeId and elementId. The StepId of every object this creates
		/// is appended to created.
		/// </summary>
		internal List<IfcStructuralSurfaceMember> createSurfaceMembers(string name, string description, Mesh mesh, IfcStructuralSurfaceMemberTypeEnum type, double thickness, IfcMaterial material, double tol, int elementId, int nodeId, List<int> created)
		{
			int vertexCount = mesh.Vertices.Count;
			int faceCount = mesh.Faces.Count;
			List<IfcStructuralPointConnection> connections = new List<IfcStructuralPointConnection>(vertexCount);
			List<IfcCartesianPoint> cartesianPoints = new List<IfcCartesianPoint>(vertexCount);
			List<Point3d> points = new List<Point3d>(vertexCount);
			List<IfcStructuralSurfaceMember> members = new List<IfcStructuralSurfaceMember>(faceCount);
			// After each vertex, the next requested ID is one past the ID that the vertex got,
			// whether the connection was found or created. Created IDs therefore never fall back
			// below IDs already used.
			int nextNodeId = nodeId;
			for (int i = 0; i < vertexCount; i++)
			{
				Point3d point = mesh.Vertices[i];
				IfcStructuralPointConnection connection = findOrCreatePoint(point, null, tol, nextNodeId, null, created);
				// A found connection keeps its description. Only a blank one gets the prefix and
				// the vertex index.
				if (string.IsNullOrEmpty(connection.Description))
					connection.Description = StringResources.Get(261482) + i.ToString();
				connections.Add(connection);
				points.Add(point);
				nextNodeId = connection.ID + 1;
				// The face loops use new cartesian points, one per mesh vertex, and not the
				// connections' own points. The lists are indexed by vertex number so that face.A
				// to face.D can pick from them.
				IfcCartesianPoint cartesianPoint = new IfcCartesianPoint(mDatabase, point, created);
				cartesianPoints.Add(cartesianPoint);
			}
			int nextElementId = elementId;
			for (int i = 0; i < faceCount; i++)
			{
				// A face gives three loop points, or four when it is a quad. Its plane is built
				// from the first three vertices.
				MeshFace face = mesh.Faces.GetFace(i);
				List<IfcCartesianPoint> loopPoints = new List<IfcCartesianPoint>(4);
				loopPoints.Add(cartesianPoints[face.A]);
				loopPoints.Add(cartesianPoints[face.B]);
				loopPoints.Add(cartesianPoints[face.C]);
				if (face.IsQuad)
					loopPoints.Add(cartesianPoints[face.D]);
				IfcPolyLoop polyLoop = new IfcPolyLoop(loopPoints);
				created.Add(polyLoop.StepId);
				IfcFaceOuterBound bound = new IfcFaceOuterBound(polyLoop, true);
				created.Add(bound.StepId);
				IfcFaceSurface faceSurface = new IfcFaceSurface(bound, new IfcPlane(mDatabase, new Plane(points[face.A], points[face.B], points[face.C]), created), true);
				created.Add(faceSurface.StepId);
				// Each member is named with a fixed text and described by its face index. The next
				// element ID is one past the ID the member got.
				IfcStructuralSurfaceMember member = new IfcStructuralSurfaceMember(this, faceSurface, type, thickness, material, nextElementId, created) { Name = StringResources.Get(261452), Description = i.ToString() };
				members.Add(member);
				nextElementId = member.ID + 1;
				// Links the member to each corner connection. Each link gets a description that is
				// fixed for its corner position.
				IfcRelConnectsStructuralMember connects = new IfcRelConnectsStructuralMember(member, connections[face.A]) { Name = StringResources.Get(261446), Description = StringResources.Get(261469) };
				created.Add(connects.StepId);
				connects = new IfcRelConnectsStructuralMember(member, connections[face.B]) { Name = StringResources.Get(261446), Description = StringResources.Get(261471) };
				created.Add(connects.StepId);
				connects = new IfcRelConnectsStructuralMember(member, connections[face.C]) { Name = StringResources.Get(261446), Description = StringResources.Get(261457) };
				created.Add(connects.StepId);
				if (face.IsQuad)
				{
					connects = new IfcRelConnectsStructuralMember(member, connections[face.D]) { Name = StringResources.Get(261446), Description = StringResources.Get(261461) };
					created.Add(connects.StepId);
				}
			}
			return members;
		}

		/// <summary>
		/// Builds a curve member between nodes at the curve's ends and returns null for a null
		/// curve. Ends first try an existing node within 0.001. Otherwise they find or create a
		/// node within parameters.Tolerance, starting from parameters.NodeId. A linear curve gives
		/// a member straight between the nodes. Any other curve gets an edge curve converted with
		/// the database tolerance and one degree, in radians, as angle tolerance.
		/// </summary>
		internal IfcStructuralCurveMember createCurveMember(Curve curve, IfcMaterialProfile profile, Vector3d orientation, IfcStructuralCurveMember.MemberParameters parameters, List<int> created)
		{
			if (curve == null)
				return null;
			double tol = parameters.Tolerance;
			IfcStructuralPointConnection start = findPoint(curve.PointAtStart, 0.001);
			IfcStructuralPointConnection end = findPoint(curve.PointAtEnd, 0.001);
			if (start == null)
				start = findOrCreatePoint(curve.PointAtStart, null, tol, parameters.NodeId, null, created);
			if (end == null)
				end = findOrCreatePoint(curve.PointAtEnd, null, tol, parameters.NodeId, null, created);
			// The gap between a curve end and its node becomes an end eccentricity only when it
			// exceeds twice the database tolerance. With tolerance 0.001, a gap of 0.003 is
			// recorded and a gap of 0.0015 is not.
			Vector3d startOffset = curve.PointAtStart - start.Coordinates;
			Vector3d endOffset = curve.PointAtEnd - end.Coordinates;
			IfcStructuralCurveMember.ExtremityAttributes startAttributes = new IfcStructuralCurveMember.ExtremityAttributes(parameters.StartExtremity);
			IfcStructuralCurveMember.ExtremityAttributes endAttributes = new IfcStructuralCurveMember.ExtremityAttributes(parameters.EndExtremity);
			if (startOffset.Length > mDatabase.Tolerance * 2)
				startAttributes.Eccentricity = new Tuple<double, double, double>(startOffset.X, startOffset.Y, startOffset.Z);
			if (endOffset.Length > mDatabase.Tolerance * 2)
				endAttributes.Eccentricity = new Tuple<double, double, double>(endOffset.X, endOffset.Y, endOffset.Z);
			IfcStructuralCurveMember member = null;
			int memberId = mCurveMembers.findLowestAvailableID(parameters.MemberId);
			if (curve.IsLinear(mDatabase.Tolerance))
				member = new IfcStructuralCurveMember(this, start, startAttributes, end, endAttributes, profile, orientation, memberId, created) { PredefinedType = parameters.PredefinedType };
			else
			{
				IfcEdgeCurve edge = new IfcEdgeCurve(start.Vertex, end.Vertex, IfcBoundedCurve.fromCurve(mDatabase, curve, new IfcRepresentationItem.ConvertCurveOptions(mDatabase.Tolerance, mDatabase.Tolerance, 0.017453292519943295), created), true);
				created.Add(edge.StepId);
				member = new IfcStructuralCurveMember(this, edge, start, startAttributes, end, endAttributes, profile, orientation, memberId, created) { PredefinedType = parameters.PredefinedType };
			}
			return member;
		}
		/// <summary>
		/// Builds a straight member between nodes found or created within tol, with IDs starting
		/// from 1 and no orientation set.
		/// </summary>
		internal IfcStructuralCurveMember createProfiledMember(Curve curve, IfcStructuralCurveMemberTypeEnum type, IfcProfileDef profileDef, IfcMaterialProfile profile, double tol, List<int> created)
		{
			IfcStructuralPointConnection start = findPoint(curve.PointAtStart, tol);
			IfcStructuralPointConnection end = findPoint(curve.PointAtEnd, tol);
			if (start == null)
				start = findOrCreatePoint(curve.PointAtStart, null, tol, 1, null, created);
			if (end == null)
				end = findOrCreatePoint(curve.PointAtEnd, null, tol, 1, null, created);
			IfcStructuralCurveMember member = new IfcStructuralCurveMember(this, start, null, end, null, profile, Vector3d.Unset, 1, created) { PredefinedType = type };
			// Registers the member with the profile's first property relation. profileDef must
			// have at least one entry in mHasProperties, because First() throws on an empty
			// sequence.
			profileDef.mHasProperties.First().mAssociates.mRelatedObjects.Add(member);
			return member;
		}

		/// <summary>
		/// Unites the boxes of all structural items. A model without items gives BoundingBox.Empty.
		/// </summary>
		public BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			BoundingBox result = BoundingBox.Empty;
			foreach (IfcStructuralItem item in StructuralItems)
				result.Union(item.GetBoundingBox(accurate, tol));
			return result;
		}

		/// <summary>
		/// Joins surface members at shared nodes. It first indexes every point connection that has
		/// a vertex, skipping a location that is already indexed. Walls are then snapped bottom up,
		/// by the lowest Z of their boxes. All walls are snapped before any wall is extended to the
		/// storeys. Other surface members are snapped last, against the same octree.
		/// </summary>
		internal void connectSurfaceMembers(double tol, double seekTolerance, List<IfcBuildingStorey> storeys, double boundsTolerance)
		{
			IEnumerable<IfcStructuralItem> items = StructuralItems;
			BoundingBox bounds = GetBoundingBox(false, boundsTolerance);
			NodeOctree octree = new NodeOctree(tol, bounds);
			foreach (IfcStructuralPointConnection point in items.OfType<IfcStructuralPointConnection>())
			{
				if (point.Vertex == null)
					continue;
				Point3d location = point.Vertex.Location;
				if (octree.findPoint(location) != null)
					continue;
				octree.addPoint(point.StepId, location);
			}
			List<IfcStructuralSurfaceMember> walls = new List<IfcStructuralSurfaceMember>();
			List<IfcStructuralSurfaceMember> others = new List<IfcStructuralSurfaceMember>();
			foreach (IfcStructuralSurfaceMember member in items.OfType<IfcStructuralSurfaceMember>())
			{
				if (member.RelatedElement() is IfcWall)
					walls.Add(member);
				else
					others.Add(member);
			}
			walls = walls.OrderBy(x => x.GetBoundingBox(false, boundsTolerance).Min.Z).ToList();
			foreach (IfcStructuralSurfaceMember wall in walls)
				wall.SnapToNodes(tol, seekTolerance, octree);
			foreach (IfcStructuralSurfaceMember wall in walls)
				wall.ExtendToStoreys(tol, bounds, storeys, this, octree);
			foreach (IfcStructuralSurfaceMember other in others)
				other.SnapToNodes(tol, seekTolerance, octree);
		}

		/// <summary>
		/// Tolerances for node detection. They are stored in model units after the constructor
		/// runs.
		/// </summary>
		public class DetectOptions
		{
			public double FlexTolerance;
			public bool ProjectNodesToStories;
			public bool ProjectNodesToGrids;
			public bool UseElementAxis;
			/// <summary>
			/// The defaults are in SI units. The constructor divides them by scaleSI, so with
			/// scaleSI 0.001 a NodeSeekTolerance of 0.2 becomes 200.
			/// </summary>
			public double NodeSeekTolerance = 0.2;
			public double VerticalTolerance = 0.5;
			public double BraceNodeSeekTolerance = 0.8;
			public double OpeningThresholdTolerance = 0.8;
			public bool SplitMembersToElements = true;
			public List<ProjectionPlaneCurve> ProjectionPlanes = new List<ProjectionPlaneCurve>();
			public List<ProjectionPlaneCurve> HorizontalPlanes = new List<ProjectionPlaneCurve>();
			public List<ProjectionPlaneCurve> RestraintPlanes = new List<ProjectionPlaneCurve>();

			public DetectOptions(double scaleSI)
			{
				NodeSeekTolerance /= scaleSI;
				FlexTolerance /= scaleSI;
				OpeningThresholdTolerance /= scaleSI;
				VerticalTolerance /= scaleSI;
				BraceNodeSeekTolerance /= scaleSI;
			}
		}

		/// <summary>
		/// Options for converting IFC elements to analysis members. The filter lists are read by
		/// ElementClassifier.IsIncluded.
		/// </summary>
		public class ConvertFromIfcOptions
		{
			public bool GenerateFiniteElements;
			public DetectOptions mDetect;
			public List<ClassFilter> includedFilterList = new List<ClassFilter>();
			public List<ClassFilter> excludedFilterList = new List<ClassFilter>();
			public bool AnalysisMembersOnly = true;
			public string MappingMaterialsFilename = "";
			public string MappingProfilesFilename = "";

			public ConvertFromIfcOptions(double scaleSI)
			{
				mDetect = new DetectOptions(scaleSI);
			}
			public ConvertFromIfcOptions(DetectOptions detect)
			{
				mDetect = detect;
			}

			/// <summary>
			/// Filters on an applicable class, plus text that must occur in the element's object
			/// type, name, tag or description. A filter with no text matches every element of its
			/// class.
			/// </summary>
			public class ClassFilter
			{
				public ApplicableFilter filterClass;
				public List<string> nameContains = new List<string>();
				public List<string> typeContains = new List<string>();
				public List<string> descContains = new List<string>();
				public List<string> tagContains = new List<string>();

				public ClassFilter() { }
				public ClassFilter(ApplicableFilter af)
				{
					filterClass = af;
				}
				public ClassFilter(ApplicableFilter af, List<string> nameCont, List<string> typeCont, List<string> descCont, List<string> tagCont)
				{
					filterClass = af;
					nameContains = nameCont;
					typeContains = typeCont;
					descContains = descCont;
					tagContains = tagCont;
				}
				/// <summary>
				/// The copy shares the four text lists with the source, because only references are
				/// assigned.
				/// </summary>
				public ClassFilter(ClassFilter cf)
				{
					filterClass = cf.filterClass;
					nameContains = cf.nameContains;
					typeContains = cf.typeContains;
					descContains = cf.descContains;
					tagContains = cf.tagContains;
				}
			}
		}

		/// <summary>
		/// Snaps candidate node locations so that nearby elements share nodes. Z can snap to
		/// horizontal planes from storeys and user input. XY can snap to vertical planes from the
		/// options and from grid axes. Every location handed out is kept as an IfcCartesianPoint in
		/// mPointTree, and later requests near it get the same point back.
		/// </summary>
		internal class NodeDetector
		{
			internal DatabaseIfc mDatabase;
			private List<IfcBuildingStorey> mStoreys;
			private List<IfcGridAxis> mGridAxes;
			/// <summary>
			/// Plan positions at z = 0: crossings of vertical planes, plus the XY of every location
			/// that FindOrCreate hands out.
			/// </summary>
			internal NodeOctree mGridNodes;
			/// <summary>
			/// Cartesian points that have been handed out, keyed by StepId, so that
			/// findOrCreateCartesian and FindEnds can return them from the database.
			/// </summary>
			internal NodeOctree mPointTree;
			/// <summary>
			/// The same list object as mOptions.ProjectionPlanes, so grid planes added in the
			/// constructor also show up in the options.
			/// </summary>
			internal List<ProjectionPlaneCurve> mVerticalPlanes;
			internal List<ProjectionPlaneCurve> mHorizontalPlanes;
			internal List<ProjectionPlaneCurve> mRestraintPlanes;
			internal DetectOptions mOptions;

			internal List<IfcBuildingStorey> Storeys { get { return mStoreys; } }

			/// <summary>
			/// Storey elevation planes with VerticalTolerance, followed by the horizontal planes.
			/// When ProjectNodesToStories is set, mHorizontalPlanes already holds the storey planes
			/// too.
			/// </summary>
			internal List<ProjectionPlaneCurve> LevelPlanes()
			{
				List<ProjectionPlaneCurve> result = mStoreys == null ? new List<ProjectionPlaneCurve>() : mStoreys.ConvertAll(x => new ProjectionPlaneCurve(x.ElevationPlane, mOptions.VerticalTolerance));
				result.AddRange(mHorizontalPlanes);
				return result;
			}

			/// <summary>
			/// Builds every plane and index from the spatial element. The detector must be built
			/// before any FindOrCreate call.
			/// </summary>
			internal NodeDetector(IfcSpatialStructureElement element, DetectOptions options)
			{
				mGridAxes = new List<IfcGridAxis>();
				mVerticalPlanes = new List<ProjectionPlaneCurve>();
				mHorizontalPlanes = new List<ProjectionPlaneCurve>();
				mRestraintPlanes = new List<ProjectionPlaneCurve>();
				DatabaseIfc db = mDatabase = element.mDatabase;
				// Twice the database tolerance, used for bounds, grid curve conversion and the
				// linearity check.
				double tol = 2 * db.Tolerance;
				// One degree in radians, used as the parallel tolerance between vertical planes.
				double angleTol = 0.017453292519943295;
				if (options.ProjectNodesToStories)
					mStoreys = element.Extract<IfcBuildingStorey>().OrderBy(x => x.ElevationPlane.OriginZ).ToList();
				mOptions = options;
				mVerticalPlanes = mOptions.ProjectionPlanes;
				mRestraintPlanes = mOptions.RestraintPlanes;
				BoundingBox bounds = element.GetBoundingBox(false, tol);
				// Grows the element's box by a tenth of its diagonal. It then reaches down to one
				// SI unit below zero, for example -1000 when ScaleSI is 0.001, so that nodes on
				// the ground can be indexed.
				bounds.Inflate(bounds.Diagonal.Length / 10);
				bounds.Union(new Point3d(bounds.Center.X, bounds.Center.Y, -1 / db.ScaleSI));
				BoundingBox gridBounds = BoundingBox.Empty;
				// 0.001 in SI units, converted to model units.
				double octreeTol = 0.001 / db.ScaleSI;
				// The grid octree spans the plan of the bounds and a thin slab around z = 0, from
				// -2 to +1 SI units, because grid nodes are stored at z = 0.
				gridBounds.Union(new Point3d(bounds.Min.X, bounds.Min.Y, -2 / db.ScaleSI));
				gridBounds.Union(new Point3d(bounds.Max.X, bounds.Max.Y, 1 / db.ScaleSI));
				mGridNodes = new NodeOctree(octreeTol, gridBounds);
				mPointTree = new NodeOctree(octreeTol, bounds);
				if (options.ProjectNodesToGrids)
				{
					List<IfcGrid> grids = element.Extract<IfcGrid>().ToList();
					HashSet<string> tags = new HashSet<string>();
					foreach (IfcGrid grid in grids)
					{
						List<IfcGridAxis> axes = grid.UAxes.ToList();
						axes.AddRange(grid.VAxes);
						axes.AddRange(grid.WAxes);
						foreach (IfcGridAxis axis in axes)
						{
							// Only the first axis with a given tag is used, and a curved axis is
							// skipped.
							if (!tags.Add(axis.AxisTag))
								continue;
							Curve curve = axis.ConvertCurve(tol);
							if (!curve.IsLinear(tol))
								continue;
							Point3d start = curve.PointAtStart;
							// A vertical plane through the axis, with its X axis along the axis
							// line. It is dropped when an existing vertical plane passes through
							// the axis start within tol and runs parallel within one degree, so
							// that coincident grid lines give only one plane.
							Plane plane = new Plane(start, curve.PointAtEnd, start + Vector3d.ZAxis);
							if (plane.IsValid)
							{
								foreach (ProjectionPlaneCurve existing in mVerticalPlanes)
								{
									Point3d remapped;
									existing.Plane.RemapToPlaneSpace(start, out remapped);
									if (Math.Abs(remapped.Z) < tol && existing.Plane.XAxis.IsParallelTo(plane.XAxis, angleTol) != 0)
									{
										plane = Plane.Unset;
										break;
									}
								}
							}
							if (plane.IsValid)
								mVerticalPlanes.Add(new ProjectionPlaneCurve(plane, mOptions.NodeSeekTolerance) { mName = axis.AxisTag });
						}
					}
				}
				// One horizontal plane per storey, which snaps Z within VerticalTolerance.
				if (options.ProjectNodesToStories)
				{
					foreach (IfcBuildingStorey storey in mStoreys)
						mHorizontalPlanes.Add(new ProjectionPlaneCurve(storey.ElevationPlane, mOptions.VerticalTolerance));
				}
				if (options.HorizontalPlanes != null)
					mHorizontalPlanes.AddRange(options.HorizontalPlanes);
				// Each pair of vertical planes gives a plan crossing at z = 0. It is kept,
				// numbered from 1, only when it lies inside the bounds and both planes' Contains
				// accept it.
				int nodeId = 1;
				for (int i = 0; i < mVerticalPlanes.Count; i++)
				{
					ProjectionPlaneCurve first = mVerticalPlanes[i];
					for (int j = i + 1; j < mVerticalPlanes.Count; j++)
					{
						Line intersection = Line.Unset;
						ProjectionPlaneCurve second = mVerticalPlanes[j];
						if (Intersection.PlanePlane(first.Plane, second.Plane, out intersection))
						{
							Point3d point = new Point3d(intersection.FromX, intersection.FromY, 0);
							if (bounds.Contains(point) && first.Contains(point) && second.Contains(point))
								mGridNodes.addPoint(nodeId++, point);
						}
					}
				}
			}

			/// <summary>
			/// Returns the already handed-out point within tol in plan and verticalTol in height.
			/// Otherwise it creates a new point and registers it in mPointTree, so that later calls
			/// reuse it.
			/// </summary>
			private IfcCartesianPoint findOrCreateCartesian(Point3d point, double tol, double verticalTol)
			{
				TreeNode<int, PointLocation> node = mPointTree.findPoint(point, tol, verticalTol);
				if (node != null)
					return mDatabase[node.Item] as IfcCartesianPoint;
				IfcCartesianPoint cartesianPoint = new IfcCartesianPoint(mDatabase, point);
				mPointTree.addPoint(cartesianPoint.StepId, point);
				return cartesianPoint;
			}
			/// <summary>
			/// Searches the point tree near both ends of the line. An end with no node found stays
			/// null.
			/// </summary>
			internal void FindEnds(Line line, double tol, out IfcCartesianPoint start, out IfcCartesianPoint end)
			{
				start = null;
				end = null;
				TreeNode<int, PointLocation> startNode = null;
				TreeNode<int, PointLocation> endNode = null;
				mPointTree.findPoints(line, tol, out startNode, out endNode);
				if (startNode != null)
					start = mDatabase[startNode.Item] as IfcCartesianPoint;
				if (endNode != null)
					end = mDatabase[endNode.Item] as IfcCartesianPoint;
			}
			internal IfcCartesianPoint FindOrCreate(Point3d point)
			{
				return FindOrCreate(point, Line.Unset);
			}
			/// <summary>
			/// Snaps a location in three steps. Z goes to the first horizontal plane within
			/// VerticalTolerance that contains the point. XY goes to the nearest vertical plane, or
			/// to the crossing of two planes. The result is then returned as a shared cartesian
			/// point. When a valid line is given, the snap follows that line's intersection with a
			/// plane, rather than dropping a perpendicular onto the plane.
			/// </summary>
			internal IfcCartesianPoint FindOrCreate(Point3d point, Line line)
			{
				double z = point.Z;
				double nodeTol = mOptions.NodeSeekTolerance;
				double verticalTol = mOptions.VerticalTolerance;
				// For example, with a storey at 3.00 and VerticalTolerance 0.5, a point at z 3.02
				// is moved to z 3.00.
				foreach (ProjectionPlaneCurve horizontal in mHorizontalPlanes)
				{
					if (Math.Abs(horizontal.Plane.OriginZ - z) < verticalTol && horizontal.Contains(point))
					{
						z = horizontal.Plane.OriginZ;
						break;
					}
				}
				Point3d location = new Point3d(point.X, point.Y, z);
				Point3d remapped = Point3d.Unset;
				ProjectionPlaneCurve containingPlane = null;
				double minDistance = nodeTol;
				List<PlaneProjection> projections = new List<PlaneProjection>();
				// Only vertical planes within NodeSeekTolerance of the point that also contain it
				// are considered.
				foreach (ProjectionPlaneCurve vertical in mVerticalPlanes)
				{
					if (vertical.Plane.RemapToPlaneSpace(point, out remapped) && Math.Abs(remapped.Z) < mOptions.NodeSeekTolerance && vertical.Contains(point))
					{
						// If both ends of the line lie within nodeTol of the plane, the line runs
						// in that plane, and the nearest such plane is kept as containingPlane and
						// adds no projection. Otherwise the point where the line crosses the plane
						// becomes a candidate.
						if (line.IsValid)
						{
							Point3d from;
							vertical.Plane.RemapToPlaneSpace(line.From, out from);
							Point3d to;
							vertical.Plane.RemapToPlaneSpace(line.To, out to);
							double distance = Math.Abs(from.Z);
							if (Math.Abs(distance) < nodeTol && Math.Abs(to.Z) < nodeTol)
							{
								if (Math.Abs(distance) < minDistance)
								{
									containingPlane = vertical;
									minDistance = distance;
								}
							}
							else
							{
								double parameter;
								if (Intersection.LinePlane(line, vertical.Plane, out parameter))
								{
									Point3d intersection = line.PointAt(parameter);
									projections.Add(new PlaneProjection(vertical, intersection - location, intersection));
								}
							}
						}
						else
						{
							// With no line, the candidate is the perpendicular foot of the point
							// on the plane.
							Vector3d offset = -remapped.Z * vertical.Plane.Normal;
							projections.Add(new PlaneProjection(vertical, offset, location + offset));
						}
					}
				}
				Point3d result = Point3d.Unset;
				// Candidates are sorted by how far they move the point.
				projections = projections.OrderBy(x => x.mOffset.Length).ToList();
				// With a line, or with a single candidate, the nearest candidate wins and is then
				// pulled onto containingPlane when there is one.
				if (projections.Count > 0 && (line.IsValid || projections.Count == 1))
				{
					result = projections[0].mLocation;
					if (containingPlane != null)
						result = containingPlane.Plane.ClosestPoint(result);
				}
				else if (projections.Count > 1)
				{
					// With several candidates and no line, it looks for the first candidate whose
					// offset is not parallel to the nearest one within 30 degrees. It then uses
					// the XY of the two planes' crossing at the snapped Z, which puts the node on
					// a grid crossing. If there is no such pair, the nearest candidate is used.
					PlaneProjection first = projections[0];
					PlaneProjection second = null;
					Vector3d direction = first.mOffset;
					foreach (PlaneProjection projection in projections.Skip(1))
					{
						if (projection.mOffset.IsParallelTo(direction, 0.5235987755982988) == 0)
						{
							second = projection;
							break;
						}
					}
					Line intersection;
					if (second != null && Intersection.PlanePlane(first.mPlaneCurve.Plane, second.mPlaneCurve.Plane, out intersection))
						result = new Point3d(intersection.FromX, intersection.FromY, location.Z);
					if (!result.IsValid)
						result = first.mLocation;
				}
				if (result.IsValid)
					location = result;
				// Records the node's plan position in the grid octree when it is new, with the
				// next index after the highest one in use.
				if (mGridNodes.findPoint(new Point3d(location.X, location.Y, 0), nodeTol, verticalTol) == null)
					mGridNodes.addPoint(mGridNodes.mMaxIndex + 1, new Point3d(location.X, location.Y, 0));
				return findOrCreateCartesian(location, nodeTol, verticalTol);
			}

			/// <summary>
			/// A candidate snap: the vertical plane, the move from the location, and the snapped
			/// point.
			/// </summary>
			internal class PlaneProjection
			{
				internal ProjectionPlaneCurve mPlaneCurve;
				internal Vector3d mOffset = Vector3d.Unset;
				internal Point3d mLocation = Point3d.Unset;

				internal PlaneProjection(ProjectionPlaneCurve planeCurve, Vector3d offset, Point3d location)
				{
					mPlaneCurve = planeCurve;
					mOffset = offset;
					mLocation = location;
				}
			}
		}

		/// <summary>
		/// The axis of one element during conversion. mLine is set only for linear curves. Arcs and
		/// other curves keep mLine unset, so Intersect skips them, and only beams are split through
		/// splitArc.
		/// </summary>
		internal class MemberAxis
		{
			internal IfcElement mElement;
			internal Curve mCurve;
			internal IfcMaterialProfile mProfile;
			internal bool mIsBrace;
			internal Line mLine = Line.Unset;
			internal Vector3d mOrientation = Vector3d.Unset;
			/// <summary>
			/// Split positions as Line parameters of mLine, where 0 is the start and 1 is the end.
			/// </summary>
			internal List<double> mSplitParameters = new List<double>();

			internal MemberAxis(IfcElement element, Curve curve, Vector3d orientation, IfcMaterialProfile profile)
			{
				mElement = element;
				if (curve != null)
				{
					mCurve = curve;
					if (curve is LineCurve || curve.IsLinear(element.mDatabase.Tolerance))
						mLine = new Line(curve.PointAtStart, curve.PointAtEnd);
				}
				mOrientation = orientation;
				mProfile = profile;
			}

			/// <summary>
			/// Records at most one split from an end that touches the other line. Its checks run in
			/// order: the other's start near this line, the other's end, this start near the other
			/// line, this end. A touching end adds a split on the line it touches and creates a
			/// node there. Only when no end touches, and neither axis is a brace, is a true
			/// crossing checked. A crossing adds a split on each line where it falls inside that
			/// line, away from both ends.
			/// </summary>
			internal void Intersect(MemberAxis other, IfcObjectDefinition.ConversionContext context)
			{
				double thisParameter = 0, otherParameter = 0, parameter;
				double tol = context.Detector.mOptions.NodeSeekTolerance;
				double braceTol = context.Detector.mOptions.BraceNodeSeekTolerance;
				Line thisLine = mLine;
				Line otherLine = other.mLine;
				if (!otherLine.IsValid || !thisLine.IsValid)
					return;
				// For example, with tol 0.2, if this line runs from (0,0,0) to (10,0,0) and other
				// starts at (4,0.1,0), the foot is (4,0,0) at distance 0.1. Parameter 0.4 is
				// recorded and a node is made at (4,0,0).
				Point3d closest = thisLine.ClosestPoint(otherLine.From, true);
				// When other is a brace and the foot lies within BraceNodeSeekTolerance of either
				// end of this line, the whole check stops. A brace that lands near a member's end
				// therefore does not split that member.
				if (other.mIsBrace && (closest.DistanceTo(thisLine.From) < braceTol || closest.DistanceTo(thisLine.To) < braceTol))
					return;
				if (closest.DistanceTo(otherLine.From) < tol)
				{
					parameter = thisLine.ClosestParameter(closest);
					mSplitParameters.Add(parameter);
					context.Detector.FindOrCreate(thisLine.PointAt(parameter));
					return;
				}
				closest = thisLine.ClosestPoint(otherLine.To, true);
				if (other.mIsBrace && (closest.DistanceTo(thisLine.From) < braceTol || closest.DistanceTo(thisLine.To) < braceTol))
					return;
				if (closest.DistanceTo(otherLine.To) < tol)
				{
					parameter = thisLine.ClosestParameter(closest);
					mSplitParameters.Add(parameter);
					context.Detector.FindOrCreate(thisLine.PointAt(parameter));
					return;
				}
				closest = otherLine.ClosestPoint(thisLine.From, true);
				if (other.mIsBrace && (closest.DistanceTo(thisLine.From) < braceTol || closest.DistanceTo(thisLine.To) < braceTol))
					return;
				if (closest.DistanceTo(thisLine.From) < tol)
				{
					parameter = otherLine.ClosestParameter(closest);
					other.mSplitParameters.Add(parameter);
					context.Detector.FindOrCreate(otherLine.PointAt(parameter));
					return;
				}
				closest = otherLine.ClosestPoint(thisLine.To, true);
				if (other.mIsBrace && (closest.DistanceTo(thisLine.From) < braceTol || closest.DistanceTo(thisLine.To) < braceTol))
					return;
				if (closest.DistanceTo(thisLine.To) < tol)
				{
					parameter = otherLine.ClosestParameter(closest);
					other.mSplitParameters.Add(parameter);
					context.Detector.FindOrCreate(otherLine.PointAt(parameter));
					return;
				}
				// The last parameter, false, lets LineLine treat the lines as infinite. The feet
				// are then clamped to the segments and must lie within tol of each other to count
				// as a crossing.
				if (mIsBrace || other.mIsBrace || !Intersection.LineLine(thisLine, otherLine, out thisParameter, out otherParameter, tol, false))
					return;
				Point3d onThis = thisLine.ClosestPoint(otherLine.PointAt(otherParameter), true);
				Point3d onOther = otherLine.ClosestPoint(thisLine.PointAt(thisParameter), true);
				if (!onThis.IsValid || !onOther.IsValid || !(onThis.DistanceTo(onOther) < tol))
					return;
				if (onThis.DistanceTo(thisLine.From) > tol && onThis.DistanceTo(thisLine.To) > tol)
					mSplitParameters.Add(thisParameter);
				if (onOther.DistanceTo(otherLine.From) > tol && onOther.DistanceTo(otherLine.To) > tol)
					other.mSplitParameters.Add(otherParameter);
			}

			/// <summary>
			/// Prefixes the element's text so that axes can be told apart when inspected.
			/// </summary>
			public override string ToString()
			{
				if (mElement != null)
					return StringResources.Get(261816) + mElement.ToString();
				return base.ToString();
			}
		}

		/// <summary>
		/// Sorts elements into lists and turns them into analysis members. Classify or
		/// AddCategorized fill the lists. Convert then splits the axes and creates members in a
		/// fixed order. The detector hands out shared points, so nodes made by earlier steps
		/// attract the nodes of later ones.
		/// </summary>
		internal class ElementClassifier
		{
			internal List<IfcBuildingStorey> mStoreys = new List<IfcBuildingStorey>();
			/// <summary>
			/// Members whose description starts with a set prefix. They are trimmed against each
			/// other and converted before all other linear members.
			/// </summary>
			protected List<MemberAxis> mPriority = new List<MemberAxis>();
			protected List<MemberAxis> mColumns = new List<MemberAxis>();
			protected List<MemberAxis> mBeams = new List<MemberAxis>();
			protected List<MemberAxis> mMembers = new List<MemberAxis>();
			protected List<MemberAxis> mBraces = new List<MemberAxis>();
			protected List<MemberAxis> mSecondary = new List<MemberAxis>();
			/// <summary>
			/// Slabs and walls are only collected here and are turned into members by their own
			/// routines.
			/// </summary>
			internal List<IfcSlab> mSlabs = new List<IfcSlab>();
			internal List<IfcWall> mWalls = new List<IfcWall>();
			internal List<IfcGrid> mGrids = new List<IfcGrid>();

			internal ElementClassifier() { }

			/// <summary>
			/// Files an axis under the given category. Any category not matched in the switch,
			/// Brace included, goes to mBraces, and this path does not set mIsBrace.
			/// </summary>
			internal void AddCategorized(IfcElement element, MemberCategory category, Curve curve, Vector3d orientation, IfcMaterialProfile profile)
			{
				MemberAxis axis = new MemberAxis(element, curve, orientation, profile);
				switch (category)
				{
					case MemberCategory.Beam:
						mBeams.Add(axis);
						break;
					case MemberCategory.Member:
						mMembers.Add(axis);
						break;
					case MemberCategory.Column:
						mColumns.Add(axis);
						break;
					case MemberCategory.Secondary:
						mSecondary.Add(axis);
						break;
					default:
						mBraces.Add(axis);
						break;
				}
			}

			/// <summary>
			/// Decides whether a product takes part. Only IfcElement qualifies. With no include
			/// filters, members, beams, columns, walls and slabs are included. The exclude filters
			/// can then turn that result off.
			/// </summary>
			internal bool IsIncluded(IfcProduct product, ConvertFromIfcOptions options)
			{
				bool result = false;
				IfcElement element = product as IfcElement;
				if (element == null)
					return result;
				if (options.includedFilterList.Count == 0)
				{
					if (product is IfcMember || product is IfcBeam || product is IfcColumn || product is IfcWall || product is IfcSlab)
						result = true;
				}
				else
				{
					foreach (ConvertFromIfcOptions.ClassFilter filter in options.includedFilterList)
					{
						if (!filter.filterClass.IsApplicable(product))
							continue;
						// A filter with no text criteria includes every product of its class. With
						// criteria, the first matching text in any list returns true at once, and
						// the exclude filters are then not checked. Each text that does not match
						// sets the result back to false.
						if (filter.typeContains.Count == 0 && filter.nameContains.Count == 0 && filter.tagContains.Count == 0 && filter.descContains.Count == 0)
							result = true;
						else
						{
							foreach (string text in filter.typeContains)
							{
								if (element.ObjectType.Contains(text))
									return true;
								result = false;
							}
							foreach (string text in filter.nameContains)
							{
								if (element.Name.Contains(text))
									return true;
								result = false;
							}
							foreach (string text in filter.tagContains)
							{
								if (element.Tag.Contains(text))
									return true;
								result = false;
							}
							foreach (string text in filter.descContains)
							{
								if (element.Description.Contains(text))
									return true;
								result = false;
							}
						}
					}
				}
				// An applicable exclude filter with no text, or with any matching text, sets the
				// result to false. It never turns an exclusion back into an inclusion.
				foreach (ConvertFromIfcOptions.ClassFilter filter in options.excludedFilterList)
				{
					if (!filter.filterClass.IsApplicable(product))
						continue;
					if (filter.typeContains.Count == 0 && filter.nameContains.Count == 0 && filter.tagContains.Count == 0 && filter.descContains.Count == 0)
						result = false;
					else
					{
						foreach (string text in filter.typeContains)
						{
							if (element.ObjectType.Contains(text))
								result = false;
						}
						foreach (string text in filter.nameContains)
						{
							if (element.Name.Contains(text))
								result = false;
						}
						foreach (string text in filter.tagContains)
						{
							if (element.Tag.Contains(text))
								result = false;
						}
						foreach (string text in filter.descContains)
						{
							if (element.Description.Contains(text))
								result = false;
						}
					}
				}
				return result;
			}

			/// <summary>
			/// Sorts one element. Decomposed elements and elements that already have structural
			/// members are skipped. Slabs and walls are set aside. Any other element needs an
			/// extruded area solid, whose line, placed and transformed, becomes the axis.
			/// </summary>
			internal void Classify(IfcElement element, IfcObjectDefinition.ConversionContext context, double minLength, Transform transform)
			{
				if (element.mIsDecomposedBy.Count > 0)
					return;
				List<IfcStructuralMember> existing = element.StructuralMembers;
				if (existing != null && existing.Count > 0)
					return;
				IfcSlab slab = element as IfcSlab;
				if (slab != null)
				{
					mSlabs.Add(slab);
					return;
				}
				IfcWall wall = element as IfcWall;
				if (wall != null)
				{
					mWalls.Add(wall);
					return;
				}
				IfcSweptAreaSolid solid = null;
				List<IfcBooleanOperand> operands = new List<IfcBooleanOperand>();
				Plane plane = Plane.WorldXY;
				// Fills plane with the profile's placement. Its Y axis later becomes the member
				// orientation.
				element.extractCurveSweptAreaSolid(ref plane, ref solid, operands);
				IfcExtrudedAreaSolid extrusion = solid as IfcExtrudedAreaSolid;
				if (extrusion == null)
					return;
				Line axis = extrusion.getLine();
				Transform placement = element.PlacementTransform();
				axis.Transform(placement);
				axis.Transform(transform);
				// Axes shorter than minLength, measured after both transforms, are dropped.
				if (axis.Length < minLength)
					return;
				plane.Transform(transform);
				LineCurve curve = new LineCurve(axis);
				IfcMaterialProfile profile = element.DetermineMaterialProfile(solid, context);
				Vector3d orientation = plane.YAxis;
				IfcColumn column = element as IfcColumn;
				if (column != null)
				{
					// Column axes are flipped where needed so that they run from bottom to top,
					// which convertColumn relies on when it builds storey levels from FromZ to
					// ToZ.
					if (axis.From.Z > axis.To.Z)
						curve = new LineCurve(axis.To, axis.From);
					mColumns.Add(new MemberAxis(column, curve, orientation, profile));
					return;
				}
				IfcBeam beam = element as IfcBeam;
				if (beam != null || element is IfcMember)
				{
					// Beams and members are sorted by text. A priority prefix in the description
					// comes first, then secondary keywords in the name. Brace keywords in the
					// name, object type, predefined type or usage property come next, and those
					// axes get mIsBrace. What is left goes to beams or to members by class.
					string name = element.Name.ToLower();
					string objectType = element.ObjectType;
					string predefined = element.GetPredefinedType(true);
					string type = string.IsNullOrEmpty(predefined) ? "" : predefined.ToLower();
					// The default usage text, replaced when the element has the named single-value
					// property.
					string usage = StringResources.Get(261769);
					IfcPropertySingleValue property = element.FindProperty(StringResources.Get(261789)) as IfcPropertySingleValue;
					if (property != null)
						usage = property.NominalValue.ValueString.ToLower();
					bool priority = false;
					if (element.Description.ToLower().StartsWith(StringResources.Get(261742)))
						priority = true;
					if (priority)
						mPriority.Add(new MemberAxis(element, curve, orientation, profile));
					else if (name.Contains(StringResources.Get(261757)) || name.Contains(StringResources.Get(261679)))
						mSecondary.Add(new MemberAxis(element, curve, orientation, profile));
					else if (name.Contains(StringResources.Get(261670)) || name.Contains(StringResources.Get(261695)) || objectType.Contains(StringResources.Get(261670)) || objectType.Contains(StringResources.Get(261695)) || type.Contains(StringResources.Get(261670)) || type.Contains(StringResources.Get(261695)) || usage.Contains(StringResources.Get(261695)))
						mBraces.Add(new MemberAxis(element, curve, orientation, profile) { mIsBrace = true });
					else if (beam != null)
						mBeams.Add(new MemberAxis(element, curve, orientation, profile));
					else
						mMembers.Add(new MemberAxis(element, curve, orientation, profile));
				}
				// Discrete accessories are converted like beams.
				if (element is IfcDiscreteAccessory)
					mBeams.Add(new MemberAxis(element, curve, orientation, profile));
			}

			/// <summary>
			/// Runs the whole conversion. Priority axes are trimmed against one another, all axes
			/// are split, and members are created for walls, priority axes, columns, slabs and then
			/// beams, members, secondary axes and braces. This order decides which elements create
			/// the shared nodes first.
			/// </summary>
			internal void Convert(IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context, Transform transform)
			{
				double tol = model.mDatabase.Tolerance;
				double nodeTol = context.Detector.mOptions.NodeSeekTolerance;
				for (int i = 0; i < mPriority.Count; i++)
				{
					MemberAxis axis = mPriority[i];
					Line line = axis.mLine;
					bool trimmedStart = false;
					bool trimmedEnd = false;
					for (int j = i + 1; j < mPriority.Count; j++)
					{
						MemberAxis other = mPriority[j];
						Line otherLine = other.mLine;
						double parameter, otherParameter;
						// When two priority axes meet within tol, and the meeting point lies
						// within NodeSeekTolerance of an end of either axis, that axis's end is
						// trimmed to the point and a node is made there. If the point is not near
						// this axis's ends, the start is snapped along the line instead.
						if (Intersection.LineLine(line, otherLine, out parameter, out otherParameter, tol, false))
						{
							Point3d point = line.PointAt(parameter);
							if (point.DistanceTo(line.From) < nodeTol)
							{
								axis.mLine = new Line(point, line.To);
								context.Detector.FindOrCreate(point);
								trimmedStart = true;
							}
							else if (point.DistanceTo(line.To) < nodeTol)
							{
								axis.mLine = new Line(line.From, point);
								context.Detector.FindOrCreate(point);
								trimmedEnd = true;
							}
							else
								context.Detector.FindOrCreate(line.From, line);
							if (point.DistanceTo(otherLine.From) < nodeTol)
							{
								other.mLine = new Line(point, otherLine.To);
								context.Detector.FindOrCreate(point);
							}
							else if (point.DistanceTo(otherLine.To) < nodeTol)
							{
								other.mLine = new Line(otherLine.From, point);
								context.Detector.FindOrCreate(point);
							}
						}
						// Untrimmed ends are snapped along their own line, so each priority axis
						// end gets a node.
						if (!trimmedStart)
							context.Detector.FindOrCreate(line.From, line);
						if (!trimmedEnd)
							context.Detector.FindOrCreate(line.To, line);
					}
				}
				// Split parameters must all be known before any members are cut.
				splitMembers(context, tol);
				Plane plane = model.SharedPlacement == null ? Plane.WorldXY : model.SharedPlacement.PlacementPlane();
				// Combines the given transform with the change of basis from the shared placement
				// plane to world XY. Without a shared placement, the plane is world XY.
				Transform modelTransform = transform * Transform.ChangeBasis(Plane.WorldXY, plane);
				convertWalls(model, context.Detector, modelTransform, tol);
				convertAxes(mPriority, model, context, transform);
				convertColumns(model, context, modelTransform, tol);
				convertSlabs(model, context, modelTransform, tol);
				convertBeams(model, context, modelTransform);
			}

			/// <summary>
			/// Records split parameters for every pair that can meet. Each group is tested against
			/// the groups that are allowed to split it. Pairs within one list use j &gt; i so that
			/// each pair is tested once. Nothing is split when SplitMembersToElements is off.
			/// </summary>
			internal void splitMembers(IfcObjectDefinition.ConversionContext context, double tol)
			{
				if (!context.Detector.mOptions.SplitMembersToElements)
					return;
				foreach (MemberAxis priority in mPriority)
				{
					if (!priority.mLine.IsValid)
						continue;
					foreach (MemberAxis column in mColumns)
						priority.Intersect(column, context);
					foreach (MemberAxis beam in mBeams)
						priority.Intersect(beam, context);
					foreach (MemberAxis member in mMembers)
						priority.Intersect(member, context);
				}
				foreach (MemberAxis column in mColumns)
				{
					if (!column.mLine.IsValid)
						continue;
					foreach (MemberAxis priority in mPriority)
						column.Intersect(priority, context);
					foreach (MemberAxis beam in mBeams)
						column.Intersect(beam, context);
					foreach (MemberAxis member in mMembers)
						column.Intersect(member, context);
					foreach (MemberAxis brace in mBraces)
						column.Intersect(brace, context);
				}
				for (int i = 0; i < mBeams.Count; i++)
				{
					MemberAxis beam = mBeams[i];
					// Beams without a straight line are tested only when their curve is an arc
					// within tol, and then through splitArc.
					if (!beam.mLine.IsValid)
					{
						Arc arc = Arc.Unset;
						if (beam.mCurve.TryGetArc(out arc, tol))
						{
							for (int j = i + 1; j < mBeams.Count; j++)
								splitArc(beam, mBeams[j], arc, context);
							foreach (MemberAxis member in mMembers)
								splitArc(beam, member, arc, context);
							foreach (MemberAxis brace in mBraces)
								splitArc(beam, brace, arc, context);
							foreach (MemberAxis secondary in mSecondary)
								splitArc(beam, secondary, arc, context);
						}
					}
					else
					{
						for (int j = i + 1; j < mBeams.Count; j++)
							beam.Intersect(mBeams[j], context);
						foreach (MemberAxis member in mMembers)
							beam.Intersect(member, context);
						foreach (MemberAxis brace in mBraces)
							beam.Intersect(brace, context);
						foreach (MemberAxis secondary in mSecondary)
							beam.Intersect(secondary, context);
					}
				}
				for (int i = 0; i < mMembers.Count; i++)
				{
					MemberAxis member = mMembers[i];
					if (!member.mLine.IsValid)
						continue;
					for (int j = i + 1; j < mMembers.Count; j++)
						member.Intersect(mMembers[j], context);
					foreach (MemberAxis brace in mBraces)
						member.Intersect(brace, context);
					foreach (MemberAxis secondary in mSecondary)
						member.Intersect(secondary, context);
				}
			}

			/// <summary>
			/// Adds a split to the arc beam where an end of the other line lies within
			/// NodeSeekTolerance of the arc. The parameter is measured along the chord between the
			/// arc's ends, not along the arc, because convertAxes cuts along that chord.
			/// </summary>
			private void splitArc(MemberAxis arcAxis, MemberAxis other, Arc arc, IfcObjectDefinition.ConversionContext context)
			{
				double tol = context.Detector.mOptions.NodeSeekTolerance;
				if (!other.mLine.IsValid)
					return;
				Line line = other.mLine;
				// The chord runs between the arc's ends. convertAxes uses the same chord as the
				// member line for curved axes.
				Line chord = new Line(arcAxis.mCurve.PointAtStart, arcAxis.mCurve.PointAtEnd);
				double parameter = chord.ClosestParameter(arc.ClosestPoint(line.From));
				Point3d point = arc.ClosestPoint(line.From);
				if (point.DistanceTo(line.From) < tol)
					arcAxis.mSplitParameters.Add(parameter);
				point = arc.ClosestPoint(line.To);
				if (point.DistanceTo(line.To) < tol)
					arcAxis.mSplitParameters.Add(chord.ClosestParameter(point));
			}

			/// <summary>
			/// Each wall with an axis becomes one shell face. Its corners are the axis ends and the
			/// points the wall height above them, all snapped through the detector. The member ID
			/// -1 is passed on to the member constructor.
			/// </summary>
			internal void convertWalls(IfcStructuralAnalysisModel model, NodeDetector detector, Transform transform, double tol)
			{
				double height = 0;
				double thickness = 0;
				double baseOffset = 0;
				bool isStraight = true;
				IfcStructuralSurfaceMemberTypeEnum type = IfcStructuralSurfaceMemberTypeEnum.SHELL;
				foreach (IfcWall wall in mWalls)
				{
					Curve axis = wall.WallAxis(ref height, ref baseOffset, ref thickness, ref isStraight, tol);
					if (axis == null)
						continue;
					axis.Transform(transform);
					IfcMaterial material = wall.Material();
					IfcCartesianPoint start = detector.FindOrCreate(axis.PointAtStart);
					IfcCartesianPoint end = detector.FindOrCreate(axis.PointAtEnd);
					IfcCartesianPoint endTop = detector.FindOrCreate(end.Location + height * Vector3d.ZAxis);
					IfcCartesianPoint startTop = detector.FindOrCreate(start.Location + height * Vector3d.ZAxis);
					IfcFaceOuterBound bound = new IfcFaceOuterBound(new IfcPolyLoop(new List<IfcCartesianPoint>() { start, end, endTop, startTop }), true);
					wall.AddMember(new IfcStructuralSurfaceMember(model, new IfcFace(bound), type, thickness, material, -1));
				}
			}

			/// <summary>
			/// Turns a column with a long thin section into stacked shell panels. The long side of
			/// the section is the panel width and the short side is the thickness. Panels are cut
			/// at the level planes between the base and the top.
			/// </summary>
			private void addPanel(IfcElement element, Plane plane, Rectangle3d rectangle, double length, IfcStructuralAnalysisModel model, NodeDetector detector, List<ProjectionPlaneCurve> levelPlanes, IfcMaterial material)
			{
				Point3d start = Point3d.Origin;
				Point3d end = Point3d.Origin;
				// For example, a 2.0 by 0.2 section is laid out along X, with width 2.0 and
				// thickness 0.2. A 0.2 by 2.0 section is laid out along Y, with thickness 0.2.
				double thickness = rectangle.Y.Length;
				double verticalTol = detector.mOptions.VerticalTolerance;
				if (rectangle.X.Length > rectangle.Y.Length)
				{
					Vector3d half = rectangle.X.Length / 2 * Vector3d.XAxis;
					start = rectangle.Center - half;
					end = rectangle.Center + half;
				}
				else
				{
					Vector3d half = rectangle.Y.Length / 2 * Vector3d.YAxis;
					start = rectangle.Center - half;
					end = rectangle.Center + half;
					thickness = rectangle.X.Length;
				}
				IfcCartesianPoint bottomStart = detector.FindOrCreate(plane.PointAt(start.X, start.Y));
				IfcCartesianPoint bottomEnd = detector.FindOrCreate(plane.PointAt(end.X, end.Y));
				List<double> levels = new List<double>() { plane.OriginZ };
				// Level planes are walked in list order. Those ending below the base by more than
				// verticalTol are skipped. A level is added when it lies below the top plus
				// verticalTol and its plane contains the base point's plan position.
				if (detector.mOptions.SplitMembersToElements && levelPlanes.Count > 0)
				{
					int i = 0;
					while (i < levelPlanes.Count && levelPlanes[i].Plane.OriginZ + verticalTol < plane.OriginZ)
						i++;
					for (; i < levelPlanes.Count && levelPlanes[i].Plane.OriginZ - verticalTol < plane.OriginZ + length; i++)
					{
						if (levelPlanes[i].Contains(new Point3d(plane.OriginX, plane.OriginY, levelPlanes[i].Plane.OriginZ)))
							levels.Add(levelPlanes[i].Plane.OriginZ);
					}
				}
				IfcStructuralSurfaceMemberTypeEnum type = IfcStructuralSurfaceMemberTypeEnum.SHELL;
				levels.Add(plane.OriginZ + length);
				double previousLevel = levels[0];
				// Segments shorter than verticalTol are skipped. Each panel's top points become
				// the next panel's bottom, so stacked panels share their nodes.
				for (int i = 1; i < levels.Count; i++)
				{
					double height = levels[i] - previousLevel;
					if (height < verticalTol)
						continue;
					IfcCartesianPoint topEnd = detector.FindOrCreate(bottomEnd.Location + height * Vector3d.ZAxis);
					IfcCartesianPoint topStart = detector.FindOrCreate(bottomStart.Location + height * Vector3d.ZAxis);
					IfcFaceOuterBound bound = new IfcFaceOuterBound(new IfcPolyLoop(new List<IfcCartesianPoint>() { bottomStart, bottomEnd, topEnd, topStart }), true);
					element.AddMember(new IfcStructuralSurfaceMember(model, new IfcFace(bound), type, thickness, material, -1));
					bottomStart = topStart;
					bottomEnd = topEnd;
					previousLevel = levels[i];
				}
			}

			/// <summary>
			/// Columns are converted from the lowest up, by the lowest Z of their boxes, so lower
			/// storeys create the shared nodes first.
			/// </summary>
			internal void convertColumns(IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context, Transform transform, double tol)
			{
				foreach (MemberAxis column in mColumns.OrderBy(x => x.mElement.GetBoundingBox(false, tol).Min.Z))
					convertColumn(column, model, context);
			}

			/// <summary>
			/// Converts one column. A long thin solid rectangle, or an arbitrary outline whose
			/// bounding rectangle is long and thin, becomes panels through addPanel. Any other
			/// column becomes curve members with a shared material profile. An inclined column
			/// gives a single member. A vertical one is cut at storey levels and at its split
			/// points.
			/// </summary>
			internal void convertColumn(MemberAxis axis, IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context)
			{
				IfcElement element = axis.mElement;
				Line line = new Line(axis.mCurve.PointAtStart, axis.mCurve.PointAtEnd);
				IfcProfileDef profile = axis.mProfile.mProfile;
				Vector3d orientation = axis.mOrientation;
				// The side ratio at which a column counts as a wall panel. For example, 1.2 by
				// 0.25 gives panels, since 1.2 is more than 4 × 0.25.
				double ratio = 4;
				double tol = profile.Database.Tolerance;
				// Builds the column's plane at its base. Its Y axis is used as the member
				// orientation.
				Vector3d normal = Vector3d.CrossProduct(orientation, line.To - line.From);
				NodeDetector detector = context.Detector;
				Plane plane = new Plane(line.From, normal, Vector3d.CrossProduct(line.From - line.To, normal));
				List<ProjectionPlaneCurve> levelPlanes = detector.LevelPlanes();
				IfcRectangleProfileDef rectangleProfile = profile as IfcRectangleProfileDef;
				IfcMaterial material = element.Material();
				if (rectangleProfile == null)
				{
					IfcArbitraryClosedProfileDef arbitraryProfile = profile as IfcArbitraryClosedProfileDef;
					if (arbitraryProfile != null)
					{
						Rectangle3d rectangle = arbitraryProfile.getRectangle(tol);
						if (rectangle.IsValid)
						{
							if (rectangle.X.Length > ratio * rectangle.Y.Length || rectangle.Y.Length > ratio * rectangle.X.Length)
							{
								addPanel(element, plane, rectangle, line.Length, model, detector, levelPlanes, material);
								return;
							}
							// An arbitrary outline that is not long and thin is replaced by a
							// plain rectangle of the same size, so that it can be matched against
							// existing profiles.
							profile = new IfcRectangleProfileDef(profile.mDatabase, "", rectangle.X.Length, rectangle.Y.Length);
						}
					}
				}
				else if (!(rectangleProfile is IfcRectangleHollowProfileDef))
				{
					if (rectangleProfile.XDim > rectangleProfile.YDim * ratio || rectangleProfile.YDim > rectangleProfile.XDim * ratio)
					{
						Rectangle3d rectangle = new Rectangle3d(Plane.WorldXY, new Point3d(-rectangleProfile.XDim / 2, -rectangleProfile.YDim / 2, 0), new Point3d(rectangleProfile.XDim / 2, rectangleProfile.YDim / 2, 0));
						addPanel(element, plane, rectangle, line.Length, model, detector, levelPlanes, material);
						return;
					}
				}
				IfcMaterialProfile materialProfile = null;
				// Reuses a material profile whose profile matches within tol and whose material
				// has the same name, ignoring case, or where both have no material. Otherwise a
				// new one is named, which also names a nameless profile, and added to the context.
				foreach (IfcMaterialProfile candidate in context.MaterialProfiles)
				{
					if (candidate.Profile.isDuplicate(profile, tol))
					{
						if (material == null && candidate.Material == null || material != null && candidate.Material != null && string.Compare(material.Name, candidate.Material.Name, true) == 0)
						{
							materialProfile = candidate;
							break;
						}
					}
				}
				if (materialProfile == null)
				{
					if (string.IsNullOrEmpty(profile.Name))
						profile.Name = StringResources.Get(261654) + profile.StepId.ToString();
					materialProfile = new IfcMaterialProfile((material == null ? "" : material.Name + StringResources.Get(262124)) + profile.Name, material, profile);
					context.MaterialProfiles.Add(materialProfile);
				}
				Point3d from = line.From;
				Point3d to = line.To;
				double horizontalDistance = new Point3d(from.X, from.Y, 0).DistanceTo(new Point3d(to.X, to.Y, 0));
				double verticalTol = detector.mOptions.VerticalTolerance;
				double nodeTol = detector.mOptions.NodeSeekTolerance;
				// If the ends lie more than NodeSeekTolerance apart in plan, the column is treated
				// as inclined and becomes one member. This happens only when the two ends give
				// different nodes.
				if (horizontalDistance > nodeTol)
				{
					IfcStructuralPointConnection start = model.findOrCreatePoint(from, null, nodeTol, -1, detector, new List<int>());
					IfcStructuralPointConnection end = model.findOrCreatePoint(to, null, nodeTol, -1, detector, new List<int>());
					if (start.StepId != end.StepId)
						element.AddMember(new IfcStructuralCurveMember(model, start, null, end, null, materialProfile, plane.YAxis, -1));
				}
				else
				{
					// Snaps both ends, and uses the snapped base's X and Y for every node of the
					// column, so the column stays exactly vertical.
					IfcCartesianPoint basePoint = detector.FindOrCreate(line.From);
					detector.FindOrCreate(line.To);
					double x = basePoint.Location.X;
					double y = basePoint.Location.Y;
					List<double> levels = new List<double>() { line.FromZ };
					if (detector.mOptions.SplitMembersToElements)
					{
						if (levelPlanes.Count > 0)
						{
							int i = 0;
							while (i < levelPlanes.Count && levelPlanes[i].Plane.OriginZ + verticalTol < line.FromZ)
								i++;
							for (; i < levelPlanes.Count && levelPlanes[i].Plane.OriginZ - verticalTol < line.ToZ; i++)
							{
								if (levelPlanes[i].Contains(new Point3d(x, y, levelPlanes[i].Plane.OriginZ)))
									levels.Add(levelPlanes[i].Plane.OriginZ);
							}
						}
						foreach (double parameter in axis.mSplitParameters)
							levels.Add(line.PointAt(parameter).Z);
					}
					// Levels are sorted before the top is appended, so the top stays last even
					// when a split lands on it. For example, a column from 0 to 7 with storeys at
					// 3.5 and 7.0 and verticalTol 0.5 gives [0, 3.5, 7.0, 7.0]. The final step of
					// 0 length is skipped, leaving two members.
					levels.Sort();
					levels.Add(line.ToZ);
					Point3d top = new Point3d(x, y, line.ToZ);
					model.findOrCreatePoint(top, null, verticalTol, -1, detector, new List<int>());
					Point3d previous = new Point3d(x, y, line.FromZ);
					IfcStructuralPointConnection previousNode = model.findOrCreatePoint(previous, null, verticalTol, -1, detector, new List<int>());
					for (int i = 1; i < levels.Count; i++)
					{
						Point3d point = new Point3d(x, y, levels[i]);
						// A level closer than verticalTol to the last used level, or one that
						// gives the same node, does not start a new segment.
						if (point.DistanceTo(previous) < verticalTol)
							continue;
						IfcStructuralPointConnection node = model.findOrCreatePoint(point, null, verticalTol, -1, detector, new List<int>());
						if (node.StepId != previousNode.StepId)
						{
							element.AddMember(new IfcStructuralCurveMember(model, previousNode, null, node, null, materialProfile, plane.YAxis, -1));
							previousNode = node;
							previous = point;
						}
					}
				}
			}

			/// <summary>
			/// Linear axes in the order beams, members and secondary members, then braces, so that
			/// braces connect to nodes that already exist.
			/// </summary>
			internal void convertBeams(IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context, Transform transform)
			{
				convertAxes(mBeams, model, context, transform);
				convertAxes(mMembers, model, context, transform);
				convertAxes(mSecondary, model, context, transform);
				convertBraces(model, context, transform);
			}

			/// <summary>
			/// Converts braces from the longest down. A brace is skipped when both its ends lie
			/// within BraceNodeSeekTolerance of a brace already converted, so that overlapping
			/// copies give one member. Ends take the nearest handed-out points within that
			/// tolerance. When there are none, they take new, unregistered points at the raw line
			/// ends.
			/// </summary>
			internal void convertBraces(IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context, Transform transform)
			{
				List<Line> lines = new List<Line>();
				NodeDetector detector = context.Detector;
				double braceTol = detector.mOptions.BraceNodeSeekTolerance;
				double nodeTol = detector.mOptions.NodeSeekTolerance;
				List<MemberAxis> braces = mBraces.OrderByDescending(x => x.mLine.Length).ToList();
				DatabaseIfc db = model.Database;
				foreach (MemberAxis brace in braces)
				{
					IfcElement element = brace.mElement;
					Line line = new Line(brace.mCurve.PointAtStart, brace.mCurve.PointAtEnd);
					bool duplicate = false;
					foreach (Line existing in lines)
					{
						double startParameter = existing.ClosestParameter(line.From);
						double endParameter = existing.ClosestParameter(line.To);
						if (startParameter > -braceTol && startParameter < 1 + braceTol && endParameter > -braceTol && endParameter < 1 + braceTol)
						{
							Point3d startPoint = existing.PointAt(startParameter);
							Point3d endPoint = existing.PointAt(endParameter);
							if (startPoint.DistanceTo(line.From) < braceTol && endPoint.DistanceTo(line.To) < braceTol)
							{
								duplicate = true;
								break;
							}
						}
					}
					if (duplicate)
						continue;
					IfcCartesianPoint start = null;
					IfcCartesianPoint end = null;
					detector.FindEnds(line, braceTol, out start, out end);
					if (start == null)
						start = new IfcCartesianPoint(db, line.From);
					if (end == null)
						end = new IfcCartesianPoint(db, line.To);
					IfcStructuralPointConnection startNode = model.findOrCreatePoint(start.Location, null, nodeTol, -1, detector, new List<int>());
					IfcStructuralPointConnection endNode = model.findOrCreatePoint(end.Location, null, nodeTol, -1, detector, new List<int>());
					lines.Add(new Line(start.Location, end.Location));
					element.AddMember(new IfcStructuralCurveMember(model, startNode, null, endNode, null, brace.mProfile, brace.mOrientation, -1));
				}
			}

			/// <summary>
			/// Snaps both ends of each axis through the detector and rebuilds the line between
			/// them. The axis is cut at its sorted split points, after dropping any split within
			/// tol of either end. Consecutive nodes are joined by curve members. Braces use
			/// BraceNodeSeekTolerance, and all other axes use NodeSeekTolerance.
			/// </summary>
			protected internal void convertAxes(List<MemberAxis> axes, IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context, Transform transform)
			{
				NodeDetector detector = context.Detector;
				foreach (MemberAxis axis in axes)
				{
					IfcElement element = axis.mElement;
					// Curved axes fall back to the chord between their curve ends.
					Line line = axis.mLine.IsValid ? axis.mLine : new Line(axis.mCurve.PointAtStart, axis.mCurve.PointAtEnd);
					double tol = axis.mIsBrace ? detector.mOptions.BraceNodeSeekTolerance : detector.mOptions.NodeSeekTolerance;
					IfcCartesianPoint start = detector.FindOrCreate(line.From);
					IfcCartesianPoint end = detector.FindOrCreate(line.To);
					line = new Line(start.Location, end.Location);
					List<Point3d> points = new List<Point3d>() { line.From };
					if (detector.mOptions.SplitMembersToElements)
					{
						List<double> parameters = new List<double>();
						parameters.AddRange(axis.mSplitParameters);
						parameters.Sort();
						if (parameters.Count > 0 && line.PointAt(parameters[0]).DistanceTo(line.From) < tol)
							parameters.RemoveAt(0);
						if (parameters.Count > 0 && line.PointAt(parameters[parameters.Count - 1]).DistanceTo(line.To) < tol)
							parameters.RemoveAt(parameters.Count - 1);
						foreach (double parameter in parameters)
							points.Add(line.PointAt(parameter));
					}
					points.Add(line.To);
					model.findOrCreatePoint(line.To, null, tol, -1, detector, new List<int>());
					IfcStructuralPointConnection previousNode = model.findOrCreatePoint(points[0], null, tol, -1, detector, new List<int>());
					Point3d previous = points[0];
					for (int i = 1; i < points.Count; i++)
					{
						Point3d point = points[i];
						// A point within tol of the last used point, or one that gives the same
						// node, does not start a new member.
						if (point.DistanceTo(previous) < tol)
							continue;
						IfcStructuralPointConnection node = model.findOrCreatePoint(points[i], null, tol, -1, detector, new List<int>());
						if (node.StepId != previousNode.StepId)
						{
							element.AddMember(new IfcStructuralCurveMember(model, previousNode, null, node, null, axis.mProfile, axis.mOrientation, -1));
							previousNode = node;
							previous = point;
						}
					}
				}
			}

			/// <summary>
			/// One geometry cache is shared by all slabs, so geometry that several slabs share is
			/// generated once.
			/// </summary>
			internal void convertSlabs(IfcStructuralAnalysisModel model, IfcObjectDefinition.ConversionContext context, Transform transform, double tol)
			{
				IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
				IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, model.mDatabase.ToleranceAngleRadians);
				foreach (IfcSlab slab in mSlabs)
					slab.AddStructuralMembers(model, context.Detector, transform, options, cache);
			}

			/// <summary>
			/// Explicit values for the categories that AddCategorized switches on.
			/// </summary>
			internal enum MemberCategory
			{
				Column = 0,
				Beam = 1,
				Member = 2,
				Secondary = 3,
				Brace = 4,
			}
		}

		/// <summary>
		/// A plane, optionally bounded by a curve drawn in it. A point belongs to it when the point
		/// lies within the out-of-plane tolerance, and, if there is a curve, when its foot on the
		/// plane lies inside or on the curve within the in-plane tolerance.
		/// </summary>
		public class ProjectionPlaneCurve
		{
			private Curve mCurve;
			internal string mName = "";
			internal double mInPlaneTolerance = 0.001;
			internal double mOutPlaneTolerance = 0.001;
			private Plane mPlane = Plane.Unset;

			internal Plane Plane
			{
				get { return mPlane; }
				private set { mPlane = value; }
			}

			public ProjectionPlaneCurve() { }
			public ProjectionPlaneCurve(Plane plane, double tol)
			{
				Plane = plane;
				mInPlaneTolerance = mOutPlaneTolerance = tol;
			}
			/// <summary>
			/// Chains to the three-argument constructor first, and then overrides only the
			/// out-of-plane tolerance.
			/// </summary>
			public ProjectionPlaneCurve(Plane plane, Curve curve, double inPlaneTol, double outPlaneTol) : this(plane, curve, inPlaneTol)
			{
				mOutPlaneTolerance = outPlaneTol;
			}
			public ProjectionPlaneCurve(Plane plane, Curve curve, double inPlaneTol)
			{
				Plane = plane;
				mInPlaneTolerance = mOutPlaneTolerance = inPlaneTol;
				mCurve = curve;
			}

			internal bool Contains(Point3d point)
			{
				Point3d closest = Plane.ClosestPoint(point);
				if (closest.DistanceTo(point) > mOutPlaneTolerance)
					return false;
				// Without a boundary curve, any point close enough to the plane counts as
				// contained.
				if (mCurve == null)
					return true;
				PointContainment containment = mCurve.Contains(closest, Plane, mInPlaneTolerance);
				if (containment == PointContainment.Coincident)
					return true;
				return containment == PointContainment.Inside;
			}

			/// <summary>
			/// Shows the grid axis tag when one was set.
			/// </summary>
			public override string ToString()
			{
				if (!string.IsNullOrEmpty(mName))
					return mName;
				return base.ToString();
			}
		}
	}
}
