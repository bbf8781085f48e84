/*
 * Drives the main form through the shared program fixture to open lists and check the grid, the
 * status bar, the field tree, the status panel and refresh. Every fact opens a list by group and
 * name, then either calls the form's event handlers directly or sets grid properties, and calls
 * Pump before reading results. The fixture and form are shared across the "Program" collection, so
 * facts put back any checks, groups, filters or settings they change. Row counts such as 22
 * accounts and 196 account transactions come from the sample data.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// Opening lists into the grid: the list tree, field list, status panel and refresh.
    /// </summary>
    [Collection("Program")]
    public class ListTests
    {
        /// <summary>
        /// The fixture holds the form, the last SQL sent and helpers that read a whole grid column.
        /// </summary>
        private readonly ProgramFixture _program;

        public ListTests(ProgramFixture program)
        {
            _program = program;
        }

        /// <summary>
        /// Checks the record caption, the timer caption, and that reopening the same list still
        /// shows all its rows.
        /// </summary>
        [Fact]
        public void PickingAListFillsTheGridAndStatusBar()
        {
            _program.Open("Financial", "Accounts");
            Assert.Equal("22 ACCOUNTS", _program.Form.statusRecords.Caption);
            Assert.EndsWith("seconds", _program.Form.statusTimer.Caption);
            Assert.Contains("000-1100-00", _program.Column("Account Number"));

            // The same list picked again shows its rows again.
            _program.Open("Financial", "Accounts");
            // Reopening must not add to or drop rows: the count stays at the 22 the status bar
            // reported.
            Assert.Equal(22, _program.Column("Account Number").Count);

            // A comma decimal symbol with space thousands, as a company's currency setup may give.
            var settings = new[] { "CurrencySymbol", "CurrencySymbolPlacement", "NegativeSymbol", "DecimalSymbol", "ThousandsSymbol" };
            // The current values are read before anything is changed, so the finally block can
            // write each one back in the same order.
            var saved = settings.Select(Classes.ConfigSettings.ReadSetting).ToArray();
            try
            {
                // Each value pairs by index with the settings array above.
                var values = new[] { "€", "1", "1", "3", "1" };
                for (int i = 0; i < settings.Length; i++)
                    ProgramFixture.SetSetting(settings[i], values[i]);
                // Signing in again after the settings are written makes the next list use the new
                // currency setup.
                _program.SignInAsSa();
                _program.Open("Financial", "Account Transactions");
                var debit = _program.Form.gridView1.Columns["Debit Amount"];
                // Scans all 196 account transactions for any debit shown as 1 000,00€, so the fact
                // does not depend on row order.
                Assert.Contains(Enumerable.Range(0, 196), row => _program.Form.gridView1.GetRowCellDisplayText(row, debit) == "1 000,00€");
            }
            finally
            {
                // Settings are restored and the user signs in again even when an assertion fails,
                // so later facts in the shared fixture see the normal formats.
                for (int i = 0; i < settings.Length; i++)
                    ProgramFixture.SetSetting(settings[i], saved[i]);
                _program.SignInAsSa();
            }
        }

        [Fact]
        public void TickingAFieldAddsItsColumn()
        {
            _program.Open("Financial", "Accounts");
            var form = _program.Form;
            // Finds the field by the text in its first tree column; First throws if the list has
            // no such field.
            var node = form.FieldTreeList.Nodes.Cast<TreeListNode>().First(n => n.GetDisplayText(0) == "Account Alias");
            node.Checked = true;
            // Setting Checked in code does not run the handler, so the handler is called here with
            // the changed node.
            form.FieldTreeList_AfterCheckNode(form.FieldTreeList, new NodeEventArgs(node));
            _program.Pump();
            // Ticking adds the column and loads its values for all 22 rows.
            Assert.NotNull(form.gridView1.Columns["Account Alias"]);
            Assert.Equal(22, _program.Column("Account Alias").Count);

            // Unticking, followed by the same handler call, must remove the column again.
            node.Checked = false;
            form.FieldTreeList_AfterCheckNode(form.FieldTreeList, new NodeEventArgs(node));
            _program.Pump();
            Assert.Null(form.gridView1.Columns["Account Alias"]);
        }

        [Fact]
        public void StatusesChooseTheViews()
        {
            _program.Open("Financial", "Account Transactions");
            var form = _program.Form;
            // Account Transactions is expected to show three status nodes.
            Assert.Equal(3, form.treeStatus.Nodes.Count);
            // Replace makes the caption match whether the list name is shown in singular or plural
            // form.
            Assert.Equal("196 ACCOUNT TRANSACTIONS", form.statusRecords.Caption.Replace("TRANSACTION ", "TRANSACTIONS "));

            // Only the work status: the list is queried from the work view.
            form.treeStatus.Nodes[1].CheckState = CheckState.Unchecked;
            // Both nodes are cleared before the handler runs once, so the list is queried only
            // with the final selection.
            form.treeStatus.Nodes[2].CheckState = CheckState.Unchecked;
            form.treeStatus_AfterCheckNode(form.treeStatus, new NodeEventArgs(form.treeStatus.Nodes[2]));
            _program.Pump();
            // With only the first status left, the list shrinks to the 8 rows asserted here.
            Assert.StartsWith("8 ", form.statusRecords.Caption);

            // Both statuses are checked again and the handler is called, so the shared form goes
            // back to all rows before the next list.
            form.treeStatus.Nodes[1].CheckState = CheckState.Checked;
            form.treeStatus.Nodes[2].CheckState = CheckState.Checked;
            form.treeStatus_AfterCheckNode(form.treeStatus, new NodeEventArgs(form.treeStatus.Nodes[2]));
            _program.Pump();

            // A list without statuses closes the panel.
            _program.Open("Financial", "Accounts");
            // Accounts has no statuses, so the group is hidden and its layout row is set to zero
            // height.
            Assert.False(form.groupStatus.Visible);
            Assert.Equal(0, form.tableLayoutPanel1.RowStyles[2].Height);
        }

        [Fact]
        public void RefreshOfAGroupedListKeepsItsSortAndGroups()
        {
            _program.Open("Financial", "Account Transactions");
            var form = _program.Form;
            // Sort and group are set straight on the grid columns, then a refresh reloads the
            // data.
            form.gridView1.Columns["Debit Amount"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            form.gridView1.Columns["Document Status"].GroupIndex = 0;
            form.buttonRefresh_ItemClick(form.buttonRefresh, null);
            _program.Pump();
            Assert.Equal(DevExpress.Data.ColumnSortOrder.Descending, form.gridView1.Columns["Debit Amount"].SortOrder);
            // After refresh the first grouped column is still Document Status, and the groups page
            // stays visible.
            Assert.Equal("Document Status", form.gridView1.GroupedColumns[0].FieldName);
            Assert.True(form.pageGroups.Visible);
            // Groups are cleared at the end, so later facts do not start with a grouped grid.
            form.buttonClearGroups_ItemClick(form.buttonClearGroups, null);
        }

        [Fact]
        public void RefreshKeepsTheSortAndFilter()
        {
            _program.Open("Sales", "Customers");
            var form = _program.Form;
            form.gridView1.Columns["Customer Name"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            // The filter is set as grid filter text; Pump runs before refresh so the filtered load
            // has finished.
            form.gridView1.ActiveFilterString = "StartsWith([Customer Name], 'A')";
            _program.Pump();
            form.buttonRefresh_ItemClick(form.buttonRefresh, null);
            _program.Pump();
            Assert.Equal(DevExpress.Data.ColumnSortOrder.Descending, form.gridView1.Columns["Customer Name"].SortOrder);
            var names = _program.Column("Customer Name");
            // Every name that comes back must still start with A, which shows the filter was sent
            // again on refresh.
            Assert.All(names, n => Assert.StartsWith("A", n));
            // The filter is cleared at the end, and Pump runs again so the shared grid reloads all
            // rows.
            form.gridView1.ActiveFilterString = string.Empty;
            _program.Pump();
        }

        [Fact]
        public void BuilderMultiCompanyAndExtenderListsOpen()
        {
            _program.Open("SmartList Builder", "Customer Balances");
            // The builder list is expected to return 5 rows.
            Assert.StartsWith("5 ", _program.Form.statusRecords.Caption);

            // Debug mode shows each list query: the multi-company list joins both companies.
            _program.Open("SmartList Builder", "Customers - All Companies");
            Assert.StartsWith("8 ", _program.Form.statusRecords.Caption);
            // The query text kept by the fixture must contain union all, in any case.
            Assert.Contains("union all", _program.LastSql, System.StringComparison.OrdinalIgnoreCase);

            _program.Open("Extender", "Service Contracts");
            // Extender lists open through the same tree and are expected to show 3 rows.
            Assert.StartsWith("3 ", _program.Form.statusRecords.Caption);
        }
    }
}
