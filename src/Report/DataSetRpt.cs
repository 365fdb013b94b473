using System;
using System.Data;

namespace SoftwareApotek.Report
{
    /// <summary>
    /// The tables that the report forms fill and hand to their .rdlc layouts as DataSet1.
    /// </summary>
    public class DataSetRpt : DataSet
    {
        public DataSetRpt()
        {
            Tabel("GroupPenjualan", "kategori", typeof(string), "bayar", typeof(decimal));
            Tabel("KasirAsli", "no_nota", typeof(string), "grand_total", typeof(decimal));
            // The same names and types as PenjualanClass.GetDataJualDetailDataTable, which is merged in.
            Tabel("DetailJual", "no_nota", typeof(string), "kode_barang", typeof(string), "nama_barang", typeof(string), "jumlah", typeof(double), "harga", typeof(decimal), "satuan", typeof(string), "subtotal", typeof(decimal));
            Tabel("report_kasir", "operator", typeof(string), "tgl_nota", typeof(DateTime), "no_nota", typeof(string), "konsumen", typeof(string), "grand_total", typeof(decimal), "cash", typeof(decimal), "nontunai", typeof(decimal), "bank", typeof(string), "terima_uang", typeof(string));
            Tabel("nota_view", "nama_barang", typeof(string), "jumlah", typeof(double), "harga", typeof(decimal), "satuan", typeof(string), "subtotal", typeof(decimal));
            // In the column order of the stok_tanggal procedure, because cekStok copies by position.
            Tabel("stok_tanggal", "kode_barang", typeof(string), "nama_barang", typeof(string), "kategori", typeof(string), "satuan", typeof(string), "masuk", typeof(double), "keluar", typeof(double), "stok", typeof(double));
        }

        /// <summary>Adds a table of name and type pairs.</summary>
        private void Tabel(string nama, params object[] kolom)
        {
            DataTable table = Tables.Add(nama);
            for (int i = 0; i < kolom.Length; i += 2)
                table.Columns.Add((string)kolom[i], (Type)kolom[i + 1]);
        }
    }
}
