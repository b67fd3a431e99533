using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino.DocObjects;

namespace ZenviNia.SolviFen
{
	/// <summary>
	/// Sibling layers, to be put in order of their names.
	/// </summary>
	internal class LayerList : List<Layer>
	{
		/// <summary>
		/// Names that read as numbers go in numeric order, before any other names, which go in
		/// alphabetical order.
		/// </summary>
		internal void SortLayers()
		{
			Sort((a, b) =>
			{
				double x, y;
				bool nx = double.TryParse(a.Name, NumberStyles.Float, CultureInfo.InvariantCulture, out x);
				bool ny = double.TryParse(b.Name, NumberStyles.Float, CultureInfo.InvariantCulture, out y);
				if (nx && ny)
					return x.CompareTo(y);
				if (nx != ny)
					return nx ? -1 : 1;
				return string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
			});
		}
	}
}
