using System.Data;
using System.Linq;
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
            FormReport report = null;
            string text = null;
            Assert.Empty(Run(() => Click(form, "buttonReport"), dialog =>
            {
                report = (FormReport)dialog;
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
                Assert.Contains("Please calculate first.", Run(() => Click(form, "buttonReport")));

                Text(form, "textBoxCustomerName", "Acme Gas");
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
        public void ReportShowsSteam()
        {
            using (FormSmartCone form = Start())
            {
                Index(form, "cmbFluidType", 3);
                Text(form, "txtFlowingPressure", "150");
                Text(form, "txtFlowingTemperature", "370");
                Assert.Empty(Calculate(form));
                string shown;
                FormReport report = OpenReport(form, out shown);
                Assert.Equal("Report: Saturated Steam", report.Text);
                Assert.Contains("Steam Quality", shown);
                DataTable flowingFluid = Get<DataSetFluid>(report, "DataSetFluid").FlowingFluid;
                Assert.Contains(flowingFluid.Rows.Cast<DataRow>(), row => (string)row[1] == "Steam Quality");
                Assert.Empty(Get<DataSetFluid>(report, "DataSetFluid").GasComponentsAGA8Detail.Rows);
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
