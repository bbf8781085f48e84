// Stand-in for DevExpress.XtraPrinting (+ .Preview, .Control), DevExpress.XtraPrintingLinks: a printing system that
// lays a tree list or grid out as text rows on pages (rendered to bitmaps for the preview, so no printer is needed;
// printed through System.Drawing.Printing), a ribbon preview form with the named groups the program restyles,
// page headers/footers with "[Page # of Pages #]"-style fields and logo images. Files are written by NuGet packages:
// xlsx by ClosedXML, PDF by PDFsharp (same page layout as the preview; fonts: DejaVu from /usr/share/fonts, fonts-dejavu-core).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.Preview;
using ClosedXML.Excel;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace DevExpress.XtraPrintingLinks
{
    /// <summary>Several links printed one after another (the program names the namespace).</summary>
    public class CompositeLink : DevExpress.XtraPrinting.PrintableComponentLink { }
}

namespace DevExpress.XtraPrinting.Control
{
    /// <summary>The preview surface: the rendered pages one under another, zoomable (needs no printer).</summary>
    public class PrintControl : System.Windows.Forms.Control
    {
        private readonly FlowLayoutPanel _pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.AppWorkspace };
        private List<Bitmap> _bitmaps = new List<Bitmap>();
        private float _zoom = 0.8f;
        public PrintControl() { Controls.Add(_pages); }
        /// <summary>
        /// Only stored. The pages here are drawn without margin lines whatever its value, while the
        /// DevExpress preview uses it to show or hide them.
        /// </summary>
        public bool ShowPageMargins { get; set; } = true;
        public float Zoom { get { return _zoom; } set { _zoom = Math.Max(0.1f, Math.Min(4f, value)); Layout2(); } }
        internal int PageIndex { get; private set; }

        internal void ShowPages(List<Bitmap> pages) { _bitmaps = pages; Layout2(); }

        private void Layout2()
        {
            _pages.SuspendLayout();
            _pages.Controls.Clear();
            foreach (var b in _bitmaps)
                _pages.Controls.Add(new PictureBox { Image = b, SizeMode = PictureBoxSizeMode.Zoom, Size = new Size((int)(b.Width * _zoom), (int)(b.Height * _zoom)), Margin = new Padding(10), BorderStyle = BorderStyle.FixedSingle });
            _pages.ResumeLayout();
        }

        internal void GoToPage(int index)
        {
            if (_pages.Controls.Count == 0) return;
            PageIndex = Math.Max(0, Math.Min(_pages.Controls.Count - 1, index));
            _pages.ScrollControlIntoView(_pages.Controls[PageIndex]);
        }
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    /// <summary>Preview window: a ribbon with groups Document, Print, PageSetup, Navigation, Background, Zoom, Close.</summary>
    public class PrintPreviewRibbonFormEx : RibbonForm
    {
        private readonly PrintingSystem _ps;
        internal PrintPreviewRibbonFormEx(PrintingSystem ps)
        {
            _ps = ps;
            Text = "Print Preview";
            Size = new Size(1000, 750);
            StartPosition = FormStartPosition.CenterScreen;
            PrintControl = new PrintControl { Dock = DockStyle.Fill };
            RibbonControl = new RibbonControl();
            var page = new RibbonPage("Print Preview") { Name = "PrintPreview" };
            RibbonControl.Pages.Add(page);
            var p = PrintControl;
            // Save here opens the export dialog and writes a PDF, while the DevExpress preview's
            // Save writes the document in its own document format.
            Group(page, "Document", ("Open", null), ("Save", () => Export("pdf")));
            Group(page, "Print", ("Print", () => _ps.PrintDlg()), ("Quick Print", () => _ps.Print()), ("Options", null), ("Parameters", null));
            Group(page, "PageSetup", ("Header/Footer", null), ("Scale", null), ("Margins", () => _ps.PageSetup()),
                ("Orientation", () => { _ps.Landscape = !_ps.Landscape; _ps.Refresh(); }), ("Size", () => _ps.PageSetup()));
            Group(page, "Navigation", ("Find", null), ("Thumbnails", null), ("Bookmarks", null), ("Parameters", null),
                ("First Page", () => p.GoToPage(0)), ("Previous Page", () => p.GoToPage(p.PageIndex - 1)),
                ("Next Page", () => p.GoToPage(p.PageIndex + 1)), ("Last Page", () => p.GoToPage(int.MaxValue)));
            Group(page, "Zoom", ("Pointer", null), ("Hand Tool", null), ("Magnifier", null), ("Many Pages", () => p.Zoom = 0.35f),
                ("Zoom Out", () => p.Zoom *= 0.8f), ("Zoom", () => p.Zoom = 1f), ("Zoom In", () => p.Zoom *= 1.25f));
            Group(page, "Background", ("Page Color", null), ("Watermark", null));
            Group(page, "Export", ("PDF File", () => Export("pdf")), ("Excel File", () => Export("xlsx")), ("CSV File", () => Export("csv")));
            Group(page, "Close", ("Close Print Preview", Close));
            RibbonControl.SelectedPage = page;
            Controls.Add(PrintControl);
            Controls.Add(RibbonControl);
            Ribbon = RibbonControl;
            Shown += (s, e) => p.ShowPages(ps.RenderPages());
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        private void Group(RibbonPage page, string name, params (string caption, Action action)[] items)
        {
            var g = new RibbonPageGroup(name) { Name = name };
            foreach (var (caption, action) in items)
            {
                // A caption paired with no action becomes a disabled button, so Open, Options,
                // Find, Thumbnails, Watermark and the other null entries do nothing in this stub,
                // unlike the DevExpress preview where they work.
                var item = new BarButtonItem { Caption = caption, Enabled = action != null };
                if (action != null) item.ItemClick += (s, e) => action();
                RibbonControl.Items.Add(item);
                g.ItemLinks.Add(item);
            }
            page.Groups.Add(g);
        }

        private void Export(string kind)
        {
            using (var dlg = new SaveFileDialog { Filter = kind.ToUpperInvariant() + " files|*." + kind, FileName = "document." + kind })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                if (kind == "pdf") _ps.ExportToPdf(dlg.FileName);
                else if (kind == "xlsx") _ps.ExportToXlsx(dlg.FileName);
                else _ps.ExportToCsv(dlg.FileName);
            }
        }

        public PrintControl PrintControl { get; }
        public RibbonControl RibbonControl { get; }
    }
}

namespace DevExpress.XtraPrinting
{

    public class Document
    {
        public int AutoFitToPagesWidth { get; set; }
    }

    /// <summary>Three parts (left, centre, right) of a page header or footer; "[Page # of Pages #]", "[Date Printed]" etc. are filled in.</summary>
    public class PageHeaderArea
    {
        public List<string> Content { get; } = new List<string>();
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 9f);
    }

    public class PageFooterArea : PageHeaderArea { }

    public class PageHeaderFooter
    {
        public PageHeaderArea Header { get; } = new PageHeaderArea();
        public PageFooterArea Footer { get; } = new PageFooterArea();
    }

    /// <summary>Holds the document made from a link: lays its rows out on pages, renders, prints and exports them.</summary>
    public class PrintingSystem : Component
    {
        private PrintPreviewRibbonFormEx _preview;
        private List<string[]> _lines = new List<string[]>();
        private int _printPage;
        internal readonly PrintDocument PrintDocument = new PrintDocument();
        internal Margins Margins = new Margins(50, 50, 50, 50);

        public PrintingSystem()
        {
            PrintDocument.BeginPrint += (s, e) => _printPage = 0;
            PrintDocument.PrintPage += (s, e) =>
            {
                DrawPage(new GdiCanvas(e.Graphics), e.PageBounds.Size, _printPage++);
                e.HasMorePages = _printPage < PageCount;
            };
        }

        public Document Document { get; } = new Document();
        /// <summary>Page orientation (kept here: printer settings need an installed printer).</summary>
        public bool Landscape { get; set; }
        public PageHeaderFooter PageHeaderFooter { get; set; } = new PageHeaderFooter();
        public PrintableComponentLink Link { get; internal set; }
        public int PageCount => Math.Max(1, Pages().Count);
        internal List<Image> Images { get; set; } = new List<Image>();

        public PrintPreviewRibbonFormEx PreviewRibbonFormEx
        {
            get
            {
                if (_preview == null || _preview.IsDisposed) _preview = new PrintPreviewRibbonFormEx(this);
                return _preview;
            }
        }

        internal void SetLines(List<string[]> lines)
        {
            _lines = lines ?? new List<string[]>();
        }

        internal List<string[]> Lines => _lines;
        private Size PaperSize => Landscape ? new Size(1100, 850) : new Size(850, 1100);
        private const int LineHeight = 15;

        /// <summary>Body line ranges (start, count) per page; line 0 is the header repeated on each page.</summary>
        private List<Tuple<int, int>> Pages()
        {
            int header = PageHeaderFooter?.Header.Content.Count > 0 ? 70 : 0;
            int perPage = Math.Max(1, (PaperSize.Height - Margins.Top - Margins.Bottom - header - 40) / LineHeight - 1);
            var pages = new List<Tuple<int, int>>();
            for (int i = 1; i < _lines.Count; i += perPage) pages.Add(Tuple.Create(i, Math.Min(perPage, _lines.Count - i)));
            return pages;
        }

        /// <summary>The pages as 100-dpi bitmaps.</summary>
        internal List<Bitmap> RenderPages()
        {
            var list = new List<Bitmap>();
            for (int i = 0; i < PageCount; i++)
            {
                var bmp = new Bitmap(PaperSize.Width, PaperSize.Height);
                using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.White); DrawPage(new GdiCanvas(g), PaperSize, i); }
                list.Add(bmp);
            }
            return list;
        }

        /// <summary>Lays a page out on a canvas (a bitmap or printer page through GDI+, or a PDF page through PDFsharp).</summary>
        private void DrawPage(PageCanvas g, Size paper, int pageIndex)
        {
            var area = new Rectangle(Margins.Left, Margins.Top, paper.Width - Margins.Left - Margins.Right, paper.Height - Margins.Top - Margins.Bottom);
            var font = new Font(FontFamily.GenericSansSerif, 8f);
            var bold = new Font(font, FontStyle.Bold);
            float y = DrawArea(g, PageHeaderFooter?.Header, area, area.Top, pageIndex);
            var pages = Pages();
            if (_lines.Count > 0)
            {
                var widths = ColumnWidths(g, font, area.Width, _lines[0].Length);
                DrawRow(g, bold, _lines[0], widths, area.Left, ref y);
                g.Line(area.Left, y, area.Right, y);
                if (pageIndex < pages.Count)
                    for (int i = pages[pageIndex].Item1, n = 0; n < pages[pageIndex].Item2; i++, n++) DrawRow(g, font, _lines[i], widths, area.Left, ref y);
            }
            DrawArea(g, PageHeaderFooter?.Footer, area, area.Bottom - 18, pageIndex);
        }

        private float DrawArea(PageCanvas g, PageHeaderArea a, Rectangle area, float y, int pageIndex)
        {
            if (a == null || a.Content.Count == 0) return y;
            var fmt = new[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            float h = 0;
            for (int i = 0; i < Math.Min(3, a.Content.Count); i++)
            {
                // Only these four placeholders are filled in. Others, such as "[Pages #]" or
                // "[User Name]", are printed as literal text in this stub, whereas DevExpress
                // fills them.
                var text = (a.Content[i] ?? string.Empty).Replace("[Page # of Pages #]", (pageIndex + 1) + " of " + PageCount).Replace("[Page #]", (pageIndex + 1).ToString())
                    .Replace("[Date Printed]", DateTime.Now.ToShortDateString()).Replace("[Time Printed]", DateTime.Now.ToShortTimeString());
                var m = System.Text.RegularExpressions.Regex.Match(text, @"^\[Image (\d+)\]$");
                if (m.Success)
                {
                    int k = int.Parse(m.Groups[1].Value);
                    if (k < Images.Count && Images[k] != null)
                    {
                        var img = Images[k];
                        float ih = Math.Min(60f, img.Height), iw = img.Width * ih / Math.Max(1, img.Height);
                        float ix = i == 0 ? area.Left : i == 1 ? area.Left + (area.Width - iw) / 2 : area.Right - iw;
                        g.Image(img, new RectangleF(ix, y, iw, ih));
                        h = Math.Max(h, ih);
                    }
                    continue;
                }
                if (text.Length == 0) continue;
                g.Text(text, a.Font, new RectangleF(area.Left, y, area.Width, LineHeight + 4), fmt[i]);
                h = Math.Max(h, g.Measure(text, a.Font).Height);
            }
            return y + h + 6;
        }

        private float[] ColumnWidths(PageCanvas g, Font font, float total, int n)
        {
            var w = new float[n];
            foreach (var l in _lines.Take(300).Where(l => !IsGroupLine(l)))
                for (int i = 0; i < n && i < l.Length; i++) w[i] = Math.Max(w[i], g.Measure(l[i] ?? string.Empty, font).Width + 6);
            var sum = w.Sum();
            // Any AutoFitToPagesWidth above zero squeezes the columns into one page width here.
            // DevExpress fits the content across the given number of pages, so 2 means two pages
            // wide there but still one here.
            if (sum > total || Document.AutoFitToPagesWidth > 0) for (int i = 0; i < n; i++) w[i] = w[i] * total / Math.Max(1, sum);
            return w;
        }

        /// <summary>A group row: text in the first cell only; it spans the row.</summary>
        private static bool IsGroupLine(string[] l) => l.Length > 1 && l[0] != null && l.Skip(1).All(c => c == null);

        private static void DrawRow(PageCanvas g, Font font, string[] cells, float[] widths, float x, ref float y)
        {
            if (IsGroupLine(cells)) widths = new[] { widths.Sum() };
            for (int i = 0; i < widths.Length && i < cells.Length; i++)
            {
                var text = cells[i] ?? string.Empty;
                bool number = i > 0 && decimal.TryParse(text.Replace("(", "-").Replace(")", "").Replace("$", "").Replace("%", ""), NumberStyles.Any, CultureInfo.CurrentCulture, out _);
                // Trimmed to the cell with an ellipsis
                if (g.Measure(text, font).Width > widths[i] - 2)
                {
                    while (text.Length > 1 && g.Measure(text + "\u2026", font).Width > widths[i] - 2) text = text.Substring(0, text.Length - 1);
                    text += "\u2026";
                }
                g.Text(text, font, new RectangleF(x, y, widths[i] - 2, LineHeight), number ? StringAlignment.Far : StringAlignment.Near);
                x += widths[i];
            }
            y += LineHeight;
        }

        internal void Refresh()
        {
            Link?.CreateDocument(this);
            if (_preview != null && !_preview.IsDisposed) _preview.PrintControl.ShowPages(RenderPages());
        }

        /// <summary>Runs a printer action; without an installed printer it says so.</summary>
        private static void WithPrinter(Action action)
        {
            try { action(); }
            catch (InvalidPrinterException ex) { MessageBox.Show(ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        public void PrintDlg()
        {
            WithPrinter(() =>
            {
                PrintDocument.DefaultPageSettings.Landscape = Landscape;
                using (var dlg = new PrintDialog { Document = PrintDocument, UseEXDialog = true })
                    if (dlg.ShowDialog() == DialogResult.OK) PrintDocument.Print();
            });
        }
        public void Print() { WithPrinter(() => { PrintDocument.DefaultPageSettings.Landscape = Landscape; PrintDocument.Print(); }); }
        internal void PageSetup()
        {
            WithPrinter(() =>
            {
                using (var dlg = new PageSetupDialog { Document = PrintDocument })
                    if (dlg.ShowDialog() == DialogResult.OK) { Landscape = PrintDocument.DefaultPageSettings.Landscape; Refresh(); }
            });
        }
        /// <summary>The pages as laid out for the preview, written by PDFsharp (1/100 inch layout units scaled to points).</summary>
        public void ExportToPdf(string path)
        {
            SimpleExport.UseDejaVuFonts();
            using (var doc = new PdfSharp.Pdf.PdfDocument())
            {
                doc.Info.Title = string.Empty;
                for (int i = 0; i < PageCount; i++)
                {
                    var page = doc.AddPage();
                    page.Width = XUnit.FromPoint(PaperSize.Width * 0.72);
                    page.Height = XUnit.FromPoint(PaperSize.Height * 0.72);
                    using (var xg = XGraphics.FromPdfPage(page))
                    {
                        xg.ScaleTransform(0.72);
                        DrawPage(new PdfCanvas(xg), PaperSize, i);
                    }
                }
                doc.Save(path);
            }
        }
        public void ExportToXlsx(string path) { SimpleExport.WriteXlsx(path, _lines.FirstOrDefault() ?? new string[0], _lines.Skip(1).Select(l => l.Cast<object>().ToArray()).ToList(), null); }
        public void ExportToCsv(string path) { File.WriteAllLines(path, _lines.Select(l => string.Join(",", l.Select(v => (v ?? "").Contains(",") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)))); }
    }

    /// <summary>Makes a document from a TreeList or GridControl.</summary>
    public class PrintableComponentLink : Component
    {
        public PrintableComponentLink() { }
        public PrintableComponentLink(PrintingSystem ps) { PrintingSystem = ps; }
        public object Component { get; set; }
        public bool Landscape { get; set; }
        public PrintingSystem PrintingSystem { get; set; }
        public object PageHeaderFooter { get; set; } = new PageHeaderFooter();
        /// <summary>Images that page header/footer text can name as "[Image n]".</summary>
        public List<Image> Images { get; } = new List<Image>();

        public void CreateDocument() { CreateDocument(PrintingSystem ?? (PrintingSystem = new PrintingSystem())); }

        public void CreateDocument(PrintingSystem ps)
        {
            PrintingSystem = ps;
            ps.Link = this;
            ps.Landscape = Landscape;
            if (PageHeaderFooter is PageHeaderFooter phf) ps.PageHeaderFooter = phf;
            ps.Images = Images;
            List<string[]> lines;
            if (Component is DevExpress.XtraTreeList.TreeList tree) lines = tree.ExportLines();
            else if (Component is DevExpress.XtraGrid.GridControl grid && grid.MainView is DevExpress.XtraGrid.Views.Grid.GridView view) lines = view.ExportLines(true, out _);
            else lines = new List<string[]>();
            ps.SetLines(lines);
        }

        /// <summary>
        /// The lookAndFeel argument is ignored in this stub. DevExpress applies it to the preview
        /// form.
        /// </summary>
        public void ShowRibbonPreview(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            if (PrintingSystem == null) CreateDocument();
            PrintingSystem.PreviewRibbonFormEx.Show();
        }
        public void PrintDlg() { if (PrintingSystem == null) CreateDocument(); PrintingSystem.PrintDlg(); }
        public void ExportToPdf(string path) { if (PrintingSystem == null) CreateDocument(); PrintingSystem.ExportToPdf(path); }
    }

    /// <summary>Where a page is drawn: text, lines and images in layout units (1/100 inch).</summary>
    internal abstract class PageCanvas
    {
        public abstract SizeF Measure(string text, Font font);
        public abstract void Text(string text, Font font, RectangleF rect, StringAlignment alignment);
        public abstract void Line(float x1, float y1, float x2, float y2);
        public abstract void Image(Image image, RectangleF rect);
    }

    internal sealed class GdiCanvas : PageCanvas
    {
        private readonly Graphics _g;
        public GdiCanvas(Graphics g) { _g = g; }
        public override SizeF Measure(string text, Font font) => _g.MeasureString(text, font);
        public override void Text(string text, Font font, RectangleF rect, StringAlignment alignment)
        {
            using (var sf = new StringFormat { Alignment = alignment, FormatFlags = StringFormatFlags.NoWrap }) _g.DrawString(text, font, Brushes.Black, rect, sf);
        }
        public override void Line(float x1, float y1, float x2, float y2) => _g.DrawLine(Pens.Gray, x1, y1, x2, y2);
        public override void Image(Image image, RectangleF rect) => _g.DrawImage(image, rect);
    }

    /// <summary>A PDF page through PDFsharp; a GDI+ font's point size becomes the same size in points.</summary>
    internal sealed class PdfCanvas : PageCanvas
    {
        private readonly XGraphics _g;
        private readonly Dictionary<Font, XFont> _fonts = new Dictionary<Font, XFont>();
        public PdfCanvas(XGraphics g) { _g = g; }
        private XFont F(Font f)
        {
            if (!_fonts.TryGetValue(f, out var x))
                _fonts[f] = x = new XFont("DejaVu Sans", f.SizeInPoints * 100 / 72, f.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            return x;
        }
        public override SizeF Measure(string text, Font font) { var m = _g.MeasureString(text, F(font)); return new SizeF((float)m.Width, (float)m.Height); }
        public override void Text(string text, Font font, RectangleF rect, StringAlignment alignment)
        {
            var fmt = alignment == StringAlignment.Far ? XStringFormats.TopRight : alignment == StringAlignment.Center ? XStringFormats.TopCenter : XStringFormats.TopLeft;
            _g.DrawString(text, F(font), XBrushes.Black, new XRect(rect.X, rect.Y, rect.Width, rect.Height), fmt);
        }
        public override void Line(float x1, float y1, float x2, float y2) => _g.DrawLine(XPens.Gray, x1, y1, x2, y2);
        public override void Image(Image image, RectangleF rect)
        {
            var ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            using (var x = XImage.FromStream(ms)) _g.DrawImage(x, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

    /// <summary>Writers for the text rows of a tree or grid: xlsx through ClosedXML, and the fonts PDFsharp draws with.</summary>
    public static class SimpleExport
    {
        /// <summary>PDFsharp's fonts: DejaVu Sans (regular, bold) from the system's font folder.</summary>
        private sealed class DejaVuFonts : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
            public byte[] GetFont(string faceName)
            {
                foreach (var dir in new[] { "/usr/share/fonts/truetype/dejavu", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) })
                    if (!string.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, faceName + ".ttf"))) return File.ReadAllBytes(Path.Combine(dir, faceName + ".ttf"));
                throw new FileNotFoundException(faceName + ".ttf not found (Debian package fonts-dejavu-core)");
            }
        }

        internal static void UseDejaVuFonts() { if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new DejaVuFonts(); }

        /// <summary>One sheet: bold header row, then the rows with numbers, money (#,##0.00) and dates as typed cells.</summary>
        public static void WriteXlsx(string path, string[] header, IList<object[]> rows, string[] formats)
        {
            using (var book = new XLWorkbook())
            {
                var sheet = book.Worksheets.Add("Sheet1");
                for (int c = 0; c < header.Length; c++) sheet.Cell(1, c + 1).Value = header[c];
                sheet.Row(1).Style.Font.Bold = true;
                for (int r = 0; r < rows.Count; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        var v = rows[r][c] is DBNull ? null : rows[r][c];
                        var cell = sheet.Cell(r + 2, c + 1);
                        cell.Value = v is string str ? str : XLCellValue.FromObject(v, CultureInfo.InvariantCulture);
                        if (v is decimal) cell.Style.NumberFormat.NumberFormatId = 4;
                        else if (v is DateTime) cell.Style.NumberFormat.NumberFormatId = 14;
                    }
                for (int c = 0; c < header.Length; c++)
                    sheet.Column(c + 1).Width = Math.Min(60, 2 + Math.Max((header[c] ?? "").Length, rows.Take(300).Select(r => c < r.Length ? Convert.ToString(r[c], CultureInfo.CurrentCulture).Length : 0).DefaultIfEmpty().Max()));
                book.SaveAs(path);
            }
        }
    }
}
