/*
 * Presents a StructPolyLine as Grasshopper geometry: the constructor turns Value.Polyline into a
 * PolylineCurve stored in mCurve, and that curve then drives bounding boxes, viewport wires and
 * casts to curves. IsValid depends only on Value being non-null, and ToString and WriteChunks
 * check it before touching Value. Copies run the StructPolyLine constructor again, so each copy
 * builds its own curve.
 */
using System;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using GH_IO.Serialization;

namespace welreLix
{
	internal class PolylineGoo : GH_GeometricGoo<StructPolyLine>, IGH_BakeAwareData, IGH_PreviewData
	{
		/// <summary>
		/// Null for goo made without a polyline; bounding boxes then come back empty and nothing is
		/// drawn.
		/// </summary>
		internal Curve mCurve;

		internal PolylineGoo()
		{
		}

		internal PolylineGoo(StructPolyLine polyline) : base(polyline)
        {
			if (this.Value != null)
			{
				// Built once here; every later geometric query reads mCurve, not Value.
				Curve curve = new PolylineCurve(this.Value.Polyline);
				if (curve != null)
				{
					this.mCurve = curve;
				}
			}
		}

		/// <summary>
		/// Chains to the polyline constructor with the other goo's Value, so the copy builds a
		/// fresh PolylineCurve from it.
		/// </summary>
		internal PolylineGoo(PolylineGoo other) : this(other.Value)
		{
		}
		
		public override BoundingBox GetBoundingBox(Transform xform)
		{
			if (this.mCurve != null)
			{
				// Transforming a duplicate keeps the cached curve where it is; the box uses the
				// non-accurate computation.
				GeometryBase geometryBase = this.mCurve.DuplicateCurve();
				geometryBase.Transform(xform);
				return geometryBase.GetBoundingBox(false);
			}
			return BoundingBox.Empty;
		}
		
		public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
		{
			return this;
		}

		public override IGH_GeometricGoo DuplicateGeometry()
		{
			return new PolylineGoo(this);
		}

		public BoundingBox GetBounds()
		{
			return this.Boundingbox;
		}
		
		public override IGH_GeometricGoo Transform(Transform xform)
		{
			return this;
		}

		public override bool LoadGeometry()
		{
			return false;
		}

		public override bool LoadGeometry(RhinoDoc doc)
		{
			return false;
		}

		public override BoundingBox Boundingbox
		{
			get
			{
				if (this.mCurve != null)
				{
					return this.mCurve.GetBoundingBox(false);
				}
				return BoundingBox.Empty;
			}
		}

		public override void ClearCaches()
		{
			this.Value = null;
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
		
		public override bool CastFrom(object source)
        {
            GH_Curve gh_Curve = new GH_Curve();
            GH_Convert.ToGHCurve(source, GH_Conversion.Both, ref gh_Curve);
            return false;
        }

		public override bool CastTo<Q>(ref Q target)
		{
			bool result;
			// The GH_Curve branch is tested first, so an object target receives the wrapped curve;
			// in both branches the cached curve is handed out without being duplicated.
			if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
			{
				object obj = new GH_Curve(this.mCurve);
				target = (Q)((object)obj);
				result = true;
			}
			else
			{
				if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve))
				{
					object obj = this.mCurve;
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
			return new PolylineGoo(this);
		}

		public override bool IsValid
		{
			get
			{
				return this.Value != null;
			}
		}
		
		public override string TypeDescription
		{
			get
			{
				return "Structural analysis model polyline (" + this.TypeName + ")";
			}
		}

		public override string TypeName
		{
			get
			{
				return "Polyline";
			}
		}
		
		public bool ReadChunks(GH_IReader reader)
		{
			return true;
		}

		public bool WriteChunks(GH_IWriter writer)
		{
			// Nothing is written for an empty goo, yet the call still reports success.
			if (this.IsValid)
			{
				writer.CreateChunk("PL").SetString("PL", this.Value.ToString());
			}
			return true;
		}

		public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid objGuid)
		{
			if (this.IsValid)
			{
				objGuid = Guid.Empty;
				return false;
			}
			objGuid = Guid.Empty;
			return false;
		}

		public BoundingBox ClippingBox
		{
			get
			{
				return this.Boundingbox;
			}
		}
		
		/// <summary>
		/// Draws the cached curve with the colour and thickness Grasshopper passes for the preview.
		/// </summary>
		void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
		{
			if (this.mCurve != null)
			{
				args.Pipeline.DrawCurve(this.mCurve, args.Color, args.Thickness);
			}
		}
		
		public override string ToString()
		{
			// An empty goo prints "<null>" instead of dereferencing Value.
			if (!this.IsValid)
			{
				return "<null>";
			}
			return this.Value.ToString();
		}

		void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
		{
		}
	}
}
