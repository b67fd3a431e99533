/*
 * Declares a ResultSetNode subtype that adds no members of its own.
 */
namespace ZenviNia.Structure.Results
{
    public class ResultSetNodeFootFall : ResultSetNode
    {
        public ResultSetNodeFootFall()
        {
        }
    }
}
