using Dapper;
using MySqlConnector;
using static SoftwareApotek.Class.PembelianClass;

namespace SoftwareApotek.Class
{
    public class StokClass
    {
        /// <summary>
        /// Writes the stock card row and moves barang.stok by masuk - keluar, on the caller's
        /// connection.
        /// </summary>
        public void InsertStok(tb_kartu_stok kartu_stok, MySqlConnection con)
        {
            con.Execute("INSERT INTO tb_kartu_stok SET kode_barang=@kode_barang,tanggal=@tanggal,no_nota=@no_nota,transaksi=@transaksi,masuk=@masuk,keluar=@keluar,harga_beli=@harga_beli", kartu_stok);
            con.Execute("update barang set stok=stok+@masuk-@keluar where kode_barang=@kode_barang", kartu_stok);
        }
    }
}
