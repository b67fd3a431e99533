using CSiAPIv1;
using ZenviNia;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class FrameHingeAssignments : EditableTable
    {
        public FrameHingeAssignments(cSapModel sapModel) : base(sapModel, alz.tdd(194245))
        {
            FieldKeys = new[] { alz.tdd(194157), alz.tdd(194164), alz.tdd(194062), alz.tdd(194055), alz.tdd(194079) };
        }

        /// <summary>
        /// Each assignment gets a generated label built from the frame ID, a separator and a
        /// running index that starts at 0 for each call. A relative distance is written as given.
        /// Any other distance is multiplied by mLengthFactor to convert units.
        /// </summary>
        public void AddHinges(SAPFrame frame, List<SAPHingeAssign> ha, double mLengthFactor)
        {
            bool update = true;
            EnsureRead(update);
            int i = 0;
            foreach (SAPHingeAssign hinge in ha)
            {
                lp record = AddRecord();
                record[alz.tdd(194071)] = frame.dwj;
                record[alz.tdd(194541)] = hinge.mHingeProp.dwj.ToString();
                record[alz.tdd(194552)] = frame.ID.ToString() + alz.tdd(194545) + i.ToString();
                i++;
                record[alz.tdd(194547)] = hinge.mDistType.ToString();
                if (hinge.mDistType == DIST_TYPE.RelativeDist)
                    record[alz.tdd(194508)] = hinge.mDistance.ToString(valleBex.ni);
                else
                    record[alz.tdd(194500)] = (hinge.mDistance * mLengthFactor).ToString(valleBex.ni);
            }
        }
    }
}
