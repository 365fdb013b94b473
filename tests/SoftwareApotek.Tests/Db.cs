/*
 * Test setup: Kosongkan resets the two databases, Jual builds a sale in memory, Simpan writes it
 * through PenjualanClass, and Nilai reads one value back for an assert.
 */
using Dapper;
using MySqlConnector;
using SoftwareApotek.Class;
using System;
using System.Linq;
using Xunit;

// The tests share both databases, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoftwareApotek.Tests
{
    /// <summary>Both databases emptied and seeded, and sales saved as a sales screen saves them.</summary>
    static class Db
    {
        /// <summary>
        /// Both test classes call this in their constructors, and xUnit builds a new instance for
        /// every test, so each test starts from the same rows: items B01 and B02, B01 with the
        /// stock 10 that PenjualanTests reads back, and customers K01 Umum and K02 Budi.
        /// </summary>
        public static void Kosongkan()
        {
            foreach (string constring in new[] { VarGlobal.Constring, VarGlobal.Constring2 })
                using (var con = new MySqlConnection(constring))
                    con.Execute(@"DELETE FROM tb_jual; DELETE FROM tb_jual_detail; DELETE FROM tb_jual_pending; DELETE FROM tb_jual_detail_pending;
                        DELETE FROM tb_kartu_stok; DELETE FROM tb_resep; DELETE FROM tb_resep_detail; DELETE FROM barang; DELETE FROM tb_konsumen;
                        INSERT INTO barang VALUES ('B01','Paracetamol','Obat Bebas','Strip',10,5000,2000), ('B02','Amoxicillin','Obat Keras','Kapsul',20,9000,4000);
                        INSERT INTO tb_konsumen VALUES ('K01','Umum'), ('K02','Budi');");
        }

        /// <summary>
        /// Every line is priced at 1000 whatever the item, so ("B01", 2), ("B02", 1) gives
        /// subtotals 2000 and 1000 and a grand_total and bayar of 3000. terima_uang N is the unpaid
        /// state that Juals lists.
        /// </summary>
        public static tb_jual Jual(string no_nota, DateTime tgl_nota, string kode_konsumen, params (string kode_barang, double jumlah)[] baris)
        {
            var jual = new tb_jual { no_nota = no_nota, tgl_nota = tgl_nota, kode_operator = "admin", kode_konsumen = kode_konsumen, terima_uang = "N", bank = "BCA" };
            jual.detail = baris.Select(b => new tb_jual_detail { no_nota = no_nota, kode_barang = b.kode_barang, jumlah = b.jumlah, harga = 1000, subtotal = 1000 * (decimal)b.jumlah }).ToList();
            jual.grand_total = jual.bayar = jual.detail.Sum(d => d.subtotal);
            return jual;
        }

        /// <summary>NoNota then Insert in one transaction; data2 saves into the second database.</summary>
        public static string Simpan(tb_jual jual, bool data2 = false)
        {
            using (var con = new MySqlConnection(data2 ? VarGlobal.Constring2 : VarGlobal.Constring))
            {
                con.Open();
                using (var transaksi = con.BeginTransaction())
                {
                    // A null no_nota takes the next number from NoNota on this connection, inside
                    // the transaction; the lines, built with null, then get it too.
                    if (jual.no_nota == null)
                    {
                        jual.no_nota = new PenjualanClass().NoNota(con);
                        jual.detail.ForEach(d => d.no_nota = jual.no_nota);
                    }
                    // Disposing the transaction without Commit would roll the sale back, so Commit
                    // is what keeps the rows.
                    new PenjualanClass().Insert(jual, con, data2);
                    transaksi.Commit();
                }
            }
            return jual.no_nota;
        }

        public static T Nilai<T>(string sql, bool data2 = false)
        {
            using (var con = new MySqlConnection(data2 ? VarGlobal.Constring2 : VarGlobal.Constring))
                return con.ExecuteScalar<T>(sql);
        }
    }
}
