/*
 * Describes a steel material and creates it in a SAP model when BakeToSap is called. The elastic
 * constants and density come from the SapMaterial base class and are converted with the length
 * factor m1 and the force factor m2 before they are sent.
 */
using System;

namespace ZenviNia.Structure.SAP
{
    public class SapMaterialSteel : SapMaterial
    {
        public enum StressStrainHysteresis { Elastic, Kinematic, Takeda }
        internal StressStrainHysteresis mStressStrainHysteresis = StressStrainHysteresis.Kinematic;
        internal double mTempDependent = 0, mFy = 0, mFu = 0, mEffFy = 0, mEffFu = 0;
        internal bool mSSCheckUsingSteelInfo = false;
        internal double mSSStrainAtHardening = 0, mSSStrainAtMaxStress = 0, mSSStrainAtRupture = 0, mSSFinalSlope = 0;
        public SapMaterialSteel() : base() { }
        public SapMaterialSteel(int id, string Name, double E, double ν, double G, double ρ, double α, double DampingRatio) : base(id, Name, E, ν, G, ρ, α, DampingRatio) { }
        /// <summary>
        /// Splits a comma-separated definition and hands the pieces to parseFields.
        /// </summary>
        public static  new SapMaterial Parse(string str)
        {
            string[] strs = str.Split(',');
            return parseFields(strs);
        }
        internal override bool BakeToSap(CSiAPIv1.cSapModel model, double m1, double m2, StructureAnalysisModel.BakeFactory factory)
        {
            double fy = 0, fu = 0, effyfactor = 0, effyfu = 0, strainAtHardening = 0, strainAtMaxStress = 0, strainAtRupture = 0, finalSlope = 0;
            int uniaxial = 0, biaxial = 0;
            // A zero return means a steel material with this name already exists, so the method
            // leaves it unchanged and reports success.
            if (model.PropMaterial.GetOSteel_1(Name, ref fy, ref fu, ref effyfactor, ref effyfu, ref uniaxial, ref biaxial, ref strainAtHardening, ref strainAtMaxStress, ref strainAtRupture, ref finalSlope, 0) == 0)
                return true;
            // mColor is converted to the integer colour form that SetMaterial takes.
            int color = valleBex.ToRGB(mColor);
            model.PropMaterial.SetMaterial(Name, CSiAPIv1.eMatType.Steel, color, mDescription, "");
            // E is a stress, force over length squared, so it is scaled by m2/m1²; for example m1
            // = 1000 and m2 = 1 divide E by one million. Poisson's ratio and the thermal
            // coefficient are passed unscaled.
            model.PropMaterial.SetMPIsotropic(Name, mE * m2 / m1 / m1, mPoisson, mThermalCoefficient, 0);
            // The 2 selects the mass-per-volume form, so mDensity is passed as a mass density, not
            // a weight, scaled by m2 and over m1 to the fourth (a mass is force times time squared
            // over length).
            model.PropMaterial.SetWeightAndMass(Name, 2, mDensity * m2 / m1 / m1 / m1 / m1, 0);
            return true;
        }
        public static SapMaterial parseFields(string[] fields)
        {
            string name = fields[0];
            return null;
        }
    }
}
