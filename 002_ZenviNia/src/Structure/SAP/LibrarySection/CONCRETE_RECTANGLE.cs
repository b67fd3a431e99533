namespace ZenviNia.Structure.SAP.LibrarySection {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public partial class CONCRETE_RECTANGLE {
        private string lABELField;

        private string eDI_STDField;

        private string dESIGNATIONField;

        private CONCRETE_SECTION_CLASSIFICATION cONCRETE_SECTION_CLASSIFICATIONField;

        private bool cONCRETE_SECTION_CLASSIFICATIONFieldSpecified;

        private double dField;

        private double bField;

        private double aField;

        private bool aFieldSpecified;

        private double aS2Field;

        private bool aS2FieldSpecified;

        private double aS3Field;

        private bool aS3FieldSpecified;

        private double i33Field;

        private bool i33FieldSpecified;

        private double i22Field;

        private bool i22FieldSpecified;

        private double s33Field;

        private bool s33FieldSpecified;

        private double s33POSField;

        private bool s33POSFieldSpecified;

        private double s33NEGField;

        private bool s33NEGFieldSpecified;

        private double s22Field;

        private bool s22FieldSpecified;

        private double s22POSField;

        private bool s22POSFieldSpecified;

        private double s22NEGField;

        private bool s22NEGFieldSpecified;

        private double r33Field;

        private bool r33FieldSpecified;

        private double r22Field;

        private bool r22FieldSpecified;

        private double z33Field;

        private bool z33FieldSpecified;

        private double z22Field;

        private bool z22FieldSpecified;

        private double jField;

        private bool jFieldSpecified;

        private double cGOFFYField;

        private bool cGOFFYFieldSpecified;

        private double pNAOFFYField;

        private bool pNAOFFYFieldSpecified;

        private double sCOFFYField;

        private bool sCOFFYFieldSpecified;

        private string cS_TYPEField;

        private string bAR_CONFIGField;

        private string cONFINE_TYPEField;

        private bool dESIGNField;

        private bool dESIGNFieldSpecified;

        private double l_BAR_COVERField;

        private bool l_BAR_COVERFieldSpecified;

        private string nUM_L_BARS_2Field;

        private string nUM_L_BARS_3Field;

        private string nUM_L_BARS_CField;

        private string l_BAR_SIZEField;

        private double l_BAR_AREAField;

        private bool l_BAR_AREAFieldSpecified;

        private string lC_BAR_SIZEField;

        private double lC_BAR_AREAField;

        private bool lC_BAR_AREAFieldSpecified;

        private string c_BAR_SIZEField;

        private double c_BAR_AREAField;

        private bool c_BAR_AREAFieldSpecified;

        private double c_BAR_SPACEField;

        private bool c_BAR_SPACEFieldSpecified;

        private string nUM_C_BARS_2Field;

        private string nUM_C_BARS_3Field;

        private double tB_COVERField;

        private bool tB_COVERFieldSpecified;

        private double bB_COVERField;

        private bool bB_COVERFieldSpecified;

        private double tB_I_AREAField;

        private bool tB_I_AREAFieldSpecified;

        private double tB_J_AREAField;

        private bool tB_J_AREAFieldSpecified;

        private double bB_I_AREAField;

        private bool bB_I_AREAFieldSpecified;

        private double bB_J_AREAField;

        private bool bB_J_AREAFieldSpecified;

        private string eMBEDField;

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
        public string EDI_STD {
            get {
                return this.eDI_STDField;
            }
            set {
                this.eDI_STDField = value;
            }
        }

        /// <remarks/>
        public string DESIGNATION {
            get {
                return this.dESIGNATIONField;
            }
            set {
                this.dESIGNATIONField = value;
            }
        }

        /// <remarks/>
        public CONCRETE_SECTION_CLASSIFICATION CONCRETE_SECTION_CLASSIFICATION {
            get {
                return this.cONCRETE_SECTION_CLASSIFICATIONField;
            }
            set {
                this.cONCRETE_SECTION_CLASSIFICATIONField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONCRETE_SECTION_CLASSIFICATIONSpecified {
            get {
                return this.cONCRETE_SECTION_CLASSIFICATIONFieldSpecified;
            }
            set {
                this.cONCRETE_SECTION_CLASSIFICATIONFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }

        /// <remarks/>
        public double B {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }

        /// <remarks/>
        public double A {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ASpecified {
            get {
                return this.aFieldSpecified;
            }
            set {
                this.aFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double AS2 {
            get {
                return this.aS2Field;
            }
            set {
                this.aS2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AS2Specified {
            get {
                return this.aS2FieldSpecified;
            }
            set {
                this.aS2FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double AS3 {
            get {
                return this.aS3Field;
            }
            set {
                this.aS3Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AS3Specified {
            get {
                return this.aS3FieldSpecified;
            }
            set {
                this.aS3FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double I33 {
            get {
                return this.i33Field;
            }
            set {
                this.i33Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I33Specified {
            get {
                return this.i33FieldSpecified;
            }
            set {
                this.i33FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double I22 {
            get {
                return this.i22Field;
            }
            set {
                this.i22Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I22Specified {
            get {
                return this.i22FieldSpecified;
            }
            set {
                this.i22FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double S33 {
            get {
                return this.s33Field;
            }
            set {
                this.s33Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33Specified {
            get {
                return this.s33FieldSpecified;
            }
            set {
                this.s33FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double S33POS {
            get {
                return this.s33POSField;
            }
            set {
                this.s33POSField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33POSSpecified {
            get {
                return this.s33POSFieldSpecified;
            }
            set {
                this.s33POSFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double S33NEG {
            get {
                return this.s33NEGField;
            }
            set {
                this.s33NEGField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33NEGSpecified {
            get {
                return this.s33NEGFieldSpecified;
            }
            set {
                this.s33NEGFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double S22 {
            get {
                return this.s22Field;
            }
            set {
                this.s22Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22Specified {
            get {
                return this.s22FieldSpecified;
            }
            set {
                this.s22FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double S22POS {
            get {
                return this.s22POSField;
            }
            set {
                this.s22POSField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22POSSpecified {
            get {
                return this.s22POSFieldSpecified;
            }
            set {
                this.s22POSFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double S22NEG {
            get {
                return this.s22NEGField;
            }
            set {
                this.s22NEGField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22NEGSpecified {
            get {
                return this.s22NEGFieldSpecified;
            }
            set {
                this.s22NEGFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double R33 {
            get {
                return this.r33Field;
            }
            set {
                this.r33Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool R33Specified {
            get {
                return this.r33FieldSpecified;
            }
            set {
                this.r33FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double R22 {
            get {
                return this.r22Field;
            }
            set {
                this.r22Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool R22Specified {
            get {
                return this.r22FieldSpecified;
            }
            set {
                this.r22FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double Z33 {
            get {
                return this.z33Field;
            }
            set {
                this.z33Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Z33Specified {
            get {
                return this.z33FieldSpecified;
            }
            set {
                this.z33FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double Z22 {
            get {
                return this.z22Field;
            }
            set {
                this.z22Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Z22Specified {
            get {
                return this.z22FieldSpecified;
            }
            set {
                this.z22FieldSpecified = value;
            }
        }

        /// <remarks/>
        public double J {
            get {
                return this.jField;
            }
            set {
                this.jField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JSpecified {
            get {
                return this.jFieldSpecified;
            }
            set {
                this.jFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double CGOFFY {
            get {
                return this.cGOFFYField;
            }
            set {
                this.cGOFFYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CGOFFYSpecified {
            get {
                return this.cGOFFYFieldSpecified;
            }
            set {
                this.cGOFFYFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double PNAOFFY {
            get {
                return this.pNAOFFYField;
            }
            set {
                this.pNAOFFYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PNAOFFYSpecified {
            get {
                return this.pNAOFFYFieldSpecified;
            }
            set {
                this.pNAOFFYFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double SCOFFY {
            get {
                return this.sCOFFYField;
            }
            set {
                this.sCOFFYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SCOFFYSpecified {
            get {
                return this.sCOFFYFieldSpecified;
            }
            set {
                this.sCOFFYFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string CS_TYPE {
            get {
                return this.cS_TYPEField;
            }
            set {
                this.cS_TYPEField = value;
            }
        }

        /// <remarks/>
        public string BAR_CONFIG {
            get {
                return this.bAR_CONFIGField;
            }
            set {
                this.bAR_CONFIGField = value;
            }
        }

        /// <remarks/>
        public string CONFINE_TYPE {
            get {
                return this.cONFINE_TYPEField;
            }
            set {
                this.cONFINE_TYPEField = value;
            }
        }

        /// <remarks/>
        public bool DESIGN {
            get {
                return this.dESIGNField;
            }
            set {
                this.dESIGNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DESIGNSpecified {
            get {
                return this.dESIGNFieldSpecified;
            }
            set {
                this.dESIGNFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double L_BAR_COVER {
            get {
                return this.l_BAR_COVERField;
            }
            set {
                this.l_BAR_COVERField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool L_BAR_COVERSpecified {
            get {
                return this.l_BAR_COVERFieldSpecified;
            }
            set {
                this.l_BAR_COVERFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_L_BARS_2 {
            get {
                return this.nUM_L_BARS_2Field;
            }
            set {
                this.nUM_L_BARS_2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_L_BARS_3 {
            get {
                return this.nUM_L_BARS_3Field;
            }
            set {
                this.nUM_L_BARS_3Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_L_BARS_C {
            get {
                return this.nUM_L_BARS_CField;
            }
            set {
                this.nUM_L_BARS_CField = value;
            }
        }

        /// <remarks/>
        public string L_BAR_SIZE {
            get {
                return this.l_BAR_SIZEField;
            }
            set {
                this.l_BAR_SIZEField = value;
            }
        }

        /// <remarks/>
        public double L_BAR_AREA {
            get {
                return this.l_BAR_AREAField;
            }
            set {
                this.l_BAR_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool L_BAR_AREASpecified {
            get {
                return this.l_BAR_AREAFieldSpecified;
            }
            set {
                this.l_BAR_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string LC_BAR_SIZE {
            get {
                return this.lC_BAR_SIZEField;
            }
            set {
                this.lC_BAR_SIZEField = value;
            }
        }

        /// <remarks/>
        public double LC_BAR_AREA {
            get {
                return this.lC_BAR_AREAField;
            }
            set {
                this.lC_BAR_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LC_BAR_AREASpecified {
            get {
                return this.lC_BAR_AREAFieldSpecified;
            }
            set {
                this.lC_BAR_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string C_BAR_SIZE {
            get {
                return this.c_BAR_SIZEField;
            }
            set {
                this.c_BAR_SIZEField = value;
            }
        }

        /// <remarks/>
        public double C_BAR_AREA {
            get {
                return this.c_BAR_AREAField;
            }
            set {
                this.c_BAR_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool C_BAR_AREASpecified {
            get {
                return this.c_BAR_AREAFieldSpecified;
            }
            set {
                this.c_BAR_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double C_BAR_SPACE {
            get {
                return this.c_BAR_SPACEField;
            }
            set {
                this.c_BAR_SPACEField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool C_BAR_SPACESpecified {
            get {
                return this.c_BAR_SPACEFieldSpecified;
            }
            set {
                this.c_BAR_SPACEFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_C_BARS_2 {
            get {
                return this.nUM_C_BARS_2Field;
            }
            set {
                this.nUM_C_BARS_2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_C_BARS_3 {
            get {
                return this.nUM_C_BARS_3Field;
            }
            set {
                this.nUM_C_BARS_3Field = value;
            }
        }

        /// <remarks/>
        public double TB_COVER {
            get {
                return this.tB_COVERField;
            }
            set {
                this.tB_COVERField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TB_COVERSpecified {
            get {
                return this.tB_COVERFieldSpecified;
            }
            set {
                this.tB_COVERFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double BB_COVER {
            get {
                return this.bB_COVERField;
            }
            set {
                this.bB_COVERField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BB_COVERSpecified {
            get {
                return this.bB_COVERFieldSpecified;
            }
            set {
                this.bB_COVERFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double TB_I_AREA {
            get {
                return this.tB_I_AREAField;
            }
            set {
                this.tB_I_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TB_I_AREASpecified {
            get {
                return this.tB_I_AREAFieldSpecified;
            }
            set {
                this.tB_I_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double TB_J_AREA {
            get {
                return this.tB_J_AREAField;
            }
            set {
                this.tB_J_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TB_J_AREASpecified {
            get {
                return this.tB_J_AREAFieldSpecified;
            }
            set {
                this.tB_J_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double BB_I_AREA {
            get {
                return this.bB_I_AREAField;
            }
            set {
                this.bB_I_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BB_I_AREASpecified {
            get {
                return this.bB_I_AREAFieldSpecified;
            }
            set {
                this.bB_I_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double BB_J_AREA {
            get {
                return this.bB_J_AREAField;
            }
            set {
                this.bB_J_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BB_J_AREASpecified {
            get {
                return this.bB_J_AREAFieldSpecified;
            }
            set {
                this.bB_J_AREAFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string EMBED {
            get {
                return this.eMBEDField;
            }
            set {
                this.eMBEDField = value;
            }
        }
    }
}
