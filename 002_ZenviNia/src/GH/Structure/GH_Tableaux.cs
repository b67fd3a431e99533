/*
 * Wraps SAP material-standard enums, a 3D property integer, a design code and the design overwrite
 * records for several codes as Grasshopper goo. Only the two material wrappers persist their
 * value. Write stores the enum member's name as a string in a named chunk, and Read parses it
 * back, falling back to a fixed default member when the text does not match. The 3D property,
 * design code and overwrite wrappers restore nothing in Read. Every wrapper reports itself valid
 * and duplicates by passing its current Value to a new instance.
 */
using System;
using System.Text;
using Grasshopper;
using Grasshopper.Kernel;
using GH_IO.Serialization;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Wraps a standard aluminium material choice. ALUM_5052_H34 is both the parameterless default
    /// and the parse fallback, so a new instance and an unreadable stored name end up with the same
    /// member.
    /// </summary>
    public class GH_StdAlum : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium>
    {
        public GH_StdAlum()
        {
            Value = ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium.ALUM_5052_H34;
        }
        internal GH_StdAlum(ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium p)
            : base(p)
        {

        }
        /// <summary>
        /// The wrapped type is an enum, so passing p.Value to the base copies the member itself.
        /// </summary>
        internal GH_StdAlum(GH_StdAlum p)
            : base(p.Value)
        {

        }

        /// <summary>
        /// Turns a stored name back into the enum with Enum.Parse, which is case-sensitive here and
        /// also accepts numeric text. Any failure, such as null text or an unknown name like
        /// "ALUM_X", is caught and yields ALUM_5052_H34.
        /// </summary>
        internal ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium Parse(string str)
        {
            try
            {
                return (ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium)Enum.Parse(typeof(ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium), str);
            }
            catch (Exception) { }
            return ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdAluminium.ALUM_5052_H34;
        }
        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_StdAlum(this);
        }

        public override bool IsValid
        {
            get { return true; }            
        }

        public override string TypeDescription
        {
            get { return "Standard Aluminum Material in SAP2000"; }
        }

        public override string TypeName
        {
            get { return "XXX"; }
        }

        /// <summary>
        /// Looks for the StdAlum chunk that Write creates. If the chunk is missing, Read returns
        /// false and leaves Value unchanged. If it is present, Read returns true even when the
        /// stored text fell back to the default.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            GH_IReader xmlnode = reader.FindChunk("StdAlum");
            if (xmlnode != null)
            {
                Value = Parse(xmlnode.GetString("da"));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Stores ToString, which is the enum member name, under item "da". Parse turns that name
        /// back into the same member on load.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            writer.CreateChunk("StdAlum").SetString("da", ToString());
            return true;
        }
    }
    /// <summary>
    /// Wraps a standard cold-formed material choice. ASTM_A653SQGr33 is both the default and the
    /// parse fallback, mirroring the aluminium wrapper.
    /// </summary>
    public class GH_StdColdFormed : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed>
    {
        public GH_StdColdFormed()
        {
            Value = ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed.ASTM_A653SQGr33;
        }
        internal GH_StdColdFormed(ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed p)
            : base(p)
        {

        }
        /// <summary>
        /// The wrapped value is an enum, so the base receives a copy of the member.
        /// </summary>
        internal GH_StdColdFormed(GH_StdColdFormed p)
            : base(p.Value)
        {

        }

        /// <summary>
        /// Same rules as the aluminium parser: case-sensitive names or numeric text are accepted,
        /// and any exception gives ASTM_A653SQGr33.
        /// </summary>
        internal ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed Parse(string str)
        {
            try
            {
                return (ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed)Enum.Parse(typeof(ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed), str);
            }
            catch (Exception) { }
            return ZenviNia.Structure.SAP.SapMaterial.SapMaterialStdColdFormed.ASTM_A653SQGr33;
        }
        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_StdColdFormed(this);
        }

        public override bool IsValid
        {
            get { return true; }            
        }

        public override string TypeDescription
        {
            get { return "Standard Cold Formed in SAP2000"; }
        }

        public override string TypeName
        {
            get { return "XXX"; }
        }

        /// <summary>
        /// Reads item "ss" from the StdColdFormed chunk. These names must stay in step with Write,
        /// or saved values come back as the default or not at all.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            GH_IReader xmlnode = reader.FindChunk("StdColdFormed");
            if (xmlnode != null)
            {
                Value = Parse(xmlnode.GetString("ss"));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Saves the member name so that Parse can reverse it.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            writer.CreateChunk("StdColdFormed").SetString("ss", ToString());
            return true;
        }
    }
    /// <summary>
    /// Wraps a plain integer for a 3D property. The parameterless constructor leaves Value at 0,
    /// the int default.
    /// </summary>
    public class GH_Struct3dProp : Grasshopper.Kernel.Types.GH_Goo<int>
    {
        public GH_Struct3dProp()
            : base()
        {
        }
        internal GH_Struct3dProp(int p)
            : base(p)
        {

        }
        internal GH_Struct3dProp(GH_Struct3dProp p)
            : base(p.Value)
        {

        }

        /// <summary>
        /// The display text is fixed and does not include the wrapped number.
        /// </summary>
        public override string ToString()
        {
            return "XXX";
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_Struct3dProp(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Prop3d"; }
        }

        public override string TypeName
        {
            get { return "Prop3d"; }
        }
        /// <summary>
        /// Read returns false and Write stores nothing, so this class does not carry the integer
        /// through save and load.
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
    /// Wraps a design code. The parameterless constructor assigns no Value, so Value holds the
    /// type's default until one is given.
    /// </summary>
    public class GH_DesignCode : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignCode>
    {
        public GH_DesignCode()
        {
        }
        internal GH_DesignCode(ZenviNia.Structure.Design.SAPDesignCode p)
            : base(p)
        {
        }
        internal GH_DesignCode(GH_DesignCode p)
            : base(p.Value)
        {
        }

        /// <summary>
        /// The display text comes from the wrapped design code's own ToString.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_DesignCode(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Code in SAP2000"; }
        }

        public override string TypeName
        {
            get { return "x"; }
        }
        /// <summary>
        /// Both persistence methods report success without touching the reader or writer, so the
        /// design code is not stored with the document by this class.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }

    /// <summary>
    /// Wraps the CSA steel design overwrite record. The parameterless constructor passes a new
    /// default record to the base, so Value starts populated.
    /// </summary>
    public class GH_SAPDesignSteelCSADesignOverWrites : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignSteelCSA.DesignOverWrite>
    {
        public GH_SAPDesignSteelCSADesignOverWrites()
            : base(new ZenviNia.Structure.Design.SAPDesignSteelCSA.DesignOverWrite())
        {
        }
        internal GH_SAPDesignSteelCSADesignOverWrites(ZenviNia.Structure.Design.SAPDesignSteelCSA.DesignOverWrite p)
            : base(p)
        {
        }
        /// <summary>
        /// Hands p's Value to the base value constructor without any clone call.
        /// </summary>
        internal GH_SAPDesignSteelCSADesignOverWrites(GH_SAPDesignSteelCSADesignOverWrites p)
            : base(p.Value)
        {
        }

        /// <summary>
        /// The display text is whatever the record's ToString produces.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_SAPDesignSteelCSADesignOverWrites(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Response of Steel to CSA"; }
        }

        public override string TypeName
        {
            get { return "XXX"; }
        }
        /// <summary>
        /// Read and Write report success but store or restore no field of the record.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps the AISC 360 steel design overwrite record, following the same pattern as the CSA
    /// wrapper.
    /// </summary>
    public class GH_SAPDesignSteelAISC360DesignOverWrites : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignSteelAISC360.DesignOverWrite>
    {
        public GH_SAPDesignSteelAISC360DesignOverWrites()
            : base(new ZenviNia.Structure.Design.SAPDesignSteelAISC360.DesignOverWrite())
        {
        }
        internal GH_SAPDesignSteelAISC360DesignOverWrites(ZenviNia.Structure.Design.SAPDesignSteelAISC360.DesignOverWrite p)
            : base(p)
        {
        }
        /// <summary>
        /// Passes p's Value through unchanged, with no clone call.
        /// </summary>
        internal GH_SAPDesignSteelAISC360DesignOverWrites(GH_SAPDesignSteelAISC360DesignOverWrites p)
            : base(p.Value)
        {
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_SAPDesignSteelAISC360DesignOverWrites(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Response of Steel to AISC360"; }
        }

        public override string TypeName
        {
            get { return "XXX"; }
        }
        /// <summary>
        /// No persistence: both methods return true and do nothing else.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps the Eurocode steel design overwrite record, starting from a new default record.
    /// </summary>
    public class GH_SAPDesignSteelEurocodeDesignOverWrites : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignSteelEurocode.DesignOverWrite>
    {
        public GH_SAPDesignSteelEurocodeDesignOverWrites()
            : base(new ZenviNia.Structure.Design.SAPDesignSteelEurocode.DesignOverWrite())
        {
        }
        internal GH_SAPDesignSteelEurocodeDesignOverWrites(ZenviNia.Structure.Design.SAPDesignSteelEurocode.DesignOverWrite p)
            : base(p)
        {
        }
        internal GH_SAPDesignSteelEurocodeDesignOverWrites(GH_SAPDesignSteelEurocodeDesignOverWrites p)
            : base(p.Value)
        {
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_SAPDesignSteelEurocodeDesignOverWrites(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Response of Steel to Eurocode"; }
        }

        public override string TypeName
        {
            get { return "XXX"; }
        }
        /// <summary>
        /// Like the other overwrite wrappers, reading and writing leave the record untouched.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps the Eurocode cold-formed design overwrite record, starting from a new default record.
    /// </summary>
    public class GH_SAPDesignColdFormedEurocodeDesignOverWrites : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignColdFormedEurocode.DesignOverWrite>
    {
        public GH_SAPDesignColdFormedEurocodeDesignOverWrites()
            : base(new ZenviNia.Structure.Design.SAPDesignColdFormedEurocode.DesignOverWrite())
        {
        }
        internal GH_SAPDesignColdFormedEurocodeDesignOverWrites(ZenviNia.Structure.Design.SAPDesignColdFormedEurocode.DesignOverWrite p)
            : base(p)
        {
        }
        internal GH_SAPDesignColdFormedEurocodeDesignOverWrites(GH_SAPDesignColdFormedEurocodeDesignOverWrites p)
            : base(p.Value)
        {
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_SAPDesignColdFormedEurocodeDesignOverWrites(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Response of ColdFormed to Eurocode"; }
        }

        public override string TypeName
        {
            get { return "XXX"; }
        }
        /// <summary>
        /// Persistence methods return true without storing data.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }

    /// <summary>
    /// Wraps the ACI 318 concrete design overwrite record. Unlike the steel wrappers, it reports
    /// the code name as its TypeName.
    /// </summary>
    public class GH_SAPDesignConcreteACI318DesignOverWrites : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignConcreteACI318.DesignOverWrite>
    {
        public GH_SAPDesignConcreteACI318DesignOverWrites()
            : base(new ZenviNia.Structure.Design.SAPDesignConcreteACI318.DesignOverWrite())
        {
        }
        internal GH_SAPDesignConcreteACI318DesignOverWrites(ZenviNia.Structure.Design.SAPDesignConcreteACI318.DesignOverWrite p)
            : base(p)
        {
        }
        internal GH_SAPDesignConcreteACI318DesignOverWrites(GH_SAPDesignConcreteACI318DesignOverWrites p)
            : base(p.Value)
        {
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_SAPDesignConcreteACI318DesignOverWrites(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Response of Concrete to ACI318"; }
        }

        public override string TypeName
        {
            get { return "ACI318"; }
        }
        /// <summary>
        /// Returns true without reading or writing any of the record's fields.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Wraps the ACI 350 concrete design overwrite record, starting from a new default record and
    /// reporting the code name as its TypeName.
    /// </summary>
    public class GH_SAPDesignConcreteACI350DesignOverWrites : Grasshopper.Kernel.Types.GH_Goo<ZenviNia.Structure.Design.SAPDesignConcreteACI350.DesignOverWrite>
    {
        public GH_SAPDesignConcreteACI350DesignOverWrites()
            : base(new ZenviNia.Structure.Design.SAPDesignConcreteACI350.DesignOverWrite())
        {
        }
        internal GH_SAPDesignConcreteACI350DesignOverWrites(ZenviNia.Structure.Design.SAPDesignConcreteACI350.DesignOverWrite p)
            : base(p)
        {
        }
        internal GH_SAPDesignConcreteACI350DesignOverWrites(GH_SAPDesignConcreteACI350DesignOverWrites p)
            : base(p.Value)
        {
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return new GH_SAPDesignConcreteACI350DesignOverWrites(this);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string TypeDescription
        {
            get { return "Design Response of Concrete to ACI350"; }
        }

        public override string TypeName
        {
            get { return "ACI350"; }
        }
        /// <summary>
        /// Read and Write report success without touching the record.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
}
