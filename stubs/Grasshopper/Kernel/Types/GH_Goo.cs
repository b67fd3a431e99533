// Stands in for Grasshopper.Kernel.Types.IGH_Goo and GH_Goo<T>: the wrapper every value travels in between parameters.
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    public partial interface IGH_Goo : GH_ISerializable
    {
        bool IsValid { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        string ToString();
        bool CastFrom(object source);
        bool CastTo<T>(out T target);
        object ScriptVariable();
    }

    public abstract partial class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;

        protected GH_Goo() { }
        protected GH_Goo(T internal_data) { m_value = internal_data; }
        protected GH_Goo(GH_Goo<T> other) { m_value = other.m_value; }

        public virtual T Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public virtual bool IsValid { get { return m_value != null; } }
        public virtual string TypeName { get { return typeof(T).Name; } }
        public virtual string TypeDescription { get { return typeof(T).FullName; } }

        /// <summary>
        /// Grasshopper's GH_Goo&lt;T&gt; leaves Duplicate, IsValid, TypeName, TypeDescription and
        /// ToString abstract; this stub supplies defaults, Duplicate being a shallow
        /// MemberwiseClone that shares a reference-type value with the copy.
        /// </summary>
        public virtual IGH_Goo Duplicate() { return (IGH_Goo)MemberwiseClone(); }

        public override string ToString() { return m_value == null ? "Null" : m_value.ToString(); }

        /// <summary>Takes a value of the wrapped type, or the value of another goo that holds one.</summary>
        public virtual bool CastFrom(object source)
        {
            IGH_Goo goo = source as IGH_Goo;
            object value = goo != null ? goo.ScriptVariable() : source;
            if (!(value is T))
                return false;
            Value = (T)value;
            return true;
        }

        /// <summary>Gives the wrapped value when the target type can hold it.</summary>
        public virtual bool CastTo<Q>(ref Q target)
        {
            if (m_value is Q)
            {
                target = (Q)(object)m_value;
                return true;
            }
            return false;
        }

        bool IGH_Goo.CastTo<Q>(out Q target)
        {
            target = default(Q);
            return CastTo(ref target);
        }

        public virtual object ScriptVariable() { return m_value; }

        public virtual bool Write(GH_IWriter writer) { return true; }
        public virtual bool Read(GH_IReader reader) { return true; }
    }
}
