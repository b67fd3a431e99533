/*
 * Carries a SAP section cut into Grasshopper as geometric goo that can be previewed, baked and
 * cast to a plane. The main constructor scales the cut's quad points into CAD units and stores
 * them in mPline, and copies the cut's orientation into mPlane. Bounding boxes, preview drawing,
 * baking and casting all read these two fields, not the wrapped value. Validity depends only on
 * Value being set, so after ClearCaches an instance is invalid, and the copy constructor carries
 * nothing from it.
 */
using System;
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using GH_IO;
using Grasshopper;
using System.Drawing;
using Rhino.DocObjects;

namespace ZenviNia.GH.Structure
{
    internal class GH_SectionCut : Grasshopper.Kernel.Types.GH_GeometricGoo<ZenviNia.Structure.SAP.SAPSectionCut>, IGH_PreviewData, IGH_BakeAwareData
    {
        /// <summary>
        /// Outline of the cut, already multiplied by the CAD scale. It stays null when the cut has
        /// no quad points.
        /// </summary>
        internal Polyline mPline;
        /// <summary>
        /// Orientation copied from the section cut. It is used for the plane preview, the fallback
        /// bake and plane casts.
        /// </summary>
        internal Plane mPlane;

        internal GH_SectionCut(ZenviNia.Structure.SAP.SAPSectionCut d)
            : base(d)
        {
            // Without quad points mPline stays null, and the code below then falls back to the
            // plane or to an empty bounding box.
            if (d.mQuadCut != null)
            {
                // Each point is multiplied by this factor. For example, with a factor of 1000 the
                // point (1, 2, 0) becomes (1000, 2000, 0).
                double dScale = ZenviNia.SolviFen.SolviFen.mScaleToCAD;
                mPline = new Polyline(from x in d.mQuadCut select x * dScale);
            }
            mPlane = d.Orientation;
        }
        internal GH_SectionCut()
            : base()
        {
        }
        /// <summary>
        /// Fields are copied only when the source has a Value. Otherwise the new instance keeps
        /// null geometry and a null Value, and is itself invalid.
        /// </summary>
        internal GH_SectionCut(GH_SectionCut p)
        {
            if (p.IsValid)
            {
                mPline = p.mPline;
                mPlane = p.mPlane;
                Value = p.Value;
            }
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_SectionCut(this);
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_SectionCut(this);
        }

        public override string TypeDescription
        {
            get { return "SectionCut in SAP2000"; }
        }

        public override string TypeName
        {
            get { return "SectionCut - SAP2000"; }
        }
        /// <summary>
        /// A duplicate is transformed so that mPline keeps its original points.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (mPline != null)
            {
                Polyline pline = mPline.Duplicate();
                pline.Transform(xform);
                return pline.BoundingBox;
            }
            return BoundingBox.Empty;
        }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return this;
        }
        public BoundingBox GetBoundingBox()
        {
            return Boundingbox;
        }
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            return null;
        }

        public override bool LoadGeometry()
        {
            return false;
        }

        public override bool LoadGeometry(Rhino.RhinoDoc doc)
        {
            return false;
        }

        public override BoundingBox Boundingbox
        {
            get
            {
                if (mPline != null)
                    return mPline.BoundingBox;
                return BoundingBox.Empty;
            }
        }

        /// <summary>
        /// Clearing Value makes IsValid false, but mPline and mPlane are kept.
        /// </summary>
        public override void ClearCaches()
        {
            this.Value = null;
        }

        public override bool IsGeometryLoaded
        {
            get { return true; }
        }

        public override bool IsReferencedGeometry
        {
            get { return false; }
        }

        public override Guid ReferenceID
        {
            get
            {
                return Guid.Empty;
            }
            set
            {
                ;
            }
        }

        public override bool CastFrom(object source)
        {
            return false;
        }

        /// <summary>
        /// GH_Plane is tested first, so a target of a base type such as IGH_Goo or object receives
        /// a GH_Plane. Only a target that can hold a Plane but not a GH_Plane, such as Plane
        /// itself, gets the raw struct.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            if (typeof(T).IsAssignableFrom(typeof(GH_Plane)))
            {
                object ptr = new GH_Plane(mPlane);
                target = (T)ptr;
                return true;
            }
            if (typeof(T).IsAssignableFrom(typeof(Rhino.Geometry.Plane)))
            {
                object ptr = new Plane(mPlane);
                target = (T)ptr;
                return true;
            }
            target = default(T);
            return false;
        }

        public override bool IsValid
        {
            get
            {
                return Value != null;
            }
        }

        public bool Write(GH_IWriter writer)
        {
            return true;
        }

        /// <summary>
        /// Bakes the outline as a closed polyline. With no outline it adds a plane surface spanning
        /// -250 to 250 along both plane axes, a 500 by 500 square centred on the plane origin.
        /// </summary>
        public bool BakeGeometry(Rhino.RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            if (mPline != null)
            {
                Polyline pline = new Polyline(mPline);
                // The copy is closed by repeating its first point. For example, an open four-point
                // quad gains a fifth point equal to the first, so the baked curve shows the full
                // loop.
                if(!pline.IsClosed)
                    pline.Add(pline[0]);
                obj_guid = doc.Objects.AddPolyline(pline, att);
                return true;
            }

            Rhino.Geometry.Plane plane = mPlane;
            Interval intXY = new Interval(-250, 250);
            PlaneSurface ps = new PlaneSurface(plane, intXY, intXY);
            obj_guid = doc.Objects.AddSurface(ps, att);
            obj_guid = Guid.Empty;
            return false;
        }

        public BoundingBox ClippingBox
        {
            get { return Boundingbox; }
        }
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (mPlane != null)
                GH_Plane.DrawPlane(args.Pipeline, mPlane);
        }
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Closes a copy the same way as baking, draws it with the colour and thickness from
            // the args, and then draws the plane over it.
            if (mPline != null)
            {
                Polyline pline = new Polyline(mPline);
                if (!pline.IsClosed)
                    pline.Add(pline[0]);
                args.Pipeline.DrawPolyline(pline,  args.Color,  args.Thickness);
            }

            if (mPlane != null)
                GH_Plane.DrawPlane(args.Pipeline, mPlane);
        }

        public override string ToString()
        {
            return "Section Cut";
        }
    }
}
