/*
 * Wraps an IStructNode as Grasshopper point geometry, keeping mPoint beside it as the location
 * used for bounding boxes, viewport preview and casts to points. Nodes are created and duplicated
 * through pelnoVan, and CastFrom and BakeGeometry copy mPoint into the node's Point so the two
 * stay in step. Write stores the node's text form.
 */
using System;
using ZenviNia;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Display;
using Grasshopper.Kernel.Types;
using System.Runtime.CompilerServices;
using GH_IO.Serialization;
using Rhino;
using Rhino.DocObjects;

namespace welreLix
{
	internal class LoadPointGoo : GH_GeometricGoo<IStructNode>, IGH_BakeAwareData, IGH_PreviewData
	{
		/// <summary>
		/// Location that is drawn and cast. Point3d is a value type, so it stays at the origin when
		/// never set.
		/// </summary>
		internal Point3d mPoint;

		internal LoadPointGoo()
		{
		}

		/// <summary>
		/// The node is allocated by pelnoVan.allocatePoint from point.Value, the attributes and the
		/// index, with 0.0 as the last argument; mPoint is set only when the point is valid and
		/// otherwise stays at the origin.
		/// </summary>
		internal LoadPointGoo(GH_Point point, StructNodeAttributes attributes, int index) : base(pelnoVan.allocatePoint(point.Value, attributes, index, 0.0))
		{
			if (point.IsValid)
			{
				this.mPoint = point.Value;
			}
		}
		
		/// <summary>
		/// The node is duplicated and the preview point of the copy is taken from the source.
		/// </summary>
		internal LoadPointGoo(LoadPointGoo other) : base(pelnoVan.duplicateNode(other.Value))
		{
			this.mPoint = other.mPoint;
		}
		
		public override BoundingBox GetBoundingBox(Transform xform)
        {
            // Point3d is a struct, so this local copy is transformed and mPoint is left unchanged;
            // the result is a zero-size box at the moved point.
            Point3d point = this.mPoint;
            point.Transform(xform);
            BoundingBox boundingBox = new BoundingBox(point, point);
            boundingBox.MakeValid();
            return boundingBox;
        }
		
		public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new LoadPointGoo(this);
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
                // A degenerate box whose minimum and maximum are both mPoint.
                return new BoundingBox(this.mPoint, this.mPoint);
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
		
		public override bool CastFrom(object source)
        {
            GH_Point gh_Point = new GH_Point();
            // GH_Conversion.Both allows primary and secondary conversions, so anything Grasshopper
            // can turn into a point is accepted.
            bool flag = GH_Convert.ToGHPoint(source, GH_Conversion.Both, ref gh_Point);
            bool result;
            if (flag)
            {
                this.mPoint = gh_Point.Value;
                // A goo built with the parameterless constructor has no node, so in that case only
                // mPoint is updated.
                if (this.Value != null)
                {
                    this.Value.Point = this.mPoint;
                }
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

		public override bool CastTo<Q>(ref Q target)
        {
            bool result;
            // Checked before the raw Point3d branch, so an object target receives a GH_Point.
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_point))
            {
                object obj = new GH_Point(this.mPoint);
                target = (Q)obj;
                result = true;
            }
            else
            {
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
                {
                    object obj = this.mPoint;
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
            return new LoadPointGoo(this);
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
                return "Structural analysis model loadpoint (" + this.TypeName + ")";
            }
        }

		public override string TypeName
        {
            get
            {
                return "LoadPoint";
            }
        }
		
		public override bool Read(GH_IReader reader)
		{
			return true;
		}
		
		public override bool Write(GH_IWriter writer)
        {
            // Stores the node's text form as a single string item in a new chunk.
            writer.CreateChunk("PTS").SetString("LP", this.Value.ToString());
            return true;
        }

		public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid objGuid)
        {
            IStructNode value = this.Value;
            // The node's point is overwritten with mPoint before baking, so the baked node sits
            // where the preview shows it.
            Point3d point = this.mPoint;
            value.Point = point;
            objGuid = pelnoVan.bakeNode(doc, this.Value);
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
            return this.Value.ToString();
        }

		void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }

		void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
		{
            // Draws an X-shaped marker of size 5 in the preview colour; the wire thickness is not
            // used.
            args.Pipeline.DrawPoint(this.mPoint, PointStyle.X, 5, args.Color);
        }
	}
}
