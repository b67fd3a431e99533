/*
 * Formats a boolean as the text "Yes" or "No" for table cells.
 */
using CSiAPIv1;

namespace ZenviNia.Structure.SAP.DatabaseTables
{
    public static class SAPTableUtils
    {
        public static string GetYesNo(bool boolean)
        {
            return boolean ? "Yes" : "No";
        }
    }
}
