/*
 * Finds standard section libraries by name. The first FindLibrarySection call loads them into a
 * static collection, which is then searched within a region's nested collection or, with no
 * region, at the top level. getResources filters path strings by a regex.
 */
using CSiAPIv1;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using ZenviNia.Catalogue;
using ZenviNia.Structure.SAP.LibrarySection;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;


namespace ZenviNia.Structure.SAP
{
	public class SAPSectionLibrary : ICatalogueCollectionItem
	{
		/// <summary>
		/// An unknown region returns null, and it never falls back to the top level.
		/// </summary>
		public static SAPSectionLibrary FindLibrarySection(string region, string name)
		{
			if (!librariesLoaded)
				LoadStandardSections();
			if(!string.IsNullOrEmpty(region))
			{
				if (libraries.NestedCollections.TryGetValue(region, out Collection<SAPSectionLibrary> sections))
					return sections.Find(name);
			}
			else
				return libraries.Find(name);
			return null;
		}
		internal string mIsAlias = "";
		internal string mWith = "";
		internal string mAddCopyOf = "";
		public SAPSectionLibrary() { }

		public static void LoadStandardSections()
		{
			// The flag is set before building, so later calls do not trigger another load.
			librariesLoaded = true;
			string realPath = StructureAnalysisModel.GetPath();
			// An empty base path is passed on unchanged. Otherwise the fixed subfolder is
			// appended, and its Libraries folder is used when it exists.
			if (!string.IsNullOrEmpty(realPath))
			{
				realPath = Path.Combine(realPath, "CSI\\Etabs18");
				string libraryPath = Path.Combine(realPath, "Libraries");
				if (Directory.Exists(libraryPath))
					realPath = libraryPath;
			}
			libraries = new SAPLibrarySections(realPath);
		}
		public static List<string> getResources(string[] resourcePaths, string regexPattern)
		{
			List<string> li = new List<string>();
			foreach (string s in resourcePaths)
			{
				if (Regex.Match(s, regexPattern).Success)
					li.Add(s);
			}
			return li;
		}

		#region Fields
		private static SAPLibrarySections libraries;
		private static bool librariesLoaded;
		#endregion
	}
}
