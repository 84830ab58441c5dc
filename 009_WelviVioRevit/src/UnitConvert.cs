/*
 * Converts between metric SI values and Revit's foot-based internal units with the single factor
 * of 0.3048 m per ft. Methods ending in Std divide by that factor, and methods ending in Internal
 * multiply by it, raised to the power that matches the quantity's dimension.
 */
using System;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>单位换算：Std 为 Revit 内部单位（英尺制），Internal 为内部公制（米、秒）</summary>
    public static class UnitConvert
    {
        private const double Foot = 0.3048;

        /// <summary>
        /// Example: 1 m gives about 3.2808 ft.
        /// </summary>
        public static double LengthToStd(double value) { return value / Foot; }
        public static double LengthToInternal(double value) { return value * Foot; }
        public static double VelocityToStd(double value) { return value / Foot; }
        public static double VelocityToInternal(double value) { return value * Foot; }
        /// <summary>
        /// Flow uses the cube of the factor: 1 m³/s is about 35.31 ft³/s.
        /// </summary>
        public static double FlowToStd(double value) { return value / (Foot * Foot * Foot); }
        public static double FlowToInternal(double value) { return value * Foot * Foot * Foot; }
        /// <summary>kg/(ft·s²) 换算为 Pa</summary>
        public static double PressureToInternal(double value) { return value / Foot; }

        /// <summary>显示单位的值换算为 Revit 内部单位</summary>
        public static double CovertToAPI(double value, DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_METERS: return value / Foot;
                case DisplayUnitType.DUT_CENTIMETERS: return value / (Foot * 100);
                // Example: 1000 mm gives 1000 / 304.8 ≈ 3.2808 ft.
                case DisplayUnitType.DUT_MILLIMETERS: return value / (Foot * 1000);
                case DisplayUnitType.DUT_DECIMAL_INCHES: return value / 12;
                case DisplayUnitType.DUT_SQUARE_METERS: return value / (Foot * Foot);
                case DisplayUnitType.DUT_CUBIC_METERS: return value / (Foot * Foot * Foot);
                case DisplayUnitType.DUT_DECIMAL_DEGREES: return value * Math.PI / 180;
                // Units without a case pass through unchanged.
                default: return value;
            }
        }

        /// <summary>保留 digits 位小数</summary>
        public static double Fix(double value, int digits) { return Math.Round(value, digits); }
    }
}
