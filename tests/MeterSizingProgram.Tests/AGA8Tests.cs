/*
 * Checks AGA8 Detail density, compressibility and molar mass, and both Gross methods, against
 * published reference values to tight absolute tolerances. It also checks that Gross method 1
 * reports failure with a message for an inconsistent input.
 */
using Xunit;

namespace MeterSizingProgram.Tests
{
    /// <summary>
    /// Check values: the NIST AGA8 example (usnistgov/AGA8, Detail and Gross test programs: 21-component
    /// gas, Gross reference conditions 0 °C, 101.325 kPa, combustion 25 °C) and ISO 12213-3 gas 4
    /// (SGERG-88 form of the Gross method, with hydrogen).
    /// </summary>
    public class AGA8Tests
    {
        // The NIST example gas in Component order.
        private static readonly double[] nistGas =
        {
            0.77824, 0.02, 0.06, 0.08, 0.03, 0.0001, 0.0025, 0.004, 0.002, 0.005, 0.0015,
            0.003, 0.0005, 0.00165, 0.00215, 0.00088, 0.00024, 0.00015, 0.00009, 0.007, 0.001
        };

        private static void Near(double expected, double actual, double tolerance)
        {
            // The tolerance is absolute, and both ends of the range count as a pass.
            Assert.InRange(actual, expected - tolerance, expected + tolerance);
        }

        [Fact]
        public void DetailMatchesNistExample()
        {
            double D, Z;
            string error;
            // The temperature is in K and the pressure in kPa. D is molar density, so D times
            // MolarMass gives kg/m³. A false return fails the test and shows the returned error
            // text.
            Assert.True(AGA8.DetailDensity(nistGas, 400, 50000, out D, out Z, out error), error);
            Near(20.54333051, AGA8.MolarMass(nistGas), 1e-8);
            Near(12.80792403648801, D, 1e-9);
            Near(1.173801364147326, Z, 1e-9);
        }

        [Fact]
        public void GrossMethod2MatchesNistExample()
        {
            double D, Z, Mm;
            string error;
            // The last two arguments are the reference temperature and pressure named in the class
            // summary.
            Assert.True(AGA8.GrossMethod2(0.7112387718599272, 0.02, 0.06, 0, 0, 300, 10000, out D, out Z, out Mm, out error, 273.15, 101.325), error);
            Near(5.197833636353455, D, 1e-8);
        }

        [Fact]
        public void GrossMethod1MatchesNistExample()
        {
            double D, Z, Mm;
            string error;
            // The three trailing arguments give the combustion temperature, then the reference
            // temperature and pressure.
            Assert.True(AGA8.GrossMethod1(41.37676728724603, 0.7112387718599272, 0.06, 0, 0, 300, 10000, out D, out Z, out Mm, out error, 298.15, 273.15, 101.325), error);
            Near(5.144374668159809, D, 1e-8);
        }

        [Fact]
        public void GrossMethod1WithHydrogenMatchesIso12213Gas4()
        {
            double D, Z, Mm;
            string error;
            Assert.True(AGA8.GrossMethod1(34.16, 0.599, 0.016, 0.095, 0.0964 * 0.095, 270, 6000, out D, out Z, out Mm, out error, 298.15, 273.15, 101.325), error);
            // Two state points are checked on Z alone, to five decimals, the precision of the
            // reference values.
            Near(0.88569, Z, 1e-5);
            Assert.True(AGA8.GrossMethod1(34.16, 0.599, 0.016, 0.095, 0.0964 * 0.095, 330, 12000, out D, out Z, out Mm, out error, 298.15, 273.15, 101.325), error);
            Near(0.92662, Z, 1e-5);
        }

        [Fact]
        public void GrossMethod1RejectsImpossibleGas()
        {
            double D, Z, Mm;
            string error;
            // Only the false return and a non-empty message are checked; the out values are
            // ignored.
            Assert.False(AGA8.GrossMethod1(45, 0.56, 0, 0, 0, 300, 5000, out D, out Z, out Mm, out error));
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
