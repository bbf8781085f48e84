/*
 * Builds the smartlist navigation tree and reads and writes favorites, which are saved views
 * stored in tables SV00100 to SV00108 of the SmartView database, keyed by Favorite_Number.
 * LoadSmartLists drives the load: it clears _smartLists and the tree, runs each connector's
 * smartlist query, appends one _smartLists entry and one tree node per row under a top-level group
 * node, then hangs favorites under their smartlist nodes. Tree tags mean different things by
 * level: FindParentNode reads top-level tags as indexes into _parentGroups, smartlist nodes hold
 * an index into _smartLists, and favorite nodes hold a favorite number. Favorite settings are
 * written one row per Save call and cleared table by table by the Remove methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Connectors;
using System.Collections.Generic;

namespace SmartView
{
    public partial class DataAccess
    {
        /// <summary>
        /// Returns the top-level group node for a product and series pair, or delegates to
        /// AddParentNode with the same arguments when no node matches.
        /// </summary>
        public TreeListNode FindParentNode(TreeList treeSmartLists, Enums.ConnectorType connector,
            short productId, short seriesNumber)
        {
            foreach (TreeListNode n in treeSmartLists.Nodes)
            {
                // The tag goes through its string form and Convert.ToInt16, so a tag that is not a
                // whole number in short range throws here.
                int i = Convert.ToInt16(n.Tag.ToString());
                if (_parentGroups[i].ProductId == productId && _parentGroups[i].SeriesNumber == seriesNumber)
                {
                    return n;
                }
            }

            // Reached only after a full linear scan of the top-level nodes finds no match.
            return AddParentNode(treeSmartLists, connector, productId, seriesNumber);
        }

        /// <summary>
        /// Appends a second-level node whose Tag is the position of the entry in _smartLists.
        /// FindSmartList unboxes this tag as an int, so it must stay an int.
        /// </summary>
        public void AddSmartListNode(TreeList treeSmartLists, TreeListNode parentNode, int index, string smartlistName)
        {
            var node = treeSmartLists.AppendNode(new object[] { smartlistName }, parentNode);
            node.Tag = index;
            node.StateImageIndex = 2;
        }

        public void AddSmartList(TreeList treeSmartLists, Enums.ConnectorType connector,
            Enums.ListType listType, string smartlistId, string smartlistName,
            string itemName, short productId, short seriesNumber)
        {
            // The index is taken before Add, so it equals the entry's position in _smartLists.
            // GetMaxRecords and AddFavorites index the list directly and depend on this, which
            // holds because entries are only appended or cleared all at once. For example, with 7
            // entries the new one gets index 7.
            int index = _smartLists.Count;
            _smartLists.Add(new SmartList(index, connector, listType, smartlistId, smartlistName,
                itemName, productId, seriesNumber, 0));
            TreeListNode parentNode = FindParentNode(treeSmartLists, connector, productId, seriesNumber);
            AddSmartListNode(treeSmartLists, parentNode, index, smartlistName);
        }

        /// <summary>
        /// Adds a smartlist read from a connector query. Failures in construction or tree insertion
        /// are shown through DisplayError and do not propagate, so the caller's row loop keeps
        /// going.
        /// </summary>
        public void AddSmartList(TreeList treeSmartLists, Enums.ConnectorType connector,
            string smartlistId, string smartlistName, string itemName,
            short productId, short seriesNumber, short smartlistNumber,
            bool summarySmartList, bool multicompanySmartList)
        {
            try
            {
                int index = _smartLists.Count;
                _smartLists.Add(new SmartList(index, connector, smartlistId, smartlistName,
                    itemName, productId, seriesNumber, smartlistNumber, summarySmartList,
                    multicompanySmartList));
                TreeListNode parentNode = FindParentNode(treeSmartLists, connector, productId, seriesNumber);
                AddSmartListNode(treeSmartLists, parentNode, index, smartlistName);
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Runs a connector query and adds one smartlist per row. Parse errors in a row are not
        /// caught here; they propagate to LoadSmartLists, which stops the whole load.
        /// </summary>
        public void LoadSmartListsFromSql(TreeList treeSmartLists, string sqlScript, Enums.ConnectorType connector)
        {
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sqlScript, _dataConnection))
            {
                da.Fill(dat);
            }
            foreach (DataRow dr in dat.Rows)
            {
                string id = dr["SmartList_Id"].ToString().Trim();
                string name = dr["SmartList_Name"].ToString().Trim();
                string itemName = dr["Item_Name"].ToString().Trim();
                // DBNull.ToString() gives an empty string, so a null numeric column makes
                // Int16.Parse throw a FormatException.
                short productId = Int16.Parse(dr["Product_Id"].ToString());
                short seriesNumber = Int16.Parse(dr["Series_Number"].ToString());
                short smartlistNumber = Int16.Parse(dr["SmartList_Number"].ToString());
                // Any positive count or flag value means true. For example, Company_Count 3 marks
                // the smartlist as multicompany, and 0 does not.
                bool summarySmartList = Int32.Parse(dr["Summary_SmartList"].ToString()) > 0;
                bool multicompanySmartList = Int32.Parse(dr["Company_Count"].ToString()) > 0;
                AddSmartList(treeSmartLists, connector, id, name, itemName, productId, seriesNumber, smartlistNumber, summarySmartList, multicompanySmartList);
            }
        }

        /// <summary>
        /// Builds the connector's smartlist query from the current user, security mode, company and
        /// installed modules. Connectors other than the three handled ones get an empty string.
        /// </summary>
        public string GetConnectorSmartListSql(Enums.ConnectorType connector)
        {
            // User security takes the roles of the user itself where linked user security takes
            // those of the linked user.
            var rolesUserId = UserSecurityType == Enums.SecurityType.User ? _userId : LinkedUserId;
            switch (connector)
            {
                case Enums.ConnectorType.DynamicsGp:
                    // The core dictionary is always first in the list; optional modules are
                    // appended only when their Installed flag is set.
                    var installedProducts = new List<short> { Constants.DynamicsDict };
                    if (FieldServiceInstalled) installedProducts.Add(Constants.FieldServiceDict);
                    if (FixedAssetsInstalled) installedProducts.Add(Constants.FixedAssetsDict);
                    if (HumanResourcesInstalled) installedProducts.Add(Constants.HumanResourcesDict);
                    if (ManufacturingInstalled) installedProducts.Add(Constants.ManufacturingDict);
                    if (ProjectAccountingInstalled) installedProducts.Add(Constants.ProjectAccountingDict);
                    if (AnalyticalAccountingInstalled) installedProducts.Add(Constants.AnalyticalAccountingDict);
                    if (CanadianPayrollInstalled) installedProducts.Add(Constants.CanadianPayrollDict);

                    return DynamicsGpConnector.GetSmartListSql(UserSecurityType, _userId,
                        rolesUserId, SecurityRole, CurrentCompanyNumber, IsPowerUser(),
                        SmartListBuilderInstalled, SmartViewDatabase, installedProducts);
                case Enums.ConnectorType.SmartListBuilder:
                    return SmartListBuilderConnector.GetSmartListSql(UserSecurityType, _userId,
                        rolesUserId, SecurityRole, CurrentCompanyNumber, IsPowerUser(), SmartViewDatabase);
                case Enums.ConnectorType.Extender:
                    return ExtenderConnector.GetSmartListSql(UserSecurityType, _userId,
                        rolesUserId, SecurityRole, CurrentCompanyNumber, IsPowerUser(), SmartViewDatabase);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the whole tree. Both the list and the tree are cleared first so that new
        /// indexes restart at 0 and match the tags of the new nodes.
        /// </summary>
        public void LoadSmartLists(TreeList treeSmartLists)
        {
            try
            {
                _smartLists.Clear();
                treeSmartLists.Nodes.Clear();

                // Connectors are loaded in _connectors order, which sets the order of the group
                // nodes created on the fly.
                foreach (Enums.ConnectorType t in _connectors)
                {
                    switch (t)
                    {
                        case Enums.ConnectorType.DynamicsGp:
                            LoadSmartListsFromSql(treeSmartLists, GetConnectorSmartListSql(t), t);
                            // The management reports and aged trial balances sit in their series groups.
                            AddSmartList(treeSmartLists, t, Enums.ListType.BalanceSheet, "BalanceSheet", "Balance Sheet", "accounts", Constants.DynamicsDict, Constants.SeriesFinancial);
                            // These built-in entries have fixed ids and no SmartList_Number; the
                            // list-type overload passes 0 as the last constructor argument.
                            AddSmartList(treeSmartLists, t, Enums.ListType.ProfitAndLoss, "ProfitAndLoss", "Profit and Loss", "accounts", Constants.DynamicsDict, Constants.SeriesFinancial);
                            AddSmartList(treeSmartLists, t, Enums.ListType.RmTrialBalance, "RmTrialBalance", "Receivables Aged Trial Balance", "customers", Constants.DynamicsDict, Constants.SeriesSales);
                            AddSmartList(treeSmartLists, t, Enums.ListType.PmTrialBalance, "PmTrialBalance", "Payables Aged Trial Balance", "vendors", Constants.DynamicsDict, Constants.SeriesPurchasing);
                            break;
                        case Enums.ConnectorType.Extender:
                            // The Extender connector's query runs only when ExtenderInstalled is
                            // true.
                            if (!ExtenderInstalled) break;
                            LoadSmartListsFromSql(treeSmartLists, GetConnectorSmartListSql(t), t);
                            break;
                        default:
                            LoadSmartListsFromSql(treeSmartLists, GetConnectorSmartListSql(t), t);
                            break;
                    }
                }
                // Favorites are attached last because they are placed under smartlist nodes that
                // must already exist.
                AddFavorites(treeSmartLists);
                // Clears the selection left over from the rebuild.
                treeSmartLists.FocusedNode = null;
            }
            catch (Exception ex)
            {

                // Anything added before the exception stays in the tree and list.
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Appends a top-level node whose Tag is the series number itself rather than an index.
        /// Returns null after DisplayError if appending fails.
        /// </summary>
        public TreeListNode AddSeriesNode(TreeList treeSmartLists, int seriesNumber, string seriesName)
        {
            try
            {
                var node = treeSmartLists.AppendNode(new object[] { seriesName }, null);
                node.Tag = seriesNumber;
                node.ImageIndex = 0;
                node.StateImageIndex = 0;
                return node;
            }
            catch (Exception ex)
            {

                DisplayError(ex);
                return null;
            }
        }

        /// <summary>
        /// Compares each top-level tag's string form with the invariant string of productId and
        /// returns the first match or null. A null tag throws inside the lambda, and the catch
        /// reports the error and returns null.
        /// </summary>
        public TreeListNode FindProductNode(TreeList treeSmartLists, int productId)
        {
            try
            {
                return treeSmartLists.Nodes.Cast<TreeListNode>().FirstOrDefault(n => n.Tag.ToString() == productId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return null;
            }
        }

        /// <summary>
        /// Packs a product id into the digits above the last five and a smartlist number into the
        /// last five. For example, product 3 and number 12 give 300012. A short number is never
        /// more than 32767, so it always fits below 100000. The product must be at most 21474 for
        /// the result to stay in int range.
        /// </summary>
        public static int BuildSmartListId(short productId, short smartlistNumber)
        {
            return (productId * 100000) + smartlistNumber;
        }

        /// <summary>
        /// Reverses BuildSmartListId with integer division and subtraction. For example, 300012 /
        /// 100000 = 3, and 300012 - 300000 = 12.
        /// </summary>
        public void SplitProductSmartListNumber(int smartlistId, out short productId, out short smartlistNumber)
        {
            try
            {
                productId = (short)(smartlistId / 100000);
                smartlistNumber = (short)(smartlistId - (productId * 100000));
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                productId = 0;
                smartlistNumber = 0;
            }
        }

        /// <summary>
        /// A favorite exists when its header row is present in SV00100. 0 is passed to
        /// GetSqlShortValue as the fallback value.
        /// </summary>
        public bool FavoriteExists(int favoriteNumber)
        {
            string sql = "select count(*) as FavoriteCount from {0}..SV00100 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            return GetSqlShortValue(sql, "FavoriteCount", 0) > 0;
        }

        /// <summary>
        /// A favorite counts as locked when any SV00108 row has its number. DeleteFavorite also
        /// removes these rows.
        /// </summary>
        public bool IsFavoriteLocked(int favoriteNumber)
        {
            string sql = "select count(*) as FavoriteCount from {0}..SV00108 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            return GetSqlShortValue(sql, "FavoriteCount", 0) > 0;
        }

        /// <summary>
        /// Returns false when there is no header row. Otherwise it returns true only when All_Users
        /// is exactly 1, and a null value makes int.Parse throw.
        /// </summary>
        public bool GetAllUsers(int favoriteNumber)
        {
            string sql = string.Format("select All_Users from {0}..SV00100 where Favorite_Number = {1}", SmartViewDatabase, favoriteNumber);
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sql, _dataConnection))
            {
                da.Fill(dat);
            }
            return dat.Rows.Count != 0 && int.Parse(dat.Rows[0]["All_Users"].ToString()) == 1;
        }

        /// <summary>
        /// Returns Restriction_Description from the first header row, or an empty string when the
        /// favorite has no row.
        /// </summary>
        public string GetFavoriteLongDescription(int favoriteNumber)
        {
            string sql = string.Format("select Restriction_Description from {0}..SV00100 where Favorite_Number = {1}", SmartViewDatabase, favoriteNumber);
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sql, _dataConnection))
            {
                da.Fill(dat);
            }
            return dat.Rows.Count != 0 ? dat.Rows[0]["Restriction_Description"].ToString() : string.Empty;
        }

        /// <summary>
        /// Same rule as GetAllUsers, applied to All_Companies.
        /// </summary>
        public bool GetAllCompanies(int favoriteNumber)
        {
            string sql = string.Format("select All_Companies from {0}..SV00100 where Favorite_Number = {1}", SmartViewDatabase, favoriteNumber);
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sql, _dataConnection))
            {
                da.Fill(dat);
            }
            return dat.Rows.Count != 0 && int.Parse(dat.Rows[0]["All_Companies"].ToString()) == 1;
        }

        /// <summary>
        /// A favorite number of 0 means the smartlist's own default. A negative MaxRecords on the
        /// entry means that default has not been read yet. For example, the first call for (5, 0)
        /// with MaxRecords -1 queries SV90000, stores the result, and later calls return it without
        /// a query.
        /// </summary>
        public int GetMaxRecords(int smartlistIndex, int favoriteNumber)
        {
            if (favoriteNumber == 0 && _smartLists[smartlistIndex].MaxRecords >= 0)
            {
                return _smartLists[smartlistIndex].MaxRecords;
            }
            // Each query uses only some of the format arguments; string.Format ignores the
            // arguments that have no placeholder.
            string sql = favoriteNumber != 0 ? "select Max_Records from {0}..SV00100 where Favorite_Number = {1}"
                : "select SmartViewDefault_Records as Max_Records from {0}..SV90000 where SmartList_ID = {2}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, Classes.SqlHelper.FormatString(_smartLists[smartlistIndex].SmartlistId));
            // 1000 is passed as the fallback when no value is read.
            int maxRecords = GetSqlIntegerValue(sql, "Max_Records", 1000);
            // Only defaults are cached; a favorite's limit is read from SV00100 on every call.
            if (favoriteNumber == 0)
            {
                _smartLists[smartlistIndex].MaxRecords = maxRecords;
            }
            return maxRecords;
        }

        public string GetFilterString(int favoriteNumber)
        {
            string sql = "select Restriction_Text from {0}..SV00100 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            return GetSqlStringValue(sql, "Restriction_Text", string.Empty);
        }

        /// <summary>
        /// Applies grouping to the grid, either from the current _groupItems or from a saved
        /// favorite's SV00103 rows.
        /// </summary>
        public void LoadGroups(GridView gridview, int favoriteNumber)
        {
            try
            {
                if (favoriteNumber == 0)
                {
                    foreach (GroupItem gi in _groupItems)
                    {
                        // Assigning the current GroupCount as the GroupIndex appends the column as
                        // the next, innermost group level. The first column gets 0, the next gets
                        // 1, and so on, in _groupItems order.
                        gridview.Columns[gi.ColumnName].GroupIndex = gridview.SortInfo.GroupCount;
                    }
                }
                else
                {
                    // Ordering by Group_Number restores the saved nesting order. Group_Interval is
                    // read but not applied below.
                    string sql = string.Format("select COLNUMBR, Group_Interval from {0}..SV00103 where Favorite_Number = {1} order by Group_Number",
                        SmartViewDatabase, favoriteNumber);
                    var dat = new DataTable();
                    using (var da = new SqlDataAdapter(sql, _dataConnection))
                    {
                        da.Fill(dat);
                    }
                    foreach (DataRow dr in dat.Rows)
                    {
                        // COLNUMBR is used as a zero-based position in gridview.Columns, and
                        // numbers past the last column are skipped.
                        int i = int.Parse(dr["COLNUMBR"].ToString());
                        if (i < gridview.Columns.Count)
                        {
                            gridview.Columns[i].GroupIndex = gridview.SortInfo.GroupCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Searches only second-level nodes, the children of top-level nodes, so favorite nodes are
        /// never matched. Returns null for an index with no node, such as -1.
        /// </summary>
        public TreeListNode FindSmartList(TreeList treeSmartLists, int smartlistIndex)
        {
            return treeSmartLists.Nodes.Cast<TreeListNode>().SelectMany(n => n.Nodes.Cast<TreeListNode>(), (n, sn) => sn).FirstOrDefault(sn => (int)sn.Tag == smartlistIndex);
        }

        /// <summary>
        /// Returns the Index of the first entry whose id matches exactly, or -1 when none matches.
        /// With duplicate ids, the earliest entry wins.
        /// </summary>
        public int GetSmartListIndexFromId(string smartlistId)
        {
            foreach (SmartList sl in _smartLists.Where(smartlist => smartlist.SmartlistId == smartlistId))
            {
                return sl.Index;
            }
            return -1;
        }

        /// <summary>
        /// Returns the id of the first entry with that Index, or an empty string when none has it.
        /// </summary>
        public string GetSmartListIdFromIndex(int smartListIndex)
        {
            foreach (var sl in _smartLists.Where(smartlist => smartlist.Index == smartListIndex))
            {
                return sl.SmartlistId;
            }
            return "";
        }

        /// <summary>
        /// Gets a list of all favorites for a Smartlist.
        /// </summary>
        /// <param name="smartlistId"></param>
        /// <returns></returns>
        public string GetFavoriteSql(string smartlistId)
        {
            // Placeholders: {0} is the database, {1} the user id, {2} the linked user, {3} the
            // security role, {4} the current company number and {5} the smartlist id. All are
            // filled in by the single Format call at the end.
            string sql = "select Favorite_Number, rtrim(Favorite_Description) as Favorite_Description, SmartList_ID from {0}..SV00100 ";
            switch (_userId)
            {
                // For this user id, only favorites shared with all users are listed, further
                // limited to the current company unless a favorite covers all companies.
                case "sa":
                    sql += "where All_Users = 1 ";
                    sql += "and (All_Companies = 1 or Favorite_Number in (";
                    sql += "select Favorite_Number from {0}..SV00104 where CMPANYID = {4}))";
                    break;
                default:
                    // Other users see favorites shared with all users, plus those assigned to them
                    // in SV00105. User_Type 3 rows hold a user id, 2 a linked user and 1 a
                    // security role, matching the types written by SaveUser.
                    sql += "where (All_Users = 1  or Favorite_Number in (";
                    sql += "select Favorite_Number from {0}..SV00105 where (User_Type = 3 and SECURITYROLEID = {1})";
                    // User security has no further term.
                    switch (UserSecurityType)
                    {
                        case Enums.SecurityType.LinkedUser:
                            sql += " or (User_Type = 2 and SECURITYROLEID = {2})";
                            break;
                        case Enums.SecurityType.Role:
                            sql += " or (User_Type = 1 and SECURITYROLEID = {3})";
                            break;
                    }
                    sql += ")) and (All_Companies = 1 or Favorite_Number in (";
                    sql += "select Favorite_Number from {0}..SV00104 where CMPANYID = {4}))";
                    break;
            }
            // An empty or whitespace id leaves out the smartlist filter, so every visible favorite
            // is returned. AddFavorites uses this to load all favorites at once.
            if (!string.IsNullOrWhiteSpace(smartlistId))
            {
                sql += " and SmartList_ID = {5}";
            }
            sql = string.Format(sql, SmartViewDatabase, Classes.SqlHelper.FormatString(_userId),
                Classes.SqlHelper.FormatString(LinkedUserId), Classes.SqlHelper.FormatString(SecurityRole),
                CurrentCompanyNumber, Classes.SqlHelper.FormatString(smartlistId));
            return sql;
        }

        /// <summary>
        /// Appends a third-level node under a smartlist node, tagged with the favorite number.
        /// </summary>
        public void AddFavoriteNode(TreeList treeSmartLists, TreeListNode smartlistNode, string favoriteName, int favoriteNumber)
        {
            var node = treeSmartLists.AppendNode(new object[] { favoriteName }, smartlistNode);
            node.Tag = favoriteNumber;
            node.StateImageIndex = 4;
        }

        /// <summary>
        /// Loads all visible favorites in one query and places each one under its smartlist node by
        /// matching SmartList_ID. Favorites whose smartlist is not in the tree resolve to index -1
        /// or no node and are skipped.
        /// </summary>
        public void AddFavorites(TreeList treeSmartLists)
        {
            string sql = GetFavoriteSql(string.Empty);
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sql, _dataConnection))
            {
                da.Fill(dat);
            }
            foreach (DataRow dr in dat.Rows)
            {
                // Favorite numbers above the short range make short.Parse throw an
                // OverflowException, which stops the rest of the rows.
                var favoriteNumber = short.Parse(dr["Favorite_Number"].ToString());
                string favoriteName = dr["Favorite_Description"].ToString().Trim();
                string smartlistId = dr["SmartList_ID"].ToString().Trim();
                int smartlistIndex = GetSmartListIndexFromId(smartlistId);
                var smartlistNode = FindSmartList(treeSmartLists, smartlistIndex);
                if (smartlistNode != null)
                {
                    AddFavoriteNode(treeSmartLists, smartlistNode, favoriteName, favoriteNumber);
                }
            }
        }

        /// <summary>
        /// Loads favorites for one smartlist under the given node. Existing children are not
        /// removed, so a second call appends the same favorites again.
        /// </summary>
        public void AddFavorites(TreeList treeSmartLists, TreeListNode smartlistNode, int smartlistIndex)
        {
            string sql = GetFavoriteSql(_smartLists[smartlistIndex].SmartlistId);
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sql, _dataConnection))
            {
                da.Fill(dat);
            }
            foreach (DataRow dr in dat.Rows)
            {
                short favoriteNumber = short.Parse(dr["Favorite_Number"].ToString());
                string favoriteName = dr["Favorite_Description"].ToString().Trim();
                AddFavoriteNode(treeSmartLists, smartlistNode, favoriteName, favoriteNumber);
            }
        }

        /// <summary>
        /// Removes the header and lock rows, then every settings table through
        /// RemoveFavoriteSettings. Each delete is a separate statement.
        /// </summary>
        public void DeleteFavorite(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00100 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
            sql = "delete from {0}..SV00108 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
            RemoveFavoriteSettings(favoriteNumber);
        }

        /// <summary>
        /// Writes one SV00101 row per sort item, in _sortItems order, with column numbers 1, 2, 3
        /// and so on. Existing SV00101 rows for the favorite are not removed here.
        /// </summary>
        public void SaveFavoriteColumns(int favoriteNumber)
        {
            short columnNumber = 0;
            foreach (SortItem si in _sortItems)
            {
                var index = si.Index;
                // si.Index is a position in _columns, which supplies the table, field and grid
                // column name.
                short tableNumber = _columns[index].TableNumber;
                int fieldNumber = _columns[index].FieldNumber;
                string columnName = _columns[index].ColumnName;
                short sortNumber = (short)si.SortNumber;
                short sortOrder = (short)StaticVar.gridView1.Columns[columnName].SortOrder;
                // Reads the first summary item of the grid column, so a column with no summary
                // items throws here. The group summary is stored as a copy of the footer summary.
                short footerSummaryMethod = (short)StaticVar.gridView1.Columns[columnName].Summary[0].SummaryType;
                short groupSummaryMethod = footerSummaryMethod;
                columnNumber++;
                SaveColumn(favoriteNumber, columnNumber, tableNumber, fieldNumber, sortNumber,
                    sortOrder, footerSummaryMethod, groupSummaryMethod);
            }
        }

        /// <summary>
        /// Inserts one column row; the values are formatted straight into the statement text.
        /// </summary>
        public void SaveColumn(int favoriteNumber, short columnNumber, short tableNumber,
            int fieldNumber, short sortNumber, short sortOrder, short footerSummaryMethod,
            short groupSummaryMethod)
        {
            string sql = "insert into {0}..SV00101 ";
            sql += "(Favorite_Number, COLNUMBR, Table_Number, Field_Number, Sort_Column, Sort_Order, Footer_Summary, Group_Summary) ";
            sql += "values ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, columnNumber, tableNumber,
                fieldNumber, sortNumber, sortOrder, footerSummaryMethod, groupSummaryMethod);
            ExecuteNonQuerySql(sql);
        }

        public void SaveGroup(int favoriteNumber, short groupNumber, short columnNumber, short groupInterval)
        {
            string sql = "insert into {0}..SV00103 (Favorite_Number, Group_Number, COLNUMBR, Group_Interval) values ({1}, {2}, {3}, {4})";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, groupNumber, columnNumber, groupInterval);
            ExecuteNonQuerySql(sql);
        }

        /// <summary>
        /// userType uses the same codes that GetFavoriteSql filters on: 3 for a user, 2 for a
        /// linked user and 1 for a role. saveUserId goes in SECURITYROLEID whichever type it is.
        /// </summary>
        public void SaveUser(int favoriteNumber, short userType, string saveUserId)
        {
            string sql = "insert into {0}..SV00105 (Favorite_Number, User_Type, SECURITYROLEID) values ({1}, {2}, {3})";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, userType, Classes.SqlHelper.FormatString(saveUserId));
            ExecuteNonQuerySql(sql);
        }

        /// <summary>
        /// Each row links the favorite to one company. GetFavoriteSql and
        /// IsCompanySelectedForFavorite look up these rows when All_Companies is not 1.
        /// </summary>
        public void SaveCompany(int favoriteNumber, short companyNumber)
        {
            string sql = "insert into {0}..SV00104 (Favorite_Number, CMPANYID) values ({1}, {2})";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, companyNumber);
            ExecuteNonQuerySql(sql);
        }

        /// <summary>
        /// Clears every settings table but leaves the SV00100 header and SV00108 lock rows in
        /// place; DeleteFavorite removes those itself.
        /// </summary>
        public void RemoveFavoriteSettings(int favoriteNumber)
        {
            RemoveAllFavoriteColumns(favoriteNumber);
            RemoveAllFavoriteCompanies(favoriteNumber);
            RemoveAllFavoriteGroups(favoriteNumber);
            RemoveAllFavoriteRestrictions(favoriteNumber);
            RemoveAllFavoriteUsers(favoriteNumber);
            RemoveAllFavoriteFilterFields(favoriteNumber);
        }

        public void RemoveAllFavoriteColumns(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00101 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
        }

        public void RemoveAllFavoriteCompanies(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00104 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
        }

        public void RemoveAllFavoriteGroups(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00103 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
        }

        public void RemoveAllFavoriteRestrictions(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00102 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
        }

        public void RemoveAllFavoriteUsers(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00105 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
        }

        /// <summary>
        /// Filter fields are stored in two tables, SV00106 and SV00107, and both are cleared.
        /// </summary>
        public void RemoveAllFavoriteFilterFields(int favoriteNumber)
        {
            string sql = "delete from {0}..SV00106 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
            sql = "delete from {0}..SV00107 where Favorite_Number = {1}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            ExecuteNonQuerySql(sql);
        }

        /// <summary>
        /// Appends one root node per company in SY01500, with a check state. The tree is not
        /// cleared first.
        /// </summary>
        public void DisplayCompaniesForFavorite(int favoriteNumber, TreeList treeCompanies)
        {
            string sql = string.Format("select CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM from {0}..SY01500", SmartViewDatabase);
            var dat = new DataTable();
            using (var da = new SqlDataAdapter(sql, _dataConnection))
            {
                da.Fill(dat);
            }
            foreach (DataRow dr in dat.Rows)
            {
                var companyId = int.Parse(dr["CMPANYID"].ToString());
                string companyName = dr["CMPNYNAM"].ToString().Trim();
                var isChecked = CheckState.Unchecked;
                // A new favorite, number 0, starts with only the current company checked. A saved
                // favorite checks the companies listed for it in SV00104, which costs one extra
                // query per company.
                if (favoriteNumber == 0)
                {
                    if (companyId == CurrentCompanyNumber)
                    {
                        isChecked = CheckState.Checked;
                    }
                }
                else
                {
                    if (IsCompanySelectedForFavorite(favoriteNumber, companyId))
                    {
                        isChecked = CheckState.Checked;
                    }
                }
                var node = treeCompanies.AppendNode(new object[] { companyName }, null, isChecked);
                // The company id is stored as an invariant-culture string, so code reading this
                // tag must compare strings, not ints.
                node.Tag = companyId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// True when at least one SV00104 row links the favorite to the company.
        /// </summary>
        public bool IsCompanySelectedForFavorite(int favoriteId, int companyId)
        {
            string sql = "select count(*) as CompanyCount from {0}..SV00104 where Favorite_Number = {1} and CMPANYID = {2}";
            sql = string.Format(sql, SmartViewDatabase, favoriteId, companyId);
            return GetSqlShortValue(sql, "CompanyCount", 0) > 0;
        }

    }

}
