/*
 * A structural joint holding its position, restraint flags, spring support stiffnesses and the ids
 * of connected lines, frames, loads, elements and constraints. The position is kept in model units
 * in mPt; Point converts to and from CAD units, and setting ModelPoint also moves the matching
 * Rhino point object in the active document. Nodes are read from "NODE" records, baked as Rhino
 * points on the node layer, and exported as IFC point connections whose boundary condition merges
 * restraints and support stiffnesses. Deleting a node first removes its joint from the model data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure
{
    public class StructNode : StructMergeableGeometry, IStructNode
    {
        protected Point3d mPt;
        internal StructNodeRestraint mRestraint;
        internal StructNodeSupport mSupport;
        internal int mSpringProp;
        internal bool mLocalAxisSupport;
        internal int mConstraintAxis;
        /// <summary>
        /// A set, so the same line is never held twice; AddLine returns false for a duplicate.
        /// </summary>
        internal HashSet<StructLine> mLines = new HashSet<StructLine>();
        /// <summary>
        /// The Add*Id methods below keep mFrameIds, mLoadIds and mOtherLoadIds free of duplicates.
        /// </summary>
        internal List<int> mFrameIds = new List<int>();
        internal List<int> mLoadIds = new List<int>();
        internal List<int> mOtherLoadIds = new List<int>();
        internal List<int> mElementIds = new List<int>();
        internal List<int> mConstraintIds = new List<int>();
        internal int mIndex;
        internal bool mBaked;
        internal Plane mLocalPlane = Plane.Unset;
        /// <summary>
        /// Holds the connection returned by the latest ToIfc call.
        /// </summary>
        internal IfcStructuralPointConnection mIfcConnection = null;
        internal string mTag = "";
        internal string mStoryName = "";
        /// <summary>
        /// Goes through the Point setter, so the value is scaled from CAD units and the Rhino
        /// object sync runs.
        /// </summary>
        internal StructNode(IStructNode node) : base(node) { Point = node.Point; }
        /// <summary>
        /// Reading multiplies by mScaleToCAD: with a factor of 1000, a model point (1,0,0) reads as
        /// (1000,0,0). Writing multiplies by mScaleFromCAD.
        /// </summary>
        public Point3d Point { get { return ModelPoint*SolviFen.SolviFen.mScaleToCAD; } set { ModelPoint = value*SolviFen.SolviFen.mScaleFromCAD; } }
        internal virtual Point3d ModelPoint { get { return mPt; } set { 
                // mPt is stored first. If the object with this Guid is not a point object, the
                // setter returns after only this. A missing active document makes the lookup
                // throw.
                mPt = value;
                
                Point3d temp = Point3d.Unset;
                var o = Rhino.RhinoDoc.ActiveDoc.Objects.Find(Guid);
                if (o is Rhino.DocObjects.PointObject)
                    temp = (o as Rhino.DocObjects.PointObject).PointGeometry.Location;
                else return;
                // The Rhino location is moved into the model frame, and its offset from the new
                // point, scaled to CAD units, moves the object. Moving from (0,0,0) to (0,0,2) at
                // scale 1 translates it by (0,0,2).
                temp.Transform(SolviFen.SolviFen.mXformFromCAD);
                Transform x = Transform.Translation((ModelPoint-temp)*SolviFen.SolviFen.mScaleToCAD);
                Rhino.RhinoDoc.ActiveDoc.Objects.Transform(Guid, x, true);
            } }
        public StructNodeRestraint Restraint { get { return mRestraint; } set { mRestraint = value; } }
        public StructNodeSupport Support { get { return mSupport; } set { mSupport = value; } }
        /// <summary>
        /// Restraint and support are duplicated, so copies do not share them. mPt is copied
        /// directly, skipping the Rhino sync, and the id and line lists start empty.
        /// </summary>
        internal StructNode(StructNode node) : base(node)
        {
            mPt = node.mPt;
            if (node.mRestraint != null)
                mRestraint = node.mRestraint.Duplicate();
            if (node.mSupport != null)
                mSupport = node.mSupport.Duplicate();
        }
        public StructNode() : base() { }
        /// <summary>
        /// The point goes through the ModelPoint setter, which already looks up a Rhino object by
        /// the current Guid.
        /// </summary>
        internal StructNode(int ID, Point3d pt) : base(ID) { ModelPoint = new Point3d(pt.X, pt.Y, pt.Z); }
        internal StructNode(int ID, string name, Point3d pt) : this(ID, pt) { mName = name; }
        internal StructNode(int ID) : this(ID, new Point3d()) { }
        /// <summary>
        /// Only the default base constructor runs. useglobal is stored as the constraint axis, and
        /// restraint and support are duplicated only when given.
        /// </summary>
        internal StructNode(int ID, Point3d pt, int useglobal, StructNodeRestraint r, StructNodeSupport s)
        {
            mID = ID;
            ModelPoint = pt;
            if (r != null) mRestraint = r.Duplicate();
            if (s != null) mSupport = s.Duplicate();
            mConstraintAxis = useglobal;
        }
        /// <summary>
        /// Does nothing for null attributes. Restraint and support are duplicated only when
        /// present, and the spring property is taken only when positive. Color, constraint axis and
        /// the local-axis flag are always overwritten, and the point mass is set only on an
        /// SAPNode.
        /// </summary>
        internal void ApplyAttributes(StructNodeAttributes atts)
        {
            if (atts == null)
                return;
            if (!string.IsNullOrEmpty(atts.Name))
            {
                // The delimiter and valleBex.cls are both replaced with DelimiterReplacement in
                // the name.
                mName = atts.Name.Replace(valleBex.Delimiter, valleBex.DelimiterReplacement);
                mName = mName.Replace(valleBex.cls, valleBex.DelimiterReplacement);
            }
            if (atts.Restraint != null)
                mRestraint = atts.Restraint.Duplicate();
            if (atts.SpringProp > 0)
                mSpringProp = atts.SpringProp;
            if (atts.SupportStiffness != null)
                mSupport = atts.SupportStiffness.Duplicate();
            mColor = atts.Color;
            mConstraintAxis = atts.ConstraintAxis;
            if (atts.PointMass != null && this is SAPNode)
                (this as SAPNode).mPointMass = atts.PointMass;
            mLocalAxisSupport = atts.mLocalAxisSupport;
        }
        internal static StructNode Parse(StructureAnalysisModel m, string str) { List<string> arrText = StructObj.getFields(str); return Parse(m, arrText); }
        /// <summary>
        /// Uses a coordinate factor of 1 and a load factor of 1.
        /// </summary>
        internal static StructNode Parse(StructureAnalysisModel m, List<string> arrText) { return Parse(m, arrText, 1, 1); }
        /// <summary>
        /// Expects "NODE,id,x,y,z". Coordinates are parsed with valleBex.ni and multiplied by
        /// factor, so factor 1000 turns 1.5 into 1500. loadFactor is not used here. A short or
        /// malformed record throws instead of returning null.
        /// </summary>
        internal static StructNode Parse(StructureAnalysisModel m, List<string> arrText, double factor, double loadFactor)
        {
            if (arrText == null)
                return null;
            if (string.Compare(arrText[0], "NODE", true) != 0)
                return null;
            // The constructor already set the origin through ModelPoint, so the initializer runs
            // the setter a second time.
            return new StructNode(int.Parse(arrText[1])) { ModelPoint = new Point3d(double.Parse(arrText[2], valleBex.ni) * factor, double.Parse(arrText[3], valleBex.ni) * factor, double.Parse(arrText[4], valleBex.ni) * factor) };
        }
        /// <summary>
        /// Six flags in X, Y, Z, XX, YY, ZZ order, such as "true,true,true,false,false,false";
        /// empty when there is no restraint.
        /// </summary>
        protected string restraintToString()
        {
            if (mRestraint != null)
                return (mRestraint.X ? "true" : "false") + "," + (mRestraint.Y ? "true" : "false") + "," + (mRestraint.Z ? "true" : "false") + "," + (mRestraint.XX ? "true" : "false") + "," + (mRestraint.YY ? "true" : "false") + "," + (mRestraint.ZZ ? "true" : "false");
            return "";
        }
        protected string supportToString()
        {
            // Six stiffnesses in the same order as the restraint flags, formatted with valleBex.ni
            // so the decimal separator stays fixed.
            if (mSupport != null)
                return mSupport.X.ToString(valleBex.ni) + "," + mSupport.Y.ToString(valleBex.ni) + "," + mSupport.Z.ToString(valleBex.ni) + "," + mSupport.XX.ToString(valleBex.ni) + "," + mSupport.YY.ToString(valleBex.ni) + "," + mSupport.ZZ.ToString(valleBex.ni);
            return "";
        }
        /// <summary>
        /// An explicit name wins. Otherwise id 7 gives mNamePrefix + "nd7".
        /// </summary>
        public override string genName()
        {
            if (!string.IsNullOrEmpty(mName)) return mName;
            return StructureAnalysisModel.mNamePrefix + "nd" + mID.ToString();
        }
        public override string genNamePref() { return StructureAnalysisModel.mNamePrefix + "Node"; }

        /// <summary>
        /// Deletes any Rhino object with the current Guid, adds a new point in CAD coordinates on
        /// the node layer, and keeps its Guid. An empty color leaves the default color source. The
        /// method always returns true.
        /// </summary>
        virtual internal bool bimBake(RhinoDoc doc)
        {
            Rhino.DocObjects.RhinoObject ro = doc.Objects.Find(Guid);
            if (ro != null)
                doc.Objects.Delete(ro.Id, true);
            Point3d pt = ModelPoint;
            pt.Transform(SolviFen.SolviFen.mXformToCAD);
            var attr = doc.CreateDefaultAttributes();
            attr.LayerIndex = StructureModel.mLayers.nodeLayer.LayerIndex;
            if (mColor != Color.Empty)
            {
                attr.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
                attr.ObjectColor = mColor;
            }
            setAttributes(attr);
            // Tags the object with a user string stored under the mOrganizationName key.
            attr.SetUserString(StructObj.mOrganizationName, "SyroMex StructCAD3D");
            Guid = doc.Objects.AddPoint(pt, attr);
            mBaked = true; return true;

        }
        /// <summary>
        /// The joint is removed from the model data only when a Model is set; the base deletion
        /// then runs either way.
        /// </summary>
        public override bool deleteObj(RhinoDoc doc, bool removeHigher)
        {
            if (Model != null)
                Model.mData.RemoveJoint(mID, false);
            return base.deleteObj(doc, removeHigher);
        }
        public override bool deleteObj(RhinoDoc doc)
        {
            if (Model != null)
                Model.mData.RemoveJoint(mID, false);
            return base.deleteObj(doc);
        }
        /// <summary>
        /// The flags are joined with no separator and start with a capital, so a fully fixed node
        /// gives "TrueTrueTrueTrueTrueTrue".
        /// </summary>
        string RestraintCode(StructNodeRestraint r)
        {
            return (r.X ? "True" : "False") + (r.Y ? "True" : "False") + (r.Z ? "True" : "False") + (r.XX ? "True" : "False") + (r.YY ? "True" : "False") + (r.ZZ ? "True" : "False");
        }
        /// <summary>
        /// Only X, Y and Z count; rotational restraints are ignored.
        /// </summary>
        internal bool HasTranslationalRestraint()
        {
            if (mRestraint != null)
                if (mRestraint.X || mRestraint.Y || mRestraint.Z)
                    return true;
            return false;
        }

        /// <summary>
        /// A load id already present is not added again, and the method returns false.
        /// </summary>
        internal bool AddLoadId(int ld)
        {
            if (mLoadIds.Contains(ld))
                return false;
            mLoadIds.Add(ld);
            return true;
        }
        internal bool RemoveLoadId(int ld)
        {
            return mLoadIds.Remove(ld);
        }
        internal bool AddOtherLoadId(int ld)
        {
            if (mOtherLoadIds.Contains(ld))
                return false;
            mOtherLoadIds.Add(ld);
            return true;
        }
        internal bool RemoveOtherLoadId(int ld)
        {
            return mOtherLoadIds.Remove(ld);
        }
        internal bool AddFrameId(int ld)
        {
            if (mFrameIds.Contains(ld))
                return false;
            mFrameIds.Add(ld);
            return true;
        }
        internal bool RemoveFrameId(int ld)
        {
            return mFrameIds.Remove(ld);
        }
        /// <summary>
        /// Returns the first line in the set that contains the node id. The set's order is not
        /// defined, so when several lines match, which one comes back is not fixed.
        /// </summary>
        internal StructLine FindLine(int id)
        {
            foreach (StructLine e in mLines)
                if (e != null)
                {
                    if (e.containsNode(id))
                        return e;
                }
            return null;
        }
        internal bool AddLine(StructLine l) { return mLines.Add(l); }
        internal bool RemoveLine(StructLine l) { return mLines.Remove(l); }
        /// <summary>
        /// Restraint flags are set first as boolean stiffnesses. Support values then fill only the
        /// directions that are still empty and whose size is above 1e-9. A node fixed in X with
        /// support X = 5000 and Y = 5000 keeps X rigid and gets a linear Y stiffness of 5000. With
        /// neither restraint nor support, no condition is attached.
        /// </summary>
        internal IfcStructuralPointConnection ToIfc(IfcStructuralAnalysisModel a, StructureAnalysisModel.ConvertToIfcOptions options, List<int> ids)
        {
            var db = a.Database;
            IfcBoundaryNodeCondition bnc = null;
            if (mRestraint != null)
                if (mRestraint.X || mRestraint.Y || mRestraint.Z || mRestraint.XX || mRestraint.YY || mRestraint.ZZ)
                {
                    bnc = new IfcBoundaryNodeCondition(db) { Name = mName };
                    if (mRestraint.X) bnc.TranslationalStiffnessX = new IfcTranslationalStiffnessSelect(mRestraint.X);
                    if (mRestraint.Y) bnc.TranslationalStiffnessY = new IfcTranslationalStiffnessSelect(mRestraint.Y);
                    if (mRestraint.Z) bnc.TranslationalStiffnessZ = new IfcTranslationalStiffnessSelect(mRestraint.Z);
                    if (mRestraint.XX) bnc.RotationalStiffnessX = new IfcRotationalStiffnessSelect(mRestraint.XX);
                    if (mRestraint.YY) bnc.RotationalStiffnessY = new IfcRotationalStiffnessSelect(mRestraint.YY);
                    if (mRestraint.ZZ) bnc.RotationalStiffnessZ = new IfcRotationalStiffnessSelect(mRestraint.ZZ);
                }
            if (mSupport != null)
            {
                // A condition created here, when there are no active restraints, gets no name.
                if (bnc == null) bnc = new IfcBoundaryNodeCondition(db);
                if (Math.Abs(mSupport.X) > 0.000000001)
                {
                    if (bnc.mTranslationalStiffnessX == null)
                        bnc.TranslationalStiffnessX = new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(mSupport.X));
                }
                if (Math.Abs(mSupport.Y) > 0.000000001)
                {
                    if (bnc.mTranslationalStiffnessY == null)
                        bnc.TranslationalStiffnessY = new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(mSupport.Y));
                }
                if (Math.Abs(mSupport.Z) > 0.000000001)
                {
                    if (bnc.mTranslationalStiffnessZ == null)
                        bnc.TranslationalStiffnessZ = new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(mSupport.Z));
                }
                if (Math.Abs(mSupport.XX) > 0.000000001)
                {
                    if (bnc.RotationalStiffnessX == null)
                        bnc.RotationalStiffnessX = new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(mSupport.XX));
                }
                if (Math.Abs(mSupport.YY) > 0.000000001)
                {
                    if (bnc.RotationalStiffnessY == null)
                        bnc.RotationalStiffnessY = new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(mSupport.YY));
                }
                if (Math.Abs(mSupport.ZZ) > 0.000000001)
                {
                    if (bnc.RotationalStiffnessZ == null)
                        bnc.RotationalStiffnessZ = new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(mSupport.ZZ));
                }

            }
            // Exported in model coordinates, not CAD-scaled ones.
            Point3d pt = ModelPoint;
            // The id is also written as the Description text, and the connection is cached in
            // mIfcConnection.
            return mIfcConnection = new IfcStructuralPointConnection(a, new IfcVertexPoint(db, pt, ids), mID, ids) { Guid=Guid, Name = mName, Description = mID.ToString(), AppliedCondition = bnc };
        }
        internal SAPFrame FindFrame(int nodeID)
        {
            // Ids with no frame and tendon frames are skipped; the first frame that matches nodeID is
            // returned.
            foreach(int frameId in mFrameIds)
            {
                SAPFrame frame = Model.mData.mFrames[frameId];
                if(frame == null)
                    continue;
                if(frame is SAPTendon)
                    continue;
                if(frame.hasNode(nodeID))
                    return frame;
            }
            return null;
        }
    }
}
