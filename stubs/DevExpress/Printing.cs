// Stand-in for DevExpress.XtraPrinting (+ .Preview, .Control), DevExpress.XtraPrintingLinks: a printing system that
// lays a tree list or grid out as text rows on pages (rendered to bitmaps for the preview, so no printer is needed;
// printed through System.Drawing.Printing), a ribbon preview form with the named groups the program restyles,
// page headers/footers with "[Page # of Pages #]"-style fields and logo images, and plain XLSX / PDF writers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraPrintingLinks
{
    /// <summary>Several links printed one after another.</summary>
    public class CompositeLink : DevExpress.XtraPrinting.PrintableComponentLink
    {
        public List<DevExpress.XtraPrinting.PrintableComponentLink> Links { get; } = new List<DevExpress.XtraPrinting.PrintableComponentLink>();
    }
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
        public bool ShowPageMargins { get; set; } = true;
        public PrintingSystem PrintingSystem { get; set; }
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
            PrintControl = new PrintControl { Dock = DockStyle.Fill, PrintingSystem = ps };
            RibbonControl = new RibbonControl();
            var page = new RibbonPage("Print Preview") { Name = "PrintPreview" };
            RibbonControl.Pages.Add(page);
            var p = PrintControl;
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
        }

        private void Group(RibbonPage page, string name, params (string caption, Action action)[] items)
        {
            var g = new RibbonPageGroup(name) { Name = name };
            foreach (var (caption, action) in items)
            {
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
        public PrintingSystem PrintingSystem => _ps;
    }
}

namespace DevExpress.XtraPrinting
{

    public enum TextExportMode { Value, Text }

    public class CsvExportOptions
    {
        public CsvExportOptions() { }
        public CsvExportOptions(string separator, Encoding encoding) { Separator = separator; Encoding = encoding; }
        public string Separator { get; set; } = ",";
        public Encoding Encoding { get; set; }
        public bool QuoteStringsWithSeparators { get; set; } = true;
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Text;
    }

    public class XlsxExportOptions
    {
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Value;
        public string SheetName { get; set; }
    }

    public class Document
    {
        public int AutoFitToPagesWidth { get; set; }
        public string Name { get; set; }
        public int PageCount { get; internal set; }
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

    public class BrickGraphics
    {
        internal readonly List<Action<Graphics, RectangleF>> Draw = new List<Action<Graphics, RectangleF>>();
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 9f);
        public Color BackColor { get; set; } = Color.Transparent;
        public Color ForeColor { get; set; } = Color.Black;
        public void DrawImage(Image image, RectangleF rect) { Draw.Add((g, area) => g.DrawImage(image, new RectangleF(area.X + rect.X, area.Y + rect.Y, rect.Width, rect.Height))); }
        public void DrawImage(Image image, RectangleF rect, BrickBorderSide sides, Color backColor) => DrawImage(image, rect);
        public void DrawString(string text, RectangleF rect) { var f = Font; var c = ForeColor; Draw.Add((g, area) => { using (var b = new SolidBrush(c)) g.DrawString(text, f, b, new RectangleF(area.X + rect.X, area.Y + rect.Y, rect.Width, rect.Height)); }); }
        public void DrawString(string text, Color foreColor, RectangleF rect, BrickBorderSide sides) { ForeColor = foreColor; DrawString(text, rect); }
    }

    [Flags] public enum BrickBorderSide { None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8, All = 15 }

    public class CreateAreaEventArgs : EventArgs
    {
        internal CreateAreaEventArgs(BrickGraphics graph) { Graph = graph; }
        public BrickGraphics Graph { get; }
    }

    public delegate void CreateAreaEventHandler(object sender, CreateAreaEventArgs e);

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
                DrawPage(e.Graphics, e.PageBounds.Size, _printPage++);
                e.HasMorePages = _printPage < PageCount;
            };
        }

        public Document Document { get; } = new Document();
        /// <summary>Page orientation (kept here: printer settings need an installed printer).</summary>
        public bool Landscape { get; set; }
        public PageHeaderFooter PageHeaderFooter { get; set; } = new PageHeaderFooter();
        public PrintableComponentLink Link { get; internal set; }
        public int PageCount => Math.Max(1, Pages().Count);
        internal BrickGraphics MarginalHeader { get; set; }
        internal List<Image> Images { get; set; } = new List<Image>();
        public string Title { get; set; }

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
            Document.PageCount = PageCount;
        }

        internal List<string[]> Lines => _lines;
        private Size PaperSize => Landscape ? new Size(1100, 850) : new Size(850, 1100);
        private const int LineHeight = 15;

        /// <summary>Body line ranges (start, count) per page; line 0 is the header repeated on each page.</summary>
        private List<Tuple<int, int>> Pages()
        {
            int header = (PageHeaderFooter?.Header.Content.Count > 0 ? 70 : 0) + (MarginalHeader != null ? 60 : 0);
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
                using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.White); DrawPage(g, PaperSize, i); }
                list.Add(bmp);
            }
            return list;
        }

        private void DrawPage(Graphics g, Size paper, int pageIndex)
        {
            var area = new Rectangle(Margins.Left, Margins.Top, paper.Width - Margins.Left - Margins.Right, paper.Height - Margins.Top - Margins.Bottom);
            var font = new Font(FontFamily.GenericSansSerif, 8f);
            var bold = new Font(font, FontStyle.Bold);
            float y = area.Top;
            if (MarginalHeader != null && pageIndex == 0)
            {
                foreach (var d in MarginalHeader.Draw) d(g, new RectangleF(area.Left, area.Top, area.Width, 60));
                y += 60;
            }
            y = DrawArea(g, PageHeaderFooter?.Header, area, y, pageIndex);
            var pages = Pages();
            if (_lines.Count > 0)
            {
                var widths = ColumnWidths(g, font, area.Width, _lines[0].Length);
                DrawRow(g, bold, _lines[0], widths, area.Left, ref y);
                g.DrawLine(Pens.Gray, area.Left, y, area.Right, y);
                if (pageIndex < pages.Count)
                    for (int i = pages[pageIndex].Item1, n = 0; n < pages[pageIndex].Item2; i++, n++) DrawRow(g, font, _lines[i], widths, area.Left, ref y);
            }
            DrawArea(g, PageHeaderFooter?.Footer, area, area.Bottom - 18, pageIndex);
        }

        private float DrawArea(Graphics g, PageHeaderArea a, Rectangle area, float y, int pageIndex)
        {
            if (a == null || a.Content.Count == 0) return y;
            var fmt = new[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            float h = 0;
            for (int i = 0; i < Math.Min(3, a.Content.Count); i++)
            {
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
                        g.DrawImage(img, ix, y, iw, ih);
                        h = Math.Max(h, ih);
                    }
                    continue;
                }
                var sf = new StringFormat { Alignment = fmt[i] };
                var size = g.MeasureString(text, a.Font, area.Width, sf);
                g.DrawString(text, a.Font, Brushes.Black, new RectangleF(area.Left, y, area.Width, size.Height), sf);
                h = Math.Max(h, size.Height);
            }
            return y + h + 6;
        }

        private float[] ColumnWidths(Graphics g, Font font, float total, int n)
        {
            var w = new float[n];
            foreach (var l in _lines.Take(300))
                for (int i = 0; i < n && i < l.Length; i++) w[i] = Math.Max(w[i], g.MeasureString(l[i] ?? string.Empty, font).Width + 6);
            var sum = w.Sum();
            if (sum > total || Document.AutoFitToPagesWidth > 0) for (int i = 0; i < n; i++) w[i] = w[i] * total / Math.Max(1, sum);
            return w;
        }

        private static void DrawRow(Graphics g, Font font, string[] cells, float[] widths, float x, ref float y)
        {
            for (int i = 0; i < widths.Length && i < cells.Length; i++)
            {
                var sf = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
                var text = cells[i] ?? string.Empty;
                if (i > 0 && decimal.TryParse(text.Replace("(", "-").Replace(")", "").Replace("$", "").Replace("%", ""), NumberStyles.Any, CultureInfo.CurrentCulture, out _))
                    sf.Alignment = StringAlignment.Far;
                g.DrawString(text, font, Brushes.Black, new RectangleF(x, y, widths[i], LineHeight), sf);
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
        public void Print(string printerName) { PrintDocument.PrinterSettings.PrinterName = printerName; Print(); }
        internal void PageSetup()
        {
            WithPrinter(() =>
            {
                using (var dlg = new PageSetupDialog { Document = PrintDocument })
                    if (dlg.ShowDialog() == DialogResult.OK) { Landscape = PrintDocument.DefaultPageSettings.Landscape; Refresh(); }
            });
        }
        public void ExportToPdf(string path) { SimpleExport.WritePdf(path, Title ?? string.Empty, _lines, Landscape); }
        public void ExportToXlsx(string path) { SimpleExport.WriteXlsx(path, _lines.FirstOrDefault() ?? new string[0], _lines.Skip(1).Select(l => l.Cast<object>().ToArray()).ToList(), null); }
        public void ExportToCsv(string path) { File.WriteAllLines(path, _lines.Select(l => string.Join(",", l.Select(v => (v ?? "").Contains(",") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)))); }
        public void ExportToXls(string path) { ExportToXlsx(path); }
    }

    /// <summary>Makes a document from a TreeList or GridControl.</summary>
    public class PrintableComponentLink : Component
    {
        public PrintableComponentLink() { }
        public PrintableComponentLink(PrintingSystem ps) { PrintingSystem = ps; }
        public PrintableComponentLink(IContainer container) { container?.Add(this); }
        public object Component { get; set; }
        public bool Landscape { get; set; }
        public PrintingSystem PrintingSystem { get; set; }
        public object PageHeaderFooter { get; set; } = new PageHeaderFooter();
        public Margins Margins { get; set; } = new Margins(50, 50, 50, 50);
        public System.Drawing.Printing.PaperKind PaperKind { get; set; } = System.Drawing.Printing.PaperKind.Letter;
        /// <summary>Images that page header/footer text can name as "[Image n]".</summary>
        public List<Image> Images { get; } = new List<Image>();
        public event CreateAreaEventHandler CreateMarginalHeaderArea;
        public event CreateAreaEventHandler CreateReportHeaderArea;
        public event CreateAreaEventHandler CreateMarginalFooterArea;

        public void CreateDocument() { CreateDocument(PrintingSystem ?? (PrintingSystem = new PrintingSystem())); }

        public void CreateDocument(PrintingSystem ps)
        {
            PrintingSystem = ps;
            ps.Link = this;
            ps.Landscape = Landscape;
            ps.Margins = Margins;
            if (PageHeaderFooter is PageHeaderFooter phf) ps.PageHeaderFooter = phf;
            var graph = new BrickGraphics();
            CreateMarginalHeaderArea?.Invoke(this, new CreateAreaEventArgs(graph));
            CreateReportHeaderArea?.Invoke(this, new CreateAreaEventArgs(graph));
            CreateMarginalFooterArea?.Invoke(this, new CreateAreaEventArgs(new BrickGraphics()));
            ps.MarginalHeader = graph.Draw.Count > 0 ? graph : null;
            ps.Images = Images;
            List<string[]> lines;
            if (Component is DevExpress.XtraTreeList.TreeList tree) lines = tree.ExportLines();
            else if (Component is DevExpress.XtraGrid.GridControl grid && grid.MainView is DevExpress.XtraGrid.Views.Grid.GridView view) lines = view.ExportLines(true, out _);
            else lines = new List<string[]>();
            ps.SetLines(lines);
        }

        public void ShowRibbonPreview(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            if (PrintingSystem == null) CreateDocument();
            PrintingSystem.PreviewRibbonFormEx.Show();
        }
        public void ShowRibbonPreviewDialog(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            if (PrintingSystem == null) CreateDocument();
            PrintingSystem.PreviewRibbonFormEx.ShowDialog();
        }
        public void ShowPreview() => ShowRibbonPreview(null);
        public void PrintDlg() { if (PrintingSystem == null) CreateDocument(); PrintingSystem.PrintDlg(); }
        public void Print() { if (PrintingSystem == null) CreateDocument(); PrintingSystem.Print(); }
        public void Print(string printerName) { if (PrintingSystem == null) CreateDocument(); PrintingSystem.Print(printerName); }
        public void ExportToPdf(string path) { if (PrintingSystem == null) CreateDocument(); PrintingSystem.ExportToPdf(path); }
        public void ExportToXlsx(string path) { if (PrintingSystem == null) CreateDocument(); PrintingSystem.ExportToXlsx(path); }
    }

    /// <summary>Plain writers: XLSX (Office Open XML spreadsheet), PDF (text pages) and a print preview of text rows.</summary>
    public static class SimpleExport
    {
        public static void WriteXlsx(string path, string[] header, IList<object[]> rows, string[] formats)
        {
            if (File.Exists(path)) File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                void Entry(string name, string text)
                {
                    using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(text);
                }
                Entry("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/><Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/></Types>");
                Entry("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Entry("xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry("xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/><Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
                Entry("xl/styles.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><fonts count=\"2\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font><font><b/><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts><fills count=\"1\"><fill><patternFill patternType=\"none\"/></fill></fills><borders count=\"1\"><border/></borders><cellStyleXfs count=\"1\"><xf/></cellStyleXfs><cellXfs count=\"4\"><xf/><xf fontId=\"1\" applyFont=\"1\"/><xf numFmtId=\"14\" applyNumberFormat=\"1\"/><xf numFmtId=\"4\" applyNumberFormat=\"1\"/></cellXfs></styleSheet>");
                var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                void Row(int r, IEnumerable<object> cells, bool bold)
                {
                    sb.Append("<row r=\"").Append(r).Append("\">");
                    foreach (var v in cells)
                    {
                        if (v == null || v is DBNull) { sb.Append("<c/>"); continue; }
                        if (!bold && (v is decimal || v is double || v is float || v is int || v is long || v is short || v is byte))
                            sb.Append("<c s=\"").Append(v is decimal ? 3 : 0).Append("\"><v>").Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append("</v></c>");
                        else if (!bold && v is DateTime d)
                            sb.Append("<c s=\"2\"><v>").Append(d.ToOADate().ToString(CultureInfo.InvariantCulture)).Append("</v></c>");
                        else
                            sb.Append("<c t=\"inlineStr\"").Append(bold ? " s=\"1\"" : "").Append("><is><t xml:space=\"preserve\">").Append(System.Security.SecurityElement.Escape(v.ToString())).Append("</t></is></c>");
                    }
                    sb.Append("</row>");
                }
                Row(1, header, true);
                for (int i = 0; i < rows.Count; i++) Row(i + 2, rows[i], false);
                sb.Append("</sheetData></worksheet>");
                Entry("xl/worksheets/sheet1.xml", sb.ToString());
            }
        }

        /// <summary>Writes the rows as a simple multi-page PDF (Helvetica text, fixed column widths).</summary>
        public static void WritePdf(string path, string title, List<string[]> lines, bool landscape)
        {
            float pw = landscape ? 792 : 612, ph = landscape ? 612 : 792, margin = 36, lh = 11, size = 8;
            int perPage = (int)((ph - 2 * margin - 30) / lh);
            int cols = lines.Count > 0 ? lines[0].Length : 0;
            var widths = new float[cols];
            foreach (var l in lines.Take(500)) for (int i = 0; i < cols && i < l.Length; i++) widths[i] = Math.Max(widths[i], ((l[i] ?? "").Length + 2) * size * 0.5f);
            float sum = widths.Sum();
            if (sum > pw - 2 * margin) for (int i = 0; i < cols; i++) widths[i] *= (pw - 2 * margin) / sum;
            var body = lines.Skip(1).ToList();
            var pages = new List<string>();
            for (int start = 0; start == 0 || start < body.Count; start += perPage)
            {
                var sb = new StringBuilder();
                float y = ph - margin;
                void Text(float x, float yy, string s, bool bold)
                {
                    var esc = new string((s ?? "").Select(ch => ch < 32 || ch > 255 ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                    sb.Append("BT /").Append(bold ? "F2" : "F1").Append(' ').Append(size.ToString(CultureInfo.InvariantCulture)).Append(" Tf ")
                      .Append(x.ToString("0.##", CultureInfo.InvariantCulture)).Append(' ').Append(yy.ToString("0.##", CultureInfo.InvariantCulture)).Append(" Td (").Append(esc).Append(") Tj ET\n");
                }
                void Line(string[] cells, bool bold)
                {
                    float x = margin;
                    for (int i = 0; i < cols && i < cells.Length; i++)
                    {
                        var s = cells[i] ?? string.Empty;
                        int max = (int)(widths[i] / (size * 0.5f));
                        if (s.Length > max && max > 1) s = s.Substring(0, max - 1);
                        Text(x, y, s, bold);
                        x += widths[i];
                    }
                    y -= lh;
                }
                if (!string.IsNullOrEmpty(title)) { Text(margin, y, title, true); y -= lh * 1.5f; }
                if (lines.Count > 0) Line(lines[0], true);
                foreach (var l in body.Skip(start).Take(perPage)) Line(l, false);
                Text(pw - margin - 60, margin / 2, "Page " + (pages.Count + 1), false);
                pages.Add(sb.ToString());
            }
            var objs = new List<string>();
            int pagesObj = 2, font1 = 3, font2 = 4, first = 5;
            objs.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objs.Add("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (first + i * 2) + " 0 R")) + "] /Count " + pages.Count + " >>");
            objs.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            objs.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                objs.Add("<< /Type /Page /Parent " + pagesObj + " 0 R /MediaBox [0 0 " + pw + " " + ph + "] /Resources << /Font << /F1 " + font1 + " 0 R /F2 " + font2 + " 0 R >> >> /Contents " + (first + i * 2 + 1) + " 0 R >>");
                objs.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(pages[i]) + " >>\nstream\n" + pages[i] + "endstream");
            }
            using (var fs = new FileStream(path, FileMode.Create))
            {
                var enc = Encoding.GetEncoding(1252);
                var offsets = new List<long>();
                void W(string s) { var b = enc.GetBytes(s); fs.Write(b, 0, b.Length); }
                W("%PDF-1.4\n");
                for (int i = 0; i < objs.Count; i++) { offsets.Add(fs.Position); W((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n"); }
                long xref = fs.Position;
                W("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var o in offsets) W(o.ToString("0000000000") + " 00000 n \n");
                W("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            }
        }

        /// <summary>Shows (or prints) text rows through a PrintPreviewDialog.</summary>
        public static void Preview(string title, List<string[]> lines, bool landscape, bool printDirect)
        {
            var ps = new PrintingSystem { Title = title, Landscape = landscape };
            ps.PageHeaderFooter.Header.Content.AddRange(new[] { string.Empty, title, string.Empty });
            ps.SetLines(lines);
            if (printDirect) ps.PrintDlg(); else ps.PreviewRibbonFormEx.ShowDialog();
        }
    }
}
