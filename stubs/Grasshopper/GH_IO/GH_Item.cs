// Stands in for the add-on's archive item (GH_IO.Types.GH_Item): one named value of a chunk.
using System;
using System.Globalization;

namespace GH_IO.Types
{
    public class GH_Item
    {
        public GH_Item(string name, object value)
        {
            Name = name;
            Value = value;
        }
        public string Name { get; }
        public object Value { get; internal set; }
        public string _string { get { return Value as string; } }
        public int _int32 { get { return Convert.ToInt32(Value, CultureInfo.InvariantCulture); } }
    }
}
