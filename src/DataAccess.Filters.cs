/*
 * Turns grid filter expressions into SQL where-clause text and supplies small query helpers that
 * share the class's connection. GetFilterClause and GetFavoriteFilterClause find each bracketed
 * display name in a filter string and look up that column's SQL script, wrapped in its summary
 * function when one is set. They pass each condition to ReplaceFilterPart, which rewrites blanks,
 * between, like functions and date functions in a fixed order and then swaps the name for the
 * script. Sort and group items live in lists shared with the rest of the partial class, and
 * AddSortItem loads a list field's SQL the first time it is sorted on. The remaining methods read
 * single values or export format settings through SqlDataAdapter, run non-query commands and build
 * a connection string from the class's server and login settings.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using SmartView.Classes;

namespace SmartView
{
    public partial class DataAccess
    {
        /// <summary>
        /// Regex lookahead that holds outside quoted text: an even number of quotes follows.
        /// </summary>
        private const string OutsideQuotes = @"(?=(?:[^']*'[^']*')*[^']*$)";

        /// <summary>
        /// The sort item is added even when columnIndex is outside _columns. Only an in-range, not
        /// yet loaded list field gets its SqlScript from GetListSql, and the Loaded flag keeps that
        /// lookup to once per column. The last pass of GetFilterClause uses that flag to swap the
        /// column's display name for this script.
        /// </summary>
        public void AddSortItem(int smartlistIndex, int columnIndex, int sortNumber, short sortOrder, short summaryMethod)
        {
            _sortItems.Add(new SortItem(columnIndex, sortNumber, sortOrder, summaryMethod));
            // Guards the _columns indexer, since this method accepts any columnIndex without
            // checking it first.
            if (_columns.Count > columnIndex)
            {
                if (!_columns[columnIndex].Loaded)
                {
                    if (_columns[columnIndex].FieldType == (int)Enums.SmartViewFieldTypes.ListField)
                    {
                        _columns[columnIndex].SqlScript = GetListSql(smartlistIndex, columnIndex);
                        _columns[columnIndex].Loaded = true;
                    }
                }
            }
        }

        public int GetSortItemCount()
        {
            return _sortItems.Count;
        }

        /// <summary>
        /// These getters index _sortItems directly, so sortItemNumber must be between 0 and
        /// GetSortItemCount() - 1 or the list throws ArgumentOutOfRangeException.
        /// </summary>
        public int GetSortItemColumnIndex(int sortItemNumber)
        {
            return _sortItems[sortItemNumber].Index;
        }

        public int GetSortItemNumber(int sortItemNumber)
        {
            return _sortItems[sortItemNumber].SortNumber;
        }

        public int GetSortItemOrder(int sortItemNumber)
        {
            return _sortItems[sortItemNumber].SortOrder;
        }

        public short GetSortItemSummary(int sortItemNumber)
        {
            return _sortItems[sortItemNumber].FooterSummary;
        }

        public void ClearGroupItems()
        {
            _groupItems.Clear();
        }

        /// <summary>
        /// Only the first group item whose ColumnName matches exactly, case included, is removed.
        /// Nothing happens when no item matches.
        /// </summary>
        public void RemoveGroupItem(string columnName)
        {
            foreach (var groupItem in _groupItems.Where(groupItem => groupItem.ColumnName == columnName))
            {
                _groupItems.Remove(groupItem);
                // Returning right after Remove ends the enumeration over the Where query before
                // the changed list is read again, which List would otherwise reject with an
                // InvalidOperationException.
                return;
            }
        }

        /// <summary>
        /// No check for an existing item is made, so adding the same column twice leaves two
        /// entries.
        /// </summary>
        public void AddGroupItem(string columnName)
        {
            _groupItems.Add(new GroupItem {ColumnName = columnName});
        }

        /// <summary>
        /// Registers each export format stored in SV50200 through StaticVar.AddCustomExportFormat,
        /// but only when DoesSqlObjectExist reports the table in SmartViewDatabase. Any failure
        /// goes to DisplayError and is not rethrown, so callers carry on with whatever formats were
        /// already registered.
        /// </summary>
        public void AddCustomExportFormats()
        {
            try
            {
                if (DoesSqlObjectExist("SV50200", "U", SmartViewDatabase))
                {
                    // rtrim drops trailing spaces so the ID and name passed to StaticVar carry no
                    // padding from the stored values.
                    var sqlString = $"select rtrim(SV_Export_Format_ID) as FormatId, rtrim(SV_Export_Format_Descrip) as FormatName from {SmartViewDatabase}..SV50200";

                    var returnDs = new DataTable();
                    // SqlDataAdapter.Fill opens the connection itself when it is closed and
                    // returns it to its earlier state afterwards, so no explicit Open is needed
                    // here.
                    using (var sda = new SqlDataAdapter(sqlString, _dataConnection))
                        sda.Fill(returnDs);

                    foreach (DataRow dr in returnDs.Rows)
                    {
                        var formatId = dr["FormatId"].ToString();
                        var formatName = dr["FormatName"].ToString();
                        StaticVar.AddCustomExportFormat(formatName, formatId);
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// All three out values are set on every path. When no row matches formatId, they come back
        /// as an empty delimiter and two false flags. Each flag is true only when its stored value
        /// parses to exactly 1. A value that is not a whole number makes short.Parse throw, and
        /// this method does not catch that exception.
        /// </summary>
        public void GetCustomExportSettings(string formatId, out string delimiter, out bool useQuotes, out bool useFormatting)
        {
            var sqlString = 
                $"select SV_Export_Format_Delimit as Delimiter, " +
                $"SV_Export_Format_Quotes as UseQuotes, " +
                $"SV_Export_Formating as UseFormatting " +
                $"from {SmartViewDatabase}..SV50200 " +
                $"where SV_Export_Format_ID = {SqlHelper.FormatString(formatId)}";

            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlString, _dataConnection))
                sda.Fill(returnDs);
            
            if (returnDs.Rows.Count != 0)
            {
                delimiter = returnDs.Rows[0]["Delimiter"].ToString();
                useQuotes = short.Parse(returnDs.Rows[0]["UseQuotes"].ToString()) == 1;
                useFormatting = short.Parse(returnDs.Rows[0]["UseFormatting"].ToString()) == 1;
                return;
            }

            delimiter = string.Empty;
            useQuotes = false;
            useFormatting = false;
        }

        /// <summary>
        /// Translates a saved favorite's filter into SQL. It splits the filter into conditions,
        /// maps the first bracketed name in each condition to its physical SQL, and drops any
        /// condition whose name no column matches. Known conditions go through ReplaceFilterPart,
        /// and any further bracketed names in the same condition are then swapped directly. An
        /// empty stored filter is returned unchanged.
        /// </summary>
        public string GetFavoriteFilterClause(int favoriteNumber)
        {
            var filterClause = GetFilterString(favoriteNumber);

            if (filterClause != string.Empty)
            {
                var splitArray = new[] {" And ", " Or ", " AND ", " OR ", " and ", " or "};
                // The connectors carry a space on each side so words such as Anderson or Ortiz
                // inside values are not split. For example, "[Customer] = 'A' And [Amount] > 5"
                // gives "[Customer] = 'A'" and "[Amount] > 5".
                var individualParts = filterClause.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);

                for (int partCount = individualParts.Length, i = 0; i < partCount; i++)
                {
                    int fieldType;
                    var start = individualParts[i].IndexOf('[');
                    // A part split off inside a text value, such as 'Smith and Sons', names no field.
                    if (start < 0)
                        continue;
                    // The length includes the closing bracket. For "[Amount] > 5", start is 0 and
                    // ']' is at 7, so length is 8 and the substring is "[Amount]".
                    var length = (individualParts[i].IndexOf(']') + 1) - start;

                    var displayName = individualParts[i].Substring(start, length).Trim();
                    // fieldType comes back through the out parameter and later chooses which
                    // rewrites ReplaceFilterPart applies to this condition.
                    var physicalName = GetPhysicalNameFromDisplayName(displayName, out fieldType).Trim();

                    if (string.IsNullOrWhiteSpace(physicalName))
                    {
                        if (i == 0)
                        {
                            //If this was the first part and it cannot be replaced then  
                            //remove the part but leave the 'And' or 'Or' for the next condition.
                            filterClause = filterClause.Replace(individualParts[i], string.Empty);
                        }
                        else
                        {
                            // The connector word is removed together with the condition so no
                            // dangling And or Or is left behind. For example, "[A] = 1 And [B] =
                            // 2" with B unknown becomes "[A] = 1 ".
                            filterClause = filterClause.Replace("And " + individualParts[i], string.Empty);
                            filterClause = filterClause.Replace("Or " + individualParts[i], string.Empty);
                        }
                    }
                    else
                    {
                        // ReplaceFilterPart rewrites the condition text and substitutes it back
                        // into the whole clause, so filterClause always holds the latest text for
                        // the later iterations.
                        filterClause = ReplaceFilterPart(filterClause, fieldType, individualParts[i], displayName, physicalName);

                        // A condition can name more than one field, as in "[Amount] > [Cost]".
                        // This loop walks the text after each closing bracket and swaps each
                        // further name for its script, with no operator rewriting.
                        var remainder = individualParts[i].Substring(individualParts[i].IndexOf(']') + 1).Trim();
                        while (remainder.IndexOf('[') > 0 && remainder.IndexOf(']') > 0)
                        {
                            start = remainder.IndexOf('[');
                            length = (remainder.IndexOf(']') + 1) - start;
                            displayName = remainder.Substring(start, length).Trim();
                            physicalName = GetPhysicalNameFromDisplayName(displayName, out fieldType).Trim();
                            filterClause = filterClause.Replace(displayName, physicalName);
                            remainder = remainder.Substring(remainder.IndexOf(']') + 1).Trim();
                        }
                    }
                }
            }
            return filterClause;
        }

        /// <summary>
        /// Compares displayName against each column name in brackets, using exact, case-sensitive
        /// string equality, and returns the first match's SqlScript. When SummaryMethod is set, the
        /// script is wrapped in it: summary SUM and script t.Amt give SUM(t.Amt). With no match it
        /// returns an empty string with fieldType 0, and callers treat that as an unknown field.
        /// </summary>
        public string GetPhysicalNameFromDisplayName(string displayName, out int fieldType)
        {
            fieldType = 0;
            for (var i = 0; i < _columns.Count; i++)
            {
                var bracketedName = SqlHelper.AddBrackets(_columns[i].ColumnName);
                if (displayName == bracketedName)
                {
                    fieldType = _columns[i].FieldType;
                    var physicalName = _columns[i].SqlScript;
                    var summaryMethod = _columns[i].SummaryMethod;
                    if (!string.IsNullOrWhiteSpace(summaryMethod))
                    {
                        physicalName = $"{summaryMethod}({physicalName})";
                    }
                    return physicalName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the SQL filter for the grid's current filter. The column filter string is used
        /// when there is one, and the non-column criteria otherwise. Each checked field in the tree
        /// is mapped from its Tag index to a SQL script. Its column's FilterInfo text and any
        /// matching criteria conditions go through ReplaceFilterPart. Two later passes swap any
        /// display names still left. Every failure returns an empty string, so the caller then
        /// applies no filter.
        /// </summary>
        public string GetFilterClause(GridView gridview, TreeList fieldTree, int smartListIndex)
        {
            try
            {
                // ActiveFilter.Count counts the per-column filters. NonColumnFilterCriteria holds
                // conditions that the grid keeps apart from any single column.
                var filterString = (gridview.ActiveFilter.Count != 0) ? gridview.ActiveFilterString : string.Empty;

                var criteria = (gridview.ActiveFilter.NonColumnFilterCriteria != null) ? gridview.ActiveFilter.NonColumnFilterCriteria.ToString() : string.Empty;
                
                // Criteria become the whole filter only when no column filter text exists.
                // Criteria parts are still rewritten further down in either case.
                if ((string.IsNullOrWhiteSpace(filterString)) && (!string.IsNullOrWhiteSpace(criteria)))
                {
                    filterString = criteria;
                }
                
                if (string.IsNullOrWhiteSpace(filterString)) 
                    return string.Empty;

                //split out the filter parts by looping through all of the selected unmasked fields to filter by
                //then using the check nodes and that display name from the UI.
                var displayColumn = fieldTree.Columns["FieldNameColumn"];
                foreach (var checkNode in fieldTree.GetAllCheckedNodes())
                {
                    var fieldDisplayName = checkNode.GetDisplayText(displayColumn);
                    var displayName = SqlHelper.AddBrackets(fieldDisplayName);
                    // The node's Tag must hold a column index as text. Anything else makes
                    // Convert.ToInt32 throw, and the general handler reports that error.
                    int index = Convert.ToInt32(checkNode.Tag.ToString());
                    int fieldType = GetFieldType(index);
                    var physicalName = GetFieldSqlScript(index);
                    // Summary functions wrap the script only for summary smart lists. An
                    // out-of-range smartListIndex raises ArgumentOutOfRangeException, which the
                    // first handler turns into an empty string.
                    if (_smartLists[smartListIndex].SummarySmartList)
                    {
                        var summaryMethod = GetSummaryMethod(index);
                        if (!string.IsNullOrWhiteSpace(summaryMethod))
                        {
                            physicalName = $"{summaryMethod}({physicalName})";
                        }
                    }

                    if (filterString.Contains(displayName))
                    {
                        // The column's own FilterInfo text is treated as the condition to rewrite.
                        // ReplaceFilterPart changes filterString only where that exact text occurs
                        // in it.
                        var filterInfo = gridview.Columns[fieldDisplayName].FilterInfo.FilterString;
                        if (filterInfo != string.Empty)
                        {
                            filterString = ReplaceFilterPart(filterString, fieldType, filterInfo, displayName, physicalName);
                        }
                    }

                    if (criteria.Contains(displayName))
                    {
                        // This uses the same spaced connectors as GetFavoriteFilterClause, so each
                        // criteria condition naming this field is rewritten on its own.
                        var splitOnCriteria = new[] { " And ", " Or ", " and ", " or ", " AND ", " OR " };
                        var separatedCriteria = criteria.Split(splitOnCriteria, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var t in separatedCriteria)
                        {
                            if (t.Contains(displayName))
                            {
                                filterString = ReplaceFilterPart(filterString, fieldType, t, displayName, physicalName);
                            }
                        }
                    }
                }
                // This second pass swaps names that the passes above left in place, and it uses
                // the raw script without any summary wrapping. Matching requires a leading space,
                // so a name at the very start of the string is not replaced here.
                foreach (var checkNode in fieldTree.GetAllCheckedNodes())
                {
                    var displayName = SqlHelper.AddBrackets(checkNode.GetDisplayText(displayColumn));
                    int index = Convert.ToInt32(checkNode.Tag.ToString());
                    var physicalName = GetFieldSqlScript(index);
                    if (filterString.Contains(" " + displayName))
                    {
                        filterString = filterString.Replace(" " + displayName, " " + physicalName);
                    }
                }
                // This pass covers loaded columns that are not checked in the tree, such as list
                // fields loaded by AddSortItem, again only where a space comes before the name.
                foreach (var column in _columns)
                {
                    if (column.Loaded)
                    {
                        var displayName = SqlHelper.AddBrackets(column.ColumnName);
                        if (filterString.Contains(" " + displayName))
                        {
                            filterString = filterString.Replace(" " + displayName, " " + column.SqlScript);
                        }
                    }
                }
                return filterString;
            }
            catch (ArgumentOutOfRangeException)
            {
                //Maybe we don't have the columns loaded for a custom export format. Not currently
                //supporting specific columns for an export format. We only provide some formatting
                //so just ignore the filter conditions for now.
                return string.Empty;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Rewrites one grid filter condition into SQL and substitutes it into filterClause
        /// wherever that exact text occurs. The order is fixed: type-specific fixes first, then the
        /// empty and null tests, then between, then ? placeholders, then the like functions, and
        /// the display name last. The Outlook date patterns and the like handling look for the
        /// bracketed display name, so the name must be swapped for the physical name only at the
        /// end.
        /// </summary>
        public static string ReplaceFilterPart(string filterClause, int fieldType, string filterPart, string displayName, string physicalName)
        {
            var newFilterPart = filterPart;

            switch (fieldType)
            {
                case (int)Enums.SmartViewFieldTypes.StringField:
                case (int)Enums.SmartViewFieldTypes.ShortField:
                case (int)Enums.SmartViewFieldTypes.OptionField:
                case (int)Enums.SmartViewFieldTypes.LongField:
                case (int)Enums.SmartViewFieldTypes.TimeField:
                case (int)Enums.SmartViewFieldTypes.MathField:
                case (int)Enums.SmartViewFieldTypes.GP80000:
                    // Type suffixes follow numbers outside quoted text.
                    newFilterPart = Regex.Replace(newFilterPart, @"(\d+)s" + OutsideQuotes, "$1");
                    newFilterPart = Regex.Replace(newFilterPart, @"(\d+)m" + OutsideQuotes, "$1");
                    break;
                case (int)Enums.SmartViewFieldTypes.DateField:
                    // A literal such as #yyyy-MM-dd# becomes 'yyyyMMdd'. Every hyphen in the
                    // condition is removed, not only those inside the date.
                    newFilterPart = newFilterPart.Replace("#", "'");
                    newFilterPart = newFilterPart.Replace("-", string.Empty);
                    newFilterPart = ReplaceOutlookDateParts(newFilterPart, displayName);
                    newFilterPart = ReplaceLocalDateParts(newFilterPart);
                    break;
            }

            // The OrEmpty forms must be rewritten before the plain IsNull replacement below,
            // because "IsNull" is also part of "IsNullOrEmpty" and would otherwise break it.
            newFilterPart = ReplaceEmptyFilterPart(newFilterPart, fieldType);
            newFilterPart = newFilterPart.Replace("IsNull", " = ''");
            newFilterPart = newFilterPart.Replace("IsNotNull", " <> ''");

            newFilterPart = ReplaceBetweenFilterPart(newFilterPart, fieldType);

            // A like with no value compares with an empty string rather than the typed blank that
            // the next line would insert, such as 0.
            newFilterPart = newFilterPart.Replace("like ?", "like ''");
            // Each remaining ? placeholder outside quotes becomes the blank value for the field
            // type. A ? inside a quoted value is left alone.
            newFilterPart = Regex.Replace(newFilterPart, @"\?" + OutsideQuotes, GetBlankValue(fieldType));

            // Replace Contains, StartsWith and EndsWith part:
            newFilterPart = ReplaceLikeFilterPart(newFilterPart, "Contains");
            newFilterPart = ReplaceLikeFilterPart(newFilterPart, "StartsWith");
            newFilterPart = ReplaceLikeFilterPart(newFilterPart, "EndsWith");

            newFilterPart = newFilterPart.Replace(displayName, physicalName);

            // Replace changes every occurrence of the original condition text in the clause, not
            // only the first.
            if (filterPart != newFilterPart)
            {
                filterClause = filterClause.Replace(filterPart, newFilterPart);
            }
            return filterClause;
        }

        /// <summary>
        /// Rewrites the null-or-empty test as an ISNULL comparison. "IsNullOrEmpty([A])" becomes
        /// "ISNULL([A],'') = ''". When the text holds "))", as in "(IsNullOrEmpty([A]))", the typed
        /// blank is used instead, giving "(ISNULL([A],0) = 0)" for a numeric field. The
        /// single-parenthesis branch always uses '' and replaces every ")" in the text.
        /// </summary>
        public static string ReplaceEmptyFilterPart(string filterPart, int fieldType)
        {
            var newFilterPart = filterPart;
            if (newFilterPart.Contains("IsNullOrEmpty"))
            {
                newFilterPart = newFilterPart.Replace("IsNullOrEmpty(", "ISNULL(");

                newFilterPart = newFilterPart.Contains("))") ? newFilterPart.Replace("))", "," + GetBlankValue(fieldType) + ") = " + GetBlankValue(fieldType) + ")") : newFilterPart.Replace(")", ",'') = ''");
            }

            if (newFilterPart.Contains("IsNotNullOrEmpty"))
            {
                newFilterPart = newFilterPart.Replace("IsNotNullOrEmpty(", "ISNULL(");
                newFilterPart = newFilterPart.Contains("))") ? newFilterPart.Replace("))", "," + GetBlankValue(fieldType) + ") <> " + GetBlankValue(fieldType) + ")") : newFilterPart.Replace(")", ",'') <> ''");
            }
            return newFilterPart;
        }

        /// <summary>
        /// "[A] Between(1, 5)" becomes "[A] between 1 and 5". With outer parentheses, "([A]
        /// Between(1, 5))" becomes "([A] between 1 and 5)". Every ", " in the text becomes " and ",
        /// including any inside quoted values. Text without "Between(" is returned as it is.
        /// </summary>
        public static string ReplaceBetweenFilterPart(string filterPart, int fieldType)
        {
            var newFilterPart = filterPart;
            if (!newFilterPart.Contains("Between("))
                return newFilterPart;

            newFilterPart = newFilterPart.Replace("Between(", "between ");
            newFilterPart = newFilterPart.Replace(", ", " and ");

            newFilterPart = newFilterPart.Contains("))") ? newFilterPart.Replace("))", ")") : newFilterPart.Replace(")", string.Empty);
                
            newFilterPart = Regex.Replace(newFilterPart, @"\?" + OutsideQuotes, GetBlankValue(fieldType));

            return newFilterPart;
        }

        /// <summary>
        /// This value stands in for a missing operand. StringField maps to "0" here like the
        /// numeric types, the two date types map to a fixed date literal, and TimeField and every
        /// other type map to ''.
        /// </summary>
        public static string GetBlankValue(int fieldType)
        {
            switch (fieldType)
            {
                case (int)Enums.SmartViewFieldTypes.StringField:
                case (int)Enums.SmartViewFieldTypes.OptionField:
                case (int)Enums.SmartViewFieldTypes.ShortField:
                case (int)Enums.SmartViewFieldTypes.LongField:
                case (int)Enums.SmartViewFieldTypes.MathField:
                case (int)Enums.SmartViewFieldTypes.GP80000:
                    return "0";
                case (int)Enums.SmartViewFieldTypes.DateField:
                case (int)Enums.SmartViewFieldTypes.DBDateField:
                    return "'19000101'";
                case (int)Enums.SmartViewFieldTypes.TimeField:
                    return "''";
                default:
                    return "''";
            }
        }

        /// <summary>
        /// Turns a grid like function into SQL like. "Contains([A], 'x')" becomes "[A] like '%x%'",
        /// StartsWith gives "[A] like  'x%'" and EndsWith gives "[A] like '%x'". Each pass handles
        /// the first remaining occurrence and then searches again.
        /// </summary>
        public static string ReplaceLikeFilterPart(string filterPart, string likeType)
        {
            // We don't just want to stop processing so the filter remains the same.
            // We can basically stop processing if we get past 500 nested functions or filters

            short counter = 0;
            // The counter grows twice for each handled occurrence and once for each search that is
            // skipped. When a function lacks ", '" or "')", likeIdx keeps finding the same spot,
            // and this limit is what ends the loop, leaving that text unchanged.
            short maxN = 500;

            var newFilterPart = filterPart;

            var likeIdx = 0;                // like(, What the Like is in
            var contentIdx = 0;             // ', Where the content begins
            var endOfContentIdx = 0;        // ') Where the content ends
            var notLikeIdx = 0;             // Not like(
            var notLikeOffset = 0;          // # spaces that must be adjusted after replacing Not like( with nothing

            while (likeIdx != -1)
            {
                likeIdx = newFilterPart.IndexOf(likeType + "(");

                if (counter++ > maxN)
                    likeIdx = -1;

                if (likeIdx != -1)
                {
                    contentIdx = newFilterPart.IndexOf(", '", likeIdx);
                    endOfContentIdx = newFilterPart.IndexOf("')", likeIdx);
                    notLikeIdx = newFilterPart.IndexOf("Not " + likeType + "(");

                    if (contentIdx != -1 && endOfContentIdx != -1)
                    {
                        #region Contains/StartsWith/EndsWith Replacement #1

                        // Add percent signs
                        if (likeType == "Contains" || likeType == "StartsWith")
                        {
                            // The closing quote is changed before the content start, because
                            // editing the later position first keeps contentIdx, which lies
                            // earlier in the string, correct.
                            newFilterPart = ReplaceAt(newFilterPart, endOfContentIdx, "')".Length, "%'");
                        }
                        else
                        {
                            newFilterPart = ReplaceAt(newFilterPart, endOfContentIdx, "')".Length, "'");
                        }

                        #endregion

                        #region Contains/StartsWith/EndsWith Replacement #2

                        if (likeType == "Contains" || likeType == "EndsWith")
                        {
                            newFilterPart = ReplaceAt(newFilterPart, contentIdx, ", '".Length, " like '%");
                        }
                        else
                        {
                            newFilterPart = ReplaceAt(newFilterPart, contentIdx, ",".Length, " like ");
                        }

                        #endregion
                        #region Contains/StartsWith/EndsWith Replacement #3

                        // A preceding "Not" is handled this way: "Not Contains([A], 'x')" becomes
                        // "Not Contains([A] not like '%x%'" and then " Contains([A] not like
                        // '%x%'". Removing "Not " shifts the text left by three characters, so
                        // likeIdx has to be found again.
                        if (notLikeIdx != -1 && notLikeIdx < likeIdx)
                        {
                            var likeToReplaceIdx = newFilterPart.IndexOf("like", likeIdx);

                            if (likeToReplaceIdx != -1)
                            {
                                // must replace like() first because looking for "Not " like()"
                                // and the word 'like' exists in 'like('
                                newFilterPart = ReplaceAt(newFilterPart, likeToReplaceIdx, "like".Length, "not like");
                                newFilterPart = ReplaceAt(newFilterPart, notLikeIdx, "Not ".Length, " ");
                                // have to readjust the index, even though it is positioned in the same spot
                                likeIdx = newFilterPart.IndexOf(likeType + "(");
                            }
                        }
                        #endregion
                        #region Contains/StartsWith/EndsWith Replacement #4

                        // Removing the function name and its opening parenthesis leaves the field
                        // name first, so "Contains([A] like '%x%'" becomes "[A] like '%x%'". The
                        // closing parenthesis was already consumed with the quote.
                        newFilterPart = ReplaceAt(newFilterPart, likeIdx, (likeType + "(").Length, string.Empty);

                        // Check to see if there is another one like the original one
                        likeIdx = newFilterPart.IndexOf(likeType + "(");
                        if (counter++ > maxN)
                            likeIdx = -1;

                        #endregion
                    }
                }
            }
            return newFilterPart;
        }

        /// <summary>
        /// The removed length is clipped at the end of the string. For example, ReplaceAt("abc", 2,
        /// 5, "X") gives "abX". An index past the end still throws.
        /// </summary>
        public static string ReplaceAt(string str, int index, int length, string replace)
        {
            return str.Remove(index, Math.Min(length, str.Length - index)).Insert(index, replace);
        }

        /// <summary>
        /// Replaces each interval function applied to this exact displayName with a comparison
        /// against dates from GetSqlDateValue. The match needs the display name itself, which is
        /// why ReplaceFilterPart calls this before swapping in the physical name.
        /// </summary>
        public static string ReplaceOutlookDateParts(string filterPart, string displayName)
        {
            var newFilterPart = filterPart;

            if (newFilterPart.Contains("IsOutlookInterval"))
            {
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalBeyondThisYear({displayName})", $"{displayName} >= {GetSqlDateValue(Enums.DateValueType.StartOfNextYear)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalEarlierThisMonth({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfMonth)} and {GetSqlDateValue(Enums.DateValueType.Yesterday)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalEarlierThisWeek({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfWeek)} and {GetSqlDateValue(Enums.DateValueType.Yesterday)}");
                // Earlier this year runs from the start of the year to the end of last month. Days
                // earlier in the current month are covered by the earlier-this-month case.
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalEarlierThisYear({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfYear)} and {GetSqlDateValue(Enums.DateValueType.EndOfLastMonth)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalLastWeek({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfLastWeek)} and {GetSqlDateValue(Enums.DateValueType.EndOfLastWeek)}");
                // Later this month starts at StartOfTwoWeeksAway, the first day after next week,
                // and ends at the last day of the month.
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalLaterThisMonth({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfTwoWeeksAway)} and {GetSqlDateValue(Enums.DateValueType.EndOfMonth)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalLaterThisWeek({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.DayAfterTomorrow)} and {GetSqlDateValue(Enums.DateValueType.EndOfWeek)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalLaterThisYear({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfNextMonth)} and {GetSqlDateValue(Enums.DateValueType.EndOfYear)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalNextWeek({displayName})", $"{displayName} between {GetSqlDateValue(Enums.DateValueType.StartOfNextWeek)} and {GetSqlDateValue(Enums.DateValueType.EndOfNextWeek)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalPriorThisYear({displayName})", $"{displayName} < {GetSqlDateValue(Enums.DateValueType.StartOfYear)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalToday({displayName})", $"{displayName} = {GetSqlDateValue(Enums.DateValueType.Today)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalTomorrow({displayName})", $"{displayName} = {GetSqlDateValue(Enums.DateValueType.Tomorrow)}");
                newFilterPart = newFilterPart.Replace($"IsOutlookIntervalYesterday({displayName})", $"{displayName} = {GetSqlDateValue(Enums.DateValueType.Yesterday)}");
            }
            return newFilterPart;
        }

        /// <summary>
        /// Each function is replaced by a date literal with no time part. Both Now and Today map to
        /// the current date.
        /// </summary>
        public static string ReplaceLocalDateParts(string filterPart)
        {
            var newFilterPart = filterPart;

            if (newFilterPart.Contains("LocalDateTime"))
            {
                newFilterPart = newFilterPart.Replace("LocalDateTimeDayAfterTomorrow()", GetSqlDateValue(Enums.DateValueType.DayAfterTomorrow));
                newFilterPart = newFilterPart.Replace("LocalDateTimeLastWeek()", GetSqlDateValue(Enums.DateValueType.StartOfLastWeek));
                newFilterPart = newFilterPart.Replace("LocalDateTimeNextMonth()", GetSqlDateValue(Enums.DateValueType.StartOfNextMonth));
                newFilterPart = newFilterPart.Replace("LocalDateTimeNextWeek()", GetSqlDateValue(Enums.DateValueType.StartOfNextWeek));
                newFilterPart = newFilterPart.Replace("LocalDateTimeNextYear()", GetSqlDateValue(Enums.DateValueType.StartOfNextYear));
                newFilterPart = newFilterPart.Replace("LocalDateTimeNow()", GetSqlDateValue(Enums.DateValueType.Today));
                newFilterPart = newFilterPart.Replace("LocalDateTimeThisMonth()", GetSqlDateValue(Enums.DateValueType.StartOfMonth));
                newFilterPart = newFilterPart.Replace("LocalDateTimeThisWeek()", GetSqlDateValue(Enums.DateValueType.StartOfWeek));
                newFilterPart = newFilterPart.Replace("LocalDateTimeThisYear()", GetSqlDateValue(Enums.DateValueType.StartOfYear));
                newFilterPart = newFilterPart.Replace("LocalDateTimeToday()", GetSqlDateValue(Enums.DateValueType.Today));
                newFilterPart = newFilterPart.Replace("LocalDateTimeTomorrow()", GetSqlDateValue(Enums.DateValueType.Tomorrow));
                newFilterPart = newFilterPart.Replace("LocalDateTimeTwoWeeksAway()", GetSqlDateValue(Enums.DateValueType.StartOfTwoWeeksAway));
                newFilterPart = newFilterPart.Replace("LocalDateTimeYesterday()", GetSqlDateValue(Enums.DateValueType.Yesterday));
            }
            return newFilterPart;
        }

        /// <summary>
        /// Week values count from Sunday, because DayOfWeek gives Sunday as 0. On a Wednesday (3),
        /// StartOfWeek is today - 3 and EndOfWeek today + 3. StartOfNextWeek is today + 4 and
        /// EndOfNextWeek today + 10. StartOfLastWeek is today - 10 and EndOfLastWeek today - 4.
        /// StartOfTwoWeeksAway is today + 11.
        /// </summary>
        public static string GetSqlDateValue(Enums.DateValueType dateType)
        {
            switch (dateType)
            {
                case Enums.DateValueType.Today:
                    return SqlHelper.FormatDate(DateTime.Today);
                case Enums.DateValueType.Tomorrow:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(1));
                case Enums.DateValueType.Yesterday:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(-1));
                case Enums.DateValueType.StartOfWeek:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(-Convert.ToInt16(DateTime.Today.DayOfWeek)));
                case Enums.DateValueType.EndOfWeek:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(6 - Convert.ToInt16(DateTime.Today.DayOfWeek)));
                case Enums.DateValueType.StartOfMonth:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1));
                case Enums.DateValueType.EndOfMonth:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)));
                case Enums.DateValueType.StartOfYear:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year, 1, 1));
                case Enums.DateValueType.EndOfYear:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year, 12, 31));
                case Enums.DateValueType.StartOfNextWeek:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(7 - Convert.ToInt16(DateTime.Today.DayOfWeek)));
                case Enums.DateValueType.EndOfNextWeek:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(13 - Convert.ToInt16(DateTime.Today.DayOfWeek)));
                case Enums.DateValueType.StartOfNextMonth:
                    // AddMonths rolls the year over, so in December these give January of the next
                    // year. DaysInMonth supplies the last day, including 29 for a leap February.
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.AddMonths(1).Year, DateTime.Now.AddMonths(1).Month, 1));
                case Enums.DateValueType.EndOfNextMonth:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.AddMonths(1).Year, DateTime.Now.AddMonths(1).Month, DateTime.DaysInMonth(DateTime.Now.AddMonths(1).Year, DateTime.Now.AddMonths(1).Month)));
                case Enums.DateValueType.StartOfNextYear:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year + 1, 1, 1));
                case Enums.DateValueType.EndOfNextYear:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year + 1, 12, 31));
                case Enums.DateValueType.StartOfLastWeek:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(-7 - Convert.ToInt16(DateTime.Today.DayOfWeek)));
                case Enums.DateValueType.EndOfLastWeek:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(-1 - Convert.ToInt16(DateTime.Today.DayOfWeek)));
                case Enums.DateValueType.StartOfLastMonth:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1));
                case Enums.DateValueType.EndOfLastMonth:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, DateTime.DaysInMonth(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month)));
                case Enums.DateValueType.StartOfLastYear:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year - 1, 1, 1));
                case Enums.DateValueType.EndOfLastYear:
                    return SqlHelper.FormatDate(new DateTime(DateTime.Now.Year - 1, 12, 31));
                case Enums.DateValueType.DayAfterTomorrow:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(2));
                case Enums.DateValueType.StartOfTwoWeeksAway:
                    return SqlHelper.FormatDate(DateTime.Today.AddDays(14 - Convert.ToInt16(DateTime.Today.DayOfWeek)));
                default:
                    return SqlHelper.FormatDate(DateTime.Today);
            }
        }

        /// <summary>
        /// Opens the shared connection only when it is Closed. The finally block closes it in every
        /// case, including when it was already open on entry, so the next caller always finds it
        /// closed.
        /// </summary>
        public void ExecuteNonQuerySql(string sqlScript)
        {
            if (_dataConnection.State == ConnectionState.Closed)
            {
                _dataConnection.Open();
            }
            try
            {
                using (var mySqlCommand = new SqlCommand(sqlScript, _dataConnection))
                {
                    mySqlCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                _dataConnection.Close();
            }
        }

        /// <summary>
        /// Returns the named column of the first row, trimmed, or defaultValue when the query
        /// returns no rows. A DBNull value comes back as an empty string, and a column name not in
        /// the result throws. The static overload that follows runs the same steps on a connection
        /// the caller supplies.
        /// </summary>
        public string GetSqlStringValue(string sqlScript, string fieldName, string defaultValue)
        {
            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, _dataConnection))
                sda.Fill(returnDs);

            if (returnDs.Rows.Count != 0)
                return returnDs.Rows[0][fieldName].ToString().Trim();

            return defaultValue;
        }

        public static string GetSqlStringValue(string sqlScript, string fieldName, string defaultValue, SqlConnection overrideConnection)
        {
            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, overrideConnection))
                sda.Fill(returnDs);

            if (returnDs.Rows.Count != 0)
                return returnDs.Rows[0][fieldName].ToString().Trim();

            return defaultValue;
        }

        /// <summary>
        /// The first row's value is parsed with int.Parse, so a DBNull value, which becomes an
        /// empty string, or any non-numeric text throws FormatException. defaultValue applies only
        /// when no rows come back. The short versions below follow the same rule with short.Parse.
        /// </summary>
        public int GetSqlIntegerValue(string sqlScript, string fieldName, int defaultValue)
        {
            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, _dataConnection))
                sda.Fill(returnDs);

            return returnDs.Rows.Count == 0 ? defaultValue : int.Parse(returnDs.Rows[0][fieldName].ToString());
        }

        public static int GetSqlIntegerValue(string sqlScript, string fieldName, int defaultValue, SqlConnection overrideConnection)
        {
            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, overrideConnection))
                sda.Fill(returnDs);

            return returnDs.Rows.Count == 0 ? defaultValue : int.Parse(returnDs.Rows[0][fieldName].ToString());
        }

        public short GetSqlShortValue(string sqlScript, string fieldName, short defaultValue)
        {
            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, _dataConnection))
                sda.Fill(returnDs);

            return returnDs.Rows.Count == 0 ? defaultValue : short.Parse(returnDs.Rows[0][fieldName].ToString());
        }

        public static short GetSqlShortValue(string sqlScript, string fieldName, short defaultValue, SqlConnection overrideConnection)
        {
            var returnDs = new DataTable();
            using (var sda = new SqlDataAdapter(sqlScript, overrideConnection))
                sda.Fill(returnDs);

            return returnDs.Rows.Count == 0 ? defaultValue : short.Parse(returnDs.Rows[0][fieldName].ToString());
        }

        /// <summary>
        /// Reads the column's type name from the database's INFORMATION_SCHEMA.COLUMNS view, and
        /// returns an empty string when no column matches. When tables with the same name exist in
        /// several schemas, the first row returned is used.
        /// </summary>
        public string GetSqlFieldType(string sqlDatabaseName, string tableName, string fieldName)
        {
            const string sqlScript = "select DATA_TYPE from {0}.INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = {1} and COLUMN_NAME = {2}";
            var newSql = string.Format(sqlScript, SqlHelper.AddBrackets(sqlDatabaseName.Trim()), SqlHelper.FormatString(tableName.Trim()), SqlHelper.FormatString(fieldName.Trim()));
            return GetSqlStringValue(newSql, "DATA_TYPE", string.Empty);
        }

        public int GetCommandTimeout()
        {
            return _commandTimeout;
        }

        /// <summary>
        /// With Windows authentication, IntegratedSecurity is set and no user ID or password goes
        /// into the string. Otherwise the SmartView user and password are used.
        /// </summary>
        public string GetConnectionString()
        {
            var sb = new SqlConnectionStringBuilder {DataSource = Server, InitialCatalog = DatabaseName, PersistSecurityInfo = true, ApplicationName = "SmartView External"};
            if (!UseWindowsAuthentication)
            {
                sb.IntegratedSecurity = false;
                sb.UserID = SmartViewUser;
                sb.Password = SmartViewPassword;
            }
            else
            {
                sb.IntegratedSecurity = true;
            }
            return sb.ConnectionString;
        }
    }
}
