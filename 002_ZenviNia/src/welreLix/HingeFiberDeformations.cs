/*
 * Appends one row per fiber hinge deformation to an editable table, giving its name, the text from
 * DOFTypeString and its Behaviour value.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class HingeFiberDeformations : EditableTable
    {
        public HingeFiberDeformations(cSapModel sapModel) : base(sapModel, StringResources.Get(193839)) { }
        public void AddDeformations(List<SAPHingeDefinitionFiberDeformation> deformations)
        {
            // Fields are loaded and existing rows cleared on first use only, so rows from later
            // calls accumulate.
            EnsureRead(true);
            foreach (SAPHingeDefinitionFiberDeformation hd in deformations)
            {
                SAPLibrarySectionProp record = AddRecord();
                record[StringResources.Get(193803)] = hd.Name;
                record[StringResources.Get(193821)] = hd.DOFTypeString();
                record[StringResources.Get(194302)] = hd.Behaviour;
            }
        }
    }
}
