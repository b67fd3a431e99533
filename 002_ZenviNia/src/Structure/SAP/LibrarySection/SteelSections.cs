using System;
using System.ServiceModel;
namespace ZenviNia.Structure.SAP.LibrarySection
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class STEEL_I_SECTION {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
        private double dField;
        
        private double bfField;
        
        private double tfField;
        
        private double twField;
        
        private double bFBField;
        
        private bool bFBFieldSpecified;
        
        private double tFBField;
        
        private bool tFBFieldSpecified;
        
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
        
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        public double BF {
            get {
                return this.bfField;
            }
            set {
                this.bfField = value;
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
        
        public double BFB {
            get {
                return this.bFBField;
            }
            set {
                this.bFBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BFBSpecified {
            get {
                return this.bFBFieldSpecified;
            }
            set {
                this.bFBFieldSpecified = value;
            }
        }
        
        public double TFB {
            get {
                return this.tFBField;
            }
            set {
                this.tFBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TFBSpecified {
            get {
                return this.tFBFieldSpecified;
            }
            set {
                this.tFBFieldSpecified = value;
            }
        }
        
        public double FRAD {
            get {
                return this.fRADField;
            }
            set {
                this.fRADField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FRADSpecified {
            get {
                return this.fRADFieldSpecified;
            }
            set {
                this.fRADFieldSpecified = value;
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class STEEL_PIPE {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
        private double odField;
        
        private double tDESField;
        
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
        
        private bool iS_FILLEDField;
        
        private bool iS_FILLEDFieldSpecified;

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
        
        public double OD {
            get {
                return this.odField;
            }
            set {
                this.odField = value;
            }
        }
        
        public double TDES {
            get {
                return this.tDESField;
            }
            set {
                this.tDESField = value;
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
        
        public bool IS_FILLED {
            get {
                return this.iS_FILLEDField;
            }
            set {
                this.iS_FILLEDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IS_FILLEDSpecified {
            get {
                return this.iS_FILLEDFieldSpecified;
            }
            set {
                this.iS_FILLEDFieldSpecified = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class STEEL_TEE {
        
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
        
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        public double BF {
            get {
                return this.bfField;
            }
            set {
                this.bfField = value;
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
        
        public double FRAD {
            get {
                return this.fRADField;
            }
            set {
                this.fRADField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FRADSpecified {
            get {
                return this.fRADFieldSpecified;
            }
            set {
                this.fRADFieldSpecified = value;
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csiamerica.com", IsNullable=false)]
    public class JOIST_CAPACITY {
        
        private double sPAN_LENGTHField;
        
        private double tlField;
        
        private double llField;
        
        private double i33Field;
        
        public double SPAN_LENGTH {
            get {
                return this.sPAN_LENGTHField;
            }
            set {
                this.sPAN_LENGTHField = value;
            }
        }
        
        public double TL {
            get {
                return this.tlField;
            }
            set {
                this.tlField = value;
            }
        }
        
        public double LL {
            get {
                return this.llField;
            }
            set {
                this.llField = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class JOIST_STANDARD
    {

        private string lABELField;

        private string dESIGNATIONField;

        private string jOIST_TYPEField;

        private double dField;

        private double uNIT_WEIGHTField;

        private double aNALYSIS_I33Field;

        private JOIST_CAPACITY[] jOIST_CAPACITYField;

        public string LABEL
        {
            get
            {
                return this.lABELField;
            }
            set
            {
                this.lABELField = value;
            }
        }

        public string DESIGNATION
        {
            get
            {
                return this.dESIGNATIONField;
            }
            set
            {
                this.dESIGNATIONField = value;
            }
        }

        public string JOIST_TYPE
        {
            get
            {
                return this.jOIST_TYPEField;
            }
            set
            {
                this.jOIST_TYPEField = value;
            }
        }

        public double D
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
            }
        }

        public double UNIT_WEIGHT
        {
            get
            {
                return this.uNIT_WEIGHTField;
            }
            set
            {
                this.uNIT_WEIGHTField = value;
            }
        }

        public double ANALYSIS_I33
        {
            get
            {
                return this.aNALYSIS_I33Field;
            }
            set
            {
                this.aNALYSIS_I33Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("JOIST_CAPACITY")]
        public JOIST_CAPACITY[] JOIST_CAPACITY
        {
            get
            {
                return this.jOIST_CAPACITYField;
            }
            set
            {
                this.jOIST_CAPACITYField = value;
            }
        }
    }
}
