using System;

namespace MeterSizingProgram
{
    public enum MeterType { SMART_CONE, VENTURI, ORIFICE, PITOT }

    /// <summary>
    /// The values equal the fluid combo indexes that the form switches on.
    /// </summary>
    public enum Fluidstates { GAS = 1, AIR, STEAM, LIQUID, STEAM_HP, MF }

    /// <summary>
    /// Everything the form saves to a .privora file. The fields are public because the form passes
    /// them by ref to its validation, and their defaults are the form's defaults.
    /// </summary>
    public class ConfigData
    {
        public MeterType Meter = MeterType.SMART_CONE;

        public string Customer = "";
        public string Location = "";
        public string Tag_number = "";
        public DateTime report_date = DateTime.Today;

        public int cone_meter = 1;
        public double cone_D = 0.815;
        public double cone_d = 0.652;
        public Units.LenghtUnits cone_D_unit = Units.LenghtUnits.INCH;
        public double cone_pipe_thermal_coeff = 9.25e-6;
        public double cone_thermal_coeff = 9.25e-6;
        public Units.ThermalExpansionCoeffUnits cone_thermal_exp_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;

        public double venturi_D = 0.815;
        public double venturi_d = 0.652;
        public Units.LenghtUnits venturi_D_unit = Units.LenghtUnits.INCH;
        public double venturi_Bore_temp = 68;
        public Units.TemperatureUnits venturi_Bore_temp_unit = Units.TemperatureUnits.DEG_F;
        public double venturi_pipe_thermal_coeff = 6.2e-6;
        public double venturi_thermal_coeff = 9.25e-6;
        public Units.ThermalExpansionCoeffUnits venturi_thermal_exp_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;

        public double pitot_D = 0.815;
        public Units.LenghtUnits pitot_D_unit = Units.LenghtUnits.INCH;
        public double pitot_pipe_thermal_coeff = 9.25e-6;
        public Units.ThermalExpansionCoeffUnits pitot_thermal_exp_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;
        public double pitot_ref_temp = 68;
        public Units.TemperatureUnits pitot_ref_temp_unit = Units.TemperatureUnits.DEG_F;

        public double orifice_D = 0.815;
        public double orifice_d = 0.652;
        public Units.LenghtUnits orifice_D_unit = Units.LenghtUnits.INCH;
        public double orifice_pipe_temp = 68;
        public Units.TemperatureUnits orifice_pipe_temp_unit = Units.TemperatureUnits.DEG_F;
        public double orifice_orifice_temp = 68;
        public Units.TemperatureUnits orifice_orifice_temp_unit = Units.TemperatureUnits.DEG_F;
        public double orifice_pipe_thermal_coeff = 6.2e-6;
        public double orifice_orifice_thermal_coeff = 9.25e-6;
        public Units.ThermalExpansionCoeffUnits orifice_pipe_thermal_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;
        public Units.ThermalExpansionCoeffUnits orifice_orifice_thermal_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;

        public double Cd = 0.8166;
        public bool linarized = false;
        public double[] Re_array = new double[10];
        public double[] Cd_array = new double[10];

        public double Pf = 1500;
        public Units.PressureUnits Pf_unit = Units.PressureUnits.PSIG;
        public double Tf = 70;
        public Units.TemperatureUnits Tf_unit = Units.TemperatureUnits.DEG_F;
        public double atmP = 14.696;
        public Units.PressureUnits atmP_unit = Units.PressureUnits.PSIA;
        public double Pb = 14.7;
        public Units.PressureUnits Pb_unit = Units.PressureUnits.PSIA;
        public double Tb = 60;
        public Units.TemperatureUnits Tb_unit = Units.TemperatureUnits.DEG_F;
        public double max_dp = 250;
        public Units.DPUnits dp_unit = Units.DPUnits.IN_H2O;
        public Units.FlowrateUnits flow_unit = Units.FlowrateUnits.SCFH;

        public int FluidType = 0;
        public int y_type = 0;
        public int AGA8_method = 0;
        public double[] gas_components = { 90, 3, 1, 4, 1, 0, 0, 0, 0, 0, 0.5, 0.5, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        public double Gas_SG = 0.60232;
        public double k = 1.3;
        public double u = 0.01;
        public Units.ViscosityUnits u_unit = Units.ViscosityUnits.CP;
        public double Hu = 1000;
        public Units.HeatValUnits Hu_unit = Units.HeatValUnits.BTU_FT3;
        public Units.DensityUnits density_unit = Units.DensityUnits.LB_FT3;
        public double SteamQuality = 100;
        public double Zb = 1;

        public double FlowDensityOverride = 0;
        public double BaseDensityOverride = 0;
        public bool FlowDensityOverrideEnable = false;
        public bool BaseDensityOverrideEnable = false;
        public Units.DensityUnits FlowDensityOverrideUnits = Units.DensityUnits.LB_FT3;
        public Units.DensityUnits BaseDensityOverrideUnits = Units.DensityUnits.LB_FT3;
    }
}
