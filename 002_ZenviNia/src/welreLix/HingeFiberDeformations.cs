using CSiAPIv1;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class HingeFiberDeformations : EditableTable
    {
        public HingeFiberDeformations(cSapModel sapModel) : base(sapModel, alz.tdd(193839)) { }
        /// <summary>
        /// Appends one record per definition, on top of whatever the table already holds.
        /// </summary>
        public void AddDeformations(List<SAPHingeDefinitionFiberDeformation> rgG)
        {
            EnsureRead(true);
            foreach (SAPHingeDefinitionFiberDeformation hd in rgG)
            {
                lp record = AddRecord();
                record[alz.tdd(193803)] = hd.Name;
                record[alz.tdd(193821)] = hd.DOFTypeString();
                record[alz.tdd(194302)] = hd.Behaviour;
            }
        }
    }
}
