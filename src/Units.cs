/*
 * Converts pressures, temperatures, densities, heat values, differential pressures and viscosities
 * between the enum units, and gives each unit's display symbol. Each conversion goes through one
 * base unit, so any pair of units works with one table or formula. Several lookups index an array
 * by the enum's integer value, so the enum order and the array order must stay in step.
 */
using System;

namespace MeterSizingProgram
{
    /// <summary>
    /// Unit enums and conversions. The member order of each enum is the item order of its combo
    /// boxes, because the form casts combo indexes straight to these enums.
    /// </summary>
    public static class Units
    {
        /// <summary>
        /// The explicit MPAG = 5 leaves value 4 unused. pressureSymbols keeps an empty entry at
        /// index 4 so its indexes still line up, and subtracting MPAG from a gauge unit gives the
        /// absolute unit of the same scale.
        /// </summary>
        public enum PressureUnits { MPAA, PSIA, BARA, KGCM2A, MPAG = 5, PSIG, BARG, KGCM2G }
        /// <summary>
        /// ConvertTemperature and getTemperatureUnitSymbol both depend on this order, the second
        /// through an array indexed by the enum value.
        /// </summary>
        public enum TemperatureUnits { DEG_C, DEG_R, DEG_F, DEG_K }
        public enum ViscosityUnits { PA_S, CP }
        public enum DensityUnits { KG_M3, LB_FT3 }
        public enum HeatValUnits { BTU_FT3, MJ_M3 }
        public enum LenghtUnits { INCH, MM }
        public enum ThermalExpansionCoeffUnits { MM_MM_C, IN_IN_F }
        /// <summary>
        /// dpPa and getDPUnitSymbol are indexed by this order.
        /// </summary>
        public enum DPUnits { IN_H2O, KPA, MBAR }
        public enum FlowrateUnits { SCFH, SM3_H, ACFH, AM3_H, LB_H, KG_H }

        // MPa per unit, in PressureUnits order for the absolute units; the gauge units add 5.
        static readonly double[] pressureMPa = { 1.0, 0.006894757, 0.1, 0.0980665 };
        /// <summary>
        /// This is indexed directly by (int)unit over all nine values, including the gap at 4.
        /// </summary>
        static readonly string[] pressureSymbols = { "MPa(a)", "psia", "bar(a)", "kgf/cm²(a)", "", "MPa(g)", "psig", "bar(g)", "kgf/cm²(g)" };
        // Pa per unit; inches of water at 60 °F.
        static readonly double[] dpPa = { 248.84, 1000.0, 100.0 };

        /// <summary>
        /// One lb/ft³ is this many kg/m³, so ConvertDensity multiplies by it when going from
        /// LB_FT3.
        /// </summary>
        public const double KG_M3_PER_LB_FT3 = 16.018463;
        public const double MJ_M3_PER_BTU_FT3 = 0.03725895;

        /// <summary>
        /// Gauge pressures are the absolute pressure less atmMPa, the atmosphere in MPa.
        /// </summary>
        public static double ConvertPressure(double value, PressureUnits from, PressureUnits to, double atmMPa)
        {
            // Both sides convert to absolute MPa first. Example: 1500 psig with atmMPa 0.101325
            // gives 1500 × 0.006894757 + 0.101325 = 10.44346 MPa.
            double mpa = from >= PressureUnits.MPAG ? value * pressureMPa[from - PressureUnits.MPAG] + atmMPa : value * pressureMPa[(int)from];
            // The gauge target takes off the atmosphere before scaling. Continuing the example,
            // 10.44346 MPa to PSIA gives 1514.696.
            return to >= PressureUnits.MPAG ? (mpa - atmMPa) / pressureMPa[to - PressureUnits.MPAG] : mpa / pressureMPa[(int)to];
        }

        public static double ConvertTemperature(double value, TemperatureUnits from, TemperatureUnits to)
        {
            // Kelvin is the common step. For example, 70 °F becomes (70 + 459.67) × 5/9 = 294.261
            // K.
            double kelvin;
            switch (from)
            {
                case TemperatureUnits.DEG_C: kelvin = value + 273.15; break;
                case TemperatureUnits.DEG_R: kelvin = value * 5.0 / 9.0; break;
                case TemperatureUnits.DEG_F: kelvin = (value + 459.67) * 5.0 / 9.0; break;
                // The default branch handles DEG_K, so the value passes through unchanged.
                default: kelvin = value; break;
            }
            switch (to)
            {
                case TemperatureUnits.DEG_C: return kelvin - 273.15;
                case TemperatureUnits.DEG_R: return kelvin * 9.0 / 5.0;
                case TemperatureUnits.DEG_F: return kelvin * 9.0 / 5.0 - 459.67;
                default: return kelvin;
            }
        }

        public static double ConvertDensity(double value, DensityUnits from, DensityUnits to)
        {
            // With only two units, anything other than a same-unit call is decided by the
            // direction of from alone.
            if (from == to) return value;
            return from == DensityUnits.LB_FT3 ? value * KG_M3_PER_LB_FT3 : value / KG_M3_PER_LB_FT3;
        }

        public static double ConvertHeatValue(double value, HeatValUnits from, HeatValUnits to)
        {
            if (from == to) return value;
            return from == HeatValUnits.BTU_FT3 ? value * MJ_M3_PER_BTU_FT3 : value / MJ_M3_PER_BTU_FT3;
        }

        public static double ConvertDP(double value, DPUnits from, DPUnits to)
        {
            // No same-unit check is needed because the ratio is then 1. Example: 250 inH2O to kPa
            // gives 250 × 248.84 / 1000 = 62.21.
            return value * dpPa[(int)from] / dpPa[(int)to];
        }

        public static double ConvertViscosity(double value, ViscosityUnits from, ViscosityUnits to)
        {
            if (from == to) return value;
            // One cP is 0.001 Pa·s.
            return from == ViscosityUnits.CP ? value / 1000.0 : value * 1000.0;
        }

        /// <summary>
        /// Metres per unit of length.
        /// </summary>
        public static double LengthMetres(LenghtUnits unit)
        {
            // Every unit other than INCH is treated as millimetres.
            return unit == LenghtUnits.INCH ? 0.0254 : 0.001;
        }

        public static string getDensityUnitSymbol(DensityUnits unit)
        {
            return unit == DensityUnits.KG_M3 ? "kg/m³" : "lb/ft³";
        }

        public static string getViscosityUnitSymbol(ViscosityUnits unit)
        {
            return unit == ViscosityUnits.PA_S ? "Pa·s" : "cP";
        }

        public static string getHeatValUnitSymbol(HeatValUnits unit)
        {
            return unit == HeatValUnits.BTU_FT3 ? "BTU/ft³" : "MJ/m³";
        }

        public static string getPressureUnitSymbol(PressureUnits unit)
        {
            return pressureSymbols[(int)unit];
        }

        public static string getTemperatureUnitSymbol(TemperatureUnits unit)
        {
            // The array is built on every call and follows the TemperatureUnits order.
            return new[] { "°C", "°R", "°F", "K" }[(int)unit];
        }

        public static string getLengthUnitSymbol(LenghtUnits unit)
        {
            return unit == LenghtUnits.INCH ? "inch" : "mm";
        }

        public static string getThermalExpansionUnitSymbol(ThermalExpansionCoeffUnits unit)
        {
            return unit == ThermalExpansionCoeffUnits.MM_MM_C ? "mm/mm-°C" : "in/in-°F";
        }

        public static string getDPUnitSymbol(DPUnits unit)
        {
            return new[] { "inH2O", "kPa", "mbar" }[(int)unit];
        }

        public static string getFlowrateUnitSymbol(FlowrateUnits unit)
        {
            // The entries follow the FlowrateUnits order.
            return new[] { "SCFH", "Sm³/h", "ACFH", "Am³/h", "lb/h", "kg/h" }[(int)unit];
        }
    }
}
