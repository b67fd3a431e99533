using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.Ifc
{
	// Reading an IFC model into the structure model: the analysis model's items become joints, frames, areas and load patterns
	// (in SI units, in the analysis model's coordinates), and a building's physical elements become an analysis model first.

	public abstract partial class IfcObjectDefinition
	{
		/// <summary>What the conversion of physical elements to analysis members shares: the node detector and the material profiles made.</summary>
		internal class ConversionContext
		{
			internal IfcStructuralAnalysisModel.NodeDetector Detector { get; }
			internal List<IfcMaterialProfile> MaterialProfiles { get; } = new List<IfcMaterialProfile>();
			internal ConversionContext(IfcStructuralAnalysisModel.NodeDetector detector) { Detector = detector; }
		}
	}

	public abstract partial class IfcProduct
	{
		/// <summary>Brings this product's shape representations up to date after the contexts were merged (a representation whose context left
		/// the model takes the model's subcontext of its kind, an untyped one the type of its items), then its parts'; done holds the global ids
		/// done.</summary>
		internal void updateRepresentations(HashSet<string> done, IfcProject project)
		{
			if (!done.Add(GlobalId))
				return;
			if (mRepresentation != null)
			{
				foreach (IfcShapeRepresentation shape in mRepresentation.Representations.OfType<IfcShapeRepresentation>())
				{
					IfcRepresentationItem first = shape.Items.FirstOrDefault();
					if (first == null)
						continue;
					if (shape.ContextOfItems == null || shape.ContextOfItems.Database != mDatabase)
						shape.ContextOfItems = mDatabase.Factory.SubContext(first is IfcCurve ? IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis : IfcGeometricRepresentationSubContext.SubContextIdentifier.Body);
					if (string.IsNullOrEmpty(shape.RepresentationType))
					{
						string type = IfcShapeRepresentation.representationType(first);
						if (shape.Items.All(x => IfcShapeRepresentation.representationType(x) == type))
							shape.RepresentationType = type;
					}
				}
			}
			foreach (IfcProduct product in getChildElements())
				product.updateRepresentations(done, project);
		}
	}

	public abstract partial class IfcTypeProduct
	{
		/// <summary>Puts the analysis property of this type in the structure model: a section for a material profile set, an area property for a
		/// material layer set (its total thickness).</summary>
		internal void setStructAnalysis(StructureAnalysisModel sm)
		{
			IfcMaterialSelect material = MaterialSelect;
			if (material is IfcMaterialProfileSetUsage usage)
				material = usage.ForProfileSet;
			if (material is IfcMaterialProfileSet || material is IfcMaterialProfile)
			{
				IfcMaterialProfile profile = material is IfcMaterialProfileSet set ? set.PrimaryMaterialProfile() : (IfcMaterialProfile)material;
				if (profile != null && profile.Profile != null)
					IfcStructuralCurveMember.section(sm, profile, Guid);
				return;
			}
			if (material is IfcMaterialLayerSetUsage layerUsage)
				material = layerUsage.ForLayerSet;
			IfcMaterialLayerSet layers = material as IfcMaterialLayerSet;
			if (layers != null && layers.TotalThickness > 0)
			{
				IfcMaterial layerMaterial = layers.MaterialLayers.Select(x => x.Material).FirstOrDefault(x => x != null);
				IfcStructuralSurfaceMember.areaProperty(sm, Name, layers.TotalThickness * mDatabase.ScaleSI, layerMaterial);
			}
		}
	}

	public partial class IfcBuilding
	{
		/// <summary>The analysis model read from this building: its own analysis model when only analysis members are read, else one made from its
		/// members, beams, columns, walls and slabs (those options include), their nodes snapped to storeys and grids as options say.</summary>
		internal IfcStructuralAnalysisModel detectStructureAnalysis(StructureAnalysisModel sm, IfcStructuralAnalysisModel.ConvertFromIfcOptions options)
		{
			IfcStructuralAnalysisModel existing = FindStructAnalysisModel(true);
			if (options.AnalysisMembersOnly)
				return existing;
			IfcStructuralAnalysisModel.DetectOptions detect = options.mDetect ?? new IfcStructuralAnalysisModel.DetectOptions(mDatabase.ScaleSI);
			IfcStructuralAnalysisModel model = new IfcStructuralAnalysisModel(this, Name, IfcAnalysisModelTypeEnum.LOADING_3D);
			IfcStructuralAnalysisModel.NodeDetector detector = new IfcStructuralAnalysisModel.NodeDetector(this, detect);
			ConversionContext context = new ConversionContext(detector);
			IfcStructuralAnalysisModel.ElementClassifier classifier = new IfcStructuralAnalysisModel.ElementClassifier();
			classifier.mStoreys = detector.Storeys ?? Extract<IfcBuildingStorey>().Distinct().OrderBy(x => x.ElevationPlane.OriginZ).ToList();
			double tol = mDatabase.Tolerance;
			foreach (IfcElement element in Extract<IfcElement>().Distinct())
			{
				if (classifier.IsIncluded(element, options))
					classifier.Classify(element, context, Math.Max(tol, detect.NodeSeekTolerance), Transform.Identity);
			}
			classifier.Convert(model, context, Transform.Identity);
			model.connectSurfaceMembers(tol, detect.NodeSeekTolerance, classifier.mStoreys, tol);
			return model;
		}
	}

	public abstract partial class IfcElement
	{
		/// <summary>The material profile of this element swept as solid: the element's own when its profile is the solid's, else one of the
		/// solid's profile and the element's material (shared through context with elements alike).</summary>
		internal IfcMaterialProfile DetermineMaterialProfile(IfcSweptAreaSolid solid, ConversionContext context)
		{
			IfcMaterialProfile own = getMaterialProfile();
			IfcProfileDef profile = solid == null ? null : solid.SweptArea;
			if (profile == null || (own != null && own.Profile != null && (own.Profile == profile || own.Profile.isDuplicate(profile, mDatabase.Tolerance))))
				return own;
			IfcMaterial material = own != null && own.Material != null ? own.Material : Material();
			foreach (IfcMaterialProfile candidate in context.MaterialProfiles)
			{
				if (candidate.Profile != null && candidate.Profile.isDuplicate(profile, mDatabase.Tolerance) && candidate.Material == material)
					return candidate;
			}
			IfcMaterialProfile result = new IfcMaterialProfile(profile.Name, material, profile);
			context.MaterialProfiles.Add(result);
			return result;
		}
	}

	public partial class IfcWall
	{
		/// <summary>The axis of this wall in world coordinates at the base of its body: with a body extruded upwards, its axis representation (else
		/// the long middle line of its rectangular profile) and the extrusion as height; with a body extruded across (an elevation of the wall
		/// extruded through its thickness), the bottom of the elevation at mid thickness and its extent up as height. baseOffset is the body's base
		/// above the axis representation, thickness that of its layers (else of the body), isStraight whether the axis is a line. Null when the wall
		/// has no extruded body.</summary>
		internal Curve WallAxis(ref double height, ref double baseOffset, ref double thickness, ref bool isStraight, double tol)
		{
			Plane plane = Plane.WorldXY;
			IfcSweptAreaSolid solid = null;
			IfcBoundedCurve axisCurve = extractCurveSweptAreaSolid(ref plane, ref solid, new List<IfcBooleanOperand>());
			IfcExtrudedAreaSolid extrusion = solid as IfcExtrudedAreaSolid;
			if (extrusion == null)
				return null;
			IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, mDatabase.ToleranceAngleRadians);
			Transform position = extrusion.getObjectLocation(), placement = PlacementTransform();
			Vector3d extent = extrusion.getRelativeVector();
			extent.Transform(position);
			Vector3d worldExtent = extent;
			worldExtent.Transform(placement);
			IfcRectangleProfileDef rectangle = extrusion.SweptArea as IfcRectangleProfileDef;
			IfcMaterialSelect material = MaterialSelect();
			if (material is IfcMaterialLayerSetUsage usage)
				material = usage.ForLayerSet;
			double layers = material is IfcMaterialLayerSet set ? set.TotalThickness : 0;
			Curve axis = null;
			if (Math.Abs(worldExtent.Z) < 0.7 * worldExtent.Length)
			{
				Curve outline = extrusion.SweptArea == null ? null : extrusion.SweptArea.ProfileCurve(options, null);
				if (outline == null)
					return null;
				outline = outline.DuplicateCurve();
				outline.Transform(placement * position);
				Polyline points;
				if (!outline.TryGetPolyline(out points))
				{
					Point3d[] divided;
					outline.DivideByCount(32, true, out divided);
					points = new Polyline(divided);
				}
				Vector3d along = Vector3d.CrossProduct(Vector3d.ZAxis, worldExtent);
				if (!along.Unitize() || points.Count < 2)
					return null;
				Point3d middle = points[0] + worldExtent / 2;
				double low = points.Min(x => (x - points[0]) * along), high = points.Max(x => (x - points[0]) * along), bottom = points.Min(x => x.Z);
				height = points.Max(x => x.Z) - bottom;
				thickness = layers > 0 ? layers : worldExtent.Length;
				baseOffset = 0;
				axis = new LineCurve(new Point3d((middle + low * along).X, (middle + low * along).Y, bottom), new Point3d((middle + high * along).X, (middle + high * along).Y, bottom));
				isStraight = true;
				return axis;
			}
			Point3d bottomPoint = Point3d.Origin;
			bottomPoint.Transform(position);
			if (extent.Z < 0)
				bottomPoint += extent;
			height = Math.Abs(extent.Z);
			if (layers > 0)
				thickness = layers;
			else if (rectangle != null)
				thickness = Math.Min(rectangle.XDim, rectangle.YDim);
			axis = axisCurve == null ? null : axisCurve.Curve(options);
			if (axis == null)
			{
				if (rectangle == null)
					return null;
				Vector3d half = rectangle.XDim >= rectangle.YDim ? new Vector3d(rectangle.XDim / 2, 0, 0) : new Vector3d(0, rectangle.YDim / 2, 0);
				Line line = new Line(Point3d.Origin - half, Point3d.Origin + half);
				line.Transform(rectangle.Transform());
				line.Transform(position);
				axis = new LineCurve(line);
			}
			else
				axis = axis.DuplicateCurve();
			baseOffset = bottomPoint.Z - axis.PointAtStart.Z;
			axis.Translate(0, 0, baseOffset);
			axis.Transform(placement);
			isStraight = axis.IsLinear(tol);
			return axis;
		}
	}

	public partial class IfcSlab
	{
		/// <summary>Adds the analysis surface of this slab to model: the top face of its extruded body, its corners snapped by detector, as a shell
		/// of the body's thickness connected to the nodes at its corners.</summary>
		internal void AddStructuralMembers(IfcStructuralAnalysisModel model, IfcStructuralAnalysisModel.NodeDetector detector, Transform transform, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Plane plane = Plane.WorldXY;
			IfcSweptAreaSolid solid = null;
			extractCurveSweptAreaSolid(ref plane, ref solid, new List<IfcBooleanOperand>());
			IfcExtrudedAreaSolid extrusion = solid as IfcExtrudedAreaSolid;
			if (extrusion == null || extrusion.SweptArea == null)
				return;
			Curve outline = extrusion.SweptArea.ProfileCurve(options, cache);
			if (outline == null)
				return;
			outline = outline.DuplicateCurve();
			Transform local = PlacementTransform() * extrusion.getObjectLocation();
			Vector3d extent = extrusion.getRelativeVector();
			Vector3d up = extent;
			up.Transform(local);
			if (up.Z > 0)
				outline.Translate(extent);
			outline.Transform(transform * local);
			Polyline polyline;
			if (!outline.TryGetPolyline(out polyline))
			{
				Point3d[] points;
				outline.DivideByCount(Math.Max(4, (int)Math.Ceiling(outline.GetLength() / Math.Max(detector.mOptions.NodeSeekTolerance, options.Tolerance))), true, out points);
				polyline = new Polyline(points);
			}
			List<IfcCartesianPoint> corners = new List<IfcCartesianPoint>();
			int count = polyline.Count > 1 && polyline[0].DistanceTo(polyline[polyline.Count - 1]) < options.Tolerance ? polyline.Count - 1 : polyline.Count;
			for (int i = 0; i < count; i++)
			{
				IfcCartesianPoint corner = detector.FindOrCreate(polyline[i]);
				if (!corners.Contains(corner))
					corners.Add(corner);
			}
			if (corners.Count < 3)
				return;
			double thickness = Math.Abs(extent.Z) > 0 ? extent.Length : extrusion.Depth;
			IfcStructuralSurfaceMember member = new IfcStructuralSurfaceMember(model, new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(corners), true)), IfcStructuralSurfaceMemberTypeEnum.SHELL, thickness, Material(), -1);
			AddMember(member);
			double tol = detector.mOptions.NodeSeekTolerance;
			foreach (IfcCartesianPoint corner in corners)
			{
				IfcStructuralPointConnection node = model.findOrCreatePoint(corner.Location, null, tol, -1, detector, new List<int>());
				if (!member.RelatesToStructuralConnection.Any(x => x.RelatedStructuralConnection == node))
					new IfcRelConnectsStructuralMember(member, node);
			}
		}
	}

	public abstract partial class IfcStructuralItem
	{
		/// <summary>The analysis model grouping this item, null for none.</summary>
		internal IfcStructuralAnalysisModel AnalysisModel() { return mHasAssignments.OfType<IfcRelAssignsToGroup>().Select(x => x.RelatingGroup).OfType<IfcStructuralAnalysisModel>().FirstOrDefault(); }
		/// <summary>The number name (else description) gives, when it is a positive number isFree accepts; 0 otherwise.</summary>
		internal static int labelNumber(string name, string description, Func<int, bool> isFree)
		{
			foreach (string label in new string[] { name, description })
			{
				int number;
				if (int.TryParse(label, out number) && number > 0 && isFree(number))
					return number;
			}
			return 0;
		}
	}

	public partial class IfcStructuralPointConnection
	{
		/// <summary>Adds the joint of this connection to structure at its location under transform, numbered by its name (or description) when
		/// that is a free positive number, else the next free number from nodeId (which moves on); its condition gives the joint's restraints
		/// (rigid freedoms) and springs. The connection takes the joint's number.</summary>
		internal void ToStructure(StructureAnalysisModel structure, Transform transform, ref int nodeId)
		{
			Point3d location = Coordinates;
			if (!location.IsValid)
				return;
			location.Transform(transform);
			SAPModelData data = structure.mData;
			int id = labelNumber(Name, Description, x => data.mJoints[x] == null);
			if (id == 0)
			{
				id = nodeId = data.mJoints.findLowestAvailableID(nodeId);
				nodeId++;
			}
			SAPNode node = new SAPNode(id, string.IsNullOrEmpty(Name) ? id.ToString() : Name, location) { Guid = Guid, mIfcConnection = this };
			IfcBoundaryNodeCondition condition = AppliedCondition as IfcBoundaryNodeCondition;
			if (condition != null)
			{
				Func<IfcStiffnessSelect, bool> rigid = x => x != null && x.Rigid;
				StructNodeRestraint restraint = new StructNodeRestraint(rigid(condition.TranslationalStiffnessX), rigid(condition.TranslationalStiffnessY), rigid(condition.TranslationalStiffnessZ),
					rigid(condition.RotationalStiffnessX), rigid(condition.RotationalStiffnessY), rigid(condition.RotationalStiffnessZ));
				if (restraint.X || restraint.Y || restraint.Z || restraint.XX || restraint.YY || restraint.ZZ)
					node.Restraint = restraint;
				Func<IfcStiffnessSelect, double> spring = x => x == null || x.Rigid || x.Stiffness == null ? 0 : x.Value;
				StructNodeSupport support = new StructNodeSupport() { X = spring(condition.TranslationalStiffnessX), Y = spring(condition.TranslationalStiffnessY), Z = spring(condition.TranslationalStiffnessZ),
					XX = spring(condition.RotationalStiffnessX), YY = spring(condition.RotationalStiffnessY), ZZ = spring(condition.RotationalStiffnessZ) };
				if (support.X != 0 || support.Y != 0 || support.Z != 0 || support.XX != 0 || support.YY != 0 || support.ZZ != 0)
					node.Support = support;
			}
			data.AddJoint(node);
			ID = id;
		}
	}

	public partial class IfcStructuralCurveMember
	{
		/// <summary>The section of structure for the member's material (its profile set usage, set or profile), null without a profile.</summary>
		internal static StructPropSec detectProp(IfcMaterialSelect material, StructureAnalysisModel sam)
		{
			if (material is IfcMaterialProfileSetUsage usage)
				material = usage.ForProfileSet;
			IfcMaterialProfile profile = material is IfcMaterialProfileSet set ? set.PrimaryMaterialProfile() : material as IfcMaterialProfile;
			if (profile == null || profile.Profile == null)
				return null;
			return section(sam, profile, Guid.Empty);
		}
		/// <summary>The section of the material profile in structure (by the mapped profile name and material), made when missing.</summary>
		internal static StructPropSec section(StructureAnalysisModel sm, IfcMaterialProfile profile, Guid guid)
		{
			IfcMaterial material = profile.Material;
			if (material != null)
				material.GetStructMaterial(sm);
			string name = sm.mSecondMap == null ? profile.Profile.Name : sm.mSecondMap.GetName(profile.Profile.Name);
			return sm.mData.GetOrCreateSection(name, profile.Profile, material, guid);
		}
	}

	public partial class IfcStructuralSurfaceMember
	{
		/// <summary>The corner points of this member's face (its outer bound), in order.</summary>
		internal List<IfcCartesianPoint> cornerPoints()
		{
			List<IfcCartesianPoint> result = new List<IfcCartesianPoint>();
			if (mRepresentation == null)
				return result;
			IfcFace face = mRepresentation.Representations.SelectMany(x => x.Items).OfType<IfcFace>().FirstOrDefault();
			if (face == null)
				return result;
			IfcFaceBound bound = face.Bounds.OfType<IfcFaceOuterBound>().FirstOrDefault() ?? face.Bounds.FirstOrDefault();
			if (bound == null)
				return result;
			if (bound.Bound is IfcPolyLoop loop)
				result.AddRange(loop.Polygon);
			else if (bound.Bound is IfcEdgeLoop edges)
			{
				foreach (IfcOrientedEdge edge in edges.EdgeList)
				{
					IfcVertex start = edge.EdgeStart ?? (edge.EdgeElement == null ? null : (edge.mOrientation ? edge.EdgeElement.EdgeStart : edge.EdgeElement.EdgeEnd));
					if (start is IfcVertexPoint vertex && vertex.VertexGeometry is IfcCartesianPoint point)
						result.Add(point);
				}
			}
			return result;
		}
		/// <summary>The area property of thickness (metres) and material in structure: an existing shell alike, else a new thin shell named name.</summary>
		internal static SAPAreaProp areaProperty(StructureAnalysisModel structure, string name, double thickness, IfcMaterial material)
		{
			StructMaterial structMaterial = material == null ? null : material.GetStructMaterial(structure);
			int materialId = structMaterial == null ? 0 : structMaterial.mID;
			foreach (SAPAreaProp existing in structure.mData.mAreaProps)
			{
				if (existing is SAPShell && existing.mMatIndex == materialId && Math.Abs(existing.mThickness - thickness) < 1e-6)
					return existing;
			}
			string shellName = string.IsNullOrEmpty(name) ? "Shell" + Math.Round(thickness * 1000).ToString() : name;
			SAPShell shell = structMaterial == null ? new SAPShell(0, shellName, ShellType.ShellThin, false, "", 0, thickness, thickness, Color.Empty, new SAPShell.PROP_SHELL_MOD())
				: new SAPShell(shellName, ShellType.ShellThin, false, structMaterial, 0, thickness, thickness, Color.Empty, new SAPShell.PROP_SHELL_MOD());
			shell.mID = structure.mData.mAreaProps.findLowestAvailableID(1);
			structure.mData.mAreaProps.Add(shell);
			return shell;
		}
		/// <summary>Adds the area of this member to structure: its corners as joints (the connected joints where they meet, else found or made),
		/// a shell of its thickness and material; numbered by its name (or description) when that is a free positive number, else from elementId.
		/// False when the face has fewer than three corners.</summary>
		internal bool ToStructure(StructureAnalysisModel structure, IfcStructuralAnalysisModel.ConvertFromIfcOptions options, ref int elementId)
		{
			List<IfcCartesianPoint> corners = cornerPoints();
			if (corners.Count < 3)
				return false;
			SAPModelData data = structure.mData;
			double scale = mDatabase.ScaleSI, tol = mDatabase.Tolerance;
			List<IfcStructuralPointConnection> connections = RelatesToStructuralConnection.Select(x => x.RelatedStructuralConnection).OfType<IfcStructuralPointConnection>().ToList();
			int[] nodes = new int[corners.Count];
			int nodeId = data.mJoints.findLowestAvailableID(1);
			for (int i = 0; i < corners.Count; i++)
			{
				Point3d location = corners[i].Location;
				IfcStructuralPointConnection connection = connections.FirstOrDefault(x => x.ID > 0 && data.mJoints[x.ID] != null && x.Coordinates.DistanceTo(location) < tol);
				if (connection != null)
					nodes[i] = connection.ID;
				else
				{
					bool created;
					nodes[i] = data.GetOrCreateJoint(location * scale, ref nodeId, tol * scale, out created).mID;
				}
			}
			int id = labelNumber(Name, Description, x => data.mSAPAreas[x] == null);
			if (id == 0)
				id = elementId = data.mSAPAreas.findLowestAvailableID(elementId);
			IfcMaterialSelect materialSelect = MaterialSelect;
			if (materialSelect is IfcMaterialLayerSetUsage usage)
				materialSelect = usage.ForLayerSet;
			IfcMaterial material = materialSelect as IfcMaterial ?? (materialSelect is IfcMaterialLayerSet layers ? layers.MaterialLayers.Select(x => x.Material).FirstOrDefault(x => x != null) : null);
			if (material == null && RelatedElement() != null)
				material = RelatedElement().Material();
			SAPAreaProp property = areaProperty(structure, "", double.IsNaN(mThickness) ? 0 : mThickness * scale, material);
			SAPArea area = new SAPArea(id, property.mID, nodes) { Model = structure, Guid = Guid, propID = property.mID };
			area.Name = string.IsNullOrEmpty(Name) ? "ifcArea_" + id.ToString() : Name;
			ID = id;
			return data.AddArea(area);
		}

		/// <summary>Moves each corner of this member to the node of octree (point connections by step id) nearest to it within seekTolerance
		/// (farther than tol), and connects the member to the nodes its corners meet.</summary>
		internal void SnapToNodes(double tol, double seekTolerance, NodeOctree octree)
		{
			foreach (IfcCartesianPoint corner in cornerPoints())
			{
				Point3d location = corner.Location;
				TreeNode<int, PointLocation> found = octree.findPoint(location, Math.Max(tol, seekTolerance));
				IfcStructuralPointConnection node = found == null ? null : mDatabase[found.Item] as IfcStructuralPointConnection;
				if (node == null)
					continue;
				Point3d target = found.Node.Location;
				if (target.DistanceTo(location) > tol)
					moveCorner(corner, target, node.AnalysisModel(), octree);
				connect(node);
			}
		}
		/// <summary>Moves the corners of this wall member onto the storey levels: a top corner up to the lowest level at or above it, a bottom
		/// corner down to the highest level at or below it (within bounds), each moved corner getting a node of model (added to octree) it is
		/// connected to.</summary>
		internal void ExtendToStoreys(double tol, BoundingBox bounds, List<IfcBuildingStorey> storeys, IfcStructuralAnalysisModel model, NodeOctree octree)
		{
			List<IfcCartesianPoint> corners = cornerPoints();
			if (corners.Count < 3 || storeys == null || storeys.Count == 0)
				return;
			List<double> levels = storeys.Select(x => x.ElevationPlane.OriginZ).Where(x => x > bounds.Min.Z - tol && x < bounds.Max.Z + tol).OrderBy(x => x).ToList();
			if (levels.Count == 0)
				return;
			double middle = (corners.Min(x => x.Location.Z) + corners.Max(x => x.Location.Z)) / 2;
			foreach (IfcCartesianPoint corner in corners)
			{
				Point3d location = corner.Location;
				double level = location.Z > middle ? levels.Where(x => x > location.Z - tol).DefaultIfEmpty(double.NaN).First() : levels.Where(x => x < location.Z + tol).DefaultIfEmpty(double.NaN).Last();
				if (double.IsNaN(level) || Math.Abs(level - location.Z) < tol)
					continue;
				Point3d target = new Point3d(location.X, location.Y, level);
				IfcStructuralPointConnection node = moveCorner(corner, target, model, octree) ?? model.findPoint(target, tol);
				if (node == null)
				{
					node = model.findOrCreatePoint(target, null, tol, 1, null, new List<int>());
					if (octree.findPoint(target) == null)
						octree.addPoint(node.StepId, target);
				}
				connect(node);
			}
		}
		/// <summary>Moves corner to target with the nodes of model at it (their vertex is that point), keeping the model's and octree's node
		/// lookups in step; the first such node, null for none.</summary>
		private static IfcStructuralPointConnection moveCorner(IfcCartesianPoint corner, Point3d target, IfcStructuralAnalysisModel model, NodeOctree octree)
		{
			Point3d location = corner.Location;
			List<IfcStructuralPointConnection> nodes = model == null ? new List<IfcStructuralPointConnection>() :
				model.StructuralItems.OfType<IfcStructuralPointConnection>().Where(x => x.Vertex != null && x.Vertex.VertexGeometry == corner).ToList();
			foreach (IfcStructuralPointConnection node in nodes)
			{
				model.removeFromOctree(node);
				TreeNode<int, PointLocation> found = octree.findPoint(location);
				if (found != null && found.Item == node.StepId)
					octree.remove(found);
			}
			corner.setLocation(target);
			foreach (IfcStructuralPointConnection node in nodes)
			{
				model.mOcTree.addPoint(node.StepId, target);
				if (octree.findPoint(target) == null)
					octree.addPoint(node.StepId, target);
			}
			return nodes.FirstOrDefault();
		}
		private void connect(IfcStructuralPointConnection node)
		{
			if (!RelatesToStructuralConnection.Any(x => x.RelatedStructuralConnection == node))
				new IfcRelConnectsStructuralMember(this, node);
		}
	}

	public partial class IfcStructuralLoadGroup
	{
		/// <summary>Adds this load case to structure as a load pattern (numbered by its description when that is a free positive number, else
		/// loadCaseId) of the type its action source gives, with its loads: single forces on joints, linear forces on frames and planar forces on
		/// areas (in the global axes unless the action is local). Returns the next load pattern number to use.</summary>
		internal int ToStructure(StructureAnalysisModel structure, int loadCaseId)
		{
			SAPModelData data = structure.mData;
			int id = IfcStructuralItem.labelNumber("", Description, x => data.mLoadPatterns[x] == null);
			if (id == 0)
				id = data.mLoadPatterns.findLowestAvailableID(loadCaseId);
			SAPLoadPattern pattern = new SAPLoadPattern(id, string.IsNullOrEmpty(Name) ? "LoadCase" + id.ToString() : Name, SAPLoadPattern.LOADTYPEFromIFC(mActionSource), 0) { Guid = Guid, Model = structure };
			data.mLoadPatterns.Add(pattern);
			foreach (IfcStructuralAction action in mIsGroupedBy.SelectMany(x => x.RelatedObjects).OfType<IfcStructuralAction>())
			{
				IfcProduct item = action.AssignedToStructuralItem == null ? null : action.AssignedToStructuralItem.RelatingElement;
				bool global = action.GlobalOrLocal == IfcGlobalOrLocalEnum.GLOBAL_COORDS;
				IfcStructuralLoad load = action.AppliedLoad;
				if (load is IfcStructuralLoadConfiguration configuration)
					load = configuration.Values.FirstOrDefault();
				if (item is IfcStructuralPointConnection point && load is IfcStructuralLoadSingleForce force && point.ID > 0)
					addLoad(data, new StructLoadNode(point.ID, id, 0, force.Force, force.Moment) { mGlobal = global });
				else if (item is IfcStructuralCurveMember member && load is IfcStructuralLoadLinearForce linear && member.ID > 0)
				{
					bool projected = action is IfcStructuralCurveAction curveAction && curveAction.ProjectedOrTrue == IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH;
					AxisReference reference = global ? AxisReference.GLOBAL : AxisReference.LOCAL;
					double[] values = { linear.LinearForce.X, linear.LinearForce.Y, linear.LinearForce.Z, linear.LinearMoment.X, linear.LinearMoment.Y, linear.LinearMoment.Z };
					DIRECTION[] directions = { DIRECTION.X, DIRECTION.Y, DIRECTION.Z, DIRECTION.XX, DIRECTION.YY, DIRECTION.ZZ };
					for (int i = 0; i < 6; i++)
					{
						if (Math.Abs(values[i]) > 1e-9)
							addLoad(data, new StructLoadBeamUDL(member.ID, pattern, reference, projected, directions[i], values[i]));
					}
				}
				else if (item is IfcStructuralSurfaceMember surface && load is IfcStructuralLoadPlanarForce planar && surface.ID > 0)
				{
					bool projected = action is IfcStructuralSurfaceAction surfaceAction && surfaceAction.mProjectedOrTrue == IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH;
					AxisReference reference = global ? AxisReference.GLOBAL : AxisReference.LOCAL;
					double[] values = { planar.PlanarForce.X, planar.PlanarForce.Y, planar.PlanarForce.Z };
					CARTAXIS[] axes = { CARTAXIS.X, CARTAXIS.Y, CARTAXIS.Z };
					for (int i = 0; i < 3; i++)
					{
						if (Math.Abs(values[i]) > 1e-9)
							addLoad(data, new SAPLoadAreaUniform(surface.ID, id, values[i], reference, projected, axes[i]));
					}
				}
			}
			return data.mLoadPatterns.findLowestAvailableID(id + 1);
		}
		private static void addLoad(SAPModelData data, StructLoad load)
		{
			load.mID = data.mLoads.findLowestAvailableID(1);
			load.Model = data.mModel;
			data.mLoads.Add(load);
		}
	}
}
