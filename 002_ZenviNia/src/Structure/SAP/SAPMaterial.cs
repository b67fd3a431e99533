/*
 * Describes an isotropic structural material and writes it into a SAP model through the CSiAPIv1
 * property calls. BakeToSap first registers the material by name with its type, colour and
 * description, then sets the elastic, weight and damping values. After that, an optional parameter
 * object (concrete, rebar or steel) adds its nonlinear stress-strain data, so a material without
 * parameters still gets the basic properties. The static helpers turn the standard-material enums
 * declared at the end into name strings, steel through getAISCName and concrete through
 * getCSINames.
 */
using System;
using CSiAPIv1;

namespace ZenviNia.Structure.SAP
{
  /// <summary>
  /// SapMaterial
  /// </summary>
  public class SapMaterial : StructMaterial
  {
    //http://docs.csiamerica.com/help-files/sap2000/Command_APIs_Help/PropMaterial_SetMaterial.htm
    //http://docs.csiamerica.com/help-files/sap2000/dv/PropMaterial_SetMaterial.htm
    /// <summary>
    /// Which type of predfined material model with set up parameters
    /// </summary>
    public SapMaterialParams mMaterialParameters = null;
    /// <summary>
    /// What type of SAP Material
    /// </summary>
    public SAPMaterialType mSAPMaterialType = SAPMaterialType.MATERIAL_NODESIGN;
    /// <summary>
    /// Constructor
    /// </summary>
    public SapMaterial() : base() { }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="id">Identifying number (non-positive for automatic allocation)</param>
    /// <param name="Name">Name</param>
    /// <param name="E">Modulus of Elasticity</param>
    /// <param name="ν">Poissons ratio</param>
    /// <param name="G">Shear Modulus</param>
    /// <param name="ρ">Density</param>
    /// <param name="α">Coefficient of thermal expansion</param>
    /// <param name="DampingRatio">Damping Ratio</param>
    public SapMaterial(int id, string Name, double E, double ν, double G, double ρ, double α, double DampingRatio)
      : base(id, Name, E, ν, G, ρ, α, DampingRatio)
    { }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="id">Identifying number (non-positive for automatic allocation)</param>
    /// <param name="Name">Name</param>
    /// <param name="E">Modulus of Elasticity</param>
    /// <param name="ν">Poissons ratio</param>
    /// <param name="G">Shear Modulus</param>
    /// <param name="ρ">Density</param>
    /// <param name="α">Coefficient of thermal expansion</param>
    /// <param name="DampingRatio">Damping Ratio</param>
    /// <param name="prms">set up parameters</param>
    public SapMaterial(int id, string Name, double E, double ν, double G, double ρ, double α, double DampingRatio, SapMaterialParams prms)
      : this(id, Name, E, ν, G, ρ, α, DampingRatio)
    { mMaterialParameters = prms; mSAPMaterialType = prms.mSAPMaterialType;}
    /// <summary>
    /// Parses a comma separated string. 
    /// </summary>
    /// <param name="str">comma separated string</param>
    /// <returns>Parsed SapMaterial</returns>
    public static SapMaterial Parse(string str)
    {
      // Splits the text on valleBex.csComma and leaves all handling of the fields to parseFields.
      return SapMaterial.parseFields(str.Split(valleBex.csComma));
    }
    /// <summary>
    /// Inherited virtual function to bake element to SAP model. 
    /// </summary>
    /// <param name="sm">SAP model reference</param>
    /// <param name="scale">Unit scaling factor</param>
    /// <param name="scaleload">Load unit scaling factor</param>
    /// <returns>True for success</returns>
    internal override bool BakeToSap(cSapModel sm, double scale, double scaleload, StructureAnalysisModel.BakeFactory factory)
    {
      // -1 is passed when no colour is set; otherwise valleBex.ToRGB converts mColor to a single
      // integer.
      int color = -1;
      if (!mColor.IsEmpty)
        color = valleBex.ToRGB(mColor);
      // The cast to eMatType goes by numeric value, so SAPMaterialType values must line up with
      // eMatType. The later calls all address the material by this.Name, so this call has to come
      // first.
      int ret = sm.PropMaterial.SetMaterial(this.Name, (eMatType)mSAPMaterialType, color, mDescription, "");
      // Stresses scale as force over length squared. With scaleload 1 and scale 1000, an E of
      // 200000 becomes 200000 / 1000 / 1000 = 0.2.
      ret = sm.PropMaterial.SetMPIsotropic(this.Name, mE * scaleload / scale / scale, mPoisson, mThermalCoefficient, 0);
      // Option 1 sets weight per volume. The factor 9.805 turns the density into a weight, and
      // dividing by scale three times converts it per unit volume. With density 7850, scaleload 1
      // and scale 1, the result is 7850 × 9.805 ≈ 76969.
      ret = sm.PropMaterial.SetWeightAndMass(this.Name, 1, mDensity * 9.805 * scaleload / scale / scale / scale, 0);
      // Only the first damping slot carries DampingRatio; the other five are passed as zero.
      ret = sm.PropMaterial.SetDamping(this.Name, DampingRatio, 0, 0, 0, 0, 0);

      // When mMaterialParameters is null, all three casts fail and only the values set above
      // remain. The three parameter classes derive separately from SapMaterialParams, so at most
      // one cast can succeed. Concrete is tried first.
      SapMaterialParamsConcrete cmatprms = mMaterialParameters as SapMaterialParamsConcrete;
      // With mOverrideMass set, mWeight replaces the weight written above. It is scaled per length
      // cubed like the density, but without the 9.805 factor.
      if (cmatprms != null)
      {
        //https://wiki.csiamerica.com/display/kb/PropMaterial.SetMaterial
        if (cmatprms.mOverrideMass)
          ret = sm.PropMaterial.SetWeightAndMass(this.Name, 1, cmatprms.mWeight * scaleload / scale / scale / scale, 0);
        double fc = cmatprms.mCompressiveCylinderStrength * scaleload / scale / scale;
        // mDensity holds the lightweight flag from the concrete constructor. The curve and
        // hysteresis enums go over as ordinals; for example, the default Parametric_Mandar is sent
        // as 2.
        ret = sm.PropMaterial.SetOConcrete_1(this.Name, fc, cmatprms.mDensity, cmatprms.mFcsFactor, (int)cmatprms.mConcreteSSType, (int)cmatprms.mConcreteHysType, cmatprms.mStrainAtfc, cmatprms.mStrainUltimate, cmatprms.mFinalSlope, cmatprms.mFrictionAngle, cmatprms.mDilationAngle,0);
        // Returning here keeps the rebar and steel branches from running for concrete.
        return true;
      }
      SapMaterialParamsRebar sprms = mMaterialParameters as SapMaterialParamsRebar;
      if (sprms != null)
      {
        if (sprms.mOverrideMass)
          ret = sm.PropMaterial.SetWeightAndMass(this.Name, 1, sprms.mWeight * scaleload / scale / scale / scale, 0);
        // Yield and ultimate stresses scale like E. For example, 420 with scale 1000 and scaleload
        // 1 becomes 0.00042.
        double smin = sprms.mYieldStress * scaleload / scale / scale;
        double smax = sprms.mUltimateStress * scaleload / scale / scale;
        double eymin = sprms.mYieldStrain * scaleload / scale / scale;
        double eymax = sprms.mUltimateStrain * scaleload / scale / scale;
        ret = sm.PropMaterial.SetORebar_1(this.Name, smin, smax, eymin, eymax, (int)sprms.mSSType, (int)sprms.mHysType, sprms.mStrainAtHardening, sprms.mStrainUltimate, sprms.mFinalSlope, sprms.mUseCaltransSSDefaults,0);
        return true;
      }
      // Steel sends minimum and expected stresses in place of yield and ultimate. The strain
      // defaults 0.015, 0.11 and 0.17 and the slope -0.1 from SapMaterialParamsSteel are used
      // unless they have been changed.
      SapMaterialParamsSteel smatprms = mMaterialParameters as SapMaterialParamsSteel;
      if(smatprms != null)
      {        
        if(smatprms.mOverrideMass)
          ret = sm.PropMaterial.SetWeightAndMass(this.Name, 1, smatprms.mWeight * scaleload / scale / scale / scale, 0);
        double smin = smatprms.mMinimumYieldStress * scaleload / scale / scale;
        double smax = smatprms.mMinimumUltimateStress * scaleload / scale / scale;
        double eymin = smatprms.mExpectedYieldStress * scaleload / scale / scale;
        double eymax = smatprms.mExpectedUltimateStress * scaleload / scale / scale;
        ret = sm.PropMaterial.SetOSteel_1(this.Name, smin, smax, eymin, eymax, (int)smatprms.mSSType, (int)smatprms.mHysType, smatprms.mStrainAtHardening, smatprms.mStrainAtMaxStress, smatprms.mStrainAtRupture, smatprms.mFinalSlope,0);
      }
      // Both steel and materials with no parameter object end here.
      return true;
    }
    /// <summary>
    /// Parses the input string values and returns a SapMaterial
    /// </summary>
    /// <param name="fields">String array of values</param>
    /// <returns>The parsed SapMaterial</returns>
    public static SapMaterial parseFields(string[] fields)
     {
       string idField = fields[0];
       return null;
     }
    /// <summary>
    /// Splits the enum name on valleBex.csUnderscore and drops the first part. With an underscore
    /// separator, ASTM_A36 gives "A36", and the three-part ASTM_A500GrB_Fy42 joins its last two
    /// parts into "A500GrBFy42".
    /// </summary>
    internal static string getAISCName(SapMaterial.SapMaterialStdSteel std)
    {
      string[] fields = std.ToString().Split(valleBex.csUnderscore);
      if (fields.Length == 2)
        return fields[1];
      else
        return fields[1] + fields[2];
    }
    /// <summary>
    /// Returns a pair of region and material name. US and EN grades are listed one by one because
    /// the split below cannot produce their names. FC3000_NORMALWEIGHT has only two parts, and
    /// EN_C12_NORMALWEIGHT would lose its "EN_" prefix.
    /// </summary>
    internal static Tuple<string, string> getCSINames(SapMaterial.SapMaterialStdConcrete conc)
    {
      if (conc == SapMaterial.SapMaterialStdConcrete.FC3000_NORMALWEIGHT)
        return new Tuple<string, string>("United_States", "3000Psi");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC3000_LIGHTWEIGHT)
        return new Tuple<string, string>("United_States", "3000Psi_Lightweight");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC4000_NORMALWEIGHT)
        return new Tuple<string, string>("United_States", "4000Psi");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC4000_LIGHTWEIGHT)
        return new Tuple<string, string>("United_States", "4000Psi_Lightweight");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC5000_NORMALWEIGHT)
        return new Tuple<string, string>("United_States", "5000Psi");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC5000_LIGHTWEIGHT)
        return new Tuple<string, string>("United_States", "5000Psi_Lightweight");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC6000_NORMALWEIGHT)
        return new Tuple<string, string>("United_States", "6000Psi");
      if (conc == SapMaterial.SapMaterialStdConcrete.FC6000_LIGHTWEIGHT)
        return new Tuple<string, string>("United_States", "6000Psi_Lightweight");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C12_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C12");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C16_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C16");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C20_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C20");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C25_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C25");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C30_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C30");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C35_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C35");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C40_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C40");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C45_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C45");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C50_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C50");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C55_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C55");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C60_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C60");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C70_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C70");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C80_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C80");
      if (conc == SapMaterial.SapMaterialStdConcrete.EN_C90_NORMALWEIGHT)
        return new Tuple<string, string>("Europe", "EN_C90");
      // Three-part names take their region from the first part, compared without regard to case,
      // and their grade from the second. INDIAN_M25_NORMALWEIGHT gives ("India", "M25"), and any
      // other prefix maps to "Europe".
      string[] fields = conc.ToString().Split(valleBex.csUnderscore);
      if (fields.Length == 3)
      {
        if (string.Compare("CHINESE", fields[0], true) == 0)
          return new Tuple<string, string>("China", fields[1]);
        else if (string.Compare("INDIAN", fields[0], true) == 0)
          return new Tuple<string, string>("India", fields[1]);
        else
          return new Tuple<string, string>("Europe", fields[1]);
      }
      // Every defined value is handled above. Only a value outside the enum, whose ToString is a
      // bare number with one part, reaches this null.
      return null;
    }
    /// <summary>
    /// getAISCName reads these names, so the text after the first separator must form the grade
    /// name.
    /// </summary>
    public enum SapMaterialStdSteel
    {
      ASTM_A36 = 1,
      ASTM_A53GrB = 2,
      ASTM_A500GrB_Fy42 = 3,
      ASTM_A500GrB_Fy46 = 4,
      ASTM_A572Gr50 = 5,
      ASTM_A913Gr50 = 6,
      ASTM_A992_Fy50 = 7,
      CHINESE_Q235 = 8,
      CHINESE_Q345 = 9,
      INDIAN_Fe250 = 10,
      INDIAN_Fe345 = 11,
      EN100252_S235 = 12,
      EN100252_S275 = 13,
      EN100252_S355 = 14,
      EN100252_S450 = 15
    }

    public enum SapMaterialStdColdFormed
    {
      ASTM_A653SQGr33 = 1,
      ASTM_A653SQGr50 = 2
    }

    public enum SapMaterialStdAluminium
    {
      ALUM_6061_T6 = 1,
      ALUM_6063_T6 = 2,
      ALUM_5052_H34 = 3
    }

    /// <summary>
    /// getCSINames reads the Chinese and Indian names by their three-part layout of region, grade
    /// and weight, so that layout must be kept.
    /// </summary>
    public enum SapMaterialStdConcrete
    {
      FC3000_NORMALWEIGHT = 1,
      FC4000_NORMALWEIGHT = 2,
      FC5000_NORMALWEIGHT = 3,
      FC6000_NORMALWEIGHT = 4,
      FC3000_LIGHTWEIGHT = 5,
      FC4000_LIGHTWEIGHT = 6,
      FC5000_LIGHTWEIGHT = 7,
      FC6000_LIGHTWEIGHT = 8,
      CHINESE_C20_NORMALWEIGHT = 9,
      CHINESE_C30_NORMALWEIGHT = 10,
      CHINESE_C40_NORMALWEIGHT = 11,
      INDIAN_M15_NORMALWEIGHT = 12,
      INDIAN_M20_NORMALWEIGHT = 13,
      INDIAN_M25_NORMALWEIGHT = 14,
      INDIAN_M30_NORMALWEIGHT = 15,
      INDIAN_M35_NORMALWEIGHT = 16,
      INDIAN_M40_NORMALWEIGHT = 17,
      INDIAN_M45_NORMALWEIGHT = 18,
      INDIAN_M50_NORMALWEIGHT = 19,
      INDIAN_M55_NORMALWEIGHT = 20,
      INDIAN_M60_NORMALWEIGHT = 21,
      EN_C12_NORMALWEIGHT = 22,
      EN_C16_NORMALWEIGHT = 23,
      EN_C20_NORMALWEIGHT = 24,
      EN_C25_NORMALWEIGHT = 25,
      EN_C30_NORMALWEIGHT = 26,
      EN_C35_NORMALWEIGHT = 27,
      EN_C40_NORMALWEIGHT = 28,
      EN_C45_NORMALWEIGHT = 29,
      EN_C50_NORMALWEIGHT = 30,
      EN_C55_NORMALWEIGHT = 31,
      EN_C60_NORMALWEIGHT = 32,
      EN_C70_NORMALWEIGHT = 33,
      EN_C80_NORMALWEIGHT = 34,
      EN_C90_NORMALWEIGHT = 35
    }
    public enum SapMaterialStdRebar
    {
      ASTM_A615Gr40 = 1,
      ASTM_A615Gr60 = 2,
      ASTM_A615Gr75 = 3,
      ASTM_A706 = 4,
      CHINESE_HPB235 = 5,
      CHINESE_HRB335 = 6,
      CHINESE_HRB400 = 7
    }
    public enum SapMaterialStdTendon
    {
      ASTM_A416Gr250 = 1,
      ASTM_A416Gr270 = 2
    }
  }
}
