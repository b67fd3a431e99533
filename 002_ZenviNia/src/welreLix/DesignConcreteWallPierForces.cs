/*
 * Editable table bound to a fixed resource-string table key, adding no behavior.
 */
using CSiAPIv1;

namespace welreLix
{
    internal class DesignConcreteWallPierForces : EditableTable
    {
        public DesignConcreteWallPierForces(cSapModel sapModel) : base(sapModel, StringResources.Get(194283)) { }
    }
}
