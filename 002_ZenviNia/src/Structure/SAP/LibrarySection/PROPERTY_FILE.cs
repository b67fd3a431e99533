namespace ZenviNia.Structure.SAP.LibrarySection {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class AUTO_SELECT_LIST {
        
        private string lABELField;
        
        private STEELAUTOSELECT_SECTION_CLASSIFICATION sTEELAUTOSELECT_SECTION_CLASSIFICATIONField;
        
        private bool sTEELAUTOSELECT_SECTION_CLASSIFICATIONFieldSpecified;
        
        private string sTART_SECTIONField;
        
        private AUTO_SELECT_LIST_ITEM[] aUTO_SELECT_LIST_ITEMField;
        
        /// <remarks/>
        public string LABEL {
            get {
                return this.lABELField;
            }
            set {
                this.lABELField = value;
            }
        }
        
        /// <remarks/>
        public STEELAUTOSELECT_SECTION_CLASSIFICATION STEELAUTOSELECT_SECTION_CLASSIFICATION {
            get {
                return this.sTEELAUTOSELECT_SECTION_CLASSIFICATIONField;
            }
            set {
                this.sTEELAUTOSELECT_SECTION_CLASSIFICATIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool STEELAUTOSELECT_SECTION_CLASSIFICATIONSpecified {
            get {
                return this.sTEELAUTOSELECT_SECTION_CLASSIFICATIONFieldSpecified;
            }
            set {
                this.sTEELAUTOSELECT_SECTION_CLASSIFICATIONFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string START_SECTION {
            get {
                return this.sTART_SECTIONField;
            }
            set {
                this.sTART_SECTIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AUTO_SELECT_LIST_ITEM")]
        public AUTO_SELECT_LIST_ITEM[] AUTO_SELECT_LIST_ITEM {
            get {
                return this.aUTO_SELECT_LIST_ITEMField;
            }
            set {
                this.aUTO_SELECT_LIST_ITEMField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class PROPERTY_FILE {
        
        private CONTROL cONTROLField;
        
        private SECTION_MATERIAL sECTION_MATERIALField;
        
        private REBAR_SET rEBAR_SETField;
        
        private object[] itemsField;

        /// <remarks/>
        public CONTROL CONTROL {
            get {
                return this.cONTROLField;
            }
            set {
                this.cONTROLField = value;
            }
        }
        
        /// <remarks/>
        public SECTION_MATERIAL SECTION_MATERIAL {
            get {
                return this.sECTION_MATERIALField;
            }
            set {
                this.sECTION_MATERIALField = value;
            }
        }
        
        /// <remarks/>
        public REBAR_SET REBAR_SET {
            get {
                return this.rEBAR_SETField;
            }
            set {
                this.rEBAR_SETField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ALUMINUM_CHANNEL", typeof(ALUMINUM_CHANNEL))]
        [System.Xml.Serialization.XmlElementAttribute("ALUMINUM_I_SECTION", typeof(ALUMINUM_I_SECTION))]
        [System.Xml.Serialization.XmlElementAttribute("AUTO_SELECT_LIST", typeof(AUTO_SELECT_LIST))]
        [System.Xml.Serialization.XmlElementAttribute("BUCKLING_RESTRAINED_BRACE", typeof(BUCKLING_RESTRAINED_BRACE))]
        [System.Xml.Serialization.XmlElementAttribute("COLDFORMED_C_SECTION", typeof(COLDFORMED_C_SECTION))]
        [System.Xml.Serialization.XmlElementAttribute("COLDFORMED_HAT", typeof(COLDFORMED_HAT))]
        [System.Xml.Serialization.XmlElementAttribute("COLDFORMED_Z_SECTION", typeof(COLDFORMED_Z_SECTION))]
        [System.Xml.Serialization.XmlElementAttribute("CONCRETE_CIRCLE", typeof(CONCRETE_CIRCLE))]
        [System.Xml.Serialization.XmlElementAttribute("CONCRETE_L_SECTION", typeof(CONCRETE_L_SECTION))]
        [System.Xml.Serialization.XmlElementAttribute("CONCRETE_RECTANGLE", typeof(CONCRETE_RECTANGLE))]
        [System.Xml.Serialization.XmlElementAttribute("CONCRETE_TEE", typeof(CONCRETE_TEE))]
        [System.Xml.Serialization.XmlElementAttribute("CONCRETE_TRAPEZOID", typeof(CONCRETE_TRAPEZOID))]
        [System.Xml.Serialization.XmlElementAttribute("COREBRACE_BRB", typeof(COREBRACE_BRB))]
        [System.Xml.Serialization.XmlElementAttribute("GENERAL", typeof(GENERAL))]
        [System.Xml.Serialization.XmlElementAttribute("JOIST_ENVELOPE", typeof(JOIST_ENVELOPE))]
        [System.Xml.Serialization.XmlElementAttribute("JOIST_STANDARD", typeof(JOIST_STANDARD))]
        [System.Xml.Serialization.XmlElementAttribute("REBAR", typeof(REBAR))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_ANGLE", typeof(STEEL_ANGLE))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_BOX", typeof(STEEL_BOX))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_CHANNEL", typeof(STEEL_CHANNEL))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_DOUBLE_ANGLE", typeof(STEEL_DOUBLE_ANGLE))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_DOUBLE_CHANNEL", typeof(STEEL_DOUBLE_CHANNEL))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_I_SECTION", typeof(STEEL_I_SECTION))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_PIPE", typeof(STEEL_PIPE))]
        [System.Xml.Serialization.XmlElementAttribute("STEEL_TEE", typeof(STEEL_TEE))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
