using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SmartView.Classes;
using SmartView.Connectors;

namespace SmartView
{
    public partial class DataAccess
    {
        /// <summary>
        /// Loads the columns into the balance sheet tree (left panel).
        /// </summary>
        /// <param name="columnTree">A reference to the column tree.</param>
        public void LoadBalanceSheetColumns(TreeList columnTree)
        {
            columnTree.Nodes.Clear();
            columnTree.ClearColumnsFilter();

            // The seven balance-sheet columns use tags 0 to 6, which segment columns at 7 +
            // segment number follow.
            for (int i = 0; i < 7; i++)
                {
                    var node = columnTree.AppendNode(new object[] { GetBalanceSheetColumnName(i) }, null);
                    node.CheckState = GetBalanceSheetDefaultCheckState(i);
                    node.Tag = i;
                }
        }

        /// <summary>
        /// Displays the balance sheet on the main window.
        /// </summary>
        /// <param name="balanceSheetTree">The read-only tree view of the balance sheet.</param>
        /// <param name="visibleColumns">The list of visible columns.</param>
        public void DisplayBalanceSheet(TreeList balanceSheetTree, List<int> visibleColumns)
        {
            var company = GetCurrentCompany();
            balanceSheetTree.OptionsView.ShowRowFooterSummary = true;

            balanceSheetTree.Columns.Clear();
            // Tags 0 to 6 give each balance-sheet column its index, and visibleColumns is matched
            // against those indexes.
            for (int column = 0; column < 7; column++)
                AddTreeListColumn(balanceSheetTree, GetBalanceSheetColumnName(column), GetBalanceSheetColumnType(column), visibleColumns.Contains(column), column);

            // Segment columns are added hidden and exist so segment values can be queried.
            foreach (AccountSegment segment in company.Segments)
                AddTreeListColumn(balanceSheetTree, segment.Name, UnboundColumnType.String, false, 7 + segment.Number);

        }

        /// <summary>
        /// Gets the SQL statement to use as a filter on the transactions query.
        /// </summary>
        /// <param name="accountNumber">The account number to select transactions for.</param>
        /// <param name="startDate">The start date of the range to select.</param>
        /// <param name="endDate">The end date of the range to select.</param>
        /// <returns></returns>
        public string GetAccountTransactionsFilterSql(string accountNumber, DateTime startDate, DateTime endDate)
        {
            // Dates and account number go through SqlHelper formatting before being placed in the
            // filter text. The account is matched through GL00105 by its formatted number.
            return string.Format(
                "svGLTrx.TRXDATE between {0} and {1} and svGLTrx.ACTINDX in (select ACTINDX from GL00105 where ACTNUMST = {2})",
                SqlHelper.FormatDate(startDate),
                SqlHelper.FormatDate(endDate),
                SqlHelper.FormatString(accountNumber));
        }

        /// <summary>
        /// Loads all the additional profit and loss fields (the segments) into the column chooser.
        /// </summary>
        public void LoadAdditionalProfitAndLossFields()
        {
            _gpProfitAndLossData.AddField("Account Alias", "AccountAlias");
        }

        /// <summary>
        /// Displays a category as a node in the read-only tree.
        /// </summary>
        /// <param name="profitAndLossTree">The read-only tree.</param>
        /// <param name="parent">The parent group of this category.</param>
        /// <param name="category">The name of the category to display.</param>
        public void DisplayProfitAndLossCategory(TreeList profitAndLossTree, TreeListNode parent, ProfitAndLossCategory category)
        {
            // The category node is appended even when its children are hidden, so collapsed
            // categories still show their total.
            var node = profitAndLossTree.AppendNode(category.GetNode(), parent);

            // If this category is not visible, don't show the rows
            if (!category.ShowChildren)
                return;

            foreach (ProfitAndLossRow row in category.Rows)
                profitAndLossTree.AppendNode(row.Node, node);

            foreach (ProfitAndLossCategory c in category.Categories)
            {
                // Subcategories are appended after the category's own rows, recursively, so
                // nesting in the tree mirrors the category structure.
                DisplayProfitAndLossCategory(profitAndLossTree, node, c);
            }
        }

        /// <summary>
        /// Displays the profit and loss information in the read-only tree.
        /// </summary>
        /// <param name="profitAndLossTree">The reference to the read-only tree.</param>
        /// <param name="year">The id of the year you wish to display.</param>
        public void DisplayProfitAndLoss(TreeList profitAndLossTree, ProfitAndLossYear year)
        {
            profitAndLossTree.Nodes.Clear();

            foreach (ProfitAndLossCategory parent in year.Categories)
            {
                DisplayProfitAndLossCategory(profitAndLossTree, null, parent);
            }
        }

        /// <summary>
        /// Loads the balances from GP into the profit and loss class, based on the given select sql script.
        /// </summary>
        /// <param name="sqlScript">The sql script that will return the provit and ;oss data.</param>
        /// <param name="fiscalYear">The library fiscal year that we are displaying revenue for</param>
        /// <param name="loadBudgetValues">If true, budgets will be loaded from GP.</param>
        public void LoadProfitAndLoss(string sqlScript, FiscalYear fiscalYear, bool loadBudgetValues)
        {
            // The year is reused if already present, so repeated loads refill the same object
            // rather than adding another.
            var pnlYear = _gpProfitAndLossData.Year(fiscalYear) ?? _gpProfitAndLossData.AddYear(fiscalYear);
            LoadProfitAndLoss(sqlScript, pnlYear, loadBudgetValues);
        }

        /// <summary>
        /// Loads the balances from GP into the profit and loss class, based on the given select sql script.
        /// </summary>
        /// <param name="sqlScript">The sql script that will return the provit and ;oss data.</param>
        /// <param name="calendarYear">The calendar year that we are displaying revenue for</param>
        /// <param name="loadBudgetValues">If true, budgets will be loaded from GP.</param>
        public void LoadProfitAndLoss(string sqlScript, int calendarYear, bool loadBudgetValues)
        {
            var pnlYear = _gpProfitAndLossData.Year(calendarYear) ?? _gpProfitAndLossData.AddYear(calendarYear);
            LoadProfitAndLoss(sqlScript, pnlYear, loadBudgetValues);
        }

        /// <summary>
        /// Loads the balances from GP into the profit and loss class, based on the given select sql script.
        /// </summary>
        /// <param name="sqlScript">The sql script that will return the provit and ;oss data.</param>
        /// <param name="year">The year that we want to load data for</param>
        /// <param name="loadBudgetValues">If true, budgets will be loaded from GP.</param>
        public void LoadProfitAndLoss(string sqlScript, ProfitAndLossYear year, bool loadBudgetValues)
        {
            // Categories are cleared first, so reloading the same year replaces its data instead
            // of appending duplicates.
            year.Categories.Clear(); // Clear any existing categories in this year

            var periodType = Enums.ProfitAndLossPeriodType.Period;
            // Calendar years are split into months, and every other year type uses the fiscal
            // period numbering.
            if (year.Type == Enums.ManagementReportDateType.CalendarYear)
                periodType = Enums.ProfitAndLossPeriodType.Month;

            var balances = new DataTable();
            ProfitAndLossCategory profitAndLossCategory = null;
            using (var adapter = new SqlDataAdapter(sqlScript, _dataConnection))
            {
                adapter.Fill(balances);
            }

            foreach (DataRow row in balances.Rows)
            {
                var catName = row["Category"].ToString().Trim();
                // The category has changed
                if (profitAndLossCategory == null || catName != profitAndLossCategory.Name)
                {
                    // Add the category
                    profitAndLossCategory = year.AddCategory(catName);
                    // Year and default total periods are set before rows are added, so the
                    // category knows its period layout while balances are added.
                    profitAndLossCategory.Year = year;
                    profitAndLossCategory.DefaultTotalPeriods();
                }

                // Add the row
                var acctDesc = row["AccountDesc"].ToString().Trim();
                var acct = row["AccountNumber"].ToString().Trim();
                var pnlRow = profitAndLossCategory.AddRow(acct, acctDesc);
                // The year total is taken from the year-to-date column of the last period, so the
                // script must return Period{n}YTD for n = NumberOfPeriods.
                pnlRow.Balance = decimal.Parse(row[string.Format("Period{0}YTD", year.NumberOfPeriods)].ToString());

                if (loadBudgetValues)
                    pnlRow.BudgetAmount = decimal.Parse(row[string.Format("Budget{0}YTD", year.NumberOfPeriods)].ToString());

                // Periods are numbered from 1 to NumberOfPeriods to match the Period{i} column
                // names.
                for (short i = 1; i <= year.NumberOfPeriods; i++)
                {
                    var balance = decimal.Parse(row[string.Format("Period{0}Balance", i)].ToString());
                    var ytd = decimal.Parse(row[string.Format("Period{0}YTD", i)].ToString());
                    if (loadBudgetValues)
                    {
                        var budgetBalance = decimal.Parse(row[string.Format("Budget{0}Balance", i)].ToString());
                        var budgetYtd = decimal.Parse(row[string.Format("Budget{0}YTD", i)].ToString());
                        pnlRow.AddPeriodBalance(periodType, i, balance, ytd, budgetBalance, budgetYtd);
                    }
                    else
                        pnlRow.AddPeriodBalance(periodType, i, balance, ytd);
                }
            }

            // Totals are computed only after every row of every category has been added.
            foreach (var pnlCategory in year.Categories)
            {
                pnlCategory.UpdateTotals();
            }
        }

        public void UpdateBalanceColumns(TreeList profitAndLossTree, TreeListNode profitAndLossTreeNode)
        {
            // Values are recomputed for each child from its own visible columns, then the method
            // recurses. Every descendant's totals columns are therefore rewritten, not only the
            // direct children.
            foreach (TreeListNode childNode in profitAndLossTreeNode.Nodes)
            {
                decimal calcBalance = 0;
                decimal calcBudget = 0;

                // Only visible columns count. Hiding a period column changes the computed balance
                // and budget.
                foreach (TreeListColumn posColumn in profitAndLossTree.Columns)
                    {
                        if (posColumn.Visible)
                        {
                            // GetValue must not return null for a visible column with a numeric
                            // tag. Otherwise ToString or decimal.Parse throws.
                            string value = childNode.GetValue(posColumn).ToString();
                            switch (int.Parse(posColumn.Tag.ToString()))
                            {
                                // Net change columns (tag 5) are summed. Period balance columns
                                // (tag 4) overwrite, so the last visible balance wins. If both
                                // kinds are visible, the result depends on which comes last in
                                // column order: for example, net changes 10, 20 followed by
                                // balance 30 give 30.
                                case 5: calcBalance += decimal.Parse(value);
                                    break;
                                case 4: calcBalance = decimal.Parse(value);
                                    break;
                                // Budget columns follow the same rule: tag 20 sums net changes and
                                // tag 21 takes the last visible period balance.
                                case 20: calcBudget += decimal.Parse(value);
                                    break;
                                case 21: calcBudget = decimal.Parse(value);
                                    break;
                            }
                        }
                    }

                foreach (TreeListColumn posColumn in profitAndLossTree.Columns)
                {
                    if (int.Parse(posColumn.Tag.ToString()) == 3) childNode.SetValue(posColumn, calcBalance);
                    if (int.Parse(posColumn.Tag.ToString()) == 26) childNode.SetValue(posColumn, calcBudget);
                    // Variance is budget minus balance, and variance % is that divided by budget.
                    // For example, balance 150 and budget 200 give 50 and 0.25. A zero budget
                    // gives 0.
                    if (int.Parse(posColumn.Tag.ToString()) == 27) childNode.SetValue(posColumn, calcBudget - calcBalance);
                    if (int.Parse(posColumn.Tag.ToString()) == 28) 
                    {
                        if (calcBudget == 0) childNode.SetValue(posColumn, 0); else
                        childNode.SetValue(posColumn, (calcBudget - calcBalance) / calcBudget);
                    }
                }

                if (childNode.HasChildren)
                    UpdateBalanceColumns(profitAndLossTree, childNode);
            }
        }

        public void UpdateBalanceColumns(TreeList profitAndLossTree)
        {
            // BeginUpdate and EndUpdate bracket the walk so the tree repaints once, not after each
            // SetValue.
            profitAndLossTree.BeginUpdate();
            foreach (TreeListNode node in profitAndLossTree.Nodes)
            {
                UpdateBalanceColumns(profitAndLossTree, node);
            }
            profitAndLossTree.EndUpdate();
        }

        /// <summary>
        /// Gets the number of monthly periods in the year.
        /// </summary>
        /// <param name="periodType">The type of period ('month', or 'quarter').</param>
        /// <returns>The number of periods in the year.</returns>
        public short GetNumberOfCalendarPeriods(string periodType)
        {
            switch (periodType)
            {
                case "month": return 12;
                case "quarter": return 4;
                default: return 0;
            }
        }

        /// <summary>
        /// Loads the list of companies associated with the profit and loss report.
        /// </summary>
        /// <param name="companyTree">The read-only tree used to display companies.</param>
        public void LoadCompaniesForProfitAndLoss(TreeList companyTree)
        {
            // Clear the tree just in case
            companyTree.Nodes.Clear();

            // Go through list of companies
            foreach (Company comp in _companies)
            {
                var node = companyTree.AppendNode(new object[] { comp.Name }, null);
                node.Tag = comp.Number;
                // Only the current company starts checked.
                node.CheckState = comp.Number == CurrentCompanyNumber ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Returns the names of the standard columns for the profit and loss report, by index.
        /// </summary>
        /// <param name="columnNumber">The index to return the name for.</param>
        /// <returns>The name of the standard column.</returns>
        public string GetProfitAndLossColumnName(int columnNumber)
        {
            switch (columnNumber)
            {
                case 0: return "Account Name";
                case 1: return "Account Number";
                case 2: return "Account Alias";
                case 3: return "Balance";
                case 4: return "Period Balances";
                case 5: return "Period Net Change";
                case 20: return "Budget Net Change";
                case 21: return "Budget Period Balance";
                case 22: return "Net Change Variance";
                case 23: return "Net Change Variance %";
                case 24: return "Balance Variance";
                case 25: return "Balance Variance %";
                case 26: return "Budget";
                case 27: return "Variance";
                case 28: return "Variance %";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Gets the default check state for a given profit and loss column.
        /// </summary>
        /// <param name="columnNumber">The index of the column to check.</param>
        /// <returns>The default check state for the requested column.</returns>
        public CheckState GetProfitAndLossDefaultCheckState(int columnNumber)
        {
            switch (columnNumber)
            {
                case 0:
                case 3:
                case 5:
                    return CheckState.Checked;
                default:
                    return CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Gets the type for the given profit and loss column (for proper formatting of columns).
        /// </summary>
        /// <param name="columnNumber">The index of the column to check.</param>
        /// <returns>The type for the given column (for proper formatting of columns).</returns>
        public UnboundColumnType GetProfitAndLossColumnType(int columnNumber)
        {
            switch (columnNumber)
            {
                case 3:
                case 4:
                case 5:
                    return UnboundColumnType.Decimal;
                default: return UnboundColumnType.String;
            }
        }

        /// <summary>
        /// Loads the columns into the profit and loss tree (left panel).
        /// </summary>
        /// <param name="columnTree">A reference to the column tree.</param>
        public void LoadProfitAndLossColumns(TreeList columnTree)
        {
            columnTree.Nodes.Clear();
            columnTree.ClearColumnsFilter();

            // Standard columns are tags 0 to 5, and the tag stores the column index used by the
            // name and check-state lookups.
            for (int i = 0; i <= 5; i++)
            {
                var node = columnTree.AppendNode(new object[] { GetProfitAndLossColumnName(i) }, null);
                node.CheckState = GetProfitAndLossDefaultCheckState(i);
                node.Tag = i;
            }

            // Budget columns 20 to 28 are added hidden and unchecked, so they exist for lookup by
            // tag but are not offered until budgets are shown.
            for (int i = 20; i <= 28; i++)
            {
                var node = columnTree.AppendNode(new object[] { GetProfitAndLossColumnName(i) }, null);
                node.CheckState = CheckState.Unchecked;
                node.Visible = false;
                node.Tag = i;    
            }
        }


        /// <summary>
        /// Gets from the current company a list of all the possible descriptions for a given segment.
        /// </summary>
        /// <param name="segmentNumber">The segment to return the values for.</param>
        /// <returns>List of segment descriptions.</returns>
        public List<string> GetSegmentValueDescriptions(short segmentNumber)
        {
            var currentCompany = GetCurrentCompany();
            return (from acctSegment in currentCompany.Segments
                where acctSegment.Number == segmentNumber
                from acctSegValue in acctSegment.SegmentValues
                select acctSegValue.Description).ToList();
        }

        /// <summary>
        /// Gets the account segment number from a field name.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>The account segment number of the given field name, or 0 if it was not found.</returns>
        public short GetSegmentNumber(string fieldName)
        {
            var currentCompany = GetCurrentCompany();

            // FirstOrDefault returns 0 when no segment has this name, which callers treat as not
            // found.
            return (from acctSegment in currentCompany.Segments
                where acctSegment.Name == fieldName
                select acctSegment.Number).FirstOrDefault();
        }

        /// <summary>
        /// Loads the profit and loss balances from Microsoft Dynamics GP using a script and displays it in the profit
        /// and loss tree.
        /// </summary>
        /// <param name="profitAndLossTree">The read-only tree for the P&L on the main screen.</param>
        /// <param name="sqlScript">The script to run in order to return the profit and loss data.</param>
        /// <param name="numberOfPeriods">The number of periods in the given year (4 or 12).</param>
        /// <param name="groupByLevels">Whether or not to group by a given segment.</param>
        /// <param name="displayBudget">if set to <c>true</c> [display budget].</param>
        public void RefreshProfitAndLoss(TreeList profitAndLossTree, string sqlScript, short numberOfPeriods, List<int> groupByLevels, bool displayBudget)
        {
            var company = GetCurrentCompany();

            // Empty all the existing nodes
            profitAndLossTree.Nodes.Clear();
            profitAndLossTree.Refresh();
            profitAndLossTree.BeginUpdate();

            // Prepare variables to handle the group by
            TreeListNode currentCategory = null;
            // Segment arrays are indexed by segment number starting at 1, so slot 0 is never used
            // and the size is NumberOfSegments + 1.
            var currentSegment = new TreeListNode[company.NumberOfSegments + 1];

            var previousCategory = string.Empty;
            var previousSegments = new string[company.NumberOfSegments + 1];

            // Highest number
            int groupByHighest = 0;
            foreach (var i in groupByLevels)
            {
                currentSegment[i] = null;
                groupByHighest = i;
            }

            // Now loop through all the profit and loss data
            var profitAndLossReport = new DataTable();
            using (var adapter = new SqlDataAdapter(sqlScript, _dataConnection))
            {
                adapter.Fill(profitAndLossReport);
            }
            foreach (DataRow row in profitAndLossReport.Rows)
            {
                string category = row["Category"].ToString().Trim();
                string description = row["AccountDesc"].ToString().Trim();
                string number = row["AccountNumber"].ToString().Trim();
                string alias = row["AccountAlias"].ToString().Trim();

                var segments = new string[company.NumberOfSegments + 1];
                for (int s = 1; s <= company.NumberOfSegments; s++)
                {
                    segments[s] = row[string.Format("Segment{0}_Desc", s)].ToString().Trim();
                }

                decimal budget = 0;
                decimal budgetVariance = 0;
                decimal budgetPercentVariance = 0;
                // decimal.Parse throws on an empty or non-numeric cell, so the script must return
                // a number, not NULL, for every Period and Budget column read here.
                var ytdBalance = decimal.Parse(row[string.Format("Period{0}YTD", numberOfPeriods)].ToString());
                if (displayBudget)
                {
                    budget = decimal.Parse(row[string.Format("Budget{0}YTD", numberOfPeriods)].ToString());
                    // Variance here is budget minus actual, and the percentage is that divided by
                    // budget. For example, budget 200 and actual 150 give 50 and 0.25. A zero
                    // budget yields 0 rather than dividing by zero.
                    budgetVariance = budget - ytdBalance;
                    if (budget == 0)
                        budgetPercentVariance = 0;
                    else
                        budgetPercentVariance = budgetVariance / budget;
                }

                var balances = new decimal[numberOfPeriods];
                var ytdBalances = new decimal[numberOfPeriods];

                var budgetBalances = new decimal[numberOfPeriods];
                var ytdBudgetBalances = new decimal[numberOfPeriods];
                var budgetBalancesVariance = new decimal[numberOfPeriods];
                var ytdBudgetBalancesVariance = new decimal[numberOfPeriods];
                var budgetBalancesPercentVariance = new decimal[numberOfPeriods];
                var ytdBudgetBalancesPercentVariance = new decimal[numberOfPeriods];

                for (int i = 0; i < numberOfPeriods; i++)
                {
                    balances[i] = decimal.Parse(row[string.Format("Period{0}Balance", i + 1)].ToString());
                    ytdBalances[i] = decimal.Parse(row[string.Format("Period{0}YTD", i + 1)].ToString());
                    if (displayBudget)
                    {
                        budgetBalances[i] = decimal.Parse(row[string.Format("Budget{0}Balance", i + 1)].ToString());
                        ytdBudgetBalances[i] = decimal.Parse(row[string.Format("Budget{0}YTD", i + 1)].ToString());
                        // The same budget-minus-actual rule is applied per period, once for net
                        // change and once for year-to-date. A zero budget again gives a 0
                        // percentage.
                        budgetBalancesVariance[i] = budgetBalances[i] - balances[i];
                        ytdBudgetBalancesVariance[i] = ytdBudgetBalances[i] - ytdBalances[i];
                        if (budgetBalances[i] == 0)
                            budgetBalancesPercentVariance[i] = 0;
                        else
                            budgetBalancesPercentVariance[i] = budgetBalancesVariance[i] / budgetBalances[i];
                        if (ytdBudgetBalances[i] == 0)
                            ytdBudgetBalancesPercentVariance[i] = 0;
                        else
                            ytdBudgetBalancesPercentVariance[i] = ytdBudgetBalancesVariance[i] / ytdBudgetBalances[i];
                    }
                }


                // Add the category node if changed
                if (category != previousCategory)
                {
                    currentCategory = profitAndLossTree.AppendNode(new object[] { category }, null);
                    // Set the tag for the node
                    currentCategory.Tag = "Category";

                    // Update the previous category
                    previousCategory = category;
                    // We are in a new category so the segments must be reset
                    foreach (var i in groupByLevels)
                    {
                        previousSegments[i] = string.Empty;
                        currentSegment[i] = null;
                    }
                }

                var groupParent = currentCategory;
                var groupChanged = false;
                foreach (var s in groupByLevels)
                {
                    // A group node is only created when the description changes from the previous
                    // row, or when a level above it changed, so rows must also be ordered by
                    // segment within a category.
                    if (groupChanged || segments[s] != previousSegments[s])
                    {
                        // Each group node hangs under the previous group level's node, the first
                        // level under the category.
                        currentSegment[s] = profitAndLossTree.AppendNode(new object[] { segments[s] }, groupParent);

                        // Set the tag for the node
                        currentSegment[s].Tag = segments[s];

                        previousSegments[s] = segments[s];
                        groupChanged = true;
                    }
                    groupParent = currentSegment[s];
                }

                // Without a budget each period has two values (net change and balance) and one
                // total (balance). With a budget each period gets six more, and the totals gain
                // budget, variance and variance %. That gives 8 per period and 4 totals.
                int increment = 2;
                int segmentIncrement = 1;
                if (displayBudget)
                {
                    increment += 6;
                    segmentIncrement += 3;
                }


                // Now we add the values, first the account name, number, and alias
                var values = new object[numberOfPeriods * increment + company.NumberOfSegments + segmentIncrement + 3];
                values[0] = description;
                values[1] = number;
                values[2] = alias;
                    
                for (int i = 0; i < numberOfPeriods; i++)
                    {
                        // Period net change goes in the first slot and the year-to-date balance in
                        // the second. This matches the "Net Change" then "Balance" column order
                        // per period.
                        values[i * increment + 3] = balances[i];
                        values[i * increment + 4] = ytdBalances[i];
                        // The literal 8 equals `increment` whenever this branch runs, so the
                        // budget values follow the period's two balances. For period i = 0 they
                        // fill 5..10, and for i = 1 they fill 13..18.
                        if (displayBudget)
                        {
                            values[i * 8 + 5] = budgetBalances[i];
                            values[i * 8 + 6] = budgetBalancesVariance[i];
                            values[i * 8 + 7] = budgetBalancesPercentVariance[i];
                            values[i * 8 + 8] = ytdBudgetBalances[i];
                            values[i * 8 + 9] = ytdBudgetBalancesVariance[i];
                            values[i * 8 + 10] = ytdBudgetBalancesPercentVariance[i];
                        }
                    }

                    // Set the final balances
                    values[numberOfPeriods * increment + 3] = ytdBalance;
                    if (displayBudget)
                    {
                        values[numberOfPeriods * increment + 4] = budget;
                        values[numberOfPeriods * increment + 5] = budgetVariance;
                        values[numberOfPeriods * increment + 6] = budgetPercentVariance;
                    }

                // Now set the segment description to the global values so they can be queried
                    for (int s = 1; s <= company.NumberOfSegments; s++)
                    {
                        // Segments are numbered from 1, so the first segment lands right after the
                        // last total slot.
                        values[numberOfPeriods * increment + segmentIncrement + s + 2] = segments[s];
                    }

                // Finally add the row
                if (groupByHighest != 0 && currentSegment[groupByHighest] != null)
                    profitAndLossTree.AppendNode(values, currentSegment[groupByHighest]);
                else
                    profitAndLossTree.AppendNode(values, currentCategory);
            }

            // The header nodes are updated after all accounts are appended, so any totals they
            // show include every row.
            UpdateHeaderNodes(profitAndLossTree);

            // Adjust all the nodes to the display differently
            profitAndLossTree.ExpandAll();
            profitAndLossTree.BestFitColumns();
            profitAndLossTree.EndUpdate();
        }

        /// <summary>
        /// Loads the profit and loss balances from Microsoft Dynamics GP and displays it in the profit and loss tree (middle panel).
        /// </summary>
        /// <param name="profitAndLossTree">The read-only tree for the profit and loss.</param>
        /// <param name="year">The year of the balance to return.</param>
        /// <param name="includeZeroBalances">If true, then accounts with balances of zero will be returned as well.</param>
        /// <param name="includeUnposted">If true, unposted transactions will be retreived as well.</param>
        /// <param name="groupByLevels">Whether or not there is any group by.</param>
        /// <param name="budgetId">the id of the selected budget.</param>
        public void RefreshProfitAndLoss(TreeList profitAndLossTree, int year, bool includeZeroBalances, bool includeUnposted, List<int> groupByLevels, string budgetId)
        {
            var currentCompany = GetCurrentCompany();

            var fiscalYear = GetFiscalYear(year);
            var periodStartDates = new DateTime[fiscalYear.NumberOfPeriods];
            for (short i = 0; i < fiscalYear.NumberOfPeriods; i++)
            {
                periodStartDates[i] = fiscalYear.FiscalPeriods[i].StartDate;
            }

            string sqlScript = ProfitAndLoss.GetProfitAndLossSql(currentCompany.NumberOfSegments, periodStartDates, fiscalYear.EndDate, includeZeroBalances, includeUnposted, budgetId, groupByLevels);

            // An empty script means there is nothing to run, and the tree is left as it was.
            if (sqlScript == string.Empty)
                return;

            // Budget columns are requested only when a budget id was chosen.
            RefreshProfitAndLoss(profitAndLossTree, sqlScript, fiscalYear.NumberOfPeriods, groupByLevels, budgetId != string.Empty);
        }

        /// <summary>
        /// Loads the profit and loss balances from Microsoft Dynamics GP and displays it in the profit and loss tree (middle panel).
        /// </summary>
        /// <param name="profitAndLossTree">The read-only tree for the profit and loss.</param>
        /// <param name="year">The year of the balance to return.</param>
        /// <param name="numberOfPeriods">The number of accounting periods to display.</param>
        /// <param name="includeZeroBalances">If true, then accounts with balances of zero will be returned as well.</param>
        /// <param name="includeUnposted">If true, unposted transactions will be retreived as well.</param>
        /// <param name="groupByLevels">Whether or not there is any group by.</param>
        public void RefreshProfitAndLoss(TreeList profitAndLossTree, int year, short numberOfPeriods, bool includeZeroBalances, bool includeUnposted, List<int> groupByLevels)
        {
            var currentCompany = GetCurrentCompany();

            var lastDate = new DateTime(year, 12, 31);
            var periodStartDates = new DateTime[numberOfPeriods];
            for (short i = 0; i < numberOfPeriods; i++)
            {
                // Start months are spread evenly across the calendar year. With 4 periods they are
                // 1, 4, 7 and 10, and with 12 they are 1 to 12. numberOfPeriods of 0 divides by
                // zero, and one that does not divide 12 leaves the last months out.
                periodStartDates[i] = new DateTime(year, ((12 / numberOfPeriods) * i) + 1, 1);
            }

            // Determine the SQL Statement to run
            string sqlScript = ProfitAndLoss.GetProfitAndLossSql(currentCompany.NumberOfSegments, periodStartDates, lastDate, includeZeroBalances, includeUnposted, string.Empty, groupByLevels);

            if (sqlScript == string.Empty)
                return;

            RefreshProfitAndLoss(profitAndLossTree, sqlScript, numberOfPeriods, groupByLevels, false);
        }

        /// <summary>
        /// Displays the profit and loss in a tree view, with the columns as defined by the user.
        /// </summary>
        /// <param name="profitAndLossTree">The read-only tree where the balances are displayed.</param>
        /// <param name="year">The year of the fiscal periods we want to display.</param>
        /// <param name="columnVisible">Whether or not the columns are visible.</param>
        /// <param name="displayBudgets">if set to <c>true</c> then budgets will be displayed.</param>
        public void DisplayProfitAndLoss(TreeList profitAndLossTree, int year, bool[] columnVisible, bool displayBudgets)
        {
            var company = GetCurrentCompany();
            profitAndLossTree.Columns.Clear();
            profitAndLossTree.OptionsView.ShowRowFooterSummary = true;

            // Set the standard columns
            AddTreeListColumn(profitAndLossTree, GetProfitAndLossColumnName(0), GetProfitAndLossColumnType(0), columnVisible[0], 0);
            AddTreeListColumn(profitAndLossTree, GetProfitAndLossColumnName(1), GetProfitAndLossColumnType(1), columnVisible[1], 1);
            AddTreeListColumn(profitAndLossTree, GetProfitAndLossColumnName(2), GetProfitAndLossColumnType(2), columnVisible[2], 2);

            // Set the period columns
            var fiscalYear = GetFiscalYear(year);
            // LoadFiscalPeriods is called when the year has no periods. The loop below still
            // iterates the fiscalYear object fetched before that call.
            if (fiscalYear.NumberOfPeriods == 0)
                LoadFiscalPeriods(year);

            foreach (var period in fiscalYear.FiscalPeriods)
            {
                // The per-period column order here (net change, balance, then six budget columns)
                // is what the values array in RefreshProfitAndLoss fills by position.
                AddTreeListColumn(profitAndLossTree, string.Format("{0} Net Change", period.PeriodName), UnboundColumnType.Decimal, columnVisible[5], 5);
                AddTreeListColumn(profitAndLossTree, string.Format("{0} Balance", period.PeriodName), UnboundColumnType.Decimal, columnVisible[4], 4);
                if (displayBudgets)
                { 
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Net Change Budget", period.PeriodName), UnboundColumnType.Decimal, columnVisible[20], 20);
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Net Change Variance", period.PeriodName), UnboundColumnType.Decimal, columnVisible[22], 22);
                    // Percentage columns use the format selected by VariancePercentageDecimals, so
                    // that index must be within PercentFormats.
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Net Change Variance %", period.PeriodName), UnboundColumnType.Decimal, columnVisible[23], 23, PercentFormats[VariancePercentageDecimals]);
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Balance Budget", period.PeriodName), UnboundColumnType.Decimal, columnVisible[21], 21);
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Balance Variance", period.PeriodName), UnboundColumnType.Decimal, columnVisible[24], 24);
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Balance Variance %", period.PeriodName), UnboundColumnType.Decimal, columnVisible[25], 25, PercentFormats[VariancePercentageDecimals]);
                }
            }

            // The totals follow all period columns, in the same order the values array stores
            // them.
            AddTreeListColumn(profitAndLossTree, "Balance", UnboundColumnType.Decimal, columnVisible[3], 3);
            if (displayBudgets)
            {
                AddTreeListColumn(profitAndLossTree, "Budget", UnboundColumnType.Decimal, columnVisible[26], 26);
                AddTreeListColumn(profitAndLossTree, "Variance", UnboundColumnType.Decimal, columnVisible[27], 27);
                AddTreeListColumn(profitAndLossTree, "Variance %", UnboundColumnType.Decimal, columnVisible[28], 28, PercentFormats[VariancePercentageDecimals]);
            }

            // Set the segment columns
            foreach (AccountSegment segment in company.Segments)
                AddTreeListColumn(profitAndLossTree, segment.Name, UnboundColumnType.String, false, 7 + segment.Number);
        }

        /// <summary>
        /// Displays the profit and loss in a tree view, with the columns as defined by the user.
        /// </summary>
        /// <param name="profitAndLossTree">The read-only tree where the balances are displayed.</param>
        /// <param name="year">The year of the fiscal periods we want to display.</param>
        /// <param name="numberOfPeriods">The number of accounting periods.  This is entered as a number, not as the value (for instance, 4 for quarterly).</param>
        /// <param name="columnVisible">Whether or not the columns are visible.</param>
        public void DisplayProfitAndLoss(TreeList profitAndLossTree, int year, short numberOfPeriods, bool[] columnVisible)
        {
            var company = GetCurrentCompany();
            profitAndLossTree.Columns.Clear();
            profitAndLossTree.OptionsView.ShowRowFooterSummary = true;

            // Set the standard columns
            AddTreeListColumn(profitAndLossTree, GetProfitAndLossColumnName(0), GetProfitAndLossColumnType(0), columnVisible[0], 0);
            AddTreeListColumn(profitAndLossTree, GetProfitAndLossColumnName(1), GetProfitAndLossColumnType(1), columnVisible[1], 1);
            AddTreeListColumn(profitAndLossTree, GetProfitAndLossColumnName(2), GetProfitAndLossColumnType(2), columnVisible[2], 2);

            // Set the period columns
            if (numberOfPeriods == 4) 
            {
                // Quarterly
                for (short i = 1; i <= 4; i++)
                {
                    AddTreeListColumn(profitAndLossTree, string.Format("Quarter {0} Net Change", i), UnboundColumnType.Decimal, columnVisible[5], 5);
                    AddTreeListColumn(profitAndLossTree, string.Format("Quarter {0} Balance", i), UnboundColumnType.Decimal, columnVisible[4], 4);
                }
            }
            else if (numberOfPeriods == 12) 
            {
                // A new DateTimeFormatInfo is culture-invariant, so month names are in English
                // regardless of the user's culture.
                var monthformat = new System.Globalization.DateTimeFormatInfo();
                for (short i = 1; i <= 12; i++)
                {
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Net Change", monthformat.GetMonthName(i)), UnboundColumnType.Decimal, columnVisible[5], 5);
                    AddTreeListColumn(profitAndLossTree, string.Format("{0} Balance", monthformat.GetMonthName(i)), UnboundColumnType.Decimal, columnVisible[4], 4);
                }
            }

            // The year total uses tag 3 and shows while that column is ticked.
            AddTreeListColumn(profitAndLossTree, "Balance", UnboundColumnType.Decimal, columnVisible[3], 3);


            // Set the segment columns
            foreach (AccountSegment segment in company.Segments)
            {
                AddTreeListColumn(profitAndLossTree, segment.Name, UnboundColumnType.String, false, 7 + segment.Number);
            }
        }

        /// <summary>
        /// Gets the selected budget number from the combo box.
        /// </summary>
        /// <param name="budgetList">The combo box with the budget list.</param>
        /// <returns></returns>
        public string GetBudgetIdFromCombobox(ComboBoxEdit budgetList)
        {
            // A string item is the placeholder entry meaning no budget. The empty id returned
            // turns budget display off in RefreshProfitAndLoss.
            if (budgetList.SelectedItem is string)
                return string.Empty;
            return ((Budget)budgetList.SelectedItem).BudgetId;
        }

        /// <summary>
        /// Loads the list of available budgets.
        /// </summary>
        public void LoadBudgets()
        {
            var budgets = new DataTable();
            // Budgets for years with no matching fiscal year are skipped below.
            using (var adapter = new SqlDataAdapter("select YEAR1, rtrim(BUDGETID) as BudgetId, rtrim(BUDCOMNT) as Description from GL00200 where Based_On = 1", _dataConnection))
            {
                adapter.Fill(budgets);
            }

            foreach (DataRow row in budgets.Rows)
            {
                // short.Parse throws if YEAR1 is not a number within the short range.
                var year = short.Parse(row["YEAR1"].ToString());
                var yearValue = GetFiscalYear(year);
                if (yearValue != null)
                {
                    var budgetId = row["BudgetId"].ToString();
                    var description = row["Description"].ToString();
                    yearValue.AddBudget(budgetId, description);
                }
            }
        }

        /// <summary>
        /// Gets the number of budgets for a given year.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <returns>Number of budgets for the given year.</returns>
        public int GetNumberOfBudgets(short year)
        {
            var yearValue = GetFiscalYear(year);
            // An unknown year counts as having no budgets, not as an error.
            if (yearValue == null)
                return 0;
            return yearValue.NumberOfBudgets;
        }

        /// <summary>
        /// Gets the list type for the given row.
        /// </summary>
        /// <param name="smartlistIndex">The index of the row.</param>
        /// <returns>The type of the row.</returns>
        public Enums.ListType GetListType(int smartlistIndex)
        {
            // Index -1 is the not-a-list case and is reported as a plain SmartList, without
            // touching _smartLists.
            if (smartlistIndex == -1)
                return Enums.ListType.SmartList;

            return _smartLists[smartlistIndex].Type;
        }

        /// <summary>
        /// Checks to see if a smartlist still exists.
        /// </summary>
        /// <param name="smartlistIndex">The index of the smartlist.</param>
        /// <returns>True if the smartlist still exists.</returns>
        public bool SmartListExists(int smartlistIndex)
        {
            // Only SmartList Builder lists can disappear, so only they are checked against the
            // database. Every other connector reports true.
            if (_smartLists[smartlistIndex].Connector == Enums.ConnectorType.SmartListBuilder)
            {
                string sqlScript = SmartListBuilderConnector.GetSmartListExistsSql(SmartViewDatabase, _smartLists[smartlistIndex].SmartlistId);
                return GetSqlShortValue(sqlScript, "SmartList_Count", 0) > 0;
            }
            return true;
        }


        /// <summary>
        /// Gets the name for the given item based on the index in the list.
        /// </summary>
        /// <param name="smartlistIndex">The index in the list that the name is associated with.</param>
        /// <returns>Returns the name of the row.</returns>
        public string GetItemName(int smartlistIndex)
        {
            return _smartLists[smartlistIndex].ItemName;
        }

        /// <summary>
        /// Checks to see if SmartLists have been initialised for the given product.
        /// </summary>
        /// <param name="productId">The product id to check for.</param>
        /// <returns>True if the product has been initialised.</returns>
        public bool SmartListsInitialisedForProduct(short productId)
        {
            try
            {
                string sqlScript = "select count(*) as SmartListCount from {0}..ASIEXP81 where ASI_Favorite_Save_Level = 0 and ASI_Favorite_Dict_ID = {1}";
                // The database name and product id are formatted straight into the script. The id
                // is a short, so it can only produce a number.
                sqlScript = string.Format(sqlScript, SmartViewDatabase, productId);
                return GetSqlIntegerValue(sqlScript, "SmartListCount", 0) > 0;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and treated as not initialised, so the caller
                // continues.
                DisplayError(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks to see if the given product is installed on this server.
        /// </summary>
        /// <param name="productId">The product id to check for.</param>
        /// <returns>True if the product is installed on this server.</returns>
        public bool IsProductInstalled(short productId)
        {
            switch (productId)
            {
                // Product 0 and any unlisted product count as installed. Only the listed modules
                // depend on their installed flags.
                case Constants.DynamicsDict: return true;
                case Constants.SmartListBuilderDict: return SmartListBuilderInstalled;
                case Constants.FieldServiceDict: return FieldServiceInstalled;
                case Constants.ProjectAccountingDict: return ProjectAccountingInstalled;
                case Constants.ExtenderDict: return ExtenderInstalled;
                case Constants.FixedAssetsDict: return FixedAssetsInstalled;
                case Constants.HumanResourcesDict: return HumanResourcesInstalled;
                case Constants.AnalyticalAccountingDict: return AnalyticalAccountingInstalled;
                case Constants.ManufacturingDict: return ManufacturingInstalled;
                case Constants.CanadianPayrollDict: return CanadianPayrollInstalled;
                default: return true;
            }
        }

        /// <summary>
        /// Gets the name of the parent to publish the page to.
        /// </summary>
        /// <param name="connector">The type of connector.</param>
        /// <param name="productId">The product id of the connector.</param>
        /// <param name="seriesNumber">The series number of the connector.</param>
        /// <returns>The name of the parent name in the tree.</returns>
        public string GetParentName(Enums.ConnectorType connector, short productId, short seriesNumber)
        {
            switch (connector)
            {
                case Enums.ConnectorType.DynamicsGp:
                case Enums.ConnectorType.SmartListBuilder:
                    // Core items (product 0) and series numbers of 100 or more are grouped by
                    // series. Other products are grouped by product name.
                    if (productId == Constants.DynamicsDict || seriesNumber >= 100)
                    {
                        return DynamicsGpConnector.GetSeriesName(seriesNumber);
                    }
                    return DynamicsGpConnector.GetProductName(productId);
                case Enums.ConnectorType.Extender:
                    return DynamicsGpConnector.GetProductName(productId);
                // Unknown connectors get an empty group name.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Creates the node in the list and gives it the appropriate name.
        /// </summary>
        /// <param name="treeSmartLists">The tree to append to.</param>
        /// <param name="connector">The connector type (DynamicsGP or Extender).</param>
        /// <param name="productId">The product id of the connector.</param>
        /// <param name="seriesNumber">The series number of the connector.</param>
        /// <returns>The parent node for the smartlist.</returns>
        public TreeListNode AddParentNode(TreeList treeSmartLists, Enums.ConnectorType connector, short productId, short seriesNumber)
        {
            // The node tag is the group's index in _parentGroups, which holds only while groups
            // are appended and never removed or reordered.
            int index = _parentGroups.Count;
            _parentGroups.Add(new ParentGroup(index, connector, productId, seriesNumber));

            // Add to the tree
            var parentNode = treeSmartLists.AppendNode(new object[] { GetParentName(connector, productId, seriesNumber) }, null);
            parentNode.Tag = index;
            parentNode.ImageIndex = 0;
            parentNode.StateImageIndex = 0;

            return parentNode;
        }

    }
}
