/*
 * Wraps a SAPArea as Grasshopper geometric data so it can be previewed, baked into a Rhino
 * document and cast to a Brep. The Brep is built once in the constructor from the area and scaled
 * by SolviFen.mScaleToCAD. Bounds, preview drawing, baking and casts all read that cached mBrep.
 * When no Brep was produced, they give empty boxes, draw nothing, and fail the casts and bakes.
 * Validity depends only on Value being non-null.
 */
using System;
using System.Runtime.InteropServices;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.SolviFen;
using ZenviNia.Structure.StructLoads;
using SAP = ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    class GH_SAPAreaGoo : GH_GeometricGoo<SAP.SAPArea>, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// Cached display geometry, already scaled by mScaleToCAD; it stays null when the area
        /// yields no Brep.
        /// </summary>
        internal Brep mBrep = null;
        internal GH_SAPAreaGoo(SAP.SAPArea a) : base(a)
        {
            // The scale is applied in place once here, and no other member scales the Brep again.
            mBrep = a.GetBrep();
            if (mBrep != null)
                mBrep.Scale(SolviFen.SolviFen.mScaleToCAD);
        }
        public GH_SAPAreaGoo() { }
        /// <summary>
        /// Copies only from a valid source, so an invalid source leaves both mBrep and Value unset.
        /// The Brep reference is shared with the source; this is why the casts below hand out
        /// duplicates.
        /// </summary>
        internal GH_SAPAreaGoo(GH_SAPAreaGoo a)
        {
            if(a.IsValid)
            {
                this.mBrep = a.mBrep;
                this.Value = a.Value;
            }
        }

        public override IGH_Goo Duplicate() { return new GH_SAPAreaGoo(this); }
        
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_SAPAreaGoo(this); }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAPArea";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAPArea";
            }
        }

        /// <summary>
        /// Transforms a duplicate so the cached Brep is never moved. The box is taken with accurate
        /// set to false, so it may be looser than the one from the Boundingbox property.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform a)
        {
            if (mBrep != null)
            {
                GeometryBase gb = mBrep.DuplicateBrep();
                gb.Transform(a);
                return gb.GetBoundingBox(false);
            }
            else
                return BoundingBox.Empty;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return this;
        }
        /// <summary>
        /// Returns the same box as the Boundingbox property.
        /// </summary>
        public BoundingBox Bounds() { return Boundingbox; }
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        public override bool LoadGeometry() { return false; }
        public override bool LoadGeometry(RhinoDoc doc) { return false; }
        /// <summary>
        /// Takes an accurate box of the cached Brep, or an empty box when there is none.
        /// </summary>
        public override BoundingBox Boundingbox
        {
            get
            {
                if (mBrep != null) return mBrep.GetBoundingBox(true);
                else return BoundingBox.Empty;
            }
        }

        /// <summary>
        /// Drops the wrapped SAPArea, after which IsValid reports false; mBrep is left in place.
        /// </summary>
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

        /// <summary>
        /// No Rhino object is referenced, so the getter gives Guid.Empty and the setter ignores
        /// what is assigned.
        /// </summary>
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
        
        public override bool CastFrom(object source) { return false; }
        /// <summary>
        /// Both branches hand out a fresh duplicate so callers cannot change the cached geometry.
        /// The GH_TypeLib.t_gh_brep test runs first, so a target declared as object receives the
        /// GH_Brep wrapper rather than the bare Brep. A missing Brep makes both branches fail.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_brep) && mBrep != null)
            {
                target = (T)(object)(new Grasshopper.Kernel.Types.GH_Brep(mBrep.DuplicateBrep()));
                return true;
            }
            else if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brep) && mBrep != null)
            {
                target = (T)(object)mBrep.DuplicateBrep();
                return true;
            }
            target = default(T);
            return false;
        }

        public override bool IsValid
        {
            get
            {
                return this.Value != null;
            }
        }
        public bool WriteData(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
        /// <summary>
        /// Adds the cached Brep with the given attributes and returns the new document object's id.
        /// With no Brep, it sets Guid.Empty and returns false.
        /// </summary>
        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            if (mBrep != null)
            {
                obj_guid = doc.Objects.AddBrep(mBrep, att);
                return true;
            }
            else obj_guid = Guid.Empty;
            return false;
        }

        /// <summary>
        /// Reuses Boundingbox, so the preview clipping box matches the accurate bounds.
        /// </summary>
        public Rhino.Geometry.BoundingBox ClippingBox
        {
            get
            {
                return this.Boundingbox;
            }
        }

        /// <summary>
        /// Drawn only when a Brep exists. The shaded pass uses the preview material, and the wire
        /// pass below uses the preview colour and thickness.
        /// </summary>
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (mBrep != null)
                args.Pipeline.DrawBrepShaded(mBrep, args.Material);
        }
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (mBrep != null)
                args.Pipeline.DrawBrepWires(mBrep, args.Color, args.Thickness);
        }
        /// <summary>
        /// Uses a fixed label, so every area shows the same text.
        /// </summary>
        public override string ToString()
        {
            return "Area";
        }
    }
}
