/*
 * Works out the density and compressibility of a natural gas and builds the display tables for it,
 * choosing between a composition-based Detail calculation and two Gross calculations from
 * UserData.AGA8_method. GasDensity passes the Detail case to the inherited calculation. In the two
 * Gross cases, the AGA8 call writes MW_gas and failMessage. FlowingFluidTable then reads MW_gas
 * together with the inherited ro_b and R_gas, so it shows whatever the latest density call left
 * there. Both table builders fill a freshly created DataSetFluid table row by row, and they read
 * only UserData and inherited fields.
 */
using System.Data;

namespace MeterSizingProgram
{
    public class NaturalGasAGA8 : FluidClass
    {
        public NaturalGasAGA8()
        {
            fluid_type = fluid.NATURAL_GAS_COMPOSITION;
        }

        /// <summary>
        /// The Detail method on the entered composition, or a Gross method on the heating value,
        /// the specific gravity and the entered diluents.
        /// </summary>
        protected override bool GasDensity(double P, double T, out double rho, out double Z)
        {
            // Only the two Gross variants are handled here; Detail characterisation goes to the
            // inherited calculation with the same arguments and outputs.
            if (UserData.AGA8_method == (int)AGA8.Method.D_CHARACTERISATION)
                return base.GasDensity(P, T, out rho, out Z);
            // Entered component values are divided by 100 to get fractions, so an entry of 2.5 for
            // nitrogen becomes 0.025 before it reaches the Gross equations.
            double[] x = UserData.gas_components;
            double xN2 = x[(int)AGA8.Component.NITROGEN] / 100.0, xCO2 = x[(int)AGA8.Component.CARBON_DIOXIDE] / 100.0;
            double xH2 = x[(int)AGA8.Component.HYDROGEN] / 100.0, xCO = x[(int)AGA8.Component.CARBON_MONOXIDE] / 100.0;
            double D;
            bool solved;
            // Method 1 takes the heating value converted to MJ/m³, the specific gravity, and the
            // CO2, H2 and CO fractions. Method 2 takes nitrogen in place of the heating value. Any
            // method value other than Detail or method 1 falls to the else branch and is solved as
            // method 2.
            if (UserData.AGA8_method == (int)AGA8.Method.G1_CHARACTERISATION)
                solved = AGA8.GrossMethod1(Units.ConvertHeatValue(UserData.Hu, UserData.Hu_unit, Units.HeatValUnits.MJ_M3), UserData.Gas_SG, xCO2, xH2, xCO, T, P, out D, out Z, out MW_gas, out failMessage);
            else
                solved = AGA8.GrossMethod2(UserData.Gas_SG, xN2, xCO2, xH2, xCO, T, P, out D, out Z, out MW_gas, out failMessage);
            // Molar density times molar mass gives mass density; for example, D = 2 with MW_gas =
            // 18 gives rho = 36. rho and Z are assigned even when solved is false, so callers must
            // check the return value before using them.
            rho = D * MW_gas;
            return solved;
        }

        /// <summary>
        /// Rows are appended to an empty table taken from a new DataSetFluid, so each Rows.Add() is
        /// immediately followed by indexing that same row by position. The columns hold the short
        /// name, the long name, the value and the unit symbol. Rows 0 to 5 are always written, and
        /// row 6 appears only for Gross method 1.
        /// </summary>
        public override DataTable FlowingFluidTable()
        {
            DataSetFluid dataSetFluid = new DataSetFluid();
            DataTable flowingFluidTable = dataSetFluid.FlowingFluid;

            flowingFluidTable.Rows.Add();
            DataRow dataRow = flowingFluidTable.Rows[0];
            dataRow[0] = "Mol. Weight";
            dataRow[1] = "Molecular Weight";
            dataRow[2] = MW_gas;
            dataRow[3] = "";

            flowingFluidTable.Rows.Add();
            dataRow = flowingFluidTable.Rows[1];
            dataRow[0] = "SG";
            dataRow[1] = "Specific Gravity";
            dataRow[2] = UserData.Gas_SG;
            dataRow[3] = "";

            flowingFluidTable.Rows.Add();
            dataRow = flowingFluidTable.Rows[2];
            dataRow[0] = "R - gas";
            dataRow[1] = "";
            // The format keeps up to seven decimals and drops trailing zeros, so 0.5183000 is
            // shown as 0.5183.
            dataRow[2] = string.Format("{0:0.#######}", R_gas);
            dataRow[3] = "";

            flowingFluidTable.Rows.Add();
            dataRow = flowingFluidTable.Rows[3];
            dataRow[0] = "Zb - gas";
            dataRow[1] = "Compressibility";
            dataRow[2] = string.Format("{0:0.#######}", UserData.Zb);
            dataRow[3] = "";


            flowingFluidTable.Rows.Add();
            dataRow = flowingFluidTable.Rows[4];
            dataRow[0] = "ρb";
            dataRow[1] = "Density at Base";
            // The number of decimals grows as the base density shrinks. The tests run in order,
            // and the "< 1" test overrides the "< 10" one. For example, 45.123456 gets five places
            // and shows as 45.12346, while 0.75 shows as 0.75. If ro_b is NaN, no test matches and
            // the cell receives an empty string.
            string format = "";
            if (ro_b >= 100)
            {
                format = "{0:0.####}";
            }
            if (ro_b >= 10 && ro_b < 100)
            {
                format = "{0:0.#####}";
            }
            if (ro_b < 10)
            {
                format = "{0:0.######}";
            }
            if (ro_b < 1)
            {
                format = "{0:0.#######}";
            }
            dataRow[2] = string.Format(format, ro_b);
            dataRow[3] = Units.getDensityUnitSymbol(UserData.density_unit);

            flowingFluidTable.Rows.Add();
            dataRow = flowingFluidTable.Rows[5];
            dataRow[0] = "μ";
            dataRow[1] = "Viscosity";
            dataRow[2] = UserData.u;
            dataRow[3] = Units.getViscosityUnitSymbol(UserData.u_unit);

            // The heating value feeds only the method 1 density calculation, so it is listed only
            // for that method.
            if (UserData.AGA8_method == (int)AGA8.Method.G1_CHARACTERISATION)
            {
                flowingFluidTable.Rows.Add();
                dataRow = flowingFluidTable.Rows[6];
                dataRow[0] = "Hu";
                dataRow[1] = "Heating Value";
                dataRow[2] = UserData.Hu;
                dataRow[3] = Units.getHeatValUnitSymbol(UserData.Hu_unit);
            }

            return flowingFluidTable;
        }

        /// <summary>
        /// Returns a new table whose layout depends on the AGA8 method, or null for an unrecognised
        /// method value, so callers must handle null.
        /// </summary>
        public override DataTable ComponentsTable()
        {
            DataSetFluid dataSetFluid = new DataSetFluid();
            DataTable dataTable;
            DataRow dataRow;

            switch (UserData.AGA8_method)
            {
                case (int)AGA8.Method.D_CHARACTERISATION:
                    dataTable = dataSetFluid.GasComponentsAGA8Detail;

                    // The Detail table packs the component list into seven rows of three column
                    // groups: row i shows components i, i + 7 and i + 14. Row 0, for example,
                    // shows entries 0, 7 and 14. This needs at least 21 entries in components.
                    for (int i = 0; i < 7; i++)
                    {
                        dataTable.Rows.Add();
                        dataRow = dataTable.Rows[i];
                        dataRow[0] = components[i].component;
                        dataRow[1] = components[i].symbol;
                        // Volumes are rounded to two decimals, so 3.456 is shown as 3.46.
                        dataRow[2] = string.Format("{0:0.00}", components[i].volume);

                        dataRow[3] = components[i + 7].component;
                        dataRow[4] = components[i + 7].symbol;
                        dataRow[5] = string.Format("{0:0.00}", components[i + 7].volume);

                        dataRow[6] = components[i + 14].component;
                        dataRow[7] = components[i + 14].symbol;
                        dataRow[8] = string.Format("{0:0.00}", components[i + 14].volume);
                    }
                    break;
                // Method 1 lists only hydrogen, carbon monoxide and carbon dioxide, in that order,
                // using the same table layout as method 2.
                case (int)AGA8.Method.G1_CHARACTERISATION:
                    dataTable = dataSetFluid.GasComponentsAGA8Gross;

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[0];
                    dataRow[0] = components[(int)AGA8.Component.HYDROGEN].component;
                    dataRow[1] = components[(int)AGA8.Component.HYDROGEN].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.HYDROGEN].volume);

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[1];
                    dataRow[0] = components[(int)AGA8.Component.CARBON_MONOXIDE].component;
                    dataRow[1] = components[(int)AGA8.Component.CARBON_MONOXIDE].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.CARBON_MONOXIDE].volume);

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[2];
                    dataRow[0] = components[(int)AGA8.Component.CARBON_DIOXIDE].component;
                    dataRow[1] = components[(int)AGA8.Component.CARBON_DIOXIDE].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.CARBON_DIOXIDE].volume);
                    break;
                // Method 2 lists nitrogen ahead of the three components shown for method 1.
                case (int)AGA8.Method.G2_CHARACTERISATION:
                    dataTable = dataSetFluid.GasComponentsAGA8Gross;

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[0];
                    dataRow[0] = components[(int)AGA8.Component.NITROGEN].component;
                    dataRow[1] = components[(int)AGA8.Component.NITROGEN].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.NITROGEN].volume);

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[1];
                    dataRow[0] = components[(int)AGA8.Component.HYDROGEN].component;
                    dataRow[1] = components[(int)AGA8.Component.HYDROGEN].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.HYDROGEN].volume);

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[2];
                    dataRow[0] = components[(int)AGA8.Component.CARBON_MONOXIDE].component;
                    dataRow[1] = components[(int)AGA8.Component.CARBON_MONOXIDE].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.CARBON_MONOXIDE].volume);

                    dataTable.Rows.Add();
                    dataRow = dataTable.Rows[3];
                    dataRow[0] = components[(int)AGA8.Component.CARBON_DIOXIDE].component;
                    dataRow[1] = components[(int)AGA8.Component.CARBON_DIOXIDE].symbol;
                    dataRow[2] = string.Format("{0:0.00}", components[(int)AGA8.Component.CARBON_DIOXIDE].volume);
                    break;
                // A method value outside the three known cases leaves no table to fill.
                default:
                    dataTable = null;
                    break;
            }

            return dataTable;
        }
    }
}
