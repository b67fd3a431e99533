/*
 * Holds a three-part integer index (region, type, serial) and converts it to and from delimited
 * text.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNia.SectionCatalogue
{
    public class CatalogueIndex
    {
        public int regIndex; public int typeIndex; public int serialIndex;
        public CatalogueIndex() { }
        internal CatalogueIndex(int a, int b, int c) { regIndex = a; typeIndex = b; serialIndex = c; }
        /// <summary>
        /// Splits on any character of the resource string. At least three parts are needed and
        /// extra parts are ignored, and non-numeric parts make int.Parse throw FormatException.
        /// </summary>
        public static CatalogueIndex Parse(string str)
        {
            string[] asParams = str.Split(StringResources.Get(168447).ToCharArray());
            return new CatalogueIndex(int.Parse(asParams[0]), int.Parse(asParams[1]), int.Parse(asParams[2]));
        }
        public override string ToString()
        {
            return regIndex.ToString() + StringResources.Get(168435) + typeIndex.ToString() + StringResources.Get(168435) + serialIndex.ToString();
        }
    }
}
