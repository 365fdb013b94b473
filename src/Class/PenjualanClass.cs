/*
 * Records and reads sales. Each sale is a header row in tb_jual and line rows in tb_jual_detail,
 * with a parallel pair of tables for parked sales. The write methods (PendingInsert, Insert,
 * Update, NoNota) use the connection the caller passes in, so a caller can run a note number
 * lookup and its insert on one connection. The read methods open their own connection from
 * VarGlobal.Constring or VarGlobal.Constring2. Insert adds a stock-card row for each sold line
 * through StokClass, and Update adds the old line quantities back to barang.stok before
 * subtracting the new ones. The models at the bottom are mapped by Dapper by column name, and some
 * tb_resep_detail properties query barang each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Dapper;
using MySqlConnector;
using static SoftwareApotek.Class.PembelianClass;

namespace SoftwareApotek.Class
{
    public class PenjualanClass
    {
        public string Pesan { get; set; }
        public bool Sukses { get; set; }
        /// <summary>
        /// Used by Insert to write one stock-card row per sold line.
        /// </summary>
        StokClass stokClass = new StokClass();
        BarangClass barangClass = new BarangClass();
        /// <summary>
        /// Loads a parked sale's lines by note number as ordinary tb_jual_detail objects, so they
        /// can be reloaded into a sale. The inner join to barang supplies nama_barang and drops any
        /// pending line whose kode_barang has no barang row. Returns an empty list when the note
        /// has no lines.
        /// </summary>
        public List<tb_jual_detail> Getdetail_pending(string no_pending)
        {
            using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
            {
                string query = @"SELECT
                      tb_jual_detail_pending.kode_barang,
                      nama_barang,
                      tb_jual_detail_pending.satuan,
                      jumlah,
                      harga,
                      subtotal,
                      harga_pokok,
                      subtotal_pokok,
                      laba
                    FROM barang
                      INNER JOIN tb_jual_detail_pending
                    ON barang.kode_barang = tb_jual_detail_pending.kode_barang 
                    where tb_jual_detail_pending.no_nota=@nota";
                // no_nota and no_resep are not selected, so they stay null on the returned lines.
                List<tb_jual_detail> datas = conn.Query<tb_jual_detail>(query, new { nota = no_pending }).ToList();

                return datas;

            }
        }
        /// <summary>
        /// Writes a parked sale's header and then its lines. Dapper runs the line statement once
        /// for each element of detail. No stock-card or barang.stok change is made for a parked
        /// sale.
        /// </summary>
        public void PendingInsert(tb_jual_pending jual_pending, MySqlConnection con)
        {
            string q = "INSERT INTO tb_jual_pending SET no_nota=@no_nota,tgl_nota=@tgl_nota,kode_operator=@kode_operator,kode_konsumen=@kode_konsumen,total_subtotal=@total_subtotal,total_diskon=@total_diskon,grand_total=@grand_total,pembulatan=@pembulatan,bayar=@bayar,bayar_nontunai=@bayar_nontunai,status_nota=@status_nota,bank=@bank,terima_uang=@terima_uang,keterangan=@keterangan";
            con.Execute(q, jual_pending);
            string q2 = "INSERT INTO tb_jual_detail_pending SET  no_nota=@no_nota, no_resep=@no_resep,kode_barang=@kode_barang,jumlah=@jumlah,harga=@harga,satuan=@satuan,subtotal=@subtotal,harga_pokok=@harga_pokok,subtotal_pokok=@subtotal_pokok,laba=@laba";
            // Each line's no_nota comes from the line object itself and is not copied from the
            // header here, so the caller must set it on every line.
            con.Execute(q2, jual_pending.detail);
        }
        /// <summary>
        /// Writes the header, then the lines, then one stock-card row per line, all on the caller's
        /// connection. When data2 is true, the header and lines are written without stock-card
        /// rows.
        /// </summary>
        public void Insert(tb_jual tb_Jual, MySqlConnection con, bool data2 = false)
        {
            string q = "INSERT INTO tb_jual SET no_nota=@no_nota,tgl_nota=@tgl_nota,kode_operator=@kode_operator,kode_konsumen=@kode_konsumen,total_subtotal=@total_subtotal,total_diskon=@total_diskon,grand_total=@grand_total,pembulatan=@pembulatan,bayar=@bayar,bayar_nontunai=@bayar_nontunai,status_nota=@status_nota,bank=@bank,terima_uang=@terima_uang,keterangan=@keterangan";

            con.Execute(q, tb_Jual);

            // A null detail list writes only the header row.
            if (tb_Jual.detail != null)
            {
                string q2 = "INSERT INTO tb_jual_detail SET  no_nota=@no_nota, no_resep=@no_resep,kode_barang=@kode_barang,jumlah=@jumlah,harga=@harga,satuan=@satuan,subtotal=@subtotal,harga_pokok=@harga_pokok,subtotal_pokok=@subtotal_pokok,laba=@laba";

                con.Execute(q2, tb_Jual.detail);

                // Taken once before the loop, so every stock-card row of one sale carries the same
                // tanggal.
                DateTime tgl_skrng = DateTime.Now;

                if (!data2)
                {
                    foreach (var item in tb_Jual.detail)
                    {

                        // A sale is recorded as outgoing only: masuk 0 and keluar equal to the
                        // line quantity.
                        tb_kartu_stok kartu_stok = new tb_kartu_stok
                        {
                            kode_barang = item.kode_barang,
                            tanggal = tgl_skrng,
                            no_nota = item.no_nota,
                            transaksi = "Penjualan",
                            masuk = 0,
                            keluar = item.jumlah,

                        };
                        stokClass.InsertStok(kartu_stok, con);
                        //masuk data kartu stok
                    }
                }

            }

        }
        /// <summary>
        /// Returns sales not yet marked as cash received (terima_uang 'N') in a date range, with
        /// the customer name from tb_konsumen. awal is cut to midnight, but akhir keeps its hour
        /// and minute. For example, an akhir of 14:30 binds "... 14:30", so a note stamped 14:30:20
        /// that day falls outside BETWEEN.
        /// </summary>
        public List<tb_jual> Juals(DateTime awal, DateTime akhir)
        {
            using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
            {
                string sQuery = @"SELECT tj.no_nota,tj.tgl_nota,tk.nama 'nama_konsumen' ,tj.bayar  ,tj.bayar_nontunai,tj.bank FROM tb_jual tj INNER JOIN tb_konsumen tk ON
                        tj.kode_konsumen=tk.kode 
                        WHERE tj.terima_uang='N'
                        and tj.tgl_nota BETWEEN @awal AND @akhir";
                List<tb_jual> datas = conn.Query<tb_jual>(sQuery, new { awal = awal.ToString("yyyy-MM-dd 00:00"), akhir = akhir.ToString("yyyy-MM-dd HH:mm") }).ToList();


                return datas;

            }
        }

        /// <summary>
        /// Returns one sale's summary row in a DataTable. The table is empty when the note or its
        /// customer row does not exist.
        /// </summary>
        public DataTable Jualdt(string nota)
        {
            using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
            {
                DataTable data = new DataTable();

                string sQuery = @"SELECT tj.no_nota,tj.tgl_nota,tk.nama 'nama_konsumen' ,tj.bayar  ,tj.bayar_nontunai,tj.bank FROM tb_jual tj INNER JOIN tb_konsumen tk ON
                        tj.kode_konsumen=tk.kode 
                        WHERE no_nota=@nota";
                MySqlCommand cmd = new MySqlCommand(sQuery, conn);
                cmd.Parameters.AddWithValue("@nota", nota);
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(data);

                return data;

            }
        }

        /// <summary>
        /// Marks a note as cash received in both databases, each on its own connection. The two
        /// updates are independent: if the second one throws, the first is already committed.
        /// </summary>
        public void UpdateTerimaUang(string no_nota)
        {
            using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
            {
                string sQuery = @"update tb_jual set terima_uang='Y' 
                where no_nota=@nota";

                conn.Execute(sQuery, new { nota = no_nota});

            }

            using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring2))
            {
                string sQuery = @"update tb_jual set terima_uang='Y' 
                where no_nota=@nota";

                conn.Execute(sQuery, new { nota = no_nota });

            }

        }

        /// <summary>
        /// Builds the next note number as "&lt;prefix&gt;-&lt;five digits&gt;". The prefix is 100
        /// plus the last two digits of the current year, so a year ending in 24 gives 124 and a
        /// first note of "124-00001".
        /// </summary>
        public string NoNota(MySqlConnection con)
        {
            int kodejenis = 100;
            // Takes characters 2 and 3 of the four-digit year string.
            int kodetahun = int.Parse(DateTime.Now.Year.ToString().Substring(2, 2));
            kodejenis = kodejenis + kodetahun;
            // Counting first lets an empty table go straight to "-00001" without reading max.
            int jumlah = con.ExecuteScalar<int>("select count(*) from tb_jual");
            string nota = null;

            if (jumlah > 0)
                nota = con.QueryFirstOrDefault<string>("select max(no_nota) from tb_jual");
            string kode = "";
            if (string.IsNullOrEmpty(nota))
            {
                kode = kodejenis.ToString() + "-00001";
            }
            else
            {
                // If the highest note has a different prefix (a new year), the sequence restarts.
                // For example, a highest note "123-00950" in a year ending 24 gives "124-00001".
                if (kodejenis.ToString() == nota.Substring(0, 3))
                {
                    // Reads the last five characters as the sequence. For example, "124-00042"
                    // gives 43.
                    int xnourut = int.Parse(nota.Substring(nota.Length - 5, 5)) + 1;
                    string znomor = "";
                    if (xnourut < 100000)
                    {
                        // Pads by prefixing four zeros and keeping the last five characters:
                        // "0000"+"43" is "000043", which becomes "00043".
                        znomor = ("0000" + xnourut.ToString()).Substring(("0000" + xnourut.ToString()).Length - 5, 5);

                    }
                    else
                    {
                        // Past 99999, which five digits cannot hold, the sequence wraps to an
                        // unpadded "1", so the number comes out as "124-1".
                        xnourut = 1;
                        znomor = xnourut.ToString();

                    }
                    kode = kodejenis.ToString() + "-" + znomor;
                }
                else
                {
                    kode = kodejenis.ToString() + "-00001";
                }
            }


            return kode;

        }
        /// <summary>
        /// Lists sales with their customer name over whole days. A status of 0 reads Constring, and
        /// any other value reads Constring2. filter stays empty on every path, so only the date
        /// range limits the rows.
        /// </summary>
        public DataTable GetDataJualDataTable(DateTime awal, DateTime akhir, int status)
        {
            string conn = "";
            if (status == 0)
            {
                conn = VarGlobal.Constring;
            }
            else
            {
                conn = VarGlobal.Constring2;
            }
            string filter = "";
            if (status < 3)
            {
                filter = "";
            }
            DataTable dataTable = new DataTable();
            using (MySqlConnection connection = new MySqlConnection(conn))
            {
                string sQuery = @" SELECT  tb_jual.no_nota, tb_konsumen.nama, tb_jual.tgl_nota, tb_jual.kode_operator,  tb_jual.total_subtotal, tb_jual.total_diskon, tb_jual.grand_total, tb_jual.pembulatan, tb_jual.bayar, tb_jual.status_nota  FROM  tb_jual INNER JOIN tb_konsumen ON tb_jual.kode_konsumen = tb_konsumen.kode WHERE (tb_jual.tgl_nota BETWEEN @awal AND @akhir) " + filter;

                connection.Open();
                var cmd = new MySqlCommand
                {
                    Connection = connection,
                    CommandText = sQuery,
                };

                // awal binds at 00:00 and akhir at 23:59. MySQL reads these as :00 seconds, so a
                // note stamped in the last minute after 23:59:00 is not included.
                MySqlParameter[] data = new MySqlParameter[]
                {
                        new MySqlParameter("awal", awal.ToString("yyyy-MM-dd 00:00")),
                        new MySqlParameter("akhir", akhir.ToString("yyyy-MM-dd 23:59")),
                };
                cmd.Parameters.AddRange(data);

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(dataTable);
                connection.Close();
                return dataTable;

            }
        }
        /// <summary>
        /// Returns one note's lines with item names. The default status 1 reads Constring2, and
        /// only 0 selects Constring.
        /// </summary>
        public DataTable GetDataJualDetailDataTable(string no_nota, int status = 1)
        {
            DataTable dataTable = new DataTable();
            string temp = "";
            if (status == 0)
            {
                temp = VarGlobal.Constring;
            }
            else
            {
                temp = VarGlobal.Constring2;

            }
            // Lines whose kode_barang has no barang row are dropped by the inner join.
            using (MySqlConnection connection = new MySqlConnection(temp))
            {
                string sQuery = @"SELECT        tb_jual_detail.no_nota,tb_jual_detail.kode_barang,  barang.nama_barang, tb_jual_detail.jumlah, tb_jual_detail.harga, tb_jual_detail.satuan, tb_jual_detail.subtotal FROM  tb_jual_detail INNER JOIN barang  ON tb_jual_detail.kode_barang = barang.kode_barang  WHERE  tb_jual_detail.no_nota=@no_nota";

                connection.Open();
                var cmd = new MySqlCommand
                {
                    Connection = connection,
                    CommandText = sQuery,
                };
                cmd.Parameters.AddWithValue("@no_nota", no_nota);

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(dataTable);
                connection.Close();
                return dataTable;

            }
        }
        /// <summary>
        /// Despite the parameter name, the value is matched against tb_resep.no_resep. The join to
        /// tb_resep keeps only detail rows whose header exists.
        /// </summary>
        public DataTable GetDataJualResepDataTable(string no_nota)
        {
            DataTable dataTable = new DataTable();
            using (MySqlConnection connection = new MySqlConnection(VarGlobal.Constring))
            {
                string sQuery = @" SELECT        tb_resep_detail.no_resep, barang.nama_barang, barang.kategori, tb_resep_detail.jumlah,  tb_resep_detail.harga_resep, tb_resep_detail.subtotal FROM tb_resep_detail INNER JOIN tb_resep   ON tb_resep.no_resep = tb_resep_detail.no_resep  INNER JOIN barang  ON tb_resep_detail.kode_barang = barang.kode_barang WHERE tb_resep.no_resep=@no_resep";

                connection.Open();
                var cmd = new MySqlCommand
                {
                    Connection = connection,
                    CommandText = sQuery,
                };
                cmd.Parameters.AddWithValue("@no_resep", no_nota);

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(dataTable);
                connection.Close();
                return dataTable;

            }
        }
        /// <summary>
        /// The day's sales with their customer and payment split, for the daily cashier summary.
        /// </summary>
        public DataTable GetLaporanKasirDataTable(DateTime tanggal)
        {
            return GetHarianDataTable(@"SELECT tb_jual.kode_operator AS operator, tb_jual.tgl_nota, tb_jual.no_nota, tb_konsumen.nama AS konsumen, tb_jual.grand_total, tb_jual.bayar AS cash, tb_jual.bayar_nontunai AS nontunai, tb_jual.bank, tb_jual.terima_uang FROM tb_jual INNER JOIN tb_konsumen ON tb_jual.kode_konsumen = tb_konsumen.kode WHERE DATE(tb_jual.tgl_nota)=@tanggal", tanggal);
        }
        /// <summary>
        /// The day's sale lines summed per item category as bayar.
        /// </summary>
        public DataTable GetJualKategoriDataTable(DateTime tanggal)
        {
            return GetHarianDataTable(@"SELECT barang.kategori, SUM(tb_jual_detail.subtotal) AS bayar FROM tb_jual_detail INNER JOIN tb_jual ON tb_jual_detail.no_nota = tb_jual.no_nota INNER JOIN barang ON tb_jual_detail.kode_barang = barang.kode_barang WHERE DATE(tb_jual.tgl_nota)=@tanggal GROUP BY barang.kategori", tanggal);
        }
        /// <summary>
        /// Shared by the two daily reports. Always reads Constring. The bound value is the date
        /// part only, and both queries compare it with DATE(tgl_nota), so the time of day never
        /// affects which rows match.
        /// </summary>
        private DataTable GetHarianDataTable(string sQuery, DateTime tanggal)
        {
            DataTable dataTable = new DataTable();
            using (MySqlConnection connection = new MySqlConnection(VarGlobal.Constring))
            {
                var cmd = new MySqlCommand(sQuery, connection);
                cmd.Parameters.AddWithValue("@tanggal", tanggal.Date);
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(dataTable);
                return dataTable;
            }
        }
        /// <summary>
        /// The day's prescriptions: the sums of uang_resep and tambahan, 0 when there are none.
        /// </summary>
        public tb_resep GetResepHarian(DateTime tanggal)
        {
            using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
            {
                // SUM with no WHERE grouping always yields exactly one row, so QueryFirst does not
                // throw on a day with no prescriptions.
                return conn.QueryFirst<tb_resep>("SELECT COALESCE(SUM(uang_resep),0) uang_resep, COALESCE(SUM(tambahan),0) tambahan FROM tb_resep WHERE DATE(tgl)=@tanggal", new { tanggal = tanggal.Date });
            }
        }
        /// <summary>
        /// Loads a sale header and its lines, or returns null for an empty note number. It reads
        /// Constring and falls back to Constring2 only when Constring is null or empty.
        /// </summary>
        public tb_jual GetNotaJual(string no_nota)
        {
            if (string.IsNullOrEmpty(no_nota)) return null;
            string connectionString = "";
            if (!string.IsNullOrEmpty(VarGlobal.Constring))
            {
                connectionString = VarGlobal.Constring;
            }
            else
            {
                connectionString = VarGlobal.Constring2;
            }
            using (IDbConnection conn = new MySqlConnection(connectionString))
            {

                string sQuery = @" SELECT tb_jual.no_nota,tb_jual.kode_konsumen,tb_konsumen.nama 'nama_konsumen', tb_jual.tgl_nota,tb_jual.total_subtotal,tb_jual.total_diskon,tb_jual.grand_total,tb_jual.pembulatan,tb_jual.bayar,tb_jual.bayar_nontunai,tb_jual.terima_uang,tb_jual.bank,tb_jual.keterangan FROM tb_jual  INNER JOIN tb_konsumen ON tb_jual.kode_konsumen = tb_konsumen.kode  WHERE tb_jual.no_nota=@no_nota";

                // QueryFirst throws when no row matches, which includes a note whose kode_konsumen
                // has no tb_konsumen row because of the inner join.
                var data = conn.QueryFirst<tb_jual>(sQuery, new { no_nota });

                // RIGHT JOIN keeps lines whose item is missing from barang, with nama_barang left
                // null. no_nota is unqualified, but only tb_jual_detail is joined with a table
                // that lacks it.
                string sQuery2 = @"SELECT tb_jual_detail.no_nota,tb_jual_detail.kode_barang,barang.nama_barang,tb_jual_detail.jumlah,tb_jual_detail.harga,tb_jual_detail.satuan,tb_jual_detail.subtotal FROM barang RIGHT JOIN tb_jual_detail ON tb_jual_detail.kode_barang = barang.kode_barang WHERE no_nota=@no_nota";

                var data_detail = conn.Query<tb_jual_detail>(sQuery2, new { no_nota }).ToList();

                data.detail = data_detail;
                return data;


            }

        }
        /// <summary>
        /// Rewrites a sale on the caller's connection. It updates the header by no_nota and, unless
        /// data2 is true, adjusts barang.stok and the stock-card rows. It then updates the lines
        /// matched on kode_barang and no_nota. For example, stok 10 with an old quantity of 3
        /// becomes 13, and a new quantity of 5 leaves 8, a net change of -2.
        /// </summary>
        public void Update(tb_jual DATAJUAL, MySqlConnection con, bool data2 = false)
        {
            //update head
            string q = "update tb_jual SET tgl_nota=@tgl_nota,kode_operator=@kode_operator,kode_konsumen=@kode_konsumen,total_subtotal=@total_subtotal,total_diskon=@total_diskon,grand_total=@grand_total,pembulatan=@pembulatan,bayar=@bayar,bayar_nontunai=@bayar_nontunai,status_nota=@status_nota,bank=@bank,terima_uang=@terima_uang,keterangan=@keterangan where no_nota=@no_nota ";
            con.Execute(q, DATAJUAL);

            // Scratch value reused by both stock loops.
            double stokakhir = 0;
            //update detail
            if (DATAJUAL.detail != null)
            {
                string q21;
                if (!data2)
                {
                    string q2 = @"SELECT
                      no_nota,
                      no_resep,
                      kode_barang,
                      jumlah,
                      harga,
                      satuan,
                      subtotal,
                      harga_pokok,
                      subtotal_pokok,
                      laba
                    FROM tb_jual_detail
                      where no_nota=@no_nota";
                    // The stored lines must be read before q21 overwrites them, since their
                    // quantities are what get added back.
                    List<tb_jual_detail> data_db = con.Query<tb_jual_detail>(q2, new { no_nota = DATAJUAL.no_nota }).ToList();
                    //revert stok
                    foreach (var item in data_db)
                    {
                        // Read-then-write per item. Each item is read fresh, so an item appearing
                        // on two old lines gets both quantities added back in turn.
                        var no_stok = con.ExecuteScalar<double>("select stok from barang where kode_barang=@kode_barang", new { kode_barang = item.kode_barang });
                        stokakhir = no_stok + item.jumlah;
                        con.Execute("update barang set stok=@stokb  where kode_barang=@kode ", new { kode = item.kode_barang, stokb = stokakhir });
                    }
                    foreach (var item in DATAJUAL.detail)
                    {
                        var data_stok = new tb_kartu_stok
                        {
                            kode_barang = item.kode_barang,
                            no_nota = item.no_nota,
                            transaksi = "Penjualan",
                            harga_beli = item.harga_pokok,
                            masuk = 0,
                            keluar = item.jumlah
                        };
                        // Rewrites the existing stock-card rows for this note and item in place.
                        // tanggal is not touched, so the original sale time is kept.
                        string qstok = @"UPDATE tb_kartu_stok 
                        SET
                          transaksi =@transaksi
                         ,harga_beli = @harga_beli
                         ,masuk = @masuk
                         ,keluar =@keluar
                        WHERE
                          kode_barang=@kode_barang 
                          and
                          no_nota=@no_nota
                        ;";
                        con.Execute(qstok, data_stok);

                        // Re-reads stok after the revert loop, so the subtraction starts from the
                        // restored level.
                        stokakhir = con.ExecuteScalar<double>("select stok from barang where kode_barang=@kode_barang", new { kode_barang = item.kode_barang });
                        var stokama = stokakhir - item.jumlah;
                        con.Execute("update barang set stok=@stokb  where kode_barang=@kode ", new { kode = item.kode_barang, stokb = stokama });
                    }
                }
                // Matches on kode_barang plus no_nota, so a note holding the same item on two
                // lines sets both to the values of each line object in turn. A line for an item
                // not already on the note matches no row.
                q21 = "update tb_jual_detail SET  no_resep=@no_resep,"+
                    "jumlah=@jumlah,harga=@harga,satuan=@satuan,"+
                    "subtotal=@subtotal,harga_pokok=@harga_pokok,"+
                    "subtotal_pokok=@subtotal_pokok,laba=@laba where kode_barang=@kode_barang and no_nota=@no_nota";

                // Also runs when data2 is true, in which case line values change with no stock or
                // stock-card adjustment.
                con.Execute(q21, DATAJUAL.detail);

            }


        }
    }

    /// <summary>
    /// Sale header as mapped by Dapper. nama_konsumen is filled only by join queries and is not
    /// written by Insert or Update. detail is not a column: Insert and Update write it with a
    /// separate statement, and null means a header-only write.
    /// </summary>
    public class tb_jual
    {
        public string no_nota { get; set; }
        public DateTime tgl_nota { get; set; }
        public string kode_operator { get; set; }
        public string kode_konsumen { get; set; }
        public string nama_konsumen { get; set; }
        public decimal total_subtotal { get; set; }
        public decimal total_diskon { get; set; }
        public decimal grand_total { get; set; }
        public decimal pembulatan { get; set; }
        public decimal bayar { get; set; }
        public decimal bayar_nontunai { get; set; }
        public string status_nota { get; set; }
        public string bank { get; set; }
        public string terima_uang { get; set; }
        public string keterangan { get; set; }
        public List<tb_jual_detail> detail { get; set; }
    }

    /// <summary>
    /// A parked sale, with the same columns as a finished one.
    /// </summary>
    public class tb_jual_pending : tb_jual
    {
    }

    /// <summary>
    /// One sale line. jumlah is a double, while every money field is decimal. nama_barang is filled
    /// only by queries that join barang.
    /// </summary>
    public class tb_jual_detail
    {
        public string no_nota { get; set; }
        public string no_resep { get; set; }
        public string kode_barang { get; set; }
        public string nama_barang { get; set; }
        public double jumlah { get; set; }
        public decimal harga { get; set; }
        public string satuan { get; set; }
        public decimal subtotal { get; set; }
        public decimal harga_pokok { get; set; }
        public decimal subtotal_pokok { get; set; }
        public decimal laba { get; set; }
    }

    /// <summary>
    /// Prescription header. The sums used by GetResepHarian fill only uang_resep and tambahan and
    /// leave the rest at defaults.
    /// </summary>
    public class tb_resep
    {
        public string no_resep { get; set; }
        public DateTime tgl { get; set; }
        public string no_nota { get; set; }
        public string nama_konsumen { get; set; }
        public string alamat { get; set; }
        public decimal subtotal { get; set; }
        public decimal tambahan { get; set; }
        public decimal uang_resep { get; set; }
        public decimal total { get; set; }
        public string catatan { get; set; }
        /// <summary>
        /// Evaluated at each read, so two reads can return different times.
        /// </summary>
        public DateTime waktu
        {
            get { return DateTime.Now; }
        }
        /// <summary>
        /// Reads VarGlobal.Operator at access time rather than storing it.
        /// </summary>
        public String nama_operator
        {
            get
            {
                return VarGlobal.Operator;
            }
        }
        public List<tb_resep_detail> details { get; set; }

    }
    /// <summary>
    /// Prescription line whose satuan, harga_resep and harga_pokok are looked up from barang by
    /// kode_barang each time they are read. Their setters discard values, so any value assigned or
    /// mapped into them is ignored. kode_barang must be set before those properties are read.
    /// </summary>
    public class tb_resep_detail
    {
        public string no_resep { get; set; }
        public string kode_barang { get; set; }
        public string nama_barang { get; set; }
        public String kategori { get; set; }
        public String satuan
        {
            get
            {
                using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
                {
                    // Opens a new connection on every read, so binding a list of these lines to a
                    // grid issues one query per cell read.
                    return conn.ExecuteScalar<string>("select satuan from barang where kode_barang=@kode", new { kode = kode_barang });

                }
            }
            // Empty setter: assigning satuan has no effect, and the next read queries barang
            // again.
            set
            {
            }
        }
        public double jumlah { get; set; }
        public decimal harga_resep
        {
            get
            {
                using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
                {
                    // Reads the item's current harga_resep, not the price stored when the
                    // prescription was saved.
                    return conn.ExecuteScalar<decimal>("select harga_resep from barang where kode_barang=@kode", new { kode = kode_barang });

                }
            }
            set
            {
            }
        }
        public decimal subtotal { get; set; }
        public decimal harga_pokok
        {
            get
            {
                using (MySqlConnection conn = new MySqlConnection(VarGlobal.Constring))
                {
                    // Cost is the item's harga_beli_terakhir at the time of reading.
                    return conn.ExecuteScalar<decimal>("select harga_beli_terakhir from barang where kode_barang=@kode", new { kode = kode_barang });

                }
            }
            set
            {
            }

        }
        /// <summary>
        /// Derived from harga_pokok, so each read also queries barang. For example, a cost of 2000
        /// and a quantity of 3 give 6000.
        /// </summary>
        public decimal subtotal_pokok
        {
            get
            {
                return this.harga_pokok * (decimal)jumlah;
            }
            set
            {
            }

        }
        /// <summary>
        /// subtotal minus subtotal_pokok. Continuing the example, a subtotal of 9000 gives a laba
        /// of 3000, and each read runs the cost query again.
        /// </summary>
        public decimal laba
        {
            get
            {
                return this.subtotal - this.subtotal_pokok;
            }
            set
            {
            }

        }

    }

}
