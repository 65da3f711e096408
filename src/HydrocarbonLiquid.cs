using System.Data;

namespace MeterSizingProgram
{
    /// <summary>
    /// A liquid has no equation of state here: its flowing and base densities are the two liquid
    /// density entries, which the form hands over as the density overrides.
    /// </summary>
    public class HydrocarbonLiquid : FluidClass
    {
        public HydrocarbonLiquid()
        {
            fluid_type = fluid.HYDROCARBON_LIQUID;
        }

        public override bool CalculateGasFlow()
        {
            failMessage = "";
            ConvertConditions();
            Zf = 0.0;
            SetDensities(0.0, 0.0);
            return true;
        }

        public override DataTable FlowingFluidTable()
        {
            DataTable table = new DataSetFluid().FlowingFluid;
            AddRow(table, "SG", "Specific Gravity", UserData.Gas_SG, "");
            AddRow(table, "ρb", "Density at Base", FormatDensity(ro_b), Units.getDensityUnitSymbol(UserData.density_unit));
            AddRow(table, "μ", "Viscosity", UserData.u, Units.getViscosityUnitSymbol(UserData.u_unit));
            return table;
        }
    }
}
