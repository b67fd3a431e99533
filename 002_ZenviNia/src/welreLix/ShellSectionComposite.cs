/*
 * Editable table bound to a fixed resource-string table key, adding no behavior.
 */
using CSiAPIv1;

namespace welreLix
{
    internal class ShellSectionComposite : EditableTable
    {
        public ShellSectionComposite(cSapModel sapModel) : base(sapModel, StringResources.Get(193987)) { }
    }
}
