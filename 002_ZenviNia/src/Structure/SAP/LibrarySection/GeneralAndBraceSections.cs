namespace ZenviNia.Structure.SAP.LibrarySection {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class JOIST_ENVELOPE {
        
        private string lABELField;
        
        private string dESIGNATIONField;
        
        private string jOIST_TYPEField;
        
        private double dField;
        
        private double uNIT_WEIGHTField;
        
        private double aNALYSIS_I33Field;
        
        private double mOMENT_CAPACITYField;
        
        private bool mOMENT_CAPACITYFieldSpecified;
        
        private double sHEAR_CAPACITYField;
        
        private bool sHEAR_CAPACITYFieldSpecified;
        
        private double mINIMUM_SPANField;
        
        private bool mINIMUM_SPANFieldSpecified;
        
        private double mAXIMUM_SPANField;
        
        private bool mAXIMUM_SPANFieldSpecified;
        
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
        public string DESIGNATION {
            get {
                return this.dESIGNATIONField;
            }
            set {
                this.dESIGNATIONField = value;
            }
        }
        
        /// <remarks/>
        public string JOIST_TYPE {
            get {
                return this.jOIST_TYPEField;
            }
            set {
                this.jOIST_TYPEField = value;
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
        public double UNIT_WEIGHT {
            get {
                return this.uNIT_WEIGHTField;
            }
            set {
                this.uNIT_WEIGHTField = value;
            }
        }
        
        /// <remarks/>
        public double ANALYSIS_I33 {
            get {
                return this.aNALYSIS_I33Field;
            }
            set {
                this.aNALYSIS_I33Field = value;
            }
        }
        
        /// <remarks/>
        public double MOMENT_CAPACITY {
            get {
                return this.mOMENT_CAPACITYField;
            }
            set {
                this.mOMENT_CAPACITYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MOMENT_CAPACITYSpecified {
            get {
                return this.mOMENT_CAPACITYFieldSpecified;
            }
            set {
                this.mOMENT_CAPACITYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double SHEAR_CAPACITY {
            get {
                return this.sHEAR_CAPACITYField;
            }
            set {
                this.sHEAR_CAPACITYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SHEAR_CAPACITYSpecified {
            get {
                return this.sHEAR_CAPACITYFieldSpecified;
            }
            set {
                this.sHEAR_CAPACITYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double MINIMUM_SPAN {
            get {
                return this.mINIMUM_SPANField;
            }
            set {
                this.mINIMUM_SPANField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MINIMUM_SPANSpecified {
            get {
                return this.mINIMUM_SPANFieldSpecified;
            }
            set {
                this.mINIMUM_SPANFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double MAXIMUM_SPAN {
            get {
                return this.mAXIMUM_SPANField;
            }
            set {
                this.mAXIMUM_SPANField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MAXIMUM_SPANSpecified {
            get {
                return this.mAXIMUM_SPANFieldSpecified;
            }
            set {
                this.mAXIMUM_SPANFieldSpecified = value;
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
    public class GENERAL {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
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
        public double I23 {
            get {
                return this.i23Field;
            }
            set {
                this.i23Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool I23Specified {
            get {
                return this.i23FieldSpecified;
            }
            set {
                this.i23FieldSpecified = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    public class BUCKLING_RESTRAINED_BRACE {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
        private double dField;
        
        private double bField;
        
        private double aREACOREField;
        
        private bool aREACOREFieldSpecified;
        
        private double kELASTICField;
        
        private bool kELASTICFieldSpecified;
        
        private double lENGTHCOREField;
        
        private bool lENGTHCOREFieldSpecified;
        
        private double lENGTHELASTICField;
        
        private bool lENGTHELASTICFieldSpecified;
        
        private double tOTALWEIGHTField;
        
        private bool tOTALWEIGHTFieldSpecified;
        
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
        public double AREACORE {
            get {
                return this.aREACOREField;
            }
            set {
                this.aREACOREField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AREACORESpecified {
            get {
                return this.aREACOREFieldSpecified;
            }
            set {
                this.aREACOREFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double KELASTIC {
            get {
                return this.kELASTICField;
            }
            set {
                this.kELASTICField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KELASTICSpecified {
            get {
                return this.kELASTICFieldSpecified;
            }
            set {
                this.kELASTICFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double LENGTHCORE {
            get {
                return this.lENGTHCOREField;
            }
            set {
                this.lENGTHCOREField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LENGTHCORESpecified {
            get {
                return this.lENGTHCOREFieldSpecified;
            }
            set {
                this.lENGTHCOREFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double LENGTHELASTIC {
            get {
                return this.lENGTHELASTICField;
            }
            set {
                this.lENGTHELASTICField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LENGTHELASTICSpecified {
            get {
                return this.lENGTHELASTICFieldSpecified;
            }
            set {
                this.lENGTHELASTICFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double TOTALWEIGHT {
            get {
                return this.tOTALWEIGHTField;
            }
            set {
                this.tOTALWEIGHTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TOTALWEIGHTSpecified {
            get {
                return this.tOTALWEIGHTFieldSpecified;
            }
            set {
                this.tOTALWEIGHTFieldSpecified = value;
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
    public class COREBRACE_BRB {
        
        private string lABELField;
        
        private string eDI_STDField;
        
        private string dESIGNATIONField;
        
        private CBBRB_Shape cBBRB_ShapeField;
        
        private bool cBBRB_ShapeFieldSpecified;
        
        private double cBBRB_HeightField;
        
        private bool cBBRB_HeightFieldSpecified;
        
        private double cBBRB_WidthField;
        
        private bool cBBRB_WidthFieldSpecified;
        
        private double cBBRB_AscField;
        
        private bool cBBRB_AscFieldSpecified;
        
        private double cBBRB_tscField;
        
        private bool cBBRB_tscFieldSpecified;
        
        private double cBBRB_tscWLField;
        
        private bool cBBRB_tscWLFieldSpecified;
        
        private double cBBRB_WLbotField;
        
        private bool cBBRB_WLbotFieldSpecified;
        
        private double cBBRB_WLtopField;
        
        private bool cBBRB_WLtopFieldSpecified;
        
        private double cBBRB_Flag_BoltPinField;
        
        private bool cBBRB_Flag_BoltPinFieldSpecified;
        
        private double cBBRB_Flag_WeldField;
        
        private bool cBBRB_Flag_WeldFieldSpecified;
        
        private double cBBRB_brField;
        
        private bool cBBRB_brFieldSpecified;
        
        private double cBBRB_eField;
        
        private bool cBBRB_eFieldSpecified;
        
        private double cBBRB_LEBE_TField;
        
        private bool cBBRB_LEBE_TFieldSpecified;
        
        private double cBBRB_AEBEField;
        
        private bool cBBRB_AEBEFieldSpecified;
        
        private double cBBRB_LgField;
        
        private bool cBBRB_LgFieldSpecified;
        
        private double cBBRB_AEZoverAETEField;
        
        private bool cBBRB_AEZoverAETEFieldSpecified;
        
        private double cBBRB_ae3BField;
        
        private bool cBBRB_ae3BFieldSpecified;
        
        private double cBBRB_be2BField;
        
        private bool cBBRB_be2BFieldSpecified;
        
        private double cBBRB_ceBField;
        
        private bool cBBRB_ceBFieldSpecified;
        
        private double cBBRB_dBField;
        
        private bool cBBRB_dBFieldSpecified;
        
        private double cBBRB_ae3omegaField;
        
        private bool cBBRB_ae3omegaFieldSpecified;
        
        private double cBBRB_be2omegaField;
        
        private bool cBBRB_be2omegaFieldSpecified;
        
        private double cBBRB_ceomegaField;
        
        private bool cBBRB_ceomegaFieldSpecified;
        
        private double cBBRB_domegaField;
        
        private bool cBBRB_domegaFieldSpecified;
        
        private double cBBRB_emaxField;
        
        private bool cBBRB_emaxFieldSpecified;
        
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
        public CBBRB_Shape CBBRB_Shape {
            get {
                return this.cBBRB_ShapeField;
            }
            set {
                this.cBBRB_ShapeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_ShapeSpecified {
            get {
                return this.cBBRB_ShapeFieldSpecified;
            }
            set {
                this.cBBRB_ShapeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_Height {
            get {
                return this.cBBRB_HeightField;
            }
            set {
                this.cBBRB_HeightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_HeightSpecified {
            get {
                return this.cBBRB_HeightFieldSpecified;
            }
            set {
                this.cBBRB_HeightFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_Width {
            get {
                return this.cBBRB_WidthField;
            }
            set {
                this.cBBRB_WidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_WidthSpecified {
            get {
                return this.cBBRB_WidthFieldSpecified;
            }
            set {
                this.cBBRB_WidthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_Asc {
            get {
                return this.cBBRB_AscField;
            }
            set {
                this.cBBRB_AscField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_AscSpecified {
            get {
                return this.cBBRB_AscFieldSpecified;
            }
            set {
                this.cBBRB_AscFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_tsc {
            get {
                return this.cBBRB_tscField;
            }
            set {
                this.cBBRB_tscField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_tscSpecified {
            get {
                return this.cBBRB_tscFieldSpecified;
            }
            set {
                this.cBBRB_tscFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_tscWL {
            get {
                return this.cBBRB_tscWLField;
            }
            set {
                this.cBBRB_tscWLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_tscWLSpecified {
            get {
                return this.cBBRB_tscWLFieldSpecified;
            }
            set {
                this.cBBRB_tscWLFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CBBRB_WL-bot")]
        public double CBBRB_WLbot {
            get {
                return this.cBBRB_WLbotField;
            }
            set {
                this.cBBRB_WLbotField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_WLbotSpecified {
            get {
                return this.cBBRB_WLbotFieldSpecified;
            }
            set {
                this.cBBRB_WLbotFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CBBRB_WL-top")]
        public double CBBRB_WLtop {
            get {
                return this.cBBRB_WLtopField;
            }
            set {
                this.cBBRB_WLtopField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_WLtopSpecified {
            get {
                return this.cBBRB_WLtopFieldSpecified;
            }
            set {
                this.cBBRB_WLtopFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_Flag_BoltPin {
            get {
                return this.cBBRB_Flag_BoltPinField;
            }
            set {
                this.cBBRB_Flag_BoltPinField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_Flag_BoltPinSpecified {
            get {
                return this.cBBRB_Flag_BoltPinFieldSpecified;
            }
            set {
                this.cBBRB_Flag_BoltPinFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_Flag_Weld {
            get {
                return this.cBBRB_Flag_WeldField;
            }
            set {
                this.cBBRB_Flag_WeldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_Flag_WeldSpecified {
            get {
                return this.cBBRB_Flag_WeldFieldSpecified;
            }
            set {
                this.cBBRB_Flag_WeldFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_br {
            get {
                return this.cBBRB_brField;
            }
            set {
                this.cBBRB_brField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_brSpecified {
            get {
                return this.cBBRB_brFieldSpecified;
            }
            set {
                this.cBBRB_brFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_e {
            get {
                return this.cBBRB_eField;
            }
            set {
                this.cBBRB_eField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_eSpecified {
            get {
                return this.cBBRB_eFieldSpecified;
            }
            set {
                this.cBBRB_eFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_LEBE_T {
            get {
                return this.cBBRB_LEBE_TField;
            }
            set {
                this.cBBRB_LEBE_TField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_LEBE_TSpecified {
            get {
                return this.cBBRB_LEBE_TFieldSpecified;
            }
            set {
                this.cBBRB_LEBE_TFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_AEBE {
            get {
                return this.cBBRB_AEBEField;
            }
            set {
                this.cBBRB_AEBEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_AEBESpecified {
            get {
                return this.cBBRB_AEBEFieldSpecified;
            }
            set {
                this.cBBRB_AEBEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_Lg {
            get {
                return this.cBBRB_LgField;
            }
            set {
                this.cBBRB_LgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_LgSpecified {
            get {
                return this.cBBRB_LgFieldSpecified;
            }
            set {
                this.cBBRB_LgFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_AEZoverAETE {
            get {
                return this.cBBRB_AEZoverAETEField;
            }
            set {
                this.cBBRB_AEZoverAETEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_AEZoverAETESpecified {
            get {
                return this.cBBRB_AEZoverAETEFieldSpecified;
            }
            set {
                this.cBBRB_AEZoverAETEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_ae3B {
            get {
                return this.cBBRB_ae3BField;
            }
            set {
                this.cBBRB_ae3BField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_ae3BSpecified {
            get {
                return this.cBBRB_ae3BFieldSpecified;
            }
            set {
                this.cBBRB_ae3BFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_be2B {
            get {
                return this.cBBRB_be2BField;
            }
            set {
                this.cBBRB_be2BField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_be2BSpecified {
            get {
                return this.cBBRB_be2BFieldSpecified;
            }
            set {
                this.cBBRB_be2BFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_ceB {
            get {
                return this.cBBRB_ceBField;
            }
            set {
                this.cBBRB_ceBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_ceBSpecified {
            get {
                return this.cBBRB_ceBFieldSpecified;
            }
            set {
                this.cBBRB_ceBFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_dB {
            get {
                return this.cBBRB_dBField;
            }
            set {
                this.cBBRB_dBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_dBSpecified {
            get {
                return this.cBBRB_dBFieldSpecified;
            }
            set {
                this.cBBRB_dBFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_ae3omega {
            get {
                return this.cBBRB_ae3omegaField;
            }
            set {
                this.cBBRB_ae3omegaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_ae3omegaSpecified {
            get {
                return this.cBBRB_ae3omegaFieldSpecified;
            }
            set {
                this.cBBRB_ae3omegaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_be2omega {
            get {
                return this.cBBRB_be2omegaField;
            }
            set {
                this.cBBRB_be2omegaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_be2omegaSpecified {
            get {
                return this.cBBRB_be2omegaFieldSpecified;
            }
            set {
                this.cBBRB_be2omegaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_ceomega {
            get {
                return this.cBBRB_ceomegaField;
            }
            set {
                this.cBBRB_ceomegaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_ceomegaSpecified {
            get {
                return this.cBBRB_ceomegaFieldSpecified;
            }
            set {
                this.cBBRB_ceomegaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_domega {
            get {
                return this.cBBRB_domegaField;
            }
            set {
                this.cBBRB_domegaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_domegaSpecified {
            get {
                return this.cBBRB_domegaFieldSpecified;
            }
            set {
                this.cBBRB_domegaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double CBBRB_emax {
            get {
                return this.cBBRB_emaxField;
            }
            set {
                this.cBBRB_emaxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CBBRB_emaxSpecified {
            get {
                return this.cBBRB_emaxFieldSpecified;
            }
            set {
                this.cBBRB_emaxFieldSpecified = value;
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
    public class AUTO_SELECT_LIST_ITEM {
        
        private SECTION_TYPE sECTION_TYPEField;
        
        private string lABELField;
        
        /// <remarks/>
        public SECTION_TYPE SECTION_TYPE {
            get {
                return this.sECTION_TYPEField;
            }
            set {
                this.sECTION_TYPEField = value;
            }
        }
        
        /// <remarks/>
        public string LABEL {
            get {
                return this.lABELField;
            }
            set {
                this.lABELField = value;
            }
        }
    }
}
