/*
 * Adds one row per fiber of each fiber hinge definition to an editable table, after loading its
 * fields and clearing existing rows on first use.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using ZenviNia;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;

namespace welreLix
{
    internal class FrameFiberDiscretized : EditableTable
    {
        public FrameFiberDiscretized(cSapModel sapModel) : base(sapModel, StringResources.Get(194375)) { }

        public void AddFibers(List<SAPHingeDefinitionFiber> hds, double lengthFactor)
        {
            EnsureRead(true);
            foreach (SAPHingeDefinitionFiber hd in hds)
            {
                // Hinge definitions with no fiber data add no rows.
                if (hd.HingeData.Count != 0)
                {
                    // Fibers are numbered from 1 within each hinge, so a hinge with three fibers
                    // gives 1, 2 and 3.
                    int idx = 1;
                    foreach (SAPFiberHingeData data in hd.HingeData)
                    {
                        SAPLibrarySectionProp record = AddRecord();
                        record[StringResources.Get(194362)] = hd.Name;
                        record[StringResources.Get(194356)] = idx.ToString();
                        idx++;
                        // Area is written unscaled, while both coordinates are multiplied by
                        // lengthFactor; Coord3 0.1 with lengthFactor 1000 becomes 100 before
                        // formatting.
                        record[StringResources.Get(194328)] = data.Area.ToString(valleBex.niDOT);
                        record[StringResources.Get(194327)] = (data.Coord3 * lengthFactor).ToString(valleBex.niDOT);
                        record[StringResources.Get(192739)] = (data.Coord2 * lengthFactor).ToString(valleBex.niDOT);
                        // The material cell is left unset when Material is null or empty.
                        if (!string.IsNullOrEmpty(data.Material))
                            record[StringResources.Get(192723)] = data.Material;
                    }
                }
            }
        }
    }
}
