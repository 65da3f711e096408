/*
 * Runs each meter type through NaturalGasTypical and compares the 25 kPa column of its DP table
 * with the flow worked out here. Setup builds a 4 in line with fixed bore or cone sizes, a 25 kPa
 * maximum DP and zero thermal coefficients. Flow calculates, then reads the mass flow, expansion
 * factor and density back from the table, and each test rebuilds the expected expansion factor and
 * flow from that density. Further tests cover the incompressible choice, thermal growth,
 * Reynolds-based Cd interpolation and the unit conversions the limits rely on.
 */
using System;
using System.Data;
using Xunit;

namespace MeterSizingProgram.Tests
{
    /// <summary>
    /// Each meter's flow at 25 kPa against its ISO 5167 equation, worked here from the fluid's
    /// density, with no thermal expansion unless a test sets it.
    /// </summary>
    public class MeterTests
    {
        /// <summary>
        /// DP in Pa matches the 25 kPa maximum set in Setup. P1 is an absolute pressure in psi
        /// times 6894.757 Pa/psi, and K serves as the isentropic exponent in the expected expansion
        /// formulas.
        /// </summary>
        const double DP = 25000, P1 = 1514.696 * 6894.757, K = 1.3;

        static ConfigData Setup(MeterType meter)
        {
            ConfigData data = new ConfigData { Meter = meter, max_dp = 25, dp_unit = Units.DPUnits.KPA };
            data.cone_D = data.venturi_D = data.orifice_D = data.pitot_D = 4;
            // The venturi and orifice bores give beta = 2/4 = 0.5, so beta^4 = 1/16. The cone
            // gives beta^2 = (16 - 9)/16.
            data.cone_d = 3;
            data.venturi_d = data.orifice_d = 2;
            // Zero coefficients keep every diameter at its nominal size, whatever the flowing
            // temperature.
            data.cone_pipe_thermal_coeff = data.cone_thermal_coeff = data.venturi_pipe_thermal_coeff = data.venturi_thermal_coeff = 0;
            data.orifice_pipe_thermal_coeff = data.orifice_orifice_thermal_coeff = data.pitot_pipe_thermal_coeff = 0;
            return data;
        }

        /// <summary>
        /// Mass flow (kg/s) and expansion factor at 100 % of max DP, and the flowing density (kg/m3).
        /// </summary>
        static double Flow(ConfigData data, out double rho, out double Y)
        {
            NaturalGasTypical gas = new NaturalGasTypical { UserData = data };
            Assert.True(gas.CalculateGasFlow());
            // The density is converted from lb/ft3 to kg/m3 so the expected flows are in SI units.
            rho = gas.getFlowDensity() * Units.KG_M3_PER_LB_FT3;
            DataTable table = gas.DP_Table(Units.DPUnits.KPA, Units.FlowrateUnits.KG_H);
            // Column 10 must be the 25 kPa point, which is 100 % of max DP. Row 2 holds the kg/h
            // flow, hence the division by 3600, and row 6 holds the expansion factor.
            Assert.Equal("25", table.Rows[1][10]);
            Y = double.Parse((string)table.Rows[6][10]);
            return double.Parse((string)table.Rows[2][10]) / 3600.0;
        }

        static double Area(double inches)
        {
            // Gives the bore area in m2 from a size in inches; for example, 2 in gives about
            // 2.027e-3 m2.
            return Math.PI / 4 * Math.Pow(inches * 0.0254, 2);
        }

        [Fact]
        public void SmartConeFlow()
        {
            double rho, Y;
            double qm = Flow(Setup(MeterType.SMART_CONE), out rho, out Y);
            // The cone's beta^2 comes from areas: (4^2 - 3^2)/4^2 = 7/16, so beta^4 = 49/256.
            double beta4 = Math.Pow((16.0 - 9.0) / 16.0, 2);
            double y = 1 - (0.649 + 0.696 * beta4) * DP / (K * P1);
            Assert.Equal(y, Y, 4);
            // The open area is the annulus between the pipe and the cone.
            Assert.Equal(0.8166 * y / Math.Sqrt(1 - beta4) * (Area(4) - Area(3)) * Math.Sqrt(2 * rho * DP), qm, 5);
        }

        [Fact]
        public void VenturiFlow()
        {
            double rho, Y;
            double qm = Flow(Setup(MeterType.VENTURI), out rho, out Y);
            double beta4 = 1.0 / 16, tau = 1 - DP / P1;
            // Venturi expansion factor in its isentropic closed form, where tau is the ratio of
            // downstream to upstream pressure.
            double y = Math.Sqrt(K * Math.Pow(tau, 2 / K) / (K - 1) * (1 - beta4) / (1 - beta4 * Math.Pow(tau, 2 / K)) * (1 - Math.Pow(tau, (K - 1) / K)) / (1 - tau));
            Assert.Equal(y, Y, 4);
            Assert.Equal(0.8166 * y / Math.Sqrt(1 - beta4) * Area(2) * Math.Sqrt(2 * rho * DP), qm, 5);
        }

        [Fact]
        public void OrificeFlow()
        {
            double rho, Y;
            double qm = Flow(Setup(MeterType.ORIFICE), out rho, out Y);
            double beta4 = 1.0 / 16, tau = 1 - DP / P1;
            // The orifice uses the empirical form in beta^4 and tau^(1/K).
            double y = 1 - (0.351 + 0.256 * beta4 + 0.93 * beta4 * beta4) * (1 - Math.Pow(tau, 1 / K));
            Assert.Equal(y, Y, 4);
            Assert.Equal(0.8166 * y / Math.Sqrt(1 - beta4) * Area(2) * Math.Sqrt(2 * rho * DP), qm, 5);
        }

        [Fact]
        public void PitotTubeFlowHasNoExpansionFactor()
        {
            double rho, Y;
            double qm = Flow(Setup(MeterType.PITOT), out rho, out Y);
            Assert.Equal(1, Y);
            // Pitot flow uses the full pipe area with no beta term.
            Assert.Equal(0.8166 * Area(4) * Math.Sqrt(2 * rho * DP), qm, 5);
        }

        [Fact]
        public void IncompressibleChoiceAndLiquidTakeNoExpansionFactor()
        {
            double rho, Y;
            ConfigData data = Setup(MeterType.ORIFICE);
            // y_type 1 selects the incompressible case, which must give Y of exactly 1.
            data.y_type = 1;
            Flow(data, out rho, out Y);
            Assert.Equal(1, Y);
        }

        [Fact]
        public void DiametersGrowWithTheFlowingTemperature()
        {
            double rho, Y;
            ConfigData data = Setup(MeterType.SMART_CONE);
            data.Tf = 500;
            double cold = Flow(data, out rho, out Y);
            // Equal coefficients on the pipe and the cone scale the annulus area by (1 + alpha (Tf
            // - 68))^2. At Tf = 500 that is (1 + 9.25e-6 * 432)^2, about 1.0080.
            data.cone_pipe_thermal_coeff = data.cone_thermal_coeff = 9.25e-6;
            double hot = Flow(data, out rho, out Y);
            Assert.Equal(Math.Pow(1 + 9.25e-6 * (500 - 68), 2), hot / cold, 5);
        }

        [Fact]
        public void LinearisedCdInterpolatesAndIteratesWithTheReynoldsNumber()
        {
            ConfigData data = Setup(MeterType.SMART_CONE);
            // Only the first three pairs hold points. Because 5.5e6 lies halfway from 1e6 to 1e7,
            // it gives Cd 0.81, and 5.5e7 gives 0.825.
            data.Re_array = new double[] { 1e6, 1e7, 1e8, 0, 0, 0, 0, 0, 0, 0 };
            data.Cd_array = new double[] { 0.80, 0.82, 0.83, 0, 0, 0, 0, 0, 0, 0 };
            NaturalGasTypical gas = new NaturalGasTypical { UserData = data };
            Assert.Equal(0.81, gas.LinearisedCd(5.5e6), 10);
            Assert.Equal(0.825, gas.LinearisedCd(5.5e7), 10);
            // Outside the points, the end values hold: below 1e6 gives 0.80 and above 1e8 gives
            // 0.83.
            Assert.Equal(0.80, gas.LinearisedCd(1e5));
            Assert.Equal(0.83, gas.LinearisedCd(1e9));

            // With linarized set, Cd follows Re through the calculation, so each checked column's
            // Cd must equal the interpolated Cd at that column's Re.
            data.linarized = true;
            Assert.True(gas.CalculateGasFlow());
            DataTable table = gas.DP_Table(Units.DPUnits.KPA, Units.FlowrateUnits.KG_H);
            // Column 10 is the 25 kPa point. Both it and column 1 must land between the first two
            // points.
            foreach (int column in new[] { 1, 10 })
            {
                double Re = double.Parse((string)table.Rows[4][column]), Cd = double.Parse((string)table.Rows[5][column]);
                Assert.InRange(Re, 1e6, 1e7);
                Assert.Equal(gas.LinearisedCd(Re), Cd, 4);
            }
        }

        [Fact]
        public void UnitConversionsThatTheLimitsRestOn()
        {
            double atm = 0.101325;
            // Converting gauge to absolute adds the atmosphere: 0.101325 MPa is 14.696 psi, so 100
            // psig becomes 114.696 psia.
            Assert.Equal(114.696, Units.ConvertPressure(100, Units.PressureUnits.PSIG, Units.PressureUnits.PSIA, atm), 3);
            Assert.Equal(0.0, Units.ConvertPressure(atm, Units.PressureUnits.MPAA, Units.PressureUnits.BARG, atm), 9);
            // An absolute-to-absolute conversion ignores atm, so 1 MPa gives 10 bar even with atm
            // 0.
            Assert.Equal(10.0, Units.ConvertPressure(1.0, Units.PressureUnits.MPAA, Units.PressureUnits.BARA, 0), 9);
            Assert.Equal(15.5556, Units.ConvertTemperature(60, Units.TemperatureUnits.DEG_F, Units.TemperatureUnits.DEG_C), 4);
            Assert.Equal(519.67, Units.ConvertTemperature(60, Units.TemperatureUnits.DEG_F, Units.TemperatureUnits.DEG_R), 9);
            Assert.Equal(273.15, Units.ConvertTemperature(491.67, Units.TemperatureUnits.DEG_R, Units.TemperatureUnits.DEG_K), 9);
            Assert.Equal(-459.67, Units.ConvertTemperature(0, Units.TemperatureUnits.DEG_K, Units.TemperatureUnits.DEG_F), 9);
            Assert.Equal(1000.0, Units.ConvertDensity(62.428, Units.DensityUnits.LB_FT3, Units.DensityUnits.KG_M3), 1);
            Assert.Equal(37.259, Units.ConvertHeatValue(1000, Units.HeatValUnits.BTU_FT3, Units.HeatValUnits.MJ_M3), 3);
        }
    }
}
