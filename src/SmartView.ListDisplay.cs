using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.Data;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using System.Data.SqlClient;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using SmartView.Properties;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting;
using DevExpress.XtraLayout;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Timers;
using DevExpress.XtraSplashScreen;
using System.Globalization;

namespace SmartView
{
    public partial class SmartView : RibbonForm
    {
        /// <summary>
        /// Reloads the grid from _sqlScript. The steps after the fill run in a fixed order: columns
        /// are built first, then key columns are hidden, formats are set, and filter, sorting,
        /// summaries and groups are restored against those columns.
        /// </summary>
        public void UpdateGridDataSource()
        {
            try
            {
                // Set filters to be ignored while updating the gridview
                _disableFilters = true;

                // Start the status timer
                DateTime start = DateTime.Now;

                // Get the new data...
                using (SqlDataAdapter sda = new SqlDataAdapter(_sqlScript, _gridConnection))
                {
                    // Clear the current columns
                    gridView1.Columns.Clear();

                    // Clear the group sorting
                    gridView1.ClearGrouping();

                    // Uses the configured command timeout instead of the SqlCommand default,
                    // because large lists can take longer than that to return.
                    sda.SelectCommand.CommandTimeout = DataObject.GetCommandTimeout();
                    DataSet dset = new DataSet();
                    sda.Fill(dset);

                    // Update the grid
                    SmartViewGrid.DataSource = dset.Tables[0];
                }

                // Columns were cleared before the fill, so they are rebuilt here from the new
                // table's schema. The formatting and sorting steps below look columns up by name
                // and need them to exist.
                SmartViewGrid.Views[0].PopulateColumns();

                // Add any calculated fields to the view
                DataObject.AddCalculatedFieldsToGridview(gridView1);
                
                // Update the record count
                UpdateRecordCount();

                // Hide the key columns
                HideKeyFieldColumns();

                // Set the formats of the columns
                SetFormats(gridView1);

                // Apply the previous filter
                gridView1.ActiveFilterString = _currentFilter;

                // Load the sorting
                LoadSorting(_currentFavoriteNumber);

                // And summaries
                LoadSummaries(_currentFavoriteNumber);

                // We don't want to call BestFitColumns before this or else it will fail on some old SQL data types
                gridView1.BestFitColumns();

                // Load the grouping
                DataObject.LoadGroups(gridView1, _currentFavoriteNumber);

                // Update the status timer with the elapsed time
                UpdateStatusTimer(DateTime.Now - start);

                // Close the progress bar
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();

                // Filters are turned back on here, or by ClearData when an exception is caught below.
                _disableFilters = false;
            }
            catch (OutOfMemoryException)
            {
                // Close the progress bar
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();

                // After running out of memory, the partly loaded data is dropped so the grid does
                // not show an incomplete list.
                ClearData();

                System.Windows.Forms.MessageBox.Show("There is not enough memory to display all of the selected records.");
            }
            catch (Exception e)
            {
                // Close the progress bar
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();

                ClearData();

                DataObject.DisplayError(e);
            }
        }

        /// <summary>
        /// DisplayList starts the timer once the query is built; the grid is filled on its tick.
        /// </summary>
        public void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            UpdateGridDataSource();
        }

        public void UpdateStatusTimer(TimeSpan elapsed)
        {
            statusTimer.Caption = string.Format("{0:0.00} seconds", elapsed.TotalSeconds);
        }

        /// <summary>
        /// Drops partly loaded data after a failed load; a changed filter queries the list again.
        /// The emptied table stays bound, so RefreshList can rebuild the columns the filter names.
        /// </summary>
        public void ClearData()
        {
            (SmartViewGrid.DataSource as DataTable)?.Clear();
            gridView1.Columns.Clear();
            statusRecords.Caption = string.Empty;
            statusTimer.Caption = string.Empty;
            _disableFilters = false;
        }

        public void DisplayRibbonForList(Enums.ListType listType)
        {
            // Lists and trial balances show in the grid; balance sheets and profit and loss show in
            // the report tree, which has no grid buttons.
            bool gridList = listType != Enums.ListType.BalanceSheet && listType != Enums.ListType.ProfitAndLoss;
            pageEdit.Visible = gridList;
            pageExport.Visible = gridList;
            pageFilterMain.Visible = gridList;
            pageFilter.Visible = gridList;
            pageCalc.Visible = gridList;
            pageGroups.Visible = false;
            EnableRibbonButtons(true);
            // Reports show their options above them and have no favourites; trial balances also
            // show their detail columns.
            buttonAddFavorite.Enabled = listType == Enums.ListType.SmartList;
            splitContainerControl3.PanelVisibility = listType == Enums.ListType.SmartList ? SplitPanelVisibility.Panel2 : SplitPanelVisibility.Both;
            tableLayoutPanel1.RowStyles[1].Height = listType == Enums.ListType.RmTrialBalance || listType == Enums.ListType.PmTrialBalance ? 150 : 0;
            ArrangePanels();
            buttonGoBack.Enabled = _goBackSmartList != -1;
            ShowReportOptions(listType);
        }

        public void SaveTempGroupList()
        {
            // The grouped columns are kept in group order, so LoadGroups restores them in turn.
            DataObject.ClearGroupItems();
            for (int i = 0; i < gridView1.GroupCount; i++)
            {
                DataObject.AddGroupItem(gridView1.GroupedColumns[i].FieldName);
            }
        }

        public void DisplayStatusPanel(int smartlistIndex)
        {
            // Display the status panel if the smartlist has a status
            if (DataObject.HasStatus(smartlistIndex))
            {
                // Row 2 of the layout shows the status tree while the Status box is ticked. A list
                // without statuses clears the tree, which closes the row.
                DataObject.LoadStatusTree(smartlistIndex, treeStatus);
            }
            else
            {
                treeStatus.Nodes.Clear();
            }
            ArrangePanels();
            
            tableLayoutPanel1.Refresh();
        }

        public void DisplaySmartList(int smartlistIndex, int favoriteNumber)
        {
            try
            {
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();

                DisplayStatusPanel(smartlistIndex);

                // Make sure the treelist is visible
                FieldTreeList.Visible = true;

                // Clear the filter editor without a query, and the previous list's filter and sort
                _disableFilters = true;
                gridView1.ActiveFilter.Clear();
                _currentFilter = string.Empty;
                _tempSortOrder = ColumnSortOrder.None;

                // Set the grid to be empty
                SmartViewGrid.DataSource = null;

                // Clear the current columns
                gridView1.Columns.Clear();

                // Clear any timers
                SmartViewGrid.Refresh();
                statusTimer.Caption = string.Empty;

                // A list loads its fields and its data; reports are built from their options.
                if (DataObject.GetListType(smartlistIndex) == Enums.ListType.SmartList)
                {
                    // Calculated fields belong to the list they were added to.
                    if (smartlistIndex != _currentSmartList)
                        DataObject.ClearCalculatedFields();

                    splashScreenManager1.ShowWaitForm();
                    ManagementReportTree.Visible = false;
                    SmartViewGrid.Visible = true;

                    _itemName = DataObject.GetItemName(smartlistIndex);

                    // Enable the context menu
                    contextMenuSmartLists.Enabled = true;

                    // Load the columns
                    DataObject.LoadColumns(FieldTreeList, smartlistIndex, favoriteNumber);

                    // Get the base SQL table
                    _tableSql = DataObject.GetTableSql(smartlistIndex, treeStatus, false);

                    // Get the Max Records
                    MaxRecords = DataObject.GetMaxRecords(smartlistIndex, favoriteNumber);

                    // Display the ribbons
                    DisplayRibbonForList(Enums.ListType.SmartList);

                    // Add AutofilterRow to the treelist
                    FieldTreeList.OptionsView.ShowAutoFilterRow = true;
                    FieldTreeList.Refresh();


                    //add the "tracking" of changes
                    if (Convert.ToDecimal(GPMajorMinorVersion, CultureInfo.InvariantCulture) >= Convert.ToDecimal("18.02", CultureInfo.InvariantCulture))
                    {
                        string smartlistId = DataObject.GetSmartListIdFromIndex(smartlistIndex);
                        string sqlTextTrack = GetTrackingSQLText(); 
                        // The list id has single quotes doubled because it is pasted into a T-SQL
                        // string literal in the script; the favorite number is cast to short and
                        // the database name is inserted as an identifier, so neither is quoted.
                        sqlTextTrack = string.Format(sqlTextTrack, (smartlistId ?? string.Empty).Replace("'", "''"), (short)favoriteNumber, DataObject.SmartViewDatabase);
                        DataObject.ExecuteNonQuerySql(sqlTextTrack);
                    }

                    // Display the list
                    DisplayList(smartlistIndex, favoriteNumber, _gotoFilter);

                    // A goto filter is used for one display only.
                    _gotoFilter = string.Empty;
                    // The current list is recorded only after a successful display, so if an error
                    // is thrown the next pick of this list goes through the full load again.
                    _currentSmartList = smartlistIndex;
                }
                else
                {
                    // Management reports and aged trial balances are built from their options.
                    DisplayReport(smartlistIndex, true);
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        /// <summary>
        /// Builds a T-SQL template with three placeholders: {0} the list id inside quotes, {1} the
        /// favorite number, {2} the database that holds the tracking tables. It adds one to the run
        /// count for an existing row and inserts a row with a count of 1 otherwise.
        /// </summary>
        public string GetTrackingSQLText()
        {
            string result = "";
             // The id variable holds 15 characters, so a longer id is cut short when it is
             // assigned.
             result=result+ "declare @smartlistid varchar(15) = '{0}'" +Environment.NewLine;
            result = result + "declare @favoriteNumber int = {1}" +Environment.NewLine;
            result = result + "declare @FavoriteType int = 0;" + Environment.NewLine;
            result = result + "declare @prodid int = 0;" +Environment.NewLine;
            result = result + "declare @user varchar(100) = SUSER_NAME()" + Environment.NewLine;
            // For a login such as a domain name, a backslash and then a user name longer than 15
            // characters, only the part after the backslash is kept, cut to 15 characters. A long
            // name without a backslash is left whole.
            result = result + "/*our dest column is only 15 chars, if greater then strip off domain and just use name*/" +Environment.NewLine;
            result = result + "if LEN(@user) > 15" + Environment.NewLine;
            result = result + "begin" +Environment.NewLine;
            result = result + "     if CHARINDEX('\\',@user) > 0 " +Environment.NewLine;
            result = result + "     begin"+Environment.NewLine;
            result = result + "       select @user = substring(@user, CHARINDEX('\\',@user) + 1,15)" + Environment.NewLine;
            result = result + "     end" +Environment.NewLine;
            result = result + "end" + Environment.NewLine;

            result = result + "if exists(select 1 from {2}.dbo.SV21000 where SmartList_ID = @smartlistid and Favorite_Number = @favoriteNumber) " + Environment.NewLine;
            result = result + "begin " +Environment.NewLine;
            // The date is stored as text in yyyy-mm-dd form (style 120, 10 characters), so the
            // time of day is dropped.
            result = result + "    update {2}.dbo.SV21000 set Times_Run = Times_Run + 1, MODIFDT = convert(varchar(10), getdate(), 120), MDFUSRID = @user " + Environment.NewLine;
            result = result + "    where SmartList_ID = @smartlistid and Favorite_Number = @favoriteNumber " +Environment.NewLine;
            result = result + "end " +Environment.NewLine;
            result = result + "else " +Environment.NewLine;
            result = result + "begin " +Environment.NewLine;
            // If no row in SLB10000 matches the id, the select assigns nothing and both values
            // keep their default of 0 in the inserted row.
            result = result + "     select @FavoriteType = SmartList_Number, @prodid = 3830 from {2}.dbo.SLB10000 where SmartList_ID = @smartlistid " +Environment.NewLine;

            result = result + "     insert {2}.dbo.SV21000(SmartList_ID, Favorite_Number, PRODID, Favorite_Type, Times_Run, CREATDDT, MODIFDT, MDFUSRID, CRUSRID) " + Environment.NewLine;
            result = result + "        values(@smartlistid, @favoriteNumber, @prodid, @FavoriteType, 1, " + Environment.NewLine;
            result = result + "        convert(varchar(10), getdate(), 120), convert(varchar(10), getdate(), 120), @user, @user) "+ Environment.NewLine;
            result = result + "end " + Environment.NewLine;


            return result;
        }

        /// <summary>
        /// Sets display format, filter popup and editor for each column in the saved sort items,
        /// based on the field type code. Every column is looked up by name, so a column missing
        /// from the grid throws and the rest of the loop is skipped.
        /// </summary>
        public void SetFormats(GridView gridview)
        {
            try
            {
                // Empty the Group Sum area
                gridview.GroupSummary.Clear();


                // This is checked again below only if a currency column is found, so the group
                // summary area shows exactly when at least one exists.
                displayGroupSummaryAreaToolStripMenuItem.Checked = false;

                for (int i = 0, count = DataObject.GetSortItemCount(); i < count; i++)
                {
                    int colIndex = DataObject.GetSortItemColumnIndex(i);
                    if (colIndex >= 0)
                    {
                        string colName = DataObject.GetColumnName(colIndex);
                        int fieldType = DataObject.GetFieldType(colIndex);

                        switch (fieldType)
                        {
                            case Constants.FieldTypeInteger:
                            case Constants.FieldTypeLongInteger:
                                // It's an numeric column, 
                                gridview.Columns[colName].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                gridview.Columns[colName].DisplayFormat.FormatString = DataObject.GetFormat(colIndex);
                                gridview.Columns[colName].OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                                break;
                            case Constants.FieldTypeDate:
                                // It's a date column
                                gridview.Columns[colName].DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                gridview.Columns[colName].OptionsFilter.FilterPopupMode = _dateFilterMode;
                                break;
                            // Type 12 holds times. The column shows the "T" pattern (long time),
                            // filters on display text, and edits with a time editor, the one the
                            // grid's repository already holds after the first call.
                            case Constants.FieldTypeTime:
                                gridview.Columns[colName].DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                gridview.Columns[colName].DisplayFormat.FormatString = Constants.FormatTime;
                                gridview.Columns[colName].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
                                gridview.Columns[colName].FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
                                RepositoryItemTimeEdit timeEdit = SmartViewGrid.RepositoryItems.OfType<RepositoryItemTimeEdit>().FirstOrDefault() ?? new RepositoryItemTimeEdit();
                                SmartViewGrid.RepositoryItems.Add(timeEdit);
                                gridview.Columns[colName].ColumnEdit = timeEdit;
                                break;
                            // Types 4, 14 and 15 get a sum in the group summary and in the column
                            // footer, both using the column's own number format.
                            case Constants.FieldTypeCurrency:
                            case Constants.FieldTypePercentage:
                            case Constants.FieldTypeQuantity:
                                // It's an currency column, display the summary
                                gridview.Columns[colName].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                string format = DataObject.GetFormat(colIndex);
                                gridview.Columns[colName].DisplayFormat.FormatString = format;

                                gridview.GroupSummary.Add(SummaryItemType.Sum, colName, gridview.Columns[colName], format);

                                gridview.Columns[colName].SummaryItem.FieldName = colName;
                                gridview.Columns[colName].SummaryItem.SummaryType = SummaryItemType.Sum;
                                gridview.Columns[colName].SummaryItem.DisplayFormat = format;

                                gridview.Columns[colName].OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                                displayGroupSummaryAreaToolStripMenuItem.Checked = true;
                                break;
                            default:
                                // Display a checkbox list
                                gridview.Columns[colName].OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                                break;
                        }

                        // Stop processing updates if incremental filter search is on
                        gridview.Columns[colName].OptionsFilter.ImmediateUpdateAutoFilter = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        public void UpdateRecordCount()
        {
            // Update the record count
            statusRecords.Visibility = BarItemVisibility.Always;
            // The record count comes from DataRowCount, which counts the rows left after
            // filtering. For example, 250 rows with an item name of "customers" show as "250
            // CUSTOMERS".
            statusRecords.Caption = string.Format("{0} {1}", gridView1.DataRowCount, _itemName).ToUpper();
        }

        public void LoadSorting(int favoriteNumber)
        {
            try
            {
                // A sort saved by SaveTempSorting takes priority over the favorite's sort and is
                // used once, then cleared.
                if (_tempSortOrder != ColumnSortOrder.None)
                {
                    // We use _tempSortOrder to keep track of whether a column shift was because a Favorite was 
                    // selected or a column was shifted to a new location
                    this.gridView1.Columns[_tempSortColumn].SortOrder = _tempSortOrder;
                    _tempSortOrder = ColumnSortOrder.None;
                }
                else if (favoriteNumber != 0)
                {
                    for (int i = 0, count = DataObject.GetSortItemCount(); i < count; i++)
                    {
                        int itemNum = DataObject.GetSortItemNumber(i);
                        if (itemNum >= 0)
                        {
                            // Get the sort order, where 1=ascending and 2=descending
                            int sortOrder = DataObject.GetSortItemOrder(i);
                            int colIndex = DataObject.GetSortItemColumnIndex(i);
                            if (colIndex >= 0)
                            {
                                string colName = DataObject.GetColumnName(colIndex);
                                gridView1.Columns[colName].SortIndex = itemNum;
                                // The stored value is cast straight to the enum, so the stored
                                // codes must match ColumnSortOrder's values.
                                gridView1.Columns[colName].SortOrder = (ColumnSortOrder)sortOrder;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        public void LoadSummaries(int favoriteNumber)
        {
            try
            {
                if (favoriteNumber != 0)
                {
                    int count = DataObject.GetSortItemCount();

                    for (int i = 0; i < count; i ++)
                    {
                        int colIndex = DataObject.GetSortItemColumnIndex(i);
                        string summaryMethod = DataObject.GetSummaryMethod(colIndex);
                        // Column index 0 is skipped along with columns that have no summary
                        // method. The method is looked up before the check, so it is also
                        // requested for index 0.
                        if ((colIndex != 0) && (!string.IsNullOrWhiteSpace(summaryMethod)))
                        {
                            short summaryType = DataObject.GetSortItemSummary(i);
                            string colName = DataObject.GetColumnName(colIndex);
                            gridView1.Columns[colName].SummaryItem.SummaryType = (SummaryItemType)summaryType;
                        }
                    }
                }
                else
                {
                    LoadTempSummaries();
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        /// <summary>
        /// Key columns are assumed to be the first NumberOfKeys grid columns, in the order the
        /// query returns them.
        /// </summary>
        public void HideKeyFieldColumns()
        {
            try
            {
                // Hide the key columns from the grid and remove from filter
                for (int i = 0; i < NumberOfKeys; i++)
                {
                    this.gridView1.Columns[i].Visible = false;
                    this.gridView1.Columns[i].OptionsFilter.AllowFilter = false;
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        public void DisplayList(int smartlistIndex, int favoriteNumber, string refreshFilterClause)
        {
            try
            {
                // Show the group footers for expanded groups
                gridView1.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;

                // Get the base SQL source
                if (favoriteNumber != 0)
                {
                    // If we are going through a Favorite, get the filter clause from GP
                    _filterClause = DataObject.GetFavoriteFilterClause(favoriteNumber);
                }
                else
                {
                    // If this is a new smartlist or a Refresh, get the filter clause
                    _filterClause = (String.IsNullOrWhiteSpace(refreshFilterClause))
                        ? DataObject.GetFilterClause(gridView1, FieldTreeList, smartlistIndex)
                        : refreshFilterClause;
                }

                // Load the new data
                bool dataChange;
                // dataChange reports whether the script differs from what is shown. If it is
                // false, nothing reloads and only the wait form is closed.
                _sqlScript = DataObject.GetSqlScript(_tableSql, smartlistIndex, MaxRecords, _filterClause, favoriteNumber, out dataChange);

                // Load the new data (if it changed)
                if (dataChange)
                {
                    // Save the current favorite number
                    _currentFavoriteNumber = favoriteNumber;

                    // Save the current filter clause
                    if (favoriteNumber != 0)
                    {
                        _currentFilter = DataObject.GetFilterString(favoriteNumber);
                    }

                    // Start the timer and wait for the cacheGridView event to update the gridview
                    timer1.Start();
                }
                else
                {
                    if (splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.CloseWaitForm();
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        /// <summary>
        /// A columnIndex of -1 means the field has no matching list column, and nothing is saved
        /// for it.
        /// </summary>
        public void AddTempColumn(int smartlistIndex, int columnIndex, string fieldName)
        {
            if (columnIndex != -1)
            {
                // Get the sort order
                int sortIndex = this.gridView1.Columns[fieldName].SortIndex;
                short sortOrderAsShort = (short)this.gridView1.Columns[fieldName].SortOrder;
                short summaryType = (short)this.gridView1.Columns[fieldName].SummaryItem.SummaryType;
                DataObject.AddSortItem(smartlistIndex, columnIndex, sortIndex, sortOrderAsShort, summaryType);
            }
        }

        public void SaveTempSummaryMethods()
        {
            DataObject.ClearSummaryItems();

            // Save a list of the columns sorted and the position they are in
            for (int i = NumberOfKeys; i < gridView1.Columns.Count - gridView1.GroupCount; i++)
            {
                // Get the sort index of each column
                string fieldName = FindColumn(i - NumberOfKeys, false);
                if (!string.IsNullOrWhiteSpace(fieldName))
                {
                    // Get the list of summaries, if any
                    int count = gridView1.Columns[fieldName].Summary.Count;
                    if (count > 0)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            DataObject.AddSummaryItem(fieldName, (short)gridView1.Columns[fieldName].Summary[j].SummaryType, gridView1.Columns[fieldName].Summary[j].DisplayFormat);
                        }
                    }
                }
            }
        }

        public void SaveTempColumnOrder(int smartlistIndex)
        {
            //Save information into a List<Tuple<columnindex, fieldname>>
            List<Tuple<int, string>> columns = new List<Tuple<int, string>>();

            // Save a list of the columns sorted and the position they are in
            for (int i = NumberOfKeys; i < gridView1.Columns.Count - gridView1.GroupCount; i++)
            {
                // Get the sort index of each column
                string fieldName = FindColumn(i - NumberOfKeys, false);

                // Get the column index
                int columnIndex = DataObject.GetIndexFromSortedColumnName(fieldName);
                columns.Add(new Tuple<int, string>(columnIndex, fieldName));
            }


            // Save the list of group order
            if (gridView1.GroupCount > 0)
            {
                for (int i = 0; i < gridView1.GroupCount; i++)
                {
                    string fieldName = gridView1.Columns[gridView1.GroupedColumns[i].AbsoluteIndex].FieldName;
                    int columnIndex = DataObject.GetIndexFromSortedColumnName(fieldName);
                    columns.Add(new Tuple<int, string>(columnIndex, fieldName));
                }
            }

            // Save a list of the sorted columns
            DataObject.ClearSortItems();
            // Entries with an index of -1 or an empty field name are dropped before saving.
            // ClearSortItems runs first, so only this pass is kept.
            foreach (Tuple<int, string> column in columns.Where(column => column.Item1 != -1 && !String.IsNullOrWhiteSpace(column.Item2)))
            {
                AddTempColumn(smartlistIndex, column.Item1, column.Item2);
            }
        }

        public void SaveTempSorting()
        {
            // The first sorted column that is not grouped is kept, by name. If there are none, just ignore
            GridColumn sortColumn = gridView1.SortedColumns.Cast<GridColumn>().FirstOrDefault(column => column.GroupIndex == -1);
            if (sortColumn != null)
            {
                _tempSortOrder = sortColumn.SortOrder;
                _tempSortColumn = sortColumn.FieldName;
            }
            else
            {
                _tempSortOrder = ColumnSortOrder.None;
                _tempSortColumn = string.Empty;
            }
        }

        public void AddMissingSummaries()
        {
            try
            {
                foreach (GridColumn col in gridView1.Columns)
                {
                    int count = col.Summary.Count;
                    if (count > 0 && DataObject.IsSummaryMissing(col.FieldName))
                    {
                        for (int j = 0; j < count; j++)
                        {
                            DataObject.AddSummaryItem(col.FieldName, (short)col.Summary[j].SummaryType, col.Summary[j].DisplayFormat);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        public void LoadTempSummaries()
        {
            // When no temporary summaries are saved, the current grid summaries are left
            // unchanged.
            int count = DataObject.GetSummaryItemCount();

            if (count > 0)
            {
                // Save missing summaries before clearing
                AddMissingSummaries();

                // Clear current summaries
                foreach (GridColumn col in gridView1.Columns)
                {
                    col.Summary.Clear();
                }

                count = DataObject.GetSummaryItemCount();

                for (int i = 0; i < count; i++)
                {
                    string fieldName = DataObject.GetSummaryItemColumn(i);

                    // Convert the summary type
                    SummaryItemType summaryType = (SummaryItemType)DataObject.GetSummaryItemMethod(i);
                    gridView1.Columns[fieldName].Summary.Add(summaryType).DisplayFormat = DataObject.GetSummaryItemDisplayFormat(i);
                }
            }
        }

        public void LoadTempSorting()
        {
            // Check to see if there is a filter to reload. This only needs to be done when a column has sorted
            if (_tempSortOrder != ColumnSortOrder.None)
            {
                this.gridView1.Columns[_tempSortColumn].SortOrder = _tempSortOrder;
            }
        }

        public void SaveTempSettings(int smartListIndex, bool saveColumns)
        {
            try
            {
                // Save the current filter clause
                _currentFilter = gridView1.ActiveFilterString;

                // Save the columns
                if (saveColumns)
                {
                    SaveTempColumnOrder(smartListIndex);
                }

                // SaveGroupList
                SaveTempGroupList();

                // Save Temp sorting
                SaveTempSorting();

                SaveTempSummaryMethods();
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        public void gridView1_FilterEditorCreated(object sender, DevExpress.XtraGrid.Views.Base.FilterControlEventArgs e)
        {
            // Update the icon
            e.FilterBuilder.Icon = Resources.filter_edit;

            // Add a border to the filter panel
            if (e.FilterControl != null)
                e.FilterControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;

            // Remove the APPLY button or else it redraws the data even when you click CANCEL
            Control[] ctrlArray = e.FilterBuilder.Controls.Find("sbApply", true);
            if (ctrlArray.Count() > 0)
            {
                SimpleButton btn = ctrlArray[0] as SimpleButton;
                LayoutControl ctrl = btn.Parent as LayoutControl;
                ctrl.GetItemByControl(btn).Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
        }

        public void EnableGroupButtons()
        {
            // Enable the group buttons
            if (_currentSmartList != -1)
            {
                Enums.ListType listType = DataObject.GetListType(_currentSmartList);
                if (listType == Enums.ListType.ManagementReport || listType == Enums.ListType.Report)
                {
                    pageGroups.Visible = true;
                }
                else
                {
                    // For ordinary lists the group page shows only while at least one column is
                    // grouped. Reports always show it.
                    pageGroups.Visible = gridView1.GroupCount > 0;
                }
            }
        }

        public void EnableRibbonButtons(bool buttonsEnabled)
        {
            // Disable all buttons on the ribbon
            this.buttonAddFavorite.Enabled = buttonsEnabled;
            this.buttonAutofitColumns.Enabled = buttonsEnabled;
            this.buttonClearFilters.Enabled = buttonsEnabled;
            this.buttonCopy.Enabled = buttonsEnabled;
            this.buttonExportToCSV.Enabled = buttonsEnabled;
            this.buttonExportToExcel.Enabled = buttonsEnabled;
            this.buttonExportToLandscapePDF.Enabled = buttonsEnabled;
            this.buttonExportToPortraitPDF.Enabled = buttonsEnabled;
            this.buttonFilterEditor.Enabled = buttonsEnabled;
            this.buttonGroupDateFilterMode.Enabled = buttonsEnabled;
            this.buttonGroupEditorMode.Enabled = buttonsEnabled;
            this.buttonPrint.Enabled = buttonsEnabled;
            this.buttonPrintPreview.Enabled = buttonsEnabled;
            this.buttonRefresh.Enabled = buttonsEnabled;
            this.buttonSelectAll.Enabled = buttonsEnabled;
            this.buttonSelectNone.Enabled = buttonsEnabled;
            this.buttonInvertSelection.Enabled = buttonsEnabled;
            this.buttonPDF.Enabled = buttonsEnabled;
            this.buttonAddCalc.Enabled = buttonsEnabled;
            for (int i = 0; i < pageExport.ItemLinks.Count; i++)
            {
                // Each link is set only when its state differs, so items that already match are
                // not set again.
                if (pageExport.ItemLinks[i].Item.Enabled != buttonsEnabled)
                    pageExport.ItemLinks[i].Item.Enabled = buttonsEnabled;
            }
        }

        /// <summary>
        /// Adds an export item for a custom export format to the export group.
        /// </summary>
        public void AddCustomExportFormat(string formatName, string formatId)
        {
            // Signing in again offers the formats again: each is added once.
            foreach (BarItemLink link in pageExport.ItemLinks)
                if (Equals(link.Item.Tag, formatId)) return;
            var item = new BarButtonItem { Caption = formatName, Tag = formatId, Enabled = buttonExportToCSV.Enabled };
            item.ItemClick += CustomExportFormat_ItemClick;
            ribbonControl1.Items.Add(item);
            pageExport.ItemLinks.Add(item);
        }

        public void EnableFavoriteButtons(bool buttonsEnabled)
        {
            this.buttonEditFavorite.Enabled = buttonsEnabled;
            this.buttonDeleteFavorite.Enabled = buttonsEnabled;
            this.editFavoriteToolStripMenuItem.Enabled = buttonsEnabled;
            this.deleteFavoriteToolStripMenuItem.Enabled = buttonsEnabled;
        }
    }
}
