/*
 * A Rhino point picker with one integer option that starts at the given number; numberOption is
 * public so the caller can read the value the user left it at.
 */
using ZenviNia.SolviFen;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System.Windows.Forms;

internal class GetPointsWithNumber : GetObject
{
    internal OptionInteger numberOption;
    internal GetPointsWithNumber(int number)
    {
        numberOption = new OptionInteger(number);
        base.SetCommandPrompt(StringResources.Get(191729));
        base.GeometryFilter = ObjectType.Point;
        base.AddOptionInteger(StringResources.Get(191650), ref numberOption);
    }
}
