namespace ZenviNia.Structure.SAP.LibrarySection {

    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute("CONCRETE_CIRCLE", Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class CONCRETE_CIRCLE {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
        private CONCRETE_SECTION_CLASSIFICATION cONCRETE_SECTION_CLASSIFICATIONField;
        
        private bool cONCRETE_SECTION_CLASSIFICATIONFieldSpecified;
        
        private double oDField;
        
        private double aField;
        
        private bool aFieldSpecified;
        
        private double aS2Field;
        
        private bool aS2FieldSpecified;
        
        private double i33Field;
        
        private bool i33FieldSpecified;
        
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
        
        private double z33Field;
        
        private bool z33FieldSpecified;
        
        private double jField;
        
        private bool jFieldSpecified;
        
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
        
        private string eMBEDField;
        
        public string LABEL {
            get {
                return this.lABELField;
            }
            set {
                this.lABELField = value;
            }
        }
        
        public string EDI_STD {
            get {
                return this.eDI_STDField;
            }
            set {
                this.eDI_STDField = value;
            }
        }
        
        public string DESIGNATION {
            get {
                return this.dESIGNATIONField;
            }
            set {
                this.dESIGNATIONField = value;
            }
        }
        
        public CONCRETE_SECTION_CLASSIFICATION CONCRETE_SECTION_CLASSIFICATION {
            get {
                return this.cONCRETE_SECTION_CLASSIFICATIONField;
            }
            set {
                this.cONCRETE_SECTION_CLASSIFICATIONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONCRETE_SECTION_CLASSIFICATIONSpecified {
            get {
                return this.cONCRETE_SECTION_CLASSIFICATIONFieldSpecified;
            }
            set {
                this.cONCRETE_SECTION_CLASSIFICATIONFieldSpecified = value;
            }
        }
        
        public double OD {
            get {
                return this.oDField;
            }
            set {
                this.oDField = value;
            }
        }
        
        public double A {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ASpecified {
            get {
                return this.aFieldSpecified;
            }
            set {
                this.aFieldSpecified = value;
            }
        }
        
        public double AS2 {
            get {
                return this.aS2Field;
            }
            set {
                this.aS2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AS2Specified {
            get {
                return this.aS2FieldSpecified;
            }
            set {
                this.aS2FieldSpecified = value;
            }
        }
        
        public double I33 {
            get {
                return this.i33Field;
            }
            set {
                this.i33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I33Specified {
            get {
                return this.i33FieldSpecified;
            }
            set {
                this.i33FieldSpecified = value;
            }
        }
        
        public double S33 {
            get {
                return this.s33Field;
            }
            set {
                this.s33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33Specified {
            get {
                return this.s33FieldSpecified;
            }
            set {
                this.s33FieldSpecified = value;
            }
        }
        
        public double S33POS {
            get {
                return this.s33POSField;
            }
            set {
                this.s33POSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33POSSpecified {
            get {
                return this.s33POSFieldSpecified;
            }
            set {
                this.s33POSFieldSpecified = value;
            }
        }
        
        public double S33NEG {
            get {
                return this.s33NEGField;
            }
            set {
                this.s33NEGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33NEGSpecified {
            get {
                return this.s33NEGFieldSpecified;
            }
            set {
                this.s33NEGFieldSpecified = value;
            }
        }
        
        public double S22 {
            get {
                return this.s22Field;
            }
            set {
                this.s22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22Specified {
            get {
                return this.s22FieldSpecified;
            }
            set {
                this.s22FieldSpecified = value;
            }
        }
        
        public double S22POS {
            get {
                return this.s22POSField;
            }
            set {
                this.s22POSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22POSSpecified {
            get {
                return this.s22POSFieldSpecified;
            }
            set {
                this.s22POSFieldSpecified = value;
            }
        }
        
        public double S22NEG {
            get {
                return this.s22NEGField;
            }
            set {
                this.s22NEGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22NEGSpecified {
            get {
                return this.s22NEGFieldSpecified;
            }
            set {
                this.s22NEGFieldSpecified = value;
            }
        }
        
        public double R33 {
            get {
                return this.r33Field;
            }
            set {
                this.r33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool R33Specified {
            get {
                return this.r33FieldSpecified;
            }
            set {
                this.r33FieldSpecified = value;
            }
        }
        
        public double Z33 {
            get {
                return this.z33Field;
            }
            set {
                this.z33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Z33Specified {
            get {
                return this.z33FieldSpecified;
            }
            set {
                this.z33FieldSpecified = value;
            }
        }
        
        public double J {
            get {
                return this.jField;
            }
            set {
                this.jField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JSpecified {
            get {
                return this.jFieldSpecified;
            }
            set {
                this.jFieldSpecified = value;
            }
        }
        
        public string BAR_CONFIG {
            get {
                return this.bAR_CONFIGField;
            }
            set {
                this.bAR_CONFIGField = value;
            }
        }
        
        public string CONFINE_TYPE {
            get {
                return this.cONFINE_TYPEField;
            }
            set {
                this.cONFINE_TYPEField = value;
            }
        }
        
        public bool DESIGN {
            get {
                return this.dESIGNField;
            }
            set {
                this.dESIGNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DESIGNSpecified {
            get {
                return this.dESIGNFieldSpecified;
            }
            set {
                this.dESIGNFieldSpecified = value;
            }
        }
        
        public double L_BAR_COVER {
            get {
                return this.l_BAR_COVERField;
            }
            set {
                this.l_BAR_COVERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool L_BAR_COVERSpecified {
            get {
                return this.l_BAR_COVERFieldSpecified;
            }
            set {
                this.l_BAR_COVERFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_L_BARS_2 {
            get {
                return this.nUM_L_BARS_2Field;
            }
            set {
                this.nUM_L_BARS_2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_L_BARS_3 {
            get {
                return this.nUM_L_BARS_3Field;
            }
            set {
                this.nUM_L_BARS_3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_L_BARS_C {
            get {
                return this.nUM_L_BARS_CField;
            }
            set {
                this.nUM_L_BARS_CField = value;
            }
        }
        
        public string L_BAR_SIZE {
            get {
                return this.l_BAR_SIZEField;
            }
            set {
                this.l_BAR_SIZEField = value;
            }
        }
        
        public double L_BAR_AREA {
            get {
                return this.l_BAR_AREAField;
            }
            set {
                this.l_BAR_AREAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool L_BAR_AREASpecified {
            get {
                return this.l_BAR_AREAFieldSpecified;
            }
            set {
                this.l_BAR_AREAFieldSpecified = value;
            }
        }
        
        public string LC_BAR_SIZE {
            get {
                return this.lC_BAR_SIZEField;
            }
            set {
                this.lC_BAR_SIZEField = value;
            }
        }
        
        public double LC_BAR_AREA {
            get {
                return this.lC_BAR_AREAField;
            }
            set {
                this.lC_BAR_AREAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LC_BAR_AREASpecified {
            get {
                return this.lC_BAR_AREAFieldSpecified;
            }
            set {
                this.lC_BAR_AREAFieldSpecified = value;
            }
        }
        
        public string C_BAR_SIZE {
            get {
                return this.c_BAR_SIZEField;
            }
            set {
                this.c_BAR_SIZEField = value;
            }
        }
        
        public double C_BAR_AREA {
            get {
                return this.c_BAR_AREAField;
            }
            set {
                this.c_BAR_AREAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool C_BAR_AREASpecified {
            get {
                return this.c_BAR_AREAFieldSpecified;
            }
            set {
                this.c_BAR_AREAFieldSpecified = value;
            }
        }
        
        public double C_BAR_SPACE {
            get {
                return this.c_BAR_SPACEField;
            }
            set {
                this.c_BAR_SPACEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool C_BAR_SPACESpecified {
            get {
                return this.c_BAR_SPACEFieldSpecified;
            }
            set {
                this.c_BAR_SPACEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_C_BARS_2 {
            get {
                return this.nUM_C_BARS_2Field;
            }
            set {
                this.nUM_C_BARS_2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NUM_C_BARS_3 {
            get {
                return this.nUM_C_BARS_3Field;
            }
            set {
                this.nUM_C_BARS_3Field = value;
            }
        }
        
        public string EMBED {
            get {
                return this.eMBEDField;
            }
            set {
                this.eMBEDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute("CONCRETE_L_SECTION", Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class CONCRETE_L_SECTION {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
        private CONCRETE_SECTION_CLASSIFICATION cONCRETE_SECTION_CLASSIFICATIONField;
        
        private bool cONCRETE_SECTION_CLASSIFICATIONFieldSpecified;
        
        private double dField;
        
        private double bField;
        
        private double tfField;
        
        private double twField;
        
        private double tWBField;
        
        private bool tWBFieldSpecified;
        
        private double kDESField;
        
        private bool kDESFieldSpecified;
        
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
        
        private double i23Field;
        
        private bool i23FieldSpecified;
        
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
        
        private double cwField;
        
        private bool cwFieldSpecified;
        
        private double xField;
        
        private bool xFieldSpecified;
        
        private double yField;
        
        private bool yFieldSpecified;
        
        private double xpField;
        
        private bool xpFieldSpecified;
        
        private double ypField;
        
        private bool ypFieldSpecified;
        
        private double cGOFFXField;
        
        private bool cGOFFXFieldSpecified;
        
        private double cGOFFYField;
        
        private bool cGOFFYFieldSpecified;
        
        private double pNAOFFXField;
        
        private bool pNAOFFXFieldSpecified;
        
        private double pNAOFFYField;
        
        private bool pNAOFFYFieldSpecified;
        
        private double sCOFFXField;
        
        private bool sCOFFXFieldSpecified;
        
        private double sCOFFYField;
        
        private bool sCOFFYFieldSpecified;
        
        public string LABEL {
            get {
                return this.lABELField;
            }
            set {
                this.lABELField = value;
            }
        }
        
        public string EDI_STD {
            get {
                return this.eDI_STDField;
            }
            set {
                this.eDI_STDField = value;
            }
        }
        
        public string DESIGNATION {
            get {
                return this.dESIGNATIONField;
            }
            set {
                this.dESIGNATIONField = value;
            }
        }
        
        public CONCRETE_SECTION_CLASSIFICATION CONCRETE_SECTION_CLASSIFICATION {
            get {
                return this.cONCRETE_SECTION_CLASSIFICATIONField;
            }
            set {
                this.cONCRETE_SECTION_CLASSIFICATIONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONCRETE_SECTION_CLASSIFICATIONSpecified {
            get {
                return this.cONCRETE_SECTION_CLASSIFICATIONFieldSpecified;
            }
            set {
                this.cONCRETE_SECTION_CLASSIFICATIONFieldSpecified = value;
            }
        }
        
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        public double B {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        public double TF {
            get {
                return this.tfField;
            }
            set {
                this.tfField = value;
            }
        }
        
        public double TW {
            get {
                return this.twField;
            }
            set {
                this.twField = value;
            }
        }
        
        public double TWB {
            get {
                return this.tWBField;
            }
            set {
                this.tWBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TWBSpecified {
            get {
                return this.tWBFieldSpecified;
            }
            set {
                this.tWBFieldSpecified = value;
            }
        }
        
        public double KDES {
            get {
                return this.kDESField;
            }
            set {
                this.kDESField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KDESSpecified {
            get {
                return this.kDESFieldSpecified;
            }
            set {
                this.kDESFieldSpecified = value;
            }
        }
        
        public double A {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ASpecified {
            get {
                return this.aFieldSpecified;
            }
            set {
                this.aFieldSpecified = value;
            }
        }
        
        public double AS2 {
            get {
                return this.aS2Field;
            }
            set {
                this.aS2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AS2Specified {
            get {
                return this.aS2FieldSpecified;
            }
            set {
                this.aS2FieldSpecified = value;
            }
        }
        
        public double AS3 {
            get {
                return this.aS3Field;
            }
            set {
                this.aS3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AS3Specified {
            get {
                return this.aS3FieldSpecified;
            }
            set {
                this.aS3FieldSpecified = value;
            }
        }
        
        public double I33 {
            get {
                return this.i33Field;
            }
            set {
                this.i33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I33Specified {
            get {
                return this.i33FieldSpecified;
            }
            set {
                this.i33FieldSpecified = value;
            }
        }
        
        public double I22 {
            get {
                return this.i22Field;
            }
            set {
                this.i22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I22Specified {
            get {
                return this.i22FieldSpecified;
            }
            set {
                this.i22FieldSpecified = value;
            }
        }
        
        public double I23 {
            get {
                return this.i23Field;
            }
            set {
                this.i23Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I23Specified {
            get {
                return this.i23FieldSpecified;
            }
            set {
                this.i23FieldSpecified = value;
            }
        }
        
        public double S33 {
            get {
                return this.s33Field;
            }
            set {
                this.s33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33Specified {
            get {
                return this.s33FieldSpecified;
            }
            set {
                this.s33FieldSpecified = value;
            }
        }
        
        public double S33POS {
            get {
                return this.s33POSField;
            }
            set {
                this.s33POSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33POSSpecified {
            get {
                return this.s33POSFieldSpecified;
            }
            set {
                this.s33POSFieldSpecified = value;
            }
        }
        
        public double S33NEG {
            get {
                return this.s33NEGField;
            }
            set {
                this.s33NEGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S33NEGSpecified {
            get {
                return this.s33NEGFieldSpecified;
            }
            set {
                this.s33NEGFieldSpecified = value;
            }
        }
        
        public double S22 {
            get {
                return this.s22Field;
            }
            set {
                this.s22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22Specified {
            get {
                return this.s22FieldSpecified;
            }
            set {
                this.s22FieldSpecified = value;
            }
        }
        
        public double S22POS {
            get {
                return this.s22POSField;
            }
            set {
                this.s22POSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22POSSpecified {
            get {
                return this.s22POSFieldSpecified;
            }
            set {
                this.s22POSFieldSpecified = value;
            }
        }
        
        public double S22NEG {
            get {
                return this.s22NEGField;
            }
            set {
                this.s22NEGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool S22NEGSpecified {
            get {
                return this.s22NEGFieldSpecified;
            }
            set {
                this.s22NEGFieldSpecified = value;
            }
        }
        
        public double R33 {
            get {
                return this.r33Field;
            }
            set {
                this.r33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool R33Specified {
            get {
                return this.r33FieldSpecified;
            }
            set {
                this.r33FieldSpecified = value;
            }
        }
        
        public double R22 {
            get {
                return this.r22Field;
            }
            set {
                this.r22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool R22Specified {
            get {
                return this.r22FieldSpecified;
            }
            set {
                this.r22FieldSpecified = value;
            }
        }
        
        public double Z33 {
            get {
                return this.z33Field;
            }
            set {
                this.z33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Z33Specified {
            get {
                return this.z33FieldSpecified;
            }
            set {
                this.z33FieldSpecified = value;
            }
        }
        
        public double Z22 {
            get {
                return this.z22Field;
            }
            set {
                this.z22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Z22Specified {
            get {
                return this.z22FieldSpecified;
            }
            set {
                this.z22FieldSpecified = value;
            }
        }
        
        public double J {
            get {
                return this.jField;
            }
            set {
                this.jField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JSpecified {
            get {
                return this.jFieldSpecified;
            }
            set {
                this.jFieldSpecified = value;
            }
        }
        
        public double CW {
            get {
                return this.cwField;
            }
            set {
                this.cwField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CWSpecified {
            get {
                return this.cwFieldSpecified;
            }
            set {
                this.cwFieldSpecified = value;
            }
        }
        
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XSpecified {
            get {
                return this.xFieldSpecified;
            }
            set {
                this.xFieldSpecified = value;
            }
        }
        
        public double Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YSpecified {
            get {
                return this.yFieldSpecified;
            }
            set {
                this.yFieldSpecified = value;
            }
        }
        
        public double XP {
            get {
                return this.xpField;
            }
            set {
                this.xpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XPSpecified {
            get {
                return this.xpFieldSpecified;
            }
            set {
                this.xpFieldSpecified = value;
            }
        }
        
        public double YP {
            get {
                return this.ypField;
            }
            set {
                this.ypField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YPSpecified {
            get {
                return this.ypFieldSpecified;
            }
            set {
                this.ypFieldSpecified = value;
            }
        }
        
        public double CGOFFX {
            get {
                return this.cGOFFXField;
            }
            set {
                this.cGOFFXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CGOFFXSpecified {
            get {
                return this.cGOFFXFieldSpecified;
            }
            set {
                this.cGOFFXFieldSpecified = value;
            }
        }
        
        public double CGOFFY {
            get {
                return this.cGOFFYField;
            }
            set {
                this.cGOFFYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CGOFFYSpecified {
            get {
                return this.cGOFFYFieldSpecified;
            }
            set {
                this.cGOFFYFieldSpecified = value;
            }
        }
        
        public double PNAOFFX {
            get {
                return this.pNAOFFXField;
            }
            set {
                this.pNAOFFXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PNAOFFXSpecified {
            get {
                return this.pNAOFFXFieldSpecified;
            }
            set {
                this.pNAOFFXFieldSpecified = value;
            }
        }
        
        public double PNAOFFY {
            get {
                return this.pNAOFFYField;
            }
            set {
                this.pNAOFFYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PNAOFFYSpecified {
            get {
                return this.pNAOFFYFieldSpecified;
            }
            set {
                this.pNAOFFYFieldSpecified = value;
            }
        }
        
        public double SCOFFX {
            get {
                return this.sCOFFXField;
            }
            set {
                this.sCOFFXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SCOFFXSpecified {
            get {
                return this.sCOFFXFieldSpecified;
            }
            set {
                this.sCOFFXFieldSpecified = value;
            }
        }
        
        public double SCOFFY {
            get {
                return this.sCOFFYField;
            }
            set {
                this.sCOFFYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SCOFFYSpecified {
            get {
                return this.sCOFFYFieldSpecified;
            }
            set {
                this.sCOFFYFieldSpecified = value;
            }
        }
    }
}
