/*
 * Checks the IF97 water and steam routines against published reference points, with pressure in
 * MPa and temperature in K. Most checks go through Volume, which asserts that Density succeeded
 * and inverts the density it returns, so each region is compared by relative error in Near. The
 * saturation checks call SaturatedDensities, SaturationPressure and SaturationTemperature
 * directly, and the last test expects a failure above the critical pressure.
 */
using System;
using Xunit;

namespace MeterSizingProgram.Tests
{
    // Check values from the IAPWS-IF97 Revised Release (2007), Tables 5, 15, 33, 35, 36 and 42.
    public class IF97Tests
    {
        /// <summary>
        /// The comparison is relative, so expected must be nonzero; for example, rel 1e-8 on
        /// 0.100215168e-2 allows about 1e-11 absolute.
        /// </summary>
        static void Near(double expected, double actual, double rel)
        {
            Assert.True(Math.Abs(actual / expected - 1) < rel, $"expected {expected}, got {actual}");
        }

        static double Volume(double p, double T)
        {
            // When Density returns false, its error text becomes the assertion message.
            Assert.True(IF97.Density(p, T, out double rho, out string error), error);
            return 1 / rho;
        }

        [Fact]
        public void Region1SpecificVolume()
        {
            Near(0.100215168e-2, Volume(3, 300), 1e-8);
            Near(0.971180894e-3, Volume(80, 300), 1e-8);
        }

        [Fact]
        public void Region2SpecificVolume()
        {
            Near(0.394913866e2, Volume(0.0035, 300), 1e-8);
            Near(0.542946619e-2, Volume(30, 700), 1e-8);
        }

        [Fact]
        public void Region3Density()
        {
            // This is an inverse check: pressure is the input, and the expected value is the
            // density it must recover.
            Near(500, 1 / Volume(0.255837018e2, 650), 1e-7);
            Near(200, 1 / Volume(0.222930643e2, 650), 1e-7);
            Near(500, 1 / Volume(0.783095639e2, 750), 1e-7);
        }

        [Fact]
        public void Region3SaturatedDensities()
        {
            Assert.True(IF97.SaturatedDensities(20, out double rhoL, out double rhoV, out string error), error);
            Near(490.2, rhoL, 2e-3);
            Near(170.5, rhoV, 2e-3);
        }

        [Fact]
        public void Region4SaturationLine()
        {
            Near(0.353658941e-2, IF97.SaturationPressure(300), 1e-8);
            Near(0.123443146e2, IF97.SaturationPressure(600), 1e-8);
            Near(0.372755919e3, IF97.SaturationTemperature(0.1), 1e-8);
            Near(0.584149488e3, IF97.SaturationTemperature(10), 1e-8);
        }

        [Fact]
        public void SaturatedDensitiesAt1MPa()
        {
            Assert.True(IF97.SaturatedDensities(1, out double rhoL, out double rhoV, out string error), error);
            Near(887.1, rhoL, 1e-3);
            Near(5.145, rhoV, 1e-3);
        }

        [Fact]
        public void Region5SpecificVolume()
        {
            Near(0.138455090e1, Volume(0.5, 1500), 1e-8);
            Near(0.311385219e-1, Volume(30, 2000), 1e-8);
        }

        [Fact]
        public void SaturationAboveCriticalPressureFails()
        {
            // 25 MPa lies above the 22.064 MPa critical pressure, so no liquid and vapour pair
            // exists and an error message must be set.
            Assert.False(IF97.SaturatedDensities(25, out _, out _, out string error));
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
