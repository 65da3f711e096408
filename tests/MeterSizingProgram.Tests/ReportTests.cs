/*
 * Drives FormSmartCone through its Report button and checks the FormReport that opens, covering
 * both the datasets it was given and the text its report viewer renders. Each scenario calculates
 * first, since pressing Report before that only yields a prompt. It then selects a fluid type or
 * gas method and confirms the matching title, tables and rendered content. The last test checks
 * that each report definition is embedded as a resource.
 */
using System.Windows.Forms;
using Xunit;
using static MeterSizingProgram.Tests.FormDriver;

namespace MeterSizingProgram.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Presses Report and returns the report window, with the text its viewer showed.
        /// </summary>
        static FormReport OpenReport(Form form, out string shown)
        {
            // These locals are needed because a lambda cannot capture an out parameter, so the
            // dialog callback fills them instead.
            FormReport report = null;
            string text = null;
            Assert.Empty(Run(() => Click(form, "buttonReport"), dialog =>
            {
                report = (FormReport)dialog;
                // The text of the viewer's first child control is taken as the rendered report.
                text = Get<Control>(report, "reportViewer").Controls[0].Text;
            }));
            shown = text;
            return report;
        }

        [Fact]
        public void ReportShowsTheCalculationOfACompositionGas()
        {
            using (FormSmartCone form = Start())
            {
                // Before any calculation, Report only produces this prompt.
                Assert.Contains("Please calculate first.", Run(() => Click(form, "buttonReport")));

                Text(form, "textBoxCustomerName", "Acme Gas");
                // Fluid index 1 is the composition gas: its report lists seven AGA8 detail
                // components, with methane first at 90.00.
                Index(form, "cmbFluidType", 1);
                Assert.Empty(Calculate(form));
                string shown;
                FormReport report = OpenReport(form, out shown);
                Assert.Equal("Report: Natural Gas  (Composition)", report.Text);
                DataSetFluid fluid = Get<DataSetFluid>(report, "DataSetFluid");
                Assert.Equal(7, fluid.GasComponentsAGA8Detail.Rows.Count);
                Assert.Equal("Methane", fluid.GasComponentsAGA8Detail.Rows[0][0]);
                Assert.Equal("90.00", fluid.GasComponentsAGA8Detail.Rows[0][2]);
                Assert.Equal(7, fluid.Calculations.Rows.Count);
                Assert.Equal("Acme Gas", Get<DataSetCustomer>(report, "DataSetCustomer").CustomerInfo.Rows[0][0]);
                Assert.Contains("Acme Gas", shown);
                Assert.Contains("Methane", shown);

                // Tab 2 switches the composition to the gross method, so the report carries the
                // four-row gross table with the nitrogen value first.
                Get<TabControl>(form, "tabFluids").SelectedIndex = 2;
                Text(form, "textBoxG2Nitrogen", "2");
                Assert.Empty(Calculate(form));
                fluid = Get<DataSetFluid>(OpenReport(form, out shown), "DataSetFluid");
                Assert.Contains("GasComponentsAGA8Gross", shown);
                Assert.Equal(4, fluid.GasComponentsAGA8Gross.Rows.Count);
                Assert.Equal("2.00", fluid.GasComponentsAGA8Gross.Rows[0][2]);
            }
        }

        [Fact]
        public void ReportShowsAirSteamAndLiquid()
        {
            using (FormSmartCone form = Start())
            {
                Text(form, "txtFlowingPressure", "150");
                Text(form, "txtFlowingTemperature", "370");
                string[] titles = { "Report: Air", "Report: Saturated Steam", "Report: Liquid" };
                // Indices 2 to 4 map to titles[fluid - 2]. Only the liquid is recalculated at 70,
                // and only index 3 shows Steam Quality.
                for (int fluid = 2; fluid <= 4; fluid++)
                {
                    Index(form, "cmbFluidType", fluid);
                    if (fluid == 4) Text(form, "txtFlowingTemperature", "70");
                    Assert.Empty(Calculate(form));
                    string shown;
                    FormReport report = OpenReport(form, out shown);
                    Assert.Equal(titles[fluid - 2], report.Text);
                    Assert.Contains("Meter Sizing Report", shown);
                    Assert.Contains("Flowing Density", shown);
                    Assert.Equal(fluid == 3, shown.Contains("Steam Quality"));
                    // These fluids leave the component table empty.
                    Assert.Empty(Get<DataSetFluid>(report, "DataSetFluid").GasComponentsAGA8Detail.Rows);
                }
            }
        }

        [Fact]
        public void EveryReportDefinitionIsEmbedded()
        {
            string[] names = typeof(FormReport).Assembly.GetManifestResourceNames();
            foreach (string report in new[] { "NaturalGasTypical", "NaturalGasAGA8Detail", "NaturalGasAGA8Gross", "Air", "SaturatedSteam", "Liquid" })
                Assert.Contains("MeterSizingProgram.Report" + report + ".rdlc", names);
        }
    }
}
