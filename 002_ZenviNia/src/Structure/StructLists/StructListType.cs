/*
 * Names the kinds of structural list, including the MEMBER kind that SAPGroup uses.
 */
namespace ZenviNia.Structure.StructLists
{
    public enum StructListType
    {
        NODE, ELEMENT, MEMBER, CASE,
        LINE,  AREA, REGION
    }
}
