/*
 * Evaluates IAPWS-IF97 water and steam densities: SaturatedDensities gives both phases on the
 * saturation line, and Density gives a single state. Each first picks the region. The saturation
 * line and the 623.15 K split divide regions 1, 2 and 3, the B23 line separates 2 from 3 above
 * that split, and region 5 covers temperatures above 1073.15 K. Regions 1, 2 and 5 give specific
 * volume straight from the Gibbs derivative, so callers take its reciprocal. Region 3 is written
 * in density, so Region3Density searches for the density whose pressure matches. The class keeps
 * no state beyond constant coefficient tables.
 */
using System;

namespace MeterSizingProgram
{
    /// <summary>
    /// IAPWS-IF97 (Revised Release 2007) for water and steam: saturation line (region 4) and
    /// densities in regions 1, 2, 3 and 5. Pressures in MPa (absolute), temperatures in K,
    /// densities in kg/m3.
    /// </summary>
    public static class IF97
    {
        public const double R = 0.461526; // kJ/(kg K), specific gas constant of water

        /// <summary>
        /// Critical temperature, pressure and density in K, MPa and kg/m3; PsatMin in MPa is the
        /// lower limit in SaturatedDensities, and T13 is the temperature that separates region 1
        /// and the low-temperature part of region 2 from region 3.
        /// </summary>
        const double Tc = 647.096;
        const double Pc = 22.064;
        const double rhoc = 322.0;
        const double PsatMin = 611.213e-6;
        const double T13 = 623.15;

        /// <summary>
        /// Region 4 coefficients shared by SaturationPressure and SaturationTemperature; indices 8
        /// and 9 enter the temperature transform.
        /// </summary>
        static readonly double[] n4 = { 0.11670521452767e4, -0.72421316703206e6, -0.17073846940092e2,
            0.12020824702470e5, -0.32325550322333e7, 0.14915108613530e2, -0.48232657361591e4,
            0.40511340542057e6, -0.23855557567849, 0.65017534844798e3 };

        /// <summary>
        /// Coefficients of the B23 quadratic p(T) in MPa; at 623.15 K it gives about 16.53 MPa.
        /// </summary>
        static readonly double[] nB23 = { 0.34805185628969e3, -0.11671859879975e1, 0.10192970039326e-2 };

        /// <summary>
        /// Region 1 Gibbs terms: term i is n1[i] with exponents I1[i] and J1[i], so all three
        /// arrays must keep the same length and order.
        /// </summary>
        static readonly int[] I1 = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3,
            4, 4, 4, 5, 8, 8, 21, 23, 29, 30, 31, 32 };
        static readonly int[] J1 = { -2, -1, 0, 1, 2, 3, 4, 5, -9, -7, -1, 0, 1, 3, -3, 0, 1, 3, 17, -4,
            0, 6, -5, -2, 10, -8, -11, -6, -29, -31, -38, -39, -40, -41 };
        static readonly double[] n1 = { 0.14632971213167, -0.84548187169114, -0.37563603672040e1,
            0.33855169168385e1, -0.95791963387872, 0.15772038513228, -0.16616417199501e-1,
            0.81214629983568e-3, 0.28319080123804e-3, -0.60706301565874e-3, -0.18990068218419e-1,
            -0.32529748770505e-1, -0.21841717175414e-1, -0.52838357969930e-4, -0.47184321073267e-3,
            -0.30001780793026e-3, 0.47661393906987e-4, -0.44141845330846e-5, -0.72694996297594e-15,
            -0.31679644845054e-4, -0.28270797985312e-5, -0.85205128120103e-9, -0.22425281908000e-5,
            -0.65171222895601e-6, -0.14341729937924e-12, -0.40516996860117e-6, -0.12734301741641e-8,
            -0.17424871230634e-9, -0.68762131295531e-18, 0.14478307828521e-19, 0.26335781662795e-22,
            -0.11947622640071e-22, 0.18228094581404e-23, -0.93537087292458e-25 };

        /// <summary>
        /// Residual terms of region 2, paired index by index as in region 1; the ideal-gas part
        /// only adds 1/pi to the derivative.
        /// </summary>
        static readonly int[] I2 = { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 4, 4, 4, 5, 6, 6, 6,
            7, 7, 7, 8, 8, 9, 10, 10, 10, 16, 16, 18, 20, 20, 20, 21, 22, 23, 24, 24, 24 };
        static readonly int[] J2 = { 0, 1, 2, 3, 6, 1, 2, 4, 7, 36, 0, 1, 3, 6, 35, 1, 2, 3, 7, 3, 16, 35,
            0, 11, 25, 8, 36, 13, 4, 10, 14, 29, 50, 57, 20, 35, 48, 21, 53, 39, 26, 40, 58 };
        static readonly double[] n2 = { -0.17731742473213e-2, -0.17834862292358e-1, -0.45996013696365e-1,
            -0.57581259083432e-1, -0.50325278727930e-1, -0.33032641670203e-4, -0.18948987516315e-3,
            -0.39392777243355e-2, -0.43797295650573e-1, -0.26674547914087e-4, 0.20481737692309e-7,
            0.43870667284435e-6, -0.32277677238570e-4, -0.15033924542148e-2, -0.40668253562649e-1,
            -0.78847309559367e-9, 0.12790717852285e-7, 0.48225372718507e-6, 0.22922076337661e-5,
            -0.16714766451061e-10, -0.21171472321355e-2, -0.23895741934104e2, -0.59059564324270e-17,
            -0.12621808899101e-5, -0.38946842435739e-1, 0.11256211360459e-10, -0.82311340897998e1,
            0.19809712802088e-7, 0.10406965210174e-18, -0.10234747095929e-12, -0.10018179379511e-8,
            -0.80882908646985e-10, 0.10693031879409, -0.33662250574171, 0.89185845355421e-24,
            0.30629316876232e-12, -0.42002467698208e-5, -0.59056029685639e-25, 0.37826947613457e-5,
            -0.12768608934681e-14, 0.73087610595061e-28, 0.55414715350778e-16, -0.94369707241210e-6 };

        // Region 3: the first coefficient belongs to the ln(delta) term.
        static readonly int[] I3 = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3,
            4, 4, 4, 4, 5, 5, 5, 6, 6, 6, 7, 8, 9, 9, 10, 10, 11 };
        static readonly int[] J3 = { 0, 0, 1, 2, 7, 10, 12, 23, 2, 6, 15, 17, 0, 2, 6, 7, 22, 26, 0, 2, 4,
            16, 26, 0, 2, 4, 26, 1, 3, 26, 0, 2, 26, 2, 26, 2, 26, 0, 1, 26 };
        static readonly double[] n3 = { 0.10658070028513e1, -0.15732845290239e2, 0.20944396974307e2,
            -0.76867707878716e1, 0.26185947787954e1, -0.28080781148620e1, 0.12053369696517e1,
            -0.84566812812502e-2, -0.12654315477714e1, -0.11524407806681e1, 0.88521043984318,
            -0.64207765181607, 0.38493460186671, -0.85214708824206, 0.48972281541877e1,
            -0.30502617256965e1, 0.39420536879154e-1, 0.12558408424308, -0.27999329698710,
            0.13899799569460e1, -0.20189915023570e1, -0.82147637173963e-2, -0.47596035734923,
            0.43984074473500e-1, -0.44476435428739, 0.90572070719733, 0.70522450087967,
            0.10770512626332, -0.32913623258954, -0.50871062041158, -0.22175400873096e-1,
            0.94260751665092e-1, 0.16436278447961, -0.13503372241348e-1, -0.14834345352472e-1,
            0.57922953628084e-3, 0.32308904703711e-2, 0.80964802996215e-4, -0.16557679795037e-3,
            -0.44923899061815e-4 };

        /// <summary>
        /// Residual terms of region 5, paired the same way.
        /// </summary>
        static readonly int[] I5 = { 1, 1, 1, 2, 2, 3 };
        static readonly int[] J5 = { 1, 2, 3, 3, 9, 7 };
        static readonly double[] n5 = { 0.15736404855259e-2, 0.90153761673944e-3, -0.50270077677648e-2,
            0.22440037409485e-5, -0.41163275453471e-5, 0.37919454822955e-7 };

        // Region 4: saturation pressure (MPa) at T (K), 273.15 K..647.096 K; saturation temperature (K) at p (MPa), 611.213 Pa..22.064 MPa.
        public static double SaturationPressure(double T)
        {
            // theta is the transformed temperature; the saturation equation is then a quadratic in
            // the fourth root of p, solved here and raised to the fourth power, so 373.15 K gives
            // about 0.1014 MPa.
            double theta = T + n4[8] / (T - n4[9]);
            double A = theta * theta + n4[0] * theta + n4[1];
            double B = n4[2] * theta * theta + n4[3] * theta + n4[4];
            double C = n4[5] * theta * theta + n4[6] * theta + n4[7];
            return Math.Pow(2 * C / (-B + Math.Sqrt(B * B - 4 * A * C)), 4);
        }

        public static double SaturationTemperature(double p)
        {
            // The inverse: beta is the fourth root of p, the quadratic is solved for theta, and
            // the last line undoes the theta transform, so 0.1 MPa gives about 372.76 K.
            double beta = Math.Pow(p, 0.25);
            double E = beta * beta + n4[2] * beta + n4[5];
            double F = n4[0] * beta * beta + n4[3] * beta + n4[6];
            double G = n4[1] * beta * beta + n4[4] * beta + n4[7];
            double D = 2 * G / (-F - Math.Sqrt(F * F - 4 * E * G));
            return (n4[9] + D - Math.Sqrt((n4[9] + D) * (n4[9] + D) - 4 * (n4[8] + n4[9] * D))) / 2;
        }

        /// <summary>
        /// Saturated liquid and vapour densities at p (MPa abs): regions 1 and 2 up to the saturation
        /// pressure at 623.15 K (16.529 MPa), region 3 above it up to the critical point.
        /// </summary>
        public static bool SaturatedDensities(double p, out double rhoL, out double rhoV, out string error)
        {
            rhoL = rhoV = 0;
            error = "";
            // Outside 611.213 Pa to 22.064 MPa the saturation equations are not used, and both
            // outputs stay 0.
            if (double.IsNaN(p) || p < PsatMin || p > Pc)
            {
                error = "Pressure outside the saturation range (611.213 Pa to 22.064 MPa abs).";
                return false;
            }
            double T = SaturationTemperature(p);
            // Up to 623.15 K both phases come from regions 1 and 2 at the saturation temperature;
            // above it both are region 3 roots at the same p and T, with the vapour as the
            // low-density root.
            if (T <= T13)
            {
                rhoL = 1 / Region1Volume(p, T);
                rhoV = 1 / Region2Volume(p, T);
            }
            else
            {
                rhoL = Region3Density(p, T, false);
                rhoV = Region3Density(p, T, true);
            }
            return true;
        }

        /// <summary>
        /// Density at (p MPa abs, T K) in whichever IF97 region the state lies.
        /// </summary>
        public static bool Density(double p, double T, out double rho, out string error)
        {
            rho = 0;
            error = "";
            // The temperature range is 273.15 K to 2273.15 K; pressure is capped at 100 MPa up to
            // 1073.15 K and at 50 MPa above, and a NaN fails either check.
            if (double.IsNaN(T) || T < 273.15 || T > 2273.15)
            {
                error = "Temperature outside the IF97 range (273.15 K to 2273.15 K).";
                return false;
            }
            if (double.IsNaN(p) || p <= 0 || p > (T <= 1073.15 ? 100.0 : 50.0))
            {
                error = T <= 1073.15 ? "Pressure outside the IF97 range (0 to 100 MPa abs)."
                    : "Pressure outside the IF97 range above 1073.15 K (0 to 50 MPa abs).";
                return false;
            }
            // Above 1073.15 K the state is region 5. Up to 623.15 K it is region 1 at or above the
            // saturation pressure, otherwise region 2: 1 MPa at 450 K is above about 0.93 MPa, so
            // it is liquid. In between, it is region 2 at or below the B23 pressure, otherwise
            // region 3, taking the vapour root below Tc and under the saturation pressure.
            if (T > 1073.15)
                rho = 1 / Region5Volume(p, T);
            else if (T <= T13)
                rho = 1 / (p >= SaturationPressure(T) ? Region1Volume(p, T) : Region2Volume(p, T));
            else if (p <= nB23[0] + nB23[1] * T + nB23[2] * T * T)
                rho = 1 / Region2Volume(p, T);
            else
                rho = Region3Density(p, T, T < Tc && p < SaturationPressure(T));
            return true;
        }

        // Specific volumes in m3/kg: v = R T pi gamma_pi / p, with p in kPa.
        static double Region1Volume(double p, double T)
        {
            // Reduced pressure and inverse reduced temperature of region 1; gpi is the pressure
            // derivative of the dimensionless Gibbs energy, summed term by term.
            double pi = p / 16.53, tau = 1386.0 / T, gpi = 0;
            for (int i = 0; i < n1.Length; i++)
                gpi -= n1[i] * I1[i] * Math.Pow(7.1 - pi, I1[i] - 1) * Math.Pow(tau - 1.222, J1[i]);
            return R * T * pi * gpi / (p * 1000);
        }

        static double Region2Volume(double p, double T)
        {
            // gpi starts at 1/pi, the ideal-gas part, and the sum adds the residual part with tau
            // shifted by 0.5.
            double pi = p, tau = 540.0 / T, gpi = 1 / pi;
            for (int i = 0; i < n2.Length; i++)
                gpi += n2[i] * I2[i] * Math.Pow(pi, I2[i] - 1) * Math.Pow(tau - 0.5, J2[i]);
            return R * T * pi * gpi / (p * 1000);
        }

        static double Region5Volume(double p, double T)
        {
            // Same form as region 2, but tau is not shifted and only six residual terms apply.
            double pi = p, tau = 1000.0 / T, gpi = 1 / pi;
            for (int i = 0; i < n5.Length; i++)
                gpi += n5[i] * I5[i] * Math.Pow(pi, I5[i] - 1) * Math.Pow(tau, J5[i]);
            return R * T * pi * gpi / (p * 1000);
        }

        // Region 3 pressure (MPa) from the Helmholtz equation: p = rho R T delta phi_delta.
        static double Region3Pressure(double rho, double T)
        {
            // phid, the density derivative of the Helmholtz energy, starts with the ln(delta)
            // term's n3[0]/delta, so the loop begins at index 1; dividing by 1000 turns kPa into
            // MPa.
            double delta = rho / rhoc, tau = Tc / T, phid = n3[0] / delta;
            for (int i = 1; i < n3.Length; i++)
                phid += n3[i] * I3[i] * Math.Pow(delta, I3[i] - 1) * Math.Pow(tau, J3[i]);
            return rho * R * T * delta * phid / 1000;
        }

        /// <summary>
        /// Solves p(rho, T) = p in region 3: the vapour branch is the lowest root, found stepping up
        /// from 10 kg/m3; the liquid (or supercritical) branch the highest, stepping down from
        /// 900 kg/m3. The bracketing step is then bisected.
        /// </summary>
        static double Region3Density(double p, double T, bool vapour)
        {
            // The vapour search walks up from 10 kg/m3 and the liquid search walks down from 900
            // kg/m3, in 1 kg/m3 steps, so each finds the root nearest its starting end.
            double step = vapour ? 1.0 : -1.0;
            double a = vapour ? 10.0 : 900.0;
            double fa = Region3Pressure(a, T) - p;
            double b = a + step;
            double fb = Region3Pressure(b, T) - p;
            // Ends at the first sign change of p(rho) − p, or when b reaches the 10 or 900 kg/m3
            // bound.
            while (fa * fb > 0 && b > 10.0 && b < 900.0)
            {
                a = b;
                fa = fb;
                b += step;
                fb = Region3Pressure(b, T) - p;
            }
            // Bisection keeps a on the side whose residual shares fa's sign; it ends after 60
            // halvings or once the interval is within 1e-10 of a, and returns the midpoint.
            for (int k = 0; k < 60 && Math.Abs(b - a) > 1e-10 * a; k++)
            {
                double m = (a + b) / 2;
                double fm = Region3Pressure(m, T) - p;
                if (fm * fa > 0)
                {
                    a = m;
                    fa = fm;
                }
                else
                {
                    b = m;
                }
            }
            return (a + b) / 2;
        }
    }
}
