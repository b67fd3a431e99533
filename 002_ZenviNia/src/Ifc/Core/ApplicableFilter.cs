using System;
using System.Text.RegularExpressions;

namespace ZenviNia.Ifc
{
	/// <summary>A class-name filter for IFC products: a product passes when its class or one of its base classes matches the
	/// pattern (case ignored, * for any run of characters, so "*" passes every product).</summary>
	public class ApplicableFilter
	{
		private readonly Regex mRegex = null;

		public ApplicableFilter(string pattern)
		{
			string text = string.IsNullOrWhiteSpace(pattern) ? "*" : pattern.Trim();
			mRegex = new Regex("^" + Regex.Escape(text).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
		}

		public bool IsApplicable(IfcProduct product)
		{
			if (product == null)
				return false;
			for (Type t = product.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (mRegex.IsMatch(t.Name))
					return true;
			}
			return false;
		}
	}
}
