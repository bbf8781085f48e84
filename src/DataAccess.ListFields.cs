/*
 * Builds the column and field lists behind a list view. It fills the shared _columns collection
 * and DevExpress TreeList nodes, either from fixed receivables definitions or from field metadata
 * queried through _dataConnection, and turns each field into the SQL expression used to select it.
 * Each field loader reads metadata rows, derives an expression and display format per field, and
 * decides whether the field starts checked. It then hands off to LoadField, which registers the
 * column through AddColumn and appends a tree node whose Tag holds the returned column index.
 * Checked fields also get an entry in _sortItems, which ClearCheckedNodes later uses to find and
 * uncheck the same nodes. List-type fields become SQL CASE expressions built from list item rows,
 * either while loading (GetDynamicsListSql) or on demand (GetListSql).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Classes;
using SmartView.Connectors;

namespace SmartView
{
    public partial class DataAccess
    {
        #region LoadColumns

        /// <summary>
        /// Rebuilds _columns for the receivables trial balance in three groups: header columns
        /// 0–13, one column per aging bucket, then document columns followed by a second copy of
        /// the bucket columns. Because the number of buckets varies, every index after the header
        /// is offset by the bucket count. The sort list is emptied first so no sort entry still
        /// points at a column index from the previous layout.
        /// </summary>
        public void LoadReceivablesTrialBalanceColumns(TreeList headerColumns, TreeList detailColumns)
        {
            // Clear any existing sorting
            _sortItems.Clear();

            // If aging buckets haven't been loaded, load them now
            if (_receivablesAgingBuckets.Count == 0)
            {
                // Settings and buckets are loaded together, and only while no bucket is held, so
                // later calls reuse the buckets already in _receivablesAgingBuckets instead of
                // querying again.
                GetReceivablesSettings();
                LoadReceivablesAgingBuckets();
            }

            // Clear current list of columns
            _columns.Clear();

            // Add columns

            // Header
            _columns.Add(new Column(0, "Customer Number", "rtrim(RM00101.CUSTNMBR)", (short)Column.DatatypeValue.Char, "", false, true));
            // The header columns carry false as the sixth constructor argument, while the document
            // columns further down carry true. The last argument is true only for a subset of
            // columns in each group.
            _columns.Add(new Column(1, "Customer Name", "rtrim(RM00101.CUSTNAME)", (short)Column.DatatypeValue.Char, "", false, true));
            // Balance falls back to 0 through isnull, so a customer without an Amounts row shows
            // zero rather than NULL.
            _columns.Add(new Column(2, "Balance", "isnull(Amounts.Balance, 0)", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], false, true));
            _columns.Add(new Column(3, "Salesperson ID", "rtrim(RM00101.SLPRSNID)", (short)Column.DatatypeValue.Char, "", false, false));
            // Both name parts are wrapped in isnull before being joined, because a NULL part would
            // make the whole concatenation NULL. The outer rtrim removes the trailing space that
            // remains when the last name is blank.
            _columns.Add(new Column(4, "Salesperson Name", "rtrim(rtrim(isnull(RM00301.SLPRSNFN, '')) + ' ' + rtrim(isnull(RM00301.SPRSNSLN, '')))",
                (short)Column.DatatypeValue.Char, "", false, false));
            _columns.Add(new Column(5, "Sales Territory ID", "rtrim(RM00101.SALSTERR)", (short)Column.DatatypeValue.Char, "", false, false));
            _columns.Add(new Column(6, "Sales Territory Name", "rtrim(isnull(RM00303.SLTERDSC, ''))", (short)Column.DatatypeValue.Char, "", false, false));
            // The captions for the two user-defined columns come from
            // _receivablesUserDefinedPrompts, so that array must hold at least two entries before
            // this method runs.
            _columns.Add(new Column(7, _receivablesUserDefinedPrompts[0], "rtrim(RM00101.USERDEF1)", (short)Column.DatatypeValue.Char, "", false, false));
            _columns.Add(new Column(8, _receivablesUserDefinedPrompts[1], "rtrim(RM00101.USERDEF2)", (short)Column.DatatypeValue.Char, "", false, false));
            _columns.Add(new Column(9, "Contact Person", "rtrim(RM00101.CNTCPRSN)", (short)Column.DatatypeValue.Char, "", false, false));
            _columns.Add(new Column(10, "Phone Number 1", "rtrim(RM00101.PHONE1)", (short)Column.DatatypeValue.PhoneNumber, "", false, false));
            _columns.Add(new Column(11, "Phone Number 2", "rtrim(RM00101.PHONE2)", (short)Column.DatatypeValue.PhoneNumber, "", false, false));
            _columns.Add(new Column(12, "Phone Number 3", "rtrim(RM00101.PHONE3)", (short)Column.DatatypeValue.PhoneNumber, "", false, false));
            _columns.Add(new Column(13, "Customer Class", "rtrim(RM00101.CUSTCLAS)", (short)Column.DatatypeValue.Char, "", false, false));

            // First Detail

            // Aging Buckets
            short col = 1;
            // Bucket columns start at index 14 and select AgingBucket1, AgingBucket2 and so on.
            // After the loop, col equals the bucket count plus one. With 4 buckets, the columns
            // are 14–17 and col ends at 5.
            foreach (AgingBucket bucket in _receivablesAgingBuckets)
            {
                // The SQL alias uses the one-based col, while the column index is offset by the 13
                // header columns.
                _columns.Add(new Column((short)(13 + col), bucket.Name, string.Format("isnull(AgingBucket{0}, 0)", col),
                    (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], false, true));
                col++;
            }

            // Second Detail

            // Document Information
            _columns.Add(new Column((short)(13 + col), "Document Type", TrialBalance.GetReceivablesDocumentTypeSql("RMDTYPAL"),
                (short)Column.DatatypeValue.Char, "", true, true));
            // Document columns continue from 13 + col. With 4 buckets (col = 5), Document Type is
            // 18, Document Number is 19, and so on up to Misc Amount at 26.
            _columns.Add(new Column((short)(14 + col), "Document Number", "rtrim(DOCNUMBR)", (short)Column.DatatypeValue.Char, "", true, true));
            _columns.Add(new Column((short)(15 + col), "Original Amount", "ORTRXAMT", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, true));
            _columns.Add(new Column((short)(16 + col), "Current Amount", "CURTRXAM", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, true));
            _columns.Add(new Column((short)(17 + col), "Document Date", "DOCDATE", (short)Column.DatatypeValue.Date, "", true, true));
            _columns.Add(new Column((short)(18 + col), "Due Date", "DUEDATE", (short)Column.DatatypeValue.Date, "", true, true));
            _columns.Add(new Column((short)(19 + col), "Sales Amount", "SLSAMNT", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, false));
            _columns.Add(new Column((short)(20 + col), "Freight Amount", "FRTAMNT", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, false));
            _columns.Add(new Column((short)(21 + col), "Misc Amount", "MISCAMNT", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, false));

            // Aging Buckets
            short col2 = 1;
            // col2 restarts at 1 so the second group selects the same AgingBucket1..n expressions
            // as the first. Its indexes start at 21 + col + 1: with 4 buckets, that gives 27–30,
            // directly after Misc Amount.
            foreach (AgingBucket agingBucket in _receivablesAgingBuckets)
            {
                _columns.Add(new Column((short)(21 + col + col2), agingBucket.Name, string.Format("isnull(AgingBucket{0}, 0)", col2),
                    (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, true));
                col2++;
            }

            // Load Columns
            LoadTrialBalanceColumns(headerColumns, detailColumns);
        }

        #endregion

        /// <summary>
        /// Picks the query that lists the items of a list-type column, based on the connector of
        /// the given smartlist. A column whose ProductId is Constants.ExtenderDict is routed to
        /// ExtenderConnector even inside a DynamicsGp or SmartListBuilder smartlist. Any other
        /// connector yields an empty string, which GetListSql treats as "no list".
        /// </summary>
        public string GetListItemSql(int smartlistIndex, int columnIndex)
        {
            switch (_smartLists[smartlistIndex].Connector)
            {
                case Enums.ConnectorType.DynamicsGp:
                    if(_columns[columnIndex].ProductId == Constants.ExtenderDict)
                        return ExtenderConnector.GetListItemSql(_columns[columnIndex].ListId);
                    return DynamicsGpConnector.GetListItemSql(SmartViewDatabase, _columns[columnIndex].ListId);
                case Enums.ConnectorType.SmartListBuilder:
                    if(_columns[columnIndex].ProductId == Constants.ExtenderDict)
                        return ExtenderConnector.GetListItemSql(_columns[columnIndex].ListId);
                    // SmartListBuilder list items are keyed by the smartlist ID plus the column's
                    // table and field numbers, not by ListId.
                    return SmartListBuilderConnector.GetListItemSql(SmartViewDatabase, _smartLists[smartlistIndex].SmartlistId,
                        _columns[columnIndex].TableNumber, _columns[columnIndex].FieldNumber);
                case Enums.ConnectorType.Extender:
                    return ExtenderConnector.GetListItemSql(_columns[columnIndex].ListId);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the column's SQL wrapped in a CASE that maps stored list item numbers to their
        /// text. If the column is already Loaded, or the item query is blank or returns no rows,
        /// the stored SqlScript comes back unchanged. This method does not store the result or set
        /// Loaded, so each call for an unloaded column runs the item query again.
        /// </summary>
        public string GetListSql(int smartlistIndex, int columnIndex)
        {
            // Column's SQL could have already been loaded.
            if (_columns[columnIndex].Loaded)
                return _columns[columnIndex].SqlScript;

            string sql = GetListItemSql(smartlistIndex, columnIndex);

            if (!string.IsNullOrWhiteSpace(sql))
            {
                var dataTable = new DataTable();
                using (var dataAdapter = new SqlDataAdapter(sql, _dataConnection))
                {
                    dataAdapter.Fill(dataTable);
                }

                if (dataTable.Rows.Count > 0)
                {
                    // Example: SqlScript "A3.[STATUS]" with rows (1, Open) and (2, Closed) gives
                    // "case A3.[STATUS] when 1 then … when 2 then … end", where each text is
                    // passed through SqlHelper.FormatString. Under SQL CASE rules, a stored value
                    // that matches no item yields NULL, because no else branch is added.
                    string columnSql = "case " + _columns[columnIndex].SqlScript;

                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        // List_Item must parse as an int. A non-numeric value throws here, and
                        // this method has no handler for it.
                        int listItem = int.Parse(dataRow["List_Item"].ToString());
                        string listValue = dataRow["List_Value"].ToString();
                        columnSql += string.Format(" when {0} then {1}", listItem, SqlHelper.FormatString(listValue));
                    }
                    columnSql += " end";

                    return columnSql;
                }
            }
            return _columns[columnIndex].SqlScript;
        }

        #region Loading Fields

        /// <summary>
        /// Matches display text of the first tree column exactly, with case-sensitive ordinal
        /// equality, and looks only at the root-level nodes in fieldList.Nodes.
        /// </summary>
        public static bool FindField(string fieldDisplayName, TreeList fieldList) =>
            fieldList.Nodes.Cast<TreeListNode>().Any(n => n.GetDisplayText(0) == fieldDisplayName);

        /// <summary>
        /// Chooses a display format string from six parallel arrays indexed by decimal places, so
        /// each array needs entries 0 through 5. Currency takes precedence over percent: if both
        /// flags are true, a currency format is returned. Example: (false, true, true, 2) returns
        /// PercentThousandsFormats[2].
        /// </summary>
        public string GetNumberFormat(bool useCurrencySymbol, bool useThousands, bool usePercentSymbol, short decimalPlaces)
        {
            // Any count outside 0–5 falls back to DefaultDecimals. For example, an Extender field
            // stored with 0 decimals arrives here as -1 after its decrement and receives the
            // default.
            if (decimalPlaces > 5 || decimalPlaces < 0)
            {
                decimalPlaces = DefaultDecimals;
            }
            if (useCurrencySymbol)
            {
                if (!useThousands)
                {
                    return CurrencyFormats[decimalPlaces];
                }
                return CurrencyThousandsFormats[decimalPlaces];
            }
            if (usePercentSymbol)
            {
                if (!useThousands)
                {
                    return PercentFormats[decimalPlaces];
                }
                return PercentThousandsFormats[decimalPlaces];
            }
            if (!useThousands)
            {
                return QuantityFormats[decimalPlaces];
            }
            return QuantityThousandsFormats[decimalPlaces];
        }

        /// <summary>
        /// Registers one field as a column and appends its tree node. The node's Tag holds the
        /// column index returned by AddColumn, as an invariant-culture string. FindTreeListNode and
        /// ClearCheckedNodes later look nodes up by that Tag. Any exception is reported through
        /// DisplayError, so a failing field adds no node and loading of the remaining fields
        /// continues in the caller's loop.
        /// </summary>
        public void LoadField(TreeList treeFieldList, int smartlistIndex, string fieldName, string displayName, short fieldType, string currencyFormat, 
            short tableNumber, int fieldNumber, int favoriteNumber, bool columnSelected, int columnNumber, short sortColumn, short sortOrder, 
            short footerSummaryMethod, short groupSummaryMethod, short fieldProductId, short summaryMethod, int listId)
        {
            try
            {
                // Strip off last character if the display name has a period at the end.
                string fieldDisplayName = displayName;
                // "Amount." becomes "Amount". An empty display name makes Substring(-1) throw,
                // which the catch reports, so that field gets neither a node nor later steps.
                if (fieldDisplayName.Substring(fieldDisplayName.Length - 1) == ".")
                {
                    fieldDisplayName = fieldDisplayName.Substring(0, fieldDisplayName.Length - 1);
                }

                // The summary method code is converted to its SQL form before AddColumn receives
                // it. The two zeros are passed in the positions between columnNumber and
                // columnSelected.
                int index = AddColumn(smartlistIndex, fieldDisplayName, fieldName, currencyFormat, SqlHelper.GetSummaryMethodSql(summaryMethod), fieldType, 
                    tableNumber, fieldNumber, fieldProductId, columnNumber, 0, 0, columnSelected, favoriteNumber, listId);

                string fieldTypeDescription = GetFieldTypeDescription(fieldType);

                var nodeState = CheckState.Unchecked;
                if (columnSelected)
                    nodeState = CheckState.Checked;

                // The node shows the cleaned display name and the type description. Its checkbox
                // starts checked only for selected columns.
                TreeListNode node = treeFieldList.AppendNode(new object[] { fieldDisplayName, fieldTypeDescription }, null, nodeState);
                node.Tag = index.ToString(CultureInfo.InvariantCulture);

                // Only checked fields receive a sort item, which keeps _sortItems in step with the
                // checked nodes that ClearCheckedNodes later resets.
                if (columnSelected)
                {
                    AddSortItem(smartlistIndex, index, sortColumn, sortOrder, footerSummaryMethod);
                }
            }
            catch(Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Maps field type codes to the text shown in the tree's second column. Several codes share
        /// one label, for example phone, SSN and account category all show "String". An unknown
        /// code produces an empty string, so that cell is blank.
        /// </summary>
        public static string GetFieldTypeDescription(short fieldType)
        {
            switch (fieldType)
            {
                case Constants.FieldTypeInteger:
                case Constants.FieldTypeLongInteger:
                    return "Integer";
                case Constants.FieldTypeDate:
                    return "Date";
                case Constants.FieldTypeCurrency:
                case Constants.FieldTypeMulticurrency:
                    return "Currency";
                case Constants.FieldTypeString:
                case Constants.FieldTypePhone:
                case Constants.FieldTypeSsn:
                case Constants.FieldTypeAccountCategory:
                    return "String";
                case Constants.FieldTypeBoolean:
                    return "Yes/No";
                case Constants.FieldTypeList:
                    return "List";
                case Constants.FieldTypeIndex:
                case Constants.FieldTypeAccount:
                    return "Account Number";
                case Constants.FieldTypeTime:
                    return "Time";
                case Constants.FieldTypePercentage:
                    return "Percentage";
                case Constants.FieldTypeQuantity:
                    return "Quantity";
                case Constants.FieldTypeText:
                    return "Text";
                default:
                    return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Provides the default display format for DynamicsGp fields by type. Integers get
        /// thousands separators with no decimals, currency gets a symbol and DefaultDecimals,
        /// multicurrency and quantity get separators and DefaultDecimals, and percentage gets a
        /// percent format with two decimals. Every other type gets an empty string.
        /// </summary>
        public string GetDynamicsNumberFormat(short fieldType)
        {
            switch (fieldType)
            {
                case Constants.FieldTypeInteger:
                case Constants.FieldTypeLongInteger:
                    return GetNumberFormat(false, true, false, 0);
                case Constants.FieldTypeCurrency:
                    return GetNumberFormat(true, true, false, DefaultDecimals);
                case Constants.FieldTypeMulticurrency:
                case Constants.FieldTypeQuantity:
                    return GetNumberFormat(false, true, false, DefaultDecimals);
                case Constants.FieldTypePercentage:
                    return GetNumberFormat(false, true, true, 2);
            }
            return string.Empty;
        }

        /// <summary>
        /// With no favorite (number 0), returns the field's default flag and sets the outputs to
        /// -1, -1, 0, 0, 0. These are the same placeholders LoadDynamicsFields selects for its
        /// no-favorite query. For any other favorite number, the saved settings lookup fills the
        /// outputs.
        /// </summary>
        public bool IsColumnSelected(int favoriteNumber, short tableNumber, int fieldNumber, bool defaultColumn, out short columnNumber, 
            out short sortColumn, out short sortOrder, out short footerSummaryMethod, out short groupSummaryMethod)
        {
            if (favoriteNumber == 0)
            {
                columnNumber = -1;
                sortColumn = -1;
                sortOrder = 0;
                footerSummaryMethod = 0;
                groupSummaryMethod = 0;
                return defaultColumn;
            }
            return IsFieldSelectedForFavorite(favoriteNumber, tableNumber, fieldNumber, out columnNumber, out sortColumn, out sortOrder, out footerSummaryMethod, out groupSummaryMethod);
        }

        public string GetDynamicsFieldPhysicalName(short smartlistNumber, int fieldNumber)
        {
            // The smartlist number becomes a SmartList_ID text with a leading period, for example
            // 12 becomes ".12". The raw number is also used as ASI_Favorite_Type in the subquery.
            string smartListId = "." + smartlistNumber.ToString();

            string fieldSql = "select rtrim(Field_Physical_Name) as PhysicalName from {0}..SV90100 where SmartList_ID = {1} "; 
            fieldSql += "and Field_Number = ";
            // The inner select turns the given field number into the Field_Number used in SV90100,
            // restricted to rows with ASI_Favorite_Dict_ID = 0.
            fieldSql += "(select ASI_Field_Sequence from {0}..ASITAB20 where ASI_Favorite_Dict_ID = 0 and ASI_Favorite_Type = {2} and ASI_Field_Number = {3})";
            fieldSql = string.Format(fieldSql, SmartViewDatabase, SqlHelper.FormatString(smartListId), smartlistNumber, fieldNumber);

            // An empty string is returned when no row is found.
            return GetSqlStringValue(fieldSql, "PhysicalName", "");
        }

        /// <summary>
        /// Wraps a raw DynamicsGp column name in SQL that presents it by field type. Types not
        /// listed come back unchanged.
        /// </summary>
        public string GetDynamicsFieldSql(string fieldSql, short fieldType, short listId)
        {
            switch (fieldType)
            {
                case Constants.FieldTypeAccount:
                    // Account Indexes
                    return GetAccountNumberSql(fieldSql);
                case Constants.FieldTypeIndex:
                    return GetAccountIndexSql(fieldSql, DatabaseName);
                case Constants.FieldTypeAccountCategory:
                    // Account Category
                    return string.Format("isnull((select top 1 rtrim(ACCATDSC) from {0}..GL00102 where ACCATNUM = {1}),'0') ", DatabaseName, fieldSql);
                case Constants.FieldTypeBoolean:
                    // Boolean
                    return SqlHelper.GetBooleanSql(fieldSql);
                case Constants.FieldTypeList:
                    // List
                    return GetDynamicsListSql(fieldSql, listId);
                case Constants.FieldTypePhone:
                    // Phone Number
                    return SqlHelper.GetMaskStringSql(fieldSql, MaskPhoneNumber);
                case Constants.FieldTypePercentage:
                    // Percentage Value
                    return string.Format("cast({0} as numeric(19,5))/10000", fieldSql);
                case Constants.FieldTypeSsn:
                    // Social Security Number
                    return SqlHelper.GetMaskStringSql(fieldSql, MaskSsn);
                case Constants.FieldTypeDate:
                    // Dates
                    return string.Format("case when {0} = '1900-01-01' then NULL else {0} end ", fieldSql);
                default:
                    return fieldSql;
            }
        }

        /// <summary>
        /// Turns a DynamicsGp list field into a CASE expression, using item numbers from LNITMSEQ
        /// and texts from SV90200 for the given List_ID. It follows the same pattern as GetListSql,
        /// but reads the items straight from SmartViewDatabase. If no rows exist, the field SQL is
        /// returned unchanged.
        /// </summary>
        public string GetDynamicsListSql(string fieldSql, short listId)
        {
            string sql = string.Format("select LNITMSEQ, rtrim(List_Value) as List_Value from {0}..SV90200 where List_ID = {1}", SmartViewDatabase, listId);
            var listDataTable = new DataTable();
            using (var dataAdapter = new SqlDataAdapter(sql, _dataConnection))
            {
                dataAdapter.Fill(listDataTable);
            }
            if (listDataTable.Rows.Count > 0)
            {
                string newFieldSql = "case " + fieldSql;
                foreach (DataRow dataRow in listDataTable.Rows)
                {
                    // LNITMSEQ must parse as an int. A non-numeric value throws, and the exception
                    // reaches the caller, where LoadDynamicsFields' catch reports it.
                    int listItem = int.Parse(dataRow["LNITMSEQ"].ToString());
                    string listValue = dataRow["List_Value"].ToString();
                    newFieldSql += string.Format(" when {0} then {1}", listItem, SqlHelper.FormatString(listValue));
                }
                newFieldSql += " end";
                return newFieldSql;
            }
            return fieldSql;
        }

        #region Loading Fields

        /// <summary>
        /// Appends one node per Extender window field of the smartlist without clearing existing
        /// nodes. Selection comes from the favorite's saved settings, using table number 1, and
        /// with no favorite every field starts unchecked. There is no handler here, so query or
        /// parse errors reach the caller. Errors raised inside LoadField are reported by LoadField
        /// itself.
        /// </summary>
        public void LoadExtenderWindowFields(TreeList treeFieldList, int smartListIndex, int favoriteNumber)
        {
            string fieldSql = GetExtenderWindowFieldListSql(smartListIndex);
            // An empty list query means the smartlist has no window fields, so nothing is added.
            if (fieldSql == string.Empty) return;

            var fieldDataTable = new DataTable();
            using (var dataAdapter = new SqlDataAdapter(fieldSql, _dataConnection))
            {
                dataAdapter.Fill(fieldDataTable);
            }

            foreach (DataRow dataRow in fieldDataTable.Rows)
            {
                short extenderFieldType = short.Parse(dataRow["FIELDTYPE"].ToString());
                // Types 13 and 20 are skipped before any other column is parsed, because
                // GetExtenderFieldSql produces no expression for them.
                if (extenderFieldType == 13 || extenderFieldType == 20) continue;

                int extenderFormFieldId = int.Parse(dataRow["Field_ID"].ToString());
                int extenderListId = int.Parse(dataRow["Extender_List_ID"].ToString());
                string extenderFormFieldPhysicalName = dataRow["FIELDNAM"].ToString();

                short fieldType = GetFieldTypeFromExtenderFieldType(extenderFieldType);
                short decimalPlaces = short.Parse(dataRow["DECPLCUR"].ToString());
                // The stored DECPLCUR value is one higher than the number of decimals used. For
                // example, 3 becomes 2 here. GetNumberFormat then replaces any result outside 0–5
                // with the default.
                decimalPlaces--;
                string stringMask = dataRow["String_Mask"].ToString();

                string currencyFormat;
                string formFieldSql = "A{0}.{1}";
                // Builds the alias-qualified column. Field ID 7 with FIELDNAM NOTES gives "A7."
                // followed by the NOTES name as returned by SqlHelper.AddBrackets.
                formFieldSql = string.Format(formFieldSql, extenderFormFieldId, SqlHelper.AddBrackets(extenderFormFieldPhysicalName));
                formFieldSql = GetExtenderFieldSql(smartListIndex, formFieldSql, extenderFieldType, decimalPlaces, stringMask, extenderListId, out currencyFormat);

                short columnNumber, sortColumn, sortOrder, footerSummaryMethod, groupSummaryMethod;
                bool columnSelected = IsColumnSelected(favoriteNumber, 1, extenderFormFieldId, false, out columnNumber, out sortColumn, out sortOrder, out footerSummaryMethod, out groupSummaryMethod);

                // Passing Constants.ExtenderDict as the product ID makes GetListItemSql later
                // fetch this field's list items through ExtenderConnector. The Extender list ID is
                // passed as the last argument for that lookup.
                LoadField(treeFieldList, smartListIndex, formFieldSql, extenderFormFieldPhysicalName, fieldType, currencyFormat, 0, extenderFormFieldId, favoriteNumber, columnSelected, columnNumber, sortColumn, sortOrder, footerSummaryMethod, groupSummaryMethod, Constants.ExtenderDict, 0, extenderListId);
            }
        }

        /// <summary>
        /// Reloads the tree with the enabled DynamicsGp fields of the smartlist. The tree is
        /// cleared first, so any earlier nodes are dropped. Without a favorite, each field's
        /// Default_Field flag decides whether it is checked. With a favorite, a field is checked
        /// exactly when that favorite stores a column number for it.
        /// </summary>
        public void LoadDynamicsFields(TreeList treeFieldList, int favoriteNumber, int smartlistIndex)
        {
            try
            {
                string fieldSql = "select SV90100.Field_Number, rtrim(SV90100.Field_Display_Name) as Field_Display_Name, ";
                fieldSql += "SV90100.Default_Field, SV90100.FIELDTYPE, rtrim(SV90100.Field_Physical_Name) as Field_Physical_Name, SV90100.List_ID, SV90100.PRODID";

                DataTable fieldDataTable;
                if (favoriteNumber == 0)
                {
                    // A separate connection on SmartViewDatabase checks whether SV90100 has an
                    // LNITMSEQ column, so the ordering can use it when present and fall back to
                    // Field_Number otherwise.
                    var checkConnection = new SqlConnection(GetConnectionString());
                    checkConnection.Open();
                    checkConnection.ChangeDatabase(SmartViewDatabase);
                    short colCount = GetSqlShortValue("select count(*) as columnCount from sys.columns where Name = N'LNITMSEQ' and Object_ID = Object_ID(N'SV90100')", "columnCount", 0, checkConnection);
                    checkConnection.Close();
                    checkConnection = null;

                    // With no favorite there are no saved settings, so constant placeholders stand
                    // in for them and keep the column set identical to the favorite query.
                    fieldSql += ", -1 as COLNUMBR, -1 as Sort_Column, 0 as Sort_Order, 0 as Footer_Summary, 0 as Group_Summary from {0}..SV90100 ";
                    if (colCount > 0)
                    {
                        fieldSql += "where SmartList_ID = {1} and Field_Enabled = 1 order by LNITMSEQ";
                    }
                    else
                    {
                        fieldSql += "where SmartList_ID = {1} and Field_Enabled = 1 order by Field_Number";
                    }
                }
                else
                {
                    // The left join keeps every enabled field. Fields missing from the favorite's
                    // SV00101 rows receive -1 and 0 through isnull, which marks them unselected.
                    fieldSql += ", isnull(A.COLNUMBR, -1) as COLNUMBR, isnull(A.Sort_Column, -1) as Sort_Column, isnull(A.Sort_Order, 0) as Sort_Order, ";
                    fieldSql += "isnull(A.Footer_Summary, 0) as Footer_Summary, isnull(A.Group_Summary, 0) as Group_Summary from {0}..SV90100 ";
                    fieldSql += " left join (select COLNUMBR, Sort_Column, Sort_Order, Footer_Summary, Group_Summary, Field_Number from {0}..SV00101";
                    fieldSql += " where Favorite_Number = {2}) A on SV90100.Field_Number = A.Field_Number ";
                    // In ascending COLNUMBR order the unselected fields (-1) come first, followed
                    // by the saved columns in their stored order.
                    fieldSql += "where SmartList_ID = {1} and Field_Enabled = 1 order by COLNUMBR";
                }

                // {0} is SmartViewDatabase, {1} is the formatted smartlist ID, and {2} is the
                // favorite number. Only the favorite query uses {2}.
                fieldSql = string.Format(fieldSql, SmartViewDatabase, SqlHelper.FormatString(_smartLists[smartlistIndex].SmartlistId), favoriteNumber);

                treeFieldList.Nodes.Clear();
                fieldDataTable = new DataTable();
                using (var fieldAdapter = new SqlDataAdapter(fieldSql, _dataConnection))
                {
                    fieldAdapter.Fill(fieldDataTable);
                }
                foreach (DataRow dataRow in fieldDataTable.Rows)
                {
                    // These values are parsed as short. A value outside the short range throws,
                    // and the catch below reports it, leaving the fields loaded so far in the
                    // tree.
                    short fieldNumber = short.Parse(dataRow["Field_Number"].ToString());
                    string fieldDisplayName = dataRow["Field_Display_Name"].ToString();
                    bool defaultColumn = int.Parse(dataRow["Default_Field"].ToString()) == 1;
                    short fieldType = short.Parse(dataRow["FIELDTYPE"].ToString());
                    string fieldPhysicalName = dataRow["Field_Physical_Name"].ToString();
                    short listId = short.Parse(dataRow["List_ID"].ToString());
                    short fieldProductId = short.Parse(dataRow["PRODID"].ToString());

                    short columnNumber = short.Parse(dataRow["COLNUMBR"].ToString());
                    short sortColumn = short.Parse(dataRow["Sort_Column"].ToString());
                    short sortOrder = short.Parse(dataRow["Sort_Order"].ToString());
                    short footerSummaryMethod = short.Parse(dataRow["Footer_Summary"].ToString());
                    short groupSummaryMethod = short.Parse(dataRow["Group_Summary"].ToString());

                    // Determine if the column is selected.
                    bool columnSelected;
                    if (favoriteNumber == 0)
                    {
                        columnSelected = defaultColumn;
                    }
                    else
                    {
                        columnSelected = columnNumber != -1;
                    }

                    string numberFormat = GetDynamicsNumberFormat(fieldType);

                    // Only selected fields have their SQL rewritten by type, including the list
                    // CASE lookup. Unselected fields keep the bare physical name.
                    if (columnSelected)
                    {
                        fieldPhysicalName = GetDynamicsFieldSql(fieldPhysicalName, fieldType, listId);
                    }

                    LoadField(treeFieldList, smartlistIndex, fieldPhysicalName, fieldDisplayName, fieldType, numberFormat, 0, 
                        fieldNumber, favoriteNumber, columnSelected, columnNumber, sortColumn, sortOrder, footerSummaryMethod, 
                        groupSummaryMethod, fieldProductId, 0, listId);
                }
            }
            catch(Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Translates an Extender field type into a Column.DatatypeValue code. Any type not listed,
        /// including strings, becomes Char.
        /// </summary>
        public short GetFieldTypeFromExtenderFieldType(short extenderFieldType)
        {
            switch(extenderFieldType)
            {
                case Constants.ExtenderFieldTypeCurrency:
                    return (short)Column.DatatypeValue.Currency;
                case Constants.ExtenderFieldTypeAccount:
                    return (short)Column.DatatypeValue.AccountNumber;
                case Constants.ExtenderFieldTypeCheckbox:
                    return (short)Column.DatatypeValue.Boolean;
                case Constants.ExtenderFieldTypeList:
                    return (short)Column.DatatypeValue.Choice;
                case Constants.ExtenderFieldTypeQuantity:
                    return (short)Column.DatatypeValue.Quantity;
                case Constants.ExtenderFieldTypeTime:
                    return (short)Column.DatatypeValue.Time;
                case Constants.ExtenderFieldTypePercentage:
                    return (short)Column.DatatypeValue.Percent;
                case Constants.ExtenderFieldTypeDate:
                    return (short)Column.DatatypeValue.Date;
                default:
                    return (short)Column.DatatypeValue.Char;
            }
        }

        /// <summary>
        /// Generates the SQL for an Extender field
        /// </summary>
        /// <param name="smartlistIndex">Index of the SmartList the SQL is for.</param>
        /// <param name="fieldName">The Name of the field, example: A2.FIELDNAM</param>
        /// <param name="extenderFieldType">All Field types are based on the Extender database.</param>
        /// <param name="decimalPlaces">Number of digits after the decimal place in data from SQL.</param>
        /// <param name="stringMask">Mask applied to the string</param>
        /// <param name="listId">If the field is of the List data type the value of this parameter represents the List ID</param>
        /// <param name="currencyFormat">An output parameter of the display format for a column</param>
        public string GetExtenderFieldSql(int smartlistIndex, string fieldName, short extenderFieldType, short decimalPlaces, string stringMask, 
            int listId, out string currencyFormat)
        {
            // Starts empty so every branch that does not set a format returns an empty one.
            currencyFormat = "";
            switch (extenderFieldType)
            {
                case 13:
                case 20:
                    // 13 is Title Message
                    // 20 is button
                    return string.Empty;
                // Extender account fields use the account index SQL against DatabaseName.
                case Constants.ExtenderFieldTypeAccount:
                    return GetAccountIndexSql(fieldName, DatabaseName);
                case Constants.ExtenderFieldTypeCheckbox:
                    // Returns either true or false, true if the value is > 0
                    return SqlHelper.GetBooleanSql(fieldName);
                case Constants.ExtenderFieldTypeCurrency:
                    // Numeric types keep the raw column and differ only in the display format
                    // built from the decremented decimal count.
                    currencyFormat = GetNumberFormat(true, true, false, decimalPlaces);
                    return fieldName;
                case Constants.ExtenderFieldTypeQuantity:
                    currencyFormat = GetNumberFormat(false, true, false, decimalPlaces);
                    return fieldName;
                case Constants.ExtenderFieldTypePercentage:
                    currencyFormat = GetNumberFormat(false, true, true, decimalPlaces);
                    return fieldName;
                case Constants.ExtenderFieldTypeShortString:
                    // A non-blank mask is applied through GetStringSql. Without one, only trailing
                    // spaces are trimmed.
                    if (!string.IsNullOrWhiteSpace(stringMask))
                    {
                        return GetStringSql(fieldName, stringMask, "", "", "");
                    }
                    return string.Format("rtrim({0})", fieldName);
                case Constants.ExtenderFieldTypeDate:
                    // Date
                    return fieldName;
                case Constants.ExtenderFieldTypeList:
                    // Choice
                    return fieldName;
                case Constants.ExtenderFieldTypeTime:
                    // Time
                    return fieldName;
                default:
                    return string.Format("rtrim({0})", fieldName);
            }
        }

        /// <summary>
        /// Reads the captions of the Extender form's key and description fields from EXT20200, with
        /// one query per value. The table name is unqualified, so the lookup runs in the database
        /// that _dataConnection currently uses. Missing rows give empty captions.
        /// </summary>
        public void GetExtenderHeaderFieldDetails(string extenderFormId, out string idField, out string idField2, out string descField)
        {
            string fieldSql = "select rtrim(Extender_Form_ID_Prompt) as Prompt from EXT20200 where Extender_Form_ID = {0}";
            fieldSql = string.Format(fieldSql, SqlHelper.FormatString(extenderFormId));

            idField = GetSqlStringValue(fieldSql, "Prompt", "");

            // idField2 remains empty unless Use_Secondary_Key is exactly 1. LoadExtenderFields
            // depends on that empty value to skip the second key field.
            idField2 = string.Empty;
            fieldSql = "select Use_Secondary_Key from EXT20200 where Extender_Form_ID = {0}";
            fieldSql = string.Format(fieldSql, SqlHelper.FormatString(extenderFormId));
            if (GetSqlIntegerValue(fieldSql, "Use_Secondary_Key", 0) == 1)
            {
                fieldSql = "select rtrim(Extender_Second_Prompt) as Prompt from EXT20200 where Extender_Form_ID = {0}";
                fieldSql = string.Format(fieldSql, SqlHelper.FormatString(extenderFormId));
                idField2 = GetSqlStringValue(fieldSql, "Prompt", "");
            }

            fieldSql = "select rtrim(Extender_Description_Pro) as Prompt from EXT20200 where Extender_Form_ID = {0}";
            fieldSql = string.Format(fieldSql, SqlHelper.FormatString(extenderFormId));
            descField = GetSqlStringValue(fieldSql, "Prompt", string.Empty);
        }

        /// <summary>
        /// Loads an Extender form's fields. It first adds the key and description fields as
        /// always-checked columns, then adds every form field unchecked. Favorite settings are not
        /// consulted for the form fields here. Nodes are appended to whatever the tree already
        /// holds.
        /// </summary>
        public void LoadExtenderFields(TreeList treeFieldList, int smartListIndex, int favoriteNumber)
        {
            short windowType;
            string extenderFormId = GetExtenderFormIdFromSmartListId(_smartLists[smartListIndex].SmartlistId, out windowType);

            string idField;
            string idField2;
            string descField;
            GetExtenderHeaderFieldDetails(extenderFormId, out idField, out idField2, out descField);

            // These header fields pass smartlist index 0, field number 1 and column -1, and they
            // are marked selected. LoadField therefore also creates a sort item for each of them
            // with sort column -1.
            LoadField(treeFieldList, 0, "rtrim(EXT01200.UD_Form_Field_ID)", idField, (short)Column.DatatypeValue.Char, "", 0,
                    1, favoriteNumber, true, -1, -1, 0, 0, 0, 0, 0, 0);

            // The second key field is added only when the form has a secondary key prompt.
            if (!string.IsNullOrWhiteSpace(idField2))
            {
                LoadField(treeFieldList, 0, "rtrim(EXT01200.UD_Form_Field_ID_2)", idField2, (short)Column.DatatypeValue.Char, "", 0,
                    1, favoriteNumber, true, -1, -1, 0, 0, 0, 0, 0, 0);
            }

            LoadField(treeFieldList, 0, "rtrim(EXT01200.UD_Form_Field_Desc)", descField, (short)Column.DatatypeValue.Char, "", 0,
                    1, favoriteNumber, true, -1, -1, 0, 0, 0, 0, 0, 0);

            // Window type 2 adds the form's detail fields to the field list query.
            bool hasDetail = windowType == 2;

            string fieldSql = GetExtenderFieldListSql(extenderFormId, hasDetail);

            var fieldDataTable = new DataTable();
            using (var dataAdapter = new SqlDataAdapter(fieldSql, _dataConnection))
            {
                dataAdapter.Fill(fieldDataTable);
            }

            foreach (DataRow dataRow in fieldDataTable.Rows)
            {
                short extenderFieldType = short.Parse(dataRow["FIELDTYPE"].ToString());
                // As in LoadExtenderWindowFields, the two types without a data value are skipped
                // before parsing.
                if (extenderFieldType == 13 || extenderFieldType == 20) continue;

                int extenderFormFieldId = int.Parse(dataRow["Field_ID"].ToString());
                // The list ID is parsed as short here, while LoadExtenderWindowFields parses it as
                // int. A value above 32767 would throw at this point.
                short extenderListId = short.Parse(dataRow["Extender_List_ID"].ToString());
                string extenderFormFieldPhysicalName = dataRow["FIELDNAM"].ToString();

                short fieldType = GetFieldTypeFromExtenderFieldType(extenderFieldType);
                short decimalPlaces = short.Parse(dataRow["DECPLCUR"].ToString());
                decimalPlaces--;
                string stringMask = dataRow["String_Mask"].ToString();

                string currencyFormat;
                string formFieldSql = "A{0}.{1}";
                formFieldSql = string.Format(formFieldSql, extenderFormFieldId, SqlHelper.AddBrackets(extenderFormFieldPhysicalName));
                formFieldSql = GetExtenderFieldSql(smartListIndex, formFieldSql, extenderFieldType, decimalPlaces, stringMask, extenderListId, out currencyFormat);

                LoadField(treeFieldList, smartListIndex, formFieldSql, extenderFormFieldPhysicalName, fieldType, currencyFormat, 
                    0, extenderFormFieldId, favoriteNumber, false, -1, -1, 0, 0, 0, 0, 0, extenderListId);
            }
        }

        /// <summary>
        /// Loads SmartListBuilder fields from the column query built by SmartListBuilderConnector
        /// for the smartlist, favorite and GpVersion. Each row's formatting options go into
        /// GetFieldSql, which returns both the select expression and the display format. Errors are
        /// reported through DisplayError, and fields loaded before the failure remain in the tree.
        /// </summary>
        public void LoadSmartListBuilderFields(TreeList treeFieldList, int smartlistIndex, int favoriteNumber)
        {
            try
            {
                string fieldSql = SmartListBuilderConnector.GetColumnSql(SmartViewDatabase, _smartLists[smartlistIndex].SmartlistId, favoriteNumber, GpVersion);
                var fieldDataTable = new DataTable();
                using (var dataAdapter = new SqlDataAdapter(fieldSql, _dataConnection))
                {
                    dataAdapter.Fill(fieldDataTable);
                }
                foreach (DataRow dataRow in fieldDataTable.Rows)
                {
                    short tableNumber = short.Parse(dataRow["Table_Number"].ToString());
                    short fieldNumber = short.Parse(dataRow["Field_Number"].ToString());

                    string fieldDisplayName = dataRow["SmartList_Display_Name"].ToString();
                    string fieldPhysicalName = dataRow["Field_Physical_Name"].ToString();
                    short fieldType = short.Parse(dataRow["Field_Type"].ToString());
                    bool defaultColumn = int.Parse(dataRow["Default_Display"].ToString()) == 1;

                    bool displayCurrencySymbol = int.Parse(dataRow["Show_Currency_Symbol"].ToString()) == 1;
                    bool displayThousands = int.Parse(dataRow["Show_Thousands_Separator"].ToString()) == 1;
                    bool displayPercentSymbol = int.Parse(dataRow["Show_Percentage_Symbol"].ToString()) == 1;
                    short decimalPlaces = short.Parse(dataRow["Decimal_Places"].ToString());
                    string stringMask = dataRow["String_Mask"].ToString();
                    short stringFormat = short.Parse(dataRow["String_Format"].ToString());
                    bool displayAsAccount = int.Parse(dataRow["Display_As_Account"].ToString()) == 1;
                    bool displayAsNote = int.Parse(dataRow["Display_As_Note"].ToString()) == 1;
                    bool displayAsNegative = int.Parse(dataRow["Display_As_Negative"].ToString()) == 1;
                    short negativeTable = short.Parse(dataRow["Negative_Table"].ToString());
                    short negativeField = short.Parse(dataRow["Negative_Field"].ToString());

                    string textField = dataRow["TXTFIELD"].ToString();
                    string tableName = dataRow["Table_Name"].ToString();
                    string tableDatabase = dataRow["SQL_Database_Name"].ToString().Trim();

                    short columnNumber = short.Parse(dataRow["Column_Number"].ToString());
                    short sortColumn = short.Parse(dataRow["Sort_Column"].ToString());
                    short sortOrder = short.Parse(dataRow["Sort_Order"].ToString());
                    short footerSummaryMethod = short.Parse(dataRow["Footer_Summary"].ToString());
                    short groupSummaryMethod = short.Parse(dataRow["Group_Summary"].ToString());

                    short includeBlankDates = short.Parse(dataRow["Display_Blank_Dates"].ToString());

                    short summaryMethod = 0;
                    // Summary_Method is read only for summary smartlists. All other smartlists
                    // pass 0.
                    if (_smartLists[smartlistIndex].SummarySmartList)
                    {
                        summaryMethod = short.Parse(dataRow["Summary_Method"].ToString());
                    }

                    if (string.IsNullOrWhiteSpace(tableDatabase))
                    {
                        // A blank database name resolves to a "[<<COMPANY_ID>>]" placeholder for
                        // multicompany smartlists, and otherwise to the current company database.
                        tableDatabase = _smartLists[smartlistIndex].MulticompanySmartList ? "[<<COMPANY_ID>>]" : DatabaseName;
                    }

                    if (displayAsAccount || displayAsNote)
                    {
                        // Fields shown as an account or as a note are treated as strings from here
                        // on, both for SQL generation and for the type label in the tree.
                        fieldType = Constants.FieldTypeString;
                    }

                    string currencyFormat;
                    // fieldSql held the column query until this point. From here it is reused to
                    // hold each field's own select expression.
                    fieldSql = GetFieldSql(smartlistIndex, tableNumber, fieldNumber, fieldType, textField,
                        fieldPhysicalName, displayCurrencySymbol, displayThousands, displayPercentSymbol,
                        decimalPlaces, stringFormat, stringMask, out currencyFormat, displayAsAccount, displayAsNote,
                        displayAsNegative, negativeTable, negativeField, includeBlankDates, tableName, tableDatabase);

                    bool columnSelected;
                    if (favoriteNumber == 0)
                    {
                        columnSelected = defaultColumn;
                    }
                    else
                    {
                        columnSelected = columnNumber != -1;
                    }

                    LoadField(treeFieldList, smartlistIndex, fieldSql, fieldDisplayName, fieldType, currencyFormat, 
                        tableNumber, fieldNumber, favoriteNumber, columnSelected, columnNumber, sortColumn, sortOrder, 
                        footerSummaryMethod, groupSummaryMethod, 0, summaryMethod, 0);
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Searches root nodes for a Tag whose string equals nodeTag and returns null when none
        /// matches. A node with a null Tag would throw here.
        /// </summary>
        public static TreeListNode FindTreeListNode(TreeList findList, string nodeTag) => 
            findList.Nodes.Cast<TreeListNode>().FirstOrDefault(n => n.Tag.ToString() == nodeTag);

        /// <summary>
        /// Unchecks or checks a node by removing it and appending a copy. The copy keeps only the
        /// two displayed texts and the Tag, and it always moves to the bottom of the list. All
        /// three values are read before removal because the node is discarded afterwards.
        /// </summary>
        public static void RemoveAndAddFieldListNode(TreeList treeFieldList, TreeListNode removeNode, bool nodeChecked)
        {
            string nodeName = removeNode.GetDisplayText(0);
            string nodeType = removeNode.GetDisplayText(1);
            string nodeTag = removeNode.Tag.ToString();

            treeFieldList.Nodes.Remove(removeNode);

            var nodeState = nodeChecked ? CheckState.Checked : CheckState.Unchecked;
            TreeListNode node = treeFieldList.AppendNode(new object[] { nodeName, nodeType }, null, nodeState);
            node.Tag = nodeTag;
        }

        /// <summary>
        /// Unchecks every node that has a sort item, then empties the sort list. The nodes must be
        /// looked up first, because the sort items record which column indexes were checked. Sort
        /// items with no matching node are skipped by the null filter. The unchecked nodes end up
        /// at the bottom of the list in sort item order.
        /// </summary>
        public void ClearCheckedNodes(TreeList treeFieldList)
        {
            foreach (TreeListNode treeListNode in _sortItems.Select(sortItem => 
                FindTreeListNode(treeFieldList, sortItem.Index.ToString(CultureInfo.InvariantCulture))).Where(n => n != null))
            {
                RemoveAndAddFieldListNode(treeFieldList, treeListNode, false);
            }
            // Clear saved sorting
            ClearSortItems();
        }
    }
}
