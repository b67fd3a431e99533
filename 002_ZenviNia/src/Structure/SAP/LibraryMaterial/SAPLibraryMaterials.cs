namespace ZenviNia.Structure.SAP.LibraryMaterial
{
    using ZenviNia.Catalogue;
    using System;
    using System.IO;

    public class SAPMaterialFileSerializer : Serializer<propertyFile>
    {
    }

    /// <summary>
    /// Keeps only the library materials of one kind when a material file is converted.
    /// </summary>
    public class SAPMaterialExternalCatologueFilter : ExternalRegionCatalogueFilter
    {
        internal SAPMaterialType mFilterType = SAPMaterialType.MATERIAL_NODESIGN;
    }

    /// <summary>
    /// The program's material library: regions, each holding its standards, each holding its
    /// materials by name.
    /// </summary>
    public class SAPLibraryMaterials : Collection<SAPMaterialLibrary>
    {
        public enum Nature { region, standard, materials }
        internal Nature mNature = Nature.region;
        public SAPLibraryMaterials(Nature nature)
        {
            mNature = nature;
        }
        /// <summary>
        /// Reads every *.xml material file at the top of the folder; a region met in several files
        /// takes its standards from the last one. A missing folder leaves the library empty, and a
        /// file that does not read is reported and skipped.
        /// </summary>
        public SAPLibraryMaterials(string directory)
        {
            if (!Directory.Exists(directory))
                return;
            SAPMaterialFileSerializer ser = new SAPMaterialFileSerializer();
            foreach (string file in Directory.GetFiles(directory, "*.xml", SearchOption.TopDirectoryOnly))
            {
                try
                {
                    propertyFile pf = ser.Deserialize(File.ReadAllText(file));
                    if (pf == null || pf.region == null)
                        continue;
                    foreach (region r in pf.region)
                        NestedCollections[r.name] = r.convertCollection();
                }
                catch (Exception e)
                {
                    valleBex.printMessage(e.Message);
                }
            }
        }
    }

    /// <summary>
    /// A material entry of a library standard.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    public class material
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string grade { get; set; }

        /// <summary>
        /// The library material this entry describes, or null when its type is not one the
        /// program's materials know.
        /// </summary>
        public SAPMaterialLibrary convert(string region, string standard)
        {
            SAPMaterialType t;
            if (!Enum.TryParse("MATERIAL_" + type, true, out t))
                return null;
            return new SAPMaterialLibrary(region, name, standard, grade, t);
        }
    }
}
