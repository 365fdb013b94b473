-- Schema of the databases apotek and apotek2 (the copy of the sales). It creates only what is
-- missing, so loading it again keeps the data.
CREATE TABLE IF NOT EXISTS barang (
  kode_barang VARCHAR(20) PRIMARY KEY,
  nama_barang VARCHAR(100) NOT NULL,
  kategori VARCHAR(50),
  satuan VARCHAR(20),
  stok DOUBLE NOT NULL DEFAULT 0,
  harga_resep DECIMAL(15,2) NOT NULL DEFAULT 0,
  harga_beli_terakhir DECIMAL(15,2) NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tb_konsumen (
  kode VARCHAR(20) PRIMARY KEY,
  nama VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS tb_jual (
  no_nota VARCHAR(20) PRIMARY KEY,
  tgl_nota DATETIME NOT NULL,
  kode_operator VARCHAR(50),
  kode_konsumen VARCHAR(20),
  total_subtotal DECIMAL(15,2) NOT NULL DEFAULT 0,
  total_diskon DECIMAL(15,2) NOT NULL DEFAULT 0,
  grand_total DECIMAL(15,2) NOT NULL DEFAULT 0,
  pembulatan DECIMAL(15,2) NOT NULL DEFAULT 0,
  bayar DECIMAL(15,2) NOT NULL DEFAULT 0,
  bayar_nontunai DECIMAL(15,2) NOT NULL DEFAULT 0,
  status_nota VARCHAR(20),
  bank VARCHAR(50),
  terima_uang CHAR(1) NOT NULL DEFAULT 'N',
  keterangan VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS tb_jual_pending LIKE tb_jual;

CREATE TABLE IF NOT EXISTS tb_jual_detail (
  id INT AUTO_INCREMENT PRIMARY KEY,
  no_nota VARCHAR(20) NOT NULL,
  no_resep VARCHAR(20),
  kode_barang VARCHAR(20) NOT NULL,
  jumlah DOUBLE NOT NULL DEFAULT 0,
  harga DECIMAL(15,2) NOT NULL DEFAULT 0,
  satuan VARCHAR(20),
  subtotal DECIMAL(15,2) NOT NULL DEFAULT 0,
  harga_pokok DECIMAL(15,2) NOT NULL DEFAULT 0,
  subtotal_pokok DECIMAL(15,2) NOT NULL DEFAULT 0,
  laba DECIMAL(15,2) NOT NULL DEFAULT 0,
  KEY (no_nota)
);

CREATE TABLE IF NOT EXISTS tb_jual_detail_pending LIKE tb_jual_detail;

CREATE TABLE IF NOT EXISTS tb_kartu_stok (
  id INT AUTO_INCREMENT PRIMARY KEY,
  kode_barang VARCHAR(20) NOT NULL,
  tanggal DATETIME NOT NULL,
  no_nota VARCHAR(20),
  transaksi VARCHAR(50),
  masuk DOUBLE NOT NULL DEFAULT 0,
  keluar DOUBLE NOT NULL DEFAULT 0,
  harga_beli DECIMAL(15,2) NOT NULL DEFAULT 0,
  KEY (kode_barang, tanggal)
);

CREATE TABLE IF NOT EXISTS tb_resep (
  no_resep VARCHAR(20) PRIMARY KEY,
  tgl DATETIME NOT NULL,
  no_nota VARCHAR(20),
  nama_konsumen VARCHAR(100),
  alamat VARCHAR(255),
  subtotal DECIMAL(15,2) NOT NULL DEFAULT 0,
  tambahan DECIMAL(15,2) NOT NULL DEFAULT 0,
  uang_resep DECIMAL(15,2) NOT NULL DEFAULT 0,
  total DECIMAL(15,2) NOT NULL DEFAULT 0,
  catatan VARCHAR(255),
  waktu DATETIME,
  nama_operator VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS tb_resep_detail (
  id INT AUTO_INCREMENT PRIMARY KEY,
  no_resep VARCHAR(20) NOT NULL,
  kode_barang VARCHAR(20) NOT NULL,
  jumlah DOUBLE NOT NULL DEFAULT 0,
  harga_resep DECIMAL(15,2) NOT NULL DEFAULT 0,
  subtotal DECIMAL(15,2) NOT NULL DEFAULT 0
);

-- Stock of every item from the stock card rows dated before DATE(tanggal).
CREATE OR REPLACE PROCEDURE stok_tanggal(IN tanggal DATETIME)
  SELECT barang.kode_barang, barang.nama_barang, barang.kategori, barang.satuan,
         COALESCE(SUM(k.masuk), 0) AS masuk, COALESCE(SUM(k.keluar), 0) AS keluar,
         COALESCE(SUM(k.masuk), 0) - COALESCE(SUM(k.keluar), 0) AS stok
  FROM barang
    LEFT JOIN tb_kartu_stok k ON k.kode_barang = barang.kode_barang AND k.tanggal < DATE(tanggal)
  GROUP BY barang.kode_barang, barang.nama_barang, barang.kategori, barang.satuan
  ORDER BY barang.kode_barang;
