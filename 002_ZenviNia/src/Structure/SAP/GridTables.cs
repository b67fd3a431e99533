/*
 * Binds three of the analysis program's editable tables to a model by their table keys; these
 * classes add only constructors to EditableTable.
 */
using CSiAPIv1;
using welreLix;

namespace ZenviNia.Structure.SAP
{
	class GridSystemTable : EditableTable
	{
		public GridSystemTable(cSapModel oModel) : base(oModel, "GridSystems")
		{
		}
	}
	class GridLineTable : EditableTable
	{
		public GridLineTable(cSapModel oModel) : base(oModel, "GridLines")
		{
		}
	}
	class GridGeneratorTable : EditableTable
	{
		public GridGeneratorTable(cSapModel oModel) : base(oModel, "GridGenerators")
		{
		}
	}
}
