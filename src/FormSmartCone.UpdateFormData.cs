/*
 * Moves the saved meter-sizing inputs held in UserData into the form's controls, and checks the
 * gas composition entered for the chosen AGA8 characterisation method. UpdateFormData first picks
 * the meter type by checking its menu item and calling that item's click handler. It then fills
 * the customer fields, the Cd/Re linearization grid, meter geometry, flowing and base conditions,
 * and the unit combo boxes. For gas it fills the composition boxes of the active method, zeroes
 * the boxes of the other methods, and calls checkComponentsAGA8TextBoxes with messages enabled. A
 * saved composition that fails a range or sum check makes UpdateFormData return false.
 */
using System;
using System.Windows.Forms;

namespace MeterSizingProgram
{
    public partial class FormSmartCone : Form
    {
        /// <summary>
        /// Checks each composition box of the given method by calling ValidateUserPercentage with a
        /// per-component range, returning false at the first failing box. showErrorMessage is
        /// passed to every call and also decides whether the sum checks run, so with it false only
        /// the per-box checks decide the result. The detail method gets range checks, two group
        /// limits and a total-of-100 check, while G1 and G2 get range checks only. A method value
        /// matching none of the three cases returns true.
        /// </summary>
        private bool checkComponentsAGA8TextBoxes(AGA8.Method method ,bool showErrorMessage)
        {
            // Scratch total that is reset before each group sum and later overwritten by the full
            // detail sum.
            double componentsVoulumeSum=0;
            switch (method)
            {
                case AGA8.Method.D_CHARACTERISATION:
                    {
                        if (!ValidateUserPercentage(textBoxMethane, 0, 100, showErrorMessage, "Methane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNitrogen, 0, 100, showErrorMessage, "Nitrogen"))
                            return false;
                        if (!ValidateUserPercentage(textBoxCarbonDioxide, 0, 100, showErrorMessage, "Carbon Dioxide"))
                            return false;
                        if (!ValidateUserPercentage(textBoxEthane, 0, 100, showErrorMessage, "Ethane"))
                            return false;
                        // Upper limits differ per component, for example propane up to 12 and
                        // water up to 1, and the call order sets which failing box ends the check
                        // first.
                        if (!ValidateUserPercentage(textBoxPropane, 0, 12, showErrorMessage, "Propane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxWater, 0, 1, showErrorMessage, "Water"))
                            return false;
                        if (!ValidateUserPercentage(textBoxHydrogenSulfide, 0, 100, showErrorMessage, "Hydrogen Sulfide"))
                            return false;
                        if (!ValidateUserPercentage(textBoxHydrogen, 0, 100, showErrorMessage, "Hydrogen"))
                            return false;
                        if (!ValidateUserPercentage(textBoxCarbonMonoxide, 0, 3, showErrorMessage, "Carbon Monoxide"))
                            return false;
                        if (!ValidateUserPercentage(textBoxOxigen, 0, 21, showErrorMessage, "Oxigen"))
                            return false;
                        if (!ValidateUserPercentage(textBoxIButane, 0, 6, showErrorMessage, "i-Butane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNButane, 0, 6, showErrorMessage, "n-Butane"))
                            return false;
                        // Reached only when both butane range checks returned true. Each box can
                        // pass alone while the pair fails: 4 and 3 give 7, which is above 6, so
                        // the message shows and focus goes to the i-Butane box with its text
                        // selected.
                        if (showErrorMessage)
                        {
                            componentsVoulumeSum = 0;
                            componentsVoulumeSum += Convert.ToDouble(textBoxIButane.Text);
                            componentsVoulumeSum += Convert.ToDouble(textBoxNButane.Text);
                            if (componentsVoulumeSum > 6)
                            {
                                MessageBox.Show("The summation of i-Butane and n-Butane cannot exceed 6 percent.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                textBoxIButane.SelectAll(); textBoxIButane.Focus();
                                return false;
                            }
                        }
                        if (!ValidateUserPercentage(textBoxIPentane, 0, 4, showErrorMessage, "i-Pentane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNPentane, 0, 4, showErrorMessage, "n-Pentane"))
                            return false;
                        // Same pairing rule for the pentanes with a limit of 4. For example, 2.5
                        // and 2 give 4.5 and fail, while 2 and 2 give exactly 4 and pass, because
                        // the test is strictly greater than.
                        if (showErrorMessage)
                        {
                            componentsVoulumeSum = 0;
                            componentsVoulumeSum += Convert.ToDouble(textBoxIPentane.Text);
                            componentsVoulumeSum += Convert.ToDouble(textBoxNPentane.Text);
                            if (componentsVoulumeSum > 4)
                            {
                                MessageBox.Show("The summation of i-Pentane and n-Pentane cannot exceed 4 percent.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                textBoxIPentane.SelectAll(); textBoxIPentane.Focus();
                                return false;
                            }
                        }
                        if (!ValidateUserPercentage(textBoxNHexane, 0, 1, showErrorMessage, "n-Hexane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNHeptane, 0, 5, showErrorMessage, "n-Heptane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNOctane, 0, 5, showErrorMessage, "n-Octane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNNonane, 0, 5, showErrorMessage, "n-Nonane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxNDecane, 0, 5, showErrorMessage, "n-Decane"))
                            return false;
                        if (!ValidateUserPercentage(textBoxHelium, 0, 3, showErrorMessage, "Helium"))
                            return false;
                        if (!ValidateUserPercentage(textBoxArgon, 0, 1, showErrorMessage, "Argon"))
                            return false;
                        // The total of all detail components from getVoulumeSumAGA8Detail must lie
                        // within 0.0001 of 100, ends included, so 99.99995 passes and 99.9998
                        // fails. Unlike the group checks, no box is focused when this fails.
                        if (showErrorMessage)
                        {
                            componentsVoulumeSum = getVoulumeSumAGA8Detail();
                            if (componentsVoulumeSum >= 99.9999 && componentsVoulumeSum <= 100.0001) { }
                            else
                            {
                                MessageBox.Show("Composition does not add up to 100", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                        break;
                    }
                // G1 checks only hydrogen, carbon monoxide (at most 3) and carbon dioxide, and has
                // no sum check.
                case AGA8.Method.G1_CHARACTERISATION:
                    {
                        if (!ValidateUserPercentage(textBoxG1Hydrogen, 0, 100, showErrorMessage, "Hydrogen"))
                            return false;
                        if (!ValidateUserPercentage(textBoxG1CO, 0, 3, showErrorMessage, "Carbon Monoxide"))
                            return false;
                        if (!ValidateUserPercentage(textBoxG1CO2, 0, 100, showErrorMessage, "Carbon Dioxide"))
                            return false;
                        break;
                    }
                // G2 adds nitrogen to the G1 set, with the same limits and again no sum check.
                case AGA8.Method.G2_CHARACTERISATION:
                    {
                        if (!ValidateUserPercentage(textBoxG2Nitrogen, 0, 100, showErrorMessage, "Nitrogen"))
                            return false;
                        if (!ValidateUserPercentage(textBoxG2Hydrogen, 0, 100, showErrorMessage, "Hydrogen"))
                            return false;
                        if (!ValidateUserPercentage(textBoxG2CO, 0, 3, showErrorMessage, "Carbon Monoxide"))
                            return false;
                        if (!ValidateUserPercentage(textBoxG2CO2, 0, 100, showErrorMessage, "Carbon Dioxide"))
                            return false;
                        break;
                    }
            }

            // Reached after a passing case, or for a method value that none of the cases match.
            return true;
        }

        /// <summary>
        /// Copies the saved values in UserData into the form and returns true. It returns false
        /// when a gas composition fails checkComponentsAGA8TextBoxes, and in that case the controls
        /// set before the check keep their new values. Besides writing back the Re and Cd arrays,
        /// it writes UserData.AGA8_method for air and steam.
        /// </summary>
        private Boolean UpdateFormData()
        {
            // Snapshots of the ten Reynolds thresholds and discharge coefficients are taken before
            // the meter click handler runs. The grid is filled from these copies and they are
            // copied back into UserData later, so UserData ends with the values it had here
            // whatever the calls in between did to its arrays.
            double[] CdArray =new double[10]; double[] ReArray = new double[10]; 
            Array.Copy(UserData.Re_array, ReArray, 10); Array.Copy(UserData.Cd_array, CdArray, 10);
            // One meter menu item is checked to match UserData.Meter, and its click handler is
            // called directly with sender 0 and null event args. A Meter value outside these four
            // leaves the menu items alone and calls no handler.
            if (UserData.Meter == MeterType.SMART_CONE)
            {
                SmartConeToolStripMenuItem.Checked = true; 
                VenturiToolStripMenuItem.Checked = false;
                orificeToolStripMenuItem.Checked = false;
                pitotTubeToolStripMenuItem.Checked = false;
                SmartConeToolStripMenuItem_Click(0, null);
            }
            else if (UserData.Meter == MeterType.VENTURI)
            {
                SmartConeToolStripMenuItem.Checked = false;
                VenturiToolStripMenuItem.Checked = true;
                orificeToolStripMenuItem.Checked = false;
                pitotTubeToolStripMenuItem.Checked = false;
                VenturiToolStripMenuItem_Click(0, null);
            }
            else if (UserData.Meter == MeterType.ORIFICE)
            {
                SmartConeToolStripMenuItem.Checked = false;
                VenturiToolStripMenuItem.Checked = false;
                orificeToolStripMenuItem.Checked = true;
                pitotTubeToolStripMenuItem.Checked = false;
                orificeToolStripMenuItem_Click(0, null);
            }
            else if (UserData.Meter == MeterType.PITOT)
            {
                SmartConeToolStripMenuItem.Checked = false;
                VenturiToolStripMenuItem.Checked = false;
                orificeToolStripMenuItem.Checked = false;
                pitotTubeToolStripMenuItem.Checked = true;
                pitotTubeToolStripMenuItem_Click(0, null);
            }

            //customer's data 
            textBoxCustomerName.Text = UserData.Customer;
            textBoxLocation.Text = UserData.Location;
            textBoxTagNumber.Text = UserData.Tag_number;
            // DateTimePicker.Value throws ArgumentOutOfRangeException for a date outside its
            // MinDate to MaxDate range, such as DateTime.MinValue. In that case the picker falls
            // back to today instead of ending the load.
            try
            {
                dateTimePickerCustomer.Value = UserData.report_date;
            }
            catch
            {
                dateTimePickerCustomer.Value = DateTime.Today;
            }
            // Index of the last grid row to fill; it also sets the grid's row count.
            int lastLinarizedIndex;
            //cone Cd and Re linarization
            if (UserData.linarized)
            {
                // Scans UserData.Re_array from the end for the last non-zero threshold, which
                // marks the last used linearization point. If all ten are zero the loop ends at
                // -1.
                for (lastLinarizedIndex = 9; lastLinarizedIndex >= 0; lastLinarizedIndex--)
                {
                    if (UserData.Re_array[lastLinarizedIndex] != 0)
                        break;
                }

                // The row count is one past the last used point so that a blank row follows for a
                // new entry, unless all ten slots are used. With thresholds at indices 0 to 3, the
                // scan stops at 3, the index becomes 4 and the grid gets 5 rows, with row #5
                // blank. With all zeros, -1 becomes 0 and one blank row shows. A non-zero last
                // slot gives 10 rows and no blank one.
                if (lastLinarizedIndex == 9) // all 10 items are still linarized.
                    dataMeterParams.RowCount = 10;
                else
                {
                    lastLinarizedIndex++;
                    dataMeterParams.RowCount = lastLinarizedIndex+1;
                }
            }
            else
            {
                // Without linearization a single row #1 is shown, and the loop below leaves both
                // its cells empty because linarized is false.
                dataMeterParams.RowCount = 1;
                lastLinarizedIndex = 0;
            }

            // Fills rows 0 through lastLinarizedIndex, which always fits the row count just set.
            for (int i = 0; i <=lastLinarizedIndex; i++)
            {
                dataMeterParams.Rows[i].Cells["Number"].Value = "#" + (i + 1);

                // A zero value is shown as an empty cell rather than 0, so unused slots look
                // blank; the Cd cell below follows the same rule.
                if (ReArray[i] == 0||!UserData.linarized)
                    dataMeterParams.Rows[i].Cells["ReynoldsThreshold"].Value = "";
                else
                    dataMeterParams.Rows[i].Cells["ReynoldsThreshold"].Value = ReArray[i].ToString();

                if (CdArray[i] == 0 || !UserData.linarized)
                    dataMeterParams.Rows[i].Cells["DischargeCoefficient"].Value = "";
                else
                    dataMeterParams.Rows[i].Cells["DischargeCoefficient"].Value = CdArray[i].ToString();
            }

            // Restores the snapshots taken at the start of the method.
            Array.Copy(ReArray, UserData.Re_array, 10); Array.Copy(CdArray, UserData.Cd_array, 10);
            chkCdLinarization.Checked = UserData.linarized;

            txtDischargeCoeff.Text = Convert.ToString(UserData.Cd);
            // cone_meter is stored one-based, so a value of 1 selects the first item. A value of 0
            // gives SelectedIndex -1, which clears the selection; a value below that or past the
            // item count makes the ComboBox throw ArgumentOutOfRangeException.
            cmbConeMeter.SelectedIndex = UserData.cone_meter - 1;
            txtConePipeID.Text = Convert.ToString(UserData.cone_D);
            txtConeOD.Text = Convert.ToString(UserData.cone_d);
            // Thermal expansion coefficients are shown multiplied by 1e6, so a stored 1.1e-5
            // appears as about 11. Every thermal coefficient field below uses the same scaling.
            txtConePipeThermalCoeff.Text = Convert.ToString(UserData.cone_pipe_thermal_coeff * 1e6);
            txtConeThermalCoeff.Text = Convert.ToString(UserData.cone_thermal_coeff * 1e6);

            txtVenturiPipeID.Text = Convert.ToString(UserData.venturi_D);
            txtVenturiBoreID.Text = Convert.ToString(UserData.venturi_d);
            txtVenturiBoreTemp.Text = Convert.ToString(UserData.venturi_Bore_temp);
            txtVenturiPipeThermalCoeff.Text = Convert.ToString(UserData.venturi_pipe_thermal_coeff * 1e6);
            txtVenturiThermalCoeff.Text = Convert.ToString(UserData.venturi_thermal_coeff * 1e6);

            txtPitotPipeID.Text = Convert.ToString(UserData.pitot_D);
            txtPitotThermalExp.Text = Convert.ToString(UserData.pitot_pipe_thermal_coeff * 1e6);
            txtPitotRefTemp.Text = Convert.ToString(UserData.pitot_ref_temp);

            txtOrificePipeID.Text = Convert.ToString(UserData.orifice_D);
            txtOrificeOrificeID.Text = Convert.ToString(UserData.orifice_d);
            txtOrificeRefTempPipe.Text = Convert.ToString(UserData.orifice_pipe_temp);
            txtOrificeRefTempOrifice.Text = Convert.ToString(UserData.orifice_orifice_temp);
            txtOrificePipeThermalCoef.Text = Convert.ToString(UserData.orifice_pipe_thermal_coeff * 1e6);
            txtOrificeOrificeThermalCoef.Text = Convert.ToString(UserData.orifice_orifice_thermal_coeff * 1e6);

            //flowing/base properties
            txtFlowingPressure.Text = Convert.ToString(UserData.Pf);
            txtFlowingTemperature.Text = Convert.ToString(UserData.Tf);
            txtMaxDP.Text = Convert.ToString(UserData.max_dp);
            txtBasePreasure.Text = Convert.ToString(UserData.Pb);
            txtBaseTemperature.Text = Convert.ToString(UserData.Tb);
            txtSpecificGravity.Text = Convert.ToString(UserData.Gas_SG);
            txtIsentropicExponent.Text = Convert.ToString(UserData.k);

            txtViscosity.Text = Convert.ToString(UserData.u);
            txtAtmosphericPreassure.Text = Convert.ToString(UserData.atmP);
            txtSteamQ.Text= Convert.ToString(UserData.SteamQuality);
            txtFlowDensityOverride.Text = Convert.ToString(UserData.FlowDensityOverride);
            txtBaseDensityOverride.Text = Convert.ToString(UserData.BaseDensityOverride);
            chkFlowDensityOverrideEnable.Checked = UserData.FlowDensityOverrideEnable;
            chkBaseDensityOverrideEnable.Checked = UserData.BaseDensityOverrideEnable;

            // Unit combo boxes are set by casting the stored unit enum to its integer value, so
            // each combo box's item order must follow its enum's numeric order.
            cmbConeThermalExpCoeffUnits.SelectedIndex = (int)UserData.cone_thermal_exp_coeff_units;
            cmbConeLengthUnits.SelectedIndex = (int)UserData.cone_D_unit;

            cmbVenturiThermalExpCoeffUnits.SelectedIndex = (int)UserData.venturi_thermal_exp_coeff_units;
            cmbVenturiLengthUnits.SelectedIndex = (int)UserData.venturi_D_unit;
            cmbVenturiBoreTempUnits.SelectedIndex = (int)UserData.venturi_Bore_temp_unit;

            cmbPitotLengthUnits.SelectedIndex = (int)UserData.pitot_D_unit;
            // The pitot thermal coefficient label follows the length unit: MM gives the per-°C
            // metric text, and any other unit gives the inch per-°F text.
            if (UserData.pitot_D_unit == Units.LenghtUnits.MM)
                label108.Text = "mm/mm-°C";
            else
                label108.Text = "in/in-°F";
            cmbPitotRefTempUnits.SelectedIndex = (int)UserData.pitot_ref_temp_unit;

            cmbOrificeLengthUnits.SelectedIndex = (int)UserData.orifice_D_unit;
            cmbOrificeRefTempPipe.SelectedIndex = (int)UserData.orifice_pipe_temp_unit;
            cmbOrificeRefTempOrifice.SelectedIndex = (int)UserData.orifice_orifice_temp_unit;

           
            // The orifice labels follow the same rule, covering the diameter unit label and both
            // thermal coefficient labels.
            if (UserData.orifice_D_unit == Units.LenghtUnits.MM)
            {
                label114.Text = "mm";
                label115.Text = "mm/mm-°C";
                label116.Text = "mm/mm-°C";
            }
            else
            {
                label114.Text = "inch";
                label115.Text = "in/in-°F";
                label116.Text = "in/in-°F";
            }


            //Gas properties
            cmbPressureUnits.SelectedIndex = (int)UserData.Pf_unit - 5;
            // The flowing pressure combo box set just before this line subtracts 5 from Pf_unit,
            // so an enum value of 5 selects its first item. The unit combo boxes from here on use
            // the enum value directly as the index.
            cmbTemperatureUnits.SelectedIndex = (int)UserData.Tf_unit;
            cmbAtmUnits.SelectedIndex = (int)UserData.atmP_unit;
            cmbBasePressureUnits.SelectedIndex = (int)UserData.Pb_unit;
            cmbTempBaseUnits.SelectedIndex = (int)UserData.Tb_unit;
            cmbDPUnits.SelectedIndex = (int)UserData.dp_unit;

            cmbViscosityUnits.SelectedIndex = (int)UserData.u_unit;
            cmbDensityUnits.SelectedIndex = (int)UserData.density_unit;
            cmbHeatValUnits.SelectedIndex = (int)UserData.Hu_unit;
            cmbFlowRateUnits.SelectedIndex = (int)UserData.flow_unit;

            cmbFlowDensityOverrideUnits.SelectedIndex = (int)UserData.FlowDensityOverrideUnits;
            cmbBaseDensityOverrideUnits.SelectedIndex = (int)UserData.BaseDensityOverrideUnits;

            // FluidType is a plain int used both as the combo index and, in the switch below,
            // compared with Fluidstates values, so the fluid list order must match that enum.
            cmbFluidType.SelectedIndex = UserData.FluidType;
            cmbFluidCompressibilityType.SelectedIndex = (int)UserData.y_type;
            switch (UserData.FluidType)
            {
                // Air is forced to the detail method by writing AGA8_method in UserData, without
                // touching the composition boxes.
                case (int)Fluidstates.AIR:
                    {
                        UserData.AGA8_method = (int)AGA8.Method.D_CHARACTERISATION;
                        break;
                    }
                case (int)Fluidstates.GAS:
                    {
                        // The tab index is taken straight from AGA8_method, so the fluid tabs must
                        // be ordered as the AGA8.Method values.
                        UpdateFluidTypeTabs();
                        tabFluids.SelectedIndex = UserData.AGA8_method;
                        switch (UserData.AGA8_method)
                        {
                            case (int)AGA8.Method.D_CHARACTERISATION:
                                {
                                    // Detail method: each detail box gets its saved percentage by
                                    // component index, and all G1 and G2 boxes are set to 0.
                                    textBoxMethane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.METHANE]);
                                    textBoxNitrogen.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.NITROGEN]);
                                    textBoxCarbonDioxide.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE]);
                                    textBoxEthane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.ETHANE]);
                                    textBoxPropane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.PROPANE]);
                                    textBoxWater.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.WATER]);
                                    textBoxHydrogenSulfide.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.HYDROGEN_SULFIDE]);
                                    textBoxHydrogen.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.HYDROGEN]);
                                    textBoxCarbonMonoxide.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE]);
                                    textBoxOxigen.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.OXIGEN]);
                                    textBoxIButane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.I_BUTANE]);
                                    textBoxNButane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_BUTANE]);
                                    textBoxIPentane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.I_PENTANE]);
                                    textBoxNPentane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_PENTANE]);
                                    textBoxNHexane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_HEXANE]);
                                    textBoxNHeptane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_HEPTANE]);
                                    textBoxNOctane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_OCTANE]);
                                    textBoxNNonane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_NONANE]);
                                    textBoxNDecane.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.N_DECANE]);
                                    textBoxHelium.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.HELIUM]);
                                    textBoxArgon.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.ARGON]);

                                    textBoxG1CO2.Text = "0";
                                    textBoxG1Hydrogen.Text = "0";
                                    textBoxG1CO.Text = "0";
                                    textBoxG2Nitrogen.Text = "0";
                                    textBoxG2CO2.Text = "0";
                                    textBoxG2Hydrogen.Text = "0";
                                    textBoxG2CO.Text = "0";
                                    break;
                                }
                            case (int)AGA8.Method.G1_CHARACTERISATION:
                                {
                                    // G1 zeroes the detail and G2 boxes and fills only its three
                                    // boxes. It reads the carbon dioxide, hydrogen and carbon
                                    // monoxide entries of the shared gas_components array, and
                                    // also loads the heat value here.
                                    textBoxMethane.Text = "0";
                                    textBoxNitrogen.Text = "0";
                                    textBoxCarbonDioxide.Text = "0";
                                    textBoxEthane.Text = "0";
                                    textBoxPropane.Text = "0";
                                    textBoxWater.Text = "0";
                                    textBoxHydrogenSulfide.Text = "0";
                                    textBoxHydrogen.Text = "0";
                                    textBoxCarbonMonoxide.Text = "0";
                                    textBoxOxigen.Text = "0";
                                    textBoxIButane.Text = "0";
                                    textBoxNButane.Text = "0";
                                    textBoxIPentane.Text = "0";
                                    textBoxNPentane.Text = "0";
                                    textBoxNHexane.Text = "0";
                                    textBoxNHeptane.Text = "0";
                                    textBoxNOctane.Text = "0";
                                    textBoxNNonane.Text = "0";
                                    textBoxNDecane.Text = "0";
                                    textBoxHelium.Text = "0";
                                    textBoxArgon.Text = "0";
                                    textBoxG1CO2.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE]);
                                    textBoxG1Hydrogen.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.HYDROGEN]);
                                    textBoxG1CO.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE]);
                                    txtHeatValue.Text = Convert.ToString(UserData.Hu);

                                    textBoxG2Nitrogen.Text = "0";
                                    textBoxG2CO2.Text = "0"; 
                                    textBoxG2Hydrogen.Text = "0";
                                    textBoxG2CO.Text = "0";
                                    break;
                                }
                            case (int)AGA8.Method.G2_CHARACTERISATION:
                                {
                                    // G2 reads nitrogen, carbon dioxide, hydrogen and carbon
                                    // monoxide from the same component slots the detail method
                                    // uses, and zeroes every other composition box.
                                    textBoxMethane.Text = "0";
                                    textBoxNitrogen.Text = "0";
                                    textBoxCarbonDioxide.Text = "0";
                                    textBoxEthane.Text = "0";
                                    textBoxPropane.Text = "0";
                                    textBoxWater.Text = "0";
                                    textBoxHydrogenSulfide.Text = "0";
                                    textBoxHydrogen.Text = "0";
                                    textBoxCarbonMonoxide.Text = "0";
                                    textBoxOxigen.Text = "0";
                                    textBoxIButane.Text = "0";
                                    textBoxNButane.Text = "0";
                                    textBoxIPentane.Text = "0";
                                    textBoxNPentane.Text = "0";
                                    textBoxNHexane.Text = "0";
                                    textBoxNHeptane.Text = "0";
                                    textBoxNOctane.Text = "0";
                                    textBoxNNonane.Text = "0";
                                    textBoxNDecane.Text = "0";
                                    textBoxHelium.Text = "0";
                                    textBoxArgon.Text = "0";
                                    textBoxG1CO2.Text = "0";
                                    textBoxG1Hydrogen.Text = "0";
                                    textBoxG1CO.Text = "0";
                                    txtHeatValue.Text = Convert.ToString(UserData.Hu);
                                    textBoxG2Nitrogen.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.NITROGEN]);
                                    textBoxG2CO2.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.CARBON_DIOXIDE]);
                                    textBoxG2Hydrogen.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.HYDROGEN]);
                                    textBoxG2CO.Text = Convert.ToString(UserData.gas_components[(int)AGA8.Component.CARBON_MONOXIDE]);
                                    break;
                                }
                        }
                        // Validation runs with messages on and only after the boxes are filled,
                        // because it reads their text. A failure returns false at once, skipping
                        // the heat value line below and the final return.
                        if (!checkComponentsAGA8TextBoxes((AGA8.Method)UserData.AGA8_method, true)) return false;
                        // Sets the heat value for every gas method, including the detail method,
                        // whose case above does not set it.
                        txtHeatValue.Text = Convert.ToString(UserData.Hu);
                        break;
                    }
                case (int)Fluidstates.STEAM:
                    {
                        // Steam is forced to the detail method in the same way as air.
                        UserData.AGA8_method = (int)AGA8.Method.D_CHARACTERISATION;
                        break;
                    }
                case (int)Fluidstates.LIQUID:
                    {
                        // Liquids show the same density override values and units as the gas
                        // fields, copied into the liquid-only controls.
                        txtFlowDensityOverrideLiquid.Text = Convert.ToString(UserData.FlowDensityOverride);
                        txtBaseDensityOverrideLiquid.Text = Convert.ToString(UserData.BaseDensityOverride);
                        cmbFlowDensityOverrideUnitsLiquid.SelectedIndex = (int)UserData.FlowDensityOverrideUnits;
                        cmbBaseDensityOverrideUnitsLiquid.SelectedIndex = (int)UserData.BaseDensityOverrideUnits;
                        break;
                    }
                // High-pressure steam and MF set no controls beyond the shared fields above.
                case (int)Fluidstates.STEAM_HP:
                    {
                        break;
                    }
                case (int)Fluidstates.MF:
                    {
                        break;
                    }
            }

            // Reached for every fluid type, including unmatched values, except a gas whose
            // composition failed the check.
            return true;
        }

    }
}
