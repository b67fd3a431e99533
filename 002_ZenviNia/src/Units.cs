/*
 * Maps unit enums to numeric scale factors and turns unit names and Rhino unit systems into those
 * enums. The static arrays are indexed by an enum's ordinal, so each factor getter casts its enum
 * to int and reads the matching slot, and array order must follow enum member order. The length
 * and force parsers fall back to a default unit instead of failing, and getForce writes into the
 * shared static arrays. An instance only stores one chosen unit per quantity.
 */
using System;

namespace ZenviNia
{
    public class Units
    {
        /// <summary>
        /// MetreToFeet is derived from FeetToMetre, which is already set because static
        /// initializers run in textual order, giving 1 / 0.3048 ≈ 3.28084. dLengthFactor below
        /// reads MetreToFeet, so it must stay declared after this line.
        /// </summary>
        public static double FeetToMetre = 0.3048, MetreToFeet = 1 / FeetToMetre;
        /// <summary>
        /// The names follow Force order, plus a sixth, empty slot that getForce overwrites with an
        /// unrecognised unit name.
        /// </summary>
        private static string[] strForce = new string[] { "N", "kN", "MN", "lbf", "kip", "" };
        /// <summary>
        /// Each entry is how many of that unit make one newton. For example, index 1 (kN) is 0.001
        /// and index 3 (lbf) is about 0.2248.
        /// </summary>
        internal static double[] dForceFactor = new double[] { 1, 0.001, 0.000001, 0.22480894387, 0.00022480894387, 0 };
        internal static double[] dMomentFactor = new double[] { 1, 1000, 0.001, 0.73756214728, 8.8507457676, 0.0088507457676, 0 };
        internal static double[] dMomentPerLengthFactor = new double[] { 1, 1, 0.001, 0.22480894387, 0.22480894387, 0.00022480894387, 0 };
        private static string[] strLength = new string[] { "m", "cm", "mm", "ft", "inch", "" };
        /// <summary>
        /// These are units per metre in Length order: 1 m = 100 cm = 1000 mm ≈ 3.28 ft ≈ 39.37
        /// inch. The trailing 0 pairs with the empty name in strLength.
        /// </summary>
        internal static double[] dLengthFactor = new double[] { 1, 100, 1000, MetreToFeet, 39.3708, 0 };
        internal static double[] dAreaFactor = new double[] { 1, 1000000, 10.7639111056, 39.3708 * 39.3708, 1.19599005 };
        internal static double[] dVolumeFactor = new double[] { 1, 1000000, 1000000000, 1.30795062, 35.3146667, 61023.7441, 1000, 264.172052 };
        internal static double[] dMassFactor = new double[] { 1, 0.001, 0.000001, 1000, 2.20462262185, 0.000984207, 0.0685401 };
        internal static double[] dTemperatureFactor = new double[] { 1, 1, 0.55555, 1 };
        internal static double[] dStressFactor = new double[] { 1, 0.001, 0.000001, 0.000000001, 1, 0.000001, 1.4503773800721813e-07, 0.00014503773800721815, 0.020884417972831127, 1.4503773800721813e-07, 1, 2.0884417972831127e-05 };
        /// <summary>
        /// Unlike the force factors, these run the other way: each entry is the number of newtons
        /// per metre in one of that unit. For example, 1 pound per inch ≈ 175.13 N/m and 1 kip per
        /// foot ≈ 14594 N/m.
        /// </summary>
        internal static double[] dForcePerLengthFactor = new double[] { 1, 1000, 175.13, 14.59389, 175130, 14594 };
        internal Force force;
        internal Length lengthLarge;
        internal Length lengthSmall;
        internal Length lengthSect;
        internal Mass mass;
        internal Stress stress;
        internal Time time;
        internal Temperature temp;
        internal Acceleration accel;
        internal UnitScheme scheme;
        /// <summary>
        /// Each getter casts the enum to its ordinal and indexes the array, so Force.kip is 4 and
        /// yields 0.00022480894387. An ordinal past the array's end throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static double getForceUnitFactor(Force f) { return dForceFactor[(int)f]; }
        public static double getMomentUnitFactor(Moment m) { return dMomentFactor[(int)m]; }
        public static double getMomentPerLengthUnitFactor(MomentPerLength m) { return dMomentPerLengthFactor[(int)m]; }
        public static double GetPressureUnitFactor(Stress s) { return dStressFactor[(int)s]; }
        public static double getForcePerLengthUnitFactor(ForcePerLength s) { return dForcePerLengthFactor[(int)s]; }
        public static double getMassFactor(Mass m) { return dMassFactor[(int)m]; }
        /// <summary>
        /// Only centimetres, inches, millimetres and feet map to their own Length. Every other
        /// Rhino unit system, including any without a case, falls back to metres without any
        /// rescaling.
        /// </summary>
        internal static Length getDimension(Rhino.UnitSystem us)
        {
            switch(us)
            {
                case Rhino.UnitSystem.Centimeters:
                    return Length.cm;
                case Rhino.UnitSystem.Inches:
                    return Units.Length.inch;
                case Rhino.UnitSystem.Millimeters:
                    return Units.Length.mm;
                case Rhino.UnitSystem.Feet:
                    return Units.Length.ft;
                case Rhino.UnitSystem.None:
                case Rhino.UnitSystem.Microns:
                case Rhino.UnitSystem.Mils:
                case Rhino.UnitSystem.Meters:
                case Rhino.UnitSystem.Kilometers:
                case Rhino.UnitSystem.Miles:
                    return Length.m;
            }
            return Length.m;
        }
        internal static ZenviNia.Ifc.IfcUnitAssignment.Length getDimensionIFC(Rhino.UnitSystem us)
        {
            switch (us)
            {
                case Rhino.UnitSystem.Centimeters:
                    return ZenviNia.Ifc.IfcUnitAssignment.Length.Centimetre;
                case Rhino.UnitSystem.Inches:
                    return ZenviNia.Ifc.IfcUnitAssignment.Length.Inch;
                case Rhino.UnitSystem.Millimeters:
                    return ZenviNia.Ifc.IfcUnitAssignment.Length.Millimetre;
                case Rhino.UnitSystem.Feet:
                    return ZenviNia.Ifc.IfcUnitAssignment.Length.Foot;
                case Rhino.UnitSystem.None:
                case Rhino.UnitSystem.Microns:
                case Rhino.UnitSystem.Mils:
                case Rhino.UnitSystem.Meters:
                case Rhino.UnitSystem.Kilometers:
                case Rhino.UnitSystem.Miles:
                    return ZenviNia.Ifc.IfcUnitAssignment.Length.Metre;
            }
            return ZenviNia.Ifc.IfcUnitAssignment.Length.Metre;
        }
        public static double getLengthUnitFactor(Length l) { return dLengthFactor[(int)l]; }
        public static double getAreaUnitFactor(Area a) { return dAreaFactor[(int)a]; }
        public static double getVolumeUnitFactor(Volume v) { return dVolumeFactor[(int)v]; }
        public Units() { }
        /// <summary>
        /// time, accel and scheme are not set here, so they keep their first enum member: s, ms2
        /// and SchemeA.
        /// </summary>
        public Units(Force forceUnit, Length lengthLarge, Length lengthSmall, Length lengthSect, Stress stress, Mass mass, Temperature temp)
        {
            this.force = forceUnit;
            this.lengthLarge = lengthLarge;
            this.lengthSmall = lengthSmall;
            this.lengthSect = lengthSect;
            this.stress = stress;
            this.mass = mass;
            this.temp = temp;
        }
        public override string ToString()
        {
            return "Base length: " + this.lengthLarge.ToString() + ", Forces: " + force.ToString() + ", Stress: " + stress.ToString() + ", Mass: " + mass.ToString();
        }
        internal static Length getLength(string strUnit, double factor)
        {
            // GetUpperBound(0) is 5, so the loop tests only indices 0 to 3 (m, cm, mm, ft),
            // case-insensitively. "inch" is checked below, and an empty or unknown name ends at
            // metres. The factor argument is not used.
            for (int i = 0; i < strLength.GetUpperBound(0) - 1; i++)
            {
                if (string.Compare(strUnit, strLength[i], true) == 0)
                    return (Length)i;
            }
            if (string.Compare(strUnit, "inch", true) == 0)
                return Length.inch;
            if (string.Compare(strUnit, "foot", true) == 0)
                return Length.ft;
            if (string.Compare(strUnit, "feet", true) == 0)
                return Length.ft;
            return Length.m;
        }
        internal static Force getForce(string strUnit, double factor)
        {
            int i = 0;
            // The loop tests the five named units. With no match, i ends at 5, so the name and
            // factor go into the last slot of the shared arrays and kN is returned.
            for (; i < strForce.GetUpperBound(0); i++)
            {
                if (string.Compare(strUnit, strForce[i], true) == 0)
                    return (Force)i;
            }
            strForce[i] = strUnit;
            dForceFactor[i] = factor;
            return Force.kN;
        }
        internal static Stress getStress(string strUnit, double factor)
        {
            try
            {
                // Enum.Parse here is case-sensitive and also accepts a numeric string, so "MPa"
                // and "2" both give MPa. Null, empty or unknown names throw and are mapped to
                // user, and the factor argument is not used.
                return (Stress)Enum.Parse(typeof(Stress), strUnit);
            }
            catch (Exception e) { }
            return Stress.user;
        }
        public static double getXformUnitToSI(string strUnit)
        {
            // Returns metres per unit for mm, cm, ft and in, matched case-insensitively after
            // trimming. "inch" or any other non-empty name is reported and treated as metres,
            // while an empty name gives 1 with no message.
            string strUnitNoSpace = strUnit.Trim();
            double dFactor = 1;
            if (string.Compare(@"mm", strUnitNoSpace, true) == 0)
                dFactor = 0.001;
            if (string.Compare(@"cm", strUnitNoSpace, true) == 0)
                dFactor = 0.01;
            if (string.Compare(@"ft", strUnitNoSpace, true) == 0)
                dFactor = FeetToMetre;
            if (string.Compare(@"in", strUnitNoSpace, true) == 0)
                dFactor = 0.0254;
            if (dFactor == 1 && string.Compare("", strUnitNoSpace, true) != 0)
                valleBex.printMessage("Assuming" + strUnitNoSpace + " is in meters");
            return dFactor;
        }
        public enum Acceleration { ms2, cms2, mms2, fts2, ins2, g, pg, mg, Gal, user }
        public enum Area { m2, mm2, ft2, inch2, yd2 }
        public enum Force { N, kN, MN, lbf, kip }
        public enum ForcePerLength { NewtonPerMetre, KiloNewtonPerMetre, PoundsPerInch, PoundsPerFoot, KipPerInch, KipPerFoot }
        public enum Length { m, cm, mm, ft, inch }
        public enum Mass { kg, t, kt, g, lb, ton, slug }
        public enum Moment { Nm, Nmm, kNm, lbfFt, lbfIn, kipIn, user }
        public enum MomentPerLength { NmPERm, NmmPERmm, kNmPERm, lbfFtPerFt, lbfInPerIn, kipInPerIn, user }
        public enum Stress { Pa, kPa, MPa, GPa, Nm2, Nmm2, kipin2, PSI, PSF, ksi, user, ksf }
        public enum Temperature { K, C, F, user }
        public enum Time { s, ms, min, h, d, user }
        public enum Volume { m3, cm3, mm3, yd3, ft3, inch3, litre, USgallon }
        internal enum UnitScheme { SchemeA, SchemeB, SchemeC, SchemeD, SchemeE, SchemeF, SchemeG, SchemeH, SchemeI }
    }
}
