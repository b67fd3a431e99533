// Stands in for the CAD host's geometry library: RhinoMath (angle and unit helpers).
using System;

namespace Rhino
{
    public static class RhinoMath
    {
        /// <summary>
        /// UnsetValue, SqrtEpsilon, DefaultAngleTolerance and IsValidDouble are internal here, so
        /// only this assembly sees them, whereas RhinoCommon makes them public.
        /// </summary>
        internal const double UnsetValue = -1.23432101234321e+308;
        public const double ZeroTolerance = 2.3283064365386963e-10;
        internal const double SqrtEpsilon = 1.490116119385000000e-8;
        internal const double DefaultAngleTolerance = Math.PI / 180.0;

        public static double ToRadians(double degrees) { return degrees * Math.PI / 180.0; }
        public static double ToDegrees(double radians) { return radians * 180.0 / Math.PI; }

        internal static bool IsValidDouble(double x) { return x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x); }

        /// <summary>Factor that converts a length in unit system <paramref name="from"/> to unit system <paramref name="to"/>.</summary>
        public static double UnitScale(UnitSystem from, UnitSystem to)
        {
            double a = MetersPerUnit(from), b = MetersPerUnit(to);
            return a > 0 && b > 0 ? a / b : 1.0;
        }

        static double MetersPerUnit(UnitSystem u)
        {
            switch (u)
            {
                case UnitSystem.Microns: return 1e-6;
                case UnitSystem.Millimeters: return 1e-3;
                case UnitSystem.Centimeters: return 1e-2;
                case UnitSystem.Meters: return 1.0;
                case UnitSystem.Kilometers: return 1e3;
                case UnitSystem.Mils: return 2.54e-5;
                case UnitSystem.Inches: return 0.0254;
                case UnitSystem.Feet: return 0.3048;
                case UnitSystem.Miles: return 1609.344;
                default: return 0.0;
            }
        }
    }
}
