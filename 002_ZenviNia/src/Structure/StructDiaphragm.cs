/*
 * Reads a node-assign record into a diaphragm constraint with six degree-of-freedom flags, a
 * coordinate system and an option value. Parse splits the string with getFields, and parse reads
 * the fields by position.
 */
using System.Collections.Generic;

using ZenviNia.Ifc;

namespace ZenviNia.Structure
{
    class StructDiaphragm : StructObj
    {
        internal int ConstraintDef;
        internal int mCoordSystem;
        internal bool mUX;
        internal bool mUY;
        internal bool mUZ;
        internal bool mRX;
        internal bool mRY;
        internal bool mRZ;
        internal int mOption;
        public StructDiaphragm()
        {
        }
        internal StructDiaphragm(int cid, bool ux, bool uy, bool uz, bool rx, bool ry, bool rz, int coordSystem, int option)
        {
            ConstraintDef = cid;
            mUX = ux;
            mUY = uy;
            mUZ = uz;
            mRX = rx;
            mRY = ry;
            mRZ = rz;
            mCoordSystem = coordSystem;
            mOption = option;
        }
        internal static StructDiaphragm Parse(string str)
        {
            return parse(StructObj.getFields(str));
        }
        /// <summary>
        /// Apart from its first two characters, the first field must equal NODE_ASSIGN, ignoring
        /// case; otherwise the result is null. An 11-field record carries a name in field 1, which
        /// shifts the remaining fields by one. The option is read from the field just before a
        /// CONSTRAINT_DEF marker and stays 0 when there is no marker. A flag is true only for the
        /// value 1, and a non-numeric field throws.
        /// </summary>
        internal static StructDiaphragm parse(List<string> fields)
        {
            if (fields == null)
                return null;
            if (string.Compare(fields[0].Substring(2), "NODE_ASSIGN", true) != 0)
                return null;
            int option = 0;
            if (fields.Count == 11)
            {
                if (!string.IsNullOrEmpty(fields[10]) && string.Compare(fields[10], "CONSTRAINT_DEF", true) == 0)
                    int.TryParse(fields[9], out option);
                // Field 2 gives the constraint id and field 3 the UX flag.
                return new StructDiaphragm(int.Parse(fields[2]), int.Parse(fields[3]) == 1, int.Parse(fields[4]) == 1, int.Parse(fields[5]) == 1,
                    int.Parse(fields[6]) == 1, int.Parse(fields[7]) == 1, int.Parse(fields[8]) == 1, int.Parse(fields[9]), option) { mName = fields[1] };
            }
            if (fields.Count > 9 && !string.IsNullOrEmpty(fields[9]) && string.Compare(fields[9], "CONSTRAINT_DEF", true) == 0)
                int.TryParse(fields[8], out option);
            return new StructDiaphragm(int.Parse(fields[1]), int.Parse(fields[2]) == 1, int.Parse(fields[3]) == 1, int.Parse(fields[4]) == 1,
                int.Parse(fields[5]) == 1, int.Parse(fields[6]) == 1, int.Parse(fields[7]) == 1, int.Parse(fields[8]), option);
        }
    }
}
