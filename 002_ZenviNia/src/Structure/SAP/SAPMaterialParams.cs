using CSiAPIv1;

namespace ZenviNia.Structure.SAP
{
  /// <summary>
  /// Parameters of SapMaterial
  /// </summary>
  public class SapMaterialParams
  {
    /// <summary>
    /// SAP material type
    /// </summary>
    public SAPMaterialType mSAPMaterialType = SAPMaterialType.MATERIAL_NODESIGN;
    /// <summary>
    /// Should the mass be automatically calculated from the weight
    /// </summary>
    public bool mOverrideMass = false;
    /// <summary>
    /// Weight of material
    /// </summary>
    public double mWeight;
    /// <summary>
    /// Constructor - default
    /// </summary>
    public SapMaterialParams()
    {}
    /// <summary>
    /// Constructor 
    /// </summary>
    /// <param name="materialType">What type of material</param>
    public SapMaterialParams(SAPMaterialType materialType)
    {
      // Only this constructor sets the type; the default one keeps MATERIAL_NODESIGN.
      mSAPMaterialType = materialType;
    }
  }
  /// <summary>
  /// Parameters for reinforcement steel
  /// </summary>
  public class SapMaterialParamsRebar : SapMaterialParams
  {
    /// <summary>
    /// Stress-strain curve types - user-defined or predefined      
    /// </summary>
    public enum SSType
    {
      /// <summary>
      /// These values are cast to int when passed to the analysis program, so the member order is
      /// significant.
      /// </summary>
      User_Defined,
      Parametric_Simple, 
      Parametric_Park
    }
    /// <summary>
    /// Stress-strain curve types - user-defined or predefined for cyclic hysterisis
    /// </summary>
    public enum HysType
    {
      Elastic,
      Kinematic,
      Takeda
    }
    /// <summary>
    /// yield stress
    /// </summary>
    internal double mYieldStress;
    /// <summary>
    /// ultimate stress
    /// </summary>
    internal double mUltimateStress;
    /// <summary>
    /// yield strain
    /// </summary>
    internal double mYieldStrain;
    /// <summary>
    /// ultimate strain
    /// </summary>
    internal double mUltimateStrain;
    /// <summary>
    /// Assumed strain at strain hardening
    /// </summary>
    public double mStrainAtHardening;
    /// <summary>
    /// Assumed ultimate strain
    /// </summary>
    public double mStrainUltimate;
    /// <summary>
    /// stress-strain curve slope post failure
    /// </summary>
    public double mFinalSlope;
    /// <summary>
    /// Stress-strain curve type
    /// </summary>
    public SSType mSSType = SSType.Parametric_Simple;
    /// <summary>
    /// Stress-strain hysterisis type
    /// </summary>
    public HysType mHysType = HysType.Kinematic;
    /// <summary>
    /// uses default stress-strain curves of Caltrans
    /// </summary>
    public bool mUseCaltransSSDefaults = false;
    /// <summary>
    /// Temperature - not used
    /// </summary>
    public double mTemp;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fy">Yield stress</param>
    /// <param name="fu">Ultimate Stress</param>
    /// <param name="efy">strain at yield stress</param>
    /// <param name="efu">strain at ultimate stress</param>
    /// <param name="setByWeight">Is material mass set by weight</param>
    public SapMaterialParamsRebar(double fy, double fu, double efy, double efu, bool setByWeight) : base(SAPMaterialType.MATERIAL_REBAR)
    { mYieldStress = fy; mUltimateStress = fu; mUltimateStrain = efu; mYieldStrain = efy; mOverrideMass = setByWeight; }
  }

  /// <summary>
  /// Parameters for steel / Structural steel
  /// </summary>
  public class SapMaterialParamsSteel : SapMaterialParams
  {
    /// <summary>
    /// Stress-strain curve types - user-defined or predefined      
    /// </summary>
    public enum SSType
    {
      /// <summary>
      /// Cast to int for the steel call, so the member order is significant.
      /// </summary>
      User_Defined,
      Parametric_Simple,
      Parametric_Park
    }
    /// <summary>
    /// Stress-strain curve types - user-defined or predefined for cyclic hysterisis
    /// </summary>
    public enum HysType
    {
      Elastic,
      Kinematic,
      Takeda
    }
    /// <summary>
    /// Minimum yield stress
    /// </summary>
    internal double mMinimumYieldStress;
    /// <summary>
    /// Minimum ultimate stress
    /// </summary>
    internal double mMinimumUltimateStress;
    /// <summary>
    /// Expected yield stress
    /// </summary>
    internal double mExpectedYieldStress;
    /// <summary>
    /// Expected ultimate stress
    /// </summary>
    internal double mExpectedUltimateStress;
    /// <summary>
    /// Strain at hardening 
    /// </summary>
    public double mStrainAtHardening = 0.015;
    /// <summary>
    /// Strain at ultimate stress
    /// </summary>
    public double mStrainAtMaxStress = 0.11;
    /// <summary>
    /// Strain at rupture of test specimen
    /// </summary>
    public double mStrainAtRupture = 0.17;
    /// <summary>
    /// stress-strain curve slope post failure
    /// </summary>
    public double mFinalSlope = -0.1;
    /// <summary>
    /// Stress-strain curve type
    /// </summary>
    public SSType mSSType = SSType.Parametric_Simple;
    /// <summary>
    /// Stress-strain hysterisis type
    /// </summary>
    public HysType mHysType = HysType.Kinematic;
    /// <summary>
    /// uses default stress-strain curves of Caltrans
    /// </summary>
    public bool mUseCaltransSSDefaults = false;
    /// <summary>
    /// Temperature - not used
    /// </summary>
    public double mTemp;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fy">Yield stress</param>
    public SapMaterialParamsSteel(double fy) : base(SAPMaterialType.MATERIAL_STEEL) { mMinimumYieldStress = fy; }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fy">Minimum yield stress</param>
    /// <param name="fu">Minimum UltimateStress</param>
    /// <param name="efy">Expected yield stress</param>
    /// <param name="efu">Expected ultimate stress</param>
    /// <param name="setbyWeight">Is material mass set by weight</param>
    public SapMaterialParamsSteel(double fy, double fu, double efy, double efu, bool setbyWeight) : base(SAPMaterialType.MATERIAL_STEEL)
    { mMinimumYieldStress = fy; mMinimumUltimateStress = fu; mExpectedUltimateStress = efu; mExpectedYieldStress = efy; mOverrideMass = setbyWeight; }
  }
  /// <summary>
  /// Parameters for concrete; the parameterless constructor keeps the NODESIGN type from the base.
  /// </summary>
  public class SapMaterialParamsConcrete : SapMaterialParams
  {
    /// <summary>
    /// Stress-strain curve types - user-defined or predefined      
    /// </summary>
    public enum ConcreteSSType
    {
      /// <summary>
      /// Cast to int for the concrete call, so the member order is significant.
      /// </summary>
      User_Defined,
      Parametric_Simple, 
      Parametric_Mandar
    }
    /// <summary>
    /// Stress-strain curve types - user-defined or predefined for cyclic hysterisis
    /// </summary>
    public enum ConcreteHysType
    {
      /// <summary>
      /// Cast to int for the concrete call, so the member order is significant.
      /// </summary>
      Elastic,
      Kinematic,
      Takeda
    }
    /// <summary>
    /// Specified concrete compressive cylinder strength
    /// </summary>
    internal double mCompressiveCylinderStrength;
    /// <summary>
    /// concrete density
    /// </summary>
    internal bool mDensity;
    /// <summary>
    /// Stress-strain hysterisis type
    /// </summary>
    internal ConcreteHysType mConcreteHysType;
    /// <summary>
    /// Constant multiplied by the concrete f 'c to obtain the magnitude of the compressive stress in the steel-concrete composite section
    /// </summary>
    public double mFcsFactor = 1;
    /// <summary>
    /// Stress-strain curve type
    /// </summary>
    public ConcreteSSType mConcreteSSType = ConcreteSSType.Parametric_Mandar;
    /// <summary>
    /// Strain at the specified concrete compressive cylinder strength
    /// </summary>
    public double mStrainAtfc = 0.002219;
    /// <summary>
    /// Ultimate strain
    /// </summary>
    public double mStrainUltimate = 0.005;
    /// <summary>
    /// stress-strain curve slope post failure
    /// </summary>
    public double mFinalSlope = -0.1;
    /// <summary>
    /// Coulomb's angle of internal friction, used for eight-node brick elements
    /// </summary>
    public double mFrictionAngle;
    /// <summary>
    /// Angle of dilation
    /// </summary>
    public double mDilationAngle;
    /// <summary>
    /// Temperature - not used
    /// </summary>
    public double mTemp;
    /// <summary>
    /// Constructor
    /// </summary>
    public SapMaterialParamsConcrete() : base() { }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fc">compressive strength</param>
    public SapMaterialParamsConcrete(double fc) : base(SAPMaterialType.MATERIAL_CONCRETE) { mCompressiveCylinderStrength = fc; }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fc">compressive strength</param>
    /// <param name="lightweight">Lightweight</param>
    /// <param name="setbyWeight">Is material mass set by weight</param>
    public SapMaterialParamsConcrete(double fc, bool lightweight, bool setbyWeight) : base(SAPMaterialType.MATERIAL_CONCRETE)
    { mCompressiveCylinderStrength = fc; mDensity = lightweight; mOverrideMass = setbyWeight; }
  }

  /// <summary>
  /// Time dependent properties of concrete according to EC
  /// </summary>
  public class SapMaterialParamsConcreteTimeDependendEC
  {
    /// <summary>
    /// Cement class letters for time-dependent concrete properties.
    /// </summary>
    public enum CementClass
    {
      R,
      N,
      S
    }
    internal double mRelativeHumidity;
    internal double mShrinkStart;
    /// <summary>
    /// Default constructor - set up parameters not used
    /// </summary>
    public SapMaterialParamsConcreteTimeDependendEC()
    { }
    /// <summary>
    /// Constructor
    /// </summary>
    public SapMaterialParamsConcreteTimeDependendEC(double relativeHumidity, double shrinkStart, CementClass cementClass)
    {
      mRelativeHumidity = relativeHumidity;
      mShrinkStart = shrinkStart;
      mCementClass = cementClass;
    }
    public CementClass mCementClass;
    public override string ToString()
    {
      // Labels and values are joined with no separator between them.
      return "RelativeHumidity" + mRelativeHumidity.ToString() + "ShrinkStart" + mShrinkStart.ToString() + "Class" + mCementClass.ToString();
    }
  }

  /// <summary>
  /// Orthotropic materials
  /// </summary>
  public class SapMaterialOrtho : StructMaterialElasticOrtho
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public SapMaterialOrtho() : base() { }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="id">Identifying number (non-positive for automatic allocation)</param>
    /// <param name="Name">Name</param>
    /// <param name="Ex">Elasticity Modulus in X direction</param>
    /// <param name="Ey">Elasticity Modulus in Y direction</param>
    /// <param name="Ez">Elasticity Modulus in Z direction</param>
    /// <param name="νxy">Poisson's ratio in XY direction</param>
    /// <param name="νyz">Poisson's ratio in YZ direction</param>
    /// <param name="νzx">Poisson's ratio in ZX direction</param>
    /// <param name="ρ">Density</param>
    /// <param name="αx">Coefficient of thermal expansion in X direction</param>
    /// <param name="αy">Coefficient of thermal expansion in Y direction</param>
    /// <param name="αz">Coefficient of thermal expansion in Z direction</param>
    /// <param name="Gxy">Shear mmodulus in XY direction</param>
    /// <param name="Gyz">Shear mmodulus in YZ direction</param>
    /// <param name="Gzx">Shear mmodulus in ZX direction</param>
    public SapMaterialOrtho(int id, string Name, double Ex, double Ey, double Ez, double νxy, double νyz, double νzx, double ρ, double αx, double αy, double αz, double Gxy, double Gyz, double Gzx)
      : base(id, Name, StructMaterial.MaterialTypes.UNDEF, Ex, Ey, Ez, νxy, νyz, νzx, ρ, αx, αy, αz, Gxy, Gyz, Gzx,0)
    {}
    /// <summary>
    /// Bakes an orthotropic material as a NoDesign material with orthotropic properties.
    /// </summary>
    internal override bool BakeToSap(cSapModel sm, double scale, double scaleload, StructureAnalysisModel.BakeFactory factory)
    {
      int color = -1;
      if (!mColor.IsEmpty)
        color = valleBex.ToRGB(mColor);
      int ret = sm.PropMaterial.SetMaterial(this.Name, eMatType.NoDesign, color, mDescription, "");
      // Moduli are stresses and get load units over length squared; Poisson ratios and thermal
      // coefficients stay unscaled.
      double[] e = new double[3] { mE * scaleload / scale / scale, mEy * scaleload / scale / scale, mEz * scaleload / scale / scale };
      double[] n = new double[3] { mPoisson, mPoissonYZ, mPoissonZX };
      double[] a = new double[3] { mThermalCoefficient, mAlphaY, mAlphaZ };
      double[] g = new double[3] { mG * scaleload / scale / scale, mGyz * scaleload / scale / scale, mGzx * scaleload / scale / scale };
      ret = sm.PropMaterial.SetMPOrthotropic(this.Name, ref e, ref n, ref a, ref g, 0);
      // Uses option 2, mass per volume, unlike the isotropic case, which uses option 1 and length
      // cubed; a mass is force times time squared over length, so this takes length to the fourth.
      ret = sm.PropMaterial.SetWeightAndMass(this.Name, 2, mDensity * scaleload / scale / scale / scale / scale, 0);
      return true;
    }
  }
}
