/*
 * Represents a named group of point, frame and area ids that index into the shared tables in
 * Model.mData, and carries that group into other forms. GetObjects resolves the ids into objects.
 * create defines the group in the analysis program with its options and empties it, and
 * _assignToCSi then adds each member, so create must run first. createIfc builds an IFC group from
 * the members' IFC counterparts, and ToString prints the ids as compact ranges.
 */
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.GSA;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using CSiAPIv1;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using Color = System.Drawing.Color;

namespace ZenviNia.Structure.StructLists
{
    public class StructList : StructObj
    {
        internal bool SteelDesignReq = false;
        /// <summary>
        /// The group of the analysis program that holds every object, used where no list is given.
        /// </summary>
        internal static string UNASSIGNED = "ALL";
        /// <summary>
        /// Ids are keys into Model.mData.mJoints, mFrames and mSAPAreas, and an id whose entry is
        /// null is skipped by every method below.
        /// </summary>
        public List<int> mPointIds = new List<int>(), mFrameIds = new List<int>(), mAreaIds = new List<int>();
        internal SAPListOptions mOptions = new SAPListOptions();
        /// <summary>
        /// The kind of object the list holds and the text it was defined by.
        /// </summary>
        internal StructListType mListType = StructListType.NODE;
        internal string mDefinition = "";
        public StructList(int id, string name, IEnumerable<int> nodeIds, IEnumerable<int> frameIds, IEnumerable<int> areaIds) : base(id, name)
        {
            mPointIds.AddRange(nodeIds);
            mFrameIds.AddRange(frameIds);
            mAreaIds.AddRange(areaIds);

        }
        /// <summary>
        /// An empty list of the given kind.
        /// </summary>
        internal StructList(int id, string name, StructListType type, string definition) : base(id, name)
        {
            mListType = type;
            mDefinition = definition;
        }
        /// <summary>
        /// Appends the resolved objects to the caller's lists without clearing them first.
        /// </summary>
        public void GetObjects(List<StructNode> points, List<SAPFrame> frames, List<IStructFiniteElement> areas)
        {
            foreach (int i in mPointIds)
            {
                StructNode p = Model.mData.mJoints[i];
                if (p != null)
                    points.Add(p);
            }
            foreach (int i in mFrameIds)
            {
                SAPFrame p = Model.mData.mFrames[i];
                if (p != null)
                    frames.Add(p);
            }
            foreach (int i in mAreaIds)
            {
                SAPArea s = Model.mData.mSAPAreas[i];
                if (s != null)
                    areas.Add(s);
            }
        }
        internal bool create(cSapModel model)
        {
            String name = Name;
            // The colour value -1 is passed when no colour is set.
            int rgb = -1;
            if (!mColor.IsEmpty)
                rgb = valleBex.ToRGB(mColor);
            model.SelectObj.ClearSelection();
            // A nonzero return from SetGroup means failure, and false is then returned before the
            // group is cleared.
            if (model.GroupDef.SetGroup(name, rgb, mOptions.mSelect, mOptions.mCut, mOptions.mSteelDesign, mOptions.mConcreteDesign, mOptions.mAlumDesign, mOptions.mColdFormDesign, mOptions.mNonLinActive, mOptions.mBridge, mOptions.mAutoSeismic, mOptions.mAutoWind, mOptions.mMassWeight) != 0)
            {
                valleBex.printMessage("Error creating group "+name);
                return false;
            }
            // Clearing removes any members an existing group of the same name already had, so the
            // group holds only what _assignToCSi adds next.
            model.GroupDef.Clear(name);
            Name = name;
            return true;
        }
        /// <summary>
        /// Adds each node, frame and area to the group made by create. A failed node assignment is
        /// reported and skipped, frames and areas use their own assignment methods, and the result
        /// is true regardless.
        /// </summary>
        internal bool _assignToCSi(cSapModel model)
        {
            foreach (int i in mPointIds.ToList())
            {
                StructNode a = Model.mData.mJoints[i];
                if (a != null && model.PointObj.SetGroupAssign(a.Name, Name, false, StructObj.mItemTypeObjects) != 0)
                    valleBex.printMessage("Error assigning group " + Name +" to node "+a.Name);
            }
            foreach (int i in mFrameIds.ToList())
            {
                SAPFrame a = Model.mData.mFrames[i];
                a?.AssignGroup(model, Name);
            }
            foreach (int i in mAreaIds.ToList())
            {
                SAPArea a = Model.mData.mSAPAreas[i];
                a?.assignToGroup(model, Name);
            }
            return true;
        }
        internal void createIfc(ZenviNia.Ifc.IfcStructuralAnalysisModel sam)
        {
            // Only members that already have an IFC counterpart are collected, and no group is
            // added when none do.
            List<ZenviNia.Ifc.IfcStructuralItem> list = new List<ZenviNia.Ifc.IfcStructuralItem>();
            foreach (int i in mPointIds)
            {
                StructNode n = Model.mData.mJoints[i];
                if (n != null && n.mIfcConnection != null)
                    list.Add(n.mIfcConnection);
            }
            foreach (int i in mFrameIds)
            {
                SAPFrame p = Model.mData.mFrames[i];
                if (p != null && p.mIfcMember != null)
                    list.Add(p.mIfcMember);
            }
            foreach (int i in mAreaIds)
            {
                SAPArea s = Model.mData.mSAPAreas[i];
                if (s != null && s.mIfcMember != null)
                    list.Add(s.mIfcMember);
            }
            if (list.Count > 0)
                sam.AddRelated(new ZenviNia.Ifc.IfcGroup(list) { Name = Name });
        }
        public override string ToString()
        {
            // Each non-empty kind adds a tab-separated section, for example "Roof\tNodes:1-3,5".
            return Name + (mPointIds.Count > 0 ? "\tNodes:" + buildString(mPointIds) : "")
                + (mFrameIds.Count > 0 ? "\tFrames:" + buildString(mFrameIds) : "")
                + (mAreaIds.Count > 0 ? "\tAreas:" + buildString(mAreaIds) : "");
        }
        /// <summary>
        /// Sorts the caller's list in place and joins runs of consecutive ids with a dash. Trace
        /// 1,2,3,5,6: 1 is written, 2 and 3 raise num to 3, 5 breaks the run and writes "-3,5", 6
        /// raises num to 2, and after the loop "-6" closes it, giving "1-3,5-6". An empty list
        /// gives "".
        /// </summary>
        internal string buildString(List<int> ids)
        {
            ids.Sort(); string str = ""; int start = 0, num = 0;
            foreach (int id in ids)
            {
                // A start of 0 marks that nothing has been written yet.
                if (start == 0)
                {
                    str += id.ToString();
                    start = id;
                    num = 1;
                    continue;
                }
                if (id - 1 == start)
                    ++num;
                else
                {
                    if (num > 1)
                        str += "-" + start.ToString() + "," + id.ToString();
                    else
                        str += "," + id.ToString();
                    num = 1;
                }
                start = id;
            }
            // Closes a run that is still open when the ids end.
            if (num > 1)
                str += "-" + start.ToString();
            return str;
        }
    }
}
