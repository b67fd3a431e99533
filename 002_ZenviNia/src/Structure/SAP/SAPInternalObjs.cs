/*
 * Holds the objects that are written into a CSi model through cSapModel: vehicle loads, section
 * cuts, staged-construction stages and their operations, joint constraints, springs and frame
 * lateral bracing. Section cuts and stages write themselves in updateCOM, which turns enum values
 * into the API's integer codes by adding one, maps Change_Section_Properties_and_Age to 11, and
 * reports a failed call through valleBex.printMessage. Constraints take two steps:
 * SAPConstraintBasis.apply defines the named constraint from six flags, then applyPoints resolves
 * the stored list id through Model.mData and gives that name to each listed joint. The other
 * classes store constructor arguments and defaults, and two of them add a ToString summary.
 */
using CSiAPIv1;
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using ZenviNia.Geometry;
using ZenviNia.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;

namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// Describes one vehicle load entry. Each numeric value starts at double.MinValue, which marks
    /// it as not set, so a caller only fills the values that its load type uses.
    /// </summary>
    public class SAPVehicleLoad
    {
        public enum LoadType { FixedLength, Leading, Trailing, VariableLength, unknown }
        LoadType vehicleLoadType;
        public LoadType VehicleLoadType
        {
            get { return vehicleLoadType; }
            set { vehicleLoadType = value; }
        }
        public double LoadUniform
        {
            get { return mLoadUniform; }
            set { mLoadUniform = value; }
        }
        public double LoadAxle
        {
            get { return mLoadAxle; }
            set { mLoadAxle = value; }
        }
        public double MinDistance
        {
            get { return mMinDistance; }
            set { mMinDistance = value; }
        }
        public double MaxDistance
        {
            get { return mMaxDistance; }
            set { mMaxDistance = value; }
        }
        /// <summary>
        /// Because ToString tests each value with "&gt; double.MinValue", any value left at this
        /// default is left out of the text, while zero or a negative value is still printed.
        /// </summary>
        double mLoadUniform = double.MinValue;
        double mLoadAxle = double.MinValue;
        double mMinDistance = double.MinValue;
        double mMaxDistance = double.MinValue;
        public SAPVehicleLoad()
        {

        }
        public SAPVehicleLoad(LoadType type)
        {
            VehicleLoadType = type;
        }
        public override string ToString()
        {
            // Builds the text by appending only the values that were set. For example, a Leading
            // load with only LoadAxle set prints the type name, then " Laxle = " and the axle
            // value formatted with valleBex.niDOT. The uniform load and the a and b distances are
            // omitted.
            return VehicleLoadType.ToString() + (LoadUniform > double.MinValue ? " Luniform = " + LoadUniform.ToString(valleBex.niDOT) : "") + (LoadAxle > double.MinValue ? " Laxle = " + LoadAxle.ToString(valleBex.niDOT) : "") + (MinDistance > double.MinValue ? " a = " + MinDistance.ToString(valleBex.niDOT) : "") + (MaxDistance > double.MinValue ? " b = " + MaxDistance.ToString(valleBex.niDOT) : "");
        }

    }
    /// <summary>
    /// Describes a section cut that is defined either by a quadrilateral (mQuadCut) or by a group
    /// together with a local plane (mLocalAxis). When mQuadCut is not null it takes precedence in
    /// Orientation, getCentreQuad and updateCOM.
    /// </summary>
    public class SAPSectionCut : StructObj
    {
        /// <summary>
        /// Sent to the API as (int)mType + 1, so the enum order must stay aligned with the API's
        /// cut-type codes.
        /// </summary>
        internal SAPSectionCutType mType;
        public Polyline mQuadCut;
        internal Plane mLocalAxis;
        double mAngle;
        string mGroupName = "";
        /// <summary>
        /// When false, Orientation keeps the X direction that comes from the quad edge or the local
        /// plane. When true, it rebuilds X from a global reference axis before mAngle is applied.
        /// </summary>
        internal bool mAngleAutoUpdate = true;
        bool mDefaultResultLocation = true;
        int mResultSide = 1;
        /// <summary>
        /// Passed as the section name for both the Z and the X axis definitions in
        /// SetLocalAxesAdvancedAnalysis.
        /// </summary>
        internal string mUpdateToSectionName = "NONE";
        public bool DefaultResultLocation { get { return mDefaultResultLocation; } set { mDefaultResultLocation = value; } }
        public int ResultSide { get { return mResultSide; } set { mResultSide = value; } }
        /// <summary>
        /// Unit Z axis of Orientation, so it already includes mAngle and the CAD transform. Each
        /// access recomputes the whole plane.
        /// </summary>
        internal Vector3d localZ
        {
            get
            {
                Vector3d v = Orientation.ZAxis;
                v.Unitize();
                return v;
            }
        }
        internal Vector3d localX
        {
            get
            {
                Vector3d v = Orientation.XAxis;
                v.Unitize();
                return v;
            }
        }
        double mAngleDesign = 0;
        public double AngleDesign { get { return mAngleDesign; } set { mAngleDesign = value; } }
        /// <summary>
        /// Builds the cut's local plane from its normal and centre, then rotates X and Y by mAngle
        /// degrees about the normal and maps the result with mXformToCAD.
        /// </summary>
        public virtual Plane Orientation
        {
            get 
            {
                Plane result;
                Vector3d zDir, xDir;
                Point3d centre;
                if (mQuadCut != null)
                {
                    // Reads the first four points of the quad. The normal is the cross product of
                    // the two unitized diagonals. For the square (0,0,0), (1,0,0), (1,1,0),
                    // (0,1,0), the diagonals give zDir = (0,0,1) and the first edge gives xDir =
                    // (1,0,0).
                    Point3d p0 = mQuadCut[0], p1 = mQuadCut[1], p2 = mQuadCut[2], p3 = mQuadCut[3];
                    Vector3d v0 = p2 - p0, v1 = p3 - p1;
                    xDir = p1 - p0;
                    v0.Unitize(); v1.Unitize();
                    zDir = Vector3d.CrossProduct(v0, v1);
                    zDir.Unitize();
                    // The centre comes back scaled by mScaleFromCAD. The direction vectors need no
                    // scaling.
                    centre = getCentreQuad();
                }
                else
                {
                    // With no quad, the normal, centre and X direction come directly from the
                    // stored local plane.
                    zDir = mLocalAxis.Normal;
                    centre = mLocalAxis.Origin;
                    xDir = mLocalAxis.XAxis;
                }
                // Manual mode: the supplied X direction is kept, and Y is zDir × xDir, so the
                // plane stays right-handed about zDir.
                if (mAngleAutoUpdate == false)
                {
                    xDir.Unitize();
                    Vector3d yDir = Vector3d.CrossProduct(zDir, xDir);
                    if (Math.Abs(mAngle) > 1e-6)
                    {
                        // Converts degrees to radians. The rotation is about zDir through the
                        // world origin, and because only direction vectors are transformed, the
                        // choice of centre has no effect.
                        Transform r90 = Transform.Rotation(mAngle * Math.PI / 180, zDir, Point3d.Origin);
                        xDir.Transform(r90);
                        yDir.Transform(r90);
                    }
                    result = new Plane(centre, xDir, yDir);
                }
                else if (Math.Abs(Math.Cos(BasicOpenNurbs.calcAngleBetweenVectors(Vector3d.XAxis, zDir))) > Model.mCosAngleTolerance)
                {
                    // Used when the absolute cosine between global X and zDir exceeds
                    // Model.mCosAngleTolerance. Global Z is the reference: with zDir = (1,0,0), Y
                    // becomes (0,-1,0) and X becomes (0,0,1).
                    Vector3d yDir = Vector3d.CrossProduct(zDir, Vector3d.ZAxis);
                    yDir.Unitize();
                    xDir = Vector3d.CrossProduct(yDir, zDir);
                    if (Math.Abs(mAngle) > 1e-6)
                    {
                        Transform r90 = Transform.Rotation(mAngle * Math.PI / 180, zDir, Point3d.Origin);
                        xDir.Transform(r90);
                        yDir.Transform(r90);
                    }
                    result = new Plane(centre, xDir, yDir);
                }
                else
                {
                    // In the other case global X is the reference: with zDir = (0,0,1), Y becomes
                    // (0,1,0) and X becomes (1,0,0).
                    Vector3d yDir = Vector3d.CrossProduct(zDir, Vector3d.XAxis);
                    yDir.Unitize();
                    xDir = Vector3d.CrossProduct(yDir, zDir);
                    if (Math.Abs(mAngle) > 1e-6)
                    {
                        Transform r90 = Transform.Rotation(mAngle * Math.PI / 180, zDir, Point3d.Origin);
                        xDir.Transform(r90);
                        yDir.Transform(r90);
                    }
                    result = new Plane(centre, xDir, yDir);
                }
                // Every branch passes through this transform, so callers receive the plane in CAD
                // coordinates.
                result.Transform(SolviFen.SolviFen.mXformToCAD);
                return result;
            }
        }
        /// <summary>
        /// Sums the quad points, then multiplies by mScaleFromCAD / 4. For the unit square with a
        /// scale of 1 this gives (0.5,0.5,0). With no quad it returns Point3d.Unset.
        /// </summary>
        internal Point3d getCentreQuad()
        {
            if (mQuadCut != null)
            {
                Point3d centre = new Point3d();
                foreach (Point3d pt in mQuadCut)
                    centre += pt;
                double factor = SolviFen.SolviFen.mScaleFromCAD / 4;
                centre = new Point3d(factor * centre.X, factor * centre.Y, factor * centre.Z);
                return centre;
            }
            return Point3d.Unset;
        }
        internal double mAngleDegrees
        {
            get { return mAngle; }
            set { mAngle = value; }
        }
        public SAPSectionCut() { }
        public SAPSectionCut(int ID, string name, string groupname, Polyline quadCut, Plane localaxis)
            : base(ID, name)
        {
            mGroupName = groupname;
            mQuadCut = quadCut;
            mLocalAxis = localaxis;
        }
        /// <summary>
        /// An invalid vector stores the fallback angle. Otherwise it stores the angle that
        /// calcAngleBetweenVectors returns for the local plane's Z and X axes and the unitized
        /// vector, converted from radians to degrees. Both paths return true.
        /// </summary>
        internal bool applyAngle(Vector3d v, double fallback)
        {
            if (!v.IsValid)
            {
                mAngleDegrees = fallback;
                return true;
            }
            Plane lxyz = mLocalAxis; Vector3d v2 = v; v2.Unitize();
            mAngleDegrees = BasicOpenNurbs.calcAngleBetweenVectors(lxyz.ZAxis, lxyz.XAxis, v2) * 180 / Math.PI;
            return true;
        }
        /// <summary>
        /// Defines or redefines the cut, by quad when one exists and otherwise by group, then sends
        /// the local axes and result settings. Coordinates are multiplied by lengthscalefactor.
        /// </summary>
        public bool updateCOM(cSapModel model, double lengthscalefactor)
        {
            if (mQuadCut != null)
            {
                // The API takes the four corners as separate X, Y and Z arrays, filled in the
                // order of the polyline points.
                double[] x = new double[4], y = new double[4], z = new double[4];
                int count = 0;
                foreach (Point3d p in mQuadCut)
                {
                    x[count] = p.X * lengthscalefactor;
                    y[count] = p.Y * lengthscalefactor;
                    z[count] = p.Z * lengthscalefactor;
                    count++;
                }
                // A nonzero return from either define call is treated as failure. It stops the
                // method before any axis or result settings are sent.
                if (model.SectCut.SetByQuad(mName, mGroupName, (int)mType + 1, ref x, ref y, ref z) != 0)
                {
                    valleBex.printMessage("Failed to update/update section cut " + mName);
                    return false;
                }
            }
            else if (model.SectCut.SetByGroup(mName, mGroupName, (int)mType + 1) != 0)
            {
                valleBex.printMessage("Failed to update/update section cut " + mName);
                return false;
            }
            // Analysis cuts send the unit localZ and localX vectors as advanced local axes, and
            // only when Orientation yields a valid plane. The return value of that call is not
            // checked.
            if (mType == SAPSectionCutType.ANALYSIS)
            {
                Plane lcs = Orientation;
                if (lcs.IsValid)
                {
                    int[] secTags = new int[2], secTags2 = new int[2];
                    string[] name = new string[2], name2 = new string[2];
                    double[] value = new double[] { localZ.X, localZ.Y, localZ.Z }, value2 = new double[] { localX.X, localX.Y, localX.Z };
                    model.SectCut.SetLocalAxesAdvancedAnalysis(mName, true, 3, mUpdateToSectionName, ref secTags, ref name, ref value, 12, 3, mUpdateToSectionName,
                        ref secTags2, ref name2, ref value2);
                }
            }
            else
            {
                // Design cuts send the design angle only when it is nonzero, and send the result
                // location only when it is not the default, passing zero coordinates.
                if (AngleDesign != 0)
                    model.SectCut.SetLocalAxesAngleDesign(mName, AngleDesign);
                if (!mDefaultResultLocation)
                    model.SectCut.SetResultLocation(mName, mDefaultResultLocation, 0.0, 0.0, 0.0);
            }
            // The result side is sent for every cut type. The method returns true once the define
            // call has succeeded, whatever the later calls return.
            model.SectCut.SetResultsSide(mName, mResultSide);
            return true;
        }
    }
    /// <summary>
    /// One operation inside a construction stage. mLoadName and mLoadCase hold different things
    /// depending on the constructor: a load type and a pattern name, a frame or link object type
    /// and an update-section name, or empty strings.
    /// </summary>
    public class SAPStageOperation
    {
        public enum LoadType { Load, Accel }
        public enum ObjectType { Group, Frame, Cable, Tendon, Area, Solid, Link, Point }
        internal string mObjectName;
        internal string mLoadName;
        internal string mLoadCase;
        public SAPStageOperationType mOperationType;
        internal ObjectType mObjectType;
        internal double mAge;
        internal double mScaleFactor;

        public SAPStageOperation()
        { }
        public SAPStageOperation(SAPStageOperationType opType, ObjectType objtype, string objname, double age)
        {
            mOperationType = opType;
            mObjectType = objtype;
            mObjectName = objname;
            mAge = age;
            mScaleFactor = 0;
            mLoadName = "";
            mLoadCase = "";
        }
        /// <summary>
        /// Load form: pattern must not be null because its mName is read. The age is zeroed.
        /// </summary>
        public SAPStageOperation(SAPStageOperationType opType, ObjectType objtype, string objname,  LoadType loadtype, SAPLoadPattern pattern, double sfactor)
        {
            mOperationType = opType;
            mObjectType = objtype;
            mObjectName = objname;
            mLoadName = loadtype.ToString();
            mLoadCase = pattern.mName;
            mScaleFactor = sfactor;
            mAge = 0;
        }
        /// <summary>
        /// Section-update form: the frame or link type name goes into mLoadName and the section
        /// name into mLoadCase. SAPStage.updateCOM later sends these as frameLinkObj and
        /// frameLinkObjType respectively.
        /// </summary>
        public SAPStageOperation(SAPStageOperationType opType, ObjectType objtype, string objname, ObjectType framelinktype, string updatesectionname, double age)
        {
            mOperationType = opType;
            mObjectType = objtype;
            mObjectName = objname;
            mLoadName = framelinktype.ToString();
            mLoadCase = updatesectionname;
            mScaleFactor = 0;
            mAge = age;
        }
    }
    /// <summary>
    /// A stage of a staged nonlinear load case, with its operations, duration, comment and output
    /// flag.
    /// </summary>
    public class SAPStage:StructStage
    {

        internal double mDuration;
        internal bool mOutput;
        internal string mComment;
        internal List<SAPStageOperation> mOperations = new List<SAPStageOperation>();
        public SAPStage() { }
        public SAPStage(int id, string name, List<SAPStageOperation> operations, double duration, string comment, bool output)
            : base(id, name)
        {
            mOperations = operations;
            mDuration = duration;
            mComment = comment;
            mOutput = output;
        }
        /// <summary>
        /// Packs every operation into parallel arrays and sends them in a single SetStageData_2
        /// call. With no operations it returns false without calling the API.
        /// </summary>
        public bool updateCOM(cSapModel model, string loadcasename, int stageNum)
        {
            int numOps = mOperations.Count;
            if (numOps > 0)
            {
                int[] operations = new int[numOps];
                string[] objectType = new string[numOps], ObjectName = new string[numOps], frameLinkObjType = new string[numOps], frameLinkObj = new string[numOps];
                double[] age = new double[numOps];
                double[] sfactor = new double[numOps];
                int c = 0;
                foreach (SAPStageOperation op in mOperations)
                {
                    SAPStageOperationType type = op.mOperationType;
                    int toperation = 1;
                    // Operation codes are the enum ordinal plus one, so ordinal 0 becomes 1,
                    // except Change_Section_Properties_and_Age, which is sent as 11.
                    if (type == SAPStageOperationType.Change_Section_Properties_and_Age)
                        toperation = 11;
                    else
                        toperation = (int)type + 1;
                    operations[c] = toperation;
                    objectType[c] = op.mObjectType.ToString();
                    ObjectName[c] = op.mObjectName;
                    age[c] = op.mAge;
                    // Note the pairing: mLoadName fills frameLinkObj and mLoadCase fills
                    // frameLinkObjType.
                    frameLinkObj[c] = op.mLoadName;
                    frameLinkObjType[c] = op.mLoadCase;
                    sfactor[c] = op.mScaleFactor;
                    c++;
                }
                if (model.LoadCases.StaticNonlinearStaged.SetStageData_2(loadcasename, stageNum, numOps, ref operations, ref objectType, ref  ObjectName, ref age, ref frameLinkObj, ref frameLinkObjType, ref sfactor) == 0)
                    return true;
                else valleBex.printMessage("Failed to add stage data for " + mID.ToString() + " in loadcase " + loadcasename);
            }
            return false;
        }
    }
    /// <summary>
    /// Base of all joint constraints. mPointList holds the id of a StructList in
    /// Model.mData.mLists, and the base apply does nothing and returns false.
    /// </summary>
    public class SAPConstraint : StructConstraint
    {
        internal int mPointList;
        internal bool mReplace = true;
        public SAPConstraint()
        { }
        public SAPConstraint(string name) : base(name)
        { }
        /// <summary>
        /// With a null list, mPointList stays 0.
        /// </summary>
        protected SAPConstraint(string name, StructList list) :base(name)
        { if (list!=null)
            mPointList = list.ID; }
        internal virtual bool apply(cSapModel model)
        { return false; }
        /// <summary>
        /// Assigns the constraint defined under name to every loading point in the stored list. Ids
        /// with no loading point are skipped.
        /// </summary>
        internal bool applyPoints(cSapModel model, string name)
        {
            // Returns false when the stored id does not resolve to a list.
            StructList list = Model.mData.mLists[mPointList];
            if (list == null) return false;
            // ret is overwritten by each SetConstraint call, so the result reflects only the last
            // joint assigned. An empty list, or one with no matching joints, returns true.
            int ret = 0;
            foreach (int id in list.mPointIds)
            {
                var lp = Model.mData.mJoints[id];
                if (lp != null)
                    ret = model.PointObj.SetConstraint(lp.mName, ref name, StructObj.mItemTypeObjects, mReplace);

            }
            return ret==0;
        }
    }
    /// <summary>
    /// Constraint tied to an axis and a coordinate system. The constructors set mSys differently
    /// ("Global", "Local", "Simple"). The public full constructor stores the system name in
    /// mLocalSys and leaves mSys at "Global".
    /// </summary>
    public class SAPConstraintAxis : SAPConstraint
    {
        public enum AXIS { X, Y, Z, AUTO }
        internal AXIS mAxis= AXIS.AUTO;
        internal string mSys = "Global";
        public SAPConstraintAxis()
        { }
        protected SAPConstraintAxis(string name) : base(name)
        {
            mAxis = AXIS.AUTO;
            mSys = "Local";
        }
        protected SAPConstraintAxis(string name, StructList listNodes) : base(name, listNodes)
        {
            mAxis = AXIS.AUTO;
            mSys = "Simple";
        }
        /// <summary>
        /// Replaced by coordSys.Name only when a system is supplied.
        /// </summary>
        internal string mLocalSys = "Global";
        public SAPConstraintAxis(string name, StructList listNodes, AXIS axis, IStructAxis coordSys, bool replace) : base(name, listNodes)
        {
            mAxis = axis;
            if (coordSys != null)
                mLocalSys = coordSys.Name;
            mReplace = replace;
        }
    }
    /// <summary>
    /// Adds only the mCheckStoreyLevels flag, which defaults to false, to the axis constraint
    /// fields.
    /// </summary>
    public class SAPConstraintDiaphragm : SAPConstraintAxis
    {
        public SAPConstraintDiaphragm()
        {}
        public SAPConstraintDiaphragm(string name, StructList listNodes, AXIS axis, IStructAxis coordSys, bool replace) : base(name, listNodes, axis, coordSys, replace) { }
        internal bool mCheckStoreyLevels = false;
    }
    public class SAPConstraintPlate : SAPConstraintAxis
    {
        public SAPConstraintPlate()
        { }
        public SAPConstraintPlate(string name, StructList listNodes, AXIS axis, IStructAxis coordSys, bool replace):base(name, listNodes, axis, coordSys, replace)
        { }
    }
    public class SAPConstraintBeam : SAPConstraintAxis
    {
        public SAPConstraintBeam()
        { }
        public SAPConstraintBeam(string name, StructList listNodes, AXIS axis, IStructAxis coordSys, bool replace) : base(name, listNodes, axis, coordSys, replace) { }
    }
    public class SAPConstraintRod : SAPConstraintAxis
    {
        public SAPConstraintRod()
        { }
        public SAPConstraintRod(string name, StructList listNodes, AXIS axis, IStructAxis coordSys, bool replace) : base(name, listNodes, axis, coordSys, replace) { }
    }
    /// <summary>
    /// Constraint defined by six flags. apply chooses the API definition call from the runtime
    /// subclass.
    /// </summary>
    public abstract class SAPConstraintBasis : SAPConstraint
    {
        /// <summary>
        /// Flags in the order x, y, z, xx, yy, zz, exactly as given to the constructor, and passed
        /// by ref to the API.
        /// </summary>
        protected bool[] mConstraint = new bool[6];
        protected SAPConstraintBasis() { }
        protected SAPConstraintBasis(string name, StructList listNodes, bool x, bool y, bool z, bool xx, bool yy, bool zz) : base(name, listNodes)
        {
            mConstraint = new bool[] { x, y, z, xx, yy, zz };
        }
        internal override bool apply(cSapModel model)
        {
            // A prefix is added when extra information is saved or the name is empty. For example,
            // mID 7 with an empty name gives "Constraint7_".
            string prefix = "";
            if (Model.SaveExtraInformation || string.IsNullOrEmpty(mName))
                prefix = "Constraint" + mID.ToString() + "_";
            string name = prefix + mName;
            int ret = 1;
            // Body, Equal, Line and Weld use the "Global" system, and Weld also passes its
            // tolerance. Any other subclass, including SAPConstraintLocal, falls through to
            // SetLocal.
            if (this is SAPConstraintBody)
                ret = model.ConstraintDef.SetBody(name, ref mConstraint, "Global");
            else if (this is SAPConstraintEqual)
                ret = model.ConstraintDef.SetEqual(name, ref mConstraint, "Global");
            else if (this is SAPConstraintLine)
                ret = model.ConstraintDef.SetLine(name, ref mConstraint, "Global");
            else if (this is SAPConstraintWeld)
                ret = model.ConstraintDef.SetWeld(name, ref mConstraint, ((SAPConstraintWeld)this).mTolerance, "Global");
            else
                ret = model.ConstraintDef.SetLocal(name, ref mConstraint);
            // Joints are assigned only when the definition succeeded. apply returns true either
            // way and ignores the result of applyPoints.
            if (ret == 0) applyPoints(model, name);
            return true;
        }
    }
    public class SAPConstraintLocal : SAPConstraintBasis
    {
        public SAPConstraintLocal()
        { }
        public SAPConstraintLocal(string name, StructList listNodes, bool x, bool y, bool z, bool xx, bool yy, bool zz) : base(name, listNodes, x, y, z, xx, yy, zz) { }
    }
    public class SAPConstraintBody : SAPConstraintBasis
    {
        public SAPConstraintBody()
        { }
        public SAPConstraintBody(string name, StructList listNodes, bool x, bool y, bool z, bool xx, bool yy, bool zz) : base(name, listNodes, x, y, z, xx, yy, zz) { }
    }
    public class SAPConstraintEqual : SAPConstraintBasis
    {
        public SAPConstraintEqual()
        { }
        public SAPConstraintEqual(string name, StructList listNodes, bool x, bool y, bool z, bool xx, bool yy, bool zz) : base(name, listNodes, x, y, z, xx, yy, zz) { }
    }
    public class SAPConstraintLine : SAPConstraintBasis
    {
        public SAPConstraintLine()
        { }
        public SAPConstraintLine(string name, StructList listNodes, bool x, bool y, bool z, bool xx, bool yy, bool zz) : base(name, listNodes, x, y, z, xx, yy, zz) { }
    }
    /// <summary>
    /// Weld constraint whose tolerance, 0.01 unless set, is passed to SetWeld.
    /// </summary>
    public class SAPConstraintWeld : SAPConstraintBasis
    {
        public double mTolerance
        {
            get { return mToleranceValue; }
            set { mToleranceValue = value; }
        }
        double mToleranceValue = 0.01;
        public SAPConstraintWeld()
        { }
        public SAPConstraintWeld(string name, StructList listNodes, bool x, bool y, bool z, bool xx, bool yy, bool zz, double tolerance) : base(name, listNodes, x, y, z, xx, yy, zz)
        {
            mTolerance = tolerance;
        }
    }
    /// <summary>
    /// Spring assignment data. SPRINGTYPE decides whether mStiffness and mSimpleSpringType or
    /// mLinkName describe the spring.
    /// </summary>
    public class SAPSpring : StructObj
    {
        public enum SIMPLESPRINGTYPE
        {
            TENSION_COMPRESSION,
            COMPRESSION_ONLY,
            TENSION_ONLY
        }
        public enum SPRINGTYPE
        {
            /// <summary>
            /// Explicit values 1 and 2, unlike the zero-based SIMPLESPRINGTYPE.
            /// </summary>
            SIMPLE_SPRING = 1,
            LINK_PROP = 2,
        }
        internal SIMPLESPRINGTYPE mSimpleSpringType;
        internal SPRINGTYPE mSpringType = SPRINGTYPE.SIMPLE_SPRING;
        internal double mStiffness;
        internal CARTAXIS mAxis;
        internal bool mNegativeDirection;
        internal double mAngle;
        internal bool mSiScale = false;
        internal string mLinkName = "";
        internal string mLinearname = "NONE";
        internal bool mReplace = true;
        /// <summary>
        /// Parameterless constructor leaves all defaults: SIMPLE_SPRING type, zero stiffness, empty
        /// link name and replace set to true.
        /// </summary>
        public SAPSpring()
        {}
        public SAPSpring(double stifness, SIMPLESPRINGTYPE springType, CARTAXIS direction, bool dirNegative, bool replace)
        {
            mSpringType = SPRINGTYPE.SIMPLE_SPRING;
            mSimpleSpringType = springType;
            mStiffness = stifness;
            mAxis = direction;
            mNegativeDirection = dirNegative;
            mReplace = replace;
        }

    }
    /// <summary>
    /// Line spring. The link constructor switches to LINK_PROP and reads link.Name, so link must
    /// not be null. The stiffness constructor keeps SIMPLE_SPRING and adds the SI-scale flag.
    /// </summary>
    public class SAPLineSpring : SAPSpring
    {
        public enum SPRINGLOCALONETYPE
        {
            PARALLEL_FRAME_LOCAL_AXIS,
            FRAME_23_PLANE,
            USER_SPECIFIED_VECTOR
        }
        internal SPRINGLOCALONETYPE mSpringLocalOneType;
        internal double mZPosition;
        /// <summary>
        /// Unset marks that no side vector has been given.
        /// </summary>
        internal Vector3d mJ1J2side = Vector3d.Unset;
        public SAPLineSpring()
        { }
        public SAPLineSpring(SAPSectLink link, CARTAXIS direction, bool dirNegative, double angle, bool replace)
        {
            mSpringType = SPRINGTYPE.LINK_PROP;
            mLinkName = link.Name;
            mAxis = direction;
            mNegativeDirection = dirNegative;
            mAngle = angle;
            mReplace = replace;
        }
        public SAPLineSpring(double stifness, SIMPLESPRINGTYPE springType, CARTAXIS direction, bool dirNegative, bool replace, bool siScale)
            : base(stifness, springType, direction, dirNegative, replace)
        {
            mSiScale = siScale;
        }
    }
    /// <summary>
    /// Area spring. The face constructor keeps NORMAL_AREA_FACE and passes X only as a placeholder
    /// axis. The axis constructor switches to PARALLEL_AREA_LOCAL_AXIS. Both constructors fix
    /// replace to true.
    /// </summary>
    public class SAPAreaSpring : SAPSpring
    {
        public enum SPRINGLOCALONETYPE
        {
            PARALLEL_AREA_LOCAL_AXIS,
            NORMAL_AREA_FACE,
            USER_SPECIFIED_VECTOR
        }
        internal SPRINGLOCALONETYPE mSpringLocalOneType = SPRINGLOCALONETYPE.NORMAL_AREA_FACE;
        /// <summary>
        /// Defaults to -2 until a constructor sets a face.
        /// </summary>
        internal int mFace = -2;
        internal bool mOutward = true;
        public SAPAreaSpring(double stifness, SIMPLESPRINGTYPE springType, int face, bool outward) : base(stifness, springType, CARTAXIS.X, false, true) 
        {
            mFace = face;
            mOutward = outward;
        }
        public SAPAreaSpring(double stifness, SIMPLESPRINGTYPE springType, CARTAXIS axis, bool negative, int face) : base(stifness, springType, axis, negative, true)
        {
            mSpringLocalOneType = SPRINGLOCALONETYPE.PARALLEL_AREA_LOCAL_AXIS;
            mFace = face;
        }
        public SAPAreaSpring()
        {}
    }
    /// <summary>
    /// Solid spring oriented normal to a face by default. Its constructor fixes the axis to X, the
    /// negative-direction flag to false and replace to true.
    /// </summary>
    public class SAPSolidSpring : SAPSpring
    {
        public enum SPRINGLOCALONETYPE
        {
            PARALLEL_SOLID_LOCAL_AXIS,
            NORMAL_SOLID_FACE,
            USER_SPECIFIED_VECTOR
        }
        internal SPRINGLOCALONETYPE mSpringLocalOneType = SPRINGLOCALONETYPE.NORMAL_SOLID_FACE;
        internal int mFace = 1;
        internal bool mOutward = true;
        public SAPSolidSpring()
        {}
        public SAPSolidSpring(double stifness, SIMPLESPRINGTYPE springType, int face, bool outward) : base(stifness, springType, CARTAXIS.X, false, true)
        {
            mFace = face;
            mOutward = outward;
        }
    }
    /// <summary>
    /// Lateral bracing for a frame, given either as uniform bracing or at up to two distances,
    /// which may be relative.
    /// </summary>
    public class SAPFrameLateralBracing
    {
        public enum BraceLocation { TOP, BOTTOM, TOP_BOTTOM }
        internal bool mUniformBracing;
        internal BraceLocation mLocation;
        public double mDistance1;
        public double mDistance2;
        internal bool mRelativeDistance;
        public SAPFrameLateralBracing()
        {}
        public SAPFrameLateralBracing(bool uniformBracing, BraceLocation location, double distance1, double distance2, bool relativeDistance)
        {
            mUniformBracing = uniformBracing;
            mLocation = location;
            mDistance1 = distance1;
            mDistance2 = distance2;
            mRelativeDistance = relativeDistance;
        }
        public override string ToString()
        {
            // Compact comma-separated summary. For example, uniform TOP bracing at 0 and 1 with
            // relative distances prints "U,TOP,0,1,Relative".
            return (mUniformBracing ? "U," : "NotU,") + mLocation.ToString() + "," + mDistance1.ToString() + "," + mDistance2.ToString() + (mRelativeDistance ? ",Relative" : ",NotR");
        }
    }
}
