/*
 * Computes fluid densities and compressibilities for a meter sizing run, then formats them into
 * DataTables for display, along with the meter data and a sweep of differential pressures.
 * CalculateGasFlow is the entry point: ConvertConditions turns the entered pressures and
 * temperatures into kPa absolute and K, GasDensity runs AGA8 Detail at base and then at flowing
 * conditions, and SetDensities applies any user override. Subclasses replace GasComposition,
 * GasDensity or CalculateGasFlow. The table methods read the protected SI fields those steps fill,
 * so CalculateGasFlow must run first; until then Tf_K, Pf_kPa, rhoF and rhoB are still zero.
 */
using System;
using System.Data;

namespace MeterSizingProgram
{
    /// <summary>
    /// Fluid properties and the flow table of the chosen meter. The base class computes a gas by
    /// AGA8 Detail on UserData.gas_components; the subclasses change the composition or the
    /// equation of state.
    /// </summary>
    public class FluidClass
    {
        /// <summary>
        /// Picks the rows and terms used later: HYDROCARBON_LIQUID drops the κ and Zf rows and
        /// makes Compressible false, so the expansion factor is 1.
        /// </summary>
        public enum fluid { NATURAL_GAS_TYPICAL, NATURAL_GAS_COMPOSITION, AIR, SATURATED_STEAM, HYDROCARBON_LIQUID }

        /// <summary>
        /// One row of the composition: display name, formula and mole percent, which
        /// ConvertConditions copies in.
        /// </summary>
        public class GasComponent
        {
            public string component;
            public string symbol;
            public double volume;
        }

        // Universal gas constant of AGA8, J/(mol K).
        protected const double R_UNIVERSAL = 8.31451;

        /// <summary>
        /// Index i of these two arrays names entry i of the composition, so their order and their
        /// 21 entries must match what GasComposition returns.
        /// </summary>
        static readonly string[] componentNames = { "Methane", "Nitrogen", "Carbon Dioxide", "Ethane", "Propane", "Water", "Hydrogen Sulfide", "Hydrogen", "Carbon Monoxide", "Oxygen", "i-Butane", "n-Butane", "i-Pentane", "n-Pentane", "n-Hexane", "n-Heptane", "n-Octane", "n-Nonane", "n-Decane", "Helium", "Argon" };
        static readonly string[] componentSymbols = { "CH4", "N2", "CO2", "C2H6", "C3H8", "H2O", "H2S", "H2", "CO", "O2", "i-C4H10", "n-C4H10", "i-C5H12", "n-C5H12", "C6H14", "C7H16", "C8H18", "C9H20", "C10H22", "He", "Ar" };

        public ConfigData UserData = new ConfigData();
        /// <summary>
        /// Subclass constructors set this, as HydrocarbonLiquid does; Compressible and
        /// flowingConditionsTable branch on it.
        /// </summary>
        public fluid fluid_type = fluid.NATURAL_GAS_TYPICAL;
        public double MW_gas;
        public double R_gas;
        public double ro_b;
        public double ro_f;
        public double Zf;
        /// <summary>
        /// The constructor fills all 21 rows, and ConvertConditions copies composition[i] into
        /// components[i].volume by the same index.
        /// </summary>
        public GasComponent[] components = new GasComponent[21];
        public string failMessage = "";

        // The entered conditions in SI: pressures absolute in kPa, temperatures in K, densities
        // in kg/m3, viscosity in Pa s.
        protected double Pf_kPa, Tf_K, Pb_kPa, Tb_K, atm_kPa;
        /// <summary>
        /// Densities in kg/m3 used by the flow equations; ro_f and ro_b hold the same values in the
        /// display unit.
        /// </summary>
        protected double rhoF, rhoB;

        public FluidClass()
        {
            for (int i = 0; i < components.Length; i++)
                components[i] = new GasComponent { component = componentNames[i], symbol = componentSymbols[i] };
        }

        /// <summary>
        /// The composition in mole %, in AGA8.Component order.
        /// </summary>
        protected virtual double[] GasComposition()
        {
            return UserData.gas_components;
        }

        /// <summary>
        /// Density in kg/m3 and compressibility at P (kPa absolute) and T (K). Sets MW_gas.
        /// </summary>
        protected virtual bool GasDensity(double P, double T, out double rho, out double Z)
        {
            // The composition is read afresh on each call, so MW_gas follows any change made
            // between calls.
            double[] composition = GasComposition();
            double[] x = new double[21];
            // Mole percent to mole fraction: 90.0 becomes 0.90; exactly 21 entries are read.
            for (int i = 0; i < 21; i++) x[i] = composition[i] / 100.0;
            MW_gas = AGA8.MolarMass(x);
            double D;
            // On failure the solver's message lands in failMessage, and CalculateGasFlow leaves it
            // there when it returns false.
            bool solved = AGA8.DetailDensity(x, T, P, out D, out Z, out failMessage);
            // Molar density times molar mass gives the mass density; rho is set even when solved
            // is false, but CalculateGasFlow stops on false.
            rho = D * MW_gas;
            return solved;
        }

        protected void ConvertConditions()
        {
            // The atmospheric pressure is converted with a zero atmospheric term, then passed as
            // that term for the flowing and base pressures, so it has to be converted first.
            double atmMPa = Units.ConvertPressure(UserData.atmP, UserData.atmP_unit, Units.PressureUnits.MPAA, 0.0);
            atm_kPa = atmMPa * 1000.0;
            // ConvertPressure yields MPa here; multiplying by 1000 gives the kPa that GasDensity
            // takes.
            Pf_kPa = Units.ConvertPressure(UserData.Pf, UserData.Pf_unit, Units.PressureUnits.MPAA, atmMPa) * 1000.0;
            Pb_kPa = Units.ConvertPressure(UserData.Pb, UserData.Pb_unit, Units.PressureUnits.MPAA, atmMPa) * 1000.0;
            Tf_K = Units.ConvertTemperature(UserData.Tf, UserData.Tf_unit, Units.TemperatureUnits.DEG_K);
            Tb_K = Units.ConvertTemperature(UserData.Tb, UserData.Tb_unit, Units.TemperatureUnits.DEG_K);
            // Copies the composition into the components rows, so a subclass that overrides
            // GasComposition changes what these rows hold too.
            double[] composition = GasComposition();
            for (int i = 0; i < components.Length; i++) components[i].volume = composition[i];
        }

        /// <summary>
        /// Applies the density overrides and gives the densities in UserData.density_unit.
        /// </summary>
        protected void SetDensities(double flowDensity, double baseDensity)
        {
            // An enabled override replaces the computed value entirely, after conversion from its
            // own units to kg/m3; with the override off, the value passed in is used.
            rhoF = UserData.FlowDensityOverrideEnable ? Units.ConvertDensity(UserData.FlowDensityOverride, UserData.FlowDensityOverrideUnits, Units.DensityUnits.KG_M3) : flowDensity;
            rhoB = UserData.BaseDensityOverrideEnable ? Units.ConvertDensity(UserData.BaseDensityOverride, UserData.BaseDensityOverrideUnits, Units.DensityUnits.KG_M3) : baseDensity;
            // rhoF and rhoB stay in kg/m3 for the flow equations, while ro_f and ro_b are in
            // UserData.density_unit for display and the getters.
            ro_f = Units.ConvertDensity(rhoF, Units.DensityUnits.KG_M3, UserData.density_unit);
            ro_b = Units.ConvertDensity(rhoB, Units.DensityUnits.KG_M3, UserData.density_unit);
        }

        public virtual bool CalculateGasFlow()
        {
            // Cleared first so that a message from an earlier failed run does not survive a
            // successful one.
            failMessage = "";
            ConvertConditions();
            double flowDensity, baseDensity, Zb;
            // Base conditions run first, and || short-circuits: if the base solve fails, the
            // flowing solve is skipped and Zf keeps its earlier value.
            if (!GasDensity(Pb_kPa, Tb_K, out baseDensity, out Zb) || !GasDensity(Pf_kPa, Tf_K, out flowDensity, out Zf))
                return false;
            UserData.Zb = Zb;
            // 8.31451 J/(mol K) times 1000 over a molar mass in g/mol gives J/(kg K); for MW
            // 16.043, R_gas is about 518.3.
            R_gas = R_UNIVERSAL * 1000.0 / MW_gas;
            SetDensities(flowDensity, baseDensity);
            return true;
        }

        public double getFlowDensity()
        {
            return ro_f;
        }

        public double getBaseDensity()
        {
            return ro_b;
        }

        public double getFlowingComresibility()
        {
            return Zf;
        }

        protected static void AddRow(DataTable table, string symbol, string description, object value, string unit)
        {
            // Every value is stored as text, so strings the caller has formatted keep their form,
            // and raw numbers get Convert.ToString's default.
            table.Rows.Add(symbol, description, Convert.ToString(value), unit);
        }

        /// <summary>
        /// Up to about eight significant figures, as the form shows densities.
        /// </summary>
        protected static string FormatDensity(double density)
        {
            // Fewer decimals as the magnitude grows: 998.20712 shows as 998.2071, 1.2345678 as
            // 1.234568 and 0.0123456789 as 0.0123457.
            if (density >= 100) return string.Format("{0:0.####}", density);
            if (density >= 10) return string.Format("{0:0.#####}", density);
            if (density >= 1) return string.Format("{0:0.######}", density);
            return string.Format("{0:0.#######}", density);
        }

        public virtual DataTable FlowingFluidTable()
        {
            DataTable table = new DataSetFluid().FlowingFluid;
            // Both GasDensity calls set MW_gas from the same composition, so base and flowing runs
            // leave the same value.
            AddRow(table, "Mol. Weight", "Molecular Weight", string.Format("{0:0.####}", MW_gas), "");
            AddRow(table, "SG", "Specific Gravity", UserData.Gas_SG, "");
            AddRow(table, "R - gas", "", string.Format("{0:0.#######}", R_gas), "J/(kg·K)");
            AddRow(table, "Zb - gas", "Compressibility", string.Format("{0:0.#######}", UserData.Zb), "");
            AddRow(table, "ρb", "Density at Base", FormatDensity(ro_b), Units.getDensityUnitSymbol(UserData.density_unit));
            AddRow(table, "μ", "Viscosity", UserData.u, Units.getViscosityUnitSymbol(UserData.u_unit));
            return table;
        }

        /// <summary>
        /// Returns null: this class builds no components table.
        /// </summary>
        public virtual DataTable ComponentsTable()
        {
            return null;
        }

        public virtual DataTable flowingConditionsTable()
        {
            DataTable table = new DataSetFluid().FlowingConditions;
            AddRow(table, "Pf", "Flowing Pressure", UserData.Pf, Units.getPressureUnitSymbol(UserData.Pf_unit));
            AddRow(table, "Tf", "Flowing Temperature", UserData.Tf, Units.getTemperatureUnitSymbol(UserData.Tf_unit));
            AddRow(table, "Patm", "Atmospheric Pressure", UserData.atmP, Units.getPressureUnitSymbol(UserData.atmP_unit));
            AddRow(table, "Pb", "Base Pressure", UserData.Pb, Units.getPressureUnitSymbol(UserData.Pb_unit));
            AddRow(table, "Tb", "Base Temperature", UserData.Tb, Units.getTemperatureUnitSymbol(UserData.Tb_unit));
            // κ is listed only where Compressible() holds, the same test DP_Table uses to apply an
            // expansion factor.
            if (Compressible())
                AddRow(table, "κ", "Isentropic Exponent", UserData.k, "");
            AddRow(table, "ρf", "Flowing Density", FormatDensity(ro_f), Units.getDensityUnitSymbol(UserData.density_unit));
            // Liquids get no Zf row; HydrocarbonLiquid sets Zf to zero.
            if (fluid_type != fluid.HYDROCARBON_LIQUID)
                AddRow(table, "Zf", "Flowing Compressibility", string.Format("{0:0.########}", Zf), "");
            AddRow(table, "DP max", "Maximum Differential Pressure", UserData.max_dp, Units.getDPUnitSymbol(UserData.dp_unit));
            return table;
        }

        public DataTable smartConeInformationTable()
        {
            DataTable table = new DataSetFluid().SmartConeInformation;
            // A fresh Meter is built from the current UserData and the flowing temperature from
            // the last ConvertConditions.
            Meter meter = new Meter(UserData, Tf_K);
            string length = Units.getLengthUnitSymbol(meter.lengthUnit);
            AddRow(table, "Meter", "Meter Type", meter.name, "");
            AddRow(table, "D", "Pipe ID", meter.D, length);
            // A pitot tube has no element, so it gets no element size or β row, and no element
            // expansion rows further down.
            if (UserData.Meter != MeterType.PITOT)
            {
                AddRow(table, "d", meter.elementName, meter.d, length);
                AddRow(table, "β", "Beta Ratio", string.Format("{0:0.0000}", meter.Beta(meter.D, meter.d)), "");
            }
            // With linearisation on there is no single Cd, so the text Linearised appears instead
            // of a number; pitot tubes label the coefficient K.
            AddRow(table, UserData.Meter == MeterType.PITOT ? "K" : "Cd", "Discharge Coefficient", UserData.linarized ? "Linearised" : Convert.ToString(UserData.Cd), "");
            string coefficientUnit = "E-6 " + Units.getThermalExpansionUnitSymbol(meter.pipeCoeffUnit);
            // Coefficients are shown scaled by one million with an E-6 unit prefix: 9.25e-6 per °F
            // shows as 9.25.
            AddRow(table, "αD", "Pipe Thermal Exp. Coefficient", meter.pipeCoeff * 1e6, coefficientUnit);
            AddRow(table, "TrefD", "Pipe Reference Temperature", meter.pipeRefTemp, Units.getTemperatureUnitSymbol(meter.pipeRefTempUnit));
            if (UserData.Meter != MeterType.PITOT)
            {
                AddRow(table, "αd", meter.elementName + " Thermal Exp. Coefficient", meter.elementCoeff * 1e6, "E-6 " + Units.getThermalExpansionUnitSymbol(meter.elementCoeffUnit));
                AddRow(table, "Trefd", meter.elementName + " Reference Temperature", meter.elementRefTemp, Units.getTemperatureUnitSymbol(meter.elementRefTempUnit));
            }
            return table;
        }

        protected bool Compressible()
        {
            // Liquids are never compressible, and a y_type of 1 also turns the expansion factor
            // off for gases, making Y 1 in DP_Table.
            return fluid_type != fluid.HYDROCARBON_LIQUID && UserData.y_type != 1;
        }

        /// <summary>
        /// Rows: 0 % of max DP, 1 DP, 2 flow rate, 3 pipe velocity, 4 Reynolds number, 5 discharge
        /// coefficient, 6 expansion factor; one column per tenth of the maximum DP.
        /// </summary>
        public virtual DataTable DP_Table(Units.DPUnits dpUnits, Units.FlowrateUnits flowUnits)
        {
            DataTable table = new DataSetFluid().Calculations;
            Meter meter = new Meter(UserData, Tf_K);
            bool metric = meter.lengthUnit == Units.LenghtUnits.MM;
            string[] labels = { "% of Max DP", "DP (" + Units.getDPUnitSymbol(dpUnits) + ")", "Flow Rate (" + Units.getFlowrateUnitSymbol(flowUnits) + ")", metric ? "Velocity (m/s)" : "Velocity (ft/s)", "Reynolds Number", "Discharge Coefficient", "Expansion Factor" };
            // Seven labelled rows are added first; column 0 holds each label and columns 1 to 10
            // are filled below.
            for (int row = 0; row < labels.Length; row++)
            {
                table.Rows.Add();
                table.Rows[row][0] = labels[row];
            }
            double mu = Units.ConvertViscosity(UserData.u, UserData.u_unit, Units.ViscosityUnits.PA_S);
            // Maximum DP in Pa: 100 kPa becomes 100000 Pa.
            double maxDP = Units.ConvertDP(UserData.max_dp, UserData.dp_unit, Units.DPUnits.KPA) * 1000.0;
            // Columns 1 to 10 take 10 % to 100 % of the maximum, so zero DP is never evaluated;
            // with maxDP 100000 Pa, column 3 uses dp 30000 Pa.
            for (int i = 1; i <= 10; i++)
            {
                double dp = maxDP * i / 10.0;
                // Y depends on dp but not on Cd, so it is computed once per column, outside the
                // iteration; Pf_kPa times 1000 is the upstream pressure in Pa.
                double Y = Compressible() ? meter.ExpansionFactor(dp, Pf_kPa * 1000.0, UserData.k) : 1.0;
                // Starting guess: the first point of the Cd table when linearised, otherwise the
                // fixed Cd.
                double Cd = UserData.linarized ? UserData.Cd_array[0] : UserData.Cd;
                double qm = 0, Re = 0;
                // With linearisation, Cd depends on the Reynolds number, which depends on the
                // flow: iterate until Cd settles.
                for (int iteration = 0; iteration < 100; iteration++)
                {
                    qm = meter.MassFlow(Cd, Y, rhoF, dp);
                    // Pipe Reynolds number 4 qm / (π D μ), using the pipe diameter at flowing
                    // temperature and μ in Pa s.
                    Re = 4.0 * qm / (Math.PI * meter.Df * mu);
                    if (!UserData.linarized) break;
                    double next = LinearisedCd(Re);
                    // Stops when Cd moves by less than 1e-10; after 100 passes, the last values
                    // are used as they stand.
                    if (Math.Abs(next - Cd) < 1e-10) break;
                    Cd = next;
                }
                // Mean pipe velocity is volume flow over pipe area; dividing by 0.3048 m per foot
                // gives ft/s when the meter lengths are not millimetres.
                double velocity = qm / (rhoF * Math.PI / 4.0 * meter.Df * meter.Df);
                table.Rows[0][i] = string.Format("{0} %", i * 10);
                table.Rows[1][i] = string.Format("{0:0.###}", Units.ConvertDP(dp / 1000.0, Units.DPUnits.KPA, dpUnits));
                table.Rows[2][i] = string.Format("{0:0.###}", ConvertFlow(qm, flowUnits));
                table.Rows[3][i] = string.Format("{0:0.###}", metric ? velocity : velocity / 0.3048);
                table.Rows[4][i] = string.Format("{0:0}", Re);
                table.Rows[5][i] = string.Format("{0:0.0000}", Cd);
                table.Rows[6][i] = string.Format("{0:0.0000}", Y);
            }
            return table;
        }

        /// <summary>
        /// Cd interpolated linearly between the (Re, Cd) pairs, held flat beyond the ends. The
        /// table ends at the first zero Reynolds number.
        /// </summary>
        public double LinearisedCd(double Re)
        {
            double[] re = UserData.Re_array, cd = UserData.Cd_array;
            // last becomes the index of the final usable pair, stopping before the first zero
            // Reynolds number after index 0 or at the end of the array.
            int last = 0;
            while (last + 1 < re.Length && re[last + 1] != 0) last++;
            // Example: re {10000, 100000, 0}, cd {0.80, 0.82}: Re 55000 gives 0.80 + 0.02 ×
            // 45000/90000 = 0.81, Re 5000 gives 0.80 and Re 200000 gives 0.82.
            if (Re <= re[0]) return cd[0];
            for (int i = 1; i <= last; i++)
            {
                if (Re <= re[i])
                    return cd[i - 1] + (cd[i] - cd[i - 1]) * (Re - re[i - 1]) / (re[i] - re[i - 1]);
            }
            return cd[last];
        }

        /// <summary>
        /// Mass flow in kg/s to the chosen unit: standard volume by the base density, actual volume
        /// by the flowing density.
        /// </summary>
        public double ConvertFlow(double qm, Units.FlowrateUnits unit)
        {
            // Cubic metres per cubic foot; 0.45359237 below is kilograms per pound.
            const double FT3 = 0.028316846592;
            switch (unit)
            {
                // Standard volumes divide by rhoB and actual volumes by rhoF, both in kg/m3: 1
                // kg/s with rhoB 0.7 gives about 5142.9 Sm3/h.
                case Units.FlowrateUnits.SCFH: return qm / rhoB * 3600.0 / FT3;
                case Units.FlowrateUnits.SM3_H: return qm / rhoB * 3600.0;
                case Units.FlowrateUnits.ACFH: return qm / rhoF * 3600.0 / FT3;
                case Units.FlowrateUnits.AM3_H: return qm / rhoF * 3600.0;
                case Units.FlowrateUnits.LB_H: return qm * 3600.0 / 0.45359237;
                // Any other unit gets kg/h.
                default: return qm * 3600.0;
            }
        }
    }
}
