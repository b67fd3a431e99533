/*
 * Declares Grasshopper wrappers for section property modifiers, link direction parameters, link
 * stiffness options, shell design, shell property modifiers, an axis reference enum and a load
 * aggregate. Each GH_Goo wrapper here starts from a default-constructed value, hands its source's
 * Value to the base in the copy constructor, reports itself valid and delegates ToString to the
 * wrapped value. None of them converts to another type, because CastTo resets the target and
 * refuses. None stores anything on save: Write writes nothing and returns true, while Read reads
 * nothing and returns false.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using static ZenviNia.Structure.Elements.StructMember1d;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class GH_PropSecMod : GH_Goo<StructPropSec.Section_Analysis>
    {
        public GH_PropSecMod() : base(new StructPropSec.Section_Analysis()) { }
        public GH_PropSecMod(StructPropSec.Section_Analysis a) : base(a) { }
        public GH_PropSecMod(GH_PropSecMod a) : base(a.Value) { }
        /// <summary>
        /// Resets target to the default of T and returns false for every T, so this data is never
        /// converted into any other Grasshopper or .NET type, including numbers or text.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_PropSecMod(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Advanced Section Properties Modifiers"; }
        }
        public override string TypeName
        {
            get { return "CSiSecAnaMod"; }
        }
        /// <summary>
        /// Reads no chunk and reports failure, and the wrapped value is left as it is.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        /// <summary>
        /// Writes no chunk yet reports success, so the section modifiers are not kept in saved
        /// data.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }

    /// <summary>
    /// Wraps SAPSectGapLink.GapDirParameters, defaulting to a new instance.
    /// </summary>
    public class GH_LinkPropDirParamsGap : GH_Goo<SAPSectGapLink.GapDirParameters>
    {
        public GH_LinkPropDirParamsGap() : base(new SAPSectGapLink.GapDirParameters()) { }
        public GH_LinkPropDirParamsGap(SAPSectGapLink.GapDirParameters a) : base(a) { }
        public GH_LinkPropDirParamsGap(GH_LinkPropDirParamsGap a) : base(a.Value) { }
        /// <summary>
        /// Refuses every conversion, setting target to default(T) before returning false.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        /// <summary>
        /// ToString hands over to the wrapped GapDirParameters, so the text shown is defined by
        /// that type.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_LinkPropDirParamsGap(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "SAP Gap Link Order"; }
        }
        public override string TypeName
        {
            get { return "CSiGapLnkOrder"; }
        }
        /// <summary>
        /// Read returns false without touching Value, and Write below stores nothing while
        /// returning true.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps SAPSectMultiLinearLink.MultiLinearDirParameters in the same pattern as the gap-link
    /// wrapper above, with its own labels.
    /// </summary>
    public class GH_LinkPropDirParamsMultiLinear : GH_Goo<SAPSectMultiLinearLink.MultiLinearDirParameters>
    {
        public GH_LinkPropDirParamsMultiLinear() : base(new SAPSectMultiLinearLink.MultiLinearDirParameters()) { }
        public GH_LinkPropDirParamsMultiLinear(SAPSectMultiLinearLink.MultiLinearDirParameters a) : base(a) { }
        public GH_LinkPropDirParamsMultiLinear(GH_LinkPropDirParamsMultiLinear a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_LinkPropDirParamsMultiLinear(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "SAP Multi Linear Link Order"; }
        }
        public override string TypeName
        {
            get { return "SAPMLLnkOrd"; }
        }
        /// <summary>
        /// No data is read back: the method returns false and Value keeps whatever the constructor
        /// set.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps SAPSectLink.StiffnessOptions, and a parameterless construction starts from a new
    /// StiffnessOptions.
    /// </summary>
    public class GH_LinkPropStiffnessOptions : GH_Goo<SAPSectLink.StiffnessOptions>
    {
        public GH_LinkPropStiffnessOptions() : base(new SAPSectLink.StiffnessOptions()) { }
        public GH_LinkPropStiffnessOptions(SAPSectLink.StiffnessOptions a) : base(a) { }
        public GH_LinkPropStiffnessOptions(GH_LinkPropStiffnessOptions a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_LinkPropStiffnessOptions(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "SAP stiffness options for link"; }
        }
        public override string TypeName
        {
            get { return "ModLnkStiffness"; }
        }
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        /// <summary>
        /// Nothing is written for the stiffness options; the true result only signals that writing
        /// did not fail.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps SAPShell.ShellDesign. Unlike the other wrappers here, its copy constructor comes
    /// before the value constructor, with no change in behaviour.
    /// </summary>
    public class GH_ShellDesign : GH_Goo<SAPShell.ShellDesign>
    {
        public GH_ShellDesign() : base(new SAPShell.ShellDesign()) { }
        public GH_ShellDesign(GH_ShellDesign a) : base(a.Value) { }
        public GH_ShellDesign(SAPShell.ShellDesign a) : base(a) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_ShellDesign(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "SAP Shell section design"; }
        }
        public override string TypeName
        {
            get { return "CSiShellDesgn"; }
        }
        /// <summary>
        /// Returns false without reading, so the shell design is not restored from saved data.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps SAPShell.PROP_SHELL_MOD, and a parameterless construction starts from new
    /// PROP_SHELL_MOD().
    /// </summary>
    public class GH_ShellPropMod : GH_Goo<SAPShell.PROP_SHELL_MOD>
    {
        public GH_ShellPropMod() : base(new SAPShell.PROP_SHELL_MOD()) { }
        public GH_ShellPropMod(SAPShell.PROP_SHELL_MOD a) : base(a) { }
        public GH_ShellPropMod(GH_ShellPropMod a) : base(a.Value) { }
        /// <summary>
        /// Sets target to default(T) and returns false for every requested type.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_ShellPropMod(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "SAP Shell prop mod"; }
        }
        public override string TypeName
        {
            get { return "CSiShellPropMod"; }
        }
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }

    /// <summary>
    /// Enum wrapper for StructLoads.AxisReference whose parameterless constructor picks GLOBAL,
    /// while the second constructor wraps a given member.
    /// </summary>
    public class GH_AxisReference : GH_SSIEnum<ZenviNia.Structure.StructLoads.AxisReference>
    {
        public GH_AxisReference() : base(ZenviNia.Structure.StructLoads.AxisReference.GLOBAL) { }
        public GH_AxisReference(ZenviNia.Structure.StructLoads.AxisReference a) : base(a) { }
    }
    /// <summary>
    /// Wraps a StructLoads.StructLoadAggregate, defaulting to a newly constructed aggregate.
    /// </summary>
    public class GH_LoadAggregate : GH_Goo<ZenviNia.Structure.StructLoads.StructLoadAggregate>
    {
        public GH_LoadAggregate() : base(new ZenviNia.Structure.StructLoads.StructLoadAggregate()) { }
        public GH_LoadAggregate(ZenviNia.Structure.StructLoads.StructLoadAggregate a) : base(a) { }
        public GH_LoadAggregate(GH_LoadAggregate a) : base(a.Value) { }
        /// <summary>
        /// Refuses every conversion: target becomes default(T) and false is returned whatever T is.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T);
            return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_LoadAggregate(this);
        }
        /// <summary>
        /// Validity is not checked, and the aggregate is always reported valid.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Load Aggregate"; }
        }
        public override string TypeName
        {
            get { return "csiWrpLodObj"; }
        }
        /// <summary>
        /// Read reports failure and Write reports success, but neither touches a chunk, so the
        /// aggregate is not part of saved data.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
}
