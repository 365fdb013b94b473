/*
 * Shows a stock report for a date the user picks. Clicking the button runs tampil, which calls the
 * stok_tanggal stored procedure through MySqlConnector. It copies the first seven columns of the
 * result by position into a fresh DataSetRpt, binds them as DataSet1 and refreshes the viewer.
 * Load only refreshes the viewer before any report path is set.
 */
namespace SoftwareApotek.Report
{
    using Microsoft.Reporting.WinForms;
    using MySqlConnector;
    using SoftwareApotek.Class;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Syncfusion.WinForms.Controls;
    using Syncfusion.Windows.Forms;
    public class cekStok : global::Syncfusion.WinForms.Controls.SfForm
    {
        private Panel panel1;
        private ReportViewer reportViewer1;
        private global::Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel1;
        private DateTimePicker dateTimePicker1;
        private global::Syncfusion.WinForms.Controls.SfButton sfButton1;
        private System.ComponentModel.IContainer components = null;

        public cekStok()
        {
            this.InitializeComponent();
            this.Style.TitleBar.Height = 26;
            this.Style.TitleBar.BackColor = Color.White;
            this.Style.TitleBar.IconBackColor = Color.FromArgb(15, 161, 212);
            this.BackColor = Color.White;
            this.Style.TitleBar.ForeColor = ColorTranslator.FromHtml("#343434");
            this.Style.TitleBar.CloseButtonForeColor = Color.DarkGray;
            this.Style.TitleBar.MaximizeButtonForeColor = Color.DarkGray;
            this.Style.TitleBar.MinimizeButtonForeColor = Color.DarkGray;
            this.Style.TitleBar.HelpButtonForeColor = Color.DarkGray;
            this.Style.TitleBar.IconHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.Style.TitleBar.Font = this.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Style.TitleBar.TextHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.Style.TitleBar.TextVerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
        }

        private void cekStok_Load(object sender, EventArgs e)
        {
            this.reportViewer1.RefreshReport();
        }

        /// <summary>
        /// Queries and rebuilds the report on each click; a new DataSetRpt per call keeps earlier
        /// results out.
        /// </summary>
        private void tampil()
        {
            DataSetRpt reportkasirs = new DataSetRpt();
            reportViewer1.ProcessingMode = ProcessingMode.Local;
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\Stok_tanggal.rdlc";

            DataTable data = new DataTable();
            // The connection closes when the block ends, after Fill has read every row. Any
            // database error escapes the click handler, since nothing here catches it.
            using (MySqlConnection con = new MySqlConnection(VarGlobal.Constring))
            {
                con.Open();
                MySqlCommand cmd = new MySqlCommand();
                cmd.CommandText = "CALL stok_tanggal(@tanggal)";
                // Sends the day after the picked date, at 23:00, as text: picking the 9th sends
                // the 10th. .Date drops the picked time, and the colon is the current culture's
                // time separator.
                cmd.Parameters.AddWithValue("@tanggal", dateTimePicker1.Value.Date.AddDays(1).ToString("yyyy-MM-dd 23:00"));
                cmd.Connection = con;
                var adapter = new MySqlDataAdapter(cmd);                
                adapter.Fill(data);
            }

            // Copies by position, so the procedure must return at least seven columns in
            // stok_tanggal's order. Fewer columns make the DataRow indexer throw
            // IndexOutOfRangeException.
            foreach (DataRow row in data.Rows)
            {
                DataRow rows = reportkasirs.Tables["stok_tanggal"].NewRow();
                rows[0] = row[0];
                rows[1] = row[1];
                rows[2] = row[2];
                rows[3] = row[3];
                rows[4] = row[4];
                rows[5] = row[5];   
                rows[6] = row[6];
                reportkasirs.Tables["stok_tanggal"].Rows.Add(rows);
            }

            ReportDataSource rsource = new ReportDataSource("DataSet1", reportkasirs.Tables["stok_tanggal"]);
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rsource);
            // The header shows the picked date itself, not the later day sent to the procedure.
            ReportParameter[] param = new ReportParameter[] { 
                new ReportParameter("tanggal",dateTimePicker1.Value.Date.ToString("dd-MM-yyyy")),
               
            };
            this.reportViewer1.LocalReport.SetParameters(param);
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.ZoomMode = ZoomMode.PageWidth;
            // Makes the viewer process the new path, data and parameters.
            reportViewer1.RefreshReport();
        }

        private void sfButton1_Click(object sender, EventArgs e)
        {
            tampil();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.reportViewer1 = new ReportViewer();
            this.dateTimePicker1 = new DateTimePicker();
            this.autoLabel1 = new global::Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.sfButton1 = new global::Syncfusion.WinForms.Controls.SfButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // panel1
            this.panel1.Controls.Add(this.sfButton1);
            this.panel1.Controls.Add(this.autoLabel1);
            this.panel1.Controls.Add(this.dateTimePicker1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new Point(2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(879, 55);
            this.panel1.TabIndex = 0;

            // reportViewer1
            this.reportViewer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.reportViewer1.Location = new Point(2, 63);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new Size(879, 374);
            this.reportViewer1.TabIndex = 1;

            // dateTimePicker1
            this.dateTimePicker1.Location = new Point(150, 17);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(208, 23);
            this.dateTimePicker1.TabIndex = 0;

            // autoLabel1
            this.autoLabel1.Location = new Point(71, 22);
            this.autoLabel1.Name = "autoLabel1";
            this.autoLabel1.Size = new Size(73, 15);
            this.autoLabel1.TabIndex = 1;
            this.autoLabel1.Text = "Pilih tanggal";

            // sfButton1
            this.sfButton1.AccessibleName = "Button";
            this.sfButton1.Font = new Font("Segoe UI Semibold", 9F);
            this.sfButton1.Location = new Point(422, 17);
            this.sfButton1.Name = "sfButton1";
            this.sfButton1.Size = new Size(96, 28);
            this.sfButton1.TabIndex = 2;
            this.sfButton1.Text = "Tampil ";
            this.sfButton1.Click += new EventHandler(this.sfButton1_Click);

            // cekStok
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(883, 480);
            this.Controls.Add(this.reportViewer1);
            this.Controls.Add(this.panel1);
            this.Name = "cekStok";
            this.Style.MdiChild.IconHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.Style.MdiChild.IconVerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.Text = "cekStok";
            this.Load += new EventHandler(this.cekStok_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
