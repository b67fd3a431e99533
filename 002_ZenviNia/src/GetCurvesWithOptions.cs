/*
 * A Rhino curve picker whose command line offers three numeric options and four whole-number
 * options. The caller reads each option's CurrentValue once picking ends. Three integer options
 * start from a structure analysis model built from the second value: each start is one past that
 * model's last joint, line or area number, and never below 1.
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
using System.Linq;
using System.Windows.Forms;

internal class GetCurvesWithOptions : GetObject
{
    /// <summary>
    /// Public so the command can read CurrentValue after picking; registering them by ref below
    /// keeps these objects in step with what the user types.
    /// </summary>
    internal OptionDouble optionDouble1, optionDouble2, optionDouble3;
    internal OptionInteger optionInteger1, optionInteger2, optionInteger3, optionInteger4, optionInteger5, optionInteger6;
    internal int optionDouble1Index, optionDouble2Index, optionDouble3Index, optionInteger1Index, optionInteger2Index, optionInteger3Index, optionInteger4Index, optionInteger5Index, optionInteger6Index;
    internal GetCurvesWithOptions(string prompt, double value1, double value2, double value3)
    {
        StructureAnalysisModel _StructModel = new StructureAnalysisModel(value2);
        optionDouble1 = new OptionDouble(value1);
        optionDouble2 = new OptionDouble(value2);
        optionDouble3 = new OptionDouble(value3);
        // Last + 1 is clamped to at least 1: a Last of 7 gives 8, and a Last of 0 or less gives 1.
        optionInteger1 = new OptionInteger(Math.Max(_StructModel.mData.mJoints.Last + 1, 1));
        optionInteger2 = new OptionInteger(Math.Max(_StructModel.mData.mLines.Last + 1, 1));
        optionInteger3 = new OptionInteger(Math.Max(_StructModel.mData.mAreas.Last + 1, 1));
        optionInteger4 = new OptionInteger(1);
        optionInteger5 = new OptionInteger(1);
        optionInteger6 = new OptionInteger(1);
        base.SetCommandPrompt(prompt);
        base.GeometryFilter = ObjectType.Curve;
        optionDouble1Index = base.AddOptionDouble(StringResources.Get(185172), ref optionDouble1);
        optionDouble2Index = base.AddOptionDouble(StringResources.Get(185121), ref optionDouble2);
        optionDouble3Index = base.AddOptionDouble(StringResources.Get(185136), ref optionDouble3);
        optionInteger1Index = base.AddOptionInteger(StringResources.Get(185103), ref optionInteger1);
        optionInteger2Index = base.AddOptionInteger(StringResources.Get(185113), ref optionInteger2);
        optionInteger3Index = base.AddOptionInteger(StringResources.Get(185107), ref optionInteger3);
        optionInteger4Index = base.AddOptionInteger(StringResources.Get(191717), ref optionInteger4);
    }
}
