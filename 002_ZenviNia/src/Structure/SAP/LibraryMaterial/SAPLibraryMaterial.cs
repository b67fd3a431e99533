namespace ZenviNia.Structure.SAP.LibraryMaterial
{
    using ZenviNia.Catalogue;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class propertyFile : IExternalRegionCollection
    {

        private control controlField;

        private region[] regionField;

        /// <remarks/>
        public control control
        {
            get
            {
                return this.controlField;
            }
            set
            {
                this.controlField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("region")]
        public region[] region
        {
            get
            {
                return this.regionField;
            }
            set
            {
                this.regionField = value;
            }
        }
        CatalogueRegionCollection<SapMaterialLibrary> IExternalRegionCollection.convert<SapMaterialLibrary>(ExternalRegionCatalogueFilter filter)
        {
            CatalogueRegionCollection<SapMaterialLibrary> collection = new CatalogueRegionCollection<SapMaterialLibrary>();
            region r = this.region[0];
            collection.Name = r.name;
            var filter1 = (SAPMaterialExternalCatologueFilter)filter;
            foreach (collection c in r.collection)
            foreach (standard s in c.standard)
            {
                CatalogueCollection<SapMaterialLibrary> col = new CatalogueCollection<SapMaterialLibrary>();
                string standard = s.name;
                col.Name = standard;
                foreach (material m in s.material)
                {
                    SAPMaterialType type = SAPMaterialType.MATERIAL_NODESIGN;
                    if (Enum.TryParse("MATERIAL_" + m.type, true, out type))
                    {
                        if (filter1.mFilterType == type)
                        {
                            string name = m.name;
                            var X = Activator.CreateInstance(typeof(SapMaterialLibrary), new object[] {
                                r.name,
                                name,
                                standard,
                                m.grade,
                                type
                            }) as SapMaterialLibrary;
                            col.Items.Add(name, X);
                        }
                    }
                }
                if (col.Items.Count > 0)
                    collection.Collections.Add(standard, col);
            }
            return collection;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class control
    {

        private string fileIDField;

        private string fileVersionField;

        private string fileDescriptionField;

        private string lengthUnitsField;

        private string forceUnitsField;

        /// <remarks/>
        public string fileID
        {
            get
            {
                return this.fileIDField;
            }
            set
            {
                this.fileIDField = value;
            }
        }

        /// <remarks/>
        public string fileVersion
        {
            get
            {
                return this.fileVersionField;
            }
            set
            {
                this.fileVersionField = value;
            }
        }

        /// <remarks/>
        public string fileDescription
        {
            get
            {
                return this.fileDescriptionField;
            }
            set
            {
                this.fileDescriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lengthUnits
        {
            get
            {
                return this.lengthUnitsField;
            }
            set
            {
                this.lengthUnitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string forceUnits
        {
            get
            {
                return this.forceUnitsField;
            }
            set
            {
                this.forceUnitsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class region
    {

        private collection[] collectionField;

        private string nameField;

        private string lengthUnitsField;

        private string forceUnitsField;

        private bool isDefaultField;

        private bool isDefaultFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("collection")]
        public collection[] collection
        {
            get
            {
                return this.collectionField;
            }
            set
            {
                this.collectionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lengthUnits
        {
            get
            {
                return this.lengthUnitsField;
            }
            set
            {
                this.lengthUnitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string forceUnits
        {
            get
            {
                return this.forceUnitsField;
            }
            set
            {
                this.forceUnitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefault
        {
            get
            {
                return this.isDefaultField;
            }
            set
            {
                this.isDefaultField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultSpecified
        {
            get
            {
                return this.isDefaultFieldSpecified;
            }
            set
            {
                this.isDefaultFieldSpecified = value;
            }
        }

        public SAPLibraryMaterials convertCollection()
        {
            SAPLibraryMaterials cols = new SAPLibraryMaterials(SAPLibraryMaterials.Nature.standard);
            foreach (collection col in collection)
            {
                foreach (standard s in col.standard)
                {
                    var c = s.getCollection(name, s.name);
                    if (c != null)
                    {
                        Catalogue.Collection<SAPMaterialLibrary> cs;
                        if (cols.NestedCollections.TryGetValue(s.name, out cs))
                        {
                            foreach (var o in c.Items.Values)
                                cs.Items[o.Name] = o;
                        }
                        else
                            cols.NestedCollections[s.name] = c;
                    }
                }
            }
            return cols;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class collection
    {

        private standard[] standardField;

        private string typeField;

        private string lengthUnitsField;

        private string forceUnitsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("standard")]
        public standard[] standard
        {
            get
            {
                return this.standardField;
            }
            set
            {
                this.standardField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lengthUnits
        {
            get
            {
                return this.lengthUnitsField;
            }
            set
            {
                this.lengthUnitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string forceUnits
        {
            get
            {
                return this.forceUnitsField;
            }
            set
            {
                this.forceUnitsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class standard
    {

        private material[] materialField;

        private string nameField;

        private string lengthUnitsField;

        private string forceUnitsField;

        private bool isDefaultSteelField;

        private bool isDefaultSteelFieldSpecified;

        private bool isDefaultConcreteField;

        private bool isDefaultConcreteFieldSpecified;

        private bool isDefaultOtherField;

        private bool isDefaultOtherFieldSpecified;

        private bool isDefaultAluminumField;

        private bool isDefaultAluminumFieldSpecified;

        private bool isDefaultColdformedField;

        private bool isDefaultColdformedFieldSpecified;

        private bool isDefaultRebarField;

        private bool isDefaultRebarFieldSpecified;

        private bool isDefaultTendonField;

        private bool isDefaultTendonFieldSpecified;

        private bool isDefaultMasonryField;

        private bool isDefaultMasonryFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("material")]
        public material[] material
        {
            get
            {
                return this.materialField;
            }
            set
            {
                this.materialField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lengthUnits
        {
            get
            {
                return this.lengthUnitsField;
            }
            set
            {
                this.lengthUnitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string forceUnits
        {
            get
            {
                return this.forceUnitsField;
            }
            set
            {
                this.forceUnitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultSteel
        {
            get
            {
                return this.isDefaultSteelField;
            }
            set
            {
                this.isDefaultSteelField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultSteelSpecified
        {
            get
            {
                return this.isDefaultSteelFieldSpecified;
            }
            set
            {
                this.isDefaultSteelFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultConcrete
        {
            get
            {
                return this.isDefaultConcreteField;
            }
            set
            {
                this.isDefaultConcreteField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultConcreteSpecified
        {
            get
            {
                return this.isDefaultConcreteFieldSpecified;
            }
            set
            {
                this.isDefaultConcreteFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultOther
        {
            get
            {
                return this.isDefaultOtherField;
            }
            set
            {
                this.isDefaultOtherField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultOtherSpecified
        {
            get
            {
                return this.isDefaultOtherFieldSpecified;
            }
            set
            {
                this.isDefaultOtherFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultAluminum
        {
            get
            {
                return this.isDefaultAluminumField;
            }
            set
            {
                this.isDefaultAluminumField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultAluminumSpecified
        {
            get
            {
                return this.isDefaultAluminumFieldSpecified;
            }
            set
            {
                this.isDefaultAluminumFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultColdformed
        {
            get
            {
                return this.isDefaultColdformedField;
            }
            set
            {
                this.isDefaultColdformedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultColdformedSpecified
        {
            get
            {
                return this.isDefaultColdformedFieldSpecified;
            }
            set
            {
                this.isDefaultColdformedFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultRebar
        {
            get
            {
                return this.isDefaultRebarField;
            }
            set
            {
                this.isDefaultRebarField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultRebarSpecified
        {
            get
            {
                return this.isDefaultRebarFieldSpecified;
            }
            set
            {
                this.isDefaultRebarFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultTendon
        {
            get
            {
                return this.isDefaultTendonField;
            }
            set
            {
                this.isDefaultTendonField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultTendonSpecified
        {
            get
            {
                return this.isDefaultTendonFieldSpecified;
            }
            set
            {
                this.isDefaultTendonFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isDefaultMasonry
        {
            get
            {
                return this.isDefaultMasonryField;
            }
            set
            {
                this.isDefaultMasonryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDefaultMasonrySpecified
        {
            get
            {
                return this.isDefaultMasonryFieldSpecified;
            }
            set
            {
                this.isDefaultMasonryFieldSpecified = value;
            }
        }

        public SAPLibraryMaterials getCollection(string region, string standard)
        {
            SAPLibraryMaterials col = new SAPLibraryMaterials(SAPLibraryMaterials.Nature.materials);
            foreach (material material in material)
            {
                var m = material.convert(region, standard);
                if (m != null)
                    col.Items[material.name] = m;
            }
            return col;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
