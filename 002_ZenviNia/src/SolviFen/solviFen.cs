using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using Rhino.ApplicationSettings;
using Rhino.DocObjects;
using Rhino.Display;
using ZenviNia.Geometry;
using ZenviNia.Structure;
using static ZenviNia.Structure.Props.StructBaseProperties;

namespace ZenviNia.SolviFen
{
    public static class SolviFen
    {
		public static Rhino.Geometry.Transform mXformFromCAD;
		public static Rhino.Geometry.Transform mXformToCAD;
		public static double mScaleToCAD;
		public static double mScaleFromCAD;
		internal const string ggConstruction = "Converted";

		internal class MeshStation
		{
			internal double Position;
			internal double Value;
			internal double Diameter;
			internal Color Colour;
			internal MeshStation(double position, double value, double diameter, Color colour)
			{
				Position = position; Value = value; Diameter = diameter; Colour = colour;
			}
		}
		internal enum StationKind
		{
			First,
			Intermediate,
			Last,
		}
		public static Units.Length ActiveUnits
		{
			get {
				switch(RhinoDoc.ActiveDoc?.ModelUnitSystem)
				{
					case UnitSystem.Millimeters:
						return Units.Length.mm;
					case UnitSystem.Centimeters:
						return Units.Length.cm;
					case UnitSystem.Inches:
						return Units.Length.inch;
					case UnitSystem.Feet:
						return Units.Length.ft;
				}
				return Units.Length.m;
			}
		}

		static SolviFen()
        {
			mXformFromCAD = Rhino.Geometry.Transform.Identity;
			mXformToCAD = Rhino.Geometry.Transform.Identity;
			mScaleToCAD = 1;
			mScaleFromCAD = 1;
		}

		public static bool setScales(RhinoDoc doc)
        {
			if (doc == null)
				return false;
			return setScales(doc.ModelUnitSystem);
		}
		public static bool setScales(UnitSystem unitSystem)
		{
			try
			{
				double sc = 1;
				switch(unitSystem)
				{
					case UnitSystem.CustomUnits:
						sc = 1;
						break;
					default:
						sc = RhinoMath.UnitScale(unitSystem, UnitSystem.Meters);
						break;
				}
				mScaleFromCAD = sc;
				mScaleToCAD = 1 / mScaleFromCAD;
				mXformFromCAD = Transform.Scale(Point3d.Origin, mScaleFromCAD);
				mXformToCAD = Transform.Scale(Point3d.Origin, mScaleToCAD);

				return true;
			}
			catch (Exception)
			{
			}
			return false;
		}

		internal static double getScaleFromCAD()
		{
			return mScaleFromCAD;
		}

		public static List<Curve> duplicateBrepBorders(Brep brep)
		{
			List<Curve> borderEdges = new List<Curve>();
			for (int i = 0; i < brep.Edges.Count; i++)
			{
				BrepEdge edge = brep.Edges[i];
				if (edge.TrimCount == 1)
				{
					borderEdges.Add(edge.DuplicateCurve());
				}
			}
			double jointol = Math.Max(1e-5, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
			Curve[] output = Rhino.Geometry.Curve.JoinCurves(borderEdges, jointol);
			if (output == null || output.Length == 0)
				return null;
			BoundingBox boundingBox = output[0].GetBoundingBox(false);
			int index = 0;
			int upper = output.GetUpperBound(0);
			double maxdist = boundingBox.Max.DistanceTo(boundingBox.Min);
			for (int i = 1; i <= upper; i++)
			{
				BoundingBox bbox = output[i].GetBoundingBox(false);
				double dist = bbox.Max.DistanceTo(bbox.Min);
				if (dist > maxdist)
				{
					maxdist = dist;
					index = i;
				}
			}
			List<Curve> matches = new List<Curve>();
			matches.Add(output[index]);
			for (int i = 0; i <= upper; i++)
			{
				if (i != index)
					matches.Add(output[i]);
			}
			return matches;
		}

		public static MeshingParameters MeshingParameters
		{
			get
			{
				MeshingParameters mp = MeshingParameters.Minimal;
				mp.JaggedSeams = false;
				mp.SimplePlanes = true;
				mp.RefineGrid = true;
				mp.GridAspectRatio = 5;
				mp.GridMinCount = 16;
				mp.GridMaxCount = 400;
				mp.GridAngle = 20 * Math.PI / 180;
				mp.MinimumTolerance = 0;
				mp.RelativeTolerance = 0;
				mp.ComputeCurvature = false;
				mp.GridAmplification = 1;
				mp.MaximumEdgeLength = 0;
				return mp;
			}
		}

		public static Polyline joinCurvesQuadSharpCorners(Curve curve, double tol, double minEdgeLength, double angleTol)
		{
			if (curve == null)
				return null;
			Polyline pl;
			if (curve.TryGetPolyline(out pl))
				return pl;
			List<double> breaks = new List<double>() { curve.Domain.T0 };
			double t0 = curve.Domain.T0, t;
			while (curve.GetNextDiscontinuity(Continuity.C1_continuous, t0, curve.Domain.T1, out t))
			{
				breaks.Add(t);
				t0 = t;
			}
			breaks.Add(curve.Domain.T1);
			pl = new Polyline();
			pl.Add(curve.PointAt(breaks[0]));
			for (int i = 1; i < breaks.Count; i++)
				addSpanPoints(curve, breaks[i - 1], breaks[i], tol, minEdgeLength, angleTol, pl, 0);
			return pl;
		}

		private static void addSpanPoints(Curve curve, double t0, double t1, double tol, double minEdgeLength, double angleTol, Polyline pl, int depth)
		{
			double tm = 0.5 * (t0 + t1);
			Point3d p0 = curve.PointAt(t0), p1 = curve.PointAt(t1);
			double deviation = new Line(p0, p1).DistanceTo(curve.PointAt(tm), true);
			double angle = Vector3d.VectorAngle(curve.TangentAt(t0), curve.TangentAt(t1));
			if (depth >= 10 || (deviation <= tol && (angle <= angleTol || p0.DistanceTo(p1) <= minEdgeLength)))
			{
				pl.Add(p1);
				return;
			}
			addSpanPoints(curve, t0, tm, tol, minEdgeLength, angleTol, pl, depth + 1);
			addSpanPoints(curve, tm, t1, tol, minEdgeLength, angleTol, pl, depth + 1);
		}

		public static Mesh BrepToMesh(Brep b, MeshingParameters meshingParameters)
		{
			double minEdgeLength = meshingParameters.MinimumEdgeLength;
			double tolerance = meshingParameters.Tolerance;
			if (minEdgeLength < tolerance)
			{
				minEdgeLength = 5 * meshingParameters.Tolerance;
				meshingParameters.MinimumEdgeLength = minEdgeLength;
			}
			Mesh[] createdMeshes = Mesh.CreateFromBrep(b, meshingParameters);
			if (createdMeshes == null || createdMeshes.Length == 0)
				return null;
			return JoinMeshes(createdMeshes, meshingParameters.Tolerance);
		}


		private static Mesh JoinMeshes(Mesh[] createdMeshes, double nodeTol)
		{
			Mesh joined = new Mesh();
			BoundingBox bb = BoundingBox.Empty;
			foreach (Mesh ser in createdMeshes)
				bb.Union(ser.GetBoundingBox(false));
			NodeOctree oct = new NodeOctree(nodeTol, bb);
			int nextIndex = 0;
			foreach (Mesh serMesh in createdMeshes)
			{
				Point3d[] vertices = serMesh.Vertices.ToPoint3dArray();
				List<int> keys = new List<int>();
				foreach (Point3d node in vertices)
				{
					TreeNode<int, PointLocation> existing = oct.findPoint(node);
					if (existing == null)
					{
						{
							keys.Add(nextIndex);
							joined.Vertices.Add(node);
							oct.insert(new TreeNode<int, PointLocation>(nextIndex++, new PointLocation(node)));
						}
					}
					else
						keys.Add(existing.Item);
				}
				foreach (MeshFace face in serMesh.Faces)
				{
					int A = keys[face.A];
					int B = keys[face.B];
					int C = keys[face.C];

					if (face.IsQuad)
					{
						int D = keys[face.D];
						if(D != A && D != B && D != C)
                        {
							if (A == B)
							{
								B = C; C = D;
							}
							else if(B == C)
							{
								C = D;
							}
							else
                            {
								joined.Faces.AddFace(A, B, C, D);
								continue;
							}
						}
					}
					if (A != B && B != C && C != A)
					    joined.Faces.AddFace(A, B, C);
                }
			}
			return joined;
		}

		public static Mesh BrepToMesh(Brep b, double ratio, double minEdgeLen)
		{
			MeshingParameters mpr = Rhino.Geometry.MeshingParameters.Minimal;
			mpr.GridAngle = 0;
			mpr.GridAspectRatio = ratio;
			mpr.GridMaxCount = 0;
			mpr.GridMinCount = 0;
			mpr.JaggedSeams = false;
			mpr.MaximumEdgeLength = 0;
			mpr.MinimumEdgeLength = minEdgeLen;
			mpr.MinimumTolerance = 0;
			mpr.RefineGrid = false;
			mpr.SimplePlanes = true;
			mpr.Tolerance = 0;
			mpr.ComputeCurvature = false;
			mpr.GridAmplification = 1;
			Mesh[] createdMeshes = Mesh.CreateFromBrep(b, mpr);
			int count = createdMeshes.GetUpperBound(0) + 1;
			Mesh mesh = createdMeshes[0];
			for (int i = 1; i < count; i++)
				mesh.Append(createdMeshes[i]);
			return mesh;
		}
		public static Layer findLayer(RhinoDoc doc, string name, Layer container, bool createLayer)
		{
			return findLayer(doc, name, container, createLayer, System.Drawing.Color.Empty);
		}
		public static Layer findLayer(RhinoDoc doc, string name, Layer container, bool createLayer, System.Drawing.Color color)
		{
			string str = name.Trim();
			if (container != null)
			{
				Layer[] children = container.GetChildren();
				if (children != null && children.Length > 0)
					foreach (Layer child in children)
					{
						if (string.Compare(str, child.Name, true) == 0)
							return child;
					}
			}
			return createLayer ? CreateLayer(doc, str, container, color) : null;
		}

		public static bool contourSubLayers(RhinoDoc doc, Layer parent, bool color, double lo, double diff)
		{
			if (parent == null)
				return false;
			LayerList child = new LayerList();
			Guid guid = parent.Id;
			for (int i = 0; i < doc.Layers.Count; i++)
			{
				Layer lay = doc.Layers[i];
				if (lay != null && lay.ParentLayerId == guid && lay.IsValid)
					child.Add(lay);

			}
			child.SortLayers();
			if (color)
				for (int i = 0; i < child.Count; i++)
				{
					Layer lay = child[i];
					lay.Color = valleBex.contourColour(lo + (diff * i) / (child.Count));
					doc.Layers.Modify(lay, lay.LayerIndex, true);
					bool kids = false;
					for (int ja = 0; ja < doc.Layers.Count; ja++)
					{
						Layer layer = doc.Layers[ja];
						if (layer != null && layer.ParentLayerId == lay.Id && layer.IsValid)
						{
							kids = true;
							break;
						}
					}

					if (kids)
					{
						double loLay = lo + (diff * i) / (child.Count);
						double hiLay = lo + (diff * (i + 1)) / (child.Count);
						contourSubLayers(doc, lay, color, loLay, hiLay - loLay);
					}
				}
			else
				for (int i = 0; i < child.Count; i++)
				{
					Layer lay = child[i];
					lay.Color = valleBex.contourGrey(0.3 + 0.7 * (lo + (diff) * ((i + 1d) / (child.Count + 2d))));
					doc.Layers.Modify(lay, lay.LayerIndex, true);

					bool kids = false;
					for (int ja = 0; ja < doc.Layers.Count; ja++)
					{
						Layer layer = doc.Layers[ja];
						if (layer != null && layer.ParentLayerId == lay.Id && layer.IsValid)
						{
							kids = true;
							break;
						}
					}
					if (kids)
					{
						double loLay = lo + (diff * i) / (child.Count);
						double hiLay = lo + (diff * (i + 1f)) / (child.Count);
						contourSubLayers(doc, lay, color, loLay, hiLay - loLay);
					}
				}

			return true;
		}


		public static bool CommonParent(RhinoObject obj1, RhinoObject obj2)
		{
			RhinoDoc doc = obj1.Document;
			return commonParent(doc, doc.Layers[obj2.Attributes.LayerIndex], -1, obj1.Attributes.LayerIndex);
		}
		private static bool commonParent(RhinoDoc doc, Layer layer, int ignoreIndex, int targetIndex)
		{
			int i = layer.LayerIndex;
			if (i == targetIndex)
				return true;
			//get children
			Layer[] children = layer.GetChildren();

			if (children == null)
				children = new Layer[0];

			//anything in children belong to target?
			foreach (Layer child in children)
			{
				if (child.LayerIndex != ignoreIndex && commonParent(doc, child, layer.LayerIndex, targetIndex))
					return true;
			}

			//try it against parents
			Guid guid = layer.ParentLayerId;
			if (guid != Guid.Empty)
			{
				int kk = doc.Layers.Find(guid, true);
				if (kk >= 0)
				{
					if (kk != ignoreIndex)
					{
						if (commonParent(doc, doc.Layers[kk], layer.LayerIndex, targetIndex))
							return true;
					}
				}
			}
			return false;
		}
		public static Layer CreateLayer(RhinoDoc doc, string name, Layer parent, System.Drawing.Color col)
		{
			return CreateLayer(doc, name, parent, col, true, Guid.Empty);
		}

		public static Layer CreateLayer(RhinoDoc doc, string name, Layer parent, System.Drawing.Color col, bool visible)
		{
			return CreateLayer(doc, name, parent, col, visible, Guid.Empty);
		}

		public static Layer CreateLayer(RhinoDoc doc, string layerName, Layer parent, System.Drawing.Color col, bool visible, Guid unusedGuid)
		{
			Guid guid = Guid.Empty;
			Layer layer = null;
			Layer layer2 = null;
			string name = layerName.Trim().Replace("(", "").Replace(")", "");
			if (guid != Guid.Empty)
			{
				layer = doc.Layers.FindId(guid);
				if (layer != null)
				{
					layer2 = layer;
				}
			}
			else if (parent == null)
			{
				int index = doc.Layers.FindByFullPath(name, -1);
				if (index > -1)
				{
					layer2 = (layer = doc.Layers[index]);
				}
			}
			else
			{
				Layer[] children = parent.GetChildren();
				if (children != null && children.Length != 0)
				{
					foreach (Layer child in children)
					{
						if (child == layer)
						{
							break;
						}
						if (!child.IsDeleted && string.Compare(child.Name, name, true) == 0)
						{
							if (layer == null)
							{
								setLayerProps(child, col, visible, guid);
								return child;
							}

							int index = doc.Layers.Add(name, col);
							layer2 = layer = doc.Layers[index];
							Layer[] children2 = child.GetChildren();
							if (children2 != null)
							{
								foreach (Layer grandChild in children2)
								{
									grandChild.ParentLayerId = layer2.Id;
								}
								foreach (RhinoObject rhinoObject in doc.Objects.FindByLayer(child))
								{
									ObjectAttributes attributes = rhinoObject.Attributes;
									attributes.LayerIndex = layer2.Index;
									doc.Objects.ModifyAttributes(rhinoObject, attributes, true);
								}
							}
							doc.Layers.Delete(child);
							break;
						}
					}
				}
				if ((layer2 != null) && (parent.Id != layer2.ParentLayerId))
				{
					setLayerProps(layer2, name, col, visible, guid);
					layer2.ParentLayerId = parent.Id;
				}
			}
			if (layer2 == null)
			{
				if (parent == null)
				{
					int index = doc.Layers.Add(name, col);
					layer2 = doc.Layers[index];
				}
				else
				{
					Layer layer3 = new Layer();
					layer3.Id = Guid.NewGuid();
					layer3.Name = name;
					layer3.ParentLayerId = parent.Id;
					layer2 = layer3;
					int index = doc.Layers.Add(layer2);
					layer2 =  doc.Layers[index];
				}
			}
			setLayerProps(layer2, name, col, visible, guid);
			return layer2;
		}
		private static void setLayerProps(Layer lay, string name, System.Drawing.Color col, bool visible, Guid guid)
		{
			if (string.Compare(lay.Name, name) != 0)
			{
				try
				{
					lay.Name = name.Replace("-", "_").Replace("/", "_").Replace("\\", "_").Replace(":", "_");
				}
				catch (Exception)
				{ }
			}
			setLayerProps(lay, col, visible, guid);
		}
		private static void setLayerProps(Layer lay, System.Drawing.Color col, bool visible, Guid guid)
		{
			lay.Color = col.IsEmpty ? AppearanceSettings.DefaultLayerColor : col;
			lay.IsVisible = visible;
			if (guid != Guid.Empty)
				lay.Id = guid;
		}

		public static void printDebug(string str)
		{
#if DEBUG
			RhinoApp.Write(str);
#endif
		}
		public static void printMessage(string msg)
		{
			RhinoApp.Write(msg);
		}

		internal static Mesh createSectionMesh(StructSectMesh sect, List<MeshStation> branches)
		{
			if (sect == null)
				return null;
			int numLayers = branches.Count;
			if (numLayers < 2)
				return null;

			int numFacePoints = sect.mFacePoints.Count;
			int numFaces = sect.mFaceConns.Count;
			int numSides = sect.mSideConns.Count;

			Mesh mesh = new Mesh();
			for (int i = 0; i < numLayers; i++)
			{
				MeshStation lb = branches[i];
				for (int j = 0; j < numFacePoints; j++)
				{
					Point3d tc = sect.mFacePoints[j];
					mesh.Vertices.Add(lb.Position, tc.Y, tc.Z);
					mesh.VertexColors.Add(lb.Colour);
				}
			}
			numFaces = sect.mFaceConns.Count;
			for (int j = 0; j < numFaces; j += 4)
				mesh.Faces.AddFace(sect.mFaceConns[j], sect.mFaceConns[j + 1], sect.mFaceConns[j + 2], sect.mFaceConns[j + 3]);

			numSides = sect.mSideConns.Count;
			for (int i = 0; i < numLayers - 1; i++)
			{
				int start = i * numFacePoints;
				int end = start + numFacePoints;
				for (int j = 0; j < numSides; j += 2)
					mesh.Faces.AddFace(start + sect.mSideConns[j], start + sect.mSideConns[j + 1], end + sect.mSideConns[j + 1], end + sect.mSideConns[j]);
			}
			numFaces = sect.mFaceConns.Count;
			int offlast = (numLayers - 1) * numFacePoints;
			for (int j = 0; j < numFaces; j += 4)
				mesh.Faces.AddFace(offlast + sect.mFaceConns[j], offlast + sect.mFaceConns[j + 1], offlast + sect.mFaceConns[j + 2], offlast + sect.mFaceConns[j + 3]);
			return mesh;
		}

		internal static Mesh createTubeMesh(List<MeshStation> b)
		{
			int numLayers = b.Count;
			if (numLayers < 2)
				return null;
			Mesh mesh = new Mesh();
			int offset = 0;
			mesh.Faces.AddFace(7, 1, 0);
			mesh.Faces.AddFace(6, 2, 1, 7);
			mesh.Faces.AddFace(5, 3, 2, 6);
			mesh.Faces.AddFace(5, 4, 3);
			for (int layer = 0; layer < numLayers - 1; layer++)
			{
				MeshStation lb = b[layer];
				double radius = lb.Diameter / 2;
				double opp = radius * Math.Cos(Math.PI / 4);

				mesh.Faces.AddFace(0 + offset, 1 + offset, 9 + offset, 8 + offset);
				mesh.Faces.AddFace(1 + offset, 2 + offset, 10 + offset, 9 + offset);
				mesh.Faces.AddFace(2 + offset, 3 + offset, 11 + offset, 10 + offset);
				mesh.Faces.AddFace(3 + offset, 4 + offset, 12 + offset, 11 + offset);
				mesh.Faces.AddFace(4 + offset, 5 + offset, 13 + offset, 12 + offset);
				mesh.Faces.AddFace(5 + offset, 6 + offset, 14 + offset, 13 + offset);
				mesh.Faces.AddFace(6 + offset, 7 + offset, 15 + offset, 14 + offset);
				mesh.Faces.AddFace(7 + offset, 0 + offset, 8 + offset, 15 + offset);

				int end = offset + 8;
				for (int c = offset; c < end; c++)
					mesh.VertexColors.Add(lb.Colour);
				mesh.Vertices.Add(new Point3d(lb.Position, 0, radius));
				mesh.Vertices.Add(new Point3d(lb.Position, opp, opp));
				mesh.Vertices.Add(new Point3d(lb.Position, radius, 0));
				mesh.Vertices.Add(new Point3d(lb.Position, opp, -opp));
				mesh.Vertices.Add(new Point3d(lb.Position, 0, -radius));
				mesh.Vertices.Add(new Point3d(lb.Position, -opp, -opp));
				mesh.Vertices.Add(new Point3d(lb.Position, -radius, 0));
				mesh.Vertices.Add(new Point3d(lb.Position, -opp, opp));
				offset += 8;
			}
			MeshStation la = b[numLayers - 1];
			double rad = la.Diameter / 2;
			double op = rad * Math.Cos(Math.PI / 4);
			int end2 = offset + 8;
			for (int c = offset; c < end2; c++)
				mesh.VertexColors.Add(la.Colour);

			mesh.Faces.AddFace(0 + offset, 1 + offset, 7 + offset);
			mesh.Faces.AddFace(7 + offset, 1 + offset, 2 + offset, 6 + offset);
			mesh.Faces.AddFace(6 + offset, 2 + offset, 3 + offset, 5 + offset);
			mesh.Faces.AddFace(5 + offset, 3 + offset, 4 + offset);
			mesh.Vertices.Add(new Point3d(la.Position, 0, rad));
			mesh.Vertices.Add(new Point3d(la.Position, op, op));
			mesh.Vertices.Add(new Point3d(la.Position, rad, 0));
			mesh.Vertices.Add(new Point3d(la.Position, op, -op));
			mesh.Vertices.Add(new Point3d(la.Position, 0, -rad));
			mesh.Vertices.Add(new Point3d(la.Position, -op, -op));
			mesh.Vertices.Add(new Point3d(la.Position, -rad, 0));
			mesh.Vertices.Add(new Point3d(la.Position, -op, op));
			return mesh;
		}

		internal static Brep loftCurves(List<Curve> curves, double tol)
		{
			Brep[] breps = Brep.CreateFromLoft(curves, Point3d.Unset, Point3d.Unset, LoftType.Tight, false);
			if (breps == null)
				return null;
			if (breps.Length == 1)
				return breps[0];
			return Brep.MergeBreps(breps, tol);
		}

		internal static InstanceDefinition createBlockDefinition(RhinoDoc doc, RhinoObject obj, string name, int layer)
		{
			ObjectAttributes at = doc.CreateDefaultAttributes();
			at.LayerIndex = layer;
			int index = doc.InstanceDefinitions.Add(name, "", Point3d.Origin, obj.Geometry, at);
			if (index < 0)
				return null;
			doc.Objects.Delete(obj.Id, true);
			return doc.InstanceDefinitions[index];
		}
		internal static Brep sweepProfile(Curve profile, Curve profile2, bool capped, Vector3d up, double tol, double angleTol)
		{
			if (profile == null)
				return null;
			SweepOneRail sweep = new SweepOneRail();
			sweep.ClosedSweep = profile.IsClosed;
			sweep.MiterType = 1;
			sweep.SweepTolerance = tol;
			sweep.AngleToleranceRadians = angleTol;
			if (up.IsValid)
				sweep.SetRoadlikeUpDirection(up);
			Brep[] breps = sweep.PerformSweep(profile, profile2);
			if (breps == null || breps.Length == 0)
				return null;

			Brep brep = capped && !profile.IsClosed ? breps[0].CapPlanarHoles(tol) : breps[0];
			if (brep == null)
				brep = breps[0];
			return brep;
		}

		internal static Brep sweepProfiles(Curve prof, List<Curve> secondaryCurves, bool capped, Vector3d up, double tol, double angleTol)
		{
			Brep brep = capStart(prof, secondaryCurves, capped, up, tol, angleTol);
			if (brep != null)
				return brep;
			PolyCurve pr = prof as PolyCurve;
			if (pr != null)
			{
				PolyCurve n = CurveTools.CleanPolyCurve(pr, tol, angleTol);
				brep = capStart(n, secondaryCurves, capped, up, tol, angleTol);
				if (brep != null)
					return brep;
				Curve l = CurveTools.ToSingleCurve(n, tol, angleTol);
				if (l != null)
					brep = capStart(l, secondaryCurves, capped, up, tol, angleTol);
			}
			return brep;
		}

		private static Brep capStart(Curve prof, List<Curve> secondaryCurves, bool capped, Vector3d up, double tol, double angleTol)
		{
			SweepOneRail sweep = new SweepOneRail();
			sweep.ClosedSweep = prof.IsClosed;
			sweep.MiterType = 1;
			sweep.SweepTolerance = tol;
			sweep.AngleToleranceRadians = angleTol;
			sweep.GlobalShapeBlending = secondaryCurves.Count == 2;
			if (up.IsValid)
				sweep.SetRoadlikeUpDirection(up);
			Brep[] breps = sweep.PerformSweep(prof, secondaryCurves);
			Brep brep = null;
			if (breps != null && breps.Length == 1)
			{
				if (capped && !prof.IsClosed)
					brep = breps[0].CapPlanarHoles(tol);
				if (brep != null)
					return brep;
				else
					return breps[0];
			}
			return null;
		}

		internal static Brep loftAligned(List<Curve> posCrvs, LoftType type, bool startsAtTop, double tol, out List<Curve> nCrvs)
		{
			nCrvs = new List<Curve>();
			bool isClosed = posCrvs[0].IsClosed;
			nCrvs.Add(posCrvs[0]);
			for (int i = 1; i < posCrvs.Count; i++)
			{
				if (isClosed != posCrvs[i].IsClosed)
				{
					valleBex.printMessage("Cannot mix open and closed curves in curveNew series.");
					return null;
				}
			}
			Point3d pt = posCrvs[0].PointAtStart;
			Vector3d tan = posCrvs[0].TangentAtStart;
			for (int i = 1; i < posCrvs.Count; i++)
			{
				Curve c = posCrvs[i].DuplicateCurve();
				if (c.IsClosed)
				{
					double t;
					c.ClosestPoint(pt, out t);
					Point3d pt2 = c.PointAt(t);
					Vector3d tan2 = c.TangentAt(t);
					if (tan.IsParallelTo(tan2, Math.PI / 2) < 0)
					{
						c.Reverse();
						c.ClosestPoint(pt, out t);
						tan2 = c.TangentAt(t);
					}
					double dist = c.PointAtStart.DistanceTo(pt2);
					double length = c.GetLength();
					if (dist > 0.01 * length)
						c.ChangeClosedCurveSeam(t);
					pt = pt2;
					tan = tan2;
				}
				else
				{
					pt = c.PointAtStart;
					tan = c.TangentAtStart;
				}
				nCrvs.Add(c);
			}
			return breakOut(nCrvs, type, startsAtTop, tol);
		}

		internal static Brep breakOut(List<Curve> nCrvs, LoftType type, bool startsAtTop, double tol)
		{
			Brep[] breps = Brep.CreateFromLoft(nCrvs, Point3d.Unset, Point3d.Unset, type, startsAtTop);
			Brep brep = null;
			if (breps == null || breps.Length == 0)
				return null;
			if (breps.Length == 1)
				brep = breps[0];
			else
			{
				Brep[] joined = Brep.JoinBreps(breps, tol);
				if (joined != null && joined.Length == 1)
					brep = joined[0];
			}
			if (brep != null)
			{
				brep.Faces.SplitKinkyFaces();
				return brep;
			}
			return null;
		}
	}
}
