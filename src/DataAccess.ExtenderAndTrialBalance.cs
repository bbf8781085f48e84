/*
 * Builds SQL text for three kinds of list: SmartLists widened with Extender fields, SmartList
 * Builder lists made of numbered linked tables, and payables or receivables trial balances with
 * aging buckets. The Extender and Builder methods read setup tables (EXT2xxxx, SLB10xxx) through
 * _dataConnection with SqlDataAdapter. They concatenate left or inner joins over derived tables
 * aliased A<fieldId>, B<fieldNumber> or T<tableNumber>, and the returned strings are meant to be
 * stitched after a select list. The trial balance methods share state held on the partial class:
 * the aging bucket lists, the _columns catalog and the _sortItems that drive the header select.
 * LoadPayablesTrialBalanceColumns fills _columns, the payables buckets and the default sort items,
 * so it has to run before GetHeaderTableSql or GetDetailTableSql can build a payables query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraTreeList.Nodes;

using SmartView.Classes;
using SmartView.Connectors;

namespace SmartView
{
    public partial class DataAccess
    {
        #region Extender SQL

        /// <summary>
        /// Returns a union all query, not run here, that lists the visible EXT20010 fields of every
        /// Extender window registered in EXT20130 for the SmartList at smartlistIndex. Each branch
        /// is tagged with its window ID as a constant column and DetailField 0. The result is empty
        /// when no window has a nonzero field slot, and AddExtenderFields takes that as meaning
        /// there is nothing to add.
        /// </summary>
        public string GetExtenderWindowFieldListSql(int smartlistIndex)
        {
            var query = "select Extender_Window_ID";
            // The field ID slots are the columns Extender_Field_IDs_1 through
            // Extender_Field_IDs_15, so all fifteen are selected and read back by the same names
            // below.
            for (var i = 1; i <= 15; i++)
            {
                query += ", Extender_Field_IDs_" + i;
            }
            // The {0} placeholder is filled on the next line with the SmartList number, and the
            // subquery keeps only windows linked to that SmartList.
            query += " from EXT20100 where Extender_Window_ID in (select Extender_Window_ID from EXT20130 where Extender_SmartList_Num = {0})";
            query = string.Format(query, _smartLists[smartlistIndex].SmartListNumber);

            var atLeastOneField = false;
            var fieldListSql = string.Empty;
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(table);
            }
            foreach (DataRow row in table.Rows)
            {
                // Reset for each window, so that both the comma separators and the decision to
                // emit a union branch depend only on this row's slots.
                atLeastOneField = false;
                var windowId = SqlHelper.FormatString(row["Extender_Window_ID"].ToString().Trim());
                var fieldList = string.Empty;
                for (var i = 1; i <= 15; i++)
                {
                    // A zero ID marks an empty slot and is skipped. A DBNull value turns into an
                    // empty string, which short.Parse rejects with a FormatException. For example,
                    // slots holding 12, 0 and 7 give the list "12, 7".
                    var fieldId = short.Parse(row["Extender_Field_IDs_" + i].ToString());
                    if (fieldId != 0)
                    {
                        if (atLeastOneField)
                        {
                            fieldList += ", ";
                        }
                        else
                        {
                            atLeastOneField = true;
                        }
                        fieldList += fieldId;
                    }
                }
                // Adds union all only when an earlier window has already produced text and this
                // window has at least one field. A window with no fields adds nothing, so the
                // result never starts with union all.
                if (!string.IsNullOrWhiteSpace(fieldListSql) & atLeastOneField)
                {
                    fieldListSql += " union all ";
                }
                if (atLeastOneField)
                {
                    // The window ID was passed through SqlHelper.FormatString, so it lands in the
                    // select as a constant column. Hide_Field = 0 drops hidden fields, and {1}
                    // receives the fixed column list on the next line.
                    fieldListSql += "select {0} as Extender_Window_ID, 0 as DetailField, {1} from EXT20010 where Hide_Field = 0 and Field_ID in ({2})";
                    fieldListSql = string.Format(fieldListSql, windowId, "Field_ID, rtrim(FIELDNAM) as FIELDNAM, FIELDTYPE, Extender_List_ID, DECPLCUR, rtrim(String_Mask) as String_Mask", fieldList);
                }
            }
            return fieldListSql;
        }

        /// <summary>
        /// Builds one left join per Extender window linked to the SmartList number. Each join reads
        /// EXT01100 header rows for that window and matches every nonzero key slot to the SmartList
        /// column that GetDynamicsFieldPhysicalName resolves. Each derived table is aliased by the
        /// bracketed window ID, and AddExtenderFields later joins field value tables to that alias.
        /// </summary>
        public string GetExtenderWindowLink(short smartlistNumber)
        {
            var query = "select rtrim(Extender_Window_ID) as Extender_Window_ID";
            for (var i = 1; i <= 5; i++)
            {
                // Produces the aliases Key1 to Key5, which the loop below reads by name, for
                // example Extender_SmartList_Keys_2 as Key2.
                query += string.Format(", rtrim(Extender_SmartList_Keys_{0}) as Key{0}", i);
            }
            query += " from EXT20130 where Extender_SmartList_Num = {0}";
            query = string.Format(query, smartlistNumber);

            var table = string.Empty;
            var keyList = string.Empty;
            bool firstKey;
            var links = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(links);
            }
            foreach (DataRow row in links.Rows)
            {
                firstKey = true;
                keyList = string.Empty;
                var windowId = row["Extender_Window_ID"].ToString().Trim();
                // Template placeholders: {0} is the alias (bracketed window ID), {1} the quoted
                // window ID, and {2} the Extender_Key_Values columns gathered by the key loop. All
                // three are filled once that loop has finished.
                table += " left join (select Extender_Record_ID{2} from EXT01100 where Extender_Window_ID = {1}) {0} on ";
                //Link Extender table with SmartList table
                for (var i = 1; i <= 5; i++)
                {
                    var keyFieldId = int.Parse(row["Key" + i].ToString());
                    if (keyFieldId != 0)
                    {
                        var keyFieldPhysicalName = GetDynamicsFieldPhysicalName(smartlistNumber, keyFieldId);
                        // An account number key is compared against GL00105.ACTNUMST instead of
                        // GL00100.ACTNUMBR, so the join condition uses that column.
                        if (keyFieldPhysicalName == "GL00100.ACTNUMBR")
                        {
                            keyFieldPhysicalName = "GL00105.ACTNUMST";
                        }
                        // firstKey puts " and " only between conditions. For example, if only
                        // slots 1 and 3 are nonzero, the result is "{0}.Extender_Key_Values_1 = X
                        // and {0}.Extender_Key_Values_3 = Y".
                        if (firstKey)
                        {
                            firstKey = false;
                        }
                        else
                        {
                            table += " and ";
                        }
                        table += "{0}.Extender_Key_Values_" + i + " = " + keyFieldPhysicalName;
                        // keyList begins with a comma, so it can follow Extender_Record_ID
                        // directly inside the derived select.
                        keyList += ", Extender_Key_Values_" + i;
                    }
                }
                table = string.Format(table, SqlHelper.AddBrackets(windowId), SqlHelper.FormatString(windowId), keyList);
            }
            return table;
        }

        /// <summary>
        /// Appends Extender joins to tableSql, which is a from clause, for the SmartList at
        /// smartlistIndex. The window header joins from GetExtenderWindowLink come first, then one
        /// left join per field to the value table that ExtenderConnector.GetDataTable picks for its
        /// type. This order is required because every field join refers to its window alias. When
        /// GetExtenderWindowFieldListSql returns empty, tableSql comes back unchanged.
        /// </summary>
        public string AddExtenderFields(string tableSql, int smartlistIndex)
        {
            //Get list of extender window fields
            var query = GetExtenderWindowFieldListSql(smartlistIndex);

            //Generate extender SQL
            if (query != string.Empty)
            {
                tableSql += GetExtenderWindowLink(_smartLists[smartlistIndex].SmartListNumber);

                var table = new DataTable();
                using (var adapter = new SqlDataAdapter(query, _dataConnection))
                {
                    adapter.Fill(table);
                }
                foreach (DataRow row in table.Rows)
                {
                    var fieldType = short.Parse(row["FIELDTYPE"].ToString());
                    if (fieldType != 20 && fieldType != 13)//Ignore File types, for now
                    {
                        var fieldId = int.Parse(row["Field_ID"].ToString());
                        var fieldName = SqlHelper.AddBrackets(row["FIELDNAM"].ToString().Trim());
                        // Each field's derived table is aliased A plus its field ID (field 7
                        // becomes A7) and exposes the value under the bracketed field name.
                        var tableName = "A" + fieldId;
                        string dataField;
                        // GetDataTable gives the table to read from and, through dataField, the
                        // column that holds values of this field type. Detail is false because
                        // these are window fields, not line-item fields.
                        var dataTable = ExtenderConnector.GetDataTable(Constants.ExtenderTypeWindow, fieldType, false, out dataField);

                        var windowId = SqlHelper.AddBrackets(row["Extender_Window_ID"].ToString().Trim());

                        var tableSnippet = "(select Extender_Record_ID, {0} as {1} from {2} where Field_ID = {3}) {4}";
                        tableSnippet = string.Format(tableSnippet, dataField, fieldName, dataTable, fieldId, tableName);

                        // A left join on Extender_Record_ID against the window alias, so a record
                        // with no stored value for this field still appears, with null in that
                        // column.
                        tableSql += string.Format(" left join {0} on {1}.Extender_Record_ID = {2}.Extender_Record_ID", tableSnippet, tableName, windowId);
                    }
                }
            }
            return tableSql;
        }
        
        /// <summary>
        /// Maps an Extender type to its header table and returns its line table through
        /// detailTable. Any other type gives empty strings for both.
        /// </summary>
        public static string GetExtenderHeaderTable(short extenderType, out string detailTable)
        {
            switch (extenderType)
            {
                case Constants.ExtenderTypeWindow: //Window
                    detailTable = "EXT01110"; //For now, cannot distinguish which window has detailed fields, so return the actual table
                    return "EXT01100";
                case Constants.ExtenderTypeForm: //Form
                    detailTable = "EXT01110";
                    return "EXT01200";
            }
            detailTable = string.Empty;
            return string.Empty;
        }

        public bool HasExtenderFormSecondKey(string extenderFormId)
        {
            return false;
        }
        
        /// <summary>
        /// Looks up the prompt for one key slot of an Extender window or form in DatabaseName. For
        /// windows, fieldNumber is spliced into the column name Extender_Key_Fields_&lt;n&gt; of
        /// EXT20100. For forms, 1, 2 and 3 select the ID prompt, the second prompt and the
        /// description prompt of EXT20200. Any other form slot or type returns empty without
        /// running a query. The value is trimmed, and string.Empty is passed to GetSqlStringValue
        /// as its fallback.
        /// </summary>
        public string GetExtenderHeaderFieldName(short extenderType, string extenderId, short fieldNumber)
        {
            string query;
            switch (extenderType)
            {
                case Constants.ExtenderTypeWindow: //Window
                    query = string.Format("select Extender_Key_Fields_{0} as FieldName from {1}..EXT20100 where Extender_Window_ID = {2}",
                        fieldNumber, DatabaseName, SqlHelper.FormatString(extenderId));
                    break;
                case Constants.ExtenderTypeForm: //Form
                    switch (fieldNumber)
                    {
                        case 1:
                            query = string.Format("select Extender_Form_ID_Prompt as FieldName from {0}..EXT20200 where Extender_Form_ID = {1}",
                                DatabaseName, SqlHelper.FormatString(extenderId));
                            break;
                        case 2:
                            query = string.Format("select Extender_Second_Prompt as FieldName from {0}..EXT20200 where Extender_Form_ID = {1}",
                                DatabaseName, SqlHelper.FormatString(extenderId));
                            break;
                        case 3:
                            query = string.Format("select Extender_Description_Pro as FieldName from {0}..EXT20200 where Extender_Form_ID = {1}",
                                DatabaseName, SqlHelper.FormatString(extenderId));
                            break;
                        default:
                            return string.Empty;
                    }
                    break;
                default:
                    return string.Empty;
            }
            return GetSqlStringValue(query, "FieldName", string.Empty).Trim();
        }

        /// <summary>
        /// Returns a comma-prefixed list of key columns to append to an Extender select list.
        /// Window slot 2, for example, becomes "EXT01100.Extender_Key_Values_2 as [_2]". For forms,
        /// a prompt of "Project" gives the column name [Project_1].
        /// </summary>
        public string GetExtenderKeyList(short extenderType, string extenderId)
        {
            string result;
            switch (extenderType)
            {
                case Constants.ExtenderTypeWindow: //Window
                    result = string.Empty;
                    // Window key slots 1 to 5 are listed. A slot whose prompt is blank is skipped,
                    // and each call runs one query.
                    for (short key = 1; key <= 5; key++)
                    {
                        if (string.IsNullOrWhiteSpace(GetExtenderHeaderFieldName(extenderType, extenderId, key)))
                        {
                            continue;
                        }
                        result += string.Format(", EXT01100.Extender_Key_Values_{0} as [_{0}]", key);
                    }
                    break;
                case Constants.ExtenderTypeForm: //Form
                    var key1Prompt = GetExtenderHeaderFieldName(extenderType, extenderId, 1);
                    // Slot 3 is the description prompt, so the UD_Form_Field_Desc column is
                    // labeled with it.
                    var key2Prompt = GetExtenderHeaderFieldName(extenderType, extenderId, 3);
                    // The suffixes _1 and _2 keep the two column names distinct even when both
                    // prompts are empty or identical.
                    result = string.Format(", UD_Form_Field_ID as [{0}_1], UD_Form_Field_Desc as [{1}_2]", key1Prompt, key2Prompt);
                    if (HasExtenderFormSecondKey(extenderId))
                    {
                        key1Prompt = GetExtenderHeaderFieldName(extenderType, extenderId, 2);
                        result += string.Format(", UD_Form_Field_ID_2 as [{0}_3]", key1Prompt);
                    }
                    break;
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds a derived table T&lt;tableNumber&gt; for a SmartList Builder table backed by an
        /// Extender window or form. It starts from the header table and adds one left join per
        /// Builder field numbered 100 or higher. Each field reads from the string, date, number or
        /// time value table chosen by its FIELDTYPE. The select list holds Extender_Record_ID, the
        /// key columns and every field as B&lt;fieldNumber&gt;.&lt;name&gt;, and the where clause
        /// keeps only header rows for extenderId.
        /// </summary>
        public string GetSmartListBuilderExtenderTableSql(short extenderType, string extenderId, string smartlistId, short tableNumber)
        {
            //Get helper table names
            string detailTable, stringField, dateField, numberField, timeField;
            var tableHeader = GetExtenderHeaderTable(extenderType, out detailTable);
            // Each value table and its column are fetched once, with type codes 2, 3, 4 and 14,
            // and reused for every field in the loop.
            var stringDataTable = ExtenderConnector.GetDataTable(extenderType, 2, false, out stringField);
            // String values are wrapped in rtrim, so trailing padding is removed in SQL before it
            // reaches the results.
            stringField = string.Format("rtrim({0})", stringField);
            var dateDataTable = ExtenderConnector.GetDataTable(extenderType, 3, false, out dateField);
            var numberDataTable = ExtenderConnector.GetDataTable(extenderType, 4, false, out numberField);
            var timeDataTable = ExtenderConnector.GetDataTable(extenderType, 14, false, out timeField);

            //Table reference
            var joined = tableHeader;

            //Column reference
            var columns = string.Format("{0}.Extender_Record_ID", tableHeader);
            //Key fields
            columns += GetExtenderKeyList(extenderType, extenderId);

            //Get extender table & field list
            var query = "select TBLPHYSNM, Field_Number, FIELDTYPE from {0}..SLB10200 where SmartList_ID = {1} and Table_Number = {2} and Field_Number >= 100";
            // Only SLB10200 rows with Field_Number of 100 or more for this table are read. The
            // smartlistId is quoted through SqlHelper.FormatString.
            query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber);
            var fields = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(fields);
            }
            foreach (DataRow row in fields.Rows)
            {
                var fieldType = short.Parse(row["FIELDTYPE"].ToString());
                var fieldNumber = long.Parse(row["Field_Number"].ToString());
                var fieldName = SqlHelper.AddBrackets(row["TBLPHYSNM"].ToString().Trim());
                // The alias is B plus the field number (field 105 becomes B105). It is used both
                // as the derived table alias and as the qualifier in the select list.
                var tableName = "B" + fieldNumber;
                columns += string.Format(", {0}.{1}", tableName, fieldName);

                // Codes 5, 10, 11 and 16 read the string table, 12 reads the table fetched with
                // code 14, 3 reads the date table, and 1, 2, 4, 6 to 9, 13 to 15 and 17 read the
                // number table. All four joins link to the header on Extender_Record_ID.
                switch (fieldType)
                {
                    case 5:
                    case 10:
                    case 11:
                    case 16:
                        joined += string.Format(" left join (select Extender_Record_ID, {0} as {1} from {2} where Field_ID = {3}) {4} on {4}.Extender_Record_ID = {5}.Extender_Record_ID",
                            stringField, fieldName, stringDataTable, fieldNumber, tableName, tableHeader);
                        break;
                    case 12:
                        joined += string.Format(" left join (select Extender_Record_ID, {0} as {1} from {2} where Field_ID = {3}) {4} on {4}.Extender_Record_ID = {5}.Extender_Record_ID",
                            timeField, fieldName, timeDataTable, fieldNumber, tableName, tableHeader);
                        break;
                    case 3:
                        joined += string.Format(" left join (select Extender_Record_ID, {0} as {1} from {2} where Field_ID = {3}) {4} on {4}.Extender_Record_ID = {5}.Extender_Record_ID",
                            dateField, fieldName, dateDataTable, fieldNumber, tableName, tableHeader);
                        break;
                    case 1:
                    case 2:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 13:
                    case 14:
                    case 15:
                    case 17:
                        joined += string.Format(" left join (select Extender_Record_ID, {0} as {1} from {2} where Field_ID = {3}) {4} on {4}.Extender_Record_ID = {5}.Extender_Record_ID",
                            numberField, fieldName, numberDataTable, fieldNumber, tableName, tableHeader);
                        break;
                }
            }

            // The ID column differs between window and form headers. extenderId is embedded as a
            // literal with its single quotes doubled, so AB'C becomes 'AB''C', and null is treated
            // as empty.
            var idColumn = extenderType == Constants.ExtenderTypeWindow ? "Extender_Window_ID" : "Extender_Form_ID";
            return string.Format("(select {0} from {1} where {2}.{3} = '{4}') T{5}",
                columns, joined, tableHeader, idColumn, (extenderId ?? string.Empty).Replace("'", "''"), tableNumber);
        }

        /// <summary>
        /// Builds a from clause for a SmartList based on an Extender form. When
        /// GetExtenderFormIdFromSmartListId reports type 2, EXT01210 line rows are inner-joined to
        /// EXT01200 headers; otherwise only headers are used. Each field returned by
        /// GetExtenderFieldListSql then gets a left join aliased A&lt;fieldId&gt;.
        /// </summary>
        public string GetExtenderTableSql(string smartlistId)
        {
            short type;
            var formId = GetExtenderFormIdFromSmartListId(smartlistId, out type);
            // The same flag picks both the base tables and the field list query, so the field list
            // can include line-level fields only when the line table is present.
            var hasDetail = type == 2;

            var tableSql = " from ";
            if (hasDetail)
            {
                tableSql += "EXT01210 inner join EXT01200 on EXT01210.Extender_Record_ID = EXT01200.Extender_Record_ID ";
            }
            else
            {
                tableSql += "EXT01200 ";
            }

            var query = GetExtenderFieldListSql(formId, hasDetail);
            if (query != string.Empty)
            {
                var table = new DataTable();
                using (var adapter = new SqlDataAdapter(query, _dataConnection))
                {
                    adapter.Fill(table);
                }
                foreach (DataRow row in table.Rows)
                {
                    var fieldType = short.Parse(row["FIELDTYPE"].ToString());
                    if (fieldType != 20 && fieldType != 13)//Ignore File types, for now
                    {
                        var fieldId = int.Parse(row["Field_ID"].ToString());
                        var fieldName = SqlHelper.AddBrackets(row["FIELDNAM"].ToString());
                        // DetailField 1 marks a line-level field, and GetDataTable is told so it
                        // can return the line value table.
                        var isDetailField = int.Parse(row["DetailField"].ToString()) == 1;
                        var tableName = "A" + fieldId;
                        string dataField;
                        var dataTable = ExtenderConnector.GetDataTable(Constants.ExtenderTypeForm, fieldType, isDetailField, out dataField);

                        var tableSnippet = "(select Extender_Record_ID, {0} as {1} from {2} where Field_ID = {3}) {4}";
                        tableSnippet = string.Format(tableSnippet, dataField, fieldName, dataTable, fieldId, tableName);

                        tableSql += " left join " + tableSnippet + " on " + tableName + ".Extender_Record_ID = ";
                        if (isDetailField)
                        {
                            // Matching on LNITMSEQ as well as the record ID ties each detail value
                            // to its own line row, instead of repeating it on every line of the
                            // record.
                            tableSql += "EXT01210.Extender_Record_ID and " + tableName + ".LNITMSEQ = EXT01210.LNITMSEQ";
                        }
                        else
                        {
                            tableSql += "EXT01200.Extender_Record_ID";
                        }
                    }
                }
            }
            return tableSql;
        }        

        #endregion

        #region Smart List Builder SQL

        /// <summary>
        /// Counts user tables (type 'U') with this name in SmartViewDatabase's sys.tables. Any
        /// count above zero means true, and 0 is the fallback passed to GetSqlIntegerValue.
        /// </summary>
        public bool TableExistsInSystemDatabase(string tablePhysicalName)
        {
            //Some tables, like ITEMPIC, belong to BOTH the GP database and the dedicated SmartList Builder database
            var query = "select count(*) as TableCount from {0}.sys.tables where name = {1} and type = 'U'";
            query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(tablePhysicalName));
            return GetSqlIntegerValue(query, "TableCount", 0) > 0;
        }

        /// <summary>
        /// Builds the whole from clause of a SmartList Builder list by walking the SLB10100 rows
        /// for smartlistId. Table 1 is the base and gets no join keyword. Every later table is
        /// joined inner or left according to Link_Method and is then given its on clause by
        /// GetSmartListBuilderTableLinkSql. Each table's source is tried in this order: matched
        /// table, custom SQL text, Extender table, then the physical table qualified by its
        /// database.
        /// </summary>
        public string GetSmartListBuilderTableSql(string smartlistId, string sqlDatabaseName, int gpVersion, bool multicompany)
        {
            // Extender_Type and Extender_ID are selected only for gpVersion 11 and above. For
            // lower versions they default to 0 and empty, so the Extender branches never run.
            var hasExtenders = gpVersion >= 11;
            //Get table list
            var query = "select Table_Number, rtrim(TBLPHYSNM) as TBLPHYSNM, Link_To_Table, Link_Method, SQL_Database_Name, TXTFIELD";
            if (hasExtenders)
            {
                query += ", Extender_Type, Extender_ID";
            }
            // Ordering by Table_Number puts table 1 first, which is where its bare from source
            // must appear, before any join text.
            query += " from {0}..SLB10100 where SmartList_ID = {1} order by Table_Number";
            query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(smartlistId));

            //Generate SQL for each table
            var result = " from ";
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(table);
            }
            foreach (DataRow row in table.Rows)
            {
                var tableNumber = short.Parse(row["Table_Number"].ToString());
                var tablePhysicalName = row["TBLPHYSNM"].ToString().Trim();
                var sqlDatabase = row["SQL_Database_Name"].ToString().Trim();

                // A table that also exists in SmartViewDatabase is read from there, whatever
                // database the row names.
                if (TableExistsInSystemDatabase(tablePhysicalName))
                {
                    sqlDatabase = SmartViewDatabase;
                }
                // When the row's database name is blank, sqlDatabaseName qualifies the table.
                // Either way the result has the form database..table.
                tablePhysicalName =
                    string.Format("{0}..{1}",
                    sqlDatabase.Trim() == string.Empty ? SqlHelper.AddBrackets(sqlDatabaseName) : SqlHelper.AddBrackets(sqlDatabase),
                    SqlHelper.AddBrackets(tablePhysicalName));

                var linkTable = short.Parse(row["Link_To_Table"].ToString());
                var linkMethod = short.Parse(row["Link_Method"].ToString());
                var customSql = row["TXTFIELD"].ToString().Trim();
                var extenderType = hasExtenders ? short.Parse(row["Extender_Type"].ToString()) : (short)0;
                var extenderId = hasExtenders ? row["Extender_ID"].ToString().Trim() : string.Empty;
                // The alias carries a leading space so it can follow a table expression directly;
                // table 3 gives " T3". The Extender branch does not append it, because
                // GetSmartListBuilderExtenderTableSql already ends with its own T<tableNumber>.
                var tableName = " T" + tableNumber;
                if (tableNumber == 1) //GP TABLE - DO NOT LINK
                {
                    if (IsMatchedTable(smartlistId, tableNumber))//Matched table
                    {
                        result += GetMatchedTableSql(smartlistId, tableNumber) + tableName;
                    }
                    else if (!string.IsNullOrWhiteSpace(customSql))//Custom table
                    {
                        result += string.Format("({0}) {1}", customSql, tableName);
                    }
                    else if (!string.IsNullOrWhiteSpace(extenderId))//Microsoft Extender fields
                    {
                        result += GetSmartListBuilderExtenderTableSql(extenderType, extenderId, smartlistId, tableNumber);
                    }
                    else //Single standard GP Table
                    {
                        result += tablePhysicalName + tableName;
                    }
                }
                else//TABLE TO LINK WITH GP TABLE
                {
                    // Link_Method 1 gives an inner join, and every other value gives a left join.
                    if (linkMethod == 1)
                    {
                        result += " inner ";
                    }
                    else
                    {
                        result += " left ";
                    }
                    if (IsMatchedTable(smartlistId, tableNumber))//Matched table
                    {
                        result += string.Format("join {0} {1} on ", GetMatchedTableSql(smartlistId, tableNumber), tableName);
                    }
                    else if (!string.IsNullOrWhiteSpace(customSql))//Custom table
                    {
                        result += string.Format("join ({0}) {1} on ", customSql, tableName);
                    }
                    else if (!string.IsNullOrWhiteSpace(extenderId))//Any extender fields
                    {
                        result += string.Format("join {0} on ", GetSmartListBuilderExtenderTableSql(extenderType, extenderId, smartlistId, tableNumber));
                    }
                    else //Single standard GP Table
                    {
                        result += string.Format("join {0} {1} on ", tablePhysicalName, tableName);
                    }
                    // The on condition links this table's fields to those of T<Link_To_Table>.
                    result += GetSmartListBuilderTableLinkSql(smartlistId, tableNumber, linkTable);
                }
            }
            if (multicompany)
            {
                // For multicompany lists, every exact lowercase "select * from slb" in the text
                // gets the [<<COMPANY_ID>>] database placeholder put in front of slb.
                // string.Replace matches case-sensitively here.
                result = result.Replace("select * from slb", string.Format("select * from {0}..slb", "[<<COMPANY_ID>>]"));
            }
            return result;
        }

        /// <summary>
        /// Builds the on condition that joins T&lt;fromTableNumber&gt; to T&lt;toTableNumber&gt;
        /// from the SLB10300 field pairs of the from table. The pairs are taken in LNITMSEQ order
        /// and joined with and, and each side is resolved by GetLinkFieldPhysicalName. For example,
        /// table 2 linked to table 1 with one pair gives "T2.&lt;from column&gt; = T1.&lt;to
        /// column&gt;". The result is empty when there are no pairs.
        /// </summary>
        public string GetSmartListBuilderTableLinkSql(string smartlistId, short fromTableNumber, short toTableNumber)
        {
            //Load link method
            var query = "select rtrim(From_Field) as FromField, rtrim(To_Field) as ToField" +
                        " from {0}..SLB10300 where SmartList_ID = {1} and Table_Number = {2} order by LNITMSEQ";
            query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(smartlistId), fromTableNumber);
            var result = string.Empty;
            var firstQuery = true;
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(table);
            }

            foreach (DataRow row in table.Rows)
            {
                var fromField = row["FromField"].ToString().Trim();
                var toField = row["ToField"].ToString().Trim();

                if (firstQuery)
                {
                    firstQuery = false;
                }
                else
                {
                    result += " and ";
                }
                result += string.Format("T{0}.{1} = ", fromTableNumber, GetLinkFieldPhysicalName(smartlistId, fromTableNumber, fromField));
                result += string.Format("T{0}.{1}", toTableNumber, GetLinkFieldPhysicalName(smartlistId, toTableNumber, toField));
            }
            return result;
        }

        /// <summary>
        /// Resolves a Builder field's display name to SQL. It first tries the Smart Text expression
        /// in TXTFIELD, limited to its first 255 characters, and otherwise uses the physical column
        /// TBLPHYSNM. Both lookups match the name as given and also the name wrapped in single
        /// quotes. Either result is passed through AddBrackets.
        /// </summary>
        public string GetLinkFieldPhysicalName(string smartlistId, short tableNumber, string fieldName)
        {
            //Check for Smart Text
            var query = "select rtrim(substring(TXTFIELD,1,255)) as TXTFIELD from {0}..SLB10200 where SmartList_ID = {1}";
            query += " and Table_Number = {2} and (SmartList_Field_Name = {3} or SmartList_Field_Name = {4})";
            query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber,
                SqlHelper.FormatString(fieldName), SqlHelper.FormatString("'" + fieldName + "'"));

            var result = GetSqlStringValue(query, "TXTFIELD", string.Empty);
            if (string.IsNullOrWhiteSpace(result))
            {
                //Get from SmartList Builder table
                query = "select rtrim(TBLPHYSNM) as TBLPHYSNM from {0}..SLB10200 where SmartList_ID = {1}";
                query += " and Table_Number = {2} and (SmartList_Field_Name = {3} or SmartList_Field_Name = {4})";
                query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber,
                    SqlHelper.FormatString(fieldName), SqlHelper.FormatString("'" + fieldName + "'"));
                result = GetSqlStringValue(query, "TBLPHYSNM", string.Empty);
            }
            result = SqlHelper.AddBrackets(result);
            return result;
        }

        /// <summary>
        /// Only SmartList Builder lists have table names here. Table 0 is labeled "Calculated
        /// fields", and every other connector gets an empty string.
        /// </summary>
        public string GetTableName(int smartlistIndex, short tableNumber)
        {
            var result = string.Empty;
            if (_smartLists[smartlistIndex].Connector == Enums.ConnectorType.SmartListBuilder)
            {
                result = tableNumber == 0 ? "Calculated fields" : GetSmartListBuilderTableName(_smartLists[smartlistIndex].SmartlistId, tableNumber);
            }

            return result;
        }

        /// <summary>
        /// Reads TABLTECH for the table from SLB10100 and passes it through AddBrackets, with empty
        /// as the fallback.
        /// </summary>
        private string GetSmartListBuilderTableName(string smartlistId, short tableNumber)
        {
            var query = "select TABLTECH from {0}..SLB10100 where SmartList_ID = {1} and Table_Number = {2}";
            query = string.Format(query, SmartViewDatabase, SqlHelper.FormatString(smartlistId), tableNumber);
            return SqlHelper.AddBrackets(GetSqlStringValue(query, "TABLTECH", string.Empty));
        }

        #endregion

        #region TRIAL BALANCE

        /// <summary>
        /// Appends receivables aging periods from RM40201 to _receivablesAgingBuckets in INDEX1
        /// order, without clearing the list first. Rows with a zero end or a blank description are
        /// skipped.
        /// </summary>
        public void LoadReceivablesAgingBuckets()
        {
            var query = "select rtrim(RMPERDSC) as 'Description', RMPEREND as 'PeriodEnd' from RM40201 where RMPEREND <> 0 and RMPERDSC <> '' order by INDEX1";
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(table);
            }
            foreach (DataRow row in table.Rows)
            {
                var bucketName = row["Description"].ToString();
                // short.Parse throws if a period end does not fit in a short or is not numeric.
                var bucketEnd = short.Parse(row["PeriodEnd"].ToString());
                _receivablesAgingBuckets.Add(new AgingBucket(bucketName, bucketEnd));
            }
        }

        /// <summary>
        /// Appends payables aging periods from PM40101 in INDEX1 order, with ENDGPDYS as each
        /// bucket end. Only rows with blank descriptions are filtered out.
        /// </summary>
        public void LoadPayablesAgingBuckets()
        {
            const string query = "select rtrim(DSCRIPTN) as 'Description', ENDGPDYS as 'PeriodEnd' from PM40101 where DSCRIPTN <> '' order by INDEX1";
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(query, _dataConnection))
            {
                adapter.Fill(table);
            }
            foreach (DataRow row in table.Rows)
            {
                var bucketName = row["Description"].ToString();
                var bucketEnd = short.Parse(row["PeriodEnd"].ToString());
                _payablesAgingBuckets.Add(new AgingBucket(bucketName, bucketEnd));
            }
        }

        /// <summary>
        /// Returns the bucket ends in load order, which is the order passed to the TrialBalance SQL
        /// helpers together with the aging date.
        /// </summary>
        public List<short> GetReceivablesAgingBucketEnds()
        {
            return _receivablesAgingBuckets.Select(bucket => bucket.End).ToList();
        }

        public List<short> GetPayablesAgingBucketEnds()
        {
            return _payablesAgingBuckets.Select(bucket => bucket.End).ToList();
        }

        /// <summary>
        /// Payables use PM20000 for detail and PM00200 for header, receivables use RM20101 and
        /// RM00101, and any other list type gets an empty string.
        /// </summary>
        public string GetTrialBalanceTableName(Enums.ListType type, bool detail)
        {
            switch (type)
            {
                case Enums.ListType.PmTrialBalance:
                    return detail ? "PM20000" : "PM00200";
                case Enums.ListType.RmTrialBalance:
                    return detail ? "RM20101" : "RM00101";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the key column that qualifies the first selected column in both the header and
        /// detail queries for each ledger.
        /// </summary>
        public string GetTrialBalanceKeyField(Enums.ListType type)
        {
            switch (type)
            {
                case Enums.ListType.PmTrialBalance:
                    return "VENDORID";
                case Enums.ListType.RmTrialBalance:
                    return "CUSTNMBR";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Starts the header select with the header table's key field. It then adds the column of
        /// each entry in _sortItems, in list order, as its SqlScript aliased by ColumnName with
        /// single quotes doubled. Last, the TrialBalance aging part is appended for the ledger.
        /// </summary>
        public string GetHeaderTableSql(Enums.ListType type, DevExpress.XtraTreeList.TreeList headerColumns, DateTime agingDate)
        {
            var result = string.Format("select {0}.{1}", GetTrialBalanceTableName(type, false), GetTrialBalanceKeyField(type));
            foreach (var item in _sortItems)
            {
                var column = GetColumnFromIndex(item.Index);
                // Sort items whose index has no column are skipped, and they leave no gap in the
                // select list.
                if (column != null)
                {
                    result += string.Format(", {0} as '{1}'", column.SqlScript, (column.ColumnName ?? string.Empty).Replace("'", "''"));
                }
            }
            if (type == Enums.ListType.PmTrialBalance)
            {
                result += TrialBalance.GetPayablesHeaderTableSql(agingDate, GetPayablesAgingBucketEnds(), _useDueDateForAging);
            }
            else if (type == Enums.ListType.RmTrialBalance)
            {
                result += TrialBalance.GetReceivablesHeaderTableSql(agingDate, GetReceivablesAgingBucketEnds(), _useDueDateForAging);
            }
            return result;
        }

        /// <summary>
        /// Detail columns come from the checked nodes of detailColumns. LoadTrialBalanceColumns
        /// stores each node's column index in its Tag. The aging part then gets the two exclusion
        /// flags; only the receivables version receives excludeCredits.
        /// </summary>
        public string GetDetailTableSql(Enums.ListType type, DevExpress.XtraTreeList.TreeList detailColumns, DateTime agingDate, bool excludeFullyPaid, bool excludeCredits)
        {
            var result = string.Format("select {0}.{1}", GetTrialBalanceTableName(type, true), GetTrialBalanceKeyField(type));
            foreach (var node in detailColumns.Nodes.Cast<TreeListNode>().Where(node => node.CheckState == CheckState.Checked))
            {
                // Tag holds the int Index. It goes through ToString and int.Parse, so a node
                // without a Tag would throw.
                var column = GetColumnFromIndex(int.Parse(node.Tag.ToString()));
                if (column != null)
                {
                    result += string.Format(", {0} as '{1}'", column.SqlScript, (column.ColumnName ?? string.Empty).Replace("'", "''"));
                }
            }
            if (type == Enums.ListType.PmTrialBalance)
            {
                result += TrialBalance.GetPayablesDetailTableSql(agingDate, GetPayablesAgingBucketEnds(), _useDueDateForAging, excludeFullyPaid);
            }
            else if (type == Enums.ListType.RmTrialBalance)
            {
                result += TrialBalance.GetReceivablesDetailTableSql(agingDate, GetReceivablesAgingBucketEnds(), _useDueDateForAging, excludeFullyPaid, excludeCredits);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds both trees from _columns. Detail columns go to detailColumns and all others to
        /// headerColumns, each row holding the name, null and Default, with Tag set to the column
        /// index. Default columns start checked. Default header columns also get SortItems numbered
        /// 1, 2, 3 in catalog order, and these drive GetHeaderTableSql. _sortItems is appended to
        /// here and not cleared, which is why LoadPayablesTrialBalanceColumns clears it before
        /// calling.
        /// </summary>
        public void LoadTrialBalanceColumns(DevExpress.XtraTreeList.TreeList headerColumns, DevExpress.XtraTreeList.TreeList detailColumns)
        {
            var defaultSort = 1;

            headerColumns.Nodes.Clear();
            detailColumns.Nodes.Clear();
            foreach (var tColumn in _columns)
            {
                TreeListNode node;
                if (tColumn.Detail)
                {
                    node = detailColumns.Nodes.Add(new object[] { tColumn.ColumnName, null, tColumn.Default });
                }
                else
                {
                    node = headerColumns.Nodes.Add(new object[] { tColumn.ColumnName, null, tColumn.Default });
                    if (tColumn.Default)
                    {
                        _sortItems.Add(new SortItem(tColumn.Index, defaultSort, 0, 0));
                        defaultSort++;
                    }
                }
                node.Tag = tColumn.Index;
                if (tColumn.Default)
                {
                    node.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Defines the payables column catalog with contiguous indexes: vendor fields 0 to 4, then
        /// one header column per bucket, then the detail document columns, then one detail column
        /// per bucket. With 4 buckets, for example, the header buckets are 5 to 8, Control Number
        /// is 9, Writeoff Amount is 17 and the detail buckets are 18 to 21.
        /// </summary>
        public void LoadPayablesTrialBalanceColumns(DevExpress.XtraTreeList.TreeList headerColumns, DevExpress.XtraTreeList.TreeList detailColumns)
        {
            _columns.Clear();
            _sortItems.Clear();
            // GetPayablesSettings and the bucket load run only while no payables bucket is loaded,
            // so later calls reuse the cached buckets.
            if (_payablesAgingBuckets.Count == 0)
            {
                GetPayablesSettings();
                LoadPayablesAgingBuckets();
            }
            _columns.Add(new Column(0, "Vendor ID", "rtrim(PM00200.VENDORID)", (short)Column.DatatypeValue.Char, string.Empty, false, true));
            _columns.Add(new Column(1, "Vendor Name", "rtrim(PM00200.VENDNAME)", (short)Column.DatatypeValue.Char, string.Empty, false, true));
            _columns.Add(new Column(2, "Vendor Class", "rtrim(PM00200.VNDCLSID)", (short)Column.DatatypeValue.Char, string.Empty, false, true));
            _columns.Add(new Column(3, _payablesUserDefinedPrompts[0], "rtrim(PM00200.USERDEF1)", (short)Column.DatatypeValue.Char, string.Empty, false, false));
            _columns.Add(new Column(4, _payablesUserDefinedPrompts[1], "rtrim(PM00200.USERDEF2)", (short)Column.DatatypeValue.Char, string.Empty, false, false));
            // aging starts at 1 and ends one past the bucket count, and every index after the
            // header buckets is offset from that value.
            short aging = 1;
            foreach (var bucket in _payablesAgingBuckets)
            {
                // Each bucket column selects AgingBucket<n>, numbered from 1 in bucket order, with
                // isnull mapping missing amounts to 0.
                _columns.Add(new Column(4 + aging, bucket.Name, string.Format("isnull(AgingBucket{0}, 0)", aging), (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], false, true));
                aging++;
            }
            _columns.Add(new Column(4 + aging, "Control Number", "rtrim(VCHRNMBR)", (short)Column.DatatypeValue.Char, string.Empty, true, true));
            _columns.Add(new Column(5 + aging, "Document Type", TrialBalance.GetPayablesDocumentTypeSql("DOCTYPE"), (short)Column.DatatypeValue.Char, string.Empty, true, true));
            _columns.Add(new Column(6 + aging, "Document Number", "rtrim(DOCNUMBR)", (short)Column.DatatypeValue.Char, string.Empty, true, true));
            _columns.Add(new Column(7 + aging, "Document Date", "DOCDATE", (short)Column.DatatypeValue.Date, string.Empty, true, true));
            _columns.Add(new Column(8 + aging, "Due Date", "DUEDATE", (short)Column.DatatypeValue.Date, string.Empty, true, true));
            _columns.Add(new Column(9 + aging, "Document Amount", "CURTRXAM", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, true));
            _columns.Add(new Column(10 + aging, "Discount Date", "DISCDATE", (short)Column.DatatypeValue.Date, string.Empty, true, true));
            _columns.Add(new Column(11 + aging, "Discount Available", "DISCAMNT", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, true));
            _columns.Add(new Column(12 + aging, "Writeoff Amount", "WROFAMNT", (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, false));
            // col restarts at 1, so the detail bucket columns reuse the names AgingBucket1 and up
            // but take indexes after Writeoff Amount.
            short col = 1;
            foreach (var bucket in _payablesAgingBuckets)
            {
                _columns.Add(new Column(12 + aging + col, bucket.Name, string.Format("isnull(AgingBucket{0}, 0)", col), (short)Column.DatatypeValue.Currency, CurrencyThousandsFormats[DefaultDecimals], true, true));
                col++;
            }
            // Runs last, once _columns is complete, to fill both trees and the default sort items.
            LoadTrialBalanceColumns(headerColumns, detailColumns);
        }

        #endregion
    }
}
