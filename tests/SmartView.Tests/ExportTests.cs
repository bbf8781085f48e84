/*
 * These tests open lists through the shared ProgramFixture, export the grid as shown to temporary
 * files, and read the files back with ClosedXML, plain file reads and PdfSharp to check headers,
 * row counts and page shape. The custom-format test first uses a delimiter format that already
 * exists. It then adds its own format row to SV50200 through Format and removes that row in a
 * finally block, so the row never outlives the test. All tests share the "Program" collection, so
 * xUnit runs them one at a time against the same program instance.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// Exports of the grid as shown: xlsx, csv, PDF and the custom export format.
    /// </summary>
    [Collection("Program")]
    public class ExportTests
    {
        private readonly ProgramFixture _program;

        public ExportTests(ProgramFixture program)
        {
            _program = program;
        }

        /// <summary>
        /// The name is fixed for each extension, so every run overwrites the same file in the temp
        /// folder instead of piling up new ones.
        /// </summary>
        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "smartview-export-test" + extension);
        }

        [Fact]
        public void WorkbookAndCsvHoldTheShownRows()
        {
            _program.Open("Financial", "Accounts");
            var form = _program.Form;
            var xlsx = TempFile(".xlsx");
            form.gridView1.ExportToXlsx(xlsx);
            using (var workbook = new ClosedXML.Excel.XLWorkbook(xlsx))
            {
                var sheet = workbook.Worksheets.First();
                Assert.Equal("Account Number", sheet.Cell(1, 1).GetString());
                // 23 used rows are the header in row 1 plus 22 account rows. The CSV check below
                // expects the same 23 lines.
                Assert.Equal(23, sheet.LastRowUsed().RowNumber());
            }

            var csv = TempFile(".csv");
            form.gridView1.ExportToCsv(csv);
            var lines = File.ReadAllLines(csv);
            Assert.Equal(23, lines.Length);
            Assert.StartsWith("Account Number,Account Description", lines[0]);
        }

        [Fact]
        public void PdfHasPagesInBothOrientations()
        {
            _program.Open("Financial", "Account Transactions");
            var form = _program.Form;
            var portrait = TempFile("-portrait.pdf");
            var landscape = TempFile("-landscape.pdf");
            // The second argument picks landscape: the file written with true is expected to be
            // wider than it is tall.
            form.ExportToPdf(portrait, false);
            form.ExportToPdf(landscape, true);
            using (var document = PdfSharp.Pdf.IO.PdfReader.Open(portrait, PdfSharp.Pdf.IO.PdfDocumentOpenMode.ReadOnly))
            {
                // More than one page shows that the transactions list spills past a single
                // portrait page.
                Assert.True(document.PageCount > 1);
                Assert.True(document.Pages[0].Height > document.Pages[0].Width);
            }
            using (var document = PdfSharp.Pdf.IO.PdfReader.Open(landscape, PdfSharp.Pdf.IO.PdfDocumentOpenMode.ReadOnly))
            {
                Assert.True(document.Pages[0].Width > document.Pages[0].Height);
            }

            // The heading names the list shown, whichever node of the list tree has the focus.
            form.SmartListTreeList.FocusedNode = _program.FindNode("Purchasing");
            var header = ((DevExpress.XtraPrinting.PageHeaderFooter)form.CreateGridPrintLink(true).PageHeaderFooter).Header.Content;
            // Entry 1 of the header content is compared, so the list title must sit in that
            // position of the header.
            Assert.Equal("Account Transactions", header[1]);
        }

        private static void Format(string sql)
        {
            using (var connection = ProgramFixture.SystemDatabase())
            using (var command = new System.Data.SqlClient.SqlCommand(sql, connection))
            {
                command.Parameters.Add("@id", System.Data.SqlDbType.VarChar).Value = "COMMA";
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void CustomFormatUsesItsDelimiterAndQuotes()
        {
            _program.Open("Sales", "Customers");
            var file = TempFile(".txt");
            _program.Form.ExportToCustomFormat(file, "SEMICOLON");
            var lines = File.ReadAllLines(file);
            // Six lines are the header line plus five customer rows.
            Assert.Equal(6, lines.Length);
            // The format quotes text values; numbers stay unformatted and unquoted.
            Assert.Equal("\"Customer Number\";\"Customer Name\";\"Customer Class\";\"Phone 1\";\"Customer Balance\"", lines[0]);
            Assert.Contains("\"AARONFIT0001\";\"Aaron Fitz Electrical\";\"USA-ILMO-T1\";\"(312) 555-0101 Ext. 0000\";2300.00000", lines);

            // A quoted format with formatting quotes the formatted numbers too.
            Format("insert into SV50200 values (@id, 'Comma, formatted', ',', 1, 1)");
            try
            {
                _program.Form.ExportToCustomFormat(file, "COMMA");
                Assert.Contains("\"AARONFIT0001\",\"Aaron Fitz Electrical\",\"USA-ILMO-T1\",\"(312) 555-0101 Ext. 0000\",\"$2,300.00\"", File.ReadAllLines(file));
            }
            finally
            {
                // Cleanup sits in finally so that a failed assertion cannot leave the extra format
                // behind for later tests.
                Format("delete from SV50200 where SV_Export_Format_ID = @id");
            }
        }
    }
}
