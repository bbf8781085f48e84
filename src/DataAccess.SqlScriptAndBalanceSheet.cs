/*
 * Builds the SQL text for SmartList queries and fills the DevExpress tree lists behind the balance
 * sheet view. GetSqlScript joins several fragments in a fixed order: select, an optional top, the
 * key fields, the column list built from _sortItems and _columns, the caller's table SQL, and a
 * where/group by/having tail made from the fixed restriction and the filter clause. It then either
 * fills the company and user placeholders itself or passes the raw text to
 * GetMulticompanySqlScript, which builds one copy per company. Fixed restrictions for SmartList
 * Builder lists are read from the SmartView database and turned into text by the GetRestriction
 * helpers. The balance sheet code runs generated SQL, groups the rows under account type and
 * category header nodes, rolls the decimal columns up into those headers and appends a computed
 * Equity row. Notes are kept in an in-memory list keyed by column name and account.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using SmartView.Classes;
using SmartView.Connectors;
using System.Globalization;
using DevExpress.Utils;
using DevExpress.Data;

namespace SmartView
{
    public partial class DataAccess
    {
        /// <summary>
        /// The fragments are joined without separators, so each piece must carry its own spacing
        /// and commas, and tableSql is appended directly after the column list. The fixed
        /// restriction is always applied. The filter clause goes into where for detail lists and
        /// into having for summary lists.
        /// </summary>
        public string GetSqlScript(string tableSql, int smartlistIndex, int maxRecords, string filterClause, out bool fieldSelected)
        {
            var selectSql = @"select ";
            // A positive maxRecords gives, for example, "select top 500 ", while zero or less
            // means no limit. Multicompany lists skip the limit here because
            // GetMulticompanySqlScript applies it once to the whole union.
            if (maxRecords > 0 && !_smartLists[smartlistIndex].MulticompanySmartList)
            {
                selectSql += string.Format("top {0} ", maxRecords);
            }
            selectSql += GetKeyFieldList(smartlistIndex);

            // fieldSelected comes from GetFieldListSql and is false only when _sortItems is empty,
            // in which case no column text is added.
            selectSql += GetFieldListSql(_smartLists[smartlistIndex].SummarySmartList, out fieldSelected);
            
            selectSql += tableSql;
            var fixedRestrictionSql = GetFixedRestrictionSql(smartlistIndex);
            // In summary lists the fixed restriction filters rows before grouping, and the filter
            // clause goes into having so that it can test the grouped and aggregated columns.
            if (_smartLists[smartlistIndex].SummarySmartList)
            {
                if (!string.IsNullOrWhiteSpace(fixedRestrictionSql))
                {
                    selectSql += string.Format(" where {0}", fixedRestrictionSql);
                }
                selectSql += GetGroupByClause(_smartLists[smartlistIndex].SmartlistId);
                if (!string.IsNullOrWhiteSpace(filterClause))
                {
                    selectSql += string.Format(" having {0}", filterClause);
                }
            }
            else
            {
                // Both conditions are wrapped in parentheses so that an "or" inside either one
                // cannot change precedence. For example, restriction "A = 1 or B = 2" with filter
                // "C > 0" gives " where (A = 1 or B = 2) and (C > 0)".
                if (!string.IsNullOrWhiteSpace(fixedRestrictionSql))
                {
                    selectSql += " where ";
                    if (!string.IsNullOrWhiteSpace(filterClause))
                    {
                        selectSql += string.Format("({0}) and ({1})", fixedRestrictionSql, filterClause);
                    }
                    else
                    {
                        selectSql += fixedRestrictionSql;                        
                    }
                }
                else if (!string.IsNullOrWhiteSpace(filterClause))
                {
                    selectSql += string.Format(" where {0}", filterClause);
                }
            }
            // Multicompany lists return before any placeholder is filled, so
            // GetMulticompanySqlScript receives the raw tokens and can fill them with each
            // company's own values.
            if (_smartLists[smartlistIndex].MulticompanySmartList)
            {
                return GetMulticompanySqlScript(selectSql, _smartLists[smartlistIndex].SmartlistId, maxRecords);
            }
            // The bracketed tokens must be replaced before the bare ones. Otherwise
            // "<<COMPANY_ID>>" inside "[<<COMPANY_ID>>]" would be swapped first, leaving the outer
            // brackets around the FormatString value instead of producing the AddBrackets form.
            selectSql = selectSql.Replace("[<<COMPANY_ID>>]", SqlHelper.AddBrackets(CurrentCompanyId));
            selectSql = selectSql.Replace("[<<COMPANY_NAME>>]", SqlHelper.AddBrackets(CurrentCompanyName));
            selectSql = selectSql.Replace("<<COMPANY_ID>>", SqlHelper.FormatString(CurrentCompanyId));
            selectSql = selectSql.Replace("<<COMPANY_NAME>>", SqlHelper.FormatString(CurrentCompanyName));
            selectSql = selectSql.Replace("<<COMPANY_DB>>", SqlHelper.AddBrackets(CurrentCompanyId));
            // Only the exact spellings "system_user" and "SYSTEM_USER" are swapped for the
            // formatted _userId, and each occurrence anywhere in the text is replaced.
            selectSql = selectSql.Replace("system_user", SqlHelper.FormatString(_userId));
            selectSql = selectSql.Replace("SYSTEM_USER", SqlHelper.FormatString(_userId));

            // With Debug set, the finished statement goes to DebugSql before it is returned.
            if (Debug)
                DebugSql(selectSql);
            return selectSql;
        }

        /// <summary>
        /// Works like the first overload, except that the column list comes from the favorite-aware
        /// GetFieldListSql. The remaining assembly steps are identical, so a change to how one
        /// overload builds its SQL usually needs the same change here.
        /// </summary>
        public string GetSqlScript(string tableSql, int smartlistIndex, int maxRecords, string filterClause, int favoriteNumber, out bool fieldSelected)
        {
            var selectSql = @"select ";
            if (maxRecords > 0 && !_smartLists[smartlistIndex].MulticompanySmartList)
            {
                selectSql += string.Format("top {0} ", maxRecords);
            }
            selectSql += GetKeyFieldList(smartlistIndex);

            // A nonzero favoriteNumber makes GetFieldListSql apply that favorite's field selection
            // before it reads _sortItems.
            selectSql += GetFieldListSql(_smartLists[smartlistIndex].SummarySmartList, smartlistIndex, favoriteNumber, out fieldSelected);
            
            selectSql += tableSql;
            var fixedRestrictionSql = GetFixedRestrictionSql(smartlistIndex);
            if (_smartLists[smartlistIndex].SummarySmartList)
            {
                if (!string.IsNullOrWhiteSpace(fixedRestrictionSql))
                {
                    selectSql += string.Format(" where {0}", fixedRestrictionSql);
                }
                selectSql += GetGroupByClause(_smartLists[smartlistIndex].SmartlistId);
                if (!string.IsNullOrWhiteSpace(filterClause))
                {
                    selectSql += string.Format(" having {0}", filterClause);
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(fixedRestrictionSql))
                {
                    selectSql += " where ";
                    if (!string.IsNullOrWhiteSpace(filterClause))
                    {
                        selectSql += string.Format("({0}) and ({1})", fixedRestrictionSql, filterClause);
                    }
                    else
                    {
                        selectSql += fixedRestrictionSql;                        
                    }
                }
                else if (!string.IsNullOrWhiteSpace(filterClause))
                {
                    selectSql += string.Format(" where {0}", filterClause);
                }
            }
            if (_smartLists[smartlistIndex].MulticompanySmartList)
            {
                return GetMulticompanySqlScript(selectSql, _smartLists[smartlistIndex].SmartlistId, maxRecords);
            }
            selectSql = selectSql.Replace("[<<COMPANY_ID>>]", SqlHelper.AddBrackets(CurrentCompanyId));
            selectSql = selectSql.Replace("[<<COMPANY_NAME>>]", SqlHelper.AddBrackets(CurrentCompanyName));
            selectSql = selectSql.Replace("<<COMPANY_ID>>", SqlHelper.FormatString(CurrentCompanyId));
            selectSql = selectSql.Replace("<<COMPANY_NAME>>", SqlHelper.FormatString(CurrentCompanyName));
            selectSql = selectSql.Replace("<<COMPANY_DB>>", SqlHelper.AddBrackets(CurrentCompanyId));
            selectSql = selectSql.Replace("system_user", SqlHelper.FormatString(_userId));
            selectSql = selectSql.Replace("SYSTEM_USER", SqlHelper.FormatString(_userId));

            if (Debug)
                DebugSql(selectSql);
            return selectSql;
        }

        /// <summary>
        /// Reads the companies linked to smartlistId in SLB11800, takes their names and INTERID
        /// values from SY01500, and builds one copy of sqlScript per company. The copies are joined
        /// with "union all", so two companies give "scriptA union all scriptB". With no linked
        /// companies the result is an empty string, or "select top N * from () X" when maxRecords
        /// is positive.
        /// </summary>
        public string GetMulticompanySqlScript(string sqlScript, string smartlistId, int maxRecords)
        {
            // {0} is the SmartView database name used as a database prefix, and {1} is the
            // formatted SmartList id.
            var multicompanySmartlistCompaniesSql = string.Format(@"select rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID from {0}..SY01500 where CMPANYID in " +
                                                                  "(select CMPANYID from {0}..SLB11800 where SmartList_ID = {1})",
                                                                  SmartViewDatabase,
                                                                  SqlHelper.FormatString(smartlistId));
            var dt = new DataTable();
            // SqlDataAdapter.Fill opens _dataConnection if it is closed and returns it to its
            // prior state afterwards.
            using (var sda = new SqlDataAdapter(multicompanySmartlistCompaniesSql, _dataConnection))
            {
                sda.Fill(dt);
            }
            var multicompanyScript = string.Empty;
            var isFirst = true;
            foreach (DataRow dr in dt.Rows)
            {
                var companyName = dr["CMPNYNAM"].ToString().Trim();
                var companyId = dr["INTERID"].ToString().Trim();
                // Each company's copy follows the same replacement order as the single-company
                // path: bracketed tokens first, then bare ones, then the user name.
                var companyScript = sqlScript.Replace("[<<COMPANY_ID>>]", SqlHelper.AddBrackets(companyId));
                companyScript = companyScript.Replace("[<<COMPANY_NAME>>]", SqlHelper.AddBrackets(companyName));
                companyScript = companyScript.Replace("<<COMPANY_ID>>", SqlHelper.FormatString(companyId));
                companyScript = companyScript.Replace("<<COMPANY_NAME>>", SqlHelper.FormatString(companyName));
                companyScript = companyScript.Replace("<<COMPANY_DB>>", SqlHelper.AddBrackets(companyId));
                companyScript = companyScript.Replace("system_user", SqlHelper.FormatString(_userId));
                companyScript = companyScript.Replace("SYSTEM_USER", SqlHelper.FormatString(_userId));
                // isFirst makes sure that "union all" is written only between company scripts,
                // never before the first one.
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    multicompanyScript += " union all ";
                }
                multicompanyScript += companyScript;
            }
            // The limit wraps the whole union, so maxRecords 100 across three companies gives at
            // most 100 rows in total, not 100 per company. SQL Server requires the alias X on the
            // derived table.
            if (maxRecords > 0)
            {
                multicompanyScript = string.Format("select top {0} * from ({1}) X", maxRecords, multicompanyScript);
            }
            if (Debug)
                DebugSql(multicompanyScript);
            return multicompanyScript;
        }

        /// <summary>
        /// Builds the comma-separated select expressions in _sortItems order, reading each column's
        /// details from _columns by index. A column with a SummaryMethod is wrapped as
        /// METHOD(expression), and every column gets an alias made from its ColumnName.
        /// </summary>
        public string GetFieldListSql(bool summarySmartList, out bool fieldSelected)
        {
            // When no columns are selected, fieldSelected is false and the caller's select goes
            // straight from the key fields to tableSql.
            if (_sortItems.Count <= 0)
            {
                fieldSelected = false;
                return string.Empty;
            }
            var result = string.Empty;
            var i = 0;            
            fieldSelected = true;
            foreach (var sortItem in _sortItems)
            {
                var columnIndex = sortItem.Index;
                // A negative index writes nothing but still advances i. Because the separator
                // depends on i, every item after the first position gets a leading ", ", whether
                // or not an earlier item produced text.
                if (columnIndex < 0)
                {
                    i++;
                    continue;
                }
                if (i != 0)
                {
                    result += ", ";
                }
                // For example, SummaryMethod "SUM" with script "X.AMT" and column name N gives
                // "SUM(X.AMT) as " followed by the formatted N.
                if (_columns[columnIndex].SummaryMethod != string.Empty)
                {
                    result += _columns[columnIndex].SummaryMethod + "(";
                }
                // For columns not marked Loaded, the script is rewritten by GetDynamicsFieldSql
                // using the field type and ListId cast to short. The result is stored back into
                // _columns, so later calls start from the rewritten text.
                if (!_columns[columnIndex].Loaded)
                {
                    var fieldType = _columns[columnIndex].FieldType;
                    var tableId = (short)_columns[columnIndex].ListId;
                    _columns[columnIndex].SqlScript = GetDynamicsFieldSql(_columns[columnIndex].SqlScript, fieldType, tableId);
                }
                // An empty script becomes the literal '' so the column still appears, with its
                // alias, in the result set.
                if (_columns[columnIndex].SqlScript == string.Empty)
                {
                    result += "''";
                }
                else
                {
                    result += _columns[columnIndex].SqlScript;
                }
                if (_columns[columnIndex].SummaryMethod != string.Empty)
                {
                    result += ")";
                }
                result += " as " + SqlHelper.FormatString(_columns[columnIndex].ColumnName);
                i++;
            }
            return result;
        }
        
        /// <summary>
        /// When favoriteNumber is nonzero, SelectFavoriteFields runs on StaticVar.FieldTreeList
        /// before _sortItems is read, so the list reflects whatever selection that call leaves.
        /// Zero keeps the current selection. The rest matches the other overload.
        /// </summary>
        public string GetFieldListSql(bool summarySmartList, int smartlistIndex, int favoriteNumber, out bool fieldSelected)
        {
            if (favoriteNumber != 0)
            {
                SelectFavoriteFields(StaticVar.FieldTreeList, smartlistIndex, favoriteNumber);
            }
            if (_sortItems.Count <= 0)
            {
                fieldSelected = false;
                return string.Empty;
            }
            var result = string.Empty;
            var i = 0;            
            fieldSelected = true;
            foreach (var sortItem in _sortItems)
            {
                var columnIndex = sortItem.Index;
                if (columnIndex < 0)
                {
                    i++;
                    continue;
                }
                if (i != 0)
                {
                    result += ", ";
                }
                if (_columns[columnIndex].SummaryMethod != string.Empty)
                {
                    result += _columns[columnIndex].SummaryMethod + "(";
                }
                if (!_columns[columnIndex].Loaded)
                {
                    var fieldType = _columns[columnIndex].FieldType;
                    var tableId = (short)_columns[columnIndex].ListId;
                    _columns[columnIndex].SqlScript = GetDynamicsFieldSql(_columns[columnIndex].SqlScript, fieldType, tableId);
                }
                if (_columns[columnIndex].SqlScript == string.Empty)
                {
                    result += "''";
                }
                else
                {
                    result += _columns[columnIndex].SqlScript;
                }
                if (_columns[columnIndex].SummaryMethod != string.Empty)
                {
                    result += ")";
                }
                result += " as " + SqlHelper.FormatString(_columns[columnIndex].ColumnName);
                i++;
            }
            return result;
        }

        /// <summary>
        /// Returns the SmartList Builder fixed restrictions as one condition, each written as
        /// "field operator value". First it checks whether SLB10000 has an ASI_Search_Type column.
        /// If the column is missing, the search type is 1. If it exists, the list's own value is
        /// read. Search type 1 joins the conditions with " and "; any other value joins them with "
        /// or ".
        /// </summary>
        public string GetSmartListBuilderFixedRestrictionSql(string smartlistId)
        {
            var sqlScript = string.Empty;
            sqlScript += @"use {0} ";
            sqlScript += @"declare @count int = 0 ";
            sqlScript += @"select  @count =  count(*) from sys.columns where Name = N'ASI_Search_Type' and Object_ID = Object_ID(N'SLB10000')  ";
            sqlScript += @"select  @count as ASI_Search_Type ";
            // The first script uses only {0}, and string.Format ignores the unused second
            // argument.
            sqlScript = string.Format(sqlScript, SmartViewDatabase, SqlHelper.FormatString(smartlistId));
            var searchType = this.GetSqlShortValue(sqlScript, "ASI_Search_Type", 0);
            // A count of zero means the column does not exist, so the code falls back to search
            // type 1 without querying it.
            if (searchType == 0)
            {
                searchType = 1;
            }
            else
            {
                sqlScript = string.Empty;
                sqlScript += @"use {0} ";
                sqlScript += @"declare @search_type int = 0 ";
                sqlScript += @"select @search_type = ASI_Search_Type from SLB10000 where SmartList_ID = {1} ";
                // The case maps a stored 0 to 1. A list with no SLB10000 row leaves @search_type
                // at its declared 0, which also becomes 1.
                sqlScript += @"select case when @search_type = 0 then 1 else @search_type end as ASI_Search_Type ";
                sqlScript = string.Format(sqlScript, SmartViewDatabase, SqlHelper.FormatString(smartlistId));
                searchType = this.GetSqlShortValue(sqlScript, "ASI_Search_Type", 1);
            }
            
            // For example, search type 2 joins the conditions as "A or B", while 1 gives "A and
            // B".
            var sqlScriptRestrictionOperator = searchType == 1? " and ": " or ";

            var restrictionSql = SmartListBuilderConnector.GetFixedRestrictionSql(SmartViewDatabase, smartlistId, LinkedUserId);
            var dt = new DataTable();
            using (var sda = new SqlDataAdapter(restrictionSql, _dataConnection))
            {
                sda.Fill(dt);
            }
            var first = true;
            var sqlScriptRestriction = string.Empty;
            foreach (var r in dt.Rows.Cast<DataRow>())
            {
                // Each value is parsed from its string form, so non-numeric or out-of-range values
                // throw. Restriction_Number is parsed as a short and then widened to int.
                var tableNumber = short.Parse(r["Table_Number"].ToString());
                var fieldNumber = short.Parse(r["Field_Number"].ToString());
                var restrictionType = short.Parse(r["Restriction_Type"].ToString());
                int numberInSeries = short.Parse(r["Restriction_Number"].ToString());
                var fieldName = GetSmartListBuilderFieldPhysicalName(smartlistId, tableNumber, fieldNumber);

                // Rows whose field has no physical name are skipped entirely and do not affect the
                // first flag, so no stray operator is written for them.
                if (string.IsNullOrWhiteSpace(fieldName)) continue;
                // Table 0 uses the name as it is. Any other table number is qualified by a
                // T-prefixed alias, so table 3 and field Name give "T3.[Name]".
                fieldName = tableNumber == 0 ? $"{fieldName}" : $"T{tableNumber}.[{fieldName}]";

                var fieldType = GetSmartListBuilderFieldType(smartlistId, tableNumber, fieldNumber);
                var restrictionTypeString = GetRestrictionTypeString(restrictionType);
                var restrictionValueString = GetRestrictionValue(smartlistId, numberInSeries, restrictionType, fieldType);

                // The operator is written only between conditions that were actually rendered.
                if (first)
                {
                    first = false;
                }
                else
                {
                    sqlScriptRestriction += sqlScriptRestrictionOperator;
                }                    
                // An integer BETWEEN restriction from 1 to 10 on "T3.[Name]" renders as "T3.[Name]
                // BETWEEN 1 and 10".
                sqlScriptRestriction += $"{fieldName} {restrictionTypeString} {restrictionValueString}";
            }
            return sqlScriptRestriction;
        }

        /// <summary>
        /// Chooses the fixed restriction by connector type. SmartList Builder lists use their
        /// stored restrictions, and connectors other than Dynamics GP get none. Dynamics GP falls
        /// out of the first switch into a product and list check, where only the list matched by
        /// Constants.ManufacturingSmartListSoMoLink under Constants.ManufacturingDict gets a
        /// restriction.
        /// </summary>
        public string GetFixedRestrictionSql(int smartlistIndex)
        {
            switch (_smartLists[smartlistIndex].Connector)
            {
                case Enums.ConnectorType.DynamicsGp:
                    break;
                case Enums.ConnectorType.SmartListBuilder:
                    return GetSmartListBuilderFixedRestrictionSql(_smartLists[smartlistIndex].SmartlistId);
                default:
                    return string.Empty;
            }
            var productId = _smartLists[smartlistIndex].ProductId;
            var smartlistNumber = _smartLists[smartlistIndex].SmartListNumber;
            switch (productId)
            {
                case Constants.ManufacturingDict:
                    switch (smartlistNumber)
                    {
                        case Constants.ManufacturingSmartListSoMoLink:
                            // Rows with a blank MANUFACTUREORDER_I are excluded.
                            return "MANUFACTUREORDER_I <> ''";                        
                        default:                            
                            return string.Empty;
                    }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only DateOptionEnterValue uses the stored dateValue. Every other option is calculated
        /// from DateTime.Today, so the same stored restriction yields different dates on different
        /// days. An unrecognized option gives today's date.
        /// </summary>
        public static string GetRestrictionDateOptionValue(short dateOption, DateTime dateValue)
        {
            switch (dateOption)
            {
                case Constants.DateOptionEnterValue:
                    return SqlHelper.FormatDate(dateValue);
                case Constants.DateOptionEndOfMonth:
                    {
                        // DaysInMonth takes leap years into account, so a leap-year February ends
                        // on the 29th.
                        var lastDayOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month,
                            DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month));
                        return SqlHelper.FormatDate(lastDayOfMonth);
                    }
                case Constants.DateOptionEndOfWeek:
                    {
                        // DayOfWeek counts from Sunday as 0, so the week ends on Saturday. A
                        // Wednesday (3) adds 3 days, and a Saturday adds 0.
                        var daysToAdd = 6 - ((int)DateTime.Today.DayOfWeek);
                        var saturday = DateTime.Today.AddDays(daysToAdd);
                        return SqlHelper.FormatDate(saturday);
                    }
                case Constants.DateOptionEndOfYear:
                    {
                        var lastDayOfYear = new DateTime(DateTime.Today.Year, 12, 31);
                        return SqlHelper.FormatDate(lastDayOfYear);
                    }
                case Constants.DateOptionStartOfMonth:
                    {
                        var firstDayOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                        return SqlHelper.FormatDate(firstDayOfMonth);
                    }
                case Constants.DateOptionStartOfWeek:
                    {
                        // A Wednesday subtracts 3 days to reach the previous Sunday, and a Sunday
                        // subtracts 0.
                        var daysToSubtract = (int)DateTime.Today.DayOfWeek;
                        var sunday = DateTime.Today.AddDays(-daysToSubtract);
                        return SqlHelper.FormatDate(sunday);
                    }
                case Constants.DateOptionStartOfYear:
                    {
                        var firstDayOfYear = new DateTime(DateTime.Today.Year, 1, 1);
                        return SqlHelper.FormatDate(firstDayOfYear);
                    }
                default:
                    return SqlHelper.FormatDate(DateTime.Today);
            }
        }

        /// <summary>
        /// Renders every row with GetRestrictionSingleValue, passing 0 as the restriction type, and
        /// joins the results in parentheses. Integer rows 1, 2 and 3 give "(1,2,3)", and an empty
        /// table gives "()".
        /// </summary>
        public static string GetRestrictionValueList(DataTable dt, short fieldType)
        {
            return "(" + string.Join(",", dt.Rows.Cast<DataRow>()
                .Select(r => GetRestrictionSingleValue(r, fieldType, 0)).ToList()) + ")";
        }

        /// <summary>
        /// Produces "low and high" for BETWEEN. String-like fields use STRGA255 and STRGB255,
        /// trimmed. Dates read option codes from the amount columns together with STRTDATE and
        /// ENDDATE. Times use STRTTIME and ENDTIME, and numbers use From_Amount and To_Amount.
        /// </summary>
        public static string GetRestrictionBetweenClause(DataRow r, short fieldType)
        {
            string result;
            switch (fieldType)
            {
                case Constants.FieldTypePhone:
                case Constants.FieldTypeString:
                case Constants.FieldTypeSsn:
                    result = SqlHelper.FormatString(r["STRGA255"].ToString().Trim()) + " and ";
                    result += SqlHelper.FormatString(r["STRGB255"].ToString().Trim());
                    break;
                case Constants.FieldTypeDate:
                    // The date option code is stored in an amount column, so it is parsed as a
                    // decimal and then narrowed to short for GetRestrictionDateOptionValue.
                    var fromDateOption = Convert.ToInt16(decimal.Parse(r["From_Amount"].ToString()));
                    var toDateOption = Convert.ToInt16(decimal.Parse(r["To_Amount"].ToString()));
                    result = GetRestrictionDateOptionValue(fromDateOption, DateTime.Parse(r["STRTDATE"].ToString())) + " and ";
                    result += GetRestrictionDateOptionValue(toDateOption, DateTime.Parse(r["ENDDATE"].ToString()));
                    break;
                case Constants.FieldTypeTime:
                    result = SqlHelper.FormatTime(DateTime.Parse(r["STRTTIME"].ToString())) + " and ";
                    result += SqlHelper.FormatTime(DateTime.Parse(r["ENDTIME"].ToString()));
                    break;
                case Constants.FieldTypeCurrency:
                    // InvariantCulture always writes a dot as the decimal separator, so 1234.5
                    // appears as "1234.5" in the SQL whatever the user's locale is.
                    result = decimal.Parse(r["From_Amount"].ToString()).ToString(CultureInfo.InvariantCulture) + " and ";
                    result += decimal.Parse(r["To_Amount"].ToString()).ToString(CultureInfo.InvariantCulture);
                    break;
                case Constants.FieldTypeInteger:
                case Constants.FieldTypeLongInteger:
                    // Convert.ToInt32 rounds halves to the nearest even number, so 2.5 becomes 2
                    // and 3.5 becomes 4. Unknown field types are handled the same way.
                    result = Convert.ToInt32(decimal.Parse(r["From_Amount"].ToString())) + " and ";
                    result += Convert.ToInt32(decimal.Parse(r["To_Amount"].ToString())).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    result = Convert.ToInt32(decimal.Parse(r["From_Amount"].ToString())) + " and ";
                    result += Convert.ToInt32(decimal.Parse(r["To_Amount"].ToString())).ToString(CultureInfo.InvariantCulture);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Renders one comparison value from STRGA255, the date and time columns or From_Amount,
        /// depending on the field type. For string-like fields the restriction type decides the
        /// LIKE pattern.
        /// </summary>
        public static string GetRestrictionSingleValue(DataRow r, short fieldType, short restrictionType)
        {
            switch (fieldType)
            {
                case Constants.FieldTypePhone:
                case Constants.FieldTypeString:
                case Constants.FieldTypeSsn:
                    switch (restrictionType)
                    {
                        // Contains patterns get % on both sides, so "abc" becomes "%abc%". Unlike
                        // the default branch, these values are not trimmed first.
                        case Constants.RestrictionTypeContains:
                        case Constants.RestrictionTypeNotContains:
                            return SqlHelper.FormatString($"%{r["STRGA255"]}%");
                        // Starts-with patterns get a trailing % only, so "abc" becomes "abc%".
                        case Constants.RestrictionTypeStartsWith:
                        case Constants.RestrictionTypeNotStartsWith:
                            return SqlHelper.FormatString($"{r["STRGA255"]?.ToString()}%");
                        default:
                            return SqlHelper.FormatString(r["STRGA255"].ToString().Trim());
                    }
                case Constants.FieldTypeDate:
                    // A single date uses the From_Amount option code with STRTDATE as the entered
                    // value.
                    return GetRestrictionDateOptionValue(Convert.ToInt16(decimal.Parse(r["From_Amount"].ToString())), DateTime.Parse(r["STRTDATE"].ToString()));
                case Constants.FieldTypeTime:
                    return SqlHelper.FormatTime(DateTime.Parse(r["STRTTIME"].ToString()));
                case Constants.FieldTypeCurrency:
                    return decimal.Parse(r["From_Amount"].ToString()).ToString(CultureInfo.InvariantCulture);
                case Constants.FieldTypeInteger:
                case Constants.FieldTypeLongInteger:
                    return Convert.ToInt32(decimal.Parse(r["From_Amount"].ToString())).ToString(CultureInfo.InvariantCulture);
                default:
                    return Convert.ToInt32(decimal.Parse(r["From_Amount"].ToString())).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Loads the stored value rows for one restriction number and renders them according to the
        /// restriction type. The one-of types use every row. Between and all other types read only
        /// the first row, so at least one row must come back.
        /// </summary>
        public string GetRestrictionValue(string smartlistId, int restrictionNumber, short restrictionType, short fieldType)
        {
            var sqlScript = SmartListBuilderConnector.GetFixedRestrictionValueSql(SmartViewDatabase, smartlistId, restrictionNumber);
            var dt = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, _dataConnection))
            {
                sda.Fill(dt);
            }
            switch (restrictionType)
            {
                case Constants.RestrictionTypeEqualOneOf:
                case Constants.RestrictionTypeNotEqualOneOf:
                    return GetRestrictionValueList(dt, fieldType);
                case Constants.RestrictionTypeBetween:
                case Constants.RestrictionTypeNotBetween:
                    return GetRestrictionBetweenClause(dt.Rows[0], fieldType);
                default:
                    return GetRestrictionSingleValue(dt.Rows[0], fieldType, restrictionType);
            }
        }

        /// <summary>
        /// Maps a restriction type to its SQL operator. An unrecognized type yields an empty
        /// string, and the condition then has nothing between the field and the value.
        /// </summary>
        public static string GetRestrictionTypeString(short restrictionType)
        {
            switch (restrictionType)
            {
                case Constants.RestrictionTypeEqual:
                    return "=";
                case Constants.RestrictionTypeGreater:
                    return ">";
                case Constants.RestrictionTypeGreaterEqual:
                    return ">=";
                case Constants.RestrictionTypeLess:
                    return "<";
                case Constants.RestrictionTypeLessEqual:
                    return "<=";
                case Constants.RestrictionTypeStartsWith:
                case Constants.RestrictionTypeContains:
                    return "LIKE";
                case Constants.RestrictionTypeNotStartsWith:
                case Constants.RestrictionTypeNotContains:
                    return "NOT LIKE";
                case Constants.RestrictionTypeBetween:
                    return "BETWEEN";
                case Constants.RestrictionTypeNotBetween:
                    return "NOT BETWEEN";
                case Constants.RestrictionTypeNotEqual:
                    return "<>";
                case Constants.RestrictionTypeEqualOneOf:
                    return "IN";
                case Constants.RestrictionTypeNotEqualOneOf:
                    return "NOT IN";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// An empty format string makes decimal columns use
        /// CurrencyThousandsFormats[DefaultDecimals].
        /// </summary>
        public void AddTreeListColumn(TreeList tree, string caption, UnboundColumnType type, bool visible, int tag)
        {
            AddTreeListColumn(tree, caption, type, visible, tag, string.Empty);
        }

        /// <summary>
        /// Adds an unbound column. Decimal columns get numeric formatting with no row or footer
        /// summaries and no filtering. All other columns are pinned to the left edge. Every column
        /// has sorting turned off and uses a checked-list filter popup, and tag is stored in Tag
        /// for the caller.
        /// </summary>
        public void AddTreeListColumn(TreeList tree, string caption, UnboundColumnType type, bool visible, int tag, string formatString)
        {
            var column = tree.Columns.Add();
            column.Caption = caption;
            column.UnboundType = type;
            if (type == UnboundColumnType.Decimal)
            {
                column.RowFooterSummary = DevExpress.XtraTreeList.SummaryItemType.None;
                column.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.None;
                column.Format.FormatType = FormatType.Numeric;
                column.Format.FormatString = formatString == string.Empty ? CurrencyThousandsFormats[DefaultDecimals] : formatString;
                column.OptionsFilter.AllowFilter = false;
            }
            else
            {
                column.Fixed = DevExpress.XtraTreeList.Columns.FixedStyle.Left;
            }
            column.Visible = visible;
            column.OptionsColumn.AllowSort = false;
            column.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
            column.Tag = tag;
        }

        /// <summary>
        /// Rolls decimal values up the tree. A node with children first zeroes its own decimal
        /// columns and then processes each child. Each child finishes its own subtree before adding
        /// its values to its parent, so totals flow from accounts to categories to account types.
        /// Accounts of 100 and 250 give their category 350, and that 350 is then added to the
        /// account type.
        /// </summary>
        public void UpdateHeaderNode(TreeListNode node)
        {
            if (node.HasChildren)
            {
                foreach (TreeListColumn column in node.TreeList.Columns)
                {
                    if (column.UnboundType != DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal) continue;
                    node.SetValue(column, 0);
                }
                foreach (TreeListNode childNode in node.Nodes)
                {
                    UpdateHeaderNode(childNode);
                }
            }
            // Root nodes have no parent to add to. Hidden nodes are left out of their parent's
            // total.
            if (node.ParentNode == null || !node.Visible) return;
            foreach (TreeListColumn column in node.TreeList.Columns)
            {
                if (column.UnboundType != DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal) continue;
                var nodeValue = decimal.Parse(node.GetValue(column).ToString());
                // Adding zero would change nothing, so zero values skip the parent read and write.
                if (nodeValue == decimal.Zero) continue;
                nodeValue += decimal.Parse(node.ParentNode.GetValue(column).ToString());
                node.ParentNode.SetValue(column, nodeValue);
            }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate group the many SetValue calls into one repaint. Only root
        /// nodes with children are processed, because leaf roots have nothing to roll up.
        /// </summary>
        public void UpdateHeaderNodes(TreeList tree)
        {
            tree.BeginUpdate();
            foreach (TreeListNode node in tree.Nodes)
            {
                if (node.HasChildren)
                {
                    UpdateHeaderNode(node);
                }
            }
            tree.EndUpdate();
        }

        public bool NoteExists(string columnName, string account)
        {
            // An empty column name or account never matches, so the list is not searched.
            if (columnName == string.Empty || account == string.Empty) return false;
            return _notes.Any(note => note.ColumnName == columnName && note.Account == account);
        }

        public string GetNote(string columnName, string account)
        {
            if (columnName == string.Empty || account == string.Empty) return string.Empty;
            foreach (var note in _notes)
            {
                // The first note whose column name and account both match is returned, using
                // ordinal, case-sensitive string equality.
                if (note.ColumnName == columnName && note.Account == account)
                {
                    return note.Text;
                }
            }
            return string.Empty;
        }

        public void AddNote(string text, string columnName, string account)
        {
            // No duplicate check is made. A second note for the same pair is added after the
            // first, GetNote still returns the first one, and DeleteNote removes both.
            _notes.Add(new Note(text, columnName, account));
        }

        public void DeleteNote(string columnName, string account)
        {
            _notes.RemoveAll(note => note.ColumnName == columnName && note.Account == account);
        }

        public void ClearNotes()
        {
            _notes.Clear();
        }

        /// <summary>
        /// Rebuilds the company tree with one root node per company and keeps the company number in
        /// Tag. Only the current company starts checked.
        /// </summary>
        public void LoadCompaniesForBalanceSheet(TreeList companyTree)
        {
            companyTree.Nodes.Clear();
            foreach (var company in _companies)
            {
                var node = companyTree.AppendNode(new object[] { company.Name }, null);
                node.Tag = company.Number;
                node.CheckState = company.Number == CurrentCompanyNumber? CheckState.Checked: CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Runs the SQL and builds a three-level tree: account type, then category, then account. A
        /// new header node is started whenever a row's value differs from the previous row's, so
        /// rows must arrive grouped. A type or category that shows up again after a different one
        /// gets a second header node.
        /// </summary>
        public void RefreshBalanceSheet(TreeList balanceSheetTree, string balanceSheetSql)
        {
            balanceSheetTree.Nodes.Clear();
            balanceSheetTree.BeginUpdate();          
            TreeListNode accountTypeNode = null;
            TreeListNode categoryNode = null;
            var oldCategory = string.Empty;
            var oldAccountType = string.Empty;
            var dt = new DataTable();
            using (var sda = new SqlDataAdapter(balanceSheetSql, _dataConnection))
            {
                sda.Fill(dt);
            }
            foreach (var r in dt.Rows.Cast<DataRow>())
            {
                var accountType = r["AccountType"].ToString().Trim();
                var category = r["Category"].ToString().Trim();
                var accountNumber = r["AccountNumber"].ToString().Trim();
                var accountDescription = r["AccountDesc"].ToString().Trim();
                var accountAlias = r["AccountAlias"].ToString().Trim();
                var openingBalance = decimal.Parse(r["OpeningBalance"].ToString());
                var closingBalance = decimal.Parse(r["ClosingBalance"].ToString());
                var totalCredits = decimal.Parse(r["TotalCredits"].ToString());
                var totalDebits = decimal.Parse(r["TotalDebits"].ToString());
                if (accountType != oldAccountType)
                {
                    // Header rows start with 0 in the four amount columns, and UpdateHeaderNodes
                    // fills them in later. Tag records the kind of node.
                    accountTypeNode = balanceSheetTree.AppendNode(new object[] { accountType, "", "", 0, 0, 0, 0 }, null);
                    accountTypeNode.Tag = "Account Type";
                    oldAccountType = accountType;
                    // Clearing the category forces a new category node under each new account
                    // type, even when the category name repeats.
                    oldCategory = string.Empty;
                }
                if (category != oldCategory)
                {
                    categoryNode = balanceSheetTree.AppendNode(new object[] { category, "", "", 0, 0, 0, 0 }, accountTypeNode);
                    categoryNode.Tag = "Category";
                    oldCategory = category;
                }
                // The seven values follow the column order given in GetBalanceSheetColumnName:
                // name, number, alias, opening, debits, credits and closing.
                balanceSheetTree.AppendNode(new object[] { accountDescription, accountNumber, accountAlias, openingBalance, totalDebits, totalCredits, closingBalance }, categoryNode);
            }
            // The roll-up has to run before AddEquityNode, because equity is calculated from the
            // root totals that it fills in.
            UpdateHeaderNodes(balanceSheetTree);
            AddEquityNode(balanceSheetTree);
            balanceSheetTree.ExpandAll();
            balanceSheetTree.BestFitColumns();
            balanceSheetTree.EndUpdate();
        }

        /// <summary>
        /// Replaces any root tagged "Equity" with a new one. Equity equals the opening and closing
        /// totals of the "Assets" root minus those of the "Liabilities" root, matched by exact
        /// caption. Debits and credits are summed over all roots. For example, Assets opening 1000
        /// and Liabilities opening 400 give Equity 600.
        /// </summary>
        public void AddEquityNode(TreeList balanceSheetTree)
        {
            foreach (var node in balanceSheetTree.Nodes.Cast<TreeListNode>().Where(node => node.Tag.ToString() == "Equity"))
            {
                balanceSheetTree.Nodes.Remove(node);
            }
            var equity = new decimal();
            var closingEquity = new decimal();
            var totalCredits = new decimal();
            var totalDebits = new decimal();
            foreach (var node in balanceSheetTree.Nodes.Cast<TreeListNode>().Where(node => node.ParentNode == null))
            {
                // Column 3 is the opening balance and column 6 is the closing balance, as in the
                // value arrays built by RefreshBalanceSheet.
                if (node.GetValue(0).ToString() == "Assets")
                {
                    equity = equity + decimal.Parse(node.GetValue(3).ToString());
                    closingEquity = closingEquity + decimal.Parse(node.GetValue(6).ToString());
                }
                if (node.GetValue(0).ToString() == "Liabilities")
                {
                    equity = equity - decimal.Parse(node.GetValue(3).ToString());
                    closingEquity = closingEquity - decimal.Parse(node.GetValue(6).ToString());
                }
                totalDebits = totalDebits + decimal.Parse(node.GetValue(4).ToString());
                totalCredits = totalCredits + decimal.Parse(node.GetValue(5).ToString());
            }
            balanceSheetTree.AppendNode(new object[] { "Equity", "", "", equity, totalDebits, totalCredits, closingEquity }, null).Tag = "Equity";
        }

        /// <summary>
        /// Combines one balance sheet query per company with "union all". Each query uses that
        /// company's segment count and a "database.." prefix. Only the first subquery gets the
        /// alias Company1, and the final order by applies to the combined result.
        /// </summary>
        public void RefreshBalanceSheet(TreeList balanceSheetTree, DateTime startDate, DateTime endDate,
            bool includeZeroBalances, bool includeNoActivity, bool includeUnposted, List<short> companyNumbers)
        {
            var sql = "select * from ";
            var counter = 1;
            foreach (var companyNumber in companyNumbers)
            {
                var company = GetCompany(companyNumber);
                // Each company's SQL uses that company's account segments, loaded when first needed.
                if (company.NumberOfSegments == 0)
                    LoadAccountSegmentsForCompany(company);
                if (counter != 1)
                {
                    sql += " union all ";
                }
                sql += $"({BalanceSheet.GetBalanceSheetSql(company.NumberOfSegments, startDate, endDate, includeZeroBalances, includeNoActivity, includeUnposted, $"{company.Database}..")})";
                // The alias follows only the first parenthesized query, which is the one acting as
                // the derived table after "select * from".
                if (counter == 1)
                {
                    sql += " Company1 ";
                }
                counter++;
            }
            sql += " order by TPCLBLNC, ACCATNUM";
            RefreshBalanceSheet(balanceSheetTree, sql);
        }

        /// <summary>
        /// Runs the single-company query using the current company's segment count and
        /// GetBalanceSheetSql's default database prefix.
        /// </summary>
        public void RefreshBalanceSheet(TreeList balanceSheetTree, DateTime startDate, DateTime endDate, bool includeZeroBalances, bool includeNoActivity, bool includeUnposted)
        {
            var sql = BalanceSheet.GetBalanceSheetSql(GetCurrentCompany().NumberOfSegments, startDate, endDate, includeZeroBalances, includeNoActivity, includeUnposted);
            RefreshBalanceSheet(balanceSheetTree, sql);
        }

        public string GetBalanceSheetColumnName(int columnNumber)
        {
            // The numbers match the positions of the values that RefreshBalanceSheet writes into
            // each node.
            switch (columnNumber)
            {
                case 0:
                    return "Account Name";
                case 1:
                    return "Account Number";
                case 2:
                    return "Account Alias";
                case 3:
                    return "Opening Balance";
                case 4:
                    return "Total Debits";
                case 5:
                    return "Total Credits";
                case 6:
                    return "Closing Balance";
                default:
                    return string.Empty;                
            }
        }

        public CheckState GetBalanceSheetDefaultCheckState(int columnNumber)
        {
            // && binds more tightly than ||, so the name column and the amount columns 3 to 6
            // start checked, while number and alias start unchecked.
            return (columnNumber == 0 || columnNumber >= 3 && columnNumber <= 6) ? CheckState.Checked : CheckState.Unchecked;
        }

        public UnboundColumnType GetBalanceSheetColumnType(int columnNumber)
        {
            // Columns 3 to 6 hold amounts and are Decimal, which sends them through the numeric
            // branch of AddTreeListColumn. The rest are strings.
            return (columnNumber >= 3 && columnNumber <= 6) ? UnboundColumnType.Decimal : UnboundColumnType.String;
        }
    }
}
