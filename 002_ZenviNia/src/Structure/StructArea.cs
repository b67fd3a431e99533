/*
 * Models a planar structural area member by its perimeter polyline and turns it into Rhino
 * geometry. compose builds a surface from the perimeter in model coordinates, and Face, delete and
 * addTo3DLayer move its result into CAD coordinates with mXformToCAD before use. delete replaces
 * the document object referenced by Guid with the surface or, when only a profile curve results,
 * with that curve. addTo3DLayer separately tracks a thickened solid in IDthreeD. The solid's
 * thickness comes from the member itself or from its area property, looked up through Model.
 */
using System;

using ZenviNia.Geometry;
using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace ZenviNia.Structure
{
    public class StructArea : StructMergeableGeometry, IStructArea
    {
        /// <summary>
        /// Returns a new surface on each call, already in CAD coordinates, so changing it does not
        /// touch the stored perimeter; it is null when compose yields no surface.
        /// </summary>
        public Brep Face
        {
            get
            {
                Curve a = null;
                Brep b = compose(ref a);
                if (b == null)
                    return null;
                b.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
                return b;
            }
        }
        /// <summary>
        /// Corner points in model coordinates; compose copies them before building geometry, so
        /// composing never changes this polyline.
        /// </summary>
        public Polyline mPerimeter = null;
        internal string props = "";
        /// <summary>
        /// Area property id; addTo3DLayer reads it only when thickness is not positive, and treats
        /// 0 or below as no property.
        /// </summary>
        internal int propID;
        /// <summary>
        /// A positive value here overrides the property thickness in addTo3DLayer.
        /// </summary>
        internal double thickness;
        internal Vector3d mGLocalX;
        internal Vector3d mGLocalY;
        internal POS position;
        internal double syncAngle;
        internal IfcStructuralSurfaceMember mIfcElement;
        /// <summary>
        /// Document id of the thickened solid, kept apart from Guid so the flat object and the 3D
        /// object are removed independently.
        /// </summary>
        internal Guid IDthreeD = Guid.Empty;

        public StructArea() { }
        internal StructArea(IStructArea a) : base(a) { }
        internal StructArea(int id, int _propID, Polyline poly, StructureAnalysisModel model) : base(id)
        {
            propID = _propID;
            // A null polygon leaves mPerimeter null, which makes compose return null.
            if (poly != null)
                mPerimeter = new Polyline(poly);
        }
        /// <summary>
        /// The copy carries only the id, property id and perimeter; thickness, axes, position and
        /// both document ids keep their initial values.
        /// </summary>
        internal virtual StructArea Duplicate()
        {
            return new StructArea(mID, propID, mPerimeter, Model);
        }
        internal static StructArea Parse(string str, StructureAnalysisModel model)
        {
            return null;
        }
        public override string ToString()
        {
            return base.ToString();
        }
        /// <summary>
        /// A planar perimeter becomes a trimmed planar surface; if that fails, the closed curve is
        /// handed back through _profile so the caller can draw it instead. A non-planar perimeter
        /// is filled from corner points: five points (four corners plus the repeated closing point)
        /// give a four-corner surface and four points give a triangle. Any other count returns null
        /// and leaves _profile untouched.
        /// </summary>
        internal virtual Brep compose(ref Curve _profile)
        {
            double tolerance = 0.0001;
            if (mPerimeter == null)
                return null;
            Polyline poly = new Polyline(mPerimeter);
            PolylineCurve c = new PolylineCurve(poly);
            bool success = c.TryGetPlane(out Plane pl);
            if (success)
            {
                Brep[] breps = Brep.CreatePlanarBreps(c, tolerance);
                if (breps == null)
                {
                    _profile = c;
                    return null;
                }
                // When the curve yields several breps, only the first is used.
                return breps[0];
            }
            if (poly.Count == 5)
                return Brep.CreateFromCornerPoints(poly[0], poly[1], poly[2], poly[3], tolerance);
            if (poly.Count == 4)
                return Brep.CreateFromCornerPoints(poly[0], poly[1], poly[2], tolerance);
            return null;
        }

        /// <summary>
        /// Removes the existing document object, then adds the area again: the surface if compose
        /// succeeds, otherwise its profile curve, both on the area layer with the serialized member
        /// as user string. Returns false and prints a message when neither exists.
        /// </summary>
        internal bool delete(RhinoDoc doc)
        {
            deleteObj(doc);
            {
                Curve profile = null;
                Brep b = compose(ref profile);
                ObjectAttributes atts = doc.CreateDefaultAttributes();
                atts.Name = StructureAnalysisModel.mNamePrefix + "-" + mID.ToString();
                atts.SetUserString(UserStringKeys.mKey, ToString());
                atts.LayerIndex = StructureModel.mLayers.areaLayer.LayerIndex;
                if (b != null)
                {
                    b.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
                    // Guid is overwritten with the id of the new object.
                    Guid = doc.Objects.AddBrep(b, atts);
                    return true;
                }
                else if (profile != null)
                {
                    profile.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
                    Guid = doc.Objects.AddCurve(profile, atts);
                    return true;
                }
                else
                {
                    valleBex.printMessage("Failed to compose Brep for Structural Geometry ID: " + mID.ToString() + "\r\n" + ToString());
                }
            }
            return false;
        }
        /// <summary>
        /// Draws the member as a solid offset along the surface normal. Example: thickness 0 and
        /// propID 3, whose property has thickness 0.2, give a solid 0.2 thick along the unit normal
        /// at the midpoint of the face's parameter domain. Returns true only when the solid is
        /// added.
        /// </summary>
        internal virtual bool addTo3DLayer(RhinoDoc doc)
        {
            // Any previous solid is removed first, so repeated calls do not stack copies.
            delete3D();
            {
                Curve profile = null;
                Brep b = compose(ref profile);
                if (b == null)
                    return false;
                double thick = 0;
                int layer = StructureModel.mLayers.areaLayer.LayerIndex;
                
                Struct2DProp p;
                if (thickness > 0)
                {
                    thick = thickness;
                }
                else if (propID > 0)
                {
                    p = Model.mData.mAreaProps.getByID(propID);
                    if(p != null)
                    {
                        // The property's own 3D layer is used only under the by-layer drawing
                        // option; otherwise the area layer stays.
                        if (StructureModel.mDocOptions.optDraw3DbyLayer)
                            layer = p.get3DLayer(doc);
                        thick = p.mThickness;
                    }
                }
                if (thick > 0)
                {
                    ObjectAttributes atts = doc.CreateDefaultAttributes();
                    atts.Name = StructureAnalysisModel.mNamePrefix + "-" + mID.ToString();
                    atts.SetUserString(UserStringKeys.mKey, ToString());
                    atts.LayerIndex = layer;
                    Vector3d v = b.Faces[0].NormalAt(b.Faces[0].Domain(0).Mid, b.Faces[0].Domain(1).Mid);
                    v.Unitize();
                    // The brep is still in model units at this point, so the document tolerance is
                    // scaled from CAD units before thickening; the CAD transform follows.
                    b = b.CreateThickSolid(thick * v, true, doc.ModelAbsoluteTolerance * ZenviNia.SolviFen.SolviFen.mScaleFromCAD);
                    b.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
                    IDthreeD = doc.Objects.AddBrep(b, atts);
                    if (IDthreeD == Guid.Empty)
                    {
                        valleBex.printMessage("Failed to add 3D Brep to Rhino Document for Structural Geometry ID: " + mID.ToString());
                    }
                    else
                        return true;
                }
                else
                {
                    if (IDthreeD == Guid.Empty)
                        valleBex.printMessage("Failed to add 3D Brep to Rhino Document for Structural Geometry ID: " + mID.ToString());
                    else
                        return false;
                }
            }
            return false;
        }
        internal bool delete3D()
        {
            // With no active document there is nothing to remove, and the call reports success.
            var doc = RhinoDoc.ActiveDoc;
            if (doc == null)
                return true;
            return doc.Objects.Delete(IDthreeD,true);
        }
        /// <summary>
        /// Stores the local-axis rotation in degrees. With an invalid vector, the given angle is
        /// kept as it is. Otherwise the angle from the alignment plane's X axis to the vector,
        /// measured about its Z axis, is converted from radians and added: π/2 with ang 10 gives
        /// 100.
        /// </summary>
        internal bool syncFrameLocalAxes(Vector3d vec, double ang)
        {
            syncAngle = ang;
            if (!vec.IsValid)
                return true;
            Plane plane = alignmentPlane();
            Vector3d orientation = vec;
            orientation.Unitize();
            syncAngle = BasicOpenNurbs.calcAngleBetweenVectors(plane.ZAxis, plane.XAxis, orientation)*180/Math.PI + ang;
            return true;
        }
        internal Plane alignmentPlane()
        {
            // Plane derived from the perimeter with a tolerance of 1e-06; syncFrameLocalAxes
            // measures its angles in this plane.
            return BasicOpenNurbs.buildPlanePerimeterXAxisWorld(mPerimeter, 1e-06);
        }
        public class StructAreaAtts : StructObj.StructAtts
        {
            internal double topAngle;
            internal double connectivityCoeff;
            public StructAreaAtts()
            {
            }
            /// <summary>
            /// spanAng is stored as topAngle and coeff as connectivityCoeff; the other arguments go
            /// to the base attributes.
            /// </summary>
            public StructAreaAtts(int lowID, string name, int group, System.Drawing.Color col, bool dummy, double spanAng, double coeff) : base(lowID, name, group, col, dummy)
            {
                topAngle = spanAng;
                connectivityCoeff = coeff;
            }
        }
        public enum POS
        {
            CENT,
            ABOV,
            BELO
        }
    }
}
