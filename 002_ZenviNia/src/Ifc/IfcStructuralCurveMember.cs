/*
 * Represents a structural analysis member that runs along a curve between two point connections,
 * with a predefined type and an optional axis direction. The constructors build an edge between
 * the two connection vertices and wrap it in an axis topology representation. They then create one
 * connection relationship for the start end and one for the end end. The parse and write methods
 * for JSON, STEP and XML each run the base class first and then read or write the type and the
 * axis. setSAP turns a member with exactly two point connections into a frame of a
 * StructureAnalysisModel, and the overloads that take a cache list record the STEP ids of every
 * entity they create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Structure;

namespace ZenviNia.Ifc
{
    [Serializable]
    public partial class IfcStructuralCurveMember : IfcStructuralMember
    {
        /// <summary>
        /// The parsers write this field directly, so parsed values skip the release check that the
        /// PredefinedType setter applies.
        /// </summary>
        internal IfcStructuralCurveMemberTypeEnum mPredefinedType;
        /// <summary>
        /// The value is checked against the database release, or against IFC4X3 when the member is
        /// not yet attached to a database.
        /// </summary>
        public IfcStructuralCurveMemberTypeEnum PredefinedType {  get { return mPredefinedType; } set { mPredefinedType = validPredefinedType<IfcStructuralCurveMemberTypeEnum>(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } }
        private IfcEdgeCurve mEdge;
        internal IfcEdgeCurve Edge { get { return mEdge; } set { mEdge = value; } }
        /// <summary>
        /// Written to STEP only for IFC4 and later, so it must be set before writing those
        /// releases.
        /// </summary>
        internal IfcDirection mAxis;
        public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }

        public IfcStructuralCurveMember() : base() 
        {
        }
        /// <summary>
        /// Passes a null material to the base class; the varying subclass uses this constructor for
        /// members made of segments.
        /// </summary>
        protected IfcStructuralCurveMember(IfcStructuralAnalysisModel model, int id) : base(model, (IfcMaterialSelect)null, id) 
        {
        }
        /// <summary>
        /// Copies the type and duplicates the axis into the target database through its factory;
        /// the edge is not copied by this constructor.
        /// </summary>
        internal IfcStructuralCurveMember(DatabaseIfc m, IfcStructuralCurveMember s, DuplicateOptions options) : base(m, s, options) 
        {
            PredefinedType = s.PredefinedType;
            Axis = m.Factory.Duplicate(s.Axis);
        }
        /// <summary>
        /// Chains to the overload that builds a polyline edge, with no extremity attributes at
        /// either end.
        /// </summary>
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcStructuralPointConnection A, IfcStructuralPointConnection B, IfcMaterialProfileSetUsage mp, IfcDirection dir, int id) : this(sm, A, null, B, null, mp, dir, id)
        {
        }
        /// <summary>
        /// Builds a straight edge between the two connection vertices, passes null material, and
        /// leaves both extremities unset.
        /// </summary>
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcStructuralPointConnection A, IfcStructuralPointConnection B, IfcDirection dir, int id) : this(sm, new IfcEdgeCurve(A.Vertex, B.Vertex, new IfcPolyline(A.Vertex.VertexGeometry as IfcCartesianPoint, B.Vertex.VertexGeometry as IfcCartesianPoint), true), A, null, B, null, null, dir, id)
        {
        }
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfileSetUsage mp, IfcDirection dir, int id) : this(sm, new IfcEdgeCurve(A.Vertex, B.Vertex, new IfcPolyline(A.Vertex.VertexGeometry as IfcCartesianPoint, B.Vertex.VertexGeometry as IfcCartesianPoint), true), A, start, B, end, mp, dir, id)
        {
        }
        /// <summary>
        /// Uses the model's shared placement, unlike the cache overloads, which call
        /// memberPlacement.
        /// </summary>
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcEdgeCurve e, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfileSetUsage mp, IfcDirection dir, int id) : base(sm, mp, id)
        {
            ObjectPlacement = sm.SharedPlacement;
            Edge = e;
            Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(sm.Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), e));
            // The boolean marks A as the start end and B as the end end, and each end gets its own
            // extremity attributes.
            IfcRelConnectsStructuralMember.Create(this, A, true, start);
            IfcRelConnectsStructuralMember.Create(this, B, false, end);
            Axis = dir;
        }

        /// <summary>
        /// Enum.TryParse ignores case, and on a value it cannot parse it sets the field to the
        /// enum's default value.
        /// </summary>
        internal override void parseJObject(JObject jsonObject)
        {
            base.parseJObject(jsonObject);
            // The key is checked first, so an absent key keeps the current type instead of
            // resetting it.
            if(jsonObject[strPredefinedType] != null)
                Enum.TryParse(JsonIFCExtensions.GetValue<string>(jsonObject[strPredefinedType]), true, out mPredefinedType);
            if (jsonObject[strAxis] is JObject jo)
                Axis = Database.ParseJsonObject<IfcDirection>(jo);
        }
        /// <summary>
        /// A NULL type and a missing axis are left out of the JSON.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            if (mPredefinedType != IfcStructuralCurveMemberTypeEnum.NULL)
                obj[strPredefinedType] = mPredefinedType.ToString();
            if (mAxis != null)
                obj[strAxis] = Axis.getJson(this, options);
        }
        /// <summary>
        /// Example: a CABLE member with axis #42 gives ",.CABLE.,#42" for IFC4 and later, and
        /// ",.CABLE." for older releases.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            return base.BuildStringSTEP(release) + ",." + mPredefinedType.ToString() + (release < ReleaseVersion.IFC4 ? "." : ".,#" + mAxis.StepId.ToString());
        }
        internal override void parse(string s, ref int pos, ReleaseVersion release, int strt, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            base.parse(s, ref pos, release, strt, dictionary);
            // The stripped field keeps its enclosing dots, for example ".CABLE.", and the
            // Substring call removes the first and last characters before parsing.
            string str = ParserSTEP.StripField(s, ref pos, strt);
            Enum.TryParse(str.Substring(1, str.Length - 2), true, out mPredefinedType);
            // For IFC2x3 the record ends after the type, so no axis link is read.
            if (release == ReleaseVersion.IFC2x3)
                return;
            int id = ParserSTEP.StripLink(s, ref pos, strt);
            // The dictionary indexer throws when the id is missing, so the referenced direction
            // must already be in the dictionary.
            mAxis = dictionary[id] as IfcDirection;
        }

        internal override void ParseXml(XmlElement element)
        {
            base.ParseXml(element);
            if (element.HasAttribute(strPredefinedType))
                Enum.TryParse(element.Attributes[strPredefinedType].Value, true, out mPredefinedType);
            // Every child element named like the axis is parsed, so the last match wins.
            foreach(XmlNode xe in element.ChildNodes)
            {
                if (string.Compare(xe.Name, strAxis) == 0)
                    Axis = Database.ParseXml<IfcDirection>(xe as XmlElement);
            }
        }
        internal override void SetXML(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
        {
            base.SetXML(xml, host, processed);
            // Unlike JSON and STEP, XML stores the type in lower case.
            if (mPredefinedType != IfcStructuralCurveMemberTypeEnum.NULL)
                xml.SetAttribute(strPredefinedType, mPredefinedType.ToString().ToLower());
            if (mAxis != null)
                xml.AppendChild(mAxis.GetXML(xml.OwnerDocument, strAxis, this, processed));
        }

        /// <summary>
        /// Returns false and adds nothing unless exactly two relationships point to point
        /// connections; otherwise it builds, configures and adds one frame and returns true. The
        /// ref index is replaced with the value from findLowestAvailableID, and that value is
        /// passed back to the caller.
        /// </summary>
        internal bool setSAP(StructureAnalysisModel sam, ref int index, IfcStructuralAnalysisModel mm)
        {
            double tol = Database.Tolerance;
            List<IfcRelConnectsStructuralMember> rels = RelatesToStructuralConnection.Where(x => x.RelatedStructuralConnection is IfcStructuralPointConnection).ToList();
            if (rels.Count == 2)
            {
                ZenviNia.Structure.SAP.SAPFrame frame = new ZenviNia.Structure.SAP.SAPFrame();
                // Cable members become cable frames, and USERDEFINED members whose ObjectType
                // equals strElement (ignoring case) become links; all others stay plain frames.
                if (mPredefinedType == IfcStructuralCurveMemberTypeEnum.CABLE) frame = new ZenviNia.Structure.SAP.SAPCableFrame();
                else if (mPredefinedType == IfcStructuralCurveMemberTypeEnum.USERDEFINED && string.Compare(strElement, mObjectType, true) == 0)
                    frame = new ZenviNia.Structure.SAP.SAPLink();
                frame.Model = sam;
                frame.Guid = Guid;
                index = sam.mData.mFrames.findLowestAvailableID(index);
                int parsedId;
                int id = index;
                // A Name that is a positive integer naming a free frame slot wins, then
                // Description; for example, Name "12" with slot 12 empty gives id 12, and
                // otherwise the reserved index is used.
                if (int.TryParse(Name, out parsedId) && parsedId > 0 && sam.mData.mFrames[parsedId] == null)
                    id = parsedId;
                else if (int.TryParse(Description, out parsedId) && parsedId > 0 && sam.mData.mFrames[parsedId] == null)
                    id = parsedId;
                frame.mID = id;
                // The member's own ID is set to the same value, so the "ifcElement_" fallback name
                // uses the frame id.
                ID = id;
                frame.Name = (string.IsNullOrEmpty(Name) ? "ifcElement_" + ID.ToString() : Name);
                IfcMaterialSelect material = MaterialSelect;
                // If the member has no material, the material of the element it is decomposed from
                // is used.
                if (material == null && DecomposedBy != null)
                {
                    IfcElement pe = DecomposedBy.RelatingElement;
                    if (pe != null) material = pe.MaterialSelect();
                }
                ZenviNia.Structure.Props.StructPropSec sec = detectProp(material, sam);
                if (sec != null)
                    frame.propID = sec.mID;
                frame.mNodes = new int[2];
                // Curve geometry is used only when the representation yields exactly one edge and
                // that edge gives a curve.
                List<IfcEdge> edges = Representation.Extract<IfcEdge>();
                Transform t = mm.memberTransform(this);
                if (edges.Count == 1)
                {
                    Curve crv = edges[0].getCurve(tol);
                    if (crv != null)
                    {
                        Point3d pt = crv.PointAtStart;
                        List<IfcVertexPoint> vertices = rels[0].RelatedStructuralConnection.Representation.Extract<IfcVertexPoint>();
                        List<IfcVertexPoint> verts = rels[1].RelatedStructuralConnection.Representation.Extract<IfcVertexPoint>();
                        // Puts the connection nearest the curve start first; for example,
                        // distances 5 to the first vertex and 0 to the second swap the two
                        // relationships.
                        if (vertices.Count == 1 && verts.Count == 1 && pt.DistanceTo(vertices[0].VertexGeometry.Location) > pt.DistanceTo(verts[0].VertexGeometry.Location))
                            rels = new List<IfcRelConnectsStructuralMember>() { rels[1], rels[0] };
                        // The curve is moved into model coordinates by memberTransform and then
                        // scaled to SI units, so it can be compared with the joint points later.
                        crv.Transform(t);
                        crv.Scale(Database.ScaleSI);
                        frame.mAxisCurve = crv;
                    }
                }
                // Node ids are the connections' IDs and are used below as keys into mJoints, so
                // matching joints must already exist.
                frame.mNodes[0] = rels[0].RelatedStructuralConnection.ID;
                IfcBoundaryNodeCondition cond = rels[0].AppliedCondition as IfcBoundaryNodeCondition;
                // The end slot gets a default release here and is replaced below if the other end
                // has a condition.
                if(cond != null)
                    frame.mReleases = new ZenviNia.Structure.Elements.StructElementRelease[] { cond.getRelease(), new ZenviNia.Structure.Elements.StructElementRelease() };
                IfcMaterialProfileSetUsage mps = material as IfcMaterialProfileSetUsage;
                if (mps != null)
                    frame.mCardinal = ZenviNia.Structure.SAP.SAPSect.convert(mps.CardinalPoint);
                frame.mNodes[1] = rels[1].RelatedStructuralConnection.ID;
                // Both nodes are set before this, because offset works from NodeA's joint point
                // plus the axis vector.
                IfcDirection dir = Axis;
                if(dir != null)
                {
                    frame.offset(sam.mData.mJoints[frame.NodeA].ModelPoint + dir.Vector3d, 0);
                }
                cond = rels[1].AppliedCondition as IfcBoundaryNodeCondition;
                if (cond != null)
                {
                    if (frame.mReleases != null)
                        frame.mReleases[1] = cond.getRelease();
                    else frame.mReleases = new ZenviNia.Structure.Elements.StructElementRelease[] { new ZenviNia.Structure.Elements.StructElementRelease(), cond.getRelease() };
                }
                // With a curve, offsets come only from the gap between the curve ends and the
                // joints. For example, a start at z 0.1 over a joint at z 0 with tol 0.001 gives a
                // start offset of (0,0,0.1). The curve is then cleared, so it is not stored on the
                // frame.
                Curve c = frame.mAxisCurve;
                if (c != null)
                {
                    Point3d ptA = sam.mData.mJoints[frame.mNodes[0]].ModelPoint;
                    Point3d ptB = sam.mData.mJoints[frame.mNodes[1]].ModelPoint;
                    if (c.PointAtStart.DistanceTo(ptA) > tol || c.PointAtEnd.DistanceTo(ptB) > tol)
                        frame.mOffsets = new Vector3d[] { c.PointAtStart - ptA, c.PointAtEnd - ptB };
                    frame.mAxisCurve = null;
                }
                else
                {
                    // Without a curve, offsets come from the point eccentricity on each
                    // relationship, read in the frame's orientation plane.
                    Plane pln = frame.OrientationPlane();
                    IfcRelConnectsWithEccentricity ecc = rels[0] as IfcRelConnectsWithEccentricity;
                    if (ecc != null)
                    {
                        // For the start end, the zero offset pair is created as soon as the
                        // relationship carries an eccentricity, even when no point eccentricity
                        // follows.
                        frame.mOffsets = new Vector3d[] { Vector3d.Zero, Vector3d.Zero };
                        IfcConnectionPointEccentricity ce = ecc.ConnectionConstraint as IfcConnectionPointEccentricity;
                        if (ce != null)
                        {
                            // A point on the relating element takes priority over the offset
                            // vector, and an invalid offset vector is skipped.
                            IfcPointOrVertexPoint pp = ce.PointOnRelatingElement;
                            if (pp != null)
                            {
                                Point3d pt = pp.Location * Database.ScaleSI;
                                // PointAt minus the origin turns local coordinates into a model
                                // vector; for example, (0.1,0,0) becomes 0.1 times the plane's X
                                // axis.
                                Point3d ptR = pln.PointAt(pt.X, pt.Y, pt.Z);
                                frame.mOffsets[0] = ptR - pln.Origin;
                            }
                            else
                            {
                                Vector3d v = ce.OffsetVector;
                                if (v.IsValid)
                                {
                                    v = ce.OffsetVector * Database.ScaleSI;
                                    Point3d ptR = pln.PointAt(v.X, v.Y, v.Z);
                                    frame.mOffsets[0] = ptR - pln.Origin;
                                }
                            }
                        }
                    }
                    ecc = rels[1] as IfcRelConnectsWithEccentricity;
                    if (ecc != null)
                    {
                        IfcConnectionPointEccentricity ce = ecc.ConnectionConstraint as IfcConnectionPointEccentricity;
                        if (ce != null)
                        {
                            // For the end end, the pair is created only when a point eccentricity
                            // exists, and the start slot is left as zero.
                            if (frame.mOffsets == null)
                                frame.mOffsets = new Vector3d[] { Vector3d.Zero, Vector3d.Zero };
                            IfcPointOrVertexPoint pp = ce.PointOnRelatingElement;
                            if (pp != null)
                            {
                                Point3d pt = pp.Location * Database.ScaleSI;
                                Point3d ptR = pln.PointAt(pt.X, pt.Y, pt.Z);
                                frame.mOffsets[1] = ptR - pln.Origin;
                            }
                            else
                            {
                                Vector3d v = ce.OffsetVector;
                                if (v.IsValid)
                                {
                                    v = ce.OffsetVector * Database.ScaleSI;
                                    Point3d ptR = pln.PointAt(v.X, v.Y, v.Z);
                                    frame.mOffsets[1] = ptR - pln.Origin;
                                }
                            }
                        }
                    }
                }
                // Pin-joined members get these fixed releases only when no node condition has
                // already set releases; the start release has its last three flags true and the
                // end release its last two.
                if (mPredefinedType == IfcStructuralCurveMemberTypeEnum.PIN_JOINED_MEMBER && frame.mReleases == null)
                    frame.mReleases = new ZenviNia.Structure.Elements.StructElementRelease[] { new ZenviNia.Structure.Elements.StructElementRelease(false, false, false, true, true, true),
                        new ZenviNia.Structure.Elements.StructElementRelease(false, false, false, false, true, true) };
                IfcPropertySet ps = FindPropertySet(strElementShortDescription) as IfcPropertySet;
                if (ps != null)
                {
                    // The modifier is attached as soon as the property set exists, even when none
                    // of the factors below are found.
                    ZenviNia.Structure.Props.StructPropSec.Section_Analysis analysis = new ZenviNia.Structure.Props.StructPropSec.Section_Analysis();
                    frame.mPropertyModifier = analysis;
                    // Each factor is used only when it is a single value holding a ratio measure;
                    // other value types are ignored.
                    IfcPropertySingleValue spfy = ps.FindProperty(strShearDeformationAreaFactorY) as IfcPropertySingleValue;
                    if (spfy != null)
                    {
                        IfcRatioMeasure rm = spfy.NominalValue as IfcRatioMeasure;
                        if (rm != null)
                            analysis.mShear2Mod = rm.Measure;
                    }
                    spfy = ps.FindProperty(strShearDeformationAreaFactorZ) as IfcPropertySingleValue;
                    if (spfy != null)
                    {
                        IfcRatioMeasure rm = spfy.NominalValue as IfcRatioMeasure;
                        if (rm != null)
                            analysis.mShear3Mod = rm.Measure;
                    }
                    spfy = ps.FindProperty(strTorsionalRigidityFactor) as IfcPropertySingleValue;
                    if (spfy != null)
                    {
                        IfcRatioMeasure rm = spfy.NominalValue as IfcRatioMeasure;
                        if (rm != null)
                            analysis.mTorsionMod = rm.Measure;
                    }
                    spfy = ps.FindProperty("MoDiFactorY") as IfcPropertySingleValue;
                    if (spfy != null)
                    {
                        IfcRatioMeasure rm = spfy.NominalValue as IfcRatioMeasure;
                        if (rm != null)
                            analysis.mI2Mod = rm.Measure;
                    }
                    spfy = ps.FindProperty("MoDiFactorZ") as IfcPropertySingleValue;
                    if (spfy != null)
                    {
                        IfcRatioMeasure rm = spfy.NominalValue as IfcRatioMeasure;
                        if (rm != null)
                            analysis.mI3Mod = rm.Measure;
                    }
                    // MoDiFactorJ is read after the torsional rigidity factor, so when both are
                    // present it overwrites mTorsionMod.
                    spfy = ps.FindProperty("MoDiFactorJ") as IfcPropertySingleValue;
                    if (spfy != null)
                    {
                        IfcRatioMeasure rm = spfy.NominalValue as IfcRatioMeasure;
                        if (rm != null)
                            analysis.mTorsionMod = rm.Measure;
                    }
                }
                // The frame is added only after its nodes, releases, offsets and modifiers are
                // set.
                sam.mData.AddFrame(frame);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Chains to the physical-element overload with no extremity attributes at either end.
        /// </summary>
        internal IfcStructuralCurveMember(IfcStructuralAnalysisModel model, IfcElement el, IfcStructuralPointConnection A, IfcStructuralPointConnection B, int id, List<int> cache) : this(model, el, A, null, B, null, id, cache)
        {
        }
        /// <summary>
        /// Starts a new cache list, which the caller cannot see afterwards.
        /// </summary>
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcElement physical, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, int id) : this(sm, physical, A, start, B, end, id, new List<int>())
        {
        }
        /// <summary>
        /// The material profile and axis direction come from the physical element, and after
        /// construction the member is registered on that element with AddMember.
        /// </summary>
        internal IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcElement physical, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, int id, List<int> cache) : this(sm, A, start, B, end, physical.getMaterialProfile(), physical.getAxisDirection(), id, cache)
        {
            if (physical != null)
                physical.AddMember(this);
        }
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfile mp, Vector3d dir, int id) :
            this(sm, new IfcEdgeCurve(A.Vertex, B.Vertex, new IfcPolyline(A.Vertex.VertexGeometry as IfcCartesianPoint, B.Vertex.VertexGeometry as IfcCartesianPoint), true), A, start, B, end, mp, dir, id, new List<int>())
        { 
        }
        /// <summary>
        /// Unlike the IfcMaterialProfile overload, this one builds its edge and polyline without
        /// the cache, so their ids are not recorded.
        /// </summary>
        public IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfileSetUsage mp, Vector3d dir, int id) : 
            this(sm, new IfcEdgeCurve(A.Vertex, B.Vertex, new IfcPolyline(A.Vertex.VertexGeometry as IfcCartesianPoint, B.Vertex.VertexGeometry as IfcCartesianPoint), true), A, start, B, end, mp, dir, id, new List<int>())
        {
        }
        /// <summary>
        /// The polyline and edge receive the cache, so their STEP ids are recorded together with
        /// the member's.
        /// </summary>
        internal IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfile mp, Vector3d dir, int id, List<int> cache) : 
            this(sm, new IfcEdgeCurve(A.Vertex, B.Vertex, new IfcPolyline(A.Vertex.VertexGeometry as IfcCartesianPoint, B.Vertex.VertexGeometry as IfcCartesianPoint, cache), true, cache), A, start, B, end, mp, dir, id, cache)
        {
        }
        /// <summary>
        /// This overload and the next differ only in the material type; both pass it as
        /// IfcMaterialSelect to the private constructor.
        /// </summary>
        internal IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcEdgeCurve e, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfile mp, Vector3d dir, int id, List<int> cache) : 
            this(sm, mp, id, e, A, start, B, end, dir, cache)
        {
        }
        internal IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcEdgeCurve e, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, IfcMaterialProfileSetUsage mp, Vector3d dir, int id, List<int> cache) : 
            this(sm, mp, id, e, A, start, B, end, dir, cache)
        {
        }
        /// <summary>
        /// Adds to the cache the STEP ids of the member, the topology representation, the product
        /// shape, both relationships and, when the direction is valid, the axis. An invalid
        /// direction only prints a message and leaves the axis unset. The member is added to the
        /// model's curve member list last.
        /// </summary>
        private IfcStructuralCurveMember(IfcStructuralAnalysisModel sm, IfcMaterialSelect mp, int id, IfcEdgeCurve e, IfcStructuralPointConnection A, ExtremityAttributes start, IfcStructuralPointConnection B, ExtremityAttributes end, Vector3d dir, List<int> cache) : base(sm, mp, id)
        {
            cache.Add(StepId);
            ObjectPlacement = sm.memberPlacement();
            Edge = e;
            IfcTopologyRepresentation topo = new IfcTopologyRepresentation(Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), e);
            cache.Add(topo.StepId);
            Representation = new IfcProductDefinitionShape(topo);
            cache.Add(Representation.StepId);
            IfcRelConnectsStructuralMember rel = IfcRelConnectsStructuralMember.Create(this, A, true, start);
            cache.Add(rel.StepId);
            rel = IfcRelConnectsStructuralMember.Create(this, B, false, end);
            cache.Add(rel.StepId);
            if (dir.IsValid)
            {
                mAxis = IfcDirection.FromVector(Database, dir, cache);
            }
            else
                valleBex.printMessage("Invalid Axis direction");
            sm.mCurveMembers.Add(this);
        }

        /// <summary>
        /// Returns the axis of the first edge found in any topology representation, or Line.Unset
        /// when there is no representation or no edge.
        /// </summary>
        internal Line getAxis(double tol)
        {
            IfcProductDefinitionShape pds = Representation;
            if (pds != null)
            {
                foreach (IfcTopologyRepresentation rep in pds.Representations.OfType<IfcTopologyRepresentation>())
                {
                    foreach (IfcRepresentationItem ri in rep.Items)
                    {
                        IfcEdge e = ri as IfcEdge;
                        if (e != null)
                            return e.getAxis(tol);
                    }
                }
            }
            return Line.Unset;
        }
        /// <summary>
        /// Holds the data for one member end, which is passed to
        /// IfcRelConnectsStructuralMember.Create for the start or end relationship.
        /// </summary>
        public class ExtremityAttributes
        {
            private double mSupportedLength;
            private Tuple<double, double, double> mEccentricity;
            private IfcAxis2Placement3D mAxis;
            public IfcBoundaryNodeCondition BoundaryCondition { get; set; }
            public IfcStructuralConnectionCondition StructuralConnectionCondition { get; set; }
            public double SupportedLength { get { return mSupportedLength; } set { mSupportedLength = value; } }
            public Tuple<double, double, double> Eccentricity { get { return mEccentricity; } set { mEccentricity = value; } }
            internal IfcAxis2Placement3D Axis { get { return mAxis; } set { mAxis = value; } }

            public ExtremityAttributes()
            {
                SupportedLength = 0;
                Eccentricity = null;
                Axis = null;
            }
            /// <summary>
            /// A null argument leaves the defaults, meaning zero length and null references.
            /// Otherwise the same object references are assigned, so both instances share them.
            /// </summary>
            public ExtremityAttributes(ExtremityAttributes atts)
            {
                if (atts != null)
                {
                    BoundaryCondition = atts.BoundaryCondition;
                    StructuralConnectionCondition = atts.StructuralConnectionCondition;
                    SupportedLength = atts.SupportedLength;
                    Eccentricity = atts.Eccentricity;
                    Axis = atts.Axis;
                }
            }
            /// <summary>
            /// Sets only the boundary condition, so the other members keep their defaults.
            /// </summary>
            public ExtremityAttributes(IfcBoundaryNodeCondition boundary)
            {
                BoundaryCondition = boundary;
            }
        }
        /// <summary>
        /// A plain data holder; ids and both counts start at 1, and the other fields keep their
        /// default values.
        /// </summary>
        internal class MemberParameters
        {
            internal IfcStructuralCurveMemberTypeEnum PredefinedType;
            internal ExtremityAttributes StartExtremity;
            internal ExtremityAttributes EndExtremity;
            internal int MemberId = 1;
            internal int NodeId = 1;
            internal double Tolerance;
            internal double mParameter;
            internal int mFirstCount = 1;
            internal int mSecondCount = 1;

            public MemberParameters()
            {
            }
        }
    }
}
