/*
 * Builds the joints of a structural model from text definitions and transfers them to a SAP model.
 * parseFields reads a Point record into the joint for its id. addToModel then adds or moves the
 * matching SAP point, using the octree lookup to detect another joint at the same position. After
 * that it applies the merge number, local axes, restraints, springs, GUID and point mass to the
 * point under its final name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using ZenviNia.Geometry;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure
{
    internal class SAPNode : StructNode
    {
        /// <summary>
        /// Prefix for the message printed when a restraint cannot be set, e.g. Restraint at node
        /// N12.
        /// </summary>
        internal static string sAt = "Restraint at node "; 
        /// <summary>
        /// Zero leaves the SAP merge number as it is; any other value is applied in addToModel.
        /// </summary>
        internal int mMergeNumber = 0;
        internal bool mIsSpecial = true, mAutoMesh = false;

        public SAPPointMass mPointMass = null;
        internal SAPNode(IStructNode node) : base(node) { }
        public SAPNode() : base() { }
        internal SAPNode(StructNode structNode) : base(structNode) { }
        /// <summary>
        /// When the base leaves the name empty it becomes N plus the id, e.g. id 12 gives N12.
        /// </summary>
        internal SAPNode(int id, Point3d ptPos) : base(id, ptPos)
        {
            if (string.IsNullOrEmpty(Name))
                Name = "N" + id.ToString();
        }
        internal SAPNode(int id, string name, Point3d ptLoc) : base(id, name, ptLoc)
        {
            if (string.IsNullOrEmpty(Name))
                Name = "N" + id.ToString();
        }
        /// <summary>
        /// Splits the definition with StructObj.getFields and parses it with both factors at 1.
        /// </summary>
        internal static SAPNode Parse(StructureAnalysisModel model, string strDef)
        {
            return parseFields(model, StructObj.getFields(strDef));
            
        }
        
        internal static SAPNode parseFields(StructureAnalysisModel model, List<String> fields)
        {
            return parseFields(model, fields, 1.0, 1.0);
        }
        internal static SAPNode parseFields(StructureAnalysisModel model, List<String> fields, double m1)
        {
            return parseFields(model, fields, m1, 1.0);
        }
        /// <summary>
        /// The first field must start with Point followed by a space, ignoring case. The rest of
        /// that field is the name and, when it is an integer, also the id: Point 17 gives id 17
        /// named 17, while Point A3 takes the lowest free id from 1 and the name A3.
        /// </summary>
        internal static SAPNode parseFields(StructureAnalysisModel model, List<String> fields, double m1, double m2)
        {
            int numFields = fields.Count;
            int n = 1;
            if (numFields < n)
                return null;
            bool theend = fields[0].StartsWith("Point ", true, System.Globalization.CultureInfo.CurrentCulture);
            if (!theend)
                return null;
            int size = fields.Count - 1;
            int i = 0;
            int id = 0;
            if (!Int32.TryParse(fields[0].Substring(6), out id))
                id = model.mData.mJoints.findLowestAvailableID(1);
            SAPNode node = null;
            node = model.mData.mJoints.establishByID(id);
            node.Name = fields[0].Substring(6);
            // Coordinates start from the joint's current position, so any of X, Y or Z missing
            // from the text keeps its old value.
            Point3d loc = node.ModelPoint;
            i = 1;
            // Keys are tested only in the order CoordSys, CSys, X, Y, Z, SpecialJt, and each test
            // that matches consumes its field; the i++ at the end of a pass skips one more field.
            // With the fields Point 1, Z=3 and X=1, Z is read and X=1 is skipped, so X keeps its
            // old value.
            while (i <= size)
            {
                if (fields[i].StartsWith("CoordSys=", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    i++;
                    if (i > size)
                        break;
                }
                if (fields[i].StartsWith("CSys=", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    i++;
                    if (i > size)
                        break;
                }
                if (fields[i].StartsWith("X=", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    // Coordinates are multiplied by the length factor m1, e.g. X=2.5 with m1 =
                    // 1000 gives 2500.
                    loc.X = double.Parse(fields[i].Substring(2), valleBex.ni) * m1;
                    i++;
                    if (i > size)
                        break;
                }
                if (fields[i].StartsWith("Y=", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    loc.Y = double.Parse(fields[i].Substring(2), valleBex.ni) * m1;
                    i++;
                    if (i > size)
                        break;
                }
                if (fields[i].StartsWith("Z=", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    loc.Z = double.Parse(fields[i].Substring(2), valleBex.ni) * m1;
                    i++;
                    if (i > size)
                        break;
                }
                if (fields[i].StartsWith("SpecialJt=", true,System.Globalization.CultureInfo.CurrentCulture ))
                {
                    // The joint is special when the value contains yes in any letter case;
                    // anything else, including an empty value, clears the flag.
                    node.mIsSpecial = fields[i].Substring(10).ToLower().Contains("yes");
                    i++;
                    if (i > size)
                        break;
                }
                i++;
            }
            // Point3d is a struct, so the edited copy must be assigned back to the node.
            node.ModelPoint = loc;
            return node;
        }
        public override string ToString()
        {
            Point3d loc = ModelPoint;
            return "N:" + mID.ToString() + ",[" + loc.X.ToString() + "," + loc.Y.ToString() + "," + loc.Z.ToString() + "],isSpecial=" + (mIsSpecial ? "true" : "false") + "]";
        }
        /// <summary>
        /// Places the joint in the SAP model at its position times scale, with each coordinate
        /// rounded to five decimals. It always returns true, and failures are only printed.
        /// </summary>
        internal bool addToModel(CSiAPIv1.cSapModel model, NodeOctree lookup, StructureArray<StructNode> array, double scale, double tolerance) 
        {
            Point3d pos = ModelPoint;
            double x = 0, y = 0, z = 0;
            string name = Name;
            int ignore = 0;
            int meshNum = 0;
            // A point created under a story name is renamed to this joint's name once; clearing
            // mStoryName stops later calls from renaming it again.
            if (!string.IsNullOrEmpty(mStoryName))
            {
                model.PointObj.ChangeName(mStoryName, Name);
                mStoryName = "";
            }
            TreeNode<int, PointLocation> newNode = null;
            // A hit means the octree holds a joint at this position; when that joint has a
            // different id, the analytical model is reassigned to it and the SAP point is moved.
            if (lookup != null)
                newNode = lookup.findPoint(pos);
            if (newNode != null)
            {
                if (mID != newNode.Item)
                {
                    StructureAnalysisModel.reassignAnalyticalModel(0, Model, scale, newNode.Item, lookup, array);
                    // The current merge number is read first and restored after the move, so the
                    // fixed temporary value applies only while the coordinates change.
                    model.PointObj.GetMergeNumber(Name, ref meshNum);
                    model.PointObj.SetMergeNumber(Name, 1977, StructObj.mItemTypeObjects);
                    if (model.EditPoint.ChangeCoordinates_1(Name, Math.Round(pos.X * scale, 5), Math.Round(pos.Y * scale, 5), Math.Round(pos.Z * scale, 5), true) != 0)
                        valleBex.printMessage(Name + " not scaled succesfully." + newNode.Item.ToString());
                    model.PointObj.SetMergeNumber(Name, meshNum, StructObj.mItemTypeObjects);
                }
            }
            else if (model.PointObj.GetCoordCartesian(Name, ref x, ref y, ref z, "Global") == 0)
            {
                // The existing SAP point is moved only when it lies more than 0.00005 from the
                // scaled, rounded target, so repeated transfers leave unchanged points alone.
                if ((new Point3d(x, y, z)).DistanceTo(new Point3d(Math.Round(pos.X * scale, 5), Math.Round(pos.Y * scale, 5), Math.Round(pos.Z * scale, 5))) > 0.00005)
                {
                    model.PointObj.GetMergeNumber(Name, ref meshNum);
                    model.PointObj.SetMergeNumber(Name, 1977, StructObj.mItemTypeObjects);
                    if (model.EditPoint.ChangeCoordinates_1(Name, Math.Round(pos.X * scale, 5), Math.Round(pos.Y * scale, 5), Math.Round(pos.Z * scale, 5), true) != 0)
                        valleBex.printMessage(Name + " not scaled succesfully.");
                    model.PointObj.SetMergeNumber(Name, meshNum, StructObj.mItemTypeObjects);
                }
            }
            else
            {
                // AddCartesian may return a different name through the ref parameter, so Name
                // takes the returned name after the point is made special.
                if(model.PointObj.AddCartesian(Math.Round(pos.X * scale, 5), Math.Round(pos.Y * scale, 5), Math.Round(pos.Z * scale, 5), ref name, Name, "Global", true, ignore) != 0)
                    valleBex.printMessage("Node "+name+" not added successfully.");
                if(model.PointObj. SetSpecialPoint(name, true, StructObj.mItemTypeObjects) != 0)
                    valleBex.printMessage("Node not specified special: " + name); 
                Name = name;
            }
            if (mMergeNumber != 0)
                model.PointObj.SetMergeNumber(Name, mMergeNumber, StructObj.mItemTypeObjects);
            // A valid local plane sets the point's local axes from the plane's X and Y directions,
            // given in Global coordinates.
            if (mLocalPlane.IsValid)
            {
               Vector3d x1 = mLocalPlane.XAxis, y1 = mLocalPlane.YAxis;
               double[] X11 = { x1.X, x1.Y, x1.Z };
               double[] X22 = { y1.X, y1.Y, y1.Z };
               int[] points = { 0, 0};
               int[] otherpoints = { 0, 0 };
               string[] error1 = { "", "" }, error2 = { "" , "" };
               model.PointObj.SetLocalAxesAdvanced(name, true, 3, "Global", ref points, ref error1, ref X11, 12, 3, "Global", ref otherpoints, ref error2, ref X22, StructObj.mItemTypeObjects);
         }
         StructNodeRestraint r = Restraint;
         if (r!=null)
         {
            // Restraints are sent only when at least one of the six degrees of freedom is fixed,
            // in the order X, Y, Z, XX, YY, ZZ.
            if (r.X || r.Y || r.Z || r.XX || r.YY || r.ZZ)
            {
               bool[] restraints = { r.X, r.Y, r.Z, r.XX, r.YY, r.ZZ };
               ignore = model.PointObj.SetRestraint(Name, ref restraints, StructObj.mItemTypeObjects);
               if (ignore != 0)
                  valleBex.printMessage(sAt + Name);
            }
         }
         StructNodeSupport support = Support;
         if(support != null)
         {
            // A coupled support sends its full stiffness array, and any other support sends six
            // uncoupled spring values. mLocalAxisSupport chooses local or global axes, and the
            // final true replaces any existing springs.
            if (support is StructNodeSupportCoupled)
            {
               double[] springs = (support as StructNodeSupportCoupled).Stiffness();
               ignore = model.PointObj.SetSpringCoupled(Name, ref springs, StructObj.mItemTypeObjects, mLocalAxisSupport, true);
            }
            else
            {
               double[] springs = { support.X, support.Y, support.Z, support.XX, support.YY, support.ZZ };
               ignore = model.PointObj.SetSpring(Name, ref springs, StructObj.mItemTypeObjects, mLocalAxisSupport, true);
            }
            if (ignore != 0)
            {
               valleBex.printMessage("Support at node " + Name);
            }
         }
         // The GUID is written only when one has been assigned.
         if (Guid != System.Guid.Empty)
            model.PointObj.SetGUID(Name, Guid.ToString());
         // The mass is assigned last, under the name the SAP point has after any rename or add.
         if (mPointMass != null)
            mPointMass.addToModel(model, Name);
         return true;
      }
      
   }
}
