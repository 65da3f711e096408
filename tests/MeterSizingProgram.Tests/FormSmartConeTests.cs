/*
 * Drives FormSmartCone end to end through FormDriver. Each test starts the real window, sets box
 * texts and combo indexes, and presses buttons or menu items. It then compares the displayed
 * texts, private fields and the results grid against values computed directly with AGA8, IF97 and
 * Units. Calculate returns the texts of the message boxes it showed, so an empty list means the
 * calculation finished without one. Each test owns and disposes its own form, and FormDriver's
 * assembly attribute runs the tests one at a time.
 */
using System.Data;
using System.Windows.Forms;
using Xunit;
using static MeterSizingProgram.Tests.FormDriver;

namespace MeterSizingProgram.Tests
{
    public class FormSmartConeTests
    {
        /// <summary>
        /// The flowing density and compressibility shown are AGA8 Detail's for x at the default
        /// 1500 psig (with 14.696 psia of atmosphere) and 70 °F.
        /// </summary>
        static void AssertShowsDetail(Form form, double[] x)
        {
            double D, Z;
            string error;
            // 1514.696 psia is the 1500 psig default plus the atmosphere, and times 6.894757 gives
            // 10443.46 kPa. 70 °F divided as Rankine by 1.8 gives 294.261 K.
            Assert.True(AGA8.DetailDensity(x, (70 + 459.67) / 1.8, 1514.696 * 6.894757, out D, out Z, out error));
            // D × MolarMass is in kg/m³, and dividing by KG_M3_PER_LB_FT3 gives lb/ft³. The form's
            // text must match this to five decimal places.
            Assert.Equal(D * AGA8.MolarMass(x) / Units.KG_M3_PER_LB_FT3, Number(form, "txtFlowingDensity"), 5);
            Assert.Equal(Z, Number(form, "txtFlowingCompressibility"), 6);
        }

        [Fact]
        public void StartShowsTheMainWindowWithItsDefaults()
        {
            using (FormSmartCone form = Start())
            {
                Assert.True(form.Visible);
                Assert.True(Get<Form>(form, "Splash").IsDisposed);
                Assert.Equal("1500", Text(form, "txtFlowingPressure"));
                Assert.Equal("psig", Get<ComboBox>(form, "cmbPressureUnits").Text);
                Assert.True(Get<ToolStripMenuItem>(form, "SmartConeToolStripMenuItem").Checked);
                // The default composition already adds up to 100 before any fluid is chosen.
                Assert.Equal("100", Text(form, "textBoxVolumeSumAGA8Detail"));
            }
        }

        [Fact]
        public void CalculateByCompositionShowsAGA8DetailDensities()
        {
            using (FormSmartCone form = Start())
            {
                // Index 1 is the composition choice, the only one that shows the composition tabs.
                Index(form, "cmbFluidType", 1);
                Assert.Empty(Calculate(form));

                // These fractions add up to exactly 1, and the test requires them to match the
                // form's starting composition.
                double[] x = new double[21];
                x[(int)AGA8.Component.METHANE] = 0.90; x[(int)AGA8.Component.NITROGEN] = 0.03;
                x[(int)AGA8.Component.CARBON_DIOXIDE] = 0.01; x[(int)AGA8.Component.ETHANE] = 0.04;
                x[(int)AGA8.Component.PROPANE] = 0.01; x[(int)AGA8.Component.I_BUTANE] = 0.005; x[(int)AGA8.Component.N_BUTANE] = 0.005;
                AssertShowsDetail(form, x);
                // The bounds are loose on purpose; only the flowing values are checked exactly.
                Assert.InRange(Number(form, "txtBaseDensity"), 0.04, 0.05);

                DataTable results = (DataTable)Get<DataGridView>(form, "dataGridViewDifferenialPressureTypicalGas").DataSource;
                // The first column holds the row labels and ten more hold the percentage steps, so
                // column 10 is the 100 % step.
                Assert.Equal(11, results.Columns.Count);
                Assert.StartsWith("Flow Rate", (string)results.Rows[2][0]);
                Assert.Equal("100 %", results.Rows[0][10]);
                double flow50 = double.Parse((string)results.Rows[2][5]), flow100 = double.Parse((string)results.Rows[2][10]);
                // Flow grows with the square root of DP, so doubling DP from 50 % to 100 % gives
                // at most √2 ≈ 1.4142. The lower bound allows the ratio to fall a little short of
                // that.
                Assert.InRange(flow100 / flow50, 1.40, 1.4142);
            }
        }

        [Fact]
        public void CalculateAirUsesDryAirWhateverTheComposition()
        {
            using (FormSmartCone form = Start())
            {
                Index(form, "cmbFluidType", 1);
                // The composition entered here must have no effect once Air is chosen.
                Text(form, "textBoxMethane", "80");
                Text(form, "textBoxEthane", "14");
                Index(form, "cmbFluidType", 2);
                Assert.Empty(Calculate(form));
                double[] x = new double[21];
                // Dry-air mole fractions that add up to 1.
                x[(int)AGA8.Component.NITROGEN] = 0.78084; x[(int)AGA8.Component.OXIGEN] = 0.20946;
                x[(int)AGA8.Component.ARGON] = 0.00934; x[(int)AGA8.Component.CARBON_DIOXIDE] = 0.00036;
                AssertShowsDetail(form, x);
            }
        }

        [Fact]
        public void CalculateSaturatedSteamFromQualityAndPressure()
        {
            using (FormSmartCone form = Start())
            {
                // Index 3 is saturated steam.
                Index(form, "cmbFluidType", 3);
                Text(form, "txtFlowingPressure", "150");
                // The temperature entered is not expected to matter, because the flowing state
                // lies on the saturation line at the pressure.
                Text(form, "txtFlowingTemperature", "370");
                Assert.Empty(Calculate(form));
                double rhoL, rhoV;
                string error;
                // 150 psig plus 14.696 psia of atmosphere, times 0.006894757, gives 1.13555 MPa.
                IF97.SaturatedDensities(164.696 * 0.006894757, out rhoL, out rhoV, out error);
                // With the default quality the density equals the saturated vapour density, which
                // is what a quality of 100 % gives.
                Assert.Equal(rhoV / Units.KG_M3_PER_LB_FT3, Number(form, "txtFlowingDensity"), 5);

                Text(form, "txtSteamQ", "90");
                Assert.Empty(Calculate(form));
                // At 90 % quality the specific volumes mix: 1 / (0.9 / rhoV + 0.1 / rhoL).
                Assert.Equal(1 / (0.9 / rhoV + 0.1 / rhoL) / Units.KG_M3_PER_LB_FT3, Number(form, "txtFlowingDensity"), 5);

                // 3514.696 psia is about 24.23 MPa, above the 22.064 MPa critical point. The
                // saturation call therefore fails, its message reaches the user and
                // CalculationExecuted stays false.
                Text(form, "txtFlowingPressure", "3500");
                Assert.Contains(Calculate(form), m => m.Contains("22.064"));
                Assert.False(Get<bool>(form, "CalculationExecuted"));
            }
        }

        [Fact]
        public void CalculateLiquidTakesTheEnteredDensities()
        {
            using (FormSmartCone form = Start())
            {
                // Index 4 is liquid, which takes its densities from the override boxes.
                Index(form, "cmbFluidType", 4);
                Text(form, "txtFlowingPressure", "100");
                Index(form, "cmbFlowDensityOverrideUnitsLiquid", 0);
                Assert.Equal(1000.0, Number(form, "txtFlowDensityOverrideLiquid"), 2);
                Assert.Empty(Calculate(form));
                // 1000 kg/m³ divided by 16.018463 gives 62.428 lb/ft³. The base density matches
                // because the liquid uses the same entered density for both.
                Assert.Equal(62.428, Number(form, "txtFlowingDensity"), 3);
                Assert.Equal(62.428, Number(form, "txtBaseDensity"), 3);
            }
        }

        [Fact]
        public void BadEntriesStopCalculateWithTheirMessage()
        {
            using (FormSmartCone form = Start())
            {
                Text(form, "txtFlowingPressure", "");
                Assert.Contains(Calculate(form), m => m.StartsWith("Invalid data for Pressure"));
                Assert.False(Get<bool>(form, "CalculationExecuted"));

                Text(form, "txtFlowingPressure", "1500");
                Index(form, "cmbFluidType", 1);
                Text(form, "textBoxMethane", "80");
                // The sum is recomputed on each text change: the default methane of 90 becomes 80,
                // so the total drops from 100 to 90.
                Assert.Equal("90", Text(form, "textBoxVolumeSumAGA8Detail"));
                // Here the whole message text must match exactly, not just its start.
                Assert.Contains("Composition does not add up to 100", Calculate(form));

                Text(form, "textBoxMethane", "90");
                // The heat value is validated only once its tab is selected.
                Get<TabControl>(form, "tabFluids").SelectedIndex = 1;
                Text(form, "txtHeatValue", "2000");
                Assert.Contains(Calculate(form), m => m.StartsWith("Heat value must be in range"));
            }
        }

        [Fact]
        public void MeterMenuShowsOnePanelAndKeepsEachFamilysCd()
        {
            using (FormSmartCone form = Start())
            {
                // WinForms reports Visible as false for controls on a tab page that is not shown,
                // so the panel checks need this tab selected first.
                Get<TabControl>(form, "tabControlCustomer").SelectedTab = Get<GroupBox>(form, "SmartConeInformationGroupBox").Parent as TabPage;
                Click(form, "VenturiToolStripMenuItem");
                Assert.True(Get<Panel>(form, "panelVenturi").Visible);
                Assert.False(Get<Panel>(form, "panelSmartCone").Visible);
                Assert.False(Get<ToolStripMenuItem>(form, "SmartConeToolStripMenuItem").Checked);
                Assert.Equal("Venturi Information", Get<GroupBox>(form, "SmartConeInformationGroupBox").Text);
                // The value is typed under Venturi.
                Text(form, "txtDischargeCoeff", "0.995");

                Click(form, "SmartConeToolStripMenuItem");
                Assert.Equal("0.8166", Text(form, "txtDischargeCoeff"));
                Click(form, "pitotTubeToolStripMenuItem");
                // Pitot shows the 0.995 typed under Venturi, so those two share one stored
                // coefficient, while SmartCone keeps its own 0.8166.
                Assert.Equal("0.995", Text(form, "txtDischargeCoeff"));
                Assert.True(Get<Panel>(form, "panelPitot").Visible);
                Assert.False(Get<TextBox>(form, "txtIsentropicExponent").Enabled);
            }
        }

        [Fact]
        public void FluidChoiceShowsCompositionTabsOnlyForComposition()
        {
            using (FormSmartCone form = Start())
            {
                TabControl tabFluids = Get<TabControl>(form, "tabFluids");
                // As in the meter test, the tab must be selected before Visible means anything.
                Get<TabControl>(form, "tabControlCustomer").SelectedTab = tabFluids.Parent as TabPage;
                Assert.False(tabFluids.Visible);
                Index(form, "cmbFluidType", 1);
                Assert.True(tabFluids.Visible);
                Index(form, "cmbFluidType", 4);
                Assert.False(tabFluids.Visible);
                // Liquid enables its density override and disables the steam quality box.
                Assert.True(Get<TextBox>(form, "txtFlowDensityOverrideLiquid").Enabled);
                Assert.False(Get<TextBox>(form, "txtSteamQ").Enabled);
            }
        }

        [Fact]
        public void UnitChangesConvertTheEntriesAndKeepTheFlow()
        {
            using (FormSmartCone form = Start())
            {
                DataGridView results = Get<DataGridView>(form, "dataGridViewDifferenialPressureTypicalGas");
                Assert.Empty(Calculate(form));
                object flow100 = ((DataTable)results.DataSource).Rows[2][10];
                Index(form, "cmbDPUnits", 1);
                // 250 inH2O × 248.84 / 1000 gives 62.21 kPa.
                Assert.Equal("62.21", Text(form, "txtMaxDP"));
                Assert.Empty(Calculate(form));
                // The flow at 100 % must be the same text object value as before the change, so
                // converting DP units changes nothing in the result.
                Assert.Equal(flow100, ((DataTable)results.DataSource).Rows[2][10]);

                Index(form, "cmbAtmUnits", 2);
                Index(form, "cmbBasePressureUnits", 0);
                Index(form, "cmbVenturiLengthUnits", 1);
                // 14.696 psia × 0.006894757 × 10 gives 1.01325 bar.
                Assert.Equal("1.01325", Text(form, "txtAtmosphericPreassure"));
                // 14.7 psia × 0.006894757 gives 0.10135 MPa, shown rounded to 0.101353.
                Assert.Equal("0.101353", Text(form, "txtBasePreasure"));
                // 0.815 in × 25.4 gives 20.701 mm, and 0.652 in × 25.4 gives 16.5608 mm.
                Assert.Equal("20.701", Text(form, "txtVenturiPipeID"));
                Assert.Equal("16.5608", Text(form, "txtVenturiBoreID"));

                Index(form, "cmbDPUnits", 0);
                Index(form, "cmbAtmUnits", 1);
                Index(form, "cmbBasePressureUnits", 1);
                Index(form, "cmbVenturiLengthUnits", 0);
                // Converting back must give the starting texts. For example, 0.101353 MPa gives
                // about 14.70004 psia, which is shown as 14.7, so the round trip does not drift.
                Assert.Equal("250", Text(form, "txtMaxDP"));
                Assert.Equal("14.696", Text(form, "txtAtmosphericPreassure"));
                Assert.Equal("14.7", Text(form, "txtBasePreasure"));
                Assert.Equal("0.815", Text(form, "txtVenturiPipeID"));
                Assert.Equal("0.652", Text(form, "txtVenturiBoreID"));
            }
        }

        [Fact]
        public void NewRestoresTheDefaults()
        {
            using (FormSmartCone form = Start())
            {
                Index(form, "cmbPressureUnits", 2);
                Text(form, "txtFlowingTemperature", "20");
                Index(form, "cmbFluidType", 3);
                Click(form, "buttonNew");
                Assert.Equal("1500", Text(form, "txtFlowingPressure"));
                // Index 1 of the pressure combo is psig, the default unit.
                Assert.Equal(1, Get<ComboBox>(form, "cmbPressureUnits").SelectedIndex);
                Assert.Equal("70", Text(form, "txtFlowingTemperature"));
                Assert.Equal(0, Get<ComboBox>(form, "cmbFluidType").SelectedIndex);
            }
        }

        [Fact]
        public void LinearisationReadsRisingPairsAndRefusesOthers()
        {
            using (FormSmartCone form = Start())
            {
                DataGridView grid = Get<DataGridView>(form, "dataMeterParams");
                Get<CheckBox>(form, "chkCdLinarization").Checked = true;
                // The third row is left empty, so the reader must skip blank rows. The unused
                // slots of the ten-entry arrays stay 0.
                grid.RowCount = 3;
                grid.Rows[0].Cells["ReynoldsThreshold"].Value = "10000"; grid.Rows[0].Cells["DischargeCoefficient"].Value = "0.80";
                grid.Rows[1].Cells["ReynoldsThreshold"].Value = "100000"; grid.Rows[1].Cells["DischargeCoefficient"].Value = "0.82";
                Assert.Empty(Calculate(form));
                ConfigData data = Get<ConfigData>(form, "UserData");
                Assert.Equal(new double[] { 10000, 100000, 0, 0, 0, 0, 0, 0, 0, 0 }, data.Re_array);
                Assert.Equal(0.82, data.Cd_array[1]);

                grid.Rows[1].Cells["ReynoldsThreshold"].Value = "5000";
                // 5000 is not above the first threshold of 10000, so the thresholds no longer
                // rise. The message numbers rows from 1.
                Assert.Contains(Calculate(form), m => m.StartsWith("Invalid data for Reynolds Threshold #2"));
                grid.Rows[0].Cells["ReynoldsThreshold"].Value = "";
                // A blank first row counts as no pairs at all, even though the second row is still
                // filled.
                Assert.Contains(Calculate(form), m => m.StartsWith("Please enter at least one"));
            }
        }
    }
}
