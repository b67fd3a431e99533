/*
 * Shows a StructMember2d.NodeList as a polyline in Grasshopper: the constructor joins each node's
 * Point in list order into mPolyline and builds a label from the node IDs. The polyline then
 * serves bounding boxes, viewport wires, baking and casts to curves, while the label is what
 * ToString returns. Validity is always reported as true.
 */
using System.Collections.Generic;
using System;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Collections;
using Grasshopper.Kernel.Types;
using System.Runtime.CompilerServices;
using GH_IO.Serialization;
using Rhino;
using Rhino.DocObjects;

namespace welreLix
{
	internal class LoadBeamGoo : GH_GeometricGoo<StructMember2d.NodeList>, IGH_PreviewData
	{
		/// <summary>
		/// Stays null for goo made with the parameterless constructor.
		/// </summary>
		internal Polyline mPolyline = null;

		/// <summary>
		/// Node IDs joined with hyphens, set by the node list constructor.
		/// </summary>
		internal string mLabel = "";

		public LoadBeamGoo()
		{
		}

		/// <summary>
		/// Takes the other goo's polyline by reference, so both goo share one Polyline instance.
		/// </summary>
		internal LoadBeamGoo(LoadBeamGoo other) : base(other.Value)
		{
			this.mPolyline = other.mPolyline;
		}

		internal LoadBeamGoo(StructMember2d.NodeList nodes) : base(nodes)
		{
			this.mPolyline = new Polyline();
			foreach (StructNode structNode in ((List<StructNode>)nodes))
            {
				this.mPolyline.Add(structNode.Point);
			}
			// For nodes with IDs 3, 7 and 12 the label is "3-7-12"; an empty list gives an empty
			// label.
			this.mLabel = string.Join<int>("-", nodes.ConvertAll<int>(new Converter<StructNode, int>(node => node.ID)));
		}
		
		public override BoundingBox GetBoundingBox(Transform xform)
		{
			// Copies the polyline before transforming it so the stored one keeps its position.
			Polyline polyline = new Polyline(this.mPolyline);
			polyline.Transform(xform);
			return polyline.BoundingBox;
		}
		
		public override IGH_GeometricGoo DuplicateGeometry()
		{
			return new LoadBeamGoo(this);
		}

		public override IGH_GeometricGoo Transform(Transform xform)
		{
			return null;
		}

		public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
		{
			return null;
		}

		public override bool LoadGeometry()
		{
			return false;
		}

		public override bool LoadGeometry(RhinoDoc doc)
		{
			return false;
		}

		public BoundingBox GetBounds()
		{
			return this.Boundingbox;
		}

		public override BoundingBox Boundingbox
			{
			get
			{
				return this.mPolyline.BoundingBox;
			}
		}

		public override bool IsGeometryLoaded
		{
			get
			{
				return true;
			}
		}

		public override bool IsReferencedGeometry
		{
			get
			{
				return false;
			}
		}

		public override Guid ReferenceID
		{
			get
			{
				return Guid.Empty;
			}
			set
			{
			}
		}
		
		public override bool CastTo<Q>(ref Q target)
			{
			bool result;
			// A new PolylineCurve is built on every call, so each receiver gets its own curve; the
			// GH_Curve branch is tested first, so an object target gets the wrapped form.
			if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
			{
				object obj = new GH_Curve(new PolylineCurve(this.mPolyline));
				target = (Q)((object)obj);
				result = true;
			}
			else
			{
				if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve))
				{
					object obj = new PolylineCurve(this.mPolyline);
					target = (Q)obj;
					result = true;
				}
				else
				{
					target = default(Q);
					result = false;
				}
			}
			return result;
		}

		public override IGH_Goo Duplicate()
		{
			return new LoadBeamGoo(this);
		}
		
		public override bool IsValid
		{
			get
			{
				return true;
			}
		}
		
		public override string TypeDescription
		{
			get
			{
				return "Structural analysis model load beam (" + this.TypeName + ")";
			}
		}

		public override string TypeName
		{
			get
			{
				return "LoadBeam";
			}
		}

		public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid objGuid)
		{
			// Adds the stored polyline to the document's object table and passes back the Guid
			// that call returns.
			objGuid = doc.Objects.AddPolyline(this.mPolyline);
			return true;
		}

		public BoundingBox ClippingBox
		{
			get
			{
				return this.Boundingbox;
			}
		}
		
		public override string ToString()
		{
			return this.mLabel;
		}

		void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
		{
		}

		void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
		{
			args.Pipeline.DrawPolyline(this.mPolyline, args.Color, args.Thickness);
		}
    }
}
