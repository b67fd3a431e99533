// Stands in for the analysis program's API: the base of the load, case, combination, function and design sub-objects, whose settings are kept on named items of the model's tables.
using System;
using System.Linq;

namespace CSiAPIv1
{
    public abstract class SettingsPart : ModelPart
    {
        protected SettingsPart(cSapModel model) : base(model) { }

        /// <summary>1 when there is no item or nothing was stored under the key; the values are copies.</summary>
        internal static int Read(ModelItem item, string key, out object[] values)
        {
            values = item?.Get(key);
            return Code(values != null);
        }

        internal static int Put(ModelItem item, string key, params object[] values)
        {
            item?.Set(key, values);
            return Code(item != null);
        }

        /// <summary>Stores a count and the first count entries of each array; 1 when there is no item or an array is short.</summary>
        internal static int PutArrays(ModelItem item, string key, int count, params Array[] arrays)
        {
            if (item == null || count < 0 || arrays.Any(a => count > 0 && (a == null || a.Length < count)))
                return 1;
            object[] values = new object[arrays.Length + 1];
            values[0] = count;
            for (int i = 0; i < arrays.Length; i++)
            {
                if (arrays[i] == null)
                    continue;
                Array first = Array.CreateInstance(arrays[i].GetType().GetElementType(), count);
                Array.Copy(arrays[i], first, count);
                values[i + 1] = first;
            }
            item.Set(key, values);
            return 0;
        }

        /// <summary>The count stored by PutArrays, or 0 when nothing is stored.</summary>
        internal static int Count(object[] values) => values == null ? 0 : (int)values[0];

        /// <summary>A stored array, or an empty one when nothing is stored.</summary>
        internal static T[] Give<T>(object[] values, int index) => values?[index] as T[] ?? new T[0];
    }
}
