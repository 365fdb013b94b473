/*
 * Previews a sales receipt built from a tb_jual header and its tb_jual_detail lines, and lets the
 * user print it or save it as PNG. On Load the line count picks the 10 cm or 15 cm layout and sets
 * pageHeight. The lines are then copied into nota_view and the header values become report
 * parameters. Both buttons render whatever report the viewer holds, at 7.5 cm wide and pageHeight
 * tall, so they rely on Load having run.
 */
namespace SoftwareApotek.Report
{
	using Microsoft.Reporting.WinForms;
	using SoftwareApotek.Class;
	using System;
	using System.Collections.Generic;
    using System.Drawing;
	using System.Windows.Forms;

	public class PreviewNota : Form
	{
        /// <summary>
        /// Detail line count taken on Load; TampilkanNota uses it to pick the layout.
        /// </summary>
        private int jmlrecord;
        private ReportViewer reportViewer1;
        private Button Cetak;
        private Button savePng;

        /// <summary>
        /// jual and dtls must be set before the form is shown. Load reads dtls.Count and
        /// TampilkanNota reads jual, so a null one throws NullReferenceException.
        /// </summary>
        public tb_jual jual { get; set; }
        public List<tb_jual_detail> dtls { get; set; }

        /// <summary>
        /// Paper height in centimetres, shared by PNG export and printing: 10 for NotaJual10, 15 for
        /// NotaJual15.
        /// </summary>
        private int pageHeight = 10;  // default 10 cm

        private System.ComponentModel.IContainer components = null;

		public PreviewNota()
		{
			this.InitializeComponent();
		}

		private void PreviewNota_Load(object sender, EventArgs e)
        {
            jmlrecord = dtls.Count;
            TampilkanNota();
            // Makes the viewer process the path, data and parameters that TampilkanNota just set.
            reportViewer1.RefreshReport();
        }

        private void TampilkanNota()
        {
            DataSetRpt reportkasirs = new DataSetRpt();
            reportViewer1.ProcessingMode = ProcessingMode.Local;
            // Four lines give NotaJual10 and leave the height at 10. Five or more give NotaJual15
            // and a height of 15.
            if(jmlrecord<5)
            {
                reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\NotaJual10.rdlc";
            }
            else
            {
                reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report\\NotaJual15.rdlc";
                pageHeight = 15;
            }

            foreach (tb_jual_detail dtl in dtls)
            {
                var rows = reportkasirs.Tables["nota_view"].NewRow();
                rows["nama_barang"] = dtl.nama_barang;
                rows["jumlah"] = dtl.jumlah;
                rows["harga"] = dtl.harga;
                rows["satuan"] = dtl.satuan;
                rows["subtotal"] = dtl.subtotal;
                reportkasirs.Tables["nota_view"].Rows.Add(rows);
            }

            ReportDataSource rsource = new ReportDataSource("DataSet1", reportkasirs.Tables["nota_view"]);
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(rsource);
            // Money values use N0, which gives whole numbers with the culture's group separator:
            // 1250000 shows as 1,250,000 or 1.250.000. An empty bank or keterangan falls back to
            // fixed placeholder text.
            ReportParameter[] param = new ReportParameter[] {
                new ReportParameter("no_nota", jual.no_nota),
                new ReportParameter("tgl_nota", jual.tgl_nota.ToString("dd-MM-yyyy")),
                new ReportParameter("nama_konsumen", jual.nama_konsumen),
                new ReportParameter("alamat", "alamat"),
                new ReportParameter("telp", "telp"),
                new ReportParameter("total_subtotal", jual.total_subtotal.ToString("N0")),
                new ReportParameter("total_diskon", "0"),
                new ReportParameter("pembulatan", "0"),
                new ReportParameter("bank", !string.IsNullOrEmpty(jual.bank) ? jual.bank : "bank"),
                new ReportParameter("keterangan", !string.IsNullOrEmpty(jual.keterangan) ? jual.keterangan : "ket"),
                new ReportParameter("terima_uang", jual.terima_uang),
                new ReportParameter("grand_total", jual.grand_total.ToString("N0")),
                new ReportParameter("bayar",jual.bayar.ToString("N0")),
                new ReportParameter("bayar_nontunai",jual.bayar_nontunai.ToString("N0"))
            };
            this.reportViewer1.LocalReport.SetParameters(param);
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.ZoomMode = ZoomMode.PageWidth;
        }

        /// <summary>
        /// Renders once before asking for a file name, so cancelling the dialog discards the bytes.
        /// Any failure in rendering or writing is shown as a message rather than escaping the
        /// handler.
        /// </summary>
        private void savePng_Click(object sender, EventArgs e)
        {
            try
            {
                Warning[] warnings;
                string[] streamids;
                string mimeType, encoding, extension;
                // Renders the current report as a PNG 7.5 cm wide and pageHeight tall.
                byte[] bytes = reportViewer1.LocalReport.Render(
                    "Image",
                    "<DeviceInfo>" +
                    "  <OutputFormat>PNG</OutputFormat>" +
                    string.Format("<Width>7.5cm</Width><Height>{0}cm</Height>", pageHeight) +
                    "</DeviceInfo>",
                    out mimeType,
                    out encoding,
                    out extension,
                    out streamids,
                    out warnings);

                using (var sfd = new SaveFileDialog())
                {
                    sfd.Filter = "PNG Image|*.png";
                    sfd.Title = "Save Report as PNG";
                    sfd.FileName = "NotaJual.png";
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        System.IO.File.WriteAllBytes(sfd.FileName, bytes);
                        MessageBox.Show("Report saved as PNG.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save PNG: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prints to the printer named in printer.txt, with no print dialog. The report is rendered
        /// to EMF, loaded as a metafile and stretched over the page bounds.
        /// </summary>
        private void Cetak_Click(object sender, EventArgs e)
        {
            try
            {
                Warning[] warnings;
                string[] streamIds;
                string mimeType, encoding, extension;
                var deviceInfo = $"<DeviceInfo><OutputFormat>EMF</OutputFormat><Width>7.5cm</Width><Height>{pageHeight}cm</Height></DeviceInfo>";

                byte[] bytes = reportViewer1.LocalReport.Render("Image", deviceInfo, out mimeType, out encoding, out extension, out streamIds, out warnings);

                // Print is synchronous, so ms is still open when the PrintPage handler builds the
                // metafile from it.
                using (var ms = new System.IO.MemoryStream(bytes))
                {
                    var pd = new System.Drawing.Printing.PrintDocument();
                    pd.PrintPage += (s, ev) =>
                    {
                        using (var metafile = new System.Drawing.Imaging.Metafile(ms))
                        {
                            ev.Graphics.DrawImage(metafile, ev.PageBounds);
                        }
                        // One page is printed, whatever the report's length.
                        ev.HasMorePages = false;
                    };

                    string fullPath = Application.StartupPath + "/printer.txt";
                    // The whole file text becomes the printer name. A missing file throws and ends
                    // in the error message below.
                    string printerName = System.IO.File.ReadAllText(fullPath);
                    pd.PrinterSettings = new System.Drawing.Printing.PrinterSettings();
                    pd.PrinterSettings.DefaultPageSettings.Landscape = false;
                    pd.PrinterSettings.PrinterName = printerName;
                    // The paper is 7.5 cm wide and pageHeight cm tall, in hundredths of an inch.
                    pd.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize("Custom", 295, (int)(pageHeight * 39.3701));
                    // StandardPrintController prints without the progress dialog PrintDocument
                    // shows by default.
                    pd.PrintController = new System.Drawing.Printing.StandardPrintController();
                    pd.Print();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to print: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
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

        private void InitializeComponent()
		{
			this.reportViewer1 = new ReportViewer();
			this.Cetak = new System.Windows.Forms.Button();
			this.savePng = new System.Windows.Forms.Button();
			this.SuspendLayout();

			// reportViewer1
			this.reportViewer1.Dock = DockStyle.Fill;
			this.reportViewer1.Location = new System.Drawing.Point(0, 0);
			this.reportViewer1.Name = "reportViewer1";
			this.reportViewer1.ServerReport.BearerToken = null;
			this.reportViewer1.Size = new System.Drawing.Size(594, 450);
			this.reportViewer1.TabIndex = 0;

			// Cetak
			this.Cetak.Location = new System.Drawing.Point(348, 31);
			this.Cetak.Name = "Cetak";
			this.Cetak.Size = new System.Drawing.Size(114, 50);
			this.Cetak.TabIndex = 1;
			this.Cetak.Text = "Cetak";
			this.Cetak.UseVisualStyleBackColor = true;
			this.Cetak.Click += new System.EventHandler(this.Cetak_Click);

			// savePng
			this.savePng.Location = new System.Drawing.Point(468, 31);
			this.savePng.Name = "savePng";
			this.savePng.Size = new System.Drawing.Size(114, 50);
			this.savePng.TabIndex = 2;
			this.savePng.Text = "Save PNG";
			this.savePng.UseVisualStyleBackColor = true;
			this.savePng.Click += new System.EventHandler(this.savePng_Click);

			// PreviewNota
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(594, 450);
			this.Controls.Add(this.savePng);
			this.Controls.Add(this.Cetak);
			this.Controls.Add(this.reportViewer1);
			this.Name = "PreviewNota";
			this.Text = "PreviewNota";
			this.Load += new System.EventHandler(this.PreviewNota_Load);
			this.ResumeLayout(false);
		}

	}
}
