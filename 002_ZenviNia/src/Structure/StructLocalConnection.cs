/*
 * Holds a tied interface between a start object and a connected object at a given distance, read
 * from a LOCALCONNECT_REP record.
 */
using System;
using System.Collections.Generic;

using ZenviNia.Ifc;

namespace ZenviNia.Structure
{
    class StructLocalConnection : StructObj
    {
        internal enum TiedIntefaceType
        {
            NODE, ELEMENT
        }
         internal TiedIntefaceType type;
        internal string LocalConnectId;
        internal string startObjectId;
        /// <summary>
        /// Default gap of 0.01, kept when the object is built without arguments.
        /// </summary>
        internal double distance = 0.01;
        internal int modelOwnerHistory;
        public StructLocalConnection()
        {
        }
        internal StructLocalConnection(TiedIntefaceType _type, string _id1, string id2, double _dist, int modelOHistory)
        {
            type = _type;
            startObjectId = _id1;
            LocalConnectId = id2;
            distance = _dist;
            modelOwnerHistory = modelOHistory;
        }
        internal static StructLocalConnection Parse(string str)
        {
            return parse(StructObj.getFields(str));
        }
        /// <summary>
        /// Apart from its first two characters, the first field must equal LOCALCONNECT_REP,
        /// ignoring case; otherwise, or for a null list, the result is null. The type field must be
        /// NODE or ELEMENT in matching case.
        /// </summary>
        internal static StructLocalConnection parse(List<string> fields)
        {
            if (fields != null)
            {
                if (string.Compare(fields[0].Substring(2), "LOCALCONNECT_REP", true) == 0)
                {
                    // Field order is type, start id, connect id, distance, owner history. Distance
                    // is parsed with valleBex.niDOT so the decimal separator does not follow the
                    // machine culture. A malformed field throws.
                    return new StructLocalConnection((TiedIntefaceType)Enum.Parse(typeof(TiedIntefaceType), fields[1]), fields[2], fields[3], Double.Parse(fields[4], valleBex.niDOT), int.Parse(fields[5]));
                }
            }
            return null;
        }
    }
}
