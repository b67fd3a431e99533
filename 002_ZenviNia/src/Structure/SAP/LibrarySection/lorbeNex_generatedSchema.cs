namespace ZenviNia.Structure.SAP.LibrarySection {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public partial class STEEL_CHANNEL {
        private string lABELField;
        private string eDI_STDField;
        private string dESIGNATIONField;
        private double dField;
        private double bfField;
        private double tfField;
        private double twField;
        private double fRADField;
        private bool fRADFieldSpecified;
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
        private double xpField;
        private bool xpFieldSpecified;
        private double eField;
        private bool eFieldSpecified;
        private double cGOFFXField;
        private bool cGOFFXFieldSpecified;
        private double pNAOFFXField;
        private bool pNAOFFXFieldSpecified;
        private double sCOFFXField;
        private bool sCOFFXFieldSpecified;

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
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }

        /// <remarks/>
        public double BF {
            get {
                return this.bfField;
            }
            set {
                this.bfField = value;
            }
        }

        /// <remarks/>
        public double TF {
            get {
                return this.tfField;
            }
            set {
                this.tfField = value;
            }
        }

        /// <remarks/>
        public double TW {
            get {
                return this.twField;
            }
            set {
                this.twField = value;
            }
        }

        /// <remarks/>
        public double FRAD {
            get {
                return this.fRADField;
            }
            set {
                this.fRADField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FRADSpecified {
            get {
                return this.fRADFieldSpecified;
            }
            set {
                this.fRADFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double KDES {
            get {
                return this.kDESField;
            }
            set {
                this.kDESField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KDESSpecified {
            get {
                return this.kDESFieldSpecified;
            }
            set {
                this.kDESFieldSpecified = value;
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
        public double CW {
            get {
                return this.cwField;
            }
            set {
                this.cwField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CWSpecified {
            get {
                return this.cwFieldSpecified;
            }
            set {
                this.cwFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XSpecified {
            get {
                return this.xFieldSpecified;
            }
            set {
                this.xFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double XP {
            get {
                return this.xpField;
            }
            set {
                this.xpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XPSpecified {
            get {
                return this.xpFieldSpecified;
            }
            set {
                this.xpFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double E {
            get {
                return this.eField;
            }
            set {
                this.eField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ESpecified {
            get {
                return this.eFieldSpecified;
            }
            set {
                this.eFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double CGOFFX {
            get {
                return this.cGOFFXField;
            }
            set {
                this.cGOFFXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CGOFFXSpecified {
            get {
                return this.cGOFFXFieldSpecified;
            }
            set {
                this.cGOFFXFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double PNAOFFX {
            get {
                return this.pNAOFFXField;
            }
            set {
                this.pNAOFFXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PNAOFFXSpecified {
            get {
                return this.pNAOFFXFieldSpecified;
            }
            set {
                this.pNAOFFXFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double SCOFFX {
            get {
                return this.sCOFFXField;
            }
            set {
                this.sCOFFXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SCOFFXSpecified {
            get {
                return this.sCOFFXFieldSpecified;
            }
            set {
                this.sCOFFXFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public partial class STEEL_DOUBLE_ANGLE {
        private string lABELField;
        private string eDI_STDField;
        private string dESIGNATIONField;
        private double dField;
        private double bField;
        private double tfField;
        private double twField;
        private double dISField;
        private double fRADField;
        private bool fRADFieldSpecified;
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
        private double yField;
        private bool yFieldSpecified;
        private double ypField;
        private bool ypFieldSpecified;
        private double cGOFFYField;
        private bool cGOFFYFieldSpecified;
        private double pNAOFFYField;
        private bool pNAOFFYFieldSpecified;
        private double sCOFFYField;
        private bool sCOFFYFieldSpecified;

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
        public double TF {
            get {
                return this.tfField;
            }
            set {
                this.tfField = value;
            }
        }

        /// <remarks/>
        public double TW {
            get {
                return this.twField;
            }
            set {
                this.twField = value;
            }
        }

        /// <remarks/>
        public double DIS {
            get {
                return this.dISField;
            }
            set {
                this.dISField = value;
            }
        }

        /// <remarks/>
        public double FRAD {
            get {
                return this.fRADField;
            }
            set {
                this.fRADField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FRADSpecified {
            get {
                return this.fRADFieldSpecified;
            }
            set {
                this.fRADFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double KDES {
            get {
                return this.kDESField;
            }
            set {
                this.kDESField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KDESSpecified {
            get {
                return this.kDESFieldSpecified;
            }
            set {
                this.kDESFieldSpecified = value;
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
        public double CW {
            get {
                return this.cwField;
            }
            set {
                this.cwField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CWSpecified {
            get {
                return this.cwFieldSpecified;
            }
            set {
                this.cwFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YSpecified {
            get {
                return this.yFieldSpecified;
            }
            set {
                this.yFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double YP {
            get {
                return this.ypField;
            }
            set {
                this.ypField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YPSpecified {
            get {
                return this.ypFieldSpecified;
            }
            set {
                this.ypFieldSpecified = value;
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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public partial class STEEL_DOUBLE_CHANNEL {
        private string lABELField;
        private string eDI_STDField;
        private string dESIGNATIONField;
        private double dField;
        private double bField;
        private double tfField;
        private double twField;
        private double dISField;
        private double fRADField;
        private bool fRADFieldSpecified;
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
        public double TF {
            get {
                return this.tfField;
            }
            set {
                this.tfField = value;
            }
        }

        /// <remarks/>
        public double TW {
            get {
                return this.twField;
            }
            set {
                this.twField = value;
            }
        }

        /// <remarks/>
        public double DIS {
            get {
                return this.dISField;
            }
            set {
                this.dISField = value;
            }
        }

        /// <remarks/>
        public double FRAD {
            get {
                return this.fRADField;
            }
            set {
                this.fRADField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FRADSpecified {
            get {
                return this.fRADFieldSpecified;
            }
            set {
                this.fRADFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double KDES {
            get {
                return this.kDESField;
            }
            set {
                this.kDESField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KDESSpecified {
            get {
                return this.kDESFieldSpecified;
            }
            set {
                this.kDESFieldSpecified = value;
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
        public double CW {
            get {
                return this.cwField;
            }
            set {
                this.cwField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CWSpecified {
            get {
                return this.cwFieldSpecified;
            }
            set {
                this.cwFieldSpecified = value;
            }
        }
    }
}
