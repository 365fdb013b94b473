/*
 * Opens the windows through Program.BukaForm, as the command line would, and checks the rows each
 * one hands its ReportViewer. Tampilkan shows a form, runs an optional action while it is shown
 * and returns the viewer; Baris turns that viewer's data source into rows. Each test seeds its own
 * sales or stock card rows after the constructor has reset both databases.
 */
using Dapper;
using Microsoft.Reporting.WinForms;
using MySqlConnector;
using SoftwareApotek.Class;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SoftwareApotek.Tests
{
    /// <summary>The windows as the start opens them, with the rows their report is given.</summary>
    public class FormTests
    {
        public FormTests()
        {
            Db.Kosongkan();
        }

        /// <summary>
        /// Single looks only at the form's own controls, so the viewer must sit directly on the
        /// form. The form is disposed on return; callers then read only the viewer's LocalReport.
        /// </summary>
        private static ReportViewer Tampilkan(Form form, Action tampil = null)
        {
            using (form)
            {
                form.Show();
                tampil?.Invoke();
                return form.Controls.OfType<ReportViewer>().Single();
            }
        }

        private static DataRow[] Baris(ReportViewer viewer)
        {
            // The report must have exactly one data source, and it must be a DataTable.
            return ((DataTable)viewer.LocalReport.DataSources.Single().Value).Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void CekStokShowsStockAtTheEndOfThePickedDay()
        {
            // These card rows leave barang.stok untouched. For the 10th the report gives masuk 10
            // from the 9th and keluar 3 from 23:30, so stok 7; the 4 at 00:00 on the 11th falls
            // after the day. B02 shows 0 although barang seeds it with 20, so the figures come
            // from the card.
            using (var con = new MySqlConnection(VarGlobal.Constring))
                con.Execute(@"INSERT INTO tb_kartu_stok (kode_barang, tanggal, masuk, keluar) VALUES
                    ('B01','2026-03-09 08:00',10,0), ('B01','2026-03-10 23:30',0,3), ('B01','2026-03-11 00:00',0,4)");
            Form form = Program.BukaForm(new string[0]);
            var halaman = new object[2];

            // The 9th is shown first, then the 10th, which must be drawn anew.
            DataRow[] rows = Baris(Tampilkan(form, () =>
            {
                for (int i = 0; i < 2; i++)
                {
                    form.Controls.Find("dateTimePicker1", true).OfType<DateTimePicker>().Single().Value = new DateTime(2026, 3, 9 + i, 8, 0, 0);
                    form.Controls.Find("sfButton1", true).OfType<Button>().Single().PerformClick();
                    // Each click's page is kept so that the two can be compared; the rows read
                    // afterwards belong to the 10th.
                    halaman[i] = form.Controls.Find("reportViewer1", true).Single().Controls.OfType<PictureBox>().Single().Image;
                }
            }));

            Assert.NotSame(halaman[0], halaman[1]);

            Assert.Equal(new[] { "B01", "B02" }, rows.Select(r => r["kode_barang"]));
            Assert.Equal(new object[] { 10.0, 3.0, 7.0 }, new[] { rows[0]["masuk"], rows[0]["keluar"], rows[0]["stok"] });
            Assert.Equal(0.0, rows[1]["stok"]);
        }

        [Fact]
        public void NotaShowsTheReceiptInTheLayoutForItsLength()
        {
            // Both notes take numbers from NoNota. Two lines choose the NotaJual10 layout and five
            // lines choose NotaJual15. The short note's first line is 2 of Paracetamol at 1000,
            // subtotal 2000.
            string pendek = Db.Simpan(Db.Jual(null, DateTime.Now, "K02", ("B01", 2), ("B02", 1)));
            string panjang = Db.Simpan(Db.Jual(null, DateTime.Now, "K01", ("B01", 1), ("B02", 1), ("B01", 1), ("B02", 1), ("B01", 1)));

            ReportViewer viewer = Tampilkan(Program.BukaForm(new[] { "nota", pendek }));
            DataRow baris = Baris(viewer)[0];
            Assert.Equal(new object[] { "Paracetamol", 2.0, 2000m }, new[] { baris["nama_barang"], baris["jumlah"], baris["subtotal"] });
            Assert.EndsWith("NotaJual10.rdlc", viewer.LocalReport.ReportPath);

            Form nota = Program.BukaForm(new[] { "nota", panjang });
            viewer = Tampilkan(nota);
            Assert.Equal(5, Baris(viewer).Length);
            Assert.EndsWith("NotaJual15.rdlc", viewer.LocalReport.ReportPath);
            // Save PNG and Cetak take this page height in cm.
            Assert.Equal(15, nota.GetType().GetField("pageHeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(nota));
        }

        [Fact]
        public void KasirReportsShowTheDaysSales()
        {
            var hari = new DateTime(2026, 3, 10);
            // At 1000 a unit, X-1 is 2 of B01 for 2000, X-2 is 3 of B02 and 1 of B01 for 4000, and
            // X-3 falls on the 11th. KATEGORIKASIR therefore sums Obat Bebas to 3 units, 3000, and
            // Obat Keras to 3 units, 3000.
            Db.Simpan(Db.Jual("X-1", hari.AddHours(9), "K01", ("B01", 2)));
            Db.Simpan(Db.Jual("X-2", hari.AddHours(17), "K02", ("B02", 3), ("B01", 1)));
            Db.Simpan(Db.Jual("X-3", hari.AddDays(1), "K02", ("B02", 5)));
            using (var con = new MySqlConnection(VarGlobal.Constring))
                con.Execute("INSERT INTO tb_resep (no_resep, tgl, uang_resep, tambahan) VALUES ('R-1','2026-03-10 11:00',5000,1500), ('R-2','2026-03-11 11:00',7000,0)");
            DataRow[] Laporan(string laporan) => Baris(Tampilkan(Program.BukaForm(new[] { laporan, "2026-03-10" })));

            Assert.Equal(new object[] { "X-1", 2000m, "X-2", 4000m }, Laporan("KASIR").SelectMany(r => r.ItemArray));
            Assert.Equal(new[] { "X-1", "X-2", "X-2" }, Laporan("DETAILJUAL").Select(r => r["no_nota"]));
            Assert.Equal(new[] { "Umum", "Budi" }, Laporan("LAPORANKASIR").Select(r => r["konsumen"]));
            Assert.Equal(new object[] { "Obat Bebas", 3000m, "Obat Keras", 3000m }, Laporan("KATEGORIKASIR").SelectMany(r => r.ItemArray));

            var kategori = (Report.KasirForm)Program.BukaForm(new[] { "KATEGORIKASIR", "2026-03-10" });
            Assert.Equal(new[] { 5000m, 1500m }, new[] { kategori.resep, kategori.tambahan });
            Assert.Equal(VarGlobal.Operator, kategori.kasir);
        }
    }
}
