/*
 * Presents an IStructLine as Grasshopper geometry: its centre line curve is read once at
 * construction and kept in mCurve, which then drives bounding boxes, viewport wires and casts to
 * curves. Validity depends only on the wrapped line being non-null, and ToString, WriteChunks and
 * BakeGeometry each check it first. Baking goes through pelnoVan.bakeLine, whose Guid result is
 * passed back as objGuid.
 */
using System;
using ZenviNia;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;

namespace welreLix
{
	internal class LinkGoo : GH_GeometricGoo<IStructLine>, IGH_BakeAwareData, IGH_PreviewData
	{
		/// <summary>
		/// Cached centre line of the wrapped line. It stays null when the goo is empty or the line
		/// has no CentLine, and bounding boxes then come back empty and nothing is drawn.
		/// </summary>
		internal Curve mCurve;

		internal LinkGoo()
		{
		}

		internal LinkGoo(IStructLine line) : base(line)
        {
			if (this.Value != null)
			{
				Curve centLine = this.Value.CentLine;
				if (centLine != null)
				{
					this.mCurve = centLine;
				}
			}
		}

		/// <summary>
		/// Rebuilds from the other goo's line, so the centre line is read again from Value rather
		/// than taken from other.mCurve.
		/// </summary>
		internal LinkGoo(LinkGoo other) : this(other.Value)
		{
		}
		
		public override BoundingBox GetBoundingBox(Transform xform)
		{
			if (this.mCurve != null)
			{
				// The transform is applied to a duplicate so the cached curve keeps its position;
				// the box is computed without the accurate option.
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
			return new LinkGoo(this);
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
			// The GH_Curve branch comes first, so an object target receives the wrapped form; the
			// cached curve itself is handed out, not a duplicate.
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
			return new LinkGoo(this);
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
				return "Structural analysis model link (" + this.TypeName + ")";
			}
		}

		public override string TypeName
		{
			get
			{
				return "Link";
			}
		}
		
		public bool ReadChunks(GH_IReader reader)
		{
			return true;
		}

		public bool WriteChunks(GH_IWriter writer)
		{
			// An empty goo writes no chunk but still reports success.
			if (this.IsValid)
			{
				writer.CreateChunk("PrL").SetString("Lb", this.Value.ToString());
			}
			return true;
		}

		public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid objGuid)
		{
            if (this.IsValid)
            {
                objGuid = pelnoVan.bakeLine(doc, this.Value);
                return true;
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
		/// Draws only the cached centre line, in the colour and thickness Grasshopper supplies for
		/// the preview.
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
