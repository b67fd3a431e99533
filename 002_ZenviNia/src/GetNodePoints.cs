/*
 * A Rhino point picker that carries a node tolerance, a default property, a default group and a
 * start number. Each of these is held both in a public field and in a command-line option. After a
 * Get call reports an option, the caller runs UpdateFromOption. That method copies the chosen
 * option's value into its field and, for tolerance, property and group, also into the shared
 * StructureModel.mDocOptions, so the choice lasts beyond this picker.
 */
using ZenviNia.SolviFen;
using ZenviNia.Structure;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Windows.Forms;

internal class GetNodePoints : GetObject
{
    private int toleranceIndex, propertyIndex, groupIndex, numberIndex;
    private OptionInteger numberOption, propertyOption, groupOption;
    private OptionDouble toleranceOption;
    internal double tolerance;
    internal int property, group, number;
    internal GetNodePoints(string prompt, double nodeTolerance, int defaultProperty, int defaultGroup, int startNumber)
    {
        base.SetCommandPrompt(prompt);
        number = startNumber;
        property = defaultProperty;
        group = defaultGroup;
        tolerance = nodeTolerance;
        numberOption = new OptionInteger(startNumber);
        propertyOption = new OptionInteger(defaultProperty);
        groupOption = new OptionInteger(defaultGroup);
        // toleranceOption keeps the object registered below, so UpdateFromOption reads the edited
        // value through it.
        OptionDouble optionDouble = new OptionDouble(nodeTolerance);
        toleranceOption = optionDouble;
        base.GeometryFilter = ObjectType.Point;
        toleranceIndex = base.AddOptionDouble(StringResources.Get(191625), ref optionDouble, StringResources.Get(191623));
        propertyIndex = base.AddOptionInteger(StringResources.Get(191606), ref propertyOption, StringResources.Get(191558));
        groupIndex = base.AddOptionInteger(StringResources.Get(191545), ref groupOption, StringResources.Get(191542));
        numberIndex = base.AddOptionInteger(StringResources.Get(191518), ref numberOption, StringResources.Get(191977));
    }
    internal bool UpdateFromOption()
    {
        CommandLineOption commandLineOption = base.Option();
        if (commandLineOption.Index == toleranceIndex)
        {
            tolerance = toleranceOption.CurrentValue;
            // The document stores the tolerance multiplied by SolviFen.mScaleFromCAD, while the
            // field keeps the value as typed: 0.01 typed with a scale of 1000 stores 10.
            StructureModel.mDocOptions.dNodeTol = tolerance * ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
        }
        if (commandLineOption.Index == propertyIndex)
        {
            property = propertyOption.CurrentValue;
            StructureModel.mDocOptions.defaultProperty = property;
        }
        if (commandLineOption.Index == groupIndex)
        {
            group = groupOption.CurrentValue;
            StructureModel.mDocOptions.defaultGroup = group;
        }
        if (commandLineOption.Index == numberIndex)
        {
            // The start number only updates this picker's field; nothing shared is written.
            number = numberOption.CurrentValue;
        }
        return true;
    }
}
