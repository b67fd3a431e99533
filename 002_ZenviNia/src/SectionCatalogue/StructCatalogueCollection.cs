using System.Linq;

namespace ZenviNia.SectionCatalogue{
	public partial class StructCatalogueCollection{
    private System.Collections.Generic.SortedDictionary<string, StructRegCollection> mCollection;
		internal void Initialise(){}
    /// <summary>
    /// Starts an empty catalogue and loads the catalogue folder into it; a missing folder leaves it
    /// empty.
    /// </summary>
    internal void fillCatalogueCollection(){mCollection = new System.Collections.Generic.SortedDictionary<string, StructRegCollection>(); LoadCatalogueDirectory(null);}
    /// <summary>
    /// Filled lazily on first read, so callers never see null; later reads reuse the same
    /// dictionary until something clears it.
    /// </summary>
    internal System.Collections.Generic.SortedDictionary<string, StructRegCollection> Collection{get{if(mCollection == null)fillCatalogueCollection(); return mCollection;}}

		/// <summary>
		/// Titles come out in sorted key order, not title order.
		/// </summary>
		public System.Collections.Generic.List<string> getRegionTitles(){if(mCollection == null)fillCatalogueCollection(); return (from x in mCollection.Values select x.Title).ToList();}
	}
}
