// Stand-in for Microsoft's ReportViewer (Microsoft.Reporting.WinForms), which is not served here.
// It reads the .rdlc at ReportPath but not its layout: a page is drawn as each parameter's
// "name: value", then for each DataSet of the report a header of its field names and one line per
// data row. Render gives that page as PNG, or as an EMF file holding the bitmap.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum ProcessingMode { Local, Remote }

    public enum DisplayMode { Normal, PrintLayout }

    public enum ZoomMode { FullPage, PageWidth, Percent }

    public class ReportViewer : UserControl
    {
        private readonly PictureBox page = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };

        /// <summary>The page is shown at its own size, whatever ZoomMode says.</summary>
        public ReportViewer()
        {
            AutoScroll = true;
            BackColor = Color.Gray;
            Controls.Add(page);
        }

        /// <summary>
        /// ProcessingMode is stored but never read in this stub: RefreshReport draws LocalReport
        /// even when Remote is set, where the real viewer shows the ServerReport.
        /// </summary>
        public ProcessingMode ProcessingMode { get; set; }
        public LocalReport LocalReport { get; } = new LocalReport();
        public ServerReport ServerReport { get; } = new ServerReport();
        public ZoomMode ZoomMode { get; set; }

        private DisplayMode displayMode;

        /// <summary>Redraws the report only when the mode changes.</summary>
        public void SetDisplayMode(DisplayMode mode)
        {
            if (mode == displayMode) return;
            displayMode = mode;
            RefreshReport();
        }

        /// <summary>Shows the report's first page at its PageWidth and PageHeight; nothing without a ReportPath.</summary>
        public void RefreshReport()
        {
            if (string.IsNullOrEmpty(LocalReport.ReportPath)) return;
            XDocument definition = LocalReport.Definition();
            page.Image = LocalReport.Draw(definition, LocalReport.Value(definition.Root, "PageWidth"), LocalReport.Value(definition.Root, "PageHeight"));
        }
    }

    public class ServerReport
    {
        public string BearerToken { get; set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Warning
    {
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }
        public List<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            var declared = Elements(Definition().Root, "ReportParameter").Select(e => (string)e.Attribute("Name")).ToList();
            foreach (ReportParameter parameter in values)
            {
                if (!declared.Contains(parameter.Name))
                    throw new ArgumentException("An attempt was made to set a report parameter '" + parameter.Name + "' that is not defined in this report.");
                parameters.RemoveAll(p => p.Name == parameter.Name);
                parameters.Add(parameter);
            }
        }

        /// <summary>Format "Image"; deviceInfo gives OutputFormat (PNG or EMF), Width and Height in cm.</summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // The format argument is ignored here and an image comes back for any value, where the
            // real LocalReport renders PDF, Excel or Word when asked. An OutputFormat of TIFF or
            // anything else but EMF gives PNG here, and leaving OutputFormat out throws, while the
            // real image renderer gives TIFF when it is left out.
            XElement info = XElement.Parse(deviceInfo);
            encoding = null;
            streams = new string[0];
            warnings = new Warning[0];
            using (Bitmap bitmap = Draw(Definition(), Value(info, "Width"), Value(info, "Height")))
            using (var output = new MemoryStream())
            {
                if (Value(info, "OutputFormat") == "EMF")
                {
                    mimeType = "image/x-emf";
                    fileNameExtension = "emf";
                    WriteEmf(bitmap, output);
                }
                else
                {
                    mimeType = "image/png";
                    fileNameExtension = "png";
                    bitmap.Save(output, ImageFormat.Png);
                }
                return output.ToArray();
            }
        }

        internal XDocument Definition()
        {
            return XDocument.Parse(File.ReadAllText(ReportPath));
        }

        internal static string Value(XElement parent, string name)
        {
            return Elements(parent, name).First().Value;
        }

        private static IEnumerable<XElement> Elements(XElement parent, string name)
        {
            return parent.Descendants().Where(e => e.Name.LocalName == name);
        }

        internal Bitmap Draw(XDocument definition, string width, string height)
        {
            var lines = parameters.Select(p => p.Name + ": " + p.Value).ToList();
            foreach (XElement dataSet in Elements(definition.Root, "DataSet"))
            {
                string name = (string)dataSet.Attribute("Name");
                ReportDataSource source = DataSources.FirstOrDefault(s => s.Name == name)
                    ?? throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + name + "'.");
                var fields = Elements(dataSet, "Field").ToList();
                lines.Add(string.Join("  ", fields.Select(f => (string)f.Attribute("Name"))));
                // Each source's Value is cast to DataTable, so an IEnumerable of objects, which
                // the real ReportDataSource accepts, throws InvalidCastException in this stub.
                foreach (DataRow row in ((DataTable)source.Value).Rows)
                    lines.Add(string.Join("  ", fields.Select(f => row[Value(f, "DataField")])));
            }

            var bitmap = new Bitmap(Pixels(width), Pixels(height));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            {
                graphics.Clear(Color.White);
                for (int i = 0; i < lines.Count; i++)
                    graphics.DrawString(lines[i], font, Brushes.Black, 4, 4 + i * font.Height);
            }
            return bitmap;
        }

        /// <summary>A size such as "7.5cm" in pixels at 96 dpi.</summary>
        private static int Pixels(string size)
        {
            return (int)Math.Round(double.Parse(size.Replace("cm", ""), CultureInfo.InvariantCulture) / 2.54 * 96);
        }

        /// <summary>An EMF file of three records: header, one StretchDIBits of the bitmap, EOF.</summary>
        private static void WriteEmf(Bitmap bitmap, Stream output)
        {
            byte[] bmp;
            using (var file = new MemoryStream())
            {
                bitmap.Save(file, ImageFormat.Bmp);
                bmp = file.ToArray();
            }
            // A BMP file is a 14-byte file header, the BITMAPINFO and the bits that StretchDIBits takes.
            int dib = bmp.Length - 14, info = BitConverter.ToInt32(bmp, 10) - 14;
            int w = bitmap.Width, h = bitmap.Height;
            var writer = new BinaryWriter(output);
            Write(writer, 1, 88, 0, 0, w - 1, h - 1, 0, 0, w * 2540 / 96, h * 2540 / 96, 0x464D4520, 0x10000, 88 + 80 + dib + 20, 3);
            writer.Write((short)1);
            writer.Write((short)0);
            Write(writer, 0, 0, 0, w, h, w * 254 / 960, h * 254 / 960);
            Write(writer, 0x51, 80 + dib, 0, 0, w - 1, h - 1, 0, 0, 0, 0, w, h, 80, info, 80 + info, dib - info, 0, 0x00CC0020, w, h);
            writer.Write(bmp, 14, dib);
            Write(writer, 14, 20, 0, 16, 20);
            writer.Flush();
        }

        private static void Write(BinaryWriter writer, params int[] values)
        {
            foreach (int value in values) writer.Write(value);
        }
    }
}
