/*
 * Shows the results of one meter-sizing calculation as a printable report in a ReportViewer
 * window. The constructor stores the fluid, the customer and the chosen units. When the form
 * loads, the fluid's tables and one customer row are copied into typed data sets, which
 * InitializeComponent bound to the report's named data sources. The load handler then picks the
 * embedded report layout by fluid type and AGA8 method, refreshes the viewer, switches off the
 * Excel and Word export extensions and sets the page margins.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Reporting.WinForms;
using System.Drawing.Printing;

namespace MeterSizingProgram
{
    public class FormReport : Form
    {
        FluidClass fluid;
        /// <summary>
        /// Container that owns the binding sources, so Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected Customer myCustomer;
        protected Units.FlowrateUnits flowrate_units;
        protected Units.DPUnits dp_units;
        private DataSetCustomer DataSetCustomer;
        private DataSetFluid DataSetFluid;
        private System.Windows.Forms.BindingSource calculationsBindingSource;
        private System.Windows.Forms.BindingSource flowingConditionsBindingSource;
        private System.Windows.Forms.BindingSource flowingFluidBindingSource;
        private System.Windows.Forms.BindingSource gasComponentsAGA8DetailBindingSource;
        private System.Windows.Forms.BindingSource gasComponentsAGA8GrossBindingSource;
        private System.Windows.Forms.BindingSource smartConeInformationBindingSource;
        private System.Windows.Forms.BindingSource customerInfoBindingSource;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer;

        /// <summary>
        /// Only stores its arguments and builds the controls; no data reaches the report until the
        /// Load event runs FormReport_Load.
        /// </summary>
        public FormReport(FluidClass f, Customer customer, Units.DPUnits dp, Units.FlowrateUnits flowrate)
        {
            myCustomer = customer;
            flowrate_units = flowrate;
            dp_units = dp;
            fluid = f;
            InitializeComponent();
        }

       
        /// <summary>
        /// Walks the control tree recursively, depth first, and attaches ddList_PreRender to every
        /// DropDownList it finds at any depth.
        /// </summary>
        private void CustomizeRV(System.Web.UI.Control reportControl)
        {

          
                System.Web.UI.WebControls.DropDownList list1;
                foreach (System.Web.UI.Control ctrl in reportControl.Controls)
                {
                    if (ctrl.GetType() == typeof(System.Web.UI.WebControls.DropDownList))
                    {
                        list1 = (System.Web.UI.WebControls.DropDownList)ctrl;
                        list1.PreRender += new EventHandler(ddList_PreRender);
                    }

                    if (ctrl.Controls.Count > 0)
                    {
                        CustomizeRV(ctrl);
                      
                    }
                }
           
        }
     
        /// <summary>
        /// Just before the list is rendered, disables every item whose text is exactly "Excel".
        /// Lists without such an item are left as they are.
        /// </summary>
        void ddList_PreRender(object sender, EventArgs e)
        {
            
            if (sender.GetType() == typeof(System.Web.UI.WebControls.DropDownList))
            {
                System.Web.UI.WebControls.DropDownList ddl = (System.Web.UI.WebControls.DropDownList)sender;
                System.Web.UI.WebControls.ListItemCollection dds = ddl.Items;
       
                if (dds != null && dds.Count > 0 && dds.FindByText("Excel") != null)
                {
                 
                    foreach (System.Web.UI.WebControls.ListItem ii in dds)
                    {
                        if (ii.Text.Equals("Excel"))
                        {
                            ii.Enabled = false;      
                        }
                     
                    }
                }
            }

        }
        private void FormReport_Load(object sender, EventArgs e)
        {
            // These four tables are filled for every fluid type, and the report layouts read them
            // by their data source names.
            copyTable(fluid.smartConeInformationTable(), this.DataSetFluid.SmartConeInformation);
            copyTable(fluid.FlowingFluidTable(), this.DataSetFluid.FlowingFluid);
            copyTable(fluid.flowingConditionsTable(),  this.DataSetFluid.FlowingConditions);
            copyTable(fluid.DP_Table(dp_units, flowrate_units),  this.DataSetFluid.Calculations);
            // Gas components go to only one of the two component tables, chosen by the AGA8
            // method, so the matching layout picked below finds its data. Other fluid types leave
            // both component tables empty.
            if (fluid.fluid_type == FluidClass.fluid.NATURAL_GAS_COMPOSITION)
            {
                if (fluid.UserData.AGA8_method == (int)AGA8.Method.D_CHARACTERISATION)
                {
                    copyTable(fluid.ComponentsTable(), this.DataSetFluid.GasComponentsAGA8Detail);
                }
                else
                {
                    copyTable(fluid.ComponentsTable(), this.DataSetFluid.GasComponentsAGA8Gross);
                }
            }

            DataTable customerTable = this.DataSetCustomer.CustomerInfo;
            // Rows.Add() with no values adds a blank row, and Rows[0] assumes that row is the
            // first one, so the customer table must start empty. The five columns are filled by
            // position, not by name.
            customerTable.Rows.Add();
            DataRow myRow = customerTable.Rows[0];
            myRow[0] = myCustomer.CustomerName;
            myRow[1] = myCustomer.Location;
            myRow[2] = myCustomer.TagNumber;
            myRow[3] = myCustomer.Date;
             myRow[4] = myCustomer.Meter;          
          

            // A fluid type with no case here keeps the resource and "Report:" title set in
            // InitializeComponent.
            switch (fluid.fluid_type)
            {
                case FluidClass.fluid.NATURAL_GAS_TYPICAL:
                    reportViewer.LocalReport.ReportEmbeddedResource = "MeterSizingProgram.ReportNaturalGasTypical.rdlc";
           
                    this.Text = "Report: Natural Gas  (Tipicaly)";
                  
                    break;
                case FluidClass.fluid.NATURAL_GAS_COMPOSITION:
                    if (fluid.UserData.AGA8_method == (int)AGA8.Method.D_CHARACTERISATION)
                    {
                        reportViewer.LocalReport.ReportEmbeddedResource = "MeterSizingProgram.ReportNaturalGasAGA8Detail.rdlc";
             
                    }
                    else
                    {
                        reportViewer.LocalReport.ReportEmbeddedResource = "MeterSizingProgram.ReportNaturalGasAGA8Gross.rdlc";               
                    }
                    this.Text = "Report: Natural Gas  (Composition)";
                    break;
                case FluidClass.fluid.AIR:
                    reportViewer.LocalReport.ReportEmbeddedResource = "MeterSizingProgram.ReportAir.rdlc";
                    this.Text = "Report: Air";
                    break;
                case FluidClass.fluid.SATURATED_STEAM:
                    reportViewer.LocalReport.ReportEmbeddedResource = "MeterSizingProgram.ReportSaturatedSteam.rdlc";
                    this.Text = "Report: Saturated Steam";
                    break;
                case FluidClass.fluid.HYDROCARBON_LIQUID:
                    reportViewer.LocalReport.ReportEmbeddedResource = "MeterSizingProgram.ReportLiquid.rdlc";
                    this.Text = "Report: Liquid";
                    break;
       
            }

            // A failure in setting the zoom is shown in a message box, and loading goes on with
            // the default zoom.
            try
            {
                reportViewer.ZoomMode = ZoomMode.PageWidth;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problem with generate report\n" + ex.Message);
 
            }
         
              
            // Run after the data sets are filled and the layout is chosen, so the viewer renders
            // the current data.
            reportViewer.RefreshReport();
         
         foreach (var ext in reportViewer.LocalReport.ListRenderingExtensions())
         {
           
             if (ext.Name == "Excel" || ext.Name == "WORD")
             {
           
                     // Looks up the extension's non-public instance field m_isVisible by
                     // reflection and sets it to false.
                     FieldInfo fieldInfo = ext.GetType().GetField("m_isVisible", BindingFlags.Instance | BindingFlags.NonPublic);
                     fieldInfo.SetValue(ext, false);
             }

         }

            {
                PageSettings settings = reportViewer.GetPageSettings();
                // PageSettings margins are in hundredths of an inch, so this gives 0.3 in on the
                // left and 0.5 in at the top, with no right or bottom margin.
                settings.Margins.Left = 30;
                settings.Margins.Right = 0;
                settings.Margins.Top = 50;
                settings.Margins.Bottom = 0;
                reportViewer.SetPageSettings(settings);

            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each ReportDataSource name, such as "DataSetFluid_Calculations", joins a binding source
        /// over one DataSet table to the data set of the same name in the .rdlc layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource3 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource4 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource5 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource6 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource7 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReport));
            this.gasComponentsAGA8GrossBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DataSetFluid = new MeterSizingProgram.DataSetFluid();
            this.calculationsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.flowingConditionsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.flowingFluidBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.smartConeInformationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.customerInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DataSetCustomer = new MeterSizingProgram.DataSetCustomer();
            this.gasComponentsAGA8DetailBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.gasComponentsAGA8GrossBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSetFluid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calculationsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowingConditionsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowingFluidBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.smartConeInformationBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customerInfoBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSetCustomer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gasComponentsAGA8DetailBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // gasComponentsAGA8GrossBindingSource
            // 
            this.gasComponentsAGA8GrossBindingSource.DataMember = "GasComponentsAGA8Gross";
            this.gasComponentsAGA8GrossBindingSource.DataSource = this.DataSetFluid;
            // 
            // DataSetFluid
            // 
            this.DataSetFluid.DataSetName = "DataSetFluid";
            this.DataSetFluid.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // calculationsBindingSource
            // 
            this.calculationsBindingSource.DataMember = "Calculations";
            this.calculationsBindingSource.DataSource = this.DataSetFluid;
            // 
            // flowingConditionsBindingSource
            // 
            this.flowingConditionsBindingSource.DataMember = "FlowingConditions";
            this.flowingConditionsBindingSource.DataSource = this.DataSetFluid;
            // 
            // flowingFluidBindingSource
            // 
            this.flowingFluidBindingSource.DataMember = "FlowingFluid";
            this.flowingFluidBindingSource.DataSource = this.DataSetFluid;
            // 
            // smartConeInformationBindingSource
            // 
            this.smartConeInformationBindingSource.DataMember = "SmartConeInformation";
            this.smartConeInformationBindingSource.DataSource = this.DataSetFluid;
            // 
            // customerInfoBindingSource
            // 
            this.customerInfoBindingSource.DataMember = "CustomerInfo";
            this.customerInfoBindingSource.DataSource = this.DataSetCustomer;
            // 
            // DataSetCustomer
            // 
            this.DataSetCustomer.DataSetName = "DataSetCustomer";
            this.DataSetCustomer.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gasComponentsAGA8DetailBindingSource
            // 
            this.gasComponentsAGA8DetailBindingSource.DataMember = "GasComponentsAGA8Detail";
            this.gasComponentsAGA8DetailBindingSource.DataSource = this.DataSetFluid;
            // 
            // reportViewer
            // 
            this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "DataSetFluid_GasComponentsAGA8Gross";
            reportDataSource1.Value = this.gasComponentsAGA8GrossBindingSource;
            reportDataSource2.Name = "DataSetFluid_Calculations";
            reportDataSource2.Value = this.calculationsBindingSource;
            reportDataSource3.Name = "DataSetFluid_FlowingConditions";
            reportDataSource3.Value = this.flowingConditionsBindingSource;
            reportDataSource4.Name = "DataSetFluid_FlowingFluid";
            reportDataSource4.Value = this.flowingFluidBindingSource;
            reportDataSource5.Name = "DataSetFluid_SmartConeInformation";
            reportDataSource5.Value = this.smartConeInformationBindingSource;
            reportDataSource6.Name = "DataSetCustomer_CustomerInfo";
            reportDataSource6.Value = this.customerInfoBindingSource;
            reportDataSource7.Name = "DataSetFluid_GasComponentsAGA8Detail";
            reportDataSource7.Value = this.gasComponentsAGA8DetailBindingSource;
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource1);
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource2);
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource3);
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource4);
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource5);
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource6);
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource7);
            this.reportViewer.LocalReport.ReportEmbeddedResource = "SmartCone.ReportNaturalGasAGA8Gross.rdlc";
            this.reportViewer.Location = new System.Drawing.Point(0, 0);
            this.reportViewer.Name = "reportViewer";
            this.reportViewer.Size = new System.Drawing.Size(844, 571);
            this.reportViewer.TabIndex = 0;
            // 
            // FormReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(844, 571);
            this.Controls.Add(this.reportViewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormReport";
            this.Text = "Report:";
            this.Load += new System.EventHandler(this.FormReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gasComponentsAGA8GrossBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSetFluid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calculationsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowingConditionsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowingFluidBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.smartConeInformationBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customerInfoBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSetCustomer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gasComponentsAGA8DetailBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// cope values from source table, to destination table
        /// </summary>
        /// <param name="sourceTable"></param>
        /// <param name="destinationTable"></param>
        protected void copyTable(DataTable sourceTable, DataTable destinationTable)
        {
            // Adds one destination row for each source row and then reads it back as Rows[i], so
            // the destination must start empty for index i to be the new row. Values are copied by
            // column position, one for each destination column, so the source needs at least that
            // many columns. Example: a source with 3 rows and a destination with 4 columns gives 3
            // new rows of 4 values each.
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                destinationTable.Rows.Add();
                DataRow myRow = destinationTable.Rows[i];
                for (int j = 0; j < myRow.ItemArray.Count(); j++)
                {
                    myRow[j] = sourceTable.Rows[i][j]; 
                }
            }
        }
    }
}
