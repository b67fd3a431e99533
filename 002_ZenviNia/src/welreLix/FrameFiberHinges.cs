/*
 * Adds one row per fiber hinge definition to an editable table, recording its name, whether it has
 * fiber data and how its length is given.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using ZenviNia;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class FrameFiberHinges : EditableTable
    {
        public FrameFiberHinges(cSapModel sapModel) : base(sapModel, StringResources.Get(194524)) { }

        public void AddHinges(List<SAPHingeDefinitionFiber> hds, double lengthFactor)
        {
            EnsureRead(true);
            foreach (SAPHingeDefinitionFiber hd in hds)
            {
                SAPLibrarySectionProp record = AddRecord();
                record[StringResources.Get(194492)] = hd.Name;
                // Which of the two resource values is written depends only on whether HingeData is
                // empty.
                record[StringResources.Get(194486)] = hd.HingeData.Count == 0 ? StringResources.Get(194459) : StringResources.Get(194446);
                record[StringResources.Get(194408)] = hd.IsRelativeLength ? StringResources.Get(194428) : StringResources.Get(194403);
                // A relative length goes unscaled into one column and an absolute length, times
                // lengthFactor, into another, so only one of the two is filled.
                if (hd.IsRelativeLength)
                    record[StringResources.Get(194421)] = hd.HingeLength.ToString(valleBex.niDOT);
                else
                    record[StringResources.Get(194382)] = (hd.HingeLength * lengthFactor).ToString(valleBex.niDOT);
            }
        }
    }
}
