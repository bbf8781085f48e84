/*
 * Builds the field tree and the SQL select expressions for a smart list's columns, and works out
 * the key columns that identify a row. LoadColumns clears the shared column, group, sort and
 * summary state and the TreeList, then fills the tree either from the list's own column objects or
 * through the loader for its connector; SelectFavoriteFields afterwards checks nodes and adds the
 * sort items stored for a favourite. GetFieldSql turns one field's table and field numbers, type
 * and display options into an expression by calling GetStringSql, GetNegativeValuesSql,
 * GetAccountIndexSql and GetNoteSql, and returns a number format through an out parameter. The key
 * methods pair a key count from GetNumberOfDynamicKeys with a matching column prefix from
 * GetDynamicKeySql, read a key from the focused grid row and build placeholder key columns. The
 * query helpers run through _dataConnection with SqlDataAdapter.Fill, which opens the connection
 * itself when it is closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Classes;
using SmartView.Connectors;

// ReSharper disable InconsistentNaming
namespace SmartView
{
    public partial class DataAccess
    {
        /// <summary>
        /// Saved favourite rows are read from SV00101 in the SmartView database and are selected by
        /// favourite number alone; smartlistIndex is only passed on to AddSortItem. Rows arrive
        /// ordered by COLNUMBR, so sort items are added in the saved column order. Nodes are only
        /// checked, never created, so a check takes effect only when LoadColumns has already filled
        /// the tree.
        /// </summary>
        public void SelectFavoriteFields(TreeList treeFieldList, int smartlistIndex, int favoriteNumber)
        {
            // Previously checked nodes are cleared first, so only the favourite's fields end up
            // checked.
            ClearCheckedNodes(treeFieldList);

            //Query the Favorite Fields
            var sql = "select COLNUMBR, Sort_Column, Sort_Order, Footer_Summary, Group_Summary, Table_Number, Field_Number from {0}..SV00101";
            // The {1} slot takes favoriteNumber as a plain int, so the where clause compares
            // against a number literal; {0} takes SmartViewDatabase as written, and the two dots
            // after it select the default schema.
            sql += " where Favorite_Number = {1} order by COLNUMBR";
            sql = string.Format(sql, SmartViewDatabase, favoriteNumber);
            using (var dt = new DataTable())
            {
                // The adapter is disposed as soon as the rows are in the DataTable; Fill opens a
                // closed _dataConnection for the query and closes it again afterwards.
                using (var adapter = new SqlDataAdapter(sql, _dataConnection))
                {
                    adapter.Fill(dt);
                }

                //Loop through Favorite Fields
                foreach (DataRow row in dt.Rows)
                {
                    // The parse calls throw on a null or non-numeric column, which stops the whole
                    // loop.
                    var fieldNumber = int.Parse(row["Field_Number"].ToString());
                    // Table_Number is parsed as a short, so a stored value outside -32768..32767
                    // throws an OverflowException; there is no catch here, so earlier rows stay
                    // checked and keep their sort items.
                    var tableNumber = short.Parse(row["Table_Number"].ToString());
                    var sortColumn = int.Parse(row["Sort_Column"].ToString());
                    var sortOrder = short.Parse(row["Sort_Order"].ToString());
                    var footerSummary = short.Parse(row["Footer_Summary"].ToString());
                    // The index ties the saved table and field pair to both a sort item and a tree
                    // node; LoadColumns tags nodes with column indexes as text, and the lookup
                    // below searches with this index turned into text.
                    var index = GetIndexFromTableFieldNumber(tableNumber, fieldNumber);
                    // A sort item is added for every saved row, even when the table and field pair
                    // maps to no index.
                    AddSortItem(smartlistIndex, index, sortColumn, sortOrder, footerSummary);

                    // Index 0 or less means no matching field was found, so no tree node is
                    // checked for it.
                    if(index > 0)
                    {
                        //Select Field in the treeFieldList
                        var node = FindTreeListNode(treeFieldList, index.ToString());
                        // A node that is not in the tree is skipped without error, although its
                        // sort item has already been added.
                        if (node != null) node.CheckState = CheckState.Checked;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Picks the column query by the connector of the list at smartlistIndex; for DynamicsGp it
        /// passes the SmartView database, the list ID and the favourite number to
        /// DynamicsGpConnector.GetColumnSql.
        /// </summary>
        public string GetColumnSql(int smartlistIndex, int favoriteNumber)
        {
            switch (_smartLists[smartlistIndex].Connector)
            {
                    case Enums.ConnectorType.DynamicsGp:
                    return DynamicsGpConnector.GetColumnSql(SmartViewDatabase, _smartLists[smartlistIndex].SmartlistId, favoriteNumber);
                
            }

            // Connectors other than DynamicsGp get no column SQL.
            return string.Empty;
        }

        /// <summary>
        /// Runs columnSql unchanged through _dataConnection and turns each result row into one
        /// LoadField call. The result must supply Field_Number, Field_Display_Name, Default_Field,
        /// Field_Type, Field_Physical_Name, List_ID, Product_Id, Column_Number, Sort_Column,
        /// Sort_Order, Footer_Summary and Group_Summary. Every numeric column is parsed, so a null
        /// or non-numeric value throws; with no catch here, the exception reaches the caller after
        /// the earlier rows have already been loaded.
        /// </summary>
        public void LoadColumnsFromSql(TreeList treeFieldList, string columnSql, int smartlistIndex, int favoriteNumber)
        {
            var dataTable = new DataTable();
            using (var adapter = new SqlDataAdapter(columnSql, _dataConnection))
            {
                adapter.Fill(dataTable);
            }

            foreach (DataRow row in dataTable.Rows)
            {
                var nFieldNumber = short.Parse(row["Field_Number"].ToString());
                var szDisplayName = row["Field_Display_Name"].ToString();
                // Only a Default_Field of exactly 1 counts as default; 0, 2 or any other number
                // leaves the field unselected in the default layout.
                var isDefault = int.Parse(row["Default_Field"].ToString()) == 1;
                var nFieldType = short.Parse(row["Field_Type"].ToString());
                var szFieldOrig = row["Field_Physical_Name"].ToString();
                var nListId = short.Parse(row["List_ID"].ToString());
                var nProdId = short.Parse(row["Product_Id"].ToString());
                var nColumn = short.Parse(row["Column_Number"].ToString());
                var nSortColumn = short.Parse(row["Sort_Column"].ToString());
                var nSortOrder = short.Parse(row["Sort_Order"].ToString());
                var nFooter = short.Parse(row["Footer_Summary"].ToString());
                var nGroup = short.Parse(row["Group_Summary"].ToString());
                bool isSelected;

                // Favourite 0 means the default layout, where the field's own default flag decides
                // selection; for a saved favourite a field is selected when its column number is
                // not -1.
                if (favoriteNumber == 0)
                {
                    isSelected = isDefault;
                }
                else
                {
                    // Example: for favourite 4, a field with Column_Number 3 is selected, while
                    // Column_Number -1 marks a field that the favourite leaves out.
                    isSelected = nColumn != -1;
                }

                // Here the number format comes from the field type alone through
                // GetDynamicsNumberFormat, not from display options as in GetFieldSql.
                var szFieldFormat = GetDynamicsNumberFormat(nFieldType);
                // Only selected fields get their physical name turned into formatted SQL;
                // unselected fields keep the raw physical name.
                if (isSelected)
                {
                    // GetDynamicsFieldSql receives the field type and list ID along with the
                    // physical name, and its result replaces szFieldOrig, so LoadField gets an
                    // expression for selected fields and a bare name for the rest.
                    szFieldOrig = GetDynamicsFieldSql(szFieldOrig, nFieldType, nListId);
                }

                // Column, sort column, sort order, footer and group values from the row are passed
                // on as read, so each field keeps the favourite's saved layout.
                LoadField(treeFieldList, smartlistIndex, szFieldOrig, szDisplayName, nFieldType, szFieldFormat, 0, nFieldNumber, favoriteNumber, isSelected, nColumn, nSortColumn, nSortOrder, nFooter, nGroup, nProdId, 0, nListId);
            }
        }

        /// <summary>
        /// Resets all column state, then rebuilds the field tree for the list at smartlistIndex.
        /// Any exception, from the clears or from a loader, is caught and shown through
        /// DisplayError, so the caller never sees a failure and the tree may be left partly filled
        /// or empty.
        /// </summary>
        public void LoadColumns(TreeList treeFieldList, int smartlistIndex, int favoriteNumber)
        {
            try
            {
                // Columns, group, sort and summary items are cleared before anything is loaded, so
                // a call for another list starts empty and keeps none of the previous list's
                // settings.
                ClearColumns();
                ClearGroupItems();
                ClearSortItems();
                ClearSummaryItems();
                treeFieldList.Nodes.Clear();
                // Clearing column filters and refreshing ensures that no filter left from the
                // earlier list hides the nodes appended next.
                treeFieldList.ClearColumnsFilter();
                treeFieldList.Refresh();

                // A list that carries its own column definitions is loaded from them and skips the
                // database connectors.
                if (_smartLists[smartlistIndex].Columns != null)
                {
                    foreach (var c in _smartLists[smartlistIndex].Columns)
                    {
                        // Columns go into _columns in the order the list holds them, and each gets
                        // one root-level node, because AppendNode is given null as its parent.
                        _columns.Add(c);
                        var state = CheckState.Unchecked;
                        if (c.Default)
                        {
                            state = CheckState.Checked;
                        }

                        // The node shows the column name and the text from
                        // GetFieldTypeDescription, and it is checked for default columns and
                        // unchecked for the rest.
                        var node = treeFieldList.AppendNode(new object[] { c.ColumnName, GetFieldTypeDescription(c.FieldType) }, null, state);
                        // The tag holds the column index as invariant text, which the favourite
                        // code later uses to find the node.
                        node.Tag = c.Index.ToString(CultureInfo.InvariantCulture);

                        // With a favourite number other than 0, no sort items are added here, even
                        // for default columns; only the check states are set.
                        if (favoriteNumber == 0 && c.Default)
                        {
                            // Default sort items exist only for the default layout; 6 is passed as
                            // the footer summary.
                            AddSortItem(smartlistIndex, c.Index, c.SortColumn, c.SortOrder, 6);
                        }
                    }
                }
                else
                {
                    // BeginUpdate and EndUpdate bracket the bulk load, and the tree is updated
                    // again even when a loader throws.
                    treeFieldList.BeginUpdate();
                    try
                    {
                        // The column SQL is computed here but not passed on to any of the loaders
                        // below.
                        var columnSql = GetColumnSql(smartlistIndex, favoriteNumber);
                        // A connector with no matching case leaves the tree empty and raises no
                        // error.
                        switch (_smartLists[smartlistIndex].Connector)
                        {
                            case Enums.ConnectorType.DynamicsGp:
                                // LoadDynamicsFields takes favoriteNumber before smartlistIndex,
                                // the reverse of the other loaders, so keep this argument order
                                // when changing the call.
                                LoadDynamicsFields(treeFieldList, favoriteNumber, smartlistIndex);

                                // Extender window fields are added only when product 3107 is installed
                                // and the list belongs to product 0.
                                if (IsProductInstalled(Constants.ExtenderDict) && _smartLists[smartlistIndex].ProductId == Constants.DynamicsDict)
                                {
                                    // Extender window fields are appended after the regular
                                    // fields, to the same tree and inside the same BeginUpdate
                                    // bracket.
                                    LoadExtenderWindowFields(treeFieldList, smartlistIndex, favoriteNumber);
                                }
                                break;
                            case Enums.ConnectorType.SmartListBuilder:
                                LoadSmartListBuilderFields(treeFieldList, smartlistIndex, favoriteNumber);
                                break;
                            case Enums.ConnectorType.Extender:
                                LoadExtenderFields(treeFieldList, smartlistIndex, favoriteNumber);
                                break;
                        }
                    }
                    finally
                    {
                        // EndUpdate runs in finally, so a loader exception still reaches the outer
                        // catch with the tree no longer in update mode.
                        treeFieldList.EndUpdate();
                    }
                }
            }
            catch (Exception e)
            {
                // The error is shown here and swallowed, and LoadColumns returns normally.
                DisplayError(e);
            }
        }

        /// <summary>
        /// Format 2 is the phone mask, 3 the SSN mask and 4 the caller's own mask; every other
        /// format means no mask.
        /// </summary>
        public string GetStringMask(int stringFormat, string mask)
        {
            switch (stringFormat)
            {
                case 2:
                    return MaskPhoneNumber;
                case 3:
                    return MaskSsn;
                case 4:
                    // The caller's mask is returned as given, so a null mask comes back as null;
                    // GetStringSql treats null and blank the same way, as no mask.
                    return mask;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds one field's select expression in three stages: a base expression from table
        /// number, field number and calc, then wrapping by field type, then account and note
        /// lookups. numberFormat is assigned first so that every path sets it, and only numeric
        /// types replace it with a value from GetNumberFormat. On any exception the error is shown
        /// and both the expression and the format come back empty, so callers receive "" instead of
        /// an exception.
        /// </summary>
        public string GetFieldSql(int smartlistIndex, short tableNumber, short fieldNumber, int fieldType, string calc, string physicalName, bool useCurrencySymbol, bool useThousands, bool usePercentSymbol, short decimals, int stringFormat, string mask, out string numberFormat, bool displayAsAccount, bool displayAsNote, bool negativeValues, short negativeTable, short negativeField, short displayBlankDates, string tableName, string sqlDatabaseName)
        {
            try
            {
                numberFormat = string.Empty;
                string sql;

                // ReSharper disable once InvertIf
                if (tableNumber != 0)
                {
                    // Example: table 12, field 5 and an empty calc with physical name COL give
                    // "T12." followed by SqlHelper.AddBrackets("COL"); the list query must give
                    // that table the alias T12 for the expression to resolve.
                    if (fieldNumber != 0)
                    {
                        // A calculated field still gets the T{tableNumber} alias and brackets, so
                        // calc is expected to be a column name on that table rather than a full
                        // expression.
                        sql = string.IsNullOrWhiteSpace(calc) ? string.Format("T{0}.{1}", tableNumber, SqlHelper.AddBrackets(physicalName)) : string.Format("T{0}.{1}", tableNumber, SqlHelper.AddBrackets(calc));
                    }
                    else
                    {
                        //SLB; type 0 is alway flat data (one value) one field so no field number.
                        sql = "SLB_TYPE_" + tableNumber;
                    }
                }
                else
                {
                    // With no table number the calc text is used as the whole expression,
                    // unbracketed and without an alias.
                    sql = calc;
                }

                // Field types handled here are 1 and 2 (scaled numbers), 3 (dates), 4 (numbers
                // divided for percent), 5 (strings) and 6 (booleans); any other type keeps the raw
                // expression and an empty number format.
                switch (fieldType)
                {
                    case Constants.FieldTypeString:
                        var stringMask = GetStringMask(stringFormat, mask);
                        // The alias "T{tableNumber}" passed here must match the prefix built
                        // above, because GetStringSql strips it to find the column name; with
                        // table number 0 the alias is "T0", which the calc text does not carry.
                        // tableName and sqlDatabaseName serve only the column type lookup.
                        sql = GetStringSql(sql, stringMask, tableName, sqlDatabaseName, string.Format("T{0}", tableNumber));
                        break;
                    case Constants.FieldTypeBoolean:
                        // SqlHelper.GetBooleanSql wraps the expression, and boolean fields keep an
                        // empty number format.
                        sql = SqlHelper.GetBooleanSql(sql);
                        break;
                    case Constants.FieldTypeInteger:
                    case Constants.FieldTypeLongInteger:
                        // Without decimals and without a percent symbol, the integer expression is
                        // neither cast nor divided.
                        if (decimals > 0 || usePercentSymbol)
                        {
                            if (decimals > 0)
                            {
                                // With decimals > 0 the divisor gets one zero per decimal place,
                                // so 2 decimals yields "/100" and 3 yields "/1000"; the cast to
                                // numeric(19,5) keeps the division from truncating as integer
                                // division.
                                sql = string.Format("cast({0} as numeric(19,5))/1", sql) + "".PadRight(decimals, '0');
                            }
                            else
                            {
                                // When decimals is zero but a percent symbol is wanted, the
                                // divisor starts as "/1" so the "00" appended next still produces
                                // "/100".
                                sql = string.Format("cast({0} as numeric(19,5))/1", sql);
                            }
                            // Appending "00" multiplies the divisor by a further 100, so a percent
                            // value with 2 decimals becomes "/10000"; with no decimals it becomes
                            // "/100".
                            if (usePercentSymbol) sql = sql + "00";
                        }

                        if (negativeValues)
                        {
                            // The negative-value wrap is applied after any scaling, so the case
                            // expression compares the line item column but negates the already
                            // divided value.
                            sql = GetNegativeValuesSql(sql, _smartLists[smartlistIndex].SmartlistId, tableNumber, fieldNumber, negativeTable, negativeField);
                        }

                        // GetNumberFormat is reached whether or not the value was scaled, so a
                        // plain integer still gets a format built from the currency, thousands,
                        // percent and decimals options.
                        numberFormat = GetNumberFormat(useCurrencySymbol, useThousands, usePercentSymbol, decimals);
                        break;
                    case Constants.FieldTypeCurrency:
                        // Example: with a percent symbol, expression x becomes "(x/100)", with no
                        // cast added.
                        if (usePercentSymbol)
                        {
                            // Type 4 values are divided by 100 only for a percent display; the
                            // decimals setting is not applied to the SQL here and only feeds the
                            // number format.
                            sql = string.Format("({0}/100)", sql);
                        }

                        if (negativeValues)
                        {
                            // When percent display is on, the negative-value wrap receives the
                            // "(x/100)" expression, so the negated value is the divided one.
                            sql = GetNegativeValuesSql(sql, _smartLists[smartlistIndex].SmartlistId, tableNumber, fieldNumber, negativeTable, negativeField);
                        }

                        numberFormat = GetNumberFormat(useCurrencySymbol, useThousands, usePercentSymbol, decimals);
                        break;
                    case Constants.FieldTypeDate:
                        // Only the value 1 turns on the blank date wrap; 0 or any other value
                        // keeps the date as stored. Dates keep an empty number format.
                        if (displayBlankDates == 1)
                        {
                            // The value '1900-01-01' is treated as the blank date and turned into
                            // NULL; sql is passed twice, but only {0} is used in the format.
                            sql = string.Format("case when {0} = '1900-01-01' then NULL else {0} end", sql, sql);
                        }

                        break;
                }

                // Account and note lookups wrap whatever expression was built above, so they run
                // after the type-specific formatting and receive the formatted value as the lookup
                // key.
                if (displayAsAccount) sql = GetAccountIndexSql(sql, sqlDatabaseName);
                // When both flags are set, the note lookup receives the whole account lookup
                // subquery as its NOTEINDX value, because it wraps whatever sql holds at that
                // point.
                if (displayAsNote) sql = GetNoteSql(sql);

                return sql;
            }
            catch (Exception e)
            {
                DisplayError(e);
                // C# requires the out parameter to be assigned on this path too, because the try
                // block may have thrown before its own assignment.
                numberFormat = string.Empty;
                return string.Empty;
            }
        }

        /// <summary>
        /// With a mask, SqlHelper.GetMaskStringSql builds the result and no column type is looked
        /// up. Otherwise the column's SQL type comes from GetSqlFieldType, and every type except
        /// text is wrapped in rtrim. Example: "T5.[COL]" with alias "T5" gives column "COL"; if its
        /// type is char, the result is "rtrim(T5.[COL])".
        /// </summary>
        public string GetStringSql(string fieldName, string mask, string tableName, string sqlDatabaseName, string tableAlias)
        {
            //Check for mask
            if (!string.IsNullOrWhiteSpace(mask)) return SqlHelper.GetMaskStringSql(fieldName, mask);
            
            var database = string.Empty;
            // A blank database name or the company placeholder means the field lives in the
            // current company database.
            if (string.IsNullOrWhiteSpace(sqlDatabaseName) || sqlDatabaseName == "[<<COMPANY_ID>>]")
            {
                //This is a Dynamics GP Field
                database = DatabaseName;
            }
            else
            {
                // Any other name is used as written, including any brackets it carries; the
                // placeholder is compared exactly, so a different spelling or case of it is
                // treated as a real database name.
                database = sqlDatabaseName;
            }

            // The column name is recovered by stripping the alias with its dot, brackets and dots
            // from the expression; the result is only a plain column name when fieldName has the
            // form "T{n}.[name]".
            var column = fieldName.Replace(tableAlias + ".", "").Replace("[", "").Replace("]", "").Replace(".", "");
            // GetSqlFieldType is called for every unmasked string field, with the resolved
            // database, the table name and the stripped column.
            var fieldType = GetSqlFieldType(database, tableName, column);
            // Columns of SQL type text are returned unwrapped, because rtrim is only applied to
            // the other string types.
            if (fieldType == "text")
            {
                return fieldName;
            }
            
            return string.Format("rtrim({0})", fieldName);
        }

        /// <summary>
        /// Wraps the expression in a scalar subquery on GL00105 in the given database: top 1 keeps
        /// it to one value, rtrim trims ACTNUMST, and isnull turns a missing ACTINDX match into an
        /// empty string. Example: database D and expression T1.[ACTINDX] give "isnull((select top 1
        /// rtrim(ACTNUMST) from D..GL00105 where ACTINDX = T1.[ACTINDX]),'')".
        /// </summary>
        public static string GetAccountIndexSql(string fieldName, string database)
        {
            return string.Format("isnull((select top 1 rtrim(ACTNUMST) from {0}..GL00105 where ACTINDX = {1}),'')", database, fieldName);
        }

        /// <summary>
        /// Joins one substring call per segment of the current company, using the account separator
        /// that SqlHelper.FormatString turns into a SQL string. Example: fieldName ACTNUMBR,
        /// NumberOfSegments 2 and segments (1, length 3) and (2, length 4) give
        /// "substring(ACTNUMBR_1, 1, 3) + sep + substring(ACTNUMBR_2, 1, 4)", where sep is the
        /// formatted separator. A company with no segments gives an empty string.
        /// </summary>
        public string GetAccountNumberSql(string fieldName)
        {
            var company = GetCurrentCompany();
            var sql = string.Empty;

            // Segments are appended in the order the Segments collection holds them.
            foreach(var s in company.Segments)
            {
                // Each segment is taken as a column named {fieldName}_{segment number}, cut to the
                // segment length, e.g. ACTNUMBR_1 with length 3.
                sql += string.Format("substring({0}_{1}, 1, {2})", fieldName, s.Number, s.Length);

                // The separator is added after every segment except the one whose number equals
                // NumberOfSegments, so the segments are expected to be numbered
                // 1..NumberOfSegments with the last one last.
                if (s.Number != company.NumberOfSegments)
                {
                    sql += string.Format(" + {0} + ", SqlHelper.FormatString(AccountSeparator));
                }
            }

            return sql;
        }

        /// <summary>
        /// Looks up the LNITMSEQ values stored in SLB11500 for this list, table and field, and
        /// wraps the value in a case expression that negates it for those line items. The list ID
        /// is formatted through SqlHelper.FormatString, while the numbers go in as plain literals.
        /// Each call queries the database, so building several numeric fields with negative values
        /// costs one round trip per field.
        /// </summary>
        public string GetNegativeValuesSql(string fieldName, string smartlistId, short tableNumber, short fieldNumber, short negativeTable, short negativeField)
        {
            var sql = string.Format("select LNITMSEQ from {0}..SLB11500 where SmartList_ID = {1} and Table_Number = {2} and Field_Number = {3}", SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber, fieldNumber);
            var dt = new DataTable();
            using (var adapter = new SqlDataAdapter(sql, _dataConnection))
            {
                adapter.Fill(dt);
            }

            // With no line items configured for this field, the expression is returned unchanged
            // and no extra lookup is made.
            if(dt.Rows.Count > 0)
            {
                //Get Physical Name
                var physicalName = GetSmartListBuilderFieldPhysicalName(smartlistId, negativeTable, negativeField);
                // The case switches on a column of negativeTable, which can be a different table
                // from the one the value itself comes from.
                var stringSql = string.Format("case T{0}.{1}", negativeTable, physicalName);

                // Each LNITMSEQ becomes a "when n then -1 * value" branch, e.g. rows 2 and 5 give
                // "case T3.col when 2 then -1 * x when 5 then -1 * x else x end".
                stringSql = dt.Rows.Cast<DataRow>().Select(r => int.Parse(r["LNITMSEQ"].ToString())).Aggregate(stringSql, (current, lineItem) => current + string.Format(" when {0} then -1 * {1}", lineItem, fieldName));
                // A null or non-numeric LNITMSEQ makes the int.Parse above throw; when called from
                // GetFieldSql, the exception lands in its catch, which returns an empty
                // expression. All other line items fall to this else branch and keep the value
                // unchanged.
                stringSql += string.Format(" else {0} end", fieldName);

                return stringSql;
            }
            
            return fieldName;
        }

        /// <summary>
        /// Reads TBLPHYSNM and the first 255 characters of TXTFIELD, both trimmed, from SLB10200
        /// for the list, table and field. Both reads pass string.Empty as the fallback, so with no
        /// matching row the method returns an empty name.
        /// </summary>
        public string GetSmartListBuilderFieldPhysicalName(string smartlistId, short tableNumber, short fieldNumber)
        {
            var sql = "select rtrim(TBLPHYSNM) as TBLPHYSNM, rtrim(substring(TXTFIELD, 1, 255)) as TXTFIELD  from {0}..SLB10200 where SmartList_ID = {1} and Table_Number = {2} and Field_Number = {3}";
            sql = string.Format(sql, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber, fieldNumber);

            var physicalName = GetSqlStringValue(sql, "TBLPHYSNM", string.Empty);
            var textField = GetSqlStringValue(sql, "TXTFIELD", string.Empty);

            // The text field name is preferred, and the table physical name is used only when the
            // text field is blank; both values come from two separate runs of the same query.
            if (!string.IsNullOrWhiteSpace(textField))
            {
                return textField;
            }
            
            return physicalName;
        }

        /// <summary>
        /// FIELDTYPE comes from the same SLB10200 row as the physical name, and 0 is passed to
        /// GetSqlShortValue as the fallback value.
        /// </summary>
        public short GetSmartListBuilderFieldType(string smartlistId, short tableNumber, short fieldNumber)
        {
            var sql = "select FIELDTYPE from {0}..SLB10200 where SmartList_ID = {1} and Table_Number = {2} and Field_Number = {3}";
            sql = string.Format(sql, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber, fieldNumber);

            return GetSqlShortValue(sql, "FIELDTYPE", 0);
        }

        /// <summary>
        /// Scalar subquery on SY03900 in the current company database (DatabaseName), unlike the
        /// account lookup, which takes its database as an argument; top 1 and isnull give an empty
        /// string when no note matches.
        /// </summary>
        public string GetNoteSql(string fieldName)
        {
            return string.Format("isnull((select top 1 TXTFIELD from {0}..SY03900 where NOTEINDX = {1}),'')", DatabaseName, fieldName);
        }

        /// <summary>
        /// Reads the key of the focused row as text, for use with a separator such as
        /// GetKeySeparator's and a count from GetNumberOfKeys. If numberOfKeys is larger than the
        /// row's column count, the ItemArray access throws and the catch returns an empty key. A
        /// focused handle that is not a data row, such as a group row, makes GetDataRow return
        /// null, which also ends in the catch.
        /// </summary>
        public static string GetKey(GridView gridView, int numberOfKeys, char keySeparator)
        {
            try
            {
                var key = string.Empty;
                
                // The key is taken from the focused row rather than from the selection, as long as
                // at least one row is selected; with none an empty key is returned.
                if (gridView.SelectedRowsCount > 0)
                {
                    var row = gridView.GetDataRow(gridView.FocusedRowHandle);
                    
                    // The key columns are assumed to be the first numberOfKeys columns of the row,
                    // trimmed and joined by the separator, e.g. "ABC:2".
                    for (var i = 0; i < numberOfKeys; i++)
                    {
                        if (i != 0)
                        {
                            key += keySeparator.ToString();
                        }
                        // A DBNull value converts to an empty string, so a missing key part still
                        // leaves its separator, e.g. "ABC:" for two keys.
                        key += row.ItemArray[i].ToString().Trim();
                    }
                }

                return key;
            }
            catch (Exception e)
            {
                ErrorHelper.DisplayError(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Always ':'; a key joined with it splits back into its parts only when no key value
        /// itself contains ':'.
        /// </summary>
        public static char GetKeySeparator()
        {
            return ':';
        }

        /// <summary>
        /// Resolves the list type from its ID through SmartListHelper.GetSmartListType and discards
        /// its second output. Dynamics lists use the fixed table in GetNumberOfDynamicKeys;
        /// Extender lists pass the intercompany ID and override connection to
        /// GetNumberOfExtenderKeys; SmartListBuilder lists pass the system database and connection
        /// to GetNumberOfSmartListBuilderReportKeys. Any other type, and any exception, returns 0,
        /// so callers cannot tell an error from a list without keys.
        /// </summary>
        public static short GetNumberOfKeys(string smartlistId, string intercompanyID, string system_db, SqlConnection overrideConnection)
        {
            try
            {
                var smartlistType = SmartListHelper.GetSmartListType(smartlistId, out _);

                switch (smartlistType)
                {
                    case Enums.SmartListType.Dynamics:
                        // For Dynamics lists the key count comes from a fixed table of product and
                        // list numbers.
                        return GetNumberOfDynamicKeys(new SmartListResource(smartlistId));
                    case Enums.SmartListType.Extender:
                        var extenderResource = new ExtenderResource(smartlistId);
                        return GetNumberOfExtenderKeys(smartlistId, intercompanyID, overrideConnection);
                    case Enums.SmartListType.SmartListBuilder:
                        return GetNumberOfSmartListBuilderReportKeys(smartlistId, system_db, overrideConnection);
                }
                return 0;
            }
            catch (Exception e)
            {
                ErrorHelper.DisplayError(e);
                return 0;
            }
        }

        /// <summary>
        /// Instance overload: reads the connector, product ID, list number and list ID of the list
        /// at smartlist_index and passes them on.
        /// </summary>
        public short GetNumberOfKeys(int smartlist_index)
        {
            var connector = _smartLists[smartlist_index].Connector;
            var prodid = _smartLists[smartlist_index].ProductId;
            var smartlist_number = _smartLists[smartlist_index].SmartListNumber;
            var smartlist_id = _smartLists[smartlist_index].SmartlistId;

            // This overload resolves the list type from connector, product and number before
            // delegating.
            return GetNumberOfKeys(SmartListHelper.GetSmartListType(connector, prodid, smartlist_number), prodid, smartlist_number, smartlist_id);
        }

        /// <summary>
        /// Builds a SmartListResource from product and list number. Extender lists are counted by
        /// that resource's Id, while SmartListBuilder lists use the smartlist_id argument. Other
        /// types and exceptions return 0.
        /// </summary>
        public short GetNumberOfKeys(Enums.SmartListType smartlist_type, short prodid, short smartList_number, string smartlist_id)
        {
            try
            {
                // listRes is built before the switch for every type, so if the SmartListResource
                // constructor throws, even a SmartListBuilder list gets 0 through the catch.
                var listRes = new SmartListResource(prodid, smartList_number);
                switch (smartlist_type)
                {
                    case Enums.SmartListType.Dynamics:
                        return GetNumberOfDynamicKeys(listRes);
                    case Enums.SmartListType.Extender:
                        var res = new SmartListResource(prodid, smartList_number);
                        var extenderResource = new ExtenderResource(res.Id);
                        return GetNumberOfExtenderKeys(res.Id);
                    case Enums.SmartListType.SmartListBuilder:
                        return GetNumberOfSmartListBuilderReportKeys(smartlist_id);
                }
                return 0;
            }
            catch (Exception e)
            {
                ErrorHelper.DisplayError(e);
                return 0;
            }
        }

        /// <summary>
        /// The number of keys per product and list must match the column count of the matching
        /// entry in GetDynamicKeySql; unknown products or lists give 0, meaning no key.
        /// </summary>
        public static short GetNumberOfDynamicKeys(SmartListResource smartlist)
        {
            // Example: the Dynamics sales transaction list gives 4, matching the four columns
            // SOPNUMBE, SOPTYPE, DOCID and CUSTNMBR that GetDynamicKeySql returns for it; GetKey
            // then reads the first four values of the row.
            switch (smartlist.ProductId)
            {
                case Constants.DynamicsDict:
                    switch (smartlist.Number)
                    {
                        case Constants.GpSmartListAccounts:
                        case Constants.GpSmartListCustomers:
                        case Constants.GpSmartListVendors:
                        case Constants.GpSmartListItems:
                        case Constants.GpSmartListEmployees:
                        case Constants.GpSmartListProspects:
                        case Constants.GpSmartListBankTrx:
                        case Constants.GpSmartListReceivingsTrx:
                        case Constants.GpSmartListLandedCosts:
                        case Constants.GpSmartListLandedCostGroups:
                        case Constants.GpSmartListEmployeeSummary:
                            return 1;
                        case Constants.GpSmartListPayrollTrx:
                        case Constants.GpSmartListAccountSummary:
                        case Constants.GpSmartListCustomerAddresses:
                        case Constants.GpSmartListVendorAddresses:
                        case Constants.GpSmartListVendorItems:
                        case Constants.GpSmartListCustomerItems:
                        case Constants.GpSmartListReceivingsLineItems:
                        case Constants.GpSmartListInventoryPurchaseReceipts:
                            return 2;
                        case Constants.GpSmartListPurchaseOrders:
                        case Constants.GpSmartListItemQuantities:
                        case Constants.GpSmartListPayrollHistTrx:
                        case Constants.GpSmartListInventoryTrx:
                        case Constants.GpSmartListPurchaseLineItems:
                            return 3;
                        case Constants.GpSmartListSalesTrx:
                        case Constants.GpSmartListReceivablesTrx:
                        case Constants.GpSmartListPayablesTrx:
                        case Constants.GpSmartListSalesLineItems:
                            return 4;
                        // These three lists return 6 and get six columns each in GetDynamicKeySql,
                        // e.g. svGLTrx ACTINDX, JRNENTRY, ASI_Document_Status, BCHSOURC, ORGNATYP
                        // and OPENYEAR.
                        case Constants.GpSmartListAccountTrx:
                        case Constants.GpSmartListMda:
                        case Constants.GpSmartListTaxDetailTrx:
                            return 6;
                        default:
                            return 0;
                    }

                case Constants.ProjectAccountingDict:
                    switch (smartlist.Number)
                    {
                        case Constants.ProjectSmartListContracts:
                        case Constants.ProjectSmartListProjects:
                        case Constants.ProjectSmartListCostCategories:
                        case Constants.ProjectSmartListEquipment:
                        case Constants.ProjectSmartListMiscellaneous:
                        case Constants.ProjectSmartListBillingCycle:
                        case Constants.ProjectSmartListIvTransferTrx:
                        case Constants.ProjectSmartListIvTransferHistTrx:
                            return 1;
                        case Constants.ProjectSmartListEmployeeExpenseTrx:
                        case Constants.ProjectSmartListEquipmentLogTrx:
                        case Constants.ProjectSmartListMiscLogTrx:
                        case Constants.ProjectSmartListTimesheetTrx:
                        case Constants.ProjectSmartListMiscLogHistTrx:
                        case Constants.ProjectSmartListEquipmentLogHistTrx:
                        case Constants.ProjectSmartListTimesheetHistTrx:
                        case Constants.ProjectSmartListEmployeeExpenseHistTrx:
                        case Constants.ProjectSmartListBillingHistTrx:
                        case Constants.ProjectSmartListBillingWorkTrx:
                        case Constants.ProjectSmartListBillingOpenTrx:
                            return 2;
                        default:
                            return 0;
                    }

                case Constants.FixedAssetsDict:
                    switch (smartlist.Number)
                    {
                        case Constants.FixedAssetsSmartListAssets:
                        case Constants.FixedAssetsSmartListAssetPurchase:
                            return 1;
                        case Constants.FixedAssetsSmartListAssetBooks:
                            return 2;
                        default:
                            return 0;
                    }

                case Constants.FieldServiceDict:
                    switch (smartlist.Number)
                    {
                        case Constants.FieldServiceSmartListEquipment:
                        case Constants.FieldServiceSmartListRmas:
                        case Constants.FieldServiceSmartListRtvs:
                        case Constants.FieldServiceSmartListHistRmas:
                        case Constants.FieldServiceSmartListHistRtvs:
                            return 1;
                        case Constants.FieldServiceSmartListFieldServiceCalls:
                        case Constants.FieldServiceSmartListContracts:
                        case Constants.FieldServiceSmartListWorkOrders:
                        case Constants.FieldServiceSmartListHistFieldServiceCalls:
                        case Constants.FieldServiceSmartListHistContracts:
                        case Constants.FieldServiceSmartListRmaLines:
                        case Constants.FieldServiceSmartListHistRmaLines:
                        case Constants.FieldServiceSmartListRtvLines:
                        case Constants.FieldServiceSmartListHistRtvLines:
                            return 2;
                        case Constants.FieldServiceSmartListContractLines:
                        case Constants.FieldServiceSmartListHistContractLines:
                            return 3;
                        default:
                            return 0;
                    }

                case Constants.HumanResourcesDict:
                    switch (smartlist.Number)
                    {
                        case Constants.HumanResourcesSmartListApplicant:
                            return 1;
                        case Constants.HumanResourcesSmartListEmployeeEducation:
                        case Constants.HumanResourcesSmartListApplicantEducation:
                        case Constants.HumanResourcesSmartListEmployeeBenefit:
                            return 2;
                        // Post-dated pay rates have their own case but return 0, matching the
                        // empty key SQL that GetDynamicKeySql gives that list.
                        case Constants.HumanResourcesSmartListPostDatedPayRates:
                            return 0;
                        default:
                            return 0;
                    }

                case Constants.ManufacturingDict:
                    switch (smartlist.Number)
                    {
                        case Constants.ManufacturingSmartListSoMoLink:
                        case Constants.ManufacturingSmartListBillOfMaterials:
                        case Constants.ManufacturingSmartListManufacturingOrders:
                        case Constants.ManufacturingSmartListRecordedOutsourcingShipments:
                        case Constants.ManufacturingSmartListSuggestedOutsourcingShipments:
                        case Constants.ManufacturingSmartListSuggestedOutsourcingPurchaseOrders:
                        case Constants.ManufacturingSmartListPicklists:
                            return 1;
                        case Constants.ManufacturingSmartListWorkInProcess:
                        case Constants.ManufacturingSmartListSalesDocumentsNotLinkedToManufacturing:
                            return 3;
                        default:
                            return 0;
                    }

                case Constants.AnalyticalAccountingDict:
                    switch (smartlist.Number)
                    {
                        case Constants.AnalyticalAccountingTrxDimensions:
                        case Constants.AnalyticalAccountingAccountingClasses:
                        case Constants.AnalyticalAccountingTrees:
                        case Constants.AnalyticalAccountingTransactions:
                        case Constants.AnalyticalAccountingDimensionBalances:
                            return 1;
                        case Constants.AnalyticalAccountingTrxDimensionCodes:
                            return 2;
                        // Distribution and multilevel queries return 0 and also have empty key
                        // SQL.
                        case Constants.AnalyticalAccountingDistributionQueries:
                        case Constants.AnalyticalAccountingMultilevelQueries:
                            return 0;
                        default:
                            return 0;
                    }

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Each string ends with ", " so it can be placed directly before further columns in a
        /// select list; the number of columns must agree with GetNumberOfDynamicKeys for the same
        /// list.
        /// </summary>
        public static string GetDynamicKeySql(SmartListResource smartlist)
        {
            // Each entry prefixes its columns with a table name, so the list's select must expose
            // those table names or aliases. Example: the Dynamics accounts list gives
            // "GL00100.ACTINDX, ", one column against a count of 1. Unknown products or lists give
            // an empty string and add no key columns.
            switch (smartlist.ProductId)
            {
                case Constants.DynamicsDict:
                    switch (smartlist.Number)
                    {
                        case Constants.GpSmartListAccounts:
                            return "GL00100.ACTINDX, ";
                        case Constants.GpSmartListCustomers:
                            return "RM00101.CUSTNMBR, ";
                        case Constants.GpSmartListVendors:
                            return "PM00200.VENDORID, ";
                        case Constants.GpSmartListItems:
                            return "IV00101.ITEMNMBR, ";
                        case Constants.GpSmartListEmployees:
                            return "UPR00100.EMPLOYID, ";
                        case Constants.GpSmartListSalesTrx:
                            return "svSOPTrx.SOPNUMBE, svSOPTrx.SOPTYPE, svSOPTrx.DOCID, svSOPTrx.CUSTNMBR, ";
                        case Constants.GpSmartListPurchaseOrders:
                            return "svPOPTrx.PONUMBER, svPOPTrx.POTYPE, svPOPTrx.VENDORID, ";
                        case Constants.GpSmartListReceivablesTrx:
                            return "svRMTrx.DOCNUMBR, svRMTrx.RMDTYPAL, svRMTrx.CUSTNMBR, svRMTrx.ASI_Document_Status, ";
                        case Constants.GpSmartListPayablesTrx:
                            return "svPMTrx.VCHRNMBR, svPMTrx.DOCTYPE, svPMTrx.VENDORID, svPMTrx.ASI_Document_Status, ";
                        case Constants.GpSmartListPayrollTrx:
                            return "UPR10302.EMPLOYID, UPR10302.COMPTRNM, ";
                        case Constants.GpSmartListItemQuantities:
                            return "IV00102.ITEMNMBR, IV00102.RCRDTYPE, IV00102.LOCNCODE, ";
                        case Constants.GpSmartListAccountTrx:
                            // These six svGLTrx columns are what GetNumberOfDynamicKeys counts as
                            // 6 for this list.
                            return "svGLTrx.ACTINDX, svGLTrx.JRNENTRY, svGLTrx.ASI_Document_Status, svGLTrx.BCHSOURC, svGLTrx.ORGNATYP, svGLTrx.OPENYEAR, ";
                        case Constants.GpSmartListAccountSummary:
                            return "svGLSum.ACTINDX, svGLSum.YEAR1, ";
                        case Constants.GpSmartListMda:
                            return "DTA10200.DTASERIES, DTA10200.DTAREF, DTA10200.SEQNUMBR, DTA10200.GROUPID, DTA10200.CODEID, DTA10200.ACTINDX, ";
                        case Constants.GpSmartListCustomerAddresses:
                            return "RM00102.CUSTNMBR, RM00102.ADRSCODE, ";
                        case Constants.GpSmartListVendorAddresses:
                            return "PM00300.VENDORID, PM00300.ADRSCODE, ";
                        case Constants.GpSmartListProspects:
                            return "SOP00200.PROSPID, ";
                        case Constants.GpSmartListPayrollHistTrx:
                            return "UPR30300.EMPLOYID, UPR30300.AUCTRLCD, UPR30300.CHEKNMBR, ";
                        case Constants.GpSmartListInventoryTrx:
                            return "svIVTrx.IVDOCTYP, svIVTrx.DOCNUMBR, svIVTrx.ITEMNMBR, ";
                        case Constants.GpSmartListSalesLineItems:
                            return "svSOPLine.SOPTYPE, svSOPLine.SOPNUMBE, svSOPLine.CMPNTSEQ, svSOPLine.LNITMSEQ, ";
                        case Constants.GpSmartListPurchaseLineItems:
                            return "svPOPLine.PONUMBER, svPOPLine.ORD, svPOPLine.ITEMNMBR, ";
                        case Constants.GpSmartListBankTrx:
                            return "svBankTrx.CMRECNUM, ";
                        case Constants.GpSmartListVendorItems:
                            return "IV00103.ITEMNMBR, IV00103.VENDORID, ";
                        case Constants.GpSmartListCustomerItems:
                            return "SOP60300.ITEMNMBR, SOP60300.CUSTNMBR, ";
                        case Constants.GpSmartListReceivingsTrx:
                            return "svReceivingTrx.POPRCTNM, ";
                        case Constants.GpSmartListReceivingsLineItems:
                            return "svReceivingLine.POPRCTNM, svReceivingLine.RCPTLNNM, ";
                        case Constants.GpSmartListTaxDetailTrx:
                            // SERIES is aliased so it does not clash with another column of that
                            // name in the select list.
                            return "TX30000.TAXDTLID, TX30000.DOCNUMBR, TX30000.CustomerVendor_ID, TX30000.DOCTYPE, TX30000.SERIES as Series1, TX30000.CURRNIDX, ";
                        case Constants.GpSmartListLandedCosts:
                            return "IV41100.Landed_Cost_ID, ";
                        case Constants.GpSmartListLandedCostGroups:
                            return "IV41102.Landed_Cost_Group_ID, ";
                        case Constants.GpSmartListEmployeeSummary:
                            return "UPR00900.EMPLOYID, ";
                        case Constants.GpSmartListInventoryPurchaseReceipts:
                            return "IV10200.ITEMNMBR, IV10200.TRXLOCTN, ";
                        default:
                            return String.Empty;
                    }

                case Constants.ProjectAccountingDict:
                    switch (smartlist.Number)
                    {
                        case Constants.ProjectSmartListContracts:
                            return "PA01101.PACONTNUMBER, ";
                        case Constants.ProjectSmartListProjects:
                            return "PA01201.PAPROJNUMBER, ";
                        case Constants.ProjectSmartListCostCategories:
                            return "PA01001.PACOSTCATID, ";
                        case Constants.ProjectSmartListEquipment:
                            return "PA00701.PAEQUIPTID, ";
                        case Constants.ProjectSmartListMiscellaneous:
                            return "PA00801.PSMISCID, ";
                        case Constants.ProjectSmartListBillingCycle:
                            return "PA02000.PABILLCYCLEID, ";
                        case Constants.ProjectSmartListEmployeeExpenseTrx:
                            return "PA10500.PAertrxtype, PA10500.PAerdocnumber, ";
                        case Constants.ProjectSmartListEquipmentLogTrx:
                            return "PA10100.PAEQLTRX, PA10100.PAEQLOGNO, ";
                        case Constants.ProjectSmartListIvTransferTrx:
                            return "PA10900.PAIV_Document_No, ";
                        case Constants.ProjectSmartListMiscLogTrx:
                            return "PA10200.PSMISCLTRXTYPE, PA10200.PAMISCLDOCNO, ";
                        case Constants.ProjectSmartListTimesheetTrx:
                            return "PA10000.PATSTYP, PA10000.PATSNO, ";
                        case Constants.ProjectSmartListMiscLogHistTrx:
                            return "PA30300.PSMISCLTRXTYPE, PA30300.PAMISCLDOCNO, ";
                        case Constants.ProjectSmartListEquipmentLogHistTrx:
                            return "PA30200.PAEQLTRX, PA30200.PAEQLOGNO, ";
                        case Constants.ProjectSmartListTimesheetHistTrx:
                            return "PA30100.PATSTYP, PA30100.PATSNO, ";
                        case Constants.ProjectSmartListIvTransferHistTrx:
                            return "PA30900.PAIV_Document_No, ";
                        case Constants.ProjectSmartListEmployeeExpenseHistTrx:
                            return "PA30500.PAertrxtype, PA30500.PAerdocnumber, ";
                        case Constants.ProjectSmartListBillingHistTrx:
                            return "PA33100.PABILLTRXT, PA33100.PADocnumber20, ";
                        case Constants.ProjectSmartListBillingWorkTrx:
                            return "PA13100.PABILLTRXT, PA13100.PADocnumber20, ";
                        case Constants.ProjectSmartListBillingOpenTrx:
                            return "PA23100.PABILLTRXT, PA23100.PADocnumber20, ";
                        default:
                            return String.Empty;
                    }

                case Constants.FixedAssetsDict:
                    switch (smartlist.Number)
                    {
                        case Constants.FixedAssetsSmartListAssets:
                            return "FA00100.ASSETINDEX, ";
                        case Constants.FixedAssetsSmartListAssetBooks:
                            return "FA00200.ASSETINDEX, FA00200.BOOKINDX, ";
                        case Constants.FixedAssetsSmartListAssetPurchase:
                            return "FA01400.ASSETINDEX, ";
                        default:
                            return String.Empty;
                    }

                case Constants.FieldServiceDict:
                    switch (smartlist.Number)
                    {
                        case Constants.FieldServiceSmartListFieldServiceCalls:
                            return "SVC00200.SRVRECTYPE, SVC00200.CALLNBR, ";
                        case Constants.FieldServiceSmartListHistFieldServiceCalls:
                            return "SVC30200.SRVRECTYPE, SVC30200.CALLNBR, ";
                        case Constants.FieldServiceSmartListEquipment:
                            return "SVC00300.EQUIPID, ";
                        case Constants.FieldServiceSmartListRmas:
                            return "SVC05000.RETDOCID, ";
                        case Constants.FieldServiceSmartListRtvs:
                            return "SVC05600.RTV_Number, ";
                        case Constants.FieldServiceSmartListWorkOrders:
                            return "SVC06100.WORECTYPE, SVC06100.WORKORDNUM, ";
                        case Constants.FieldServiceSmartListHistRmas:
                            return "SVC35000.RETDOCID, ";
                        case Constants.FieldServiceSmartListHistRtvs:
                            return "SVC35600.RTV_Number, ";
                        case Constants.FieldServiceSmartListContracts:
                            return "SVC00600.CONSTS, SVC00600.CONTNBR, ";
                        case Constants.FieldServiceSmartListHistContracts:
                            return "SVC30600.CONSTS, SVC30600.CONTNBR, ";
                        case Constants.FieldServiceSmartListRmaLines:
                            return "SVC05200.RETDOCID, SVC05200.LNSEQNBR, ";
                        case Constants.FieldServiceSmartListHistRmaLines:
                            return "SVC35200.RETDOCID, SVC35200.LNSEQNBR, ";
                        case Constants.FieldServiceSmartListRtvLines:
                            return "SVC05601.RTV_Number, SVC05601.RTV_Line, ";
                        case Constants.FieldServiceSmartListHistRtvLines:
                            return "SVC35601.RTV_Number, SVC35601.RTV_Line, ";
                        case Constants.FieldServiceSmartListContractLines:
                            return "SVC00601.CONSTS, SVC00601.CONTNBR, SVC00601.LNSEQNBR, ";
                        case Constants.FieldServiceSmartListHistContractLines:
                            return "SVC30601.CONSTS, SVC30601.CONTNBR, SVC30601.LNSEQNBR, ";
                        default:
                            return String.Empty;
                    }

                case Constants.HumanResourcesDict:
                    switch (smartlist.Number)
                    {
                        case Constants.HumanResourcesSmartListApplicant:
                            return "HR2APP12.APPLICANTNUMBER_I, ";
                        case Constants.HumanResourcesSmartListEmployeeEducation:
                            return "UPR00112.EMPLOYID, UPR00112.SEQNUMBR, ";
                        case Constants.HumanResourcesSmartListApplicantEducation:
                            return "HR2APP04.APPLICANTNUMBER_I, HR2APP04.ISEQUENCENUMBER_I, ";
                        case Constants.HumanResourcesSmartListEmployeeBenefit:
                            // BENEFIT is aliased to BENEFITKEY to keep the key column name apart
                            // from the regular field.
                            return "BE010130.EMPID_I, BE010130.BENEFIT as BENEFITKEY, ";
                        case Constants.HumanResourcesSmartListPostDatedPayRates:
                            return String.Empty;
                        default:
                            return String.Empty;
                    }

                case Constants.ManufacturingDict:
                    switch (smartlist.Number)
                    {
                        case Constants.ManufacturingSmartListSoMoLink:
                            return "IS010001.MANUFACTUREORDER_I, ";
                        case Constants.ManufacturingSmartListWorkInProcess:
                            return "MOP1000.MANUFACTUREORDER_I, MOP1000.ITEMNMBR, MOP1000.TO_SITE_I, ";
                        case Constants.ManufacturingSmartListSalesDocumentsNotLinkedToManufacturing:
                            return "EXPV1000.SOPTYPE, EXPV1000.SOPNUMBE, EXPV1000.ITEMNMBR, ";
                        case Constants.ManufacturingSmartListBillOfMaterials:
                            return "EXPV1001.PPN_I, ";
                        case Constants.ManufacturingSmartListManufacturingOrders:
                            return "WO010032.MANUFACTUREORDER_I, ";
                        case Constants.ManufacturingSmartListRecordedOutsourcingShipments:
                            return "OSRC1300.MANUFACTUREORDER_I, ";
                        case Constants.ManufacturingSmartListSuggestedOutsourcingShipments:
                            return "OSRC1200.MANUFACTUREORDER_I, ";
                        case Constants.ManufacturingSmartListSuggestedOutsourcingPurchaseOrders:
                            return "EXPV1002.MANUFACTUREORDER_I, ";
                        case Constants.ManufacturingSmartListPicklists:
                            return "EXPV1003.MANUFACTUREORDER_I, ";
                        default:
                            return String.Empty;
                    }

                case Constants.AnalyticalAccountingDict:
                    switch (smartlist.Number)
                    {
                        case Constants.AnalyticalAccountingTrxDimensions:
                            return "AAG00400.aaTrxDimID, ";
                        case Constants.AnalyticalAccountingTrxDimensionCodes:
                            return "AAG00401.aaTrxDimID, AAG00401.aaTrxDimCodeID, ";
                        case Constants.AnalyticalAccountingAccountingClasses:
                            return "AAG00201.aaAcctClassID, ";
                        case Constants.AnalyticalAccountingTrees:
                            return "AAG00600.aaTreeID, ";
                        // Transactions and dimension balances both key on AAG30000.JRNENTRY, each
                        // with a count of 1.
                        case Constants.AnalyticalAccountingTransactions:
                            return "AAG30000.JRNENTRY, ";
                        case Constants.AnalyticalAccountingDimensionBalances:
                            return "AAG30000.JRNENTRY, ";
                        case Constants.AnalyticalAccountingDistributionQueries:
                            return String.Empty;
                        case Constants.AnalyticalAccountingMultilevelQueries:
                            return String.Empty;
                        default:
                            return String.Empty;
                    }

                default:
                    return string.Empty;
            }
        }
        
        /// <summary>
        /// Trims before collapsing the quotes; example: " AB''C " becomes "AB'C". An
        /// ArgumentOutOfRangeException returns the key untouched without showing an error, while
        /// any other exception is shown first.
        /// </summary>
        public static string FormatKey(string key)
        {
            try
            {
                // Doubled single quotes are collapsed to one, undoing SQL string escaping; null or
                // blank keys are returned as they are.
                return string.IsNullOrWhiteSpace(key) ? key : key.Trim().Replace("''", "'");
            }
            catch (ArgumentOutOfRangeException)
            {
                return key;
            }
            catch (Exception e)
            {
                ErrorHelper.DisplayError(e);
                return key;
            }
        }

        /// <summary>
        /// Only Dynamics lists, by the type resolved from the ID, get key SQL; Extender,
        /// SmartListBuilder and other types, as well as errors, get an empty string, so their
        /// select lists start with no key columns.
        /// </summary>
        public static string GetKeySql(string smartlistId)
        {
            try
            {
                var smartlistType = SmartListHelper.GetSmartListType(smartlistId, out _);

                switch (smartlistType)
                {
                    case Enums.SmartListType.Dynamics:
                        // The SmartListResource here is built from the ID string, whereas the
                        // instance overloads build it from product and list number.
                        return GetDynamicKeySql(new SmartListResource(smartlistId));
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                ErrorHelper.DisplayError(e);
                return string.Empty;
            }
        }

        public string GetKeyFieldList(int smartlist_index)
        {
            // The count comes from StaticVar.NumberOfKeys, not from the list index passed in.
            return BuildKeyListByNumberOfKeys(StaticVar.NumberOfKeys);
        }

        /// <summary>
        /// Zero or a negative count gives an empty string with no trailing comma.
        /// </summary>
        public string BuildKeyListByNumberOfKeys(int numberOfKeys)
        {
            var keys = string.Empty;

            for (var ndx = 0; ndx < numberOfKeys; ndx++)
            {
                // Each key becomes a placeholder column, e.g. 2 keys give "0 as lanlera_ptr_0,0
                // as lanlera_ptr_1,", with a trailing comma for the next column.
                keys = keys + "0 as lanlera_ptr_" + ndx + ",";
            }

            return keys;
        }
    }
}
// ReSharper restore InconsistentNaming
