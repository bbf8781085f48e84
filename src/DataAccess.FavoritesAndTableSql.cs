/*
 * Loads and saves favorites, fills DevExpress tree lists with security entries and status choices,
 * checks which optional products are installed, and builds the SQL text that feeds each list. Most
 * methods follow one pattern. They format identifiers and values into a SQL string with
 * string.Format, usually prefixed by SmartViewDatabase. They then fill a DataTable through
 * SqlDataAdapter on the shared _dataConnection and walk the rows. GetTableSql caches its result in
 * the matching _smartLists entry's TableSql, and it reads check states from the status tree that
 * LoadStatusTree and LoadStatusNode build, keeping them aligned with that entry's Status array by
 * node position. GetMatchedTableSql calls GetMatchedFieldSql once per additional table and joins
 * the branches with union, while SetProductInstallStatus caches most install flags in config
 * settings through GetProductInstallStatus.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Classes;

namespace SmartView
{
    public partial class DataAccess
    {
        /// <summary>
        /// Rebuilds the tree with three root nodes, each tagged with the security type constant
        /// that its query also passes as User_Type. Each category runs a left join against SV00105
        /// that counts stored assignment rows for this favorite. A child is checked when that count
        /// is above zero. A favorite number of 0 stores nothing, so role and user children start
        /// unchecked, and only the current user is checked under the third root. Any exception goes
        /// to DisplayError, which can leave the tree partly filled.
        /// </summary>
        public void DisplayUsersForFavorite(int favoriteNumber, TreeList treeUsers)
        {
            try
            {
                // Clearing first stops repeated calls from stacking duplicate root nodes.
                treeUsers.Nodes.Clear();
                TreeListNode rolesNode = treeUsers.AppendNode(new object[] { "Dynamics GP Roles" }, null);
                rolesNode.Tag = Constants.SecurityTypeGpRole;
                TreeListNode gpUsersNode = treeUsers.AppendNode(new object[] { "Dynamics GP Users" }, null);
                gpUsersNode.Tag = Constants.SecurityTypeGpUser;
                TreeListNode smartViewUsersNode = treeUsers.AppendNode(new object[] { "SmartView Users" }, null);
                smartViewUsersNode.Tag = Constants.SecurityTypeSmartViewUser;

                // One DataTable serves all three queries. Clear removes rows but keeps columns, so
                // later Fill calls add their own columns beside the earlier ones, and each loop
                // reads only the columns of its own query.
                System.Data.DataTable dataTable = new System.Data.DataTable();
                int count = 0;

                // The left join keeps every role even with no assignment, and isnull turns the
                // missing count into 0 so the int.Parse below always gets a number. For example, a
                // role with two SV00105 rows for favorite 7 and the role type yields SecurityCount
                // 2 and is checked.
                string sql = string.Format(@"select rtrim(SY09100.SECURITYROLEID) as SECURITYROLEID, rtrim(SY09100.SECURITYROLENAME) as SECURITYROLENAME, isnull(A.SecurityCount, 0) as SecurityCount from {0}..SY09100 "
                    + @"left join (select SECURITYROLEID, count(*) as SecurityCount from {0}..SV00105 where Favorite_Number = {1} and User_Type = {2}  group by SECURITYROLEID) A on SY09100.SECURITYROLEID = A.SECURITYROLEID",
                    SmartViewDatabase, favoriteNumber, Constants.SecurityTypeGpRole);
                using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
                {
                    dataAdapter.Fill(dataTable);
                }

                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    string securityId = row["SECURITYROLEID"].ToString().Trim();
                    string securityName = row["SECURITYROLENAME"].ToString().Trim();
                    int securityCount = int.Parse(row["SecurityCount"].ToString());

                    CheckState checkState = CheckState.Unchecked;
                    // Stored assignments only count for an existing favorite. With number 0, every
                    // role stays unchecked whatever the count.
                    if (favoriteNumber != 0)
                    {
                        if (securityCount > 0)
                        {
                            checkState = CheckState.Checked;
                            count++;
                        }
                    }

                    TreeListNode securityNode = treeUsers.AppendNode(new object[] { securityName }, rolesNode, checkState);
                    securityNode.Tag = securityId;
                }

                // The root's state summarises its children. With 3 of 3 checked it becomes
                // Checked, and with 1 of 3 it becomes Indeterminate. With none checked, the root
                // keeps the state it was appended with.
                if (count > 0)
                {
                    rolesNode.CheckState = count == rolesNode.Nodes.Count ? CheckState.Checked : CheckState.Indeterminate;
                }

                // Resetting the counter is needed because each root's summary compares only its
                // own children.
                dataTable.Clear();
                count = 0;

                // User IDs are matched against the SECURITYROLEID column of SV00105, so that
                // column holds either a role ID or a user ID, told apart by User_Type.
                sql = string.Format(@"select rtrim(USERID) as USERID, rtrim(USERNAME) as USERNAME, isnull(A.SecurityCount, 0) as SecurityCount from {0}..SY01400 "
                    + @"left join (select SECURITYROLEID, count(*) as SecurityCount from {0}..SV00105 where Favorite_Number = {1} and User_Type = {2}  group by SECURITYROLEID) A on SY01400.USERID = A.SECURITYROLEID",
                    SmartViewDatabase, favoriteNumber, Constants.SecurityTypeGpUser);
                using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
                {
                    dataAdapter.Fill(dataTable);
                }
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    string securityId = row["USERID"].ToString().Trim();
                    string securityName = row["USERNAME"].ToString().Trim();
                    int securityCount = int.Parse(row["SecurityCount"].ToString());
                    CheckState checkState = CheckState.Unchecked;

                    if (favoriteNumber != 0)
                    {
                        if (securityCount > 0)
                        {
                            checkState = CheckState.Checked;
                            count++;
                        }
                    }

                    TreeListNode securityNode = treeUsers.AppendNode(new object[] { securityName }, gpUsersNode, checkState);
                    securityNode.Tag = securityId;
                }

                if (count > 0)
                {
                    gpUsersNode.CheckState = count == gpUsersNode.Nodes.Count ? CheckState.Checked : CheckState.Indeterminate;
                }

                dataTable.Clear();
                count = 0;

                // Third category: same join pattern against SV10000, with its own security type.
                sql = string.Format("select rtrim(USERID) as USERID, rtrim(USERNAME) as USERNAME, isnull(A.SecurityCount, 0) as SecurityCount from {0}..SV10000 "
                    + "left join (select SECURITYROLEID, count(*) as SecurityCount from {0}..SV00105 where Favorite_Number = {1} and User_Type = {2} "
                    + " group by SECURITYROLEID) A on SV10000.USERID = A.SECURITYROLEID",
                    SmartViewDatabase, favoriteNumber, Constants.SecurityTypeSmartViewUser);
                using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
                {
                    dataAdapter.Fill(dataTable);
                }
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    string securityId = row["USERID"].ToString().Trim();
                    string securityName = row["USERNAME"].ToString().Trim();
                    int securityCount = int.Parse(row["SecurityCount"].ToString());
                    CheckState checkState = CheckState.Unchecked;

                    // For a favorite that is not yet saved, only the signed-in user is
                    // preselected. Comparing upper-cased IDs ignores case differences between the
                    // two sources.
                    if (favoriteNumber == 0)
                    {
                        if (securityId.ToUpper() == _userId.ToUpper())
                        {
                            checkState = CheckState.Checked;
                            count++;
                        }
                    }
                    else
                    {
                        if (securityCount > 0)
                        {
                            checkState = CheckState.Checked;
                            count++;
                        }
                    }

                    TreeListNode securityNode = treeUsers.AppendNode(new object[] { securityName }, smartViewUsersNode, checkState);
                    securityNode.Tag = securityId;
                }

                if (count > 0)
                {
                    smartViewUsersNode.CheckState = count == smartViewUsersNode.Nodes.Count ? CheckState.Checked : CheckState.Indeterminate;
                }

                // Sorting on the first column, which holds the display names, is done after all
                // nodes exist. BeginSort and EndSort wrap the change so the tree re-sorts once.
                treeUsers.BeginSort();
                treeUsers.Columns[0].SortIndex = 0;
                treeUsers.EndSort();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Returns true when at least one SV00105 row matches the favorite, the user type and the
        /// ID. The ID goes through SqlHelper.FormatString, while the numbers are formatted in
        /// directly.
        /// </summary>
        public bool IsSecuritySelectedForFavorite(int favoriteId, short userType, string securityId)
        {
            string sql = @"select count(*) as SecurityCount from {0}..SV00105 where Favorite_Number = {1} and User_Type = {2} and SECURITYROLEID = {3}";


            sql = string.Format(sql, SmartViewDatabase, favoriteId, userType, SqlHelper.FormatString(securityId));

            short securityCount = GetSqlShortValue(sql, "SecurityCount", 0);

            return securityCount > 0;
        }

        /// <summary>
        /// Turns a bool into the 0 or 1 short written to the All_Companies and All_Users columns by
        /// SaveFavorite: true gives 1 and false gives 0.
        /// </summary>
        public static short GetSqlBooleanValue(bool booleanValue)
        {
            return (short)(booleanValue ? 1 : 0);
        }

        /// <summary>
        /// A favorite number of 0 means insert under a newly allocated number, and any other number
        /// means update that row. Both templates share one argument list. The update template skips
        /// placeholders {2}, {4} and {5}, so SmartList_ID, Favorite_Type and Restriction_Value keep
        /// their inserted values. The method returns the number that was written, which is the new
        /// one after an insert.
        /// </summary>
        public int SaveFavorite(int favoriteNumber, string favoriteName, int smartlistIndex, string filter,
            string filterDescription, short favoriteType, bool allUsers, bool allCompanies, int maxRecords)
        {
            bool addFavorite = true;
            if (favoriteNumber == 0)
            {
                // The new number is one above the current maximum. With favorites 1, 2 and 5 it is
                // 6, and with an empty table it is 1.
                favoriteNumber = GetNextFavoriteNumber();
            }
            else
            {
                addFavorite = false;
            }

            string sql;
            if (addFavorite)
            {
                sql = @"insert into {0}..SV00100 (Favorite_Number, SmartList_ID, Favorite_Description, Restriction_Value, Favorite_Type, ";
                sql += "Max_Records, All_Companies, All_Users, Restriction_Text, Restriction_Description) ";
                sql += "values ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})";
            }
            else
            {
                sql = "update {0}..SV00100 set Favorite_Description = {3}, Max_Records = {6}, All_Companies = {7}, All_Users = {8}, ";
                sql += "Restriction_Text = {9}, Restriction_Description = {10} where Favorite_Number = {1}";
            }

            // smartlistIndex must be a valid index into _smartLists, because the SmartList ID is
            // read even for an update that does not use it. On insert, Restriction_Value is
            // written as the literal empty string.
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, SqlHelper.FormatString(_smartLists[smartlistIndex].SmartlistId),
                SqlHelper.FormatString(favoriteName), "''", favoriteType, maxRecords, GetSqlBooleanValue(allCompanies),
                GetSqlBooleanValue(allUsers), SqlHelper.FormatString(filter), SqlHelper.FormatString(filterDescription));
            ExecuteNonQuerySql(sql);
            return favoriteNumber;
        }

        public int GetNextFavoriteNumber()
        {

            // isnull makes an empty SV00100 return 0, so the caller's +1 starts numbering at 1.
            string sql = "select isnull(max(Favorite_Number), 0) as MaxFavoriteNumber from {0}..SV00100";
            sql = string.Format(sql, SmartViewDatabase);
            return GetSqlIntegerValue(sql, "MaxFavoriteNumber", 0) + 1;
        }

        /// <summary>
        /// Looks up the SV00101 row for one field of a favorite. If a row exists, it copies its
        /// position, sort and summary settings into the out parameters and returns true. Only the
        /// first row is used when several match.
        /// </summary>
        public bool IsFieldSelectedForFavorite(int favoriteNumber, short tableNumber, int fieldNumber,
            out short columnNumber, out short sortColumn, out short sortOrder, out short footerSummaryMethod, out short groupSummaryMethod)
        {
            string sql = "select COLNUMBR, Sort_Column, Sort_Order, Footer_Summary, Group_Summary from {0}..SV00101";
            sql += " where Favorite_Number = {1} and Table_Number = {2} and Field_Number = {3}";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber, tableNumber, fieldNumber);

            using (System.Data.DataTable dataTable = new System.Data.DataTable())
            {
                using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
                {
                    dataAdapter.Fill(dataTable);
                }

                if (dataTable.Rows.Count != 0)
                {
                    System.Data.DataRow row = dataTable.Rows[0];
                    columnNumber = short.Parse(row["COLNUMBR"].ToString());
                    sortColumn = short.Parse(row["Sort_Column"].ToString());
                    sortOrder = short.Parse(row["Sort_Order"].ToString());
                    footerSummaryMethod = short.Parse(row["Footer_Summary"].ToString());
                    groupSummaryMethod = short.Parse(row["Group_Summary"].ToString());
                    return true;
                }

                // Every path must assign the out parameters. The not-found defaults are -1 for
                // column number and sort column, and 0 for sort order and both summary methods.
                columnNumber = -1;
                sortColumn = -1;
                sortOrder = 0;
                footerSummaryMethod = 0;
                groupSummaryMethod = 0;
                return false;
            }
        }

        /// <summary>
        /// True only for lists with the DynamicsGp connector type whose connector reports a status
        /// for the product and list number. A view ("V" in sysobjects) named by the connector's
        /// status test must also exist in DatabaseName. Every other combination returns false.
        /// </summary>
        public bool HasStatus(int smartlistIndex)
        {
            if (_smartLists[smartlistIndex].Connector == Enums.ConnectorType.DynamicsGp)
            {
                if (Connectors.DynamicsGpConnector.HasStatus(_smartLists[smartlistIndex].ProductId, _smartLists[smartlistIndex].SmartListNumber))
                {
                    string sql = Connectors.DynamicsGpConnector.GetStatusTestView(_smartLists[smartlistIndex].SmartListNumber);
                    return DoesSqlObjectExist(sql, "V", DatabaseName);
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Status labels come from the connector only for the DynamicsGp connector type; other
        /// lists get an empty tree. The labels are appended in order, so node position and Status
        /// array index stay the same for LoadStatusNode and GetTableSql.
        /// </summary>
        public void LoadStatusTree(int smartlistIndex, TreeList statusTree)
        {
            statusTree.Nodes.Clear();
            List<string> statusList = new List<string>();
            if (_smartLists[smartlistIndex].Connector == Enums.ConnectorType.DynamicsGp)
            {
                statusList = Connectors.DynamicsGpConnector.GetStatusList(_smartLists[smartlistIndex].ProductId, _smartLists[smartlistIndex].SmartListNumber);
            }

            foreach (string item in statusList)
            {
                LoadStatusNode(statusTree, item, smartlistIndex);
            }
        }

        /// <summary>
        /// The current node count is the position the new node takes, and it indexes the list's
        /// Status array, which must be at least that long. Indeterminate there means not yet
        /// chosen: it is replaced by Checked and saved back. Any other stored state is reused. For
        /// example, a Status of [Indeterminate, Unchecked] gives a checked first node and an
        /// unchecked second one.
        /// </summary>
        public void LoadStatusNode(TreeList statusTree, string nodeText, int smartlistIndex)
        {
            int index = statusTree.Nodes.Count;
            CheckState checkState = CheckState.Checked;
            if (_smartLists[smartlistIndex].Status[index] == CheckState.Indeterminate)
            {
                _smartLists[smartlistIndex].Status[index] = checkState;
            }
            else
            {
                checkState = _smartLists[smartlistIndex].Status[index];
            }

            statusTree.AppendNode(new object[] { nodeText }, null, checkState);
        }

        /// <summary>
        /// Builds a group-by clause from the grouping fields that the connector's SQL returns for
        /// the list. Each field becomes T plus its table number, a dot, and its name passed through
        /// SqlHelper.AddBrackets, with date fields wrapped by GetDateDisplaySql. The result starts
        /// with a space so it can be appended, and it is the empty string when the list has no
        /// grouping fields.
        /// </summary>
        public string GetGroupByClause(string smartlistId)
        {
            string sql = Connectors.SmartListBuilderConnector.GetGroupByFieldsSql(SmartViewDatabase, smartlistId);
            System.Data.DataTable dataTable = new System.Data.DataTable();
            using (var dataAdapter = new SqlDataAdapter(sql, _dataConnection))
            {
                dataAdapter.Fill(dataTable);
            }

            if (dataTable.Rows.Count > 0)
            {
                string groupByClause = " group by ";
                bool firstField = true;
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    short fieldType = short.Parse(row["FIELDTYPE"].ToString());
                    short dateDisplayOption = short.Parse(row["Date_Display_Option"].ToString());
                    short tableNumber = short.Parse(row["Table_Number"].ToString());
                    short fieldNumber = short.Parse(row["Field_Number"].ToString());
                    // For a field that is not external, the SmartList_Field_Name value is replaced
                    // by the physical name looked up from its table and field numbers. For an
                    // external field, that value is used as read.
                    bool externalTable = short.Parse(row["External_Table"].ToString()) == 1;
                    string physicalName = row["SmartList_Field_Name"].ToString().Trim();
                    if (!externalTable)
                    {
                        physicalName = GetSmartListBuilderFieldPhysicalName(smartlistId, tableNumber, fieldNumber);
                    }

                    // The alias is the letter T followed by the table number, so table number 4
                    // gives T4.
                    var column = string.Format("T{0}.{1}", tableNumber, SqlHelper.AddBrackets(physicalName));
                    // Field type 3 is grouped on the same date expression used for display, for
                    // example DATEPART(yy, T1.[col]), so the grouping matches the displayed value.
                    if (fieldType == Constants.FieldTypeDate)
                    {
                        column = GetDateDisplaySql(dateDisplayOption, column);
                    }

                    // The firstField flag places commas only between fields. Two fields give "
                    // group by A, B".
                    if (firstField)
                    {
                        firstField = false;
                    }
                    else
                    {
                        groupByClause += ", ";
                    }

                    groupByClause += column;
                }
                return groupByClause;
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps a date display option to a T-SQL date expression around fieldName. Options 3 to 7
        /// are handled, and any other value returns fieldName unchanged. For example, option 6 with
        /// T1.X gives DATENAME(mm, T1.X) + ' ' + DATENAME(yy, T1.X).
        /// </summary>
        public static string GetDateDisplaySql(short dateDisplayOption, string fieldName)
        {
            switch (dateDisplayOption)
            {
                case 4: //Month name
                    return string.Format("DATENAME(mm, {0})", fieldName);
                case 3: //Day
                    return string.Format("DATEPART(dd, {0})", fieldName);
                case 5: //Year
                    return string.Format("DATEPART(yy, {0})", fieldName);
                case 6: //Month Name & Year
                    return string.Format("DATENAME(mm, {0}) + ' ' + DATENAME(yy, {0})", fieldName);
                case 7: //Day Name
                    return string.Format("DATENAME(dw, {0})", fieldName);
                default:
                    return fieldName;
            }
        }

        /// <summary>
        /// Counts sysobjects rows with the given name and xtype, such as "U" for a user table or
        /// "V" for a view. An empty database adds no prefix, so the query runs in whatever database
        /// the connection is using.
        /// </summary>
        public static string GetObjectExistsSql(string objectName, string objectType, string database)
        {
            string sql = "select count(*) as ObjectCount from ";
            if (database != string.Empty)
            {
                sql += database + "..";
            }

            sql += "sysobjects where name = {0} and xtype = {1}";
            sql = string.Format(sql, SqlHelper.FormatString(objectName), SqlHelper.FormatString(objectType));
            return sql;
        }

        /// <summary>
        /// True when the count from GetObjectExistsSql is above zero, using the default connection.
        /// </summary>
        public bool DoesSqlObjectExist(string objectName, string objectType, string database)
        {
            string sql = GetObjectExistsSql(objectName, objectType, database);

            short objectCount = GetSqlShortValue(sql, "ObjectCount", 0);

            return objectCount > 0;
        }

        /// <summary>
        /// Same check as the overload above, but the count query runs on the connection the caller
        /// passes in.
        /// </summary>
        public bool DoesSqlObjectExist(string objectName, string objectType, string database, SqlConnection overrideConnection)
        {
            string sql = GetObjectExistsSql(objectName, objectType, database);

            short objectCount = GetSqlShortValue(sql, "ObjectCount", 0, overrideConnection);

            return objectCount > 0;
        }

        /// <summary>
        /// The config setting acts as a cache. When it is blank or whitespace, the database is
        /// probed and the result is stored as bool.ToString text ("True" or "False"). Later calls
        /// only read it back: any text other than "TRUE" in any case reads as false. Clearing the
        /// setting forces a new probe.
        /// </summary>
        public bool GetProductInstallStatus(string configSetting, string objectName, string objectType, string database)
        {
            string installed = ConfigSettings.ReadSetting(configSetting);

            if (string.IsNullOrWhiteSpace(installed))
            {
                bool isInstalled = DoesSqlObjectExist(objectName, objectType, database);


                ConfigSettings.WriteSetting(configSetting, isInstalled.ToString());
                return isInstalled;
            }

            return installed.ToUpper() == "TRUE";
        }

        public void SetProductInstallStatus()
        {
            // The extender flag is probed live on every call, while the other flags go through the
            // config cache.
            ExtenderInstalled = DoesSqlObjectExist("EXT20010", "U", string.Empty);


            // Each probe looks for a user table. Some look in SmartViewDatabase, and those with an
            // empty database look in the connection's current database.
            SmartListBuilderInstalled = GetProductInstallStatus("SmartListBuilderInstalled", "SLB10000", "U", SmartViewDatabase);
            FieldServiceInstalled = GetProductInstallStatus("FieldServiceInstalled", "SVC00200", "U", string.Empty);
            ProjectAccountingInstalled = GetProductInstallStatus("ProjectAccountingInstalled", "PA01101", "U", string.Empty);
            FixedAssetsInstalled = GetProductInstallStatus("FixedAssetsInstalled", "FA00100", "U", string.Empty);
            HumanResourcesInstalled = GetProductInstallStatus("HumanResourcesInstalled", "HR2APP12", "U", SmartViewDatabase);
            AnalyticalAccountingInstalled = GetProductInstallStatus("AnalyticalAccountingInstalled", "AAG00400", "U", string.Empty);
            ManufacturingInstalled = GetProductInstallStatus("ManufacturingInstalled", "MOP1000", "U", String.Empty);
            CanadianPayrollInstalled = GetProductInstallStatus("CanadianPayrollInstalled", "CPY10100", "U", String.Empty);
        }

        /// <summary>
        /// True only when the AnalyticalAccountingInstalled flag is set, the list number is between
        /// 1 and 5 inclusive, and at least one loaded column in _columns belongs to
        /// AnalyticalAccountingDict.
        /// </summary>
        public bool AddAnalyticalAccountingFields(short smartlistNumber)
        {
            if (AnalyticalAccountingInstalled)
            {
                if (smartlistNumber >= 1 & smartlistNumber <= 5)
                {
                    return _columns.Any(column => column.ProductId == Constants.AnalyticalAccountingDict);
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the cached TableSql unless it is blank or updateCache is set. On a rebuild, the
        /// SQL is chosen by connector type, and for DynamicsGp also by product ID. A product ID
        /// with no case leaves the result empty, and because an empty cache counts as blank, the
        /// next call rebuilds again. Any exception goes to DisplayError and returns an empty string
        /// without touching the cache.
        /// </summary>
        public string GetTableSql(int smartlistIndex, TreeList statusTree, bool updateCache)
        {
            try
            {
                // The non-short-circuit | evaluates both sides. Either a blank cache or an
                // explicit refresh request forces the rebuild.
                if (string.IsNullOrWhiteSpace(_smartLists[smartlistIndex].TableSql) |
                    updateCache)
                {
                    string returnFields = string.Empty;

                    switch (_smartLists[smartlistIndex].Connector)
                    {
                        case Enums.ConnectorType.DynamicsGp:
                            switch (_smartLists[smartlistIndex].ProductId)
                            {
                                case Constants.DynamicsDict:
                                    // The three slots start false, which stands for unselected.
                                    // Status checkboxes fill them by node position, so the status
                                    // tree holds at most three nodes here.
                                    bool[] selectedStatuses = new bool[3];
                                    if (HasStatus(smartlistIndex))
                                    {
                                        for (int index = 0; index < statusTree.Nodes.Count; index++)
                                        {
                                            if (updateCache)
                                            {
                                                // On a refresh, the tree's current checks are saved
                                                // into Status, so LoadStatusNode restores them the
                                                // next time the tree is built.
                                                _smartLists[smartlistIndex].Status[index] = statusTree.Nodes[index].CheckState;
                                            }

                                            selectedStatuses[index] = statusTree.Nodes[index].CheckState == CheckState.Checked;
                                        }
                                    }

                                    returnFields = Connectors.DynamicsGpConnector.GetDynamicsTableSql(_smartLists[smartlistIndex].SmartListNumber,
                                        AddAnalyticalAccountingFields(_smartLists[smartlistIndex].SmartListNumber), selectedStatuses, SmartViewDatabase);
                                    // Extender fields are added only for this product, and only
                                    // when the extender product is installed.
                                    if (IsProductInstalled(Constants.ExtenderDict))
                                    {
                                        returnFields = AddExtenderFields(returnFields, smartlistIndex);
                                    }
                                    break;

                                case Constants.FieldServiceDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetFieldServiceTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber);
                                    break;
                                case Constants.ProjectAccountingDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetProjectAccountingTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber);
                                    break;
                                case Constants.HumanResourcesDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetHumanResourcesTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber,
                                                SmartViewDatabase);
                                    break;
                                case Constants.FixedAssetsDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetFixedAssetsTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber);
                                    break;
                                case Constants.AnalyticalAccountingDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetAnalyticalAccountingTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber);
                                    break;
                                case Constants.ManufacturingDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetManufacturingTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber);
                                    break;
                                case Constants.CanadianPayrollDict:
                                    returnFields = Connectors.DynamicsGpConnector.GetCanadianPayrollTableSql(
                                                _smartLists[smartlistIndex].SmartListNumber);
                                    break;
                            }
                            break;

                        case Enums.ConnectorType.SmartListBuilder:
                            // A multi-company list receives the literal text <<COMPANY_ID>> in
                            // place of the current DatabaseName.
                            string companyIdPassthrough = _smartLists[smartlistIndex].MulticompanySmartList ? "<<COMPANY_ID>>" : DatabaseName;
                            returnFields = GetSmartListBuilderTableSql(_smartLists[smartlistIndex].SmartlistId,
                                companyIdPassthrough, GpVersion, _smartLists[smartlistIndex].MulticompanySmartList);
                            break;

                        case Enums.ConnectorType.Extender:
                            returnFields = GetExtenderTableSql(_smartLists[smartlistIndex].SmartlistId);
                            break;
                    }

                    // The rebuilt SQL, even an empty string, replaces the cache before it is
                    // returned.
                    _smartLists[smartlistIndex].TableSql = returnFields;

                    return returnFields;
                }

                return _smartLists[smartlistIndex].TableSql;
            }
            catch (Exception exception)
            {
                DisplayError(exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// True when SLB11000 has at least one additional-table row for this list and table number.
        /// These are the same rows that GetMatchedTableSql turns into union branches.
        /// </summary>
        public bool IsMatchedTable(string smartlistId, int tableNumber)
        {
            string sql = "select count(*) as TableCount from {0}..SLB11000 where SmartList_ID = {1} and Table_Number = {2}";
            sql = string.Format(sql, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber);
            int matchedTables = GetSqlIntegerValue(sql, "TableCount", 0);

            return matchedTables > 0;
        }

        /// <summary>
        /// Builds one " union select ... from tableName" branch for an additional table. It takes
        /// SLB11100 field rows for the pair of tables, aliased with the SLB10200 physical names and
        /// ordered by field number, so columns line up by position with the primary select. With
        /// includeTableName, the branch starts with its table number as SLB_TYPE_{tableNumber}. For
        /// example, tableNumber 2 and matched table 5 give " union select 5 as SLB_TYPE_2, A as B,
        /// 0 as C from TBL".
        /// </summary>
        public string GetMatchedFieldSql(string smartlistId, short tableNumber, short matchedTableNumber,
            string tableName, bool includeTableName)
        {
            string sql = string.Format("select SLB11100.TBLPHYSNM as FieldName, SLB10200.TBLPHYSNM as FieldAlias, SLB10200.FIELDTYPE, SLB11100.Blank_Field_CB"
                + " from {0}..SLB11100 left join {0}..SLB10200 SLB10200 on SLB11100.SmartList_ID = SLB10200.SmartList_ID"
                + " and SLB11100.Table_Number = SLB10200.Table_Number and SLB11100.Field_Number = SLB10200.Field_Number"
                + " where SLB11100.SmartList_ID = {1} and SLB11100.Table_Number = {2} and SLB11100.Additional_Table_Number = {3}"
                + " and (SLB11100.SmartList_Field_Name <> '' or SLB11100.Blank_Field_CB = 1)"
                + " order by SLB10200.Field_Number",
                SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber, matchedTableNumber);
            string selectSql = " union select ";
            bool firstColumn = true;
            if (includeTableName)
            {
                selectSql += string.Format("{0} as SLB_TYPE_{1}", matchedTableNumber, tableNumber);
                firstColumn = false;
            }

            System.Data.DataTable dataTable = new System.Data.DataTable();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
            {
                dataAdapter.Fill(dataTable);
            }

            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                string fieldName = row["FieldName"].ToString().Trim();
                string fieldAlias = row["FieldAlias"].ToString().Trim();
                bool blankField = short.Parse(row["Blank_Field_CB"].ToString()) == 1;
                // A row without an alias is skipped without a comma, which includes a null from
                // the left join, since null reads as "".
                if (!string.IsNullOrWhiteSpace(fieldAlias))
                {
                    // A field with neither a source name nor the blank flag has nothing to select,
                    // so it is dropped entirely.
                    if (string.IsNullOrWhiteSpace(fieldName) && !blankField)
                    {
                        continue;
                    }

                    if (firstColumn)
                    {
                        firstColumn = false;
                    }
                    else
                    {
                        selectSql += ", ";
                    }

                    // Past the check above, an empty name implies the blank flag. This branch
                    // therefore runs for every blank field, even one that has a name, and emits a
                    // typed constant so the union column types stay compatible.
                    if (blankField || string.IsNullOrWhiteSpace(fieldName))
                    {
                        switch (short.Parse(row["FIELDTYPE"].ToString()))
                        {
                            case Constants.FieldTypeDate:
                            case Constants.FieldTypeTime:
                                // Date and time columns get a fixed date literal, numeric-like
                                // types get 0, and all other types get an empty string.
                                selectSql += "'1900-01-01'";
                                break;
                            case Constants.FieldTypeInteger:
                            case Constants.FieldTypeLongInteger:
                            case Constants.FieldTypeCurrency:
                            case Constants.FieldTypeBoolean:
                            case Constants.FieldTypePercentage:
                            case Constants.FieldTypeQuantity:
                                selectSql += "0";
                                break;
                            default:
                                selectSql += "''";
                                break;
                        }
                    }
                    else
                    {
                        selectSql += fieldName;
                    }
                    selectSql += " as " + fieldAlias;
                }
            }

            selectSql += " from " + tableName;

            return selectSql;
        }

        /// <summary>
        /// Returns a parenthesised union: the primary table's select followed by one
        /// GetMatchedFieldSql branch per SLB11000 row. The physical table name comes from SLB10100,
        /// or an empty string if none is found. The primary columns are SLB10200 fields for this
        /// table that have a matched name, the blank flag, or field number 0. distinct removes
        /// repeats caused by the left join producing one row per SLB11100 match. Union, rather than
        /// union all, also drops duplicate rows across branches.
        /// </summary>
        public string GetMatchedTableSql(string smartListId, short tableNumber)
        {
            string main_sql = "select TBLPHYSNM from {0}..SLB10100 where SmartList_ID = {1} and Table_Number = {2}";
            main_sql = string.Format(main_sql, SmartViewDatabase, SqlHelper.FormatString(smartListId), tableNumber);
            string tableName = GetSqlStringValue(main_sql, "TBLPHYSNM", "").Trim();

            string primarySql = string.Format("select distinct SLB10200.TBLPHYSNM as FieldName, SLB10200.Field_Number"
                + " from {0}..SLB10200 SLB10200 left join {0}..SLB11100 SLB11100 on SLB11100.SmartList_ID = SLB10200.SmartList_ID"
                + " and SLB11100.Table_Number = SLB10200.Table_Number and SLB11100.Field_Number = SLB10200.Field_Number"
                + " where SLB10200.SmartList_ID = {1} and SLB10200.Table_Number = {2}"
                + " and (SLB11100.SmartList_Field_Name <> '' or SLB11100.Blank_Field_CB = 1 or SLB10200.Field_Number = 0)"
                + " order by SLB10200.Field_Number",
                SmartViewDatabase, SqlHelper.FormatString(smartListId), tableNumber);
            string selectSql = "(select ";
            bool firstColumn = true;
            bool includeTableName = false;
            System.Data.DataTable primaryTable = new System.Data.DataTable();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(primarySql, _dataConnection))
            {
                dataAdapter.Fill(primaryTable);
            }

            foreach (System.Data.DataRow row in primaryTable.Rows)
            {
                string fieldName = row["FieldName"].ToString().Trim();
                if (firstColumn)
                {
                    firstColumn = false;
                }
                else
                {
                    selectSql += ", ";
                }

                // Field number 0 becomes the constant 0 named SLB_TYPE_{tableNumber}, marking rows
                // from the primary table. Its presence turns on includeTableName, so each
                // additional branch supplies its own table number in the same column position.
                // With table 1 and additional table 3, the primary select gives 0 and the branch
                // gives 3.
                if (short.Parse(row["Field_Number"].ToString()) == 0)
                {
                    selectSql += "0 as SLB_TYPE_" + tableNumber;
                    includeTableName = true;
                }
                else
                {
                    selectSql += fieldName;
                }
            }

            // The DataTable is reused. Clear drops the rows, and the next Fill adds the SLB11000
            // columns beside the old ones.
            primaryTable.Clear();

            selectSql += " from " + tableName;

            string secondarySql = string.Format("select Additional_Table_Number, TBLPHYSNM from {0}..SLB11000 where SmartList_ID = {1} and Table_Number = {2}",
                SmartViewDatabase, SqlHelper.FormatString(smartListId), tableNumber);
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(secondarySql, _dataConnection))
            {
                dataAdapter.Fill(primaryTable);
            }

            foreach (System.Data.DataRow row in primaryTable.Rows)
            {
                string otherTableName = row["TBLPHYSNM"].ToString().Trim();
                short otherTableNumber = short.Parse(row["Additional_Table_Number"].ToString());
                selectSql += GetMatchedFieldSql(smartListId, tableNumber, otherTableNumber, otherTableName, includeTableName);
            }

            // The closing parenthesis balances the "(select " opened above, so the whole union can
            // be used as one derived source.
            selectSql += ")";

            return selectSql;
        }

        /// <summary>
        /// The last character of the ID is parsed as the line number, and the characters between
        /// the first and last are the form ID. For example, "XORDER3" gives line number 3 and form
        /// ID "ORDER". The ID needs at least two characters and a final digit, or Substring or
        /// Parse throws.
        /// </summary>
        public string GetExtenderFormIdFromSmartListId(string smartlistId, out short lineNumber)
        {
            lineNumber = short.Parse(smartlistId.Substring(smartlistId.Length - 1, 1));
            return smartlistId.Substring(1, smartlistId.Length - 2);
        }

        /// <summary>
        /// Collects nonzero field IDs from the form's EXT20200 slots: 15 plus 15 main slots, and 5
        /// plus 5 detail slots when detailSmartList is set. It also reads 15 slots from each
        /// EXT20201 row with Extra_Window_Type 1. Zero marks an empty slot. Each non-empty list
        /// becomes an EXT20010 select of unhidden fields, and the selects are joined with union
        /// all. The EXT tables carry no database prefix, so they are read from the connection's
        /// current database.
        /// </summary>
        public string GetExtenderFieldListSql(string extenderFormId, bool detailSmartList)
        {
            string sql = "select Extender_Form_ID";
            for (int i = 1; i <= 15; i++)
            {
                sql += ", Extender_Field_IDs_" + i;
            }

            for (int i = 1; i <= 15; i++)
            {
                sql += ", Extender_Field_IDs_2_" + i;
            }

            if (detailSmartList)
            {
                for (int i = 1; i <= 5; i++)
                {
                    sql += ", Detail_Field_IDs_" + i;
                }
                for (int i = 1; i <= 5; i++)
                {
                    sql += ", Detail_Field_IDs_2_" + i;
                }
            }
            sql += " from EXT20200 where Extender_Form_ID = " + SqlHelper.FormatString(extenderFormId);

            string mainList = string.Empty;
            bool mainListHasData = false;
            string detailList = string.Empty;
            bool detailListHasData = false;

            System.Data.DataTable dataTable = new System.Data.DataTable();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
            {
                dataAdapter.Fill(dataTable);
            }

            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                for (int i = 1; i <= 15; i++)
                {
                    // Slots are read in pairs, so the main list interleaves the two sets. For
                    // example, IDs_1=10, IDs_2_1=40 and IDs_2=11 give "10, 40, 11". Every slot
                    // value must parse as a 16-bit integer.
                    int fieldId = short.Parse(row["Extender_Field_IDs_" + i]
                        .ToString());
                    if (fieldId != 0)
                    {
                        if (mainListHasData)
                        {
                            mainList += ", ";
                        }
                        else
                        {
                            mainListHasData = true;
                        }
                        mainList += fieldId.ToString();
                    }

                    fieldId = short.Parse(row["Extender_Field_IDs_2_" + i]
                        .ToString());
                    if (fieldId != 0)
                    {
                        if (mainListHasData)
                        {
                            mainList += ", ";
                        }
                        else
                        {
                            mainListHasData = true;
                        }
                        mainList += fieldId.ToString();
                    }
                }

                // Detail slots are read only when the query above selected those columns.
                // Otherwise, indexing the row by their names would fail.
                if (detailSmartList)
                {
                    for (int i = 1; i <= 5; i++)
                    {
                        int fieldId = short.Parse(row["Detail_Field_IDs_" + i]
                        .ToString());
                        if (fieldId != 0)
                        {
                            if (detailListHasData)
                            {
                                detailList += ", ";
                            }
                            else
                            {
                                detailListHasData = true;
                            }

                            detailList += fieldId.ToString();
                        }

                        fieldId = short.Parse(row["Detail_Field_IDs_2_" + i].ToString());
                        if (fieldId != 0)
                        {
                            if (detailListHasData)
                            {
                                detailList += ", ";
                            }
                            else
                            {
                                detailListHasData = true;
                            }
                            detailList += fieldId.ToString();
                        }
                    }
                }
            }

            bool extraListHasData = false;
            string extraList = string.Empty;
            sql = "select Window_Number";
            for (int i = 1; i <= 15; i++)
            {
                sql += ", Extender_Field_IDs_" + i;
            }

            sql += " from EXT20201 where Extender_Form_ID = " + SqlHelper.FormatString(extenderFormId);
            sql += " and Extra_Window_Type = 1";
            // Clear drops only the rows, and the columns of the earlier query remain, but the loop
            // below reads only the slot names this query selects.
            dataTable.Clear();

            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, _dataConnection))
            {
                dataAdapter.Fill(dataTable);
            }
            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                for (int i = 1; i <= 15; i++)
                {
                    int fieldId = short.Parse(row["Extender_Field_IDs_" + i].ToString());
                    if (fieldId != 0)
                    {
                        if (extraListHasData)
                        {
                            extraList += ", ";
                        }
                        else
                        {
                            extraListHasData = true;
                        }

                        extraList += fieldId.ToString();
                    }
                }
            }

            // The DetailField column tags origin: 1 for detail fields, and 0 for both main and
            // extra-window fields. When no list has IDs, the result stays the empty string.
            string selectSql = string.Empty;
            if (mainListHasData)
            {
                selectSql = "select 0 as DetailField, Field_ID, rtrim(FIELDNAM) as FIELDNAM, FIELDTYPE, Extender_List_ID, DECPLCUR, rtrim(String_Mask) as String_Mask from EXT20010 where Hide_Field = 0 and Field_ID in (" + mainList + ")";
            }

            if (detailListHasData)
            {
                if (mainListHasData)
                {
                    // A union all separator is added only when an earlier branch exists. For
                    // example, an empty main list with detail and extra IDs gives "select 1 ...
                    // union all select 0 ...".
                    selectSql += " union all ";
                }
                selectSql += "select 1 as DetailField, Field_ID, rtrim(FIELDNAM) as FIELDNAM, FIELDTYPE, Extender_List_ID, DECPLCUR, rtrim(String_Mask) as String_Mask from EXT20010 where Hide_Field = 0 and Field_ID in (" + detailList + ")";
            }

            if (extraListHasData)
            {
                if (mainListHasData | detailListHasData)
                {
                    selectSql += " union all ";
                }
                selectSql += "select 0 as DetailField, Field_ID, rtrim(FIELDNAM) as FIELDNAM, FIELDTYPE, Extender_List_ID, DECPLCUR, rtrim(String_Mask) as String_Mask from EXT20010 where Hide_Field = 0 and Field_ID in (" + extraList + ")";
            }

            return selectSql;
        }
    }
}
