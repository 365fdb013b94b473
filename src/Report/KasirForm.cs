/*
 * Shows one of four cashier reports in a local ReportViewer, chosen by laporan when the form
 * loads. The caller sets the public properties and fills data before showing the form.
 * KasirForm_Load then calls one builder. That builder loads an .rdlc file from the Report folder
 * under the startup path, copies rows of data into a table of a fresh DataSetRpt, binds it as
 * DataSet1 and passes the header values as report parameters.
 */
namespace SoftwareApotek.Report
{
    using Microsoft.Reporting.WinForms;
    using System;
    using System.Data;
    using System.Windows.Forms;
    using Syncfusion.WinForms.Controls;

    public class KasirForm : global::Syncfusion.WinForms.Controls.SfForm
    {
        private ReportViewer reportViewer1;

        /// <summary>
        /// resep and tambahan are read only by LaporanKasirKategori, which sends each as
        /// Convert.ToString text under the current culture: 1500.5 becomes "1500,5" where the comma
        /// is the decimal separator.
        /// </summary>
        public decimal resep { get; set; }
        public decimal tambahan { get; set; }
        /// <summary>
        /// Must equal one of the four case labels in KasirForm_Load exactly, including case, or no
        /// report is bound.
        /// </summary>
        public string laporan { get; set; }
        /// <summary>
        /// Sent as a header parameter by every layout except LAPORANKASIR.
        /// </summary>
        public string kasir { get; set; }
        /// <summary>
        /// Formatted as dd-MM-yyyy, with day and month zero-padded. DETAILJUAL sends it as periode,
        /// the others as tanggal.
        /// </summary>
        public DateTime tanggal { get; set; }
        /// <summary>
        /// Starts empty, so a table that is never filled gives a report with no rows. Each column a
        /// builder names must exist here, or the DataRow indexer throws.
        /// </summary>
        public DataTable data = new DataTable();

        private System.ComponentModel.IContainer components = null;

        public KasirForm()
        {
            this.InitializeComponent();
            this.Style.TitleBar.Height = 26;
            this.Style.TitleBar.BackColor = System.Drawing.Color.White;
            this.Style.TitleBar.IconBackColor = System.Drawing.Color.FromArgb(15, 161, 212);
            this.BackColor = System.Drawing.Color.White;
            this.Style.TitleBar.ForeColor = System.Drawing.ColorTranslator.FromHtml("#343434");
            this.Style.TitleBar.CloseButtonForeColor = System.Drawing.Color.DarkGray;
            this.Style.TitleBar.MaximizeButtonForeColor = System.Drawing.Color.DarkGray;
            this.Style.TitleBar.MinimizeButtonForeColor = System.Drawing.Color.DarkGray;
            this.Style.TitleBar.HelpButtonForeColor = System.Drawing.Color.DarkGray;
            this.Style.TitleBar.IconHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            // The chained assignment gives the form and its title bar the same Font object.
            this.Style.TitleBar.Font = this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Style.TitleBar.TextHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.Style.TitleBar.TextVerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
        }

        /// <summary>
        /// Copies only kategori and bayar from each row of data into GroupPenjualan, so other
        /// columns are ignored. A new DataSetRpt per call keeps earlier rows out.
        /// </summary>
        private void LaporanKasirKategori()
        {
            DataSetRpt reportkasirs = new DataSetRpt();
            reportViewer1.ProcessingMode = ProcessingMode.Local;
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\KasirLaporanKategori.rdlc";
            foreach (DataRow row in data.Rows)
            {
                DataRow rows = reportkasirs.Tables["GroupPenjualan"].NewRow();
                rows["kategori"] = row["kategori"];
                rows["bayar"] = row["bayar"];
                reportkasirs.Tables["GroupPenjualan"].Rows.Add(rows);
            }

            // DataSet1 must match the dataset name inside the .rdlc. Clearing first leaves this
            // table as the only source, and the other builders bind the same way.
            ReportDataSource rsource = new ReportDataSource("DataSet1", reportkasirs.Tables["GroupPenjualan"]);
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rsource);
            // Names must match the parameters declared in KasirLaporanKategori.rdlc.
            ReportParameter[] param = new ReportParameter[] {
                new ReportParameter("kasir",kasir),
                new ReportParameter("tanggal",tanggal.ToString("dd-MM-yyyy")),
                new ReportParameter("tambahan",Convert.ToString(tambahan)),
                new ReportParameter("resep",Convert.ToString(resep))
            };
            this.reportViewer1.LocalReport.SetParameters(param);
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.ZoomMode = ZoomMode.PageWidth;
        }


        private void DETAILJUAL()
        {
            DataSetRpt reportkasirs = new DataSetRpt();
            reportViewer1.ProcessingMode = ProcessingMode.Local;
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\DetailJual.rdlc";
            // Unlike the other builders, this merges the whole of data. Merge's default
            // missing-schema action is Add, so columns that DetailJual lacks are added to it. If
            // DetailJual has a primary key, rows with the same key end up as one row.
            reportkasirs.Tables["DetailJual"].Merge(data);
            ReportDataSource rsource = new ReportDataSource("DataSet1", reportkasirs.Tables["DetailJual"]);
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rsource);
            ReportParameter[] param = new ReportParameter[] {
                new ReportParameter("kasir",kasir),
                new ReportParameter("periode",tanggal.ToString("dd-MM-yyyy"))
            };
            this.reportViewer1.LocalReport.SetParameters(param);
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.ZoomMode = ZoomMode.PageWidth;
        }

        /// <summary>
        /// Lists receipts: only no_nota and grand_total are copied into KasirAsli.
        /// </summary>
        private void LaporanKasir()
        {
            DataSetRpt reportkasirs = new DataSetRpt();
            reportViewer1.ProcessingMode = ProcessingMode.Local;
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\KasirLaporan.rdlc";
            foreach (DataRow row in data.Rows)
            {
                DataRow rows = reportkasirs.Tables["KasirAsli"].NewRow();
                rows["no_nota"] = row["no_nota"];
                rows["grand_total"] = row["grand_total"];
                reportkasirs.Tables["KasirAsli"].Rows.Add(rows);
            }

            ReportDataSource rsource = new ReportDataSource("DataSet1", reportkasirs.Tables["KasirAsli"]);
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rsource);
            ReportParameter[] param = new ReportParameter[] {
                new ReportParameter("kasir",kasir),
                new ReportParameter("tanggal",tanggal.ToString("dd-MM-yyyy"))
            };
            this.reportViewer1.LocalReport.SetParameters(param);
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.ZoomMode = ZoomMode.PageWidth;
        }

        private void KasirForm_Load(object sender, EventArgs e)
        {
            // A null or unlisted value matches no case, leaving the viewer with no report path or
            // data source.
            switch (laporan)
            {
                case "KATEGORIKASIR":
                    LaporanKasirKategori();
                    break;
                case "KASIR":
                    LaporanKasir();
                    break;
                case "DETAILJUAL":
                    DETAILJUAL();
                    break;
                case "LAPORANKASIR":
                    LaporanKasirNew();
                    break;

            }
        }

        /// <summary>
        /// Copies nine named columns into report_kasir, so data must carry all of them, including
        /// cash, nontunai and bank. Only the date goes out as a parameter, so kasir is not used
        /// here.
        /// </summary>
        private void LaporanKasirNew()
        {
            DataSetRpt reportkasirs = new DataSetRpt();
            reportViewer1.ProcessingMode = ProcessingMode.Local;
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\KasirLaporanNew.rdlc";
            foreach (DataRow row in data.Rows)
            {
                DataRow rows = reportkasirs.Tables["report_kasir"].NewRow();
                rows["operator"] = row["operator"];
                rows["tgl_nota"] = row["tgl_nota"];
                rows["no_nota"] = row["no_nota"];
                rows["konsumen"] = row["konsumen"];
                rows["grand_total"] = row["grand_total"];
                rows["cash"] = row["cash"];
                rows["nontunai"] = row["nontunai"];
                rows["bank"] = row["bank"];
                rows["terima_uang"] = row["terima_uang"];

                reportkasirs.Tables["report_kasir"].Rows.Add(rows);
            }

            ReportDataSource rsource = new ReportDataSource("DataSet1", reportkasirs.Tables["report_kasir"]);
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rsource);
            ReportParameter[] param = new ReportParameter[] {
                new ReportParameter("tanggal",tanggal.ToString("dd-MM-yyyy"))
            };
            this.reportViewer1.LocalReport.SetParameters(param);
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.ZoomMode = ZoomMode.PageWidth;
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
        /// Anchors the viewer on all four sides so it grows with the form. It also hooks Load to
        /// KasirForm_Load, where the report is built.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new ReportViewer();
            this.SuspendLayout();

            // reportViewer1
            this.reportViewer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.reportViewer1.Location = new System.Drawing.Point(10, 14);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(609, 345);
            this.reportViewer1.TabIndex = 1;

            // KasirForm
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(628, 377);
            this.Controls.Add(this.reportViewer1);
            this.Name = "KasirForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Style.MdiChild.IconHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.Style.MdiChild.IconVerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.Text = "KasirForm";
            this.Load += new EventHandler(this.KasirForm_Load);
            this.ResumeLayout(false);
        }
    }
}
