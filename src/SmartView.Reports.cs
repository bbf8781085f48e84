/*
 * Shows the management reports (balance sheet, profit and loss) in a tree and the receivables and
 * payables trial balances in a grid, and handles the notes and account drill-down on report rows.
 * DisplayReport records the chosen list in _currentSmartList, has DataObject load the field lists,
 * picks the tree or the grid, and then RefreshReport sends the work to the builder for that report
 * type. The builders read the option controls, the ticked fields and the ticked companies or
 * levels. _loadingReport is shared by the load steps and the event handlers, so that programmatic
 * changes don't each rebuild the report. A drill-down saves the report index in _goBackSmartList
 * before switching lists, and going back calls DisplayReport with refresh false.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.Linq;
using SmartView.Dialogs;

namespace SmartView
{
    public partial class SmartView : RibbonForm
    {
        /// <summary>
        /// Option controls that ShowReportOptions shows or hides per report type; the refresh
        /// methods read them when they build the report.
        /// </summary>
        public TableLayoutPanel tableReportOptions;
        public LabelControl labelStartDate;
        public DateEdit dateStartDate;
        public LabelControl labelEndDate;
        public DateEdit dateEndDate;
        public LabelControl labelYear;
        public ComboBoxEdit comboYear;
        public LabelControl labelPeriodType;
        public ComboBoxEdit comboPeriodType;
        public LabelControl labelAgingDate;
        public DateEdit dateAgingDate;
        public CheckEdit checkIncludeZeroBalances;
        public CheckEdit checkIncludeNoActivity;
        public CheckEdit checkIncludeUnposted;
        public CheckEdit checkExcludeFullyPaid;
        public CheckEdit checkExcludeCredits;
        public ComboBoxEdit comboBudget;

        /// <summary>
        /// Id of the list opened for account drill-down; it is looked up with
        /// GetSmartListIndexFromId, and the drill-down does nothing when that returns -1.
        /// </summary>
        private const string AccountTransactionsListId = ".12";

        /// <summary>
        /// Index of the report to return to after a drill-down; -1 means no return is pending, and
        /// buttonGoBack_ItemClick then does nothing.
        /// </summary>
        private int _goBackSmartList = -1;
        /// <summary>
        /// Set while a report or its options are being loaded, so that check and edit-value
        /// handlers fired by those changes don't rebuild the report part way; RefreshReport returns
        /// at once while it is set.
        /// </summary>
        private bool _loadingReport;
        /// <summary>
        /// Hit info from the last mouse-down on the report tree; the context menu and the note
        /// items read its node and column, so they depend on ManagementReportTree_MouseDown having
        /// run first.
        /// </summary>
        private TreeListHitInfo _reportHitInfo;

        /// <summary>
        /// Shows a management report or an aged trial balance picked in the list tree.
        /// </summary>
        /// <param name="smartlistIndex">The index of the report in the list tree.</param>
        /// <param name="refresh">False to show the report as it was left (going back from a drill-down).</param>
        public void DisplayReport(int smartlistIndex, bool refresh)
        {
            var listType = DataObject.GetListType(smartlistIndex);
            // The flag covers the whole setup and is cleared in finally even when a step throws,
            // so the column and option changes below don't each trigger a refresh.
            _loadingReport = true;
            try
            {
                // Notes belong to the report they were added to.
                if (smartlistIndex != _currentSmartList && refresh)
                    DataObject.ClearNotes();

                // Set before the columns load, because RefreshReport and the check handlers read
                // _currentSmartList.
                _currentSmartList = smartlistIndex;
                _itemName = DataObject.GetItemName(smartlistIndex);
                FieldTreeList.OptionsView.ShowAutoFilterRow = false;
                // Fills the option controls on the first call only; later calls return early and
                // keep the user's choices.
                SetDefaultReportOptions();

                switch (listType)
                {
                    case Enums.ListType.BalanceSheet:
                        DataObject.LoadBalanceSheetColumns(FieldTreeList);
                        // Companies and segment levels are reloaded only on a fresh show, so going
                        // back keeps the companies or levels that were ticked.
                        if (refresh)
                            DataObject.LoadCompaniesForBalanceSheet(CompaniesTree);
                        break;
                    case Enums.ListType.ProfitAndLoss:
                        DataObject.LoadProfitAndLossColumns(FieldTreeList);
                        if (refresh)
                            LoadSegmentLevels();
                        break;
                    case Enums.ListType.RmTrialBalance:
                        // Trial balances fill both a header field list and a detail field list;
                        // their companies tree is not loaded.
                        DataObject.LoadReceivablesTrialBalanceColumns(FieldTreeList, DetailFieldTreeList);
                        break;
                    case Enums.ListType.PmTrialBalance:
                        DataObject.LoadPayablesTrialBalanceColumns(FieldTreeList, DetailFieldTreeList);
                        break;
                }

                // Tree reports have no record count, so the caption is blanked; trial balances set
                // it through UpdateRecordCount in RefreshTrialBalance.
                if (IsTreeReport(listType))
                    statusRecords.Caption = string.Empty;
                ManagementReportTree.Visible = IsTreeReport(listType);
                SmartViewGrid.Visible = !IsTreeReport(listType);
                DisplayRibbonForList(listType);

                // Going back keeps the report tree as it was; the field list follows its columns.
                if (!refresh && IsTreeReport(listType))
                {
                    foreach (TreeListNode node in FieldTreeList.Nodes)
                    {
                        // A field is ticked only when the report tree has a visible column with
                        // the same tag; for example tag 3 is ticked when a visible column is
                        // tagged 3.
                        var tag = Convert.ToInt32(node.Tag);
                        node.Checked = ManagementReportTree.Columns.Any(c => Convert.ToInt32(c.Tag) == tag && c.Visible);
                        // Fields tagged 20 or more are hidden unless a budget is chosen; here they
                        // are shown again when the tree still holds such a column, and this loop
                        // never hides them.
                        if (tag >= 20 && ManagementReportTree.Columns.Any(c => Convert.ToInt32(c.Tag) == tag))
                            node.Visible = true;
                    }
                }
            }
            finally
            {
                _loadingReport = false;
            }

            // Runs after the flag is cleared, because RefreshReport returns at once while
            // _loadingReport is set. Grid reports are rebuilt even when going back, while a tree
            // report going back keeps its tree as it was.
            if (refresh || !IsTreeReport(listType))
                RefreshReport();
        }

        /// <summary>
        /// Balance sheets and profit and loss show in the report tree; trial balances in the grid.
        /// </summary>
        public static bool IsTreeReport(Enums.ListType listType)
        {
            return listType == Enums.ListType.BalanceSheet || listType == Enums.ListType.ProfitAndLoss;
        }

        /// <summary>
        /// The options start at the current fiscal year and today's aging date.
        /// </summary>
        public void SetDefaultReportOptions()
        {
            // The filled year combo works as the flag for setup done: once it has items nothing
            // here is reset.
            if (comboYear.Properties.Items.Count > 0)
                return;

            var years = DataObject.FillFiscalYearList();
            foreach (var year in years)
                comboYear.Properties.Items.Add(year);
            int currentYear = DataObject.GetCurrentFiscalYear();
            // If no current fiscal year is found (0), the last year in the list is used; if the
            // list is empty, 0 stays and the dates come from the fiscal-year lookups for 0.
            if (currentYear == 0 && years.Count > 0)
                currentYear = years.Last();
            comboYear.EditValue = currentYear;
            dateStartDate.EditValue = DataObject.GetFiscalYearStartDate(currentYear);
            dateEndDate.EditValue = DataObject.GetFiscalYearEndDate(currentYear);
            dateAgingDate.EditValue = DateTime.Today;
            // Zero balances are included to start with.
            checkIncludeZeroBalances.Checked = true;
            // Period types are added only here and, because of the early return, only once, so the
            // combo doesn't collect duplicates.
            comboPeriodType.Properties.Items.Add("month");
            comboPeriodType.Properties.Items.Add("quarter");
            comboPeriodType.EditValue = "month";
            // The budget list depends on comboYear, so it loads after the year is set.
            LoadBudgetList();
        }

        /// <summary>
        /// Shows the options that the report type uses.
        /// </summary>
        public void ShowReportOptions(Enums.ListType listType)
        {
            // Each control is shown for the report types whose builders read it: start and end
            // dates for the balance sheet, year and period type for profit and loss, and aging
            // date for the trial balances.
            bool balanceSheet = listType == Enums.ListType.BalanceSheet;
            bool profitAndLoss = listType == Enums.ListType.ProfitAndLoss;
            bool trialBalance = listType == Enums.ListType.RmTrialBalance || listType == Enums.ListType.PmTrialBalance;
            labelStartDate.Visible = dateStartDate.Visible = balanceSheet;
            labelEndDate.Visible = dateEndDate.Visible = balanceSheet;
            checkIncludeNoActivity.Visible = balanceSheet;
            labelYear.Visible = comboYear.Visible = profitAndLoss;
            cbProfitAndLossDateRangeOption.Visible = profitAndLoss;
            labelPeriodType.Visible = comboPeriodType.Visible = profitAndLoss;
            // Period type and budget exclude each other: the period type applies only with the
            // date range option ticked, and the budget only without it.
            // ReportOption_EditValueChanged keeps this rule when the option changes.
            comboPeriodType.Enabled = cbProfitAndLossDateRangeOption.Checked;
            checkIncludeZeroBalances.Visible = checkIncludeUnposted.Visible = balanceSheet || profitAndLoss;
            labelAgingDate.Visible = dateAgingDate.Visible = trialBalance;
            checkExcludeFullyPaid.Visible = checkExcludeCredits.Visible = trialBalance;
            // Exclude credits is shown for both trial balances but enabled only for the
            // receivables one.
            checkExcludeCredits.Enabled = listType == Enums.ListType.RmTrialBalance;
            groupCompanies.Visible = balanceSheet || profitAndLoss;
            // One group and CompaniesTree serve both tree reports: companies for the balance sheet
            // and segment levels for profit and loss.
            groupCompanies.Text = profitAndLoss ? "Levels" : "Companies";
            LevelsTreeLevelColumn.Caption = profitAndLoss ? "Level" : "Company";
            groupBudgets.Visible = profitAndLoss;
            comboBudget.Enabled = !cbProfitAndLossDateRangeOption.Checked;
        }

        /// <summary>
        /// The account segments of the current company, to group the profit and loss by.
        /// </summary>
        public void LoadSegmentLevels()
        {
            // Replaces whatever the tree held. Each node shows the trimmed segment name and
            // carries the segment number as its tag, which RefreshProfitAndLoss reads as a level.
            CompaniesTree.Nodes.Clear();
            foreach (var segment in DataObject.GetCurrentCompany().Segments)
            {
                var node = CompaniesTree.AppendNode(new object[] { segment.Name.Trim() }, null);
                node.Tag = (int)segment.Number;
            }
        }

        /// <summary>
        /// The budgets of the chosen year, after an entry for no budget.
        /// </summary>
        public void LoadBudgetList()
        {
            // The (none) entry always sits at index 0, and SelectedIndex 0 below picks it after
            // every reload, so changing the year drops any budget chosen before.
            comboBudget.Properties.Items.Clear();
            comboBudget.Properties.Items.Add("(none)");
            // If the year has no fiscal year record this is null, and only (none) is offered.
            var fiscalYear = DataObject.GetFiscalYear(Convert.ToInt32(comboYear.EditValue));
            if (fiscalYear != null)
            {
                foreach (var budget in fiscalYear.Budgets)
                    comboBudget.Properties.Items.Add(budget);
            }
            comboBudget.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the open report again from its options.
        /// </summary>
        public void RefreshReport()
        {
            // Nothing is built while a load is in progress or before a report has been picked
            // (-1).
            if (_loadingReport || _currentSmartList == -1)
                return;

            // Errors while building are shown through DisplayError rather than thrown, and the
            // cursor is restored in finally either way.
            try
            {
                Cursor = Cursors.WaitCursor;
                switch (DataObject.GetListType(_currentSmartList))
                {
                    case Enums.ListType.BalanceSheet:
                        RefreshBalanceSheet();
                        break;
                    case Enums.ListType.ProfitAndLoss:
                        RefreshProfitAndLoss();
                        break;
                    case Enums.ListType.RmTrialBalance:
                    case Enums.ListType.PmTrialBalance:
                        RefreshTrialBalance();
                        break;
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The report columns ticked in the field list, by tag.
        /// </summary>
        public List<int> GetVisibleReportColumns()
        {
            // Tags come back in field-list node order, and unticked fields are left out.
            return FieldTreeList.Nodes.Cast<TreeListNode>().Where(node => node.Checked).Select(node => Convert.ToInt32(node.Tag)).ToList();
        }

        public void RefreshBalanceSheet()
        {
            DataObject.DisplayBalanceSheet(ManagementReportTree, GetVisibleReportColumns());
            // Company numbers are the ticked nodes' tags as shorts. The list is passed only when
            // more than one company is ticked; with one or none ticked, the overload without
            // companies is used.
            var companyNumbers = CompaniesTree.Nodes.Cast<TreeListNode>().Where(node => node.Checked).Select(node => Convert.ToInt16(node.Tag)).ToList();
            if (companyNumbers.Count > 1)
                DataObject.RefreshBalanceSheet(ManagementReportTree, dateStartDate.DateTime, dateEndDate.DateTime, checkIncludeZeroBalances.Checked,
                    checkIncludeNoActivity.Checked, checkIncludeUnposted.Checked, companyNumbers);
            else
                DataObject.RefreshBalanceSheet(ManagementReportTree, dateStartDate.DateTime, dateEndDate.DateTime, checkIncludeZeroBalances.Checked,
                    checkIncludeNoActivity.Checked, checkIncludeUnposted.Checked);
        }

        public void RefreshProfitAndLoss()
        {
            int year = Convert.ToInt32(comboYear.EditValue);
            // columnVisible is indexed by tag, so every ticked tag must lie between 0 and 28, or
            // an IndexOutOfRangeException is thrown. For example, ticked tags 4 and 26 set
            // columnVisible[4] and columnVisible[26] to true, and all others stay false.
            var columnVisible = new bool[29];
            foreach (var tag in GetVisibleReportColumns())
                columnVisible[tag] = true;
            // Levels are the segment numbers from the ticked level nodes' tags.
            var levels = CompaniesTree.Nodes.Cast<TreeListNode>().Where(node => node.Checked).Select(node => Convert.ToInt32(node.Tag)).ToList();

            // With the date range option ticked, the report is split into periods of the chosen
            // type and no budget is used; otherwise it is built for the year with the chosen
            // budget, if there is one.
            if (cbProfitAndLossDateRangeOption.Checked)
            {
                // The number of periods is derived from the period type text, which is "month" or
                // "quarter".
                short numberOfPeriods = DataObject.GetNumberOfCalendarPeriods(comboPeriodType.Text);
                DataObject.DisplayProfitAndLoss(ManagementReportTree, year, numberOfPeriods, columnVisible);
                DataObject.RefreshProfitAndLoss(ManagementReportTree, year, numberOfPeriods, checkIncludeZeroBalances.Checked, checkIncludeUnposted.Checked, levels);
            }
            else
            {
                string budgetId = GetSelectedBudgetId();
                // An empty budget id means no budget, and DisplayProfitAndLoss is told whether a
                // budget is in use.
                DataObject.DisplayProfitAndLoss(ManagementReportTree, year, columnVisible, budgetId != string.Empty);
                DataObject.RefreshProfitAndLoss(ManagementReportTree, year, checkIncludeZeroBalances.Checked, checkIncludeUnposted.Checked, levels, budgetId);
            }
        }

        /// <summary>
        /// Customers or vendors with their aging buckets in the grid, and their open documents as detail rows.
        /// </summary>
        public void RefreshTrialBalance()
        {
            // Two queries are filled into one DataSet: a header from FieldTreeList and the aging
            // date, and a detail from DetailFieldTreeList with the exclude options. The two tables
            // are linked on the key field, so each header row expands to its documents.
            var listType = DataObject.GetListType(_currentSmartList);
            // The timing covers the queries and the grid setup, and is shown through
            // UpdateStatusTimer.
            var start = DateTime.Now;
            var headerSql = DataObject.GetHeaderTableSql(listType, FieldTreeList, dateAgingDate.DateTime);
            var detailSql = DataObject.GetDetailTableSql(listType, DetailFieldTreeList, dateAgingDate.DateTime, checkExcludeFullyPaid.Checked, checkExcludeCredits.Checked);
            var keyField = DataObject.GetTrialBalanceKeyField(listType);

            var trialBalance = new DataSet();
            // Both adapters use the shared _gridConnection and the configured timeout;
            // SqlDataAdapter.Fill opens a closed connection and closes it again afterward.
            using (var sda = new SqlDataAdapter(headerSql, _gridConnection))
            {
                sda.SelectCommand.CommandTimeout = DataObject.GetCommandTimeout();
                sda.Fill(trialBalance, "Header");
            }
            using (var sda = new SqlDataAdapter(detailSql, _gridConnection))
            {
                sda.SelectCommand.CommandTimeout = DataObject.GetCommandTimeout();
                sda.Fill(trialBalance, "Detail");
            }
            // createConstraints is false, so detail rows whose key has no header row don't throw.
            // The relation name "Documents" matches the grid level added below, and the grid finds
            // the detail rows by that name.
            trialBalance.Relations.Add("Documents", trialBalance.Tables["Header"].Columns[keyField], trialBalance.Tables["Detail"].Columns[keyField], false);

            // Held true while the columns are rebuilt and the filter is set, then cleared at the
            // end.
            _disableFilters = true;
            // Old columns, grouping and levels are cleared, so the previous list's layout doesn't
            // carry over to the new data source.
            gridView1.Columns.Clear();
            gridView1.ClearGrouping();
            SmartViewGrid.LevelTree.Nodes.Clear();
            SmartViewGrid.LevelTree.Nodes.Add("Documents", DetailGridView);
            SmartViewGrid.DataSource = trialBalance.Tables["Header"];
            SmartViewGrid.Views[0].PopulateColumns();
            DetailGridView.Columns.Clear();
            // The detail view's columns are built directly from the detail table.
            DetailGridView.PopulateColumns(trialBalance.Tables["Detail"]);

            // The key field is there to join the documents to their row.
            gridView1.Columns[keyField].Visible = false;
            DetailGridView.Columns[keyField].Visible = false;
            // Formats are applied only after the columns exist, because SetTrialBalanceFormats
            // skips fields that have no matching grid column.
            SetTrialBalanceFormats(gridView1, FieldTreeList);
            SetTrialBalanceFormats(DetailGridView, DetailFieldTreeList);
            // The current filter is applied again to the rebuilt columns.
            gridView1.ActiveFilterString = _currentFilter;
            gridView1.BestFitColumns();
            UpdateRecordCount();
            UpdateStatusTimer(DateTime.Now - start);
            _disableFilters = false;
        }

        /// <summary>
        /// Money columns take their format and a total.
        /// </summary>
        public void SetTrialBalanceFormats(DevExpress.XtraGrid.Views.Grid.GridView view, TreeList columnTree)
        {
            foreach (TreeListNode node in columnTree.Nodes)
            {
                // Each field's tag maps to a column definition; fields with no definition, no
                // format, or no matching grid column are skipped.
                var column = DataObject.GetColumnFromIndex(Convert.ToInt32(node.Tag));
                if (column == null || string.IsNullOrEmpty(column.Format) || view.Columns[column.ColumnName] == null)
                    continue;
                var gridColumn = view.Columns[column.ColumnName];
                // String columns keep their plain text even when they have a format. Only other
                // column types get the numeric format and a footer sum shown in the same format.
                if (gridColumn.ColumnType == typeof(string))
                    continue;
                gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                gridColumn.DisplayFormat.FormatString = column.Format;
                gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                gridColumn.SummaryItem.DisplayFormat = column.Format;
            }
        }

        /// <summary>
        /// Shows or hides report columns as they are ticked in the field list.
        /// </summary>
        public void ReportFieldTreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (_loadingReport || _currentSmartList == -1)
                return;

            var listType = DataObject.GetListType(_currentSmartList);
            if (!IsTreeReport(listType))
                return;

            // Every tree column with the node's tag follows the tick, so one field can show or
            // hide more than one column.
            var tag = Convert.ToInt32(e.Node.Tag);
            foreach (TreeListColumn column in ManagementReportTree.Columns.Where(c => Convert.ToInt32(c.Tag) == tag))
                column.Visible = e.Node.Checked;

            // The totals follow the period columns that are shown.
            if (listType == Enums.ListType.ProfitAndLoss && ReportColumnShown(4, 5) && (!ReportColumnExists(26) || ReportColumnShown(20, 21)))
            {
                // Runs only when tag 4 or 5 is visible and, if a column tagged 26 exists, tag 20
                // or 21 is visible too; in all other cases the balance columns are left as they
                // are.
                DataObject.UpdateBalanceColumns(ManagementReportTree);
            }
            // Column widths are fitted again after the visible set changes.
            ManagementReportTree.BestFitColumns();
        }

        private bool ReportColumnShown(params int[] tags)
        {
            // True when any visible column carries one of the given tags; ReportColumnShown(4, 5)
            // holds when either of them is shown.
            return ManagementReportTree.Columns.Any(c => c.Visible && tags.Contains(Convert.ToInt32(c.Tag)));
        }

        private bool ReportColumnExists(int tag)
        {
            // Counts hidden columns too, unlike ReportColumnShown.
            return ManagementReportTree.Columns.Any(c => Convert.ToInt32(c.Tag) == tag);
        }

        public void ReportDetailFieldTreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // Detail fields are part of the detail SQL, so any tick rebuilds the whole report.
            RefreshReport();
        }

        /// <summary>
        /// One handler serves all option controls: it runs a step for the sender, if one applies,
        /// and then always rebuilds once.
        /// </summary>
        public void ReportOption_EditValueChanged(object sender, EventArgs e)
        {
            if (_loadingReport)
                return;

            if (sender == comboYear)
            {
                // The flag makes any handler fired while the budget combo resets return at once;
                // the single refresh happens at the end of this handler.
                _loadingReport = true;
                LoadBudgetList();
                _loadingReport = false;
            }
            if (sender == cbProfitAndLossDateRangeOption)
            {
                comboPeriodType.Enabled = cbProfitAndLossDateRangeOption.Checked;
                comboBudget.Enabled = !cbProfitAndLossDateRangeOption.Checked;
            }
            if (sender == comboBudget)
            {
                // The budget columns are offered while a budget is chosen.
                bool budget = GetSelectedBudgetId() != string.Empty;
                // The flag keeps the ticks below from running ReportFieldTreeList_AfterCheckNode
                // for each node; the RefreshReport at the end rebuilds once instead.
                _loadingReport = true;
                // With a budget, fields tagged 20 or more are shown: tags 26 and up are ticked and
                // tags 20 to 25 unticked. With no budget, all of them are hidden and unticked.
                foreach (TreeListNode node in FieldTreeList.Nodes.Cast<TreeListNode>().Where(node => Convert.ToInt32(node.Tag) >= 20))
                {
                    node.Visible = budget;
                    node.Checked = budget && Convert.ToInt32(node.Tag) >= 26;
                }
                _loadingReport = false;
            }
            RefreshReport();
        }

        /// <summary>
        /// The chosen budget's id, or an empty id for no budget.
        /// </summary>
        public string GetSelectedBudgetId()
        {
            // With nothing selected, the id is empty and the report uses no budget.
            return comboBudget.SelectedItem == null ? string.Empty : DataObject.GetBudgetIdFromCombobox(comboBudget);
        }

        public void CompaniesTree_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // Ticking a company or a level rebuilds the report.
            RefreshReport();
        }

        #region Notes

        /// <summary>
        /// The account a report row stands for: its account number, or the path of a total or category row.
        /// </summary>
        public string GetReportRowAccount(TreeListNode node)
        {
            // Column 1 holds the account number; a row that has one is keyed by it, trimmed.
            var account = Convert.ToString(node.GetValue(1));
            if (!string.IsNullOrWhiteSpace(account))
                return account.Trim();

            // A total or category row is named by the captions down to it, so its note stays on that one row.
            var path = Convert.ToString(node.GetValue(0));
            // Prepends each ancestor's caption. For example, a row Cash under Current Assets under
            // Assets is keyed "Assets > Current Assets > Cash".
            for (var parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                path = Convert.ToString(parent.GetValue(0)) + " > " + path;
            return path;
        }

        public void ManagementReportTree_MouseDown(object sender, MouseEventArgs e)
        {
            // Saved for the context menu and the note items; a click on a row also focuses that
            // row.
            _reportHitInfo = ManagementReportTree.CalcHitInfo(e.Location);
            if (_reportHitInfo.Node != null)
                ManagementReportTree.FocusedNode = _reportHitInfo.Node;
        }

        public void ManagementReportTree_MouseMove(object sender, MouseEventArgs e)
        {
            var hitInfo = ManagementReportTree.CalcHitInfo(e.Location);
            // A note is keyed by the column caption and the row account. The hint is shown at the
            // cursor over a cell that has a note and hidden everywhere else.
            if (hitInfo.Node != null && hitInfo.Column != null && DataObject.NoteExists(hitInfo.Column.Caption, GetReportRowAccount(hitInfo.Node)))
                toolTipController1.ShowHint(DataObject.GetNote(hitInfo.Column.Caption, GetReportRowAccount(hitInfo.Node)), Cursor.Position);
            else
                toolTipController1.HideHint();
        }

        public void contextMenuManagementReports_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu opens only over a cell with both a row and a column, so the item handlers
            // below can use _reportHitInfo's node and column.
            if (_reportHitInfo == null || _reportHitInfo.Node == null || _reportHitInfo.Column == null)
            {
                e.Cancel = true;
                return;
            }
            var noteExists = DataObject.NoteExists(_reportHitInfo.Column.Caption, GetReportRowAccount(_reportHitInfo.Node));
            addNoteToolStripMenuItem.Enabled = !noteExists;
            editNoteToolStripMenuItem.Enabled = noteExists;
            deleteNoteToolStripMenuItem.Enabled = noteExists;
            // Account transactions are offered only on rows that have an account number, not on
            // total or category rows.
            accountTransactionsToolStripMenuItem.Enabled = !string.IsNullOrWhiteSpace(Convert.ToString(_reportHitInfo.Node.GetValue(1)));
        }

        public void addNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var noteDialog = new NoteDialog(string.Empty);
            // A cancelled dialog or blank text adds nothing; the text is trimmed before it is
            // stored.
            if (noteDialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(noteDialog.txtNote.Text))
                DataObject.AddNote(noteDialog.txtNote.Text.Trim(), _reportHitInfo.Column.Caption, GetReportRowAccount(_reportHitInfo.Node));
        }

        public void editNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var columnName = _reportHitInfo.Column.Caption;
            var account = GetReportRowAccount(_reportHitInfo.Node);
            var noteDialog = new NoteDialog(DataObject.GetNote(columnName, account));
            if (noteDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // An edit deletes the note and then adds it again, so clearing the text in the dialog
            // removes the note.
            DataObject.DeleteNote(columnName, account);
            if (!string.IsNullOrWhiteSpace(noteDialog.txtNote.Text))
                DataObject.AddNote(noteDialog.txtNote.Text.Trim(), columnName, account);
        }

        public void deleteNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataObject.DeleteNote(_reportHitInfo.Column.Caption, GetReportRowAccount(_reportHitInfo.Node));
        }

        #endregion

        #region Drill down

        /// <summary>
        /// The dates a report covers: the balance sheet's dates, or the profit and loss year.
        /// </summary>
        public void GetReportDates(out DateTime startDate, out DateTime endDate)
        {
            // The balance sheet uses its own date boxes. Profit and loss uses January 1 to
            // December 31 of the chosen year when the date range option is ticked, and otherwise
            // that fiscal year's start and end.
            if (DataObject.GetListType(_currentSmartList) == Enums.ListType.BalanceSheet)
            {
                startDate = dateStartDate.DateTime;
                endDate = dateEndDate.DateTime;
                return;
            }

            int year = Convert.ToInt32(comboYear.EditValue);
            if (cbProfitAndLossDateRangeOption.Checked)
            {
                startDate = new DateTime(year, 1, 1);
                endDate = new DateTime(year, 12, 31);
                return;
            }
            startDate = DataObject.GetFiscalYearStartDate(year);
            endDate = DataObject.GetFiscalYearEndDate(year);
        }

        /// <summary>
        /// Opens the account transactions of the report row's account for the report's dates.
        /// </summary>
        public void accountTransactionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The right-clicked row is used, falling back to the focused row when there is no
                // hit node.
                var node = _reportHitInfo != null && _reportHitInfo.Node != null ? _reportHitInfo.Node : ManagementReportTree.FocusedNode;
                // Convert.ToString turns a null cell into an empty string, so the Trim doesn't
                // throw.
                var accountNumber = node == null ? string.Empty : Convert.ToString(node.GetValue(1)).Trim();
                int smartlistIndex = DataObject.GetSmartListIndexFromId(AccountTransactionsListId);
                // Nothing happens on a row without an account, or when the transactions list isn't
                // found.
                if (string.IsNullOrEmpty(accountNumber) || smartlistIndex == -1)
                    return;

                DateTime startDate, endDate;
                GetReportDates(out startDate, out endDate);
                // The filter and the report's index are set before the list changes;
                // buttonGoBack_ItemClick later uses the index to return.
                _gotoFilter = DataObject.GetAccountTransactionsFilterSql(accountNumber, startDate, endDate);
                _goBackSmartList = _currentSmartList;
                DisplaySmartList(smartlistIndex, 0);
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        /// <summary>
        /// Returns from the account transactions to the report as it was left.
        /// </summary>
        public void buttonGoBack_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_goBackSmartList == -1)
                return;

            try
            {
                // The index is taken and reset first, so a return that fails doesn't leave a
                // go-back pending.
                var smartlistIndex = _goBackSmartList;
                _goBackSmartList = -1;
                ClearData();
                DisplayStatusPanel(smartlistIndex);
                // With refresh false, DisplayReport keeps the notes, companies and tree report as
                // they were left, though it still rebuilds a trial balance.
                DisplayReport(smartlistIndex, false);
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        #endregion
    }
}
