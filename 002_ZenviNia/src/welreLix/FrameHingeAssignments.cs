/*
 * Appends one row per hinge assignment of a frame to an editable table, with the frame name, the
 * hinge property name, a generated per-frame key and the distance.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using ZenviNia;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class FrameHingeAssignments : EditableTable
    {
        public FrameHingeAssignments(cSapModel sapModel) : base(sapModel, StringResources.Get(194245))
        {
            FieldKeys = new[] { StringResources.Get(194157), StringResources.Get(194164), StringResources.Get(194062), StringResources.Get(194055), StringResources.Get(194079) };
        }

        public void AddHinges(SAPFrame frame, List<SAPHingeAssign> ha, double mLengthFactor)
        {
            bool update = true;
            EnsureRead(update);
            // The counter restarts at 0 on each call, so a frame with ID 7 and three hinges gets
            // keys made of 7, the separator resource string, and then 0, 1 and 2.
            int i = 0;
            foreach (SAPHingeAssign hinge in ha)
            {
                SAPLibrarySectionProp record = AddRecord();
                record[StringResources.Get(194071)] = frame.mName;
                record[StringResources.Get(194541)] = hinge.mHingeProp.mName.ToString();
                record[StringResources.Get(194552)] = frame.ID.ToString() + StringResources.Get(194545) + i.ToString();
                i++;
                record[StringResources.Get(194547)] = hinge.mDistType.ToString();
                // Relative distances go unscaled into one column; other distance types are
                // multiplied by mLengthFactor and go into another.
                if (hinge.mDistType == SAPHingeAssign.DISTTYPE.RelDist)
                    record[StringResources.Get(194508)] = hinge.mDistance.ToString(valleBex.ni);
                else
                    record[StringResources.Get(194500)] = (hinge.mDistance * mLengthFactor).ToString(valleBex.ni);
            }
        }
    }
}
