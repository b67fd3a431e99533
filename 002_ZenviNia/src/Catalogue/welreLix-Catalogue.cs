using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia.Catalogue
{
	public interface ICatalogueCollection
	{
		string getName();
	}

	/// <summary>
	/// An item a catalogue collection holds (a library section or material).
	/// </summary>
	public interface ICatalogueCollectionItem
	{
	}

	public interface IExternalRegionCollection
	{
		/// <summary>
		/// T must be a class with a public parameterless constructor that implements
		/// ICatalogueCollectionItem.
		/// </summary>
		CatalogueRegionCollection<T> convert<T>(ExternalRegionCatalogueFilter filter) where T : class, ICatalogueCollectionItem, new();
	}
}
