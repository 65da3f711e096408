/*
 * Copies the form's current control values into the shared UserData object and range-checks them
 * before they are used. It runs one long sequence. First come the meter choice and the text
 * fields. Then every unit combo is cast to its unit enum, and the numeric entries are checked
 * against limits converted into the chosen units. Last, the fluid composition or steam quality is
 * filled in for the selected fluid type. The first failed check shows an error, focuses the field
 * and returns false at once, leaving UserData partly updated.
 */
using System;
using System.Windows.Forms;

namespace MeterSizingProgram
{
    public partial class FormSmartCone : Form
    {
        #region Private Functions

        /// <summary>
        /// Returns true only when every check that applies to the selected meter and fluid passes.
        /// Each ValidateUserEntry call gets a UserData field by ref, and later lines use that field
        /// as the entered number. Unit fields are assigned before the numbers, because the limits
        /// depend on them. DischargeSmartCone or DischargeVenturi is taken from UserData.Cd before
        /// Cd is re-read further down, so it holds the value from the previous pass.
        /// </summary>
        private Boolean UpdateUserData()
        {
            // Scratch bounds reused by every converted range check; each conversion below
            // overwrites both before they are passed on.
            double min, max;

            // Meter Selection
            if (SmartConeToolStripMenuItem.Checked)
            {
                // The four menu checks are tested in turn, so if several are checked the last one
                // wins (orifice over pitot over venturi over smart cone); if none is checked,
                // Meter keeps its earlier value.
                UserData.Meter = MeterType.SMART_CONE;
            }
            // Deliberately not an else-if: each checked item overwrites the one before.
            if (VenturiToolStripMenuItem.Checked)
            {
                UserData.Meter = MeterType.VENTURI;
            }
            if (pitotTubeToolStripMenuItem.Checked)
            {
                UserData.Meter = MeterType.PITOT;
            }
            if (orificeToolStripMenuItem.Checked)
            {
                UserData.Meter = MeterType.ORIFICE;
            }

            // Customer tab
            UserData.Customer = textBoxCustomerName.Text;
            // Free text is copied as typed, with no check; an empty box gives an empty string.
            UserData.Location = textBoxLocation.Text;
            UserData.Tag_number = textBoxTagNumber.Text;
            // The picker's full DateTime value, time part included, is stored.
            UserData.report_date = dateTimePickerCustomer.Value;

            // Meter tab
            // Smart Cone 
            UserData.cone_meter = cmbConeMeter.SelectedIndex + 1;

            // Venturi
            UserData.venturi_D_unit = (Units.LenghtUnits)(cmbVenturiLengthUnits.SelectedIndex);
            // Each unit combo index is cast straight to its enum, so combo item order must match
            // enum order; an empty combo (index -1) becomes enum value -1. cone_meter above adds
            // one instead, so index 0 stores 1.
            UserData.venturi_Bore_temp_unit = (Units.TemperatureUnits)(cmbVenturiBoreTempUnits.SelectedIndex);
            // Venturi thermal coefficient units come from their own combo, while pitot and orifice
            // units below are derived from the length-unit combo.
            UserData.venturi_thermal_exp_coeff_units = (Units.ThermalExpansionCoeffUnits)(cmbVenturiThermalExpCoeffUnits.SelectedIndex);

            // SmartCone
            UserData.cone_thermal_exp_coeff_units = (Units.ThermalExpansionCoeffUnits)(cmbConeThermalExpCoeffUnits.SelectedIndex);

            // Pitot 
            if (cmbPitotLengthUnits.SelectedIndex == 0) UserData.pitot_thermal_exp_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;
            else UserData.pitot_thermal_exp_coeff_units = Units.ThermalExpansionCoeffUnits.MM_MM_C;

            // Orifice
            if (cmbOrificeLengthUnits.SelectedIndex == 0)
            {
                // Length index 0 means inch-based coefficients; any other index, including -1 for
                // an empty combo, falls to the metric MM_MM_C branch.
                UserData.orifice_pipe_thermal_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;
                // Pipe and orifice coefficients always share one unit, chosen by the same length
                // combo.
                UserData.orifice_orifice_thermal_coeff_units = Units.ThermalExpansionCoeffUnits.IN_IN_F;
            }
            else
            {
                UserData.orifice_pipe_thermal_coeff_units = Units.ThermalExpansionCoeffUnits.MM_MM_C;
                UserData.orifice_orifice_thermal_coeff_units = Units.ThermalExpansionCoeffUnits.MM_MM_C;
            }

            // Cone length unit is read separately from the venturi, pitot and orifice length
            // units, so each meter can use a different length unit.
            UserData.cone_D_unit = (Units.LenghtUnits)(cmbConeLengthUnits.SelectedIndex);

            // Gas Operating tab
            UserData.Pf_unit = (Units.PressureUnits)(cmbPressureUnits.SelectedIndex + 5);
            // Pf_unit just above is offset by 5, so the flowing pressure combo starts at the sixth
            // PressureUnits member: index 0 maps to enum value 5. The other pressure combos map
            // index to value directly.
            UserData.Tf_unit = (Units.TemperatureUnits)(cmbTemperatureUnits.SelectedIndex);
            UserData.atmP_unit = (Units.PressureUnits)(cmbAtmUnits.SelectedIndex);
            UserData.Pb_unit = (Units.PressureUnits)(cmbBasePressureUnits.SelectedIndex);
            UserData.Tb_unit = (Units.TemperatureUnits)(cmbTempBaseUnits.SelectedIndex);
            // All these units must be set before the validation below, since the min and max
            // limits are converted into them.
            UserData.dp_unit = (Units.DPUnits)(cmbDPUnits.SelectedIndex);
            UserData.u_unit = (Units.ViscosityUnits)(cmbViscosityUnits.SelectedIndex);
            UserData.density_unit = (Units.DensityUnits)(cmbDensityUnits.SelectedIndex);
            UserData.flow_unit = (Units.FlowrateUnits)(cmbFlowRateUnits.SelectedIndex);
            UserData.Hu_unit = (Units.HeatValUnits)(cmbHeatValUnits.SelectedIndex);

            // Pitot tube reference temperature
            UserData.pitot_D_unit = (Units.LenghtUnits)(cmbPitotLengthUnits.SelectedIndex);
            // Pitot reference temperature unit drives the converted limits checked later in the
            // non-cone branch.
            UserData.pitot_ref_temp_unit = (Units.TemperatureUnits)(cmbPitotRefTempUnits.SelectedIndex);

            // Orifice temperatures
            UserData.orifice_D_unit = (Units.LenghtUnits)(cmbOrificeLengthUnits.SelectedIndex);
            // Orifice pipe and orifice reference temperatures have separate units, and each gets
            // its own converted limits later.
            UserData.orifice_pipe_temp_unit = (Units.TemperatureUnits)(cmbOrificeRefTempPipe.SelectedIndex);
            UserData.orifice_orifice_temp_unit = (Units.TemperatureUnits)(cmbOrificeRefTempOrifice.SelectedIndex);

            // For liquid, both density overrides are always on and take their units from the
            // liquid-specific combos. The gas override checkboxes are ignored.
            if (cmbFluidType.SelectedIndex == (int)Fluidstates.LIQUID)
            {
                // Liquid
                UserData.FlowDensityOverrideEnable = true;
                // With both flags forced true for liquid, the gas override checks near the end are
                // skipped by their own LIQUID test.
                UserData.BaseDensityOverrideEnable = true;
                // Liquid overrides are read from separate combos, so changing the gas density
                // combos has no effect for liquid.
                UserData.FlowDensityOverrideUnits = (Units.DensityUnits)(cmbFlowDensityOverrideUnitsLiquid.SelectedIndex);
                UserData.BaseDensityOverrideUnits = (Units.DensityUnits)(cmbBaseDensityOverrideUnitsLiquid.SelectedIndex);
            }
            else
            {
                // For non-liquid fluids the checkboxes decide whether the override values are
                // validated later.
                UserData.FlowDensityOverrideEnable = chkFlowDensityOverrideEnable.Checked;
                UserData.BaseDensityOverrideEnable = chkBaseDensityOverrideEnable.Checked;
                UserData.FlowDensityOverrideUnits = (Units.DensityUnits)(cmbFlowDensityOverrideUnits.SelectedIndex);
                UserData.BaseDensityOverrideUnits = (Units.DensityUnits)(cmbBaseDensityOverrideUnits.SelectedIndex);
            }

            // Advanced tab

            // Max DP
            if (!ValidateUserEntry(txtMaxDP, "Max. DP", ref UserData.max_dp, RangeType.FULL_RANGE_3, 0.0, 9999)) return false;


            // Discharge Coefficient
            if (UserData.Meter == MeterType.SMART_CONE)
            {
                /* Discharge Coefficient */ DischargeSmartCone = UserData.Cd.ToString();
                /* Linearization */ LinarizationSmartCone = UserData.linarized;
                // Pipe ID
                if (!ValidateUserEntry(txtConePipeID, "Pipe ID", ref UserData.cone_D, RangeType.FULL_RANGE, 0.0, 999))
                    return false;
                // Cone OD
                if (!ValidateUserEntry(txtConeOD, "Cone OD", ref UserData.cone_d, RangeType.FULL_RANGE, 0.0, 999))
                    return false;
                // Cone OD cannot be greater than Pipe ID
                if (UserData.cone_D <= UserData.cone_d)
                {
                    // Equal sizes are rejected too: the test is D <= d, so the cone must be
                    // strictly smaller; the defaults 0.652 and 0.8150 pass.
                    MessageBox.Show("Cone OD must be lower than Pipe ID.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Focus goes to the Pipe ID box, not Cone OD, so the user edits the pipe
                    // first.
                    txtConePipeID.SelectAll();
                    txtConePipeID.Focus();
                    // Cd and linearisation are not yet read at this point, so returning here
                    // leaves them unchanged from before.
                    return false;
                }
                // Pipe thermal coefficient
                if (!ValidateUserEntry(txtConePipeThermalCoeff, "Pipe Thermal Exp. Coefficient E-6", ref UserData.cone_pipe_thermal_coeff, RangeType.FULL_RANGE, 0.0, 99.0))
                    return false;
                // The entry is in units of 1e-6 and is checked for 0 to 99 before scaling: 9.25
                // typed becomes 9.25e-6 stored.
                UserData.cone_pipe_thermal_coeff /= 1e6;
                // Cone thermal coefficient
                if (!ValidateUserEntry(txtConeThermalCoeff, "Cone Thermal Exp. Coefficient E-6", ref UserData.cone_thermal_coeff, RangeType.FULL_RANGE, 0.0, 99.0))
                    return false;
                // Same E-6 scaling as the pipe coefficient, so both coefficients reach the
                // calculations in plain per-degree form.
                UserData.cone_thermal_coeff /= 1e6;
                // When opened is set, the venturi boxes (the other meter's fields) are filled with
                // fixed starting values and the flag is cleared. Whichever branch runs first
                // consumes the flag, so only one set of defaults is written.
                if (opened)
                {
                    txtVenturiPipeID.Text = "0.82";
                    txtVenturiBoreID.Text = "0.65";
                    // This value is text only; it is range-checked when the non-cone branch next
                    // runs, against limits in its unit.
                    txtVenturiBoreTemp.Text = "68"; // Fahrenheit
                    txtVenturiPipeThermalCoeff.Text = "6.2";
                    txtVenturiThermalCoeff.Text = "9.25";
                    // Clearing here stops the defaults overwriting user edits on later calls.
                    opened = false;
                }
            }
            else
            {

                /* Discharge Coefficient */ DischargeVenturi = UserData.Cd.ToString();
                /* Linearization */ LinarizationVenturi = UserData.linarized;

                // Venturi
                // Pipe ID
                if (!ValidateUserEntry(txtVenturiPipeID, "Pipe ID", ref UserData.venturi_D, RangeType.FULL_RANGE, 0.0, 999))
                    return false;
                // Bore ID
                if (!ValidateUserEntry(txtVenturiBoreID, "Bore ID", ref UserData.venturi_d, RangeType.FULL_RANGE, 0.0, 999))
                    return false;

                // Pitot 
                // Pipe ID
                if (!ValidateUserEntry(txtPitotPipeID, "Pipe ID", ref UserData.pitot_D, RangeType.FULL_RANGE, 0.0, 999))
                    return false;
                // Pipe thermal coefficient
                if (!ValidateUserEntry(txtPitotThermalExp, "Pipe ID", ref UserData.pitot_pipe_thermal_coeff, RangeType.FULL_RANGE, 0.0, 999))
                    return false;
                // The pitot coefficient is checked for 0 to 999 before the E-6 scaling, unlike the
                // 0 to 99 range of the other coefficients. The venturi, pitot and orifice entries
                // are all validated in this branch, whichever of those three meters is selected.
                UserData.pitot_pipe_thermal_coeff /= 1e6;

                // Orifice
                // Pipe ID
                if (!ValidateUserEntry(txtOrificePipeID, "Pipe ID", ref UserData.orifice_D, RangeType.FULL_RANGE, 0.0, 999))
                    return false;
                // Orifice ID
                if (!ValidateUserEntry(txtOrificeOrificeID, "Pipe ID", ref UserData.orifice_d, RangeType.FULL_RANGE, 0.0, 999))
                    return false;

                // Bore ID cannot be greater than Pipe ID
                if (UserData.venturi_D <= UserData.venturi_d)
                {
                    // Strictly smaller is required, as for the cone: bore 0.65 against pipe 0.82
                    // passes, while equal values fail.
                    MessageBox.Show("Bore ID must be lower than Pipe ID.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtVenturiPipeID.SelectAll();
                    txtVenturiPipeID.Focus();
                    // Orifice and pitot sizes have already been stored by this point; only their
                    // temperatures and coefficients are still unread.
                    return false;
                }
                // Validade only for the max temperatures of the meters
                min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.venturi_Bore_temp_unit));
                // The limits are -200 to 760 degrees F in the bore temperature unit, rounded to
                // whole numbers. In Celsius that gives about -128.9 rounded to -129, and about
                // 404.4 rounded to 404.
                max = Math.Round(Units.ConvertTemperature(760.0, Units.TemperatureUnits.DEG_F, UserData.venturi_Bore_temp_unit));
                if (!ValidateUserEntry(txtVenturiBoreTemp, "Bore Ref. temperature", ref UserData.venturi_Bore_temp, RangeType.FULL_RANGE, min, max))
                    return false;
                min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.orifice_pipe_temp_unit));
                // The same -200 to 760 degrees F window, converted into the orifice pipe
                // temperature unit.
                max = Math.Round(Units.ConvertTemperature(760.0, Units.TemperatureUnits.DEG_F, UserData.orifice_pipe_temp_unit));
                if (!ValidateUserEntry(txtOrificeRefTempPipe, "Orifice Ref. temperature Pipe", ref UserData.orifice_pipe_temp, RangeType.FULL_RANGE, min, max))
                    return false;
                min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.orifice_orifice_temp_unit));
                // Converted separately because the orifice plate temperature may use a different
                // unit from the pipe.
                max = Math.Round(Units.ConvertTemperature(760.0, Units.TemperatureUnits.DEG_F, UserData.orifice_orifice_temp_unit));
                if (!ValidateUserEntry(txtOrificeRefTempOrifice, "Orifice Ref. temperature Orifice", ref UserData.orifice_orifice_temp, RangeType.FULL_RANGE, min, max))
                    return false;
                min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.pitot_ref_temp_unit));
                // The pitot limits use the same degrees F window, converted into its own unit.
                max = Math.Round(Units.ConvertTemperature(760.0, Units.TemperatureUnits.DEG_F, UserData.pitot_ref_temp_unit));
                if (!ValidateUserEntry(txtPitotRefTemp, "Pitot Ref. temperature", ref UserData.pitot_ref_temp, RangeType.FULL_RANGE, min, max))
                    return false;
                // Pipe thermal coefficient
                if (!ValidateUserEntry(txtVenturiPipeThermalCoeff, "Thermal Expansion of Pipe E-6", ref UserData.venturi_pipe_thermal_coeff, RangeType.FULL_RANGE, 0.0, 99.0))
                    return false;
                // The venturi pipe coefficient is stored as entered times 1e-6, after the 0 to 99
                // check.
                UserData.venturi_pipe_thermal_coeff /= 1e6;
                // Bore thermal coefficient
                if (!ValidateUserEntry(txtVenturiThermalCoeff, "Thermal Coefficient E-6", ref UserData.venturi_thermal_coeff, RangeType.FULL_RANGE, 0.0, 99.0))
                    return false;
                // The bore coefficient gets the same E-6 scaling.
                UserData.venturi_thermal_coeff /= 1e6;
                // Pipe thermal coefficient
                if (!ValidateUserEntry(txtOrificePipeThermalCoef, "Thermal Expansion of Pipe E-6", ref UserData.orifice_pipe_thermal_coeff, RangeType.FULL_RANGE, 0.0, 99.0))
                    return false;
                // The orifice pipe coefficient follows the same pattern.
                UserData.orifice_pipe_thermal_coeff /= 1e6;
                // Orifice thermal coefficient
                if (!ValidateUserEntry(txtOrificeOrificeThermalCoef, "Thermal Coefficient E-6", ref UserData.orifice_orifice_thermal_coeff, RangeType.FULL_RANGE, 0.0, 99.0))
                    return false;
                // Scaling after validation means a value of 99 on screen is stored as 9.9e-5.
                UserData.orifice_orifice_thermal_coeff /= 1e6;

                // Mirror of the cone branch: the first run with opened set fills the cone fields
                // with starting values instead.
                if (opened)
                {
                    // Index 0 is selected in both cone combos; cone_meter was already read above,
                    // so this change takes effect on the next call.
                    cmbConeMeter.SelectedIndex = 0;
                    cmbARCSelection.SelectedIndex = 0;
                    txtConePipeID.Text = "0.8150";
                    txtConeOD.Text = "0.652";
                    txtConePipeThermalCoeff.Text = "9.25";
                    txtConeThermalCoeff.Text = "9.25";
                    opened = false;
                }
            }

            // When linearisation is off, one Cd is used for every point.
            if (!chkCdLinarization.Checked)
            {
                UserData.linarized = false;
                // Cd must be within 0 to 1.1 and then pass a POSITIVE check on the same box.
                if (!ValidateUserEntry(txtDischargeCoeff, "Discharge Coefficient", ref UserData.Cd, RangeType.FULL_RANGE, 0.0, 1.1))
                    return false;
                if (!ValidateUserEntry(txtDischargeCoeff, "Discharge Coefficient", ref UserData.Cd, RangeType.POSITIVE, 0.0, 1.1))
                    return false;
                // The first ten Cd_array entries are all set to the same Cd, so anything reading
                // the array sees a constant coefficient.
                for (int i = 0; i < 10; i++) UserData.Cd_array[i] = UserData.Cd;
            }
            else
            {
                UserData.linarized = true;
                // Reading and checking the per-point Cd values is left to
                // ReadAndValidateLinarisationCdValues; false stops the update.
                if (!ReadAndValidateLinarisationCdValues(true))
                    return false;
            }

            // Atmospheric pressure limits converted from bar to the entered unit
            min = Math.Round(Units.ConvertPressure(0.5, Units.PressureUnits.BARA, UserData.atmP_unit, 0.0), 2);
            // Limits are 0.5 to 1.1 bar converted into the chosen unit and rounded to two places.
            // In BARA they stay 0.50 and 1.10; in psia they are about 7.25 and 15.95. A zero
            // atmosphere is passed, since these are absolute values.
            max = Math.Round(Units.ConvertPressure(1.1, Units.PressureUnits.BARA, UserData.atmP_unit, 0.0), 2);

            // Athmospheric Pressure
            if (!ValidateUserEntry(txtAtmosphericPreassure, "Atmospheric Pressure", ref UserData.atmP, RangeType.FULL_RANGE, min, max))
                return false;

            // Get atmospheric pressure in MPA
            double atmosMPA = Units.ConvertPressure(UserData.atmP, (Units.PressureUnits)cmbAtmUnits.SelectedIndex, Units.PressureUnits.MPAA, 0.0);
            // atmosMPA is passed to the later pressure limit conversions as the atmosphere used
            // for gauge units.

            if (!pitotTubeToolStripMenuItem.Checked)
            {
                // Isentropic Exponent
                if (!ValidateUserEntry(txtIsentropicExponent, "Isentropic Exponent", ref UserData.k, RangeType.FULL_RANGE_2, 0.0, 10.0))
                    return false;
            }

            // HighLimit is used only in the STEAM case, where it holds a temperature threshold
            // converted into the current unit.
            double HighLimit;
            // Index 0 is the typical natural gas, which has no Fluidstates value. STEAM_HP is
            // checked like a liquid. Any other index skips all fluid-specific checks.
            switch (cmbFluidType.SelectedIndex)
            {
                // Fluid types: 
                case 0:// -- GAS, 
                // Index 0 and the GAS and AIR states share one set of checks.
                case (int)Fluidstates.GAS:
                case (int)Fluidstates.AIR:
                       // Specific Gravity
                    if (!ValidateUserEntry(txtSpecificGravity, "Specific Gravity", ref UserData.Gas_SG, RangeType.FULL_RANGE, 0.07, 1.52))
                        return false;
                    // Base Pressure (in current unit)
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pb_unit, atmosMPA), 3);
                    // Base pressure limits are 7.25 to 40000 psia converted into Pb_unit and
                    // rounded to three places. atmosMPA is used for gauge units.
                    max = Math.Round(Units.ConvertPressure(40000.0, Units.PressureUnits.PSIA, UserData.Pb_unit, atmosMPA), 3);
                    // Subtracting the atmosphere for a gauge unit can make the converted minimum
                    // negative, so it is raised to zero.
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    if (!ValidateUserEntry(txtBasePreasure, "Base Pressure", ref UserData.Pb, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Flowing pressure (in current unit)
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pf_unit, atmosMPA), 0);
                    // Flowing pressure limits are rounded to whole units. In psia they stay 7.25
                    // rounded to 7 and 40000.
                    max = Math.Round(Units.ConvertPressure(40000.0, Units.PressureUnits.PSIA, UserData.Pf_unit, atmosMPA), 0);
                    if (!ValidateUserEntry(txtFlowingPressure, "Pressure", ref UserData.Pf, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Base temperature
                    min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.Tb_unit));
                    // Base temperature uses the same -200 to 760 degrees F window as the meter
                    // reference temperatures.
                    max = Math.Round(Units.ConvertTemperature(760.0, Units.TemperatureUnits.DEG_F, UserData.Tb_unit));
                    if (!ValidateUserEntry(txtBaseTemperature, "Base temperature", ref UserData.Tb, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Flow Temperature
                    min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.Tf_unit));
                    // The flow temperature window is the same, converted into Tf_unit.
                    max = Math.Round(Units.ConvertTemperature(760.0, Units.TemperatureUnits.DEG_F, UserData.Tf_unit));
                    if (!ValidateUserEntry(txtFlowingTemperature, "Flow temperature", ref UserData.Tf, RangeType.FULL_RANGE, min, max))
                        return false;
                    break;
                case (int)Fluidstates.STEAM:
                    // Flow Temperature
                    min = Math.Round(Units.ConvertTemperature(-200.0, Units.TemperatureUnits.DEG_F, UserData.Tf_unit));
                    // For steam the first flow temperature check allows up to 9999 degrees F. The
                    // same field is checked again below against the kelvin window, so Tf must pass
                    // both.
                    max = Math.Round(Units.ConvertTemperature(9999.0, Units.TemperatureUnits.DEG_F, UserData.Tf_unit));
                    // Specific gravity is read next, but only positivity is requested for steam.
                    if (!ValidateUserEntry(txtFlowingTemperature, "Flow temperature", ref UserData.Tf, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Specific Gravity
                    if (!ValidateUserEntry(txtSpecificGravity, "Specific Gravity", ref UserData.Gas_SG, RangeType.POSITIVE, 0.0, 0.0))
                        return false;
                    // Base Temperature
                    min = Math.Round(Units.ConvertTemperature(273.15, Units.TemperatureUnits.DEG_K, UserData.Tb_unit), 2);
                    // Base temperature must be 273.15 to 2273.15 K, converted into Tb_unit and
                    // rounded to two places.
                    max = Math.Round(Units.ConvertTemperature(2273.15, Units.TemperatureUnits.DEG_K, UserData.Tb_unit), 2);
                    if (!ValidateUserEntry(txtBaseTemperature, "Base temperature", ref UserData.Tb, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Flow Temperature
                    min = Math.Round(Units.ConvertTemperature(273.15, Units.TemperatureUnits.DEG_K, UserData.Tf_unit), 2);
                    // Second Tf check, rounded to two places, in the same kelvin window as the
                    // base temperature.
                    max = Math.Round(Units.ConvertTemperature(2273.15, Units.TemperatureUnits.DEG_K, UserData.Tf_unit), 2);
                    if (!ValidateUserEntry(txtFlowingTemperature, "Flow temperature", ref UserData.Tf, RangeType.FULL_RANGE, min, max))
                        return false;

                    // Base pressure limit according to base temperature
                    HighLimit = Math.Round(Units.ConvertTemperature(1073.15, Units.TemperatureUnits.DEG_K, UserData.Tb_unit), 2);
                    // Base Pressure
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pb_unit, atmosMPA), 3);
                    // The same negative-minimum clamp as in the gas case.
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    // Tb was validated above, so this comparison uses the entered value. At or
                    // below 1073.15 K (800.00 in Celsius) the maximum is 100 MPa absolute; above
                    // it the maximum is 10 MPa.
                    if (UserData.Tb <= HighLimit)
                    {
                        max = Math.Round(Units.ConvertPressure(100.0, Units.PressureUnits.MPAA, UserData.Pb_unit, atmosMPA), 3);
                        if (!ValidateUserEntry(txtBasePreasure, "Base Pressure", ref UserData.Pb, RangeType.FULL_RANGE, min, max))
                            return false;
                    }
                    else
                    {
                        // The hotter case allows only a tenth of the pressure.
                        max = Math.Round(Units.ConvertPressure(10.0, Units.PressureUnits.MPAA, UserData.Pb_unit, atmosMPA), 3);
                        if (!ValidateUserEntry(txtBasePreasure, "Base Pressure", ref UserData.Pb, RangeType.FULL_RANGE, min, max))
                            return false;
                    }

                    // Flow pressure limit according to flow temperature
                    HighLimit = Math.Round(Units.ConvertTemperature(1073.15, Units.TemperatureUnits.DEG_K, UserData.Tf_unit), 2);
                    // Flow Pressure
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pf_unit, atmosMPA), 3);
                    // Clamp again, for the flowing pressure unit.
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    // The same temperature-dependent maximum, driven by the validated Tf and
                    // converted into Pf_unit.
                    if (UserData.Tf <= HighLimit)
                    {
                        max = Math.Round(Units.ConvertPressure(100.0, Units.PressureUnits.MPAA, UserData.Pf_unit, atmosMPA), 3);
                        if (!ValidateUserEntry(txtFlowingPressure, "Flow Pressure", ref UserData.Pf, RangeType.FULL_RANGE, min, max))
                            return false;
                    }
                    else
                    {
                        max = Math.Round(Units.ConvertPressure(10.0, Units.PressureUnits.MPAA, UserData.Pf_unit, atmosMPA), 3);
                        if (!ValidateUserEntry(txtFlowingPressure, "Flow Pressure", ref UserData.Pf, RangeType.FULL_RANGE, min, max))
                            return false;
                    }
                    break;
                // Flowing pressure is checked twice for liquid: first 0 to 9999, then against the
                // LOW_RANGE minimum below.
                case (int)Fluidstates.LIQUID:
                    // Flow Pressure
                    if (!ValidateUserEntry(txtFlowingPressure, "Flow Pressure", ref UserData.Pf, RangeType.FULL_RANGE, 0.0, 9999.0))
                        return false;
                    // Molecular weight (Note: For liquids MV is the Specific Gravity)
                    if (!ValidateUserEntry(txtSpecificGravity, "Specific Gravity", ref UserData.Gas_SG, RangeType.POSITIVE, 0.0, 0.0))
                        return false;
                    // Base Pressure limit
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pb_unit, atmosMPA), 3);
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    // LOW_RANGE is used here with min computed just above; the max passed is
                    // whatever the earlier code left in that variable.
                    if (!ValidateUserEntry(txtBasePreasure, "Base Pressure", ref UserData.Pb, RangeType.LOW_RANGE, min, max))
                        return false;
                    // Flowing Pressure
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pf_unit, atmosMPA), 3);
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    // The same LOW_RANGE check is applied to the flowing pressure with its own
                    // converted minimum.
                    if (!ValidateUserEntry(txtFlowingPressure, "Pressure", ref UserData.Pf, RangeType.LOW_RANGE, min, max))
                        return false;
                    // Base temperature
                    min = Math.Round(Units.ConvertTemperature(-50.0, Units.TemperatureUnits.DEG_C, UserData.Tb_unit));
                    // Liquid temperatures use a -50 to 150 degrees C window. In Fahrenheit that is
                    // -58 to 302.
                    max = Math.Round(Units.ConvertTemperature(150.0, Units.TemperatureUnits.DEG_C, UserData.Tb_unit));
                    if (!ValidateUserEntry(txtBaseTemperature, "Base temperature", ref UserData.Tb, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Flow Temperature
                    min = Math.Round(Units.ConvertTemperature(-50.0, Units.TemperatureUnits.DEG_C, UserData.Tf_unit));
                    // The same window for flow temperature, converted into Tf_unit.
                    max = Math.Round(Units.ConvertTemperature(150.0, Units.TemperatureUnits.DEG_C, UserData.Tf_unit));
                    if (!ValidateUserEntry(txtFlowingTemperature, "Flow temperature", ref UserData.Tf, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Flow Density Override
                    min = Math.Round(Units.ConvertDensity(100.0, Units.DensityUnits.KG_M3, UserData.FlowDensityOverrideUnits), 1);
                    // Density limits are 100 to 1200 kg/m3 in the override unit, rounded to one
                    // place. In kg/m3 they stay 100.0 and 1200.0.
                    max = Math.Round(Units.ConvertDensity(1200.0, Units.DensityUnits.KG_M3, UserData.FlowDensityOverrideUnits), 1);
                    if (!ValidateUserEntry(txtFlowDensityOverrideLiquid, "Flow Density Override", ref UserData.FlowDensityOverride, RangeType.FULL_RANGE, min, max))
                    {
                        // After a failed check the liquid box is selected and focused again.
                        txtFlowDensityOverrideLiquid.SelectAll();
                        txtFlowDensityOverrideLiquid.Focus();
                        return false;
                    }
                    // Base Density Override
                    min = Math.Round(Units.ConvertDensity(100.0, Units.DensityUnits.KG_M3, UserData.BaseDensityOverrideUnits), 1);
                    // The base density override uses the same 100 to 1200 kg/m3 window in its own
                    // unit.
                    max = Math.Round(Units.ConvertDensity(1200.0, Units.DensityUnits.KG_M3, UserData.BaseDensityOverrideUnits), 1);
                    if (!ValidateUserEntry(txtBaseDensityOverrideLiquid, "Base Density Override", ref UserData.BaseDensityOverride, RangeType.FULL_RANGE, min, max))
                    {
                        txtBaseDensityOverrideLiquid.SelectAll();
                        txtBaseDensityOverrideLiquid.Focus();
                        return false;
                    }
                    // The liquid density overrides are fully handled here; the gas override checks
                    // after the switch skip liquid.
                    break;
                // The flowing pressure, specific gravity, pressure and temperature checks are the
                // same as for LIQUID. There are no density override checks in this case.
                case (int)Fluidstates.STEAM_HP:
                    // Flow Pressure
                    if (!ValidateUserEntry(txtFlowingPressure, "Flow Pressure", ref UserData.Pf, RangeType.FULL_RANGE, 0.0, 9999.0))
                        return false;
                    // Molecular weight (Note: For liquids MV is the Specific Gravity)
                    if (!ValidateUserEntry(txtSpecificGravity, "Specific Gravity", ref UserData.Gas_SG, RangeType.POSITIVE, 0.0, 0.0))
                        return false;
                    // Base Pressure limit
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pb_unit, atmosMPA), 3);
                    // Same clamp as in the liquid case.
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    // As in the liquid case, LOW_RANGE gets a freshly computed min and the max
                    // left from earlier code.
                    if (!ValidateUserEntry(txtBasePreasure, "Base Pressure", ref UserData.Pb, RangeType.LOW_RANGE, min, max))
                        return false;
                    // Flowing Pressure
                    min = Math.Round(Units.ConvertPressure(7.25, Units.PressureUnits.PSIA, UserData.Pf_unit, atmosMPA), 3);
                    if (min < 0.0)
                    {
                        min = 0.0;
                    }
                    if (!ValidateUserEntry(txtFlowingPressure, "Pressure", ref UserData.Pf, RangeType.LOW_RANGE, min, max))
                        return false;
                    // Base temperature
                    min = Math.Round(Units.ConvertTemperature(-50.0, Units.TemperatureUnits.DEG_C, UserData.Tb_unit));
                    // STEAM_HP uses the liquid -50 to 150 degrees C window, not the steam kelvin
                    // window.
                    max = Math.Round(Units.ConvertTemperature(150.0, Units.TemperatureUnits.DEG_C, UserData.Tb_unit));
                    if (!ValidateUserEntry(txtBaseTemperature, "Base temperature", ref UserData.Tb, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Flow Temperature
                    min = Math.Round(Units.ConvertTemperature(-50.0, Units.TemperatureUnits.DEG_C, UserData.Tf_unit));
                    max = Math.Round(Units.ConvertTemperature(150.0, Units.TemperatureUnits.DEG_C, UserData.Tf_unit));
                    if (!ValidateUserEntry(txtFlowingTemperature, "Flow temperature", ref UserData.Tf, RangeType.FULL_RANGE, min, max))
                        return false;
                    // Any other fluid index leaves this switch without fluid-specific checks.
                    break;
            }

            // Viscosity
            if (!ValidateUserEntry(txtViscosity, "Viscosity", ref UserData.u, RangeType.FULL_RANGE_2, 0.0, 10.0))
                return false;

            // Flow Density Override
            if ((UserData.FlowDensityOverrideEnable == true) && (cmbFluidType.SelectedIndex != (int)Fluidstates.LIQUID))
            {
                // The gas density overrides only have to be positive, with no upper limit. Liquid
                // was already range-checked in its own case, which is why it is excluded here.
                if (!ValidateUserEntry(txtFlowDensityOverride, "Flow Density Override", ref UserData.FlowDensityOverride, RangeType.POSITIVE, 0.0, 0.0))
                {
                    // The gas override boxes sit on the Advanced tab, so it is brought forward
                    // before focusing the failed box.
                    tabControlCustomer.SelectedTab = tabPageAdvanced;
                    txtFlowDensityOverride.SelectAll();
                    txtFlowDensityOverride.Focus();
                    return false;
                }
            }

            // Base Density Override
            if ((UserData.BaseDensityOverrideEnable == true) && (cmbFluidType.SelectedIndex != (int)Fluidstates.LIQUID))
            {
                // The same positive-only check applies to the base override when its checkbox is
                // on.
                if (!ValidateUserEntry(txtBaseDensityOverride, "Base Density Override", ref UserData.BaseDensityOverride, RangeType.POSITIVE, 0.0, 0.0))
                {
                    // As above, the Advanced tab is shown so the focused box is visible.
                    tabControlCustomer.SelectedTab = tabPageAdvanced;
                    txtBaseDensityOverride.SelectAll();
                    txtBaseDensityOverride.Focus();
                    return false;
                }
            }

            // Meter Operating tab
            UserData.FluidType = cmbFluidType.SelectedIndex;
            // FluidType and y_type are stored only after all checks pass; an early return keeps
            // their previous values.
            UserData.y_type = cmbFluidCompressibilityType.SelectedIndex;
            // The composition step is chosen by the same fluid index as the checks above.
            switch (cmbFluidType.SelectedIndex)
            {
                // Index 0 writes a fixed composition with the Detail method: 80 + 2.5 + 4 + 10 +
                // 2.5 + 0.1 + 0.9 = 100, so the listed components add up to 100.
                case 0: // GAS
                    UserData.AGA8_method = (int)AGA8.Method.D_CHARACTERISATION;
                    UserData.gas_components[(int)AGA8.Component.METHANE] = 80.0;
                    UserData.gas_components[(int)AGA8.Component.NITROGEN] = 2.5;
                    UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE] = 4.0;
                    UserData.gas_components[(int)AGA8.Component.ETHANE] = 10.0;
                    UserData.gas_components[(int)AGA8.Component.PROPANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.WATER] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.HYDROGEN_SULFIDE] = 2.5;
                    UserData.gas_components[(int)AGA8.Component.HYDROGEN] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.OXIGEN] = 0.1;
                    UserData.gas_components[(int)AGA8.Component.I_BUTANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_BUTANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.I_PENTANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_PENTANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_HEXANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_HEPTANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_OCTANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_NONANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.N_DECANE] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.HELIUM] = 0.0;
                    UserData.gas_components[(int)AGA8.Component.ARGON] = 0.9;
                    // Every component index is written, so no value from an earlier composition
                    // remains.
                    break;

                case (int)Fluidstates.GAS:
                    // The AGA8 method is the selected tab's index, so tab order must match the
                    // AGA8.Method values.
                    UserData.AGA8_method = tabFluids.SelectedIndex;
                    if (!checkComponentsAGA8TextBoxes((AGA8.Method)UserData.AGA8_method, true))
                    {
                        return false;
                    }
                    switch (UserData.AGA8_method)
                    {
                        // Detail reads all twenty-one components from their text boxes.
                        case (int)AGA8.Method.D_CHARACTERISATION: // Detail
                            UserData.gas_components[(int)AGA8.Component.METHANE] = Convert.ToDouble(textBoxMethane.Text);
                            UserData.gas_components[(int)AGA8.Component.NITROGEN] = Convert.ToDouble(textBoxNitrogen.Text);
                            UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE] = Convert.ToDouble(textBoxCarbonDioxide.Text);
                            UserData.gas_components[(int)AGA8.Component.ETHANE] = Convert.ToDouble(textBoxEthane.Text);
                            UserData.gas_components[(int)AGA8.Component.PROPANE] = Convert.ToDouble(textBoxPropane.Text);
                            UserData.gas_components[(int)AGA8.Component.WATER] = Convert.ToDouble(textBoxWater.Text);
                            UserData.gas_components[(int)AGA8.Component.HYDROGEN_SULFIDE] = Convert.ToDouble(textBoxHydrogenSulfide.Text);
                            UserData.gas_components[(int)AGA8.Component.HYDROGEN] = Convert.ToDouble(textBoxHydrogen.Text);
                            UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE] = Convert.ToDouble(textBoxCarbonMonoxide.Text);
                            UserData.gas_components[(int)AGA8.Component.OXIGEN] = Convert.ToDouble(textBoxOxigen.Text);
                            UserData.gas_components[(int)AGA8.Component.I_BUTANE] = Convert.ToDouble(textBoxIButane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_BUTANE] = Convert.ToDouble(textBoxNButane.Text);
                            UserData.gas_components[(int)AGA8.Component.I_PENTANE] = Convert.ToDouble(textBoxIPentane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_PENTANE] = Convert.ToDouble(textBoxNPentane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_HEXANE] = Convert.ToDouble(textBoxNHexane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_HEPTANE] = Convert.ToDouble(textBoxNHeptane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_OCTANE] = Convert.ToDouble(textBoxNOctane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_NONANE] = Convert.ToDouble(textBoxNNonane.Text);
                            UserData.gas_components[(int)AGA8.Component.N_DECANE] = Convert.ToDouble(textBoxNDecane.Text);
                            UserData.gas_components[(int)AGA8.Component.HELIUM] = Convert.ToDouble(textBoxHelium.Text);
                            UserData.gas_components[(int)AGA8.Component.ARGON] = Convert.ToDouble(textBoxArgon.Text);
                            break;

                        // Gross 1 reads only CO2, hydrogen and CO, and zeroes every other
                        // component so earlier values do not carry over.
                        case (int)AGA8.Method.G1_CHARACTERISATION: // Gross 1
                            UserData.gas_components[(int)AGA8.Component.METHANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.NITROGEN] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE] = Convert.ToDouble(textBoxG1CO2.Text);
                            UserData.gas_components[(int)AGA8.Component.ETHANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.PROPANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.WATER] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.HYDROGEN_SULFIDE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.HYDROGEN] = Convert.ToDouble(textBoxG1Hydrogen.Text);
                            UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE] = Convert.ToDouble(textBoxG1CO.Text);
                            UserData.gas_components[(int)AGA8.Component.OXIGEN] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.I_BUTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_BUTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.I_PENTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_PENTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_HEXANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_HEPTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_OCTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_NONANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_DECANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.HELIUM] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.ARGON] = 0.0;
                            // Calorific value limit check
                            if (!ValidateUserEntry(txtHeatValue, "Heating Value", ref UserData.Hu, RangeType.POSITIVE, 0.0, 0.0))
                                return false;
                            // After the positive check, the heating value must also lie in 0 to
                            // 1800 BTU/ft3, converted into Hu_unit and rounded to four places.
                            min = Math.Round(Units.ConvertHeatValue(0.0, Units.HeatValUnits.BTU_FT3, UserData.Hu_unit), 4);
                            max = Math.Round(Units.ConvertHeatValue(1800.0, Units.HeatValUnits.BTU_FT3, UserData.Hu_unit), 4);
                            if ((UserData.Hu < min) || (UserData.Hu > max))
                            {
                                // {0:g} prints the bounds in general format, followed by the unit
                                // symbol for Hu_unit.
                                MessageBox.Show(string.Format("Heat value must be in range from {0:g} to {1:g} {2}", min, max, Units.getHeatValUnitSymbol(UserData.Hu_unit)), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                txtHeatValue.SelectAll();
                                txtHeatValue.Focus();
                                return false;
                            }
                            break;

                        // Gross 2 reads nitrogen, CO2, hydrogen and CO, zeroes the rest and does
                        // not check the heating value.
                        case (int)AGA8.Method.G2_CHARACTERISATION: // Gross 2
                            UserData.gas_components[(int)AGA8.Component.METHANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.NITROGEN] = Convert.ToDouble(textBoxG2Nitrogen.Text);
                            UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE] = Convert.ToDouble(textBoxG2CO2.Text);
                            UserData.gas_components[(int)AGA8.Component.ETHANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.PROPANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.WATER] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.HYDROGEN_SULFIDE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.HYDROGEN] = Convert.ToDouble(textBoxG2Hydrogen.Text);
                            UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE] = Convert.ToDouble(textBoxG2CO.Text);
                            UserData.gas_components[(int)AGA8.Component.OXIGEN] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.I_BUTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_BUTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.I_PENTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_PENTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_HEXANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_HEPTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_OCTANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_NONANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.N_DECANE] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.HELIUM] = 0.0;
                            UserData.gas_components[(int)AGA8.Component.ARGON] = 0.0;
                            break;
                    }
                    // An AGA8_method outside the three cases leaves gas_components unchanged.
                    break;

                // Air leaves gas_components exactly as they were and only sets the method to
                // Detail.
                case (int)Fluidstates.AIR:
                    UserData.AGA8_method = (int)AGA8.Method.D_CHARACTERISATION;
                    break;

                case (int)Fluidstates.STEAM:
                    // Steam quality must be a percentage from 0 to 100 before it is parsed below.
                    if (!ValidateUserPercentage(txtSteamQ, 0.0, 100.0, true, "Steam Quality"))
                        return false;
                    // The text is parsed again here rather than taken from the validation call, so
                    // it relies on that check having accepted a parseable number.
                    UserData.SteamQuality = Convert.ToDouble(txtSteamQ.Text);
                    break;
            }
            // Liquid and STEAM_HP have no case in this switch, and reaching here means every check
            // that applied passed.
            return true;
        }
        #endregion
    }
}
