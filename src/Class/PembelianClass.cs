/*
 * Holds tb_kartu_stok, the stock card row that StokClass.InsertStok writes: one item movement,
 * with quantities in and out and a purchase price.
 */
using System;

namespace SoftwareApotek.Class
{
    public class PembelianClass
    {
        public class tb_kartu_stok
        {
            public string kode_barang { get; set; }
            public DateTime tanggal { get; set; }
            public string no_nota { get; set; }
            public string transaksi { get; set; }
            public double masuk { get; set; }
            public double keluar { get; set; }
            public decimal harga_beli { get; set; }
        }
    }
}
