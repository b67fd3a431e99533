/*
 * Wraps an IStructFiniteElement as previewable, bakeable Grasshopper geometry, measuring and
 * drawing it through the Mesh cached in face when the wrapper is built. Bounding boxes, previews
 * and mesh casts all read face, while ToString, Write and BakeGeometry read Value. Transform
 * leaves the wrapper unchanged and Morph returns null, so the element cannot be moved or deformed
 * through Grasshopper's geometry operations.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia;
using ZenviNia.Structure.Elements;

namespace welreLix
{
    internal class GH_FiniteElementMesh : GH_GeometricGoo<IStructFiniteElement>, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// Mesh taken from the element's Face at construction; it is not refreshed if Value changes
        /// afterwards.
        /// </summary>
        internal Mesh face;
        internal GH_FiniteElementMesh() : base() { }
        /// <summary>
        /// Reads a.Face directly, so a must not be null.
        /// </summary>
        internal GH_FiniteElementMesh(IStructFiniteElement a) : base() { Value = a;  face = a.Face; }
        /// <summary>
        /// Rereads the face from the shared element; without an element it keeps the source's
        /// cached mesh.
        /// </summary>
        internal GH_FiniteElementMesh(GH_FiniteElementMesh a) : base() { Value = a.Value; face = Value != null ? Value.Face : a.face; }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (face != null)
            {
                // The cached mesh is duplicated before transforming so that face itself keeps its
                // original position.
                GeometryBase t2 = face.DuplicateMesh();
                t2.Transform(xform);
                return t2.GetBoundingBox(false);
            }
            return BoundingBox.Empty;
        }
        /// <summary>
        /// Both this method and the ClippingBox property return the box of face without any
        /// transform.
        /// </summary>
        public BoundingBox GetClippingBox()
        {
            return Boundingbox;
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_FiniteElementMesh(this);
        }

        /// <summary>
        /// Returns the same instance with no change, so the transform is ignored.
        /// </summary>
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            return this;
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
        public override BoundingBox Boundingbox
        {
            get {
                if (face != null)
                    return face.GetBoundingBox(false);
                return BoundingBox.Empty;
            }
        }
        /// <summary>
        /// Clears only Value. Face stays, so previews and bounding boxes keep using the mesh while
        /// IsValid turns false.
        /// </summary>
        public override void ClearCaches()
        {
            Value = null;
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
            get { return Guid.Empty; }
            set {  }
        }

        public override bool CastFrom(object source)
        {
            return false;
        }
        public override bool CastTo<T>(ref T target)
        {
            // GH_Mesh is tried first, so a request for object or IGH_Goo receives a GH_Mesh
            // wrapping face, and only a request for Mesh itself reaches the raw-mesh branch. Any
            // other type gets default(T) and false.
            if (typeof(T).IsAssignableFrom(Grasshopper.Kernel.GH_TypeLib.t_gh_mesh))
            {
                object ptr = new Grasshopper.Kernel.Types.GH_Mesh(face);
                target = (T)ptr;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(Grasshopper.Kernel.GH_TypeLib.t_rc_mesh))
            {
                object ptr = face;
                target = (T)ptr;
                return true;
            }
            target = default(T);
            return false;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_FiniteElementMesh(this);
        }

        public override bool IsValid
        {
            get { return Value != null; }
        }

        public override string TypeDescription
        {
            get { return "lorbeNex Mesh"; }
        }

        public override string TypeName
        {
            get { return "lorbeNexMesh"; }
        }
        /// <summary>
        /// Reads nothing back and reports success, so a loaded instance keeps the values it was
        /// constructed with.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }

        public override bool Write(GH_IWriter writer)
        {
            // Saves only the element's ToString text under chunk "lorbeNexMesh", key "def", and
            // needs Value to be set.
            writer.CreateChunk("lorbeNexMesh").SetString("def", Value.ToString());
            return true;
        }

        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            // The new object's id is whatever pelnoVan.bakeFE returns for this document and
            // element, and success is reported regardless.
            obj_guid = pelnoVan.bakeFE(doc, Value);
            return true;
        }

        #region IGH_PreviewData Members
        public BoundingBox ClippingBox
        {
            get { return Boundingbox; }
        }
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (face != null)
                args.Pipeline.DrawMeshShaded(face, args.Material);
        }
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (face != null)
                args.Pipeline.DrawMeshWires(face, args.Color, args.Thickness);
        }
        #endregion
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
