// A stand-in for the ReportViewer control, written for this project, because no package registry
// here serves it. It shows the report's data as plain text and renders nothing else.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// The library's ZoomMode also has FullPage and Percent; this stub defines only PageWidth.
    /// </summary>
    public enum ZoomMode
    {
        PageWidth
    }

    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    /// <summary>
    /// The library's RenderingExtension also exposes LocalizedName and Visible; this stub exposes
    /// only Name.
    /// </summary>
    public sealed class RenderingExtension
    {
        private string m_name;
#pragma warning disable 0414
        private bool m_isVisible;
#pragma warning restore 0414

        internal RenderingExtension(string name)
        {
            m_name = name;
            m_isVisible = true;
        }

        public string Name
        {
            get { return m_name; }
        }
    }

    public sealed class LocalReport
    {
        private RenderingExtension[] renderingExtensions =
        {
            new RenderingExtension("Excel"),
            new RenderingExtension("PDF"),
            new RenderingExtension("WORD")
        };

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public string ReportEmbeddedResource { get; set; }

        public RenderingExtension[] ListRenderingExtensions()
        {
            return renderingExtensions;
        }
    }

    public class ReportViewer : UserControl
    {
        private TextBox textBox = new TextBox();
        private PageSettings pageSettings;

        public ReportViewer()
        {
            textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.WordWrap = false;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Dock = DockStyle.Fill;
            Controls.Add(textBox);
        }

        public LocalReport LocalReport { get; } = new LocalReport();

        public ZoomMode ZoomMode { get; set; }

        public PageSettings GetPageSettings()
        {
            return pageSettings ?? new PageSettings();
        }

        public void SetPageSettings(PageSettings settings)
        {
            pageSettings = settings;
        }

        /// <summary>
        /// Loads the definition named by ReportEmbeddedResource and shows the title and, for each
        /// data set of the definition, the rows of the data source with the same name.
        /// </summary>
        public void RefreshReport()
        {
            string name = LocalReport.ReportEmbeddedResource;
            Stream stream = null;
            if (!string.IsNullOrEmpty(name))
            {
                stream = Assembly.GetEntryAssembly()?.GetManifestResourceStream(name);
                if (stream == null)
                {
                    stream = FindForm()?.GetType().Assembly.GetManifestResourceStream(name);
                }
            }
            if (stream == null)
            {
                ShowError("no report definition named '" + name + "' is embedded.");
                return;
            }

            XmlDocument definition = new XmlDocument();
            using (stream)
            {
                definition.Load(stream);
            }

            StringBuilder text = new StringBuilder();
            XmlNode title = definition.SelectSingleNode("(//*[local-name()='Textbox'])[1]//*[local-name()='Value']");
            if (title != null)
            {
                text.Append(title.InnerText).Append("\r\n");
            }

            foreach (XmlElement dataSet in definition.SelectNodes("//*[local-name()='DataSet']"))
            {
                string dataSetName = dataSet.GetAttribute("Name");
                ReportDataSource source = LocalReport.DataSources.FirstOrDefault(s => s.Name == dataSetName);
                if (source == null)
                {
                    ShowError("no data source named '" + dataSetName + "' was given.");
                    return;
                }

                List<string> fields = new List<string>();
                List<string> dataFields = new List<string>();
                foreach (XmlElement field in dataSet.SelectNodes(".//*[local-name()='Field']"))
                {
                    fields.Add(field.GetAttribute("Name"));
                    dataFields.Add(field.SelectSingleNode("*[local-name()='DataField']")?.InnerText ?? field.GetAttribute("Name"));
                }

                List<string[]> lines = new List<string[]> { fields.ToArray() };
                IEnumerable rows = source.Value is DataTable table ? table.DefaultView : (IEnumerable)source.Value;
                // The library also binds lists of plain objects by their property names. This stub
                // casts every item to DataRowView, so a source whose items are anything else
                // throws instead.
                foreach (DataRowView row in rows)
                {
                    lines.Add(dataFields.Select(f => row.Row.Table.Columns.Contains(f) ? Convert.ToString(row[f]) : "").ToArray());
                }

                text.Append("\r\n").Append(dataSetName).Append("\r\n");
                int[] widths = fields.Select((f, i) => lines.Max(l => l[i].Length)).ToArray();
                foreach (string[] line in lines)
                {
                    text.Append(string.Join("  ", line.Select((v, i) => v.PadRight(widths[i]))).TrimEnd()).Append("\r\n");
                }
            }
            textBox.Text = text.ToString();
            textBox.Select(0, 0);
        }

        private void ShowError(string message)
        {
            textBox.Text = "The report cannot be shown: " + message;
        }
    }
}
