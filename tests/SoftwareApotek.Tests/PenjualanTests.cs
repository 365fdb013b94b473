/*
 * Checks PenjualanClass against both databases: saving and numbering sales, pending sales,
 * updates, the unpaid list and the receipt and report tables, plus the values a prescription line
 * takes from barang. The constructor resets both databases before each test, and Db builds and
 * saves the sales.
 */
using Dapper;
using MySqlConnector;
using SoftwareApotek.Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace SoftwareApotek.Tests
{
    public class PenjualanTests
    {
        /// <summary>
        /// The note prefix is 100 plus the two-digit year: 2026 gives 126, so the year's first note
        /// is 126-00001.
        /// </summary>
        private static readonly string Tahun = (100 + DateTime.Now.Year % 100).ToString();
        private readonly PenjualanClass penjualan = new PenjualanClass();

        public PenjualanTests()
        {
            Db.Kosongkan();
        }

        [Fact]
        public void InsertSavesHeadLinesStockCardAndLowersStock()
        {
            string no_nota = Db.Simpan(Db.Jual(null, DateTime.Now, "K01", ("B01", 3), ("B02", 2)));

            // The first note on an empty tb_jual ends in 00001. The card gets keluar 3 + 2 = 5 as
            // Penjualan rows, and B01 drops from 10 to 7.
            Assert.Equal(Tahun + "-00001", no_nota);
            Assert.Equal(2, Db.Nilai<int>("select count(*) from tb_jual_detail where no_nota='" + no_nota + "'"));
            Assert.Equal(5.0, Db.Nilai<double>("select sum(keluar) from tb_kartu_stok where transaksi='Penjualan'"));
            Assert.Equal(7.0, Db.Nilai<double>("select stok from barang where kode_barang='B01'"));

            // Saved into the second database, the sale keeps its one line but writes no card row
            // and leaves B01 at 10.
            Db.Simpan(Db.Jual("X-1", DateTime.Now, "K01", ("B01", 3)), data2: true);
            Assert.Equal(1, Db.Nilai<int>("select count(*) from tb_jual_detail", data2: true));
            Assert.Equal(0, Db.Nilai<int>("select count(*) from tb_kartu_stok", data2: true));
            Assert.Equal(10.0, Db.Nilai<double>("select stok from barang where kode_barang='B01'", data2: true));
        }

        [Fact]
        public void InsertBelongsToTheCallersTransaction()
        {
            using (var con = new MySqlConnection(VarGlobal.Constring))
            {
                con.Open();
                // The transaction is disposed without Commit. No tb_jual row remains and B01 is
                // still at 10, which shows that Insert neither commits nor opens a connection of
                // its own.
                using (con.BeginTransaction())
                    penjualan.Insert(Db.Jual("X-1", DateTime.Now, "K01", ("B01", 3)), con);
            }
            Assert.Equal(0, Db.Nilai<int>("select count(*) from tb_jual"));
            Assert.Equal(10.0, Db.Nilai<double>("select stok from barang where kode_barang='B01'"));
        }

        [Fact]
        public void NoNotaCountsOnWithinTheYearAndRestartsForANewYear()
        {
            string NoNotaSetelah(string no_nota)
            {
                using (var con = new MySqlConnection(VarGlobal.Constring))
                {
                    // tb_jual is left holding only the given note, so NoNota can only follow that
                    // note.
                    con.Execute("DELETE FROM tb_jual; INSERT INTO tb_jual (no_nota, tgl_nota) VALUES (@no_nota, NOW())", new { no_nota });
                    return penjualan.NoNota(con);
                }
            }

            // 41 gives 42 and 09999 gives 10000. A note from last year, 125-00500 when the year is
            // 2026, is ignored, and the count restarts at 00001.
            Assert.Equal(Tahun + "-00042", NoNotaSetelah(Tahun + "-00041"));
            Assert.Equal(Tahun + "-10000", NoNotaSetelah(Tahun + "-09999"));
            Assert.Equal(Tahun + "-00001", NoNotaSetelah((int.Parse(Tahun) - 1) + "-00500"));
        }

        [Fact]
        public void PendingSaleIsReadBackWithItemNames()
        {
            tb_jual jual = Db.Jual("P-1", DateTime.Now, "K01", ("B01", 3), ("B02", 2));
            var pending = new tb_jual_pending { no_nota = jual.no_nota, tgl_nota = jual.tgl_nota, kode_konsumen = "K01", terima_uang = "N", detail = jual.detail };
            using (var con = new MySqlConnection(VarGlobal.Constring))
                penjualan.PendingInsert(pending, con);

            // Lines come back in saved order with nama_barang from barang, and a pending sale
            // writes no card rows.
            List<tb_jual_detail> detail = penjualan.Getdetail_pending("P-1");

            Assert.Equal(new[] { "Paracetamol", "Amoxicillin" }, detail.Select(d => d.nama_barang));
            Assert.Equal(new[] { 3.0, 2.0 }, detail.Select(d => d.jumlah));
            Assert.Equal(0, Db.Nilai<int>("select count(*) from tb_kartu_stok"));
        }

        [Fact]
        public void UpdateGivesStockBackAndTakesTheNewQuantity()
        {
            tb_jual jual = Db.Jual("X-1", DateTime.Now, "K01", ("B01", 3));
            Db.Simpan(jual);
            Assert.Equal(7.0, Db.Nilai<double>("select stok from barang where kode_barang='B01'"));

            // The note stays X-1, so Update rewrites that sale: the card shows keluar 5 and the
            // line subtotal is 5000.
            jual.detail[0].jumlah = 5;
            jual.detail[0].subtotal = 5000;
            using (var con = new MySqlConnection(VarGlobal.Constring))
                penjualan.Update(jual, con);

            // 7 after the sale, the old 3 given back and the new 5 taken off.
            Assert.Equal(5.0, Db.Nilai<double>("select stok from barang where kode_barang='B01'"));
            Assert.Equal(5.0, Db.Nilai<double>("select keluar from tb_kartu_stok where no_nota='X-1'"));
            Assert.Equal(5000m, Db.Nilai<decimal>("select subtotal from tb_jual_detail where no_nota='X-1'"));

            // In the second database the line takes jumlah 5 but B01 stays at 10, because Update
            // with data2 moves no stock.
            Db.Simpan(Db.Jual("X-1", DateTime.Now, "K01", ("B01", 3)), data2: true);
            using (var con = new MySqlConnection(VarGlobal.Constring2))
                penjualan.Update(jual, con, data2: true);
            Assert.Equal(5.0, Db.Nilai<double>("select jumlah from tb_jual_detail", data2: true));
            Assert.Equal(10.0, Db.Nilai<double>("select stok from barang where kode_barang='B01'", data2: true));
        }

        [Fact]
        public void JualsListsUnpaidSalesInRangeAndUpdateTerimaUangMarksBothDatabases()
        {
            var hari = new DateTime(2026, 3, 10);
            // X-1 sits in both databases so that UpdateTerimaUang can be seen marking each. X-3
            // falls on the 11th, outside the range.
            Db.Simpan(Db.Jual("X-1", hari.AddHours(9), "K01", ("B01", 1)));
            Db.Simpan(Db.Jual("X-1", hari.AddHours(9), "K01", ("B01", 1)), data2: true);
            Db.Simpan(Db.Jual("X-2", hari.AddHours(10), "K02", ("B02", 1)));
            Db.Simpan(Db.Jual("X-3", hari.AddDays(1), "K01", ("B01", 1)));

            Assert.Equal(new[] { "X-1", "X-2" }, penjualan.Juals(hari, hari.AddHours(23)).Select(j => j.no_nota));
            Assert.Equal("Budi", penjualan.Jualdt("X-2").Rows.Cast<DataRow>().Single()["nama_konsumen"]);

            // After marking, X-1 leaves the unpaid list and the second database holds Y for it as
            // well.
            penjualan.UpdateTerimaUang("X-1");

            Assert.Equal(new[] { "X-2" }, penjualan.Juals(hari, hari.AddHours(23)).Select(j => j.no_nota));
            Assert.Equal("Y", Db.Nilai<string>("select terima_uang from tb_jual where no_nota='X-1'", data2: true));
        }

        [Fact]
        public void GetNotaJualAndTheDataTablesReadTheDatabaseTheirStatusPicks()
        {
            var hari = new DateTime(2026, 3, 10);
            Db.Simpan(Db.Jual("X-1", hari.AddHours(9), "K02", ("B01", 2), ("B02", 1)));
            Db.Simpan(Db.Jual("Y-1", hari.AddHours(9), "K01", ("B02", 4)), data2: true);

            // An empty note number matches no sale and gives null.
            Assert.Null(penjualan.GetNotaJual(""));
            tb_jual nota = penjualan.GetNotaJual("X-1");
            Assert.Equal("Budi", nota.nama_konsumen);
            // 3000 is 2 of B01 and 1 of B02 at 1000 each; line names come in saved order.
            Assert.Equal(3000m, nota.grand_total);
            Assert.Equal(new[] { "Paracetamol", "Amoxicillin" }, nota.detail.Select(d => d.nama_barang));

            // Status 0 reads the main database and 1 reads the second. The detail table read
            // without a status uses the second, so X-1, which is kept only in the main database,
            // has no rows there.
            Assert.Equal("X-1", penjualan.GetDataJualDataTable(hari, hari, 0).Rows[0]["no_nota"]);
            Assert.Equal("Y-1", penjualan.GetDataJualDataTable(hari, hari, 1).Rows[0]["no_nota"]);
            Assert.Equal(2, penjualan.GetDataJualDetailDataTable("X-1", 0).Rows.Count);
            Assert.Equal(4.0, penjualan.GetDataJualDetailDataTable("Y-1").Rows[0]["jumlah"]);
            Assert.Empty(penjualan.GetDataJualDetailDataTable("X-1").Rows.Cast<DataRow>());
        }

        [Fact]
        public void PrescriptionLinesAndTheirCostAndProfitComeFromBarang()
        {
            using (var con = new MySqlConnection(VarGlobal.Constring))
                con.Execute(@"INSERT INTO tb_resep (no_resep, tgl) VALUES ('R-1', NOW());
                    INSERT INTO tb_resep_detail (no_resep, kode_barang, jumlah, harga_resep, subtotal) VALUES ('R-1','B02',3,9000,27000)");

            DataRow baris = penjualan.GetDataJualResepDataTable("R-1").Rows.Cast<DataRow>().Single();
            Assert.Equal("Amoxicillin", baris["nama_barang"]);
            Assert.Equal("Obat Keras", baris["kategori"]);

            // The values set for satuan and harga_resep are not what the getters return: they give
            // B02's barang values, Kapsul and 9000. subtotal_pokok is 3 × 4000, the last value
            // seeded for B02, and laba is 27000 − 12000.
            var detail = new tb_resep_detail { kode_barang = "B02", jumlah = 3, subtotal = 27000, satuan = "Botol", harga_resep = 1 };
            Assert.Equal("Kapsul", detail.satuan);
            Assert.Equal(9000m, detail.harga_resep);
            Assert.Equal(12000m, detail.subtotal_pokok);
            Assert.Equal(15000m, detail.laba);
        }
    }
}
