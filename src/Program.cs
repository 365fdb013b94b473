/*
 * Picks the first window from the command-line arguments. BukaForm builds and fills the form and
 * Main only runs it, so FormTests can build the same forms without Main.
 */
using SoftwareApotek.Class;
using SoftwareApotek.Report;
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace SoftwareApotek
{
    public static class Program
    {
        /// <summary>
        /// No argument opens cekStok; "nota NO_NOTA" previews that receipt; "LAPORAN yyyy-MM-dd"
        /// opens KasirForm with that report of the day (KASIR, DETAILJUAL, LAPORANKASIR or
        /// KATEGORIKASIR).
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(BukaForm(args));
        }

        public static Form BukaForm(string[] args)
        {
            if (args.Length == 0) return new cekStok();
            PenjualanClass penjualan = new PenjualanClass();
            if (args[0] == "nota")
            {
                tb_jual jual = penjualan.GetNotaJual(args[1]);
                return new PreviewNota { jual = jual, dtls = jual.detail };
            }

            // Reports need a second argument in exactly yyyy-MM-dd, or ParseExact throws
            // FormatException. The date is midnight and serves as both ends of the range below.
            DateTime hari = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            KasirForm form = new KasirForm { laporan = args[0], tanggal = hari, kasir = VarGlobal.Operator };
            switch (args[0])
            {
                case "KASIR":
                    // The whole day is covered: FormTests sees sales at 09:00 and 17:00 but not
                    // the next day's. Status 0 reads the main database.
                    form.data = penjualan.GetDataJualDataTable(hari, hari, 0);
                    break;
                case "DETAILJUAL":
                    // Each sale's lines are merged into the one table, so sales of one and two
                    // lines give three rows.
                    foreach (DataRow jual in penjualan.GetDataJualDataTable(hari, hari, 0).Rows)
                        form.data.Merge(penjualan.GetDataJualDetailDataTable((string)jual["no_nota"], 0));
                    break;
                case "LAPORANKASIR":
                    form.data = penjualan.GetLaporanKasirDataTable(hari);
                    break;
                case "KATEGORIKASIR":
                    form.data = penjualan.GetJualKategoriDataTable(hari);
                    tb_resep resep = penjualan.GetResepHarian(hari);
                    form.resep = resep.uang_resep;
                    form.tambahan = resep.tambahan;
                    break;
            }
            return form;
        }
    }
}
