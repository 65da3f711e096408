/*
 * Gathers the chosen meter's pipe and element sizes, thermal expansion coefficients and reference
 * temperatures from ConfigData, and applies the flow equations. The constructor selects the fields
 * by meter type, then sets Df and df in metres, grown from the reference temperature to the
 * flowing temperature. MassFlow and ExpansionFactor work only on these. Beta gives the β ratio,
 * taking a cone's from the open area around it. FluidClass builds a new Meter for each table, so
 * nothing carries over between runs.
 */
using System;

namespace MeterSizingProgram
{
    /// <summary>
    /// The chosen meter's sizes as entered, its diameters grown to the flowing temperature, and
    /// its ISO 5167 flow equation.
    /// </summary>
    internal class Meter
    {
        public string name;
        public string elementName;
        /// <summary>
        /// D and d as entered, in lengthUnit; the tables show these, while the equations use Df and
        /// df.
        /// </summary>
        public double D;
        public double d;
        public Units.LenghtUnits lengthUnit;
        public double pipeCoeff;
        public double elementCoeff;
        public Units.ThermalExpansionCoeffUnits pipeCoeffUnit;
        public Units.ThermalExpansionCoeffUnits elementCoeffUnit;
        public double pipeRefTemp;
        public double elementRefTemp;
        public Units.TemperatureUnits pipeRefTempUnit;
        public Units.TemperatureUnits elementRefTempUnit;
        // Diameters in metres at the flowing temperature.
        public double Df;
        public double df;
        /// <summary>
        /// Set once in the constructor; Beta, MassFlow and ExpansionFactor branch on it.
        /// </summary>
        MeterType type;

        public Meter(ConfigData data, double Tf_K)
        {
            type = data.Meter;
            // Each case fills the same fields. An orifice alone keeps separate units and reference
            // temperatures for pipe and element, and the cone's reference is fixed at 68 °F.
            switch (type)
            {
                case MeterType.SMART_CONE:
                    Set("SmartCone", "Cone OD", data.cone_D, data.cone_d, data.cone_D_unit);
                    pipeCoeff = data.cone_pipe_thermal_coeff;
                    elementCoeff = data.cone_thermal_coeff;
                    pipeCoeffUnit = elementCoeffUnit = data.cone_thermal_exp_coeff_units;
                    pipeRefTemp = elementRefTemp = 68.0;
                    pipeRefTempUnit = elementRefTempUnit = Units.TemperatureUnits.DEG_F;
                    break;
                case MeterType.VENTURI:
                    Set("Venturi", "Bore ID", data.venturi_D, data.venturi_d, data.venturi_D_unit);
                    pipeCoeff = data.venturi_pipe_thermal_coeff;
                    elementCoeff = data.venturi_thermal_coeff;
                    pipeCoeffUnit = elementCoeffUnit = data.venturi_thermal_exp_coeff_units;
                    pipeRefTemp = elementRefTemp = data.venturi_Bore_temp;
                    pipeRefTempUnit = elementRefTempUnit = data.venturi_Bore_temp_unit;
                    break;
                case MeterType.ORIFICE:
                    Set("Orifice", "Orifice ID", data.orifice_D, data.orifice_d, data.orifice_D_unit);
                    pipeCoeff = data.orifice_pipe_thermal_coeff;
                    elementCoeff = data.orifice_orifice_thermal_coeff;
                    pipeCoeffUnit = data.orifice_pipe_thermal_coeff_units;
                    elementCoeffUnit = data.orifice_orifice_thermal_coeff_units;
                    pipeRefTemp = data.orifice_pipe_temp;
                    pipeRefTempUnit = data.orifice_pipe_temp_unit;
                    elementRefTemp = data.orifice_orifice_temp;
                    elementRefTempUnit = data.orifice_orifice_temp_unit;
                    break;
                // Any other type is set up as a pitot tube with no element: d is 0, and the
                // element data repeat the pipe's.
                default:
                    Set("Pitot Tube", "", data.pitot_D, 0.0, data.pitot_D_unit);
                    pipeCoeff = elementCoeff = data.pitot_pipe_thermal_coeff;
                    pipeCoeffUnit = elementCoeffUnit = data.pitot_thermal_exp_coeff_units;
                    pipeRefTemp = elementRefTemp = data.pitot_ref_temp;
                    pipeRefTempUnit = elementRefTempUnit = data.pitot_ref_temp_unit;
                    break;
            }
            // Entered size × metres per length unit × thermal growth factor: 100 mm with α 9.25e-6
            // per °F, referenced at 68 °F and flowing at 168 °F, gives 0.1 × 1.000925 = 0.1000925
            // m.
            Df = D * Units.LengthMetres(lengthUnit) * Expansion(pipeCoeff, pipeCoeffUnit, pipeRefTemp, pipeRefTempUnit, Tf_K);
            df = d * Units.LengthMetres(lengthUnit) * Expansion(elementCoeff, elementCoeffUnit, elementRefTemp, elementRefTempUnit, Tf_K);
        }

        void Set(string meterName, string element, double pipeID, double elementSize, Units.LenghtUnits unit)
        {
            name = meterName;
            elementName = element;
            D = pipeID;
            d = elementSize;
            lengthUnit = unit;
        }

        /// <summary>
        /// 1 + α (Tf − Tref), with the temperatures in °F or °C as α is per °F or per °C.
        /// </summary>
        static double Expansion(double alpha, Units.ThermalExpansionCoeffUnits unit, double Tref, Units.TemperatureUnits TrefUnit, double Tf_K)
        {
            // α per °F uses the °F scale and any other unit the °C scale; only the temperature
            // difference enters, so the scale offset cancels.
            Units.TemperatureUnits scale = unit == Units.ThermalExpansionCoeffUnits.IN_IN_F ? Units.TemperatureUnits.DEG_F : Units.TemperatureUnits.DEG_C;
            return 1.0 + alpha * (Units.ConvertTemperature(Tf_K, Units.TemperatureUnits.DEG_K, scale) - Units.ConvertTemperature(Tref, TrefUnit, scale));
        }

        /// <summary>
        /// A cone's β is that of the bore with the open area left around the cone.
        /// </summary>
        public double Beta(double pipe, double element)
        {
            // Cone: sqrt(D² − d²)/D, so D 4 and d 3 give sqrt(7)/4 ≈ 0.661; every other meter uses
            // d/D.
            if (type == MeterType.SMART_CONE)
                return Math.Sqrt(pipe * pipe - element * element) / pipe;
            return element / pipe;
        }

        /// <summary>
        /// Mass flow in kg/s for density rho (kg/m3) and differential pressure dp (Pa).
        /// </summary>
        public double MassFlow(double Cd, double Y, double rho, double dp)
        {
            // Pitot: Cd × pipe area × sqrt(2 ρ Δp), with no β or expansion term.
            double pipeArea = Math.PI / 4.0 * Df * Df;
            if (type == MeterType.PITOT)
                return Cd * pipeArea * Math.Sqrt(2.0 * rho * dp);
            double beta = Beta(Df, df);
            // For a cone, pipe area × β² equals the area of the annulus left by D² − d²; other
            // elements use the bore area.
            double area = type == MeterType.SMART_CONE ? pipeArea * beta * beta : Math.PI / 4.0 * df * df;
            // C Y / sqrt(1 − β⁴) × A × sqrt(2 ρ Δp); with ρ in kg/m3, Δp in Pa and areas in m²,
            // the result is in kg/s.
            return Cd * Y / Math.Sqrt(1.0 - Math.Pow(beta, 4)) * area * Math.Sqrt(2.0 * rho * dp);
        }

        /// <summary>
        /// Expansion factor for dp and the upstream pressure p1 (both Pa) and isentropic exponent k.
        /// </summary>
        public double ExpansionFactor(double dp, double p1, double k)
        {
            double beta4 = Math.Pow(Beta(Df, df), 4);
            // tau is the pressure ratio across the element, downstream over upstream.
            double tau = 1.0 - dp / p1;
            switch (type)
            {
                case MeterType.SMART_CONE:
                    return 1.0 - (0.649 + 0.696 * beta4) * dp / (k * p1);
                case MeterType.VENTURI:
                    // dp must be above zero here, since at tau 1 the final ratio is zero over
                    // zero; DP_Table starts at 10 % of the maximum.
                    double tau2k = Math.Pow(tau, 2.0 / k);
                    return Math.Sqrt(k * tau2k / (k - 1.0) * (1.0 - beta4) / (1.0 - beta4 * tau2k) * (1.0 - Math.Pow(tau, (k - 1.0) / k)) / (1.0 - tau));
                case MeterType.ORIFICE:
                    return 1.0 - (0.351 + 0.256 * beta4 + 0.93 * beta4 * beta4) * (1.0 - Math.Pow(tau, 1.0 / k));
                // Pitot tubes and any other type get a Y of 1.
                default:
                    return 1.0;
            }
        }
    }
}
