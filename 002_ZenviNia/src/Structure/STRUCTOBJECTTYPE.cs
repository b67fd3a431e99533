namespace ZenviNia.Structure
{
    /// <summary>
    /// The type token that opens a grid object's definition string.
    /// </summary>
    public enum STRUCTOBJECTTYPE
    {
        GL_POLYLINE,
        GL_GRIDSURFACE
    }
}
