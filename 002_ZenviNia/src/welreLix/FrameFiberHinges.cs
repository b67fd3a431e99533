using CSiAPIv1;
using ZenviNia;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class FrameFiberHinges : EditableTable
    {
        public FrameFiberHinges(cSapModel sapModel) : base(sapModel, alz.tdd(194524)) { }

        /// <summary>
        /// A definition with no fiber data gets a different hinge-type value than one with fibers.
        /// A relative length is written without scaling, and an absolute length is multiplied by
        /// lengthFactor.
        /// </summary>
        public void AddHinges(List<SAPHingeDefinitionFiber> hds, double lengthFactor)
        {
            EnsureRead(true);
            foreach (SAPHingeDefinitionFiber hd in hds)
            {
                lp record = AddRecord();
                record[alz.tdd(194492)] = hd.Name;
                record[alz.tdd(194486)] = hd.HingeData.Count == 0 ? alz.tdd(194459) : alz.tdd(194446);
                record[alz.tdd(194408)] = hd.IsRelativeLength ? alz.tdd(194428) : alz.tdd(194403);
                if (hd.IsRelativeLength)
                    record[alz.tdd(194421)] = hd.HingeLength.ToString(valleBex.niDOT);
                else
                    record[alz.tdd(194382)] = (hd.HingeLength * lengthFactor).ToString(valleBex.niDOT);
            }
        }
    }
}
