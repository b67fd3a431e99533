using ZenviNia.Structure;

namespace welreLix.ModelClasses
{
    /// <summary>
    /// A model whose nodes can be looked up by ID: mNodes and a second set, mntNodes.
    /// </summary>
    internal interface IModelEditor
    {
        StructureArray<StructNode> mNodes { get; }
        StructureArray<StructNode> mntNodes { get; }
    }
}
