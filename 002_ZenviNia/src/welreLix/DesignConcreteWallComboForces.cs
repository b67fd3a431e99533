/*
 * Editable table bound to a fixed resource-string table key, adding no behavior.
 */
using CSiAPIv1;

namespace welreLix
{
    internal class DesignConcreteWallComboForces : EditableTable
    {
        public DesignConcreteWallComboForces(cSapModel sapModel) : base(sapModel, StringResources.Get(194295)) { }
    }
}
