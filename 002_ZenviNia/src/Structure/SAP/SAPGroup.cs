/*
 * Groups a numbered, named list of StructObj items, registered with the StructList base as MEMBER
 * type with an empty fourth argument.
 */
using ZenviNia.Structure.StructLists;
using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.SAP
{
    public class SAPGroup : StructList
    {
        internal List<StructObj> mObjects = new List<StructObj>();
        internal SAPGroup(int number, String GroupName, List<StructObj> nodes) : base(number, GroupName, StructListType.MEMBER, "")
        {
            // The passed list replaces the field's initial list, so the group keeps the caller's
            // list itself.
            mObjects = nodes;
        }
        public List<StructObj> getObjects()
        {
            return mObjects;
        }
    }
}
