/*
 * Opens the management reports and aged trial balances from the list tree and checks their totals
 * against the sample data. ReportNode and ReportValue find a node by caption anywhere in the
 * report tree, and a value by column caption. TrialBalanceRow finds a grid row by its trimmed
 * first cell. Facts change report options by setting checkboxes and combos directly, then read the
 * tree again, and put the options back for later facts in the shared collection. One fact builds
 * Profit and Loss data in memory to trace the quarter and cell totals by hand.
 */
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// The management reports and aged trial balances, opened from the list tree on the sample data.
    /// </summary>
    [Collection("Program")]
    public class ReportTests
    {
        private readonly ProgramFixture _program;

        public ReportTests(ProgramFixture program)
        {
            _program = program;
        }

        private TreeListNode ReportNode(string text)
        {
            // GetNodeList walks every level, so the first node with that caption is returned even
            // when it is nested; First throws if there is none.
            return _program.Form.ManagementReportTree.GetNodeList().First(n => n.GetDisplayText(0) == text);
        }

        private decimal ReportValue(TreeListNode node, string caption)
        {
            // The column is chosen by caption, not position, so facts can name period columns such
            // as January Net Change.
            return Convert.ToDecimal(node.GetValue(_program.Form.ManagementReportTree.Columns.First(c => c.Caption == caption)));
        }

        private DataRow TrialBalanceRow(string key)
        {
            var table = (DataTable)_program.Form.SmartViewGrid.DataSource;
            // Single throws when the key is missing or appears twice; Trim covers keys stored with
            // padding.
            return table.Rows.Cast<DataRow>().Single(r => r[0].ToString().Trim() == key);
        }

        [Fact]
        public void BalanceSheetTotalsBalance()
        {
            _program.Open("Financial", "Balance Sheet");

            var assets = ReportValue(ReportNode("Assets"), "Closing Balance");
            var liabilities = ReportValue(ReportNode("Liabilities"), "Closing Balance");
            Assert.Equal(181470m, assets);
            Assert.Equal(172870m, liabilities);
            // Equity must equal assets less liabilities: 181470 − 172870 = 8600, the same net
            // income the Profit and Loss fact adds up.
            Assert.Equal(assets - liabilities, ReportValue(ReportNode("Equity"), "Closing Balance"));

            // Without zero balances, accounts with no opening balance still count.
            var form = _program.Form;
            form.checkIncludeZeroBalances.Checked = false;
            // Hiding zero balances must leave the Assets total unchanged.
            Assert.Equal(assets, ReportValue(ReportNode("Assets"), "Closing Balance"));
            form.checkIncludeZeroBalances.Checked = true;

            // After Refresh Lists the report still previews, headed by its own node.
            form.buttonRefreshSmartLists_ItemClick(form.buttonRefreshSmartLists, null);
            // The refresh must leave focus on the report's own node, which the print preview then
            // uses.
            Assert.Equal("Balance Sheet", form.SmartListTreeList.FocusedNode.GetDisplayText(0));
            form.buttonPrintPreview_ItemClick(form.buttonPrintPreview, null);
            _program.Pump();
            // Single fails unless exactly one preview form is open, and closing it leaves no
            // window behind.
            System.Windows.Forms.Application.OpenForms.OfType<DevExpress.XtraPrinting.Preview.PrintPreviewRibbonFormEx>().Single().Close();
        }

        [Fact]
        public void ProfitAndLossPerPeriodAndAgainstTheBudget()
        {
            _program.Open("Financial", "Profit and Loss");
            var form = _program.Form;

            Assert.Equal(128300m, ReportValue(ReportNode("Sales"), "Balance"));
            Assert.Equal(21000m, ReportValue(ReportNode("Sales"), "January Net Change"));
            // Net income adds Sales and subtracts every other top-level node: in the sample data
            // that comes to 8600.
            var netIncome = form.ManagementReportTree.Nodes.Sum(n => ReportValue(n, "Balance") * (n.GetDisplayText(0) == "Sales" ? 1 : -1));
            Assert.Equal(8600m, netIncome);

            // FindIndex matches on BudgetId and skips items that are not Budget objects.
            form.comboBudget.SelectedIndex = form.comboBudget.Properties.Items.Cast<object>().ToList().FindIndex(b => (b as DataAccess.Budget)?.BudgetId == "BUDGET 2026");
            var rent = ReportNode("Rent Expense").Nodes[0];
            Assert.NotEqual(0m, ReportValue(rent, "Budget"));
            // Variance is budget minus balance, so a row over budget shows a negative variance.
            Assert.Equal(ReportValue(rent, "Budget") - ReportValue(rent, "Balance"), ReportValue(rent, "Variance"));

            // Index 0 takes the budget off before the period options are changed.
            form.comboBudget.SelectedIndex = 0;
            form.cbProfitAndLossDateRangeOption.Checked = true;
            form.comboPeriodType.EditValue = "quarter";
            // Quarter columns appear once the date range option is on and the period type is
            // quarter.
            Assert.Equal(39000m, ReportValue(ReportNode("Sales - Products"), "Quarter 1 Net Change"));
            // The Sales balance stays at 128300 whichever period type is shown.
            Assert.Equal(128300m, ReportValue(ReportNode("Sales"), "Balance"));
            form.cbProfitAndLossDateRangeOption.Checked = false;

            // With unposted entries, a sale posted on 1 December counts in December alone.
            form.checkIncludeUnposted.Checked = true;
            // With unposted entries included, November stays at 0 and all 4300 lands in December.
            Assert.Equal(0m, ReportValue(ReportNode("Sales - Service"), "November Net Change"));
            Assert.Equal(4300m, ReportValue(ReportNode("Sales - Service"), "December Net Change"));
            // The option is turned off at the end, so later facts see posted figures only.
            form.checkIncludeUnposted.Checked = false;
        }

        [Fact]
        public void ProfitAndLossYearTotalsMonthsQuartersAndSubcategories()
        {
            // Builds the report data in memory with no database: a Sales category holding a
            // Services subcategory with one row, and a Products row directly under Sales.
            var year = new DataAccess.ProfitAndLossData().AddYear(2026);
            var sales = year.AddCategory("Sales");
            sales.AddCategory("Services");
            var services = sales.Category("Services");
            var service = services.AddRow("4110", "Service");
            var products = sales.AddRow("4100", "Products");
            // Service gets its month number as the third argument and a running balance of
            // m(m+1)/2, giving 1, 3, 6, 10 and so on. Products gets 100 and a balance of 100 ×
            // month.
            for (short month = 1; month <= 12; month++)
            {
                service.AddPeriodBalance(Enums.ProfitAndLossPeriodType.Month, month, month, month * (month + 1) / 2m);
                products.AddPeriodBalance(Enums.ProfitAndLossPeriodType.Month, month, 100, 100 * month);
            }
            // Totals are worked out only here, so totals are read only after this call.
            sales.UpdateTotals();

            // A quarter's balance is its last month's; cells follow the month numbers.
            Assert.Equal(6m, service.PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, 1).BalanceAmount);
            // Quarter 1 uses March's balances: Service 6 plus Products 300 gives 306.
            Assert.Equal(306m, sales.Totals.PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, 1).BalanceAmount);
            // Cell 4 holds the third argument given for month 4: Service's 4.
            Assert.Equal(4m, service.Node[4]);
            // Services has only the one row, so it also shows 4.
            Assert.Equal(4m, services.Node[4]);
            // Sales adds Products' 100 to Services' 4, giving 104.
            Assert.Equal(104m, sales.Node[4]);
        }

        [Fact]
        public void ProfitAndLossByTwoLevelsNestsThemAndNotesStayOnTheirRow()
        {
            _program.Open("Financial", "Profit and Loss");
            var form = _program.Form;
            var levels = form.CompaniesTree.Nodes.Cast<TreeListNode>().ToList();
            // Checks the first and third entries of the level tree, then calls the handler once to
            // rebuild the report with both.
            levels[0].Checked = true;
            levels[2].Checked = true;
            form.CompaniesTree_AfterCheckNode(form.CompaniesTree, new DevExpress.XtraTreeList.NodeEventArgs(levels[2]));

            // Category, division, department, then the accounts; each level totals its rows.
            var salaries = ReportNode("Salaries Expense");
            var corporate = salaries.Nodes.Cast<TreeListNode>().Single(n => n.GetDisplayText(0) == "Corporate");
            var administration = corporate.Nodes[0];
            Assert.Equal("Administration", administration.GetDisplayText(0));
            Assert.Equal("Salaries - Administration", administration.Nodes[0].GetDisplayText(0));
            // The category balance must equal the sum of its direct child nodes.
            Assert.Equal(ReportValue(salaries, "Balance"), salaries.Nodes.Cast<TreeListNode>().Sum(n => ReportValue(n, "Balance")));
            // Corporate's balance must equal that of the first account under Administration.
            Assert.Equal(ReportValue(administration.Nodes[0], "Balance"), ReportValue(corporate, "Balance"));

            // Two rows with the same caption keep their notes apart.
            var salesDivisions = form.ManagementReportTree.GetNodeList().Where(n => n.GetDisplayText(0) == "Sales Division").ToList();
            // The note is keyed by GetReportRowAccount, not by caption, so the two Sales Division
            // rows get different keys.
            form.DataObject.AddNote("Checked", "Balance", form.GetReportRowAccount(salesDivisions[0]));
            Assert.True(form.DataObject.NoteExists("Balance", form.GetReportRowAccount(salesDivisions[0])));
            Assert.False(form.DataObject.NoteExists("Balance", form.GetReportRowAccount(salesDivisions[1])));
        }

        [Fact]
        public void AgingBucketsOfACustomerAndAVendorOnADate()
        {
            _program.Open("Sales", "Receivables Aged Trial Balance");
            // The aging date is set before reading rows, so buckets are worked out as of that day.
            _program.Form.dateAgingDate.EditValue = new DateTime(2026, 12, 14);
            var customer = TrialBalanceRow("BAKERSEM0001");
            Assert.Equal(2150m, Convert.ToDecimal(customer["Balance"]));
            // The customer's whole 2150 is in column 5, so that one bucket holds the full balance.
            Assert.Equal(2150m, Convert.ToDecimal(customer[5]));
            var table = (DataTable)_program.Form.SmartViewGrid.DataSource;
            // Balances across every customer row add up to 15700.
            Assert.Equal(15700m, table.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["Balance"])));
            // The first child relation holds detail rows, and this customer must have at least
            // one.
            Assert.Contains(table.ChildRelations[0].ChildTable.Rows.Cast<DataRow>(), r => r[0].ToString().Trim() == "BAKERSEM0001");

            _program.Open("Purchasing", "Payables Aged Trial Balance");
            _program.Form.dateAgingDate.EditValue = new DateTime(2026, 12, 14);
            table = (DataTable)_program.Form.SmartViewGrid.DataSource;
            // The vendors' aging buckets follow their id, name and class.
            Assert.Equal(7170m, table.Rows.Cast<DataRow>().Sum(r => r.ItemArray.Skip(4).Sum(v => Convert.ToDecimal(v))));
            Assert.Equal(1250m, TrialBalanceRow("SHORTTER0001").ItemArray.Skip(4).Sum(v => Convert.ToDecimal(v)));
        }

        [Fact]
        public void AccountTransactionsOfAReportRowAndBack()
        {
            _program.Open("Financial", "Balance Sheet");
            var form = _program.Form;
            // The filter SQL bounds the transaction date with yyyyMMdd literals and picks the
            // account by its formatted number.
            var filter = form.DataObject.GetAccountTransactionsFilterSql("000-1100-00", new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            Assert.Contains("svGLTrx.TRXDATE between '20260101' and '20261231'", filter);
            Assert.Contains("ACTNUMST = '000-1100-00'", filter);

            // Column 1 is blank on heading rows, so the first node with text there is an account
            // row.
            var account = form.ManagementReportTree.GetNodeList().First(n => Convert.ToString(n.GetValue(1)).Trim() != string.Empty);
            form.ManagementReportTree.FocusedNode = account;
            // The context-menu handler swaps the report for the transaction grid, limited to the
            // focused row's account.
            form.accountTransactionsToolStripMenuItem_Click(form.accountTransactionsToolStripMenuItem, EventArgs.Empty);
            _program.Pump();
            Assert.True(form.SmartViewGrid.Visible);
            var numbers = _program.Column("Account Number").Distinct().ToList();
            // Every row shown belongs to that single account.
            Assert.Single(numbers);
            Assert.True(form.groupStatus.Visible);

            // Going back brings back the report tree and hides the status group, and the report
            // totals are unchanged.
            form.buttonGoBack_ItemClick(form.buttonGoBack, null);
            Assert.True(form.ManagementReportTree.Visible);
            Assert.False(form.groupStatus.Visible);
            Assert.Equal(181470m, ReportValue(ReportNode("Assets"), "Closing Balance"));
        }
    }
}
