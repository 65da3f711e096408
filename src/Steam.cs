using System.Data;

namespace MeterSizingProgram
{
    /// <summary>
    /// Saturated steam by IAPWS-IF97: the flowing state lies on the saturation line at the flowing
    /// pressure, mixed by the steam quality; the base state is wherever (Pb, Tb) lies.
    /// </summary>
    public class Steam : FluidClass
    {
        public const double MW_WATER = 18.015268;

        public Steam()
        {
            fluid_type = fluid.SATURATED_STEAM;
        }

        public override bool CalculateGasFlow()
        {
            failMessage = "";
            ConvertConditions();
            double rhoL, rhoV, baseDensity;
            if (!IF97.SaturatedDensities(Pf_kPa / 1000.0, out rhoL, out rhoV, out failMessage) || !IF97.Density(Pb_kPa / 1000.0, Tb_K, out baseDensity, out failMessage))
                return false;
            double x = UserData.SteamQuality / 100.0;
            double flowDensity = 1.0 / (x / rhoV + (1.0 - x) / rhoL);
            MW_gas = MW_WATER;
            R_gas = IF97.R * 1000.0;
            Zf = Pf_kPa * 1000.0 / (flowDensity * R_gas * IF97.SaturationTemperature(Pf_kPa / 1000.0));
            UserData.Zb = Pb_kPa * 1000.0 / (baseDensity * R_gas * Tb_K);
            SetDensities(flowDensity, baseDensity);
            return true;
        }

        public override DataTable FlowingFluidTable()
        {
            DataTable table = base.FlowingFluidTable();
            AddRow(table, "x", "Steam Quality", UserData.SteamQuality, "%");
            return table;
        }
    }
}
