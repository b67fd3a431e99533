// Stands in for the plain-value goo of Grasshopper.Kernel.Types: GH_Integer, GH_Number, GH_String, GH_Boolean, GH_Colour, GH_Transform, GH_ObjectWrapper.
using System.Drawing;
using System.Globalization;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public partial class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int value) : base(value) { }

        public override bool IsValid { get { return true; } }
        public override string TypeName { get { return "Integer"; } }
        public override string TypeDescription { get { return "A 32-bit signed integer"; } }
        public override IGH_Goo Duplicate() { return new GH_Integer(m_value); }
        public override string ToString() { return m_value.ToString(CultureInfo.InvariantCulture); }

        public override bool CastFrom(object source)
        {
            int value;
            if (!GH_Convert.ToInt32(source, out value, GH_Conversion.Both))
                return false;
            m_value = value;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return GH_Convert.ToType(m_value, ref target); }
        public override bool Write(GH_IWriter writer) { writer.SetInt32("Value", m_value); return true; }
        public override bool Read(GH_IReader reader) { return reader.TryGetInt32("Value", ref m_value); }
    }

    public partial class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double value) : base(value) { }

        public override bool IsValid { get { return !double.IsNaN(m_value); } }
        public override string TypeName { get { return "Number"; } }
        public override string TypeDescription { get { return "A double precision floating point number"; } }
        public override IGH_Goo Duplicate() { return new GH_Number(m_value); }
        public override string ToString() { return m_value.ToString(CultureInfo.InvariantCulture); }

        public override bool CastFrom(object source)
        {
            double value;
            if (!GH_Convert.ToDouble(source, out value, GH_Conversion.Both))
                return false;
            m_value = value;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return GH_Convert.ToType(m_value, ref target); }
        public override bool Write(GH_IWriter writer) { writer.SetDouble("Value", m_value); return true; }
        public override bool Read(GH_IReader reader) { return reader.TryGetDouble("Value", ref m_value); }
    }

    public partial class GH_String : GH_Goo<string>
    {
        public GH_String() : base("") { }
        public GH_String(string value) : base(value) { }

        public override string TypeName { get { return "Text"; } }
        public override string TypeDescription { get { return "A text fragment"; } }
        public override IGH_Goo Duplicate() { return new GH_String(m_value); }
        public override string ToString() { return m_value; }

        public override bool CastFrom(object source)
        {
            string value;
            if (!GH_Convert.ToString(source, out value, GH_Conversion.Both))
                return false;
            m_value = value;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return m_value != null && GH_Convert.ToType(m_value, ref target); }
        public override bool Write(GH_IWriter writer) { writer.SetString("Value", m_value); return true; }
        public override bool Read(GH_IReader reader) { return reader.TryGetString("Value", ref m_value); }
    }

    public partial class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }

        public override bool IsValid { get { return true; } }
        public override string TypeName { get { return "Boolean"; } }
        public override string TypeDescription { get { return "A boolean value (True or False)"; } }
        public override IGH_Goo Duplicate() { return new GH_Boolean(m_value); }
        public override string ToString() { return m_value ? "True" : "False"; }

        public override bool CastFrom(object source)
        {
            bool value;
            if (!GH_Convert.ToBoolean(source, out value, GH_Conversion.Both))
                return false;
            m_value = value;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return GH_Convert.ToType(m_value, ref target); }
        public override bool Write(GH_IWriter writer) { writer.SetBoolean("Value", m_value); return true; }
        public override bool Read(GH_IReader reader) { return reader.TryGetBoolean("Value", ref m_value); }
    }

    public partial class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color value) : base(value) { }

        public override bool IsValid { get { return true; } }
        public override string TypeName { get { return "Colour"; } }
        public override string TypeDescription { get { return "An ARGB colour"; } }
        public override IGH_Goo Duplicate() { return new GH_Colour(m_value); }
        public override string ToString() { return m_value.A + "," + m_value.R + "," + m_value.G + "," + m_value.B; }

        /// <summary>A colour, a known colour name, or "r,g,b" / "a,r,g,b".</summary>
        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            string text;
            if (!GH_Convert.ToString(source, out text, GH_Conversion.Primary))
                return false;
            string[] parts = text.Split(',');
            int[] v = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!int.TryParse(parts[i].Trim(), out v[i]))
                    v = null;
            if (v != null && v.Length == 3) { m_value = Color.FromArgb(v[0], v[1], v[2]); return true; }
            if (v != null && v.Length == 4) { m_value = Color.FromArgb(v[0], v[1], v[2], v[3]); return true; }
            Color named = Color.FromName(text.Trim());
            if (!named.IsKnownColor)
                return false;
            m_value = named;
            return true;
        }

        public override bool Write(GH_IWriter writer) { writer.SetInt32("ARGB", m_value.ToArgb()); return true; }

        public override bool Read(GH_IReader reader)
        {
            int argb = 0;
            if (!reader.TryGetInt32("ARGB", ref argb))
                return false;
            m_value = Color.FromArgb(argb);
            return true;
        }
    }

    public partial class GH_Transform : GH_Goo<Transform>
    {
        public GH_Transform() { }
        public GH_Transform(Transform value) : base(value) { }

        public override bool IsValid { get { return m_value.IsValid; } }
        public override string TypeName { get { return "Transform"; } }
        public override string TypeDescription { get { return "A 4x4 transformation matrix"; } }
        /// <summary>
        /// Unlike Grasshopper's GH_Transform, which stores its matrix when a document is saved,
        /// this stub keeps the base Write and Read, which store and restore nothing and still
        /// return true.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_Transform(m_value); }
    }

    public partial class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }

        public override string TypeName { get { return m_value == null ? "Null" : m_value.GetType().Name; } }
        public override string TypeDescription { get { return "A wrapped object of type " + TypeName; } }
        public override IGH_Goo Duplicate() { return new GH_ObjectWrapper(m_value); }

        public override bool CastFrom(object source)
        {
            IGH_Goo goo = source as IGH_Goo;
            m_value = goo != null ? goo.ScriptVariable() : source;
            return true;
        }
    }
}
