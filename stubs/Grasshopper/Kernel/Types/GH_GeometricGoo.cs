// Stands in for Grasshopper.Kernel.Types.IGH_GeometricGoo and GH_GeometricGoo<T>: goo that wraps geometry.
using System;
using Rhino;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public partial interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform);
        IGH_GeometricGoo DuplicateGeometry();
        IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform);
        IGH_GeometricGoo Morph(SpaceMorph xmorph);
        Guid ReferenceID { get; set; }
        bool IsReferencedGeometry { get; }
        bool IsGeometryLoaded { get; }
        bool LoadGeometry();
        bool LoadGeometry(RhinoDoc doc);
        void ClearCaches();
    }

    public abstract partial class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

        public abstract BoundingBox Boundingbox { get; }
        public abstract BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform);
        public abstract IGH_GeometricGoo DuplicateGeometry();
        public abstract IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform);
        public abstract IGH_GeometricGoo Morph(SpaceMorph xmorph);

        /// <summary>
        /// Always Guid.Empty, and the setter discards what it is given, so no goo here ever refers
        /// to a Rhino object; in Grasshopper the ID is stored, and a nonempty one marks the goo as
        /// referenced.
        /// </summary>
        public virtual Guid ReferenceID { get { return Guid.Empty; } set { } }
        public virtual bool IsReferencedGeometry { get { return false; } }
        public virtual bool IsGeometryLoaded { get { return m_value != null; } }
        public virtual bool LoadGeometry() { return LoadGeometry(RhinoDoc.ActiveDoc); }
        public virtual bool LoadGeometry(RhinoDoc doc) { return IsGeometryLoaded; }
        public virtual void ClearCaches() { }

        public override IGH_Goo Duplicate() { return DuplicateGeometry(); }
    }
}
