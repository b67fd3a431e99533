using System;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH
{
    /// <summary>
    /// Texts the components add to their inputs' descriptions, and the option lists of their
    /// integer inputs.
    /// </summary>
    public static partial class ggGHBasic
    {
        internal const string pOptional = " (optional)";
        internal const string TWIN = nameof(TWIN);
        internal const string Subcategory17_StructProp = nameof(Subcategory17_StructProp);
        internal const string SUBSUB_SAPHinges = nameof(SUBSUB_SAPHinges);
        internal const string Menu_SAP = nameof(Menu_SAP);
        internal const string Menu_StructControl = nameof(Menu_StructControl);
        internal const string Description_StructControl = nameof(Description_StructControl);
        internal const string Description_StructProp = nameof(Description_StructProp);
        internal const string Description_TypedDOFTag = nameof(Description_TypedDOFTag);
        internal const string Description_ObjectName = nameof(Description_ObjectName);

        /// <summary>
        /// The version the component descriptions end with.
        /// </summary>
        internal static string LabelVersion
        {
            get { return " v" + ggGHConstants.Version; }
        }

        internal static string v21obsolete()
        {
            return Environment.NewLine + "Obsolete since version 21";
        }

        internal static string modelFilter(string extension)
        {
            return "Model file (*" + extension + ")";
        }

        /// <summary>
        /// Lists an integer input's options, one a line: each name after the integer that selects
        /// it, its index in names.
        /// </summary>
        internal static string createOptionString(string[] names)
        {
            string res = "";
            for (int ind = 0; ind < names.Length; ++ind)
                res += Environment.NewLine + ind + ": " + names[ind];
            return res;
        }

        /// <summary>
        /// Lists an enum's options, one a line: each name after the integer value of its member.
        /// </summary>
        internal static string createOptionString(Type enumType)
        {
            string res = "";
            foreach (object value in Enum.GetValues(enumType))
                res += Environment.NewLine + Convert.ToInt32(value) + ": " + Enum.GetName(enumType, value);
            return res;
        }

        /// <summary>
        /// Names an integer input's values after an enum's members, each at its member's integer
        /// value.
        /// </summary>
        internal static void AddNamedValues(Param_Integer p, Type enumType)
        {
            foreach (object value in Enum.GetValues(enumType))
                p.AddNamedValue(Enum.GetName(enumType, value), Convert.ToInt32(value));
        }

        /// <summary>
        /// The member's name, as an input's description shows it.
        /// </summary>
        internal static string ToAlias(this Enum value)
        {
            return value.ToString();
        }

        /// <summary>
        /// The description that goes with an object type's name: the name itself.
        /// </summary>
        internal static string ToDescriptronym(this string objectType)
        {
            return objectType;
        }
    }
}
