// Stands in for the Grasshopper kernel enumerations (exposure, message levels, parameter access, conversion...).
using System;

namespace Grasshopper.Kernel
{
    [Flags]
    public enum GH_Exposure
    {
        hidden = -1,
        primary = 2,
        secondary = 4,
        tertiary = 8,
        quarternary = 16,
        quinary = 32,
        senary = 64,
        septenary = 128,
        obscure = 65536
    }

    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }

    public enum GH_ParamAccess { item, list, tree }

    public enum GH_DataMapping { None, Flatten, Graft }

    public enum GH_ParamKind { unknown, input, output, floating }

    public enum GH_ParamData { unknown, @void, local, remote }

    public enum GH_GetterResult { success, cancel, accept }

    public enum GH_SolutionPhase { Blank, Collecting, Collected, Computing, Computed, Failed }

    public enum GH_Conversion { Primary, Secondary, Both, Mixed }
}
