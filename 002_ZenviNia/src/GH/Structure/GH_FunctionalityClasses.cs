/*
 * Wraps SAP analysis and element settings as Grasshopper goo so they can travel along component
 * wires: time-history applied loads, constant, interpolated and proportional damping data, tendon
 * layout points, and tendon and cable attributes. A final class exposes the cable-type enum as a
 * parameter. Each wrapper keeps one object in the GH_Goo Value property. Built without arguments,
 * a wrapper fills Value with a newly constructed default object, and IsValid reports true whatever
 * it holds. Duplicate builds a new wrapper from the current Value without any clone call, and none
 * of these classes adds its own Read or Write.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using System.Drawing;
using GH_IO.Serialization;

using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Wraps a time-history applied-load definition. ToString returns a fixed label, so every
    /// instance shows the same text in panels whatever load it carries.
    /// </summary>
    public class GH_ModalTimeHistoryAppliedLoading : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad>
    {
        /// <summary>
        /// Starting from a new default load means a wrapper made this way never has a null Value.
        /// </summary>
        public GH_ModalTimeHistoryAppliedLoading() : base()
        {
            this.Value = new ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad();
        }
        /// <summary>
        /// Copy constructor behind Duplicate: it assigns the other wrapper's Value as is, so both
        /// wrappers refer to the same wrapped load unless that type copies on assignment.
        /// </summary>
        public GH_ModalTimeHistoryAppliedLoading(GH_ModalTimeHistoryAppliedLoading other)
        {
            this.Value = other.Value;
        }
        public GH_ModalTimeHistoryAppliedLoading(ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad value)
        {
            this.Value = value;
        }
        public override string ToString()
        {
            return "Time History Load Definition";
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_ModalTimeHistoryAppliedLoading(this);
        }
        /// <summary>
        /// IsValid does not inspect Value, so it reports true even when the value constructor was
        /// given null.
        /// </summary>
        public override bool IsValid { get { return true; } }
        /// <summary>
        /// TypeDescription and TypeName return the same short key, so Grasshopper tooltips show no
        /// longer description for this type.
        /// </summary>
        public override string TypeDescription
        {
            get { return "ggLoadCaseTHLoad"; }
        }

        public override string TypeName
        {
            get { return "ggLoadCaseTHLoad"; }
        }
    }
    /// <summary>
    /// Wraps constant damping overrides for a modal time history. TypeDescription is empty, so only
    /// TypeName and the fixed ToString label identify it.
    /// </summary>
    public class GH_ModalTimeHistoryConstantDampOverrides : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPTimeHistoryDampOverrides>
    {
        public GH_ModalTimeHistoryConstantDampOverrides() : base()
        {
            this.Value = new ZenviNia.Structure.SAP.SAPTimeHistoryDampOverrides();
        }
        public GH_ModalTimeHistoryConstantDampOverrides(GH_ModalTimeHistoryConstantDampOverrides other)
        {
            this.Value = other.Value;
        }
        public GH_ModalTimeHistoryConstantDampOverrides(ZenviNia.Structure.SAP.SAPTimeHistoryDampOverrides value)
        {
            this.Value = value;
        }
        public override string ToString()
        {
            return "Constant DampOvr Data";
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_ModalTimeHistoryConstantDampOverrides(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription
        {
            get { return ""; }
        }

        public override string TypeName
        {
            get { return "DampOvr"; }
        }
    }
    /// <summary>
    /// Wraps interpolated damping data. ToString returns the same key as TypeName, and
    /// TypeDescription carries the readable text.
    /// </summary>
    public class GH_ModalTimeHistoryInterpolatedDampingData : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPTimeHistoryInterpolatedData>
    {
        public GH_ModalTimeHistoryInterpolatedDampingData() : base()
        {
            this.Value = new ZenviNia.Structure.SAP.SAPTimeHistoryInterpolatedData();
        }
        public GH_ModalTimeHistoryInterpolatedDampingData(GH_ModalTimeHistoryInterpolatedDampingData other)
        {
            this.Value = other.Value;
        }
        public GH_ModalTimeHistoryInterpolatedDampingData(ZenviNia.Structure.SAP.SAPTimeHistoryInterpolatedData value)
        {
            this.Value = value;
        }
        public override string ToString()
        {
            return "ggLoadTHInterpol";
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_ModalTimeHistoryInterpolatedDampingData(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription
        {
            get { return "Interpol Load Case for Modal Time History"; }
        }

        public override string TypeName
        {
            get { return "ggLoadTHInterpol"; }
        }
    }
    /// <summary>
    /// Wraps proportional damping data. Here the readable text sits in TypeName and the short key
    /// in ToString, the reverse of the interpolated wrapper.
    /// </summary>
    public class GH_ModalTimeHistoryProportionalDampingData : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPTimeHistoryDampProportional>
    {
        public GH_ModalTimeHistoryProportionalDampingData() : base()
        {
            this.Value = new ZenviNia.Structure.SAP.SAPTimeHistoryDampProportional();
        }
        public GH_ModalTimeHistoryProportionalDampingData(GH_ModalTimeHistoryProportionalDampingData other)
        {
            this.Value = other.Value;
        }
        public GH_ModalTimeHistoryProportionalDampingData(ZenviNia.Structure.SAP.SAPTimeHistoryDampProportional value)
        {
            this.Value = value;
        }
        public override string ToString()
        {
            return "DampProp";
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_ModalTimeHistoryProportionalDampingData(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription
        {
            get { return ""; }
        }

        public override string TypeName
        {
            get { return "Proportional Damping Data for Time History"; }
        }
    }
    /// <summary>
    /// Wraps a tendon layout point. Unlike the other wrappers, its constructors go through GH_Goo's
    /// own constructors instead of assigning Value, and its display text comes from the wrapped
    /// point.
    /// </summary>
    public class GH_TendonLayoutPoint : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPTendonLayoutPoint>
    {
        public GH_TendonLayoutPoint()
            : base()
        {
            Value = new ZenviNia.Structure.SAP.SAPTendonLayoutPoint();
        }

        /// <summary>
        /// GH_Goo's value constructor stores p as Value.
        /// </summary>
        public GH_TendonLayoutPoint(ZenviNia.Structure.SAP.SAPTendonLayoutPoint p)
            : base(p)
        {
        }

        /// <summary>
        /// The cast routes p to GH_Goo's copy constructor, which takes p's Value for the new
        /// wrapper.
        /// </summary>
        public GH_TendonLayoutPoint(GH_TendonLayoutPoint p)
            : base((Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPTendonLayoutPoint>)p)
        {
        }


        /// <summary>
        /// Typed duplicate. Duplicate forwards here, so both return a new wrapper built by the copy
        /// constructor.
        /// </summary>
        public GH_TendonLayoutPoint DuplicateAlignmentPoint()
        {
            return new GH_TendonLayoutPoint(this);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return DuplicateAlignmentPoint();
        }

        public override string TypeDescription
        {
            get { return "Tendon Layout Point"; }
        }

        public override string TypeName
        {
            get { return "TendonLayPt"; }
        }
    }
    /// <summary>
    /// Wraps tendon attributes. TypeDescription holds the short key and TypeName the readable
    /// label.
    /// </summary>
    public class GH_TendonAtts : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPTendonAtts>
    {
        public GH_TendonAtts() : base()
        {
            this.Value = new ZenviNia.Structure.SAP.SAPTendonAtts();
        }
        public GH_TendonAtts(GH_TendonAtts other)
        {
            this.Value = other.Value;
        }
        public GH_TendonAtts(ZenviNia.Structure.SAP.SAPTendonAtts value)
        {
            this.Value = value;
        }
        public override string ToString()
        {
            return "Tendon Atts";
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_TendonAtts(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription
        {
            get { return "tendonAtts"; }
        }

        public override string TypeName
        {
            get { return "Tendon Atts"; }
        }
    }
    /// <summary>
    /// Wraps cable attributes, following the same pattern as the tendon wrapper.
    /// </summary>
    public class GH_CableAtts : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SAPCableAtts>
    {
        public GH_CableAtts() : base()
        {
            this.Value = new ZenviNia.Structure.SAP.SAPCableAtts();
        }
        public GH_CableAtts(GH_CableAtts other)
        {
            this.Value = other.Value;
        }
        public GH_CableAtts(ZenviNia.Structure.SAP.SAPCableAtts value)
        {
            this.Value = value;
        }
        public override string ToString()
        {
            return "Cable Atts";
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_CableAtts(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription
        {
            get { return "aspCable"; }
        }

        public override string TypeName
        {
            get { return "Cable Atts"; }
        }
    }


    /// <summary>
    /// Exposes the cable-type enum as a Grasshopper parameter. All behaviour comes from
    /// ggEnumParam; this class only supplies the component identity.
    /// </summary>
    public class ParameterCableType : ggEnumParam<ZenviNia.Structure.SAP.SAPCableType>
    {
        public ParameterCableType()
            : base()
        {
        }
        /// <summary>
        /// Grasshopper identifies this parameter type by this GUID when documents are saved and
        /// reopened, so changing it breaks links to existing definitions.
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("47B3B29E-F7D3-424E-9D57-68333773B4D5");
            }
        }
    }
}
