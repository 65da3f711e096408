/*
 * Collects meter geometry, fluid properties and unit choices, and checks them against numeric
 * ranges. It runs a flow calculation through one of five reusable fluid objects and shows the
 * resulting densities, compressibility and a differential-pressure table. DoCalculations refreshes
 * the shared UserData through UpdateUserData, points CurrentFluid at the chosen fluid and sets
 * CalculationExecuted, which the report button requires. Opening a file replaces UserData from
 * XML, pushes it back into the controls, then recalculates from those controls. Saving validates
 * the form into UserData and writes it as XML. At load the form stays hidden behind a splash
 * screen until the first timer tick.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace MeterSizingProgram
{
    public partial class FormSmartCone : Form
    {
        /// <summary>
        /// Shown by the Load handler and closed on the first timer tick, so one instance covers the
        /// whole startup.
        /// </summary>
        private FormSplash Splash = new FormSplash();

        /// <summary>
        /// Reassigned in DoCalculations to one of the five fluid objects below, which are each
        /// built once with the form and reused, so any state they keep carries over from one
        /// calculation to the next.
        /// </summary>
        FluidClass CurrentFluid = new FluidClass();
        NaturalGasAGA8 naturalGasAGA8 = new NaturalGasAGA8();
        NaturalGasTypical naturalGasTypical = new NaturalGasTypical();
        Air typicalAir = new Air();
        HydrocarbonLiquid liquid = new HydrocarbonLiquid();
        Steam steam = new Steam();
        /// <summary>
        /// Shared input record: UpdateUserData fills it, the Re/Cd reader writes into its arrays,
        /// and Deserialize replaces the whole object, which is why DoCalculations hands it to
        /// CurrentFluid again on every run.
        /// </summary>
        ConfigData UserData = new ConfigData();

        /// <summary>
        /// Each double below is paired with an int ending in PreviousIndex, and those int defaults
        /// equal the SelectedIndex values that setDefault and the Load handler give the matching
        /// unit combo boxes (for example pressure 1, temperature 2, differential pressure 0, length
        /// 0).
        /// </summary>
        double flowPressureMPAA = 10.342;
        int flowPressurePreviousIndex = 1;
        double maxDPinch = 250;
        int maxDPPreviousIndex = 0;
        double atmosphericPressurePSI = 14.696;
        int atmosphericPressurePreviousIndex = 1;
        double basePressurePSIA = 14.7;
        int basePressurePreviousIndex = 1;
        double baseTemperatureF = 60;
        double orificereferenceTemperaturePipe = 60;
        double orificereferenceTemperatureOrifice = 60;
        double pitotRefTemp = 68;
        int baseTemperaturePreviousIndex = 2;
        int orificeReftempPipePreviousIndex = 2;
        int orificeReftempOrificePreviousIndex = 2;
        int pitotRefTempPreviousIndex = 2;
        double flowTemperatureF = 60;
        int flowTemperaturePreviousindex = 2;
        double viscosityCp = 0.01;
        int viscosityPreviousIndex = 1;
        double venturiPipeIDInch = 0.815;
        double pitotPipeIDInch = 0.815;
        double orificePipeIDInch = 0.815;
        double orificeOrificeIDInch = .652;
        double pitotPipeThermalCoeff = 16.7;
        double venturiBoreIDInch = .652;
        double venturiBRefTempF = 68;
        int venturiBRefTempPreviousIndex = 2;
        int venturiPipeIDPreviousIndex = 0;
        int pitotPipeIDPreviousIndex = 0;
        int orificePipeIDPreviousIndex = 0;
        int previousFlowDensityOverrideLiquidIndex = 1;
        int previousBaseDensityOverrideLiquidIndex = 1;

        /// <summary>
        /// Set to true whenever the open dialog is started, including when it is then cancelled.
        /// </summary>
        bool opened;
        /// <summary>
        /// This flag and the next are true only while a chosen file is being loaded and
        /// recalculated; both are cleared after DoCalculations or when deserializing fails.
        /// </summary>
        bool checkOpenedFlowing;
        bool checkOpenedBase;
        /// <summary>
        /// Reset at the start of every DoCalculations and set only by a successful calculation;
        /// buttonReport_Click refuses to build a report while it is false.
        /// </summary>
        bool CalculationExecuted;
        bool LinarizationSmartCone;
        bool LinarizationVenturi;

        /// <summary>
        /// Cleared while a chosen file is being loaded and set back to true when OpenConeFile ends,
        /// including the cancelled-dialog and failed-read paths.
        /// </summary>
        bool convert = true;
        /// <summary>
        /// Starting folder for the open and save dialogs; each successful dialog choice replaces it
        /// with the folder of the chosen file.
        /// </summary>
        string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Example Instruments\\Meter Sizing Program";
        string DischargeSmartCone = "0.8166";
        string DischargeVenturi = "0.8166";

        /// <summary>
        /// The grid overload of ValidateUserEntry checks ABSOLUTE, POSITIVE, LOW_RANGE, HIGH_RANGE,
        /// FULL_RANGE and the three _OR_ZERO kinds. The TextBox overload checks the first five plus
        /// FULL_RANGE_2 and FULL_RANGE_3. A kind that an overload does not list passes with no
        /// range check.
        /// </summary>
        public enum RangeType { ABSOLUTE, POSITIVE, LOW_RANGE, HIGH_RANGE, FULL_RANGE, FULL_RANGE_2, FULL_RANGE_3, LOW_RANGE_OR_ZERO, HIGH_RANGE_OR_ZERO, FULL_RANGE_OR_ZERO }

        public FormSmartCone()
        {
            InitializeComponent();
            // fillForm writes to designer-created controls, so it must follow InitializeComponent;
            // the unit combo indexes are set later, in the Load handler.
            fillForm();
        }

        private bool ValidateUserEntry(DataGridView dataGridView, DataGridViewCell cell, bool showErrorMessage, string ErrorMsg, ref double Destination, RangeType typeOfRange, double LowRange, double HighRange, bool RangeValueAlowed = false)
        {
            try
            {
                // Destination is written before any range check, so the caller's variable keeps a
                // rejected value even when false is returned.
                Destination = Convert.ToDouble(cell.Value.ToString());
                bool errorHappened = false;
                // ErrorMsg is a local copy of the parameter, so the prefix and hint added here
                // never reach the caller.
                ErrorMsg = "Invalid data for " + ErrorMsg + ". \n";
                switch (typeOfRange)
                {
                    case RangeType.ABSOLUTE:
                        if (Destination < 0)
                        {
                            ErrorMsg += "Please enter non negative value.";
                            errorHappened = true;
                        }
                        break;
                    case RangeType.POSITIVE:
                        if (Destination <= 0)
                        {
                            ErrorMsg += "Please enter value greater than 0.";
                            errorHappened = true;
                        }
                        break;
                    case RangeType.LOW_RANGE:
                        if (RangeValueAlowed)
                        {
                            if (Destination < LowRange)
                            {
                                ErrorMsg += string.Format("Please enter value greater or equal to {0}.", LowRange);
                                errorHappened = true;
                            }
                        }
                        else
                        {
                            if (Destination <= LowRange)
                            {
                                ErrorMsg += string.Format("Please enter value greater than {0}.", LowRange);
                                errorHappened = true;
                            }
                        }
                        break;
                    case RangeType.HIGH_RANGE:
                        if (RangeValueAlowed)
                        {
                            if (Destination > HighRange)
                            {
                                ErrorMsg += string.Format("Please enter value lower or equal to {0}.", HighRange);
                                errorHappened = true;
                            }
                        }
                        else
                        {
                            if (Destination >= HighRange)
                            {
                                ErrorMsg += string.Format("Please enter value lower than {0}.", HighRange);
                                errorHappened = true;
                            }
                        }
                        break;
                    case RangeType.FULL_RANGE:
                        if (Destination < LowRange || Destination > HighRange)
                        {
                            ErrorMsg += string.Format("Please enter value in range from {0} to {1}.", LowRange, HighRange);
                            errorHappened = true;
                        }
                        break;
                    case RangeType.LOW_RANGE_OR_ZERO:
                        if (RangeValueAlowed)
                        {
                            // The Destination != 0 test lets an exact zero through whatever the
                            // bound, which is how a zero can mark the end of a list.
                            if (Destination != 0 && Destination < LowRange)
                            {
                                ErrorMsg += string.Format("Please enter value greater or equal to {0} or 0.", LowRange);
                                errorHappened = true;
                            }
                        }
                        else
                        {
                            if (Destination != 0 && Destination <= LowRange)
                            {
                                ErrorMsg += string.Format("Please enter value greater than {0} or 0.", LowRange);
                                errorHappened = true;
                            }
                        }
                        break;
                    case RangeType.HIGH_RANGE_OR_ZERO:
                        if (RangeValueAlowed)
                        {
                            if (Destination != 0 && Destination > HighRange)
                            {
                                ErrorMsg += string.Format("Please enter value lower than {0} or 0.", HighRange);
                                errorHappened = true;
                            }
                        }
                        else
                        {
                            if (Destination != 0 && Destination >= HighRange)
                            {
                                ErrorMsg += string.Format("Please enter value lower than {0} or 0.", HighRange);
                                errorHappened = true;
                            }
                        }
                        break;
                    case RangeType.FULL_RANGE_OR_ZERO:
                        // Zero is accepted outright; any other value must lie within LowRange to
                        // HighRange inclusive, e.g. 0 to 1.1 admits 0, 0.5 and 1.1 but rejects
                        // 1.2.
                        if (Destination != 0)
                        {
                            if (Destination < LowRange || Destination > HighRange)
                            {
                                ErrorMsg += string.Format("Please enter value in range from {0} to {1} or 0.", LowRange, HighRange);
                                errorHappened = true;
                            }
                        }
                        break;
                }
                if (errorHappened)
                {
                    if (showErrorMessage)
                    {
                        MessageBox.Show(ErrorMsg, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Making the failing cell current before BeginEdit puts the user straight
                        // back into that cell to correct it.
                        dataGridView.CurrentCell = cell;
                        dataGridView.BeginEdit(true);
                    }
                    return false;
                }
                return true;

            }
            catch (Exception)
            {

                if (showErrorMessage)
                {
                    // Parsing fails at the first line of the try, before the prefix is added, so
                    // this message holds only the prefix and the field name, with no range hint.
                    ErrorMsg = "Invalid data for " + ErrorMsg;
                    MessageBox.Show(ErrorMsg, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dataGridView.CurrentCell = cell;
                    dataGridView.BeginEdit(true);
                }
                return false;
            }
        }

        /// <summary>
        /// TextBox version of the range check. It always reports a failure: it shows a message box,
        /// selects the text and focuses the box. Here LOW_RANGE and HIGH_RANGE include their bound,
        /// unlike the grid version's default. FULL_RANGE_2 excludes both bounds, and FULL_RANGE_3
        /// excludes only the low one, so with 0 and 1 it rejects 0 and accepts 1.
        /// </summary>
        private bool ValidateUserEntry(TextBox Control, string ErrorMsg, ref double Destination, RangeType typeOfRange, double LowRange, double HighRange)
        {
            try
            {

                Destination = Convert.ToDouble(Control.Text);
                bool ErrorHappened = false;
                ErrorMsg = "Invalid data for " + ErrorMsg + ". \n";
                switch (typeOfRange)
                {
                    case RangeType.ABSOLUTE:
                        if (Destination < 0)
                        {
                            ErrorMsg += "Please enter non negative value.";
                            ErrorHappened = true;
                        }
                        break;
                    case RangeType.POSITIVE:
                        if (Destination <= 0)
                        {
                            ErrorMsg += "Please enter value greater than 0.";
                            ErrorHappened = true;
                        }
                        break;
                    case RangeType.LOW_RANGE:
                        if (Destination < LowRange)
                        {
                            ErrorMsg += string.Format("Please enter value greater than {0}.", LowRange);
                            ErrorHappened = true;
                        }
                        break;
                    case RangeType.HIGH_RANGE:
                        if (Destination > HighRange)
                        {
                            ErrorMsg += string.Format("Please enter value lower than {0}.", HighRange);
                            ErrorHappened = true;
                        }
                        break;
                    case RangeType.FULL_RANGE:
                        if (Destination < LowRange || Destination > HighRange)
                        {
                            ErrorMsg += string.Format("Please enter value in range from {0} to {1}.", LowRange, HighRange);
                            ErrorHappened = true;
                        }
                        break;
                    case RangeType.FULL_RANGE_2:
                        if (Destination <= LowRange || Destination >= HighRange)
                        {
                            ErrorMsg += string.Format("Please enter value in range greater than {0} and lower than  {1}.", LowRange, HighRange);
                            ErrorHappened = true;
                        }
                        break;
                    case RangeType.FULL_RANGE_3:
                        if (Destination <= LowRange || Destination > HighRange)
                        {
                            ErrorMsg += string.Format("Please enter value in range greater than {0} and lower than  {1}.", LowRange, HighRange);
                            ErrorHappened = true;
                        }
                        break;
                }
                if (ErrorHappened)
                {
                    MessageBox.Show(ErrorMsg, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Control.SelectAll();
                    Control.Focus();
                    return false;
                }
                return true;

            }
            catch (Exception)
            {
                ErrorMsg = "Invalid data for " + ErrorMsg;
                MessageBox.Show(ErrorMsg, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Control.SelectAll();
                Control.Focus();
                return false;
            }
        }

        /// <summary>
        /// Accepts a number from LowRange to HighRange, both bounds included. It only reports
        /// validity; the parsed value is not handed back. A parse failure and an out-of-range value
        /// both return false, each with its own message when showErrorMessage is set.
        /// </summary>
        private bool ValidateUserPercentage(TextBox Control, double LowRange, double HighRange, bool showErrorMessage, string ErrorMsg)
        {
            try
            {
                double Value = Convert.ToDouble(Control.Text);
                if (Value > HighRange || Value < LowRange)
                {
                    if (showErrorMessage)
                    {
                        MessageBox.Show(string.Format("Data must be in percent (from {0:g} to {1:g}) for {2}", LowRange, HighRange, ErrorMsg), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Control.SelectAll();
                        Control.Focus();
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                if (showErrorMessage)
                {
                    MessageBox.Show(string.Format("Incorrect data for {0}", ErrorMsg), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Control.SelectAll();
                    Control.Focus();
                }
                return false;
            }
            return true;

        }

        /// <summary>
        /// Puts the default text into every input box; combo box indexes are not set here but in
        /// the Load handler and setDefault.
        /// </summary>
        private void fillForm()
        {
            txtVenturiPipeID.Text = "0.815";
            txtVenturiBoreID.Text = "0.652";

            txtVenturiBoreTemp.Text = "68";
            txtVenturiPipeThermalCoeff.Text = "6.2";
            txtVenturiThermalCoeff.Text = "9.25";
            chkDischardeCoeffLinarization_CheckedChanged(null, new EventArgs());
            txtMaxDP.Text = "250";
            txtConePipeThermalCoeff.Text = "9.25";
            txtConeThermalCoeff.Text = "9.25";

            txtOrificePipeID.Text = "0.8150";
            txtOrificeOrificeID.Text = "0.652";
            txtOrificePipeThermalCoef.Text = "6.20";
            txtOrificeOrificeThermalCoef.Text = "9.25";
            txtOrificeRefTempPipe.Text = "68.0";
            txtOrificeRefTempOrifice.Text = "68.0";

            txtPitotPipeID.Text = "0.815";
            txtPitotThermalExp.Text = "9.25";
            txtPitotRefTemp.Text = "68.0";

            txtAtmosphericPreassure.Text = "14.696";
            txtFlowingPressure.Text = "1500";
            txtFlowingTemperature.Text = "70";
            txtSpecificGravity.Text = "0.60232";
            txtIsentropicExponent.Text = "1.3";
            txtBaseTemperature.Text = "60";
            txtBasePreasure.Text = "14.700";
            txtHeatValue.Text = "1000";
            txtViscosity.Text = "0.01";
            txtFlowDensityOverrideLiquid.Text = "62.428";
            txtBaseDensityOverrideLiquid.Text = "62.428";
            // The component total is shown only when every component box parses to a non-negative
            // number; otherwise the box shows "######".
            if (checkComponentsAGA8DetailTextBoxes())
                textBoxVolumeSumAGA8Detail.Text = Convert.ToString(getVoulumeSumAGA8Detail());
            else
                textBoxVolumeSumAGA8Detail.Text = "######";
            // Only the first Re/Cd row is labelled here; later rows get their "#n" label when
            // dataMeterParams_CellEndEdit adds them.
            dataMeterParams.Rows[0].Cells["Number"].Value = "#1";
        }

        /// <summary>
        /// Restores the unit combo indexes that the Load handler sets and the text defaults that
        /// fillForm writes. Unit indexes are set first, then text. Only row 0's label is rewritten,
        /// so extra Re/Cd rows, the customer fields, the AGA8 component boxes and the results grid
        /// keep their contents.
        /// </summary>
        private void setDefault()
        {
            cmbVenturiBoreTempUnits.SelectedIndex = 2;
            cmbVenturiLengthUnits.SelectedIndex = 0;
            cmbVenturiThermalExpCoeffUnits.SelectedIndex = 1;
            cmbFluidType.SelectedIndex = 0;
            cmbConeLengthUnits.SelectedIndex = 0;
            cmbConeThermalExpCoeffUnits.SelectedIndex = 1;
            cmbPressureUnits.SelectedIndex = 1;
            cmbTemperatureUnits.SelectedIndex = 2;
            cmbAtmUnits.SelectedIndex = 1;
            cmbViscosityUnits.SelectedIndex = 1;
            cmbDPUnits.SelectedIndex = 0;
            cmbDensityUnits.SelectedIndex = 1;
            cmbFlowRateUnits.SelectedIndex = 0;
            cmbConeMeter.SelectedIndex = 0;
            cmbARCSelection.SelectedIndex = 0;
            cmbOrificeLengthUnits.SelectedIndex = 0;
            cmbOrificeRefTempPipe.SelectedIndex = 2;
            cmbOrificeRefTempOrifice.SelectedIndex = 2;
            cmbPitotLengthUnits.SelectedIndex = 0;
            cmbPitotRefTempUnits.SelectedIndex = 2;
            cmbBasePressureUnits.SelectedIndex = 1;
            cmbTempBaseUnits.SelectedIndex = 2;
            cmbHeatValUnits.SelectedIndex = 0;
            cmbFlowDensityOverrideUnitsLiquid.SelectedIndex = 1;
            cmbBaseDensityOverrideUnitsLiquid.SelectedIndex = 1;
            cmbFlowDensityOverrideUnits.SelectedIndex = 1;
            cmbBaseDensityOverrideUnits.SelectedIndex = 1;

            txtVenturiPipeID.Text = "0.815";
            txtVenturiBoreID.Text = "0.652";

            txtVenturiBoreTemp.Text = "68";
            txtVenturiPipeThermalCoeff.Text = "6.2";
            txtVenturiThermalCoeff.Text = "9.25";
            chkDischardeCoeffLinarization_CheckedChanged(null, new EventArgs());
            txtMaxDP.Text = "250";
            txtConePipeThermalCoeff.Text = "9.25";
            txtConeThermalCoeff.Text = "9.25";

            txtOrificePipeID.Text = "0.8150";
            txtOrificeOrificeID.Text = "0.652";
            txtOrificePipeThermalCoef.Text = "6.20";
            txtOrificeOrificeThermalCoef.Text = "9.25";
            txtOrificeRefTempPipe.Text = "68.0";
            txtOrificeRefTempOrifice.Text = "68.0";

            txtPitotPipeID.Text = "0.815";
            txtPitotThermalExp.Text = "9.25";
            txtPitotRefTemp.Text = "68.0";

            txtAtmosphericPreassure.Text = "14.696";
            txtFlowingPressure.Text = "1500";
            txtFlowingTemperature.Text = "70";
            txtSpecificGravity.Text = "0.60232";
            txtIsentropicExponent.Text = "1.3";
            txtBaseTemperature.Text = "60";
            txtBasePreasure.Text = "14.700";
            txtHeatValue.Text = "1000";
            txtViscosity.Text = "0.01";
            txtFlowDensityOverrideLiquid.Text = "62.428";
            txtBaseDensityOverrideLiquid.Text = "62.428";
            if (checkComponentsAGA8DetailTextBoxes())
                textBoxVolumeSumAGA8Detail.Text = Convert.ToString(getVoulumeSumAGA8Detail());
            else
                textBoxVolumeSumAGA8Detail.Text = "######";
            dataMeterParams.Rows[0].Cells["Number"].Value = "#1";
        }

        /// <summary>
        /// The form is hidden while the splash screen shows; timer1_Tick closes the splash and
        /// shows the form. On start, only the SmartCone panel is visible, with the venturi, orifice
        /// and pitot panels hidden.
        /// </summary>
        private void FormSmarCone_Load(object sender, EventArgs e)
        {
            Splash.Show();
            timer1.Enabled = true;

            cmbVenturiBoreTempUnits.SelectedIndex = 2;
            cmbVenturiLengthUnits.SelectedIndex = 0;
            cmbVenturiThermalExpCoeffUnits.SelectedIndex = 1;
            cmbFluidType.SelectedIndex = 0;
            cmbConeLengthUnits.SelectedIndex = 0;
            cmbConeThermalExpCoeffUnits.SelectedIndex = 1;
            cmbPressureUnits.SelectedIndex = 1;
            cmbTemperatureUnits.SelectedIndex = 2;
            cmbAtmUnits.SelectedIndex = 1;
            cmbViscosityUnits.SelectedIndex = 1;
            cmbDPUnits.SelectedIndex = 0;
            cmbDensityUnits.SelectedIndex = 1;
            cmbFlowRateUnits.SelectedIndex = 0;
            cmbConeMeter.SelectedIndex = 0;
            cmbARCSelection.SelectedIndex = 0;
            cmbOrificeLengthUnits.SelectedIndex = 0;
            cmbOrificeRefTempPipe.SelectedIndex = 2;
            cmbOrificeRefTempOrifice.SelectedIndex = 2;
            cmbPitotLengthUnits.SelectedIndex = 0;
            cmbPitotRefTempUnits.SelectedIndex = 2;
            cmbBasePressureUnits.SelectedIndex = 1;
            cmbTempBaseUnits.SelectedIndex = 2;
            cmbHeatValUnits.SelectedIndex = 0;
            cmbFlowDensityOverrideUnitsLiquid.SelectedIndex = 1;
            cmbBaseDensityOverrideUnitsLiquid.SelectedIndex = 1;
            cmbFlowDensityOverrideUnits.SelectedIndex = 1;
            cmbBaseDensityOverrideUnits.SelectedIndex = 1;
            SmartConeInformationGroupBox.Text = "SmartCone Information";
            panelSmartCone.Visible = true;
            panelVenturi.Visible = false;
            panelOriffice.Visible = false;
            panelPitot.Visible = false;
            this.Hide();
        }

        /// <summary>
        /// Builds the report header from the customer text boxes and the current time, formatted as
        /// month/day/year, three spaces, then 12-hour time with seconds and AM/PM. Meter comes from
        /// the first checked menu item in the order SmartCone, Venturi, Pitot Tube, Orifice; if
        /// none is checked, Meter is left as Customer sets it.
        /// </summary>
        private Customer GetCustomerInfo()
        {
            Customer Info = new Customer();
            Info.CustomerName = textBoxCustomerName.Text;
            Info.Location = textBoxLocation.Text;
            Info.TagNumber = textBoxTagNumber.Text;

            String date;
            String time;
            DateTime calendar = DateTime.Now;
            date = calendar.ToString("MM/dd/yyyy");
            time = DateTime.Now.ToString("h:mm:ss tt");
            Info.Date = date + "   " + time;

            if (SmartConeToolStripMenuItem.Checked == true)
                Info.Meter = "SmartCone";
            else if (VenturiToolStripMenuItem.Checked == true)
                Info.Meter = "Venturi";
            else if (pitotTubeToolStripMenuItem.Checked == true)
                Info.Meter = "Pitot Tube";
            else if (orificeToolStripMenuItem.Checked == true)
                Info.Meter = "Orifice";

            return Info;
        }


        /// <summary>
        /// Runs for every fluid choice. If the fluid calculation succeeds it binds the
        /// differential-pressure table; otherwise it returns false and leaves the grid as it was.
        /// </summary>
        private bool Calculate_TypicalGas()
        {
            if (Run_AGA8_Detail_Calculation(UserData.gas_components))
            {
                // The combo indexes are cast straight to the unit enums, so each combo's item
                // order must match its enum's member order.
                UpdateFlowResults(CurrentFluid.DP_Table((Units.DPUnits)cmbDPUnits.SelectedIndex, (Units.FlowrateUnits)cmbFlowRateUnits.SelectedIndex));
            }
            else
                return false;
            return true;
        }


        /// <summary>
        /// Validates the form, picks the fluid object by the fluid index, hands it UserData and
        /// runs the calculation.
        /// </summary>
        private void DoCalculations()
        {
            // Cleared first so that a failed validation or calculation leaves the report button
            // refusing to run.
            CalculationExecuted = false;
            if (!UpdateUserData())
                return;
            // Index 0 selects naturalGasTypical. The enum cases pick the other gas, air and steam
            // objects, and any other index falls to the liquid object.
            switch (cmbFluidType.SelectedIndex)
            {
                case 0: CurrentFluid = naturalGasTypical; break;
                case (int)Fluidstates.GAS: CurrentFluid = naturalGasAGA8; break;
                case (int)Fluidstates.AIR: CurrentFluid = typicalAir; break;
                case (int)Fluidstates.STEAM: CurrentFluid = steam; break;
                default: CurrentFluid = liquid; break;
            }
            // UserData must be reassigned on every run, because opening a file replaces the
            // UserData object and the fluid would otherwise keep the old one.
            CurrentFluid.UserData = UserData;
            CalculationExecuted = Calculate_TypicalGas();
        }

        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            DoCalculations();
        }

        private void UpdateFlowResults(DataTable table)
        {
            // Binding a new table replaces everything the grid showed before.
            dataGridViewDifferenialPressureTypicalGas.DataSource = table;
        }

        private void buttonReport_Click(object sender, EventArgs e)
        {
            if (!CalculationExecuted)
            {
                MessageBox.Show("Please calculate first.", "Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The report gets CurrentFluid as the last calculation left it and the unit choices as
            // they are now, and it is disposed once its modal dialog closes.
            using (FormReport report = new FormReport(CurrentFluid, GetCustomerInfo(), (Units.DPUnits)cmbDPUnits.SelectedIndex, (Units.FlowrateUnits)cmbFlowRateUnits.SelectedIndex))
            {
                report.ShowDialog(this);
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            setDefault();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled before anything else so the tick runs only once, however long closing the
            // splash takes.
            timer1.Enabled = false;
            Splash.Close();
            this.Show();
        }

        private void textBoxAGA8Detail_TextChanged(object sender, EventArgs e)
        {
            // Runs whenever any AGA8 component box changes, using the same rule as fillForm to
            // decide between the total and "######".
            if (checkComponentsAGA8DetailTextBoxes())
                textBoxVolumeSumAGA8Detail.Text = Convert.ToString(getVoulumeSumAGA8Detail());
            else
                textBoxVolumeSumAGA8Detail.Text = "######";
        }

        /// <summary>
        /// Reads the Re/Cd grid into Re_array and Cd_array, zero-filling the rest. A Reynolds
        /// threshold of 0 or an empty one ends the table; the thresholds must rise row by row and
        /// at least one pair is needed.
        /// </summary>
        private bool ReadAndValidateLinarisationCdValues(bool showErrorMessage)
        {
            // Both arrays are cleared to their first 10 entries so a shorter table never keeps
            // pairs from an earlier, longer one; the arrays must have at least 10 elements.
            Array.Clear(UserData.Re_array, 0, 10);
            Array.Clear(UserData.Cd_array, 0, 10);
            double previousRe = 0;
            for (int i = 0; i < dataMeterParams.RowCount && i < 10; i++)
            {
                DataGridViewRow row = dataMeterParams.Rows[i];
                if (string.IsNullOrEmpty(Convert.ToString(row.Cells["ReynoldsThreshold"].Value)))
                    break;
                // Each threshold must be strictly greater than the one before, or exactly 0. Since
                // previousRe starts at 0, the first threshold must be positive. Example: rows
                // 1000/0.80 and 5000/0.82 give Re_array {1000, 5000, 0, ...}, while 3000 after
                // 5000 is rejected.
                if (!ValidateUserEntry(dataMeterParams, row.Cells["ReynoldsThreshold"], showErrorMessage, "Reynolds Threshold #" + (i + 1), ref UserData.Re_array[i], RangeType.LOW_RANGE_OR_ZERO, previousRe, 0))
                    return false;
                // A zero threshold ends the table with no coefficient read for that row, so its
                // Cd_array entry stays at 0.
                if (UserData.Re_array[i] == 0)
                    break;
                // The coefficient must be 0 or lie from 0 to 1.1 inclusive.
                if (!ValidateUserEntry(dataMeterParams, row.Cells["DischargeCoefficient"], showErrorMessage, "Discharge Coefficient #" + (i + 1), ref UserData.Cd_array[i], RangeType.FULL_RANGE_OR_ZERO, 0.0, 1.1))
                    return false;
                previousRe = UserData.Re_array[i];
            }
            // Reached after the loop, or through an early break, when the first threshold was
            // empty or 0, meaning the table holds no pair.
            if (UserData.Re_array[0] == 0)
            {
                if (showErrorMessage)
                    MessageBox.Show("Please enter at least one Reynolds threshold and discharge coefficient.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Filling the last row of the Re/Cd grid adds the next one, 10 rows at most.
        /// </summary>
        private void dataMeterParams_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // A row is added only when the last row has just been edited, both of its cells are
            // non-empty, and fewer than 10 rows exist, which keeps the grid within the 10 entries
            // that ReadAndValidateLinarisationCdValues reads.
            DataGridViewRow row = dataMeterParams.Rows[e.RowIndex];
            if (e.RowIndex == dataMeterParams.RowCount - 1 && dataMeterParams.RowCount < 10
                && !string.IsNullOrEmpty(Convert.ToString(row.Cells["ReynoldsThreshold"].Value))
                && !string.IsNullOrEmpty(Convert.ToString(row.Cells["DischargeCoefficient"].Value)))
            {
                dataMeterParams.RowCount++;
                // The new row's label is its 1-based position, e.g. "#3" when the grid grows from
                // two rows to three.
                dataMeterParams.Rows[dataMeterParams.RowCount - 1].Cells["Number"].Value = "#" + dataMeterParams.RowCount;
            }
        }

        /// <summary>
        /// Asks CurrentFluid to calculate. On success it shows the flowing and base densities with
        /// more decimal places for smaller values, and compressibility to eight places. On failure
        /// it shows the fluid's own failure message and returns false.
        /// </summary>
        private bool Run_AGA8_Detail_Calculation(double[] Components)
        {
            if (CurrentFluid.CalculateGasFlow())
            {
                // Format the Flowing Density number being displayed 
                String formatstring = "";
                double flowDensity = CurrentFluid.getFlowDensity();
                // The tests run in order, so a later match overrides an earlier one: 45.3 takes
                // the five-place format, and 0.05 first takes the six-place format and then the
                // seven-place one because the final test for values below 1 also matches.
                if (flowDensity >= 100)
                {
                    formatstring = "{0:0.####}";
                }
                if (flowDensity < 100 && flowDensity >= 10)
                {
                    formatstring = "{0:0.#####}";
                }
                if (flowDensity < 10)
                {
                    formatstring = "{0:0.######}";
                }
                if (flowDensity < 1)
                {
                    formatstring = "{0:0.#######}";
                }
                txtFlowingDensity.Text = String.Format(formatstring, flowDensity);

                // Format the Base Density number being displayed 
                double baseDensity = CurrentFluid.getBaseDensity();
                if (baseDensity >= 100)
                {
                    formatstring = "{0:0.####}";
                }
                if (baseDensity < 100 && baseDensity >= 10)
                {
                    formatstring = "{0:0.#####}";
                }
                if (baseDensity < 10)
                {
                    formatstring = "{0:0.######}";
                }
                if (baseDensity < 1)
                {
                    formatstring = "{0:0.#######}";
                }
                txtBaseDensity.Text = String.Format(formatstring, baseDensity);

                // Format the Flow Compressibility number being displayed 
                txtFlowingCompressibility.Text = String.Format("{0:0.########}", CurrentFluid.getFlowingComresibility());
              }
            else
            {
                MessageBox.Show(CurrentFluid.failMessage);
                return false;
            }

            return true;
        }

        private void dataGridViewDifferenialPressureTypicalGas_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Column 0 keeps its default style; in every other column row index 2 is painted gold
            // and all other rows khaki.
            if (e.ColumnIndex == 0)
                return;
            if (e.RowIndex == 2)
            {
                e.CellStyle.BackColor = Color.Gold;
                return;
            }
            else
            {
                e.CellStyle.BackColor = Color.Khaki;
                return;
            }
        }


        #region public saving and loading
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            OpenConeFile();
        }

        /// <summary>
        /// Loading runs in a fixed order. The file is deserialized into UserData, and
        /// UpdateFormData copies it into the controls twice. The linearization and fluid handlers
        /// are rerun, and DoCalculations reads the controls back and recalculates. If reading the
        /// file fails, a message is shown, the load flags and convert are restored, and the form is
        /// left unchanged.
        /// </summary>
        private void OpenConeFile()
        {
            opened = true;
            string filename = "";
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.Filter = "PRIVORA Meter Sizing Program File (*.privora)|*.privora|All files (*.*)|*.*";
            OpenDialog.InitialDirectory = path;
            OpenDialog.Title = "Open PRIVORA Meter Sizing Program File";
            OpenDialog.CheckFileExists = true;

            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                checkOpenedFlowing = true;
                checkOpenedBase = true;
                String filenameWithPath = OpenDialog.FileName;
                String fileSafeName = OpenDialog.SafeFileName;
                // Keeps the folder part of the chosen path, with its trailing separator, as the
                // starting folder for the next dialog.
                path = filenameWithPath.Replace(fileSafeName, "");

                // These disable the "Linear" unit switch.
                convert = false;
                CalculationExecuted = false;


                filename = OpenDialog.FileName;
                try
                {
                    Deserialize(filename);
                }
                catch (Exception)
                {
                    MessageBox.Show("The file could not be opened.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    checkOpenedFlowing = false;
                    checkOpenedBase = false;
                    convert = true;
                    return;
                }

                UpdateFormData();
                UpdateFormData();

                // Both handlers receive a boxed 0 as sender and null event arguments, so they must
                // not dereference either.
                chkDischardeCoeffLinarization_CheckedChanged(0, null);
                cmbFluid_SelectedIndexChanged(0, null);

                // Recalculation reads the controls rather than the loaded record, so the results
                // match what the form now shows; any value the form rejects stops the calculation.
                DoCalculations();
                buttonCalculate.Focus();

                // Cleared only after recalculation, so code running during UpdateFormData and
                // DoCalculations can tell that a file is being loaded.
                checkOpenedFlowing = false;
                checkOpenedBase = false;
            }
            // These restabilize the "Linear" unit switch.
            convert = true;
        }

        /// <summary>
        /// Replaces UserData only when the whole file deserializes; any read or XML exception
        /// propagates to the caller, and CurrentFluid keeps the previous record until
        /// DoCalculations runs again.
        /// </summary>
        public void Deserialize(String FileName)
        {
            XmlSerializer Ser = new XmlSerializer(typeof(ConfigData));
            using (StreamReader f = new StreamReader(FileName))
            {
                UserData = ((ConfigData)Ser.Deserialize(f));
            }
        }



        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveConeFile();
        }

        /// <summary>
        /// The folder is remembered as soon as a file name is chosen. The form is validated into
        /// UserData only after that, so validation messages appear after the dialog closes, and
        /// nothing is written if validation fails.
        /// </summary>
        public void SaveConeFile()
        {
            string filename = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "PRIVORA Meter Sizing Program File (*.privora)|*.privora|All files (*.*)|*.*";
            saveDialog.InitialDirectory = path;
            saveDialog.Title = "Save PRIVORA Meter Sizing Program File";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                filename = saveDialog.FileName;
                String filenameWithPath = saveDialog.FileName;
                path = Path.GetDirectoryName(filenameWithPath);
                if (UpdateUserData())
                {
                    Serialize(filename);
                }
            }
        }


        public void Serialize(String FileName)
        {
            // Data is the same object as UserData, so this writes exactly what the last
            // UpdateUserData stored.
            ConfigData Data = UserData;
            XmlSerializer Ser = new XmlSerializer(typeof(ConfigData));
            // The StreamWriter creates the file, or overwrites an existing one.
            StreamWriter f = new StreamWriter(FileName);
            Ser.Serialize(f, Data);
            f.Close();

        }
        #endregion

        /// <summary>
        /// Adds the 21 component boxes; if any box fails to parse, the whole total is reported as
        /// 0.
        /// </summary>
        private double getVoulumeSumAGA8Detail()
        {
            try
            {
                double result = 0;
                result += Convert.ToDouble(textBoxMethane.Text);
                result += Convert.ToDouble(textBoxNitrogen.Text);
                result += Convert.ToDouble(textBoxCarbonDioxide.Text);
                result += Convert.ToDouble(textBoxEthane.Text);
                result += Convert.ToDouble(textBoxPropane.Text);
                result += Convert.ToDouble(textBoxWater.Text);
                result += Convert.ToDouble(textBoxHydrogenSulfide.Text);
                result += Convert.ToDouble(textBoxHydrogen.Text);
                result += Convert.ToDouble(textBoxCarbonMonoxide.Text);
                result += Convert.ToDouble(textBoxOxigen.Text);
                result += Convert.ToDouble(textBoxIButane.Text);
                result += Convert.ToDouble(textBoxNButane.Text);
                result += Convert.ToDouble(textBoxIPentane.Text);
                result += Convert.ToDouble(textBoxNPentane.Text);
                result += Convert.ToDouble(textBoxNHexane.Text);
                result += Convert.ToDouble(textBoxNHeptane.Text);
                result += Convert.ToDouble(textBoxNOctane.Text);
                result += Convert.ToDouble(textBoxNNonane.Text);
                result += Convert.ToDouble(textBoxNDecane.Text);
                result += Convert.ToDouble(textBoxHelium.Text);
                result += Convert.ToDouble(textBoxArgon.Text);
                return result;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns false at the first negative value or the first box that fails to parse, an empty
        /// box included, and true only when all 21 boxes hold non-negative numbers.
        /// </summary>
        private bool checkComponentsAGA8DetailTextBoxes()
        {
            try
            {
                double input;
                input = Convert.ToDouble(textBoxMethane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNitrogen.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxCarbonDioxide.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxEthane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxPropane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxWater.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxHydrogenSulfide.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxHydrogen.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxCarbonMonoxide.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxOxigen.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxIButane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNButane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxIPentane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNPentane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNHexane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNHeptane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNOctane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNNonane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxNDecane.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxHelium.Text);
                if (input < 0) return false;
                input = Convert.ToDouble(textBoxArgon.Text);
                if (input < 0) return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
