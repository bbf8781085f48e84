/*
 * Uses the shared program fixture to check row work on open lists: server-side filters and their
 * errors, money totals and grouping, calculated fields, selection and copy, zoom and panel
 * visibility. Each fact opens a list and changes it through handlers or grid properties. Before
 * reading results it calls Pump, which also passes on errors from the server. Facts put back
 * filters, groups and panels, so later facts in the collection start from the normal layout.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SmartView.Dialogs;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// Working with the rows: server filters, groups, totals, calculated fields, selection, zoom and panels.
    /// </summary>
    [Collection("Program")]
    public class RowTests
    {
        private readonly ProgramFixture _program;

        public RowTests(ProgramFixture program)
        {
            _program = program;
        }

        [Fact]
        public void AFilterIsAppliedOnTheServer()
        {
            _program.Open("Financial", "Accounts");
            var form = _program.Form;
            form.gridView1.ActiveFilterString = "Contains([Account Description], 'Cash')";
            _program.Pump();
            // The SQL sent last must carry the like clause, which shows the filter ran on the
            // server rather than in the grid.
            Assert.Contains("like '%Cash%'", _program.LastSql);
            // Only 2 of the 22 accounts match Cash.
            Assert.Equal(2, _program.Column("Account Description").Count);

            form.buttonClearFilters_ItemClick(form.buttonClearFilters, null);
            _program.Pump();
            Assert.Equal(22, _program.Column("Account Description").Count);

            // A filter the server refuses empties the grid; Refresh sends it again, and the next
            // filter goes to the server too; clearing it and Refresh bring the list back.
            form.gridView1.ActiveFilterString = "[Account Description] >";
            // The broken filter reaches the server, and the error comes back as an exception from
            // Pump.
            Assert.Throws<Exception>(() => _program.Pump());
            form.buttonRefresh_ItemClick(form.buttonRefresh, null);
            // Refresh sends the same broken filter again, and the server's syntax message comes
            // back in the exception.
            Assert.Contains("Incorrect syntax", Assert.Throws<Exception>(() => _program.Pump()).Message);
            // A valid filter set after the error must still go to the server and return the 2
            // matching rows.
            form.gridView1.ActiveFilterString = "Contains([Account Description], 'Cash')";
            _program.Pump();
            Assert.Contains("like '%Cash%'", _program.LastSql);
            Assert.Equal(2, _program.Column("Account Description").Count);
            form.buttonClearFilters_ItemClick(form.buttonClearFilters, null);
            _program.Pump();
            // Clearing the filter and refreshing must bring the full 22 rows back after the
            // failures.
            form.buttonRefresh_ItemClick(form.buttonRefresh, null);
            _program.Pump();
            Assert.Equal(22, _program.Column("Account Description").Count);
        }

        [Fact]
        public void MoneyColumnsGetTotalsAndGroupSums()
        {
            _program.Open("Sales", "Customers");
            var form = _program.Form;
            var balance = form.gridView1.Columns["Customer Balance"];
            // A money column gets a Sum footer and also a group summary for the same field.
            Assert.Equal(DevExpress.Data.SummaryItemType.Sum, balance.SummaryItem.SummaryType);
            Assert.Contains(form.gridView1.GroupSummary.Cast<DevExpress.XtraGrid.GridGroupSummaryItem>(), item => item.FieldName == "Customer Balance");

            form.gridView1.Columns["Customer Class"].GroupIndex = 0;
            // Setting GroupIndex in code does not run EndGrouping, so the handler is called here
            // to show the groups page.
            form.gridView1_EndGrouping(form.gridView1, EventArgs.Empty);
            Assert.True(form.pageGroups.Visible);
            form.buttonClearGroups_ItemClick(form.buttonClearGroups, null);
            Assert.Equal(0, form.gridView1.GroupCount);
            // Clearing groups hides the page again and leaves no grouped columns.
            Assert.False(form.pageGroups.Visible);
        }

        [Fact]
        public void CalculatedFieldIsComputedAndKeptOnRefresh()
        {
            _program.Open("Financial", "Account Transactions");
            var form = _program.Form;
            var dialog = new CalculatedFieldDialog();
            dialog.txtName.Text = "Net";
            dialog.txtExpression.Text = "[Debit Amount] - [Credit Amount]";
            // The add handler puts an unbound column on the main form's grid from the name and
            // expression.
            dialog.btnAdd_Click(dialog.btnAdd, EventArgs.Empty);
            var view = form.gridView1;
            // Row 0 checks the expression by comparing it with the same subtraction done on the
            // two source cells.
            Assert.Equal(Convert.ToDecimal(view.GetRowCellValue(0, "Debit Amount")) - Convert.ToDecimal(view.GetRowCellValue(0, "Credit Amount")),
                Convert.ToDecimal(view.GetRowCellValue(0, "Net")));

            form.buttonRefresh_ItemClick(form.buttonRefresh, null);
            _program.Pump();
            // The calculated column must still be there after the list reloads on refresh.
            Assert.NotNull(form.gridView1.Columns["Net"]);

            // A real number is a number column with the chosen decimals.
            dialog = new CalculatedFieldDialog();
            dialog.txtName.Text = "Half";
            dialog.txtExpression.Text = "[Debit Amount] / 2";
            // Type index 4 should make a Decimal unbound column with the quantity format at two
            // decimals, QuantityFormats[2].
            dialog.cbType.SelectedIndex = 4;
            dialog.btnAdd_Click(dialog.btnAdd, EventArgs.Empty);
            Assert.Equal(DevExpress.Data.UnboundColumnType.Decimal, form.gridView1.Columns["Half"].UnboundType);
            Assert.Equal(form.DataObject.QuantityFormats[2], form.gridView1.Columns["Half"].DisplayFormat.FormatString);

            // Another list drops it.
            _program.Open("Financial", "Accounts");
            // Opening another list must drop the calculated column.
            Assert.Null(form.gridView1.Columns["Net"]);
        }

        [Fact]
        public void SelectionCopyAndCount()
        {
            _program.Open("Financial", "Accounts");
            var form = _program.Form;
            form.buttonSelectAll_ItemClick(form.buttonSelectAll, EventArgs.Empty);
            // Select all marks all 22 accounts and shows the count in the caption.
            Assert.Equal("22 SELECTED", form.txtSelectedRecords.Caption);
            form.buttonCopy_ItemClick(form.buttonCopy, EventArgs.Empty);
            // Copy puts the selected rows on the clipboard, including an account number.
            Assert.Contains("000-1100-00", Clipboard.GetText());
            form.buttonInvertSelection_ItemClick(form.buttonInvertSelection, null);
            // With every row selected, invert leaves none selected.
            Assert.Equal(0, form.gridView1.SelectedRowsCount);
        }

        [Fact]
        public void ZoomAndPanels()
        {
            _program.Open("Financial", "Accounts");
            var form = _program.Form;
            form.ChangeZoom(150, true);
            Assert.Equal("150%", form.statusZoom.Caption);
            // The row font scales with the zoom: 8.25 × 1.5 = 12.375 at 150%.
            Assert.Equal(12.375f, form.gridView1.Appearance.Row.Font.Size, 2);
            form.buttonZoom100_ItemClick(form.buttonZoom100, null);
            // Zoom 100 sets the font back to 8.25.
            Assert.Equal(8.25f, form.gridView1.Appearance.Row.Font.Size, 2);

            form.checkViewLists.EditValue = false;
            // Turning lists off leaves only Panel2 of the split container, and turning them on
            // shows both panels.
            Assert.Equal(DevExpress.XtraEditors.SplitPanelVisibility.Panel2, form.splitContainerControl2.PanelVisibility);
            form.checkViewLists.EditValue = true;
            Assert.Equal(DevExpress.XtraEditors.SplitPanelVisibility.Both, form.splitContainerControl2.PanelVisibility);

            // Each box shows or hides its own panel.
            _program.Open("Financial", "Account Transactions");
            // Account Transactions has statuses, so hiding columns must leave the status group
            // visible.
            form.checkViewColumns.EditValue = false;
            Assert.False(form.groupColumns.Visible);
            Assert.True(form.groupStatus.Visible);
            form.checkViewColumns.EditValue = true;
            form.checkViewStatus.EditValue = false;
            Assert.False(form.groupStatus.Visible);
            // Hiding the status group also sets its layout row to zero height.
            Assert.Equal(0, form.tableLayoutPanel1.RowStyles[2].Height);
            form.checkViewStatus.EditValue = true;
            Assert.True(form.groupStatus.Visible);

            // On a trial balance the detail columns take the room the columns leave.
            _program.Open("Purchasing", "Payables Aged Trial Balance");
            form.checkViewColumns.EditValue = false;
            // On a trial balance with columns hidden, layout row 1 switches to percent sizing so
            // the detail area takes the space.
            Assert.Equal(SizeType.Percent, form.tableLayoutPanel1.RowStyles[1].SizeType);
            // Columns are shown again so the shared form goes back to its normal layout.
            form.checkViewColumns.EditValue = true;
        }
    }
}
