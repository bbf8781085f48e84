/*
 * Produces SQL text for SmartList Builder SmartLists, reading tables from the SmartView database
 * named by the caller. The queries cover the SmartLists a user may see with their company and
 * favorite counts, column definitions with any saved favorite layout, list items, fixed
 * restrictions and their values, an existence count and the fields marked for grouping. Ids and
 * names go through SqlHelper.FormatString before being placed in the text, while numbers are
 * placed as they are.
 */
using System;
using SmartView;

namespace SmartView.Connectors
{
    // Used to build and run native SmartLists
    internal class SmartListBuilderConnector
    {
        #region Public Methods

        public static string GetSmartListSql(Enums.SecurityType userSecurityType, string userId, string rolesUserId, 
                                             string securityRole, short currentCompanyNumber, bool isPowerUser, 
                                             string smartViewDatabase)
        // Get all SmartLists, based on the security role, user ID or company
        {
            string sqlText =
                "select rtrim(SLB10000.SmartList_ID) as SmartList_Id, rtrim(SLB10000.SmartList_Name) as SmartList_Name, rtrim(SLB10000.SmartList_Item_Name) as Item_Name, SLB10000.Series_Number, SLB10000.PRODID as Product_Id, SLB10000.SmartList_Number, ";
                // Company_Count and Favorite_Count default to 0 for SmartLists with no rows in
                // SLB11800 or SV00100.
                sqlText += "Summary_SmartList_CB as Summary_SmartList, isnull(A.CompanyCount, 0) as Company_Count, isnull(B.Favorite_Count, 0) as Favorite_Count";

            sqlText += " from {0}..SLB10000 ";
            // A counts SLB11800 company rows per SmartList and B counts SV00100 favorites;
            // grouping first keeps the outer query at one row per SmartList.
            sqlText += "left join (select SmartList_ID, count(CMPANYID) as CompanyCount from {0}..SLB11800 group by SmartList_ID) A on A.SmartList_ID = SLB10000.SmartList_ID ";
            sqlText += "left join (select SmartList_ID, count(*) as Favorite_Count from {0}..SV00100 group by SmartList_ID) B on SLB10000.SmartList_ID = B.SmartList_ID ";

            // SV90000 is left joined so SmartLists without a row there still appear; its enabled
            // flag is tested at the end.
            sqlText += "LEFT JOIN {0}..SV90000 on SV90000.SmartList_ID = SLB10000.SmartList_ID  ";

            if (!isPowerUser && userId != "sa")
            {
                // This is the same security check as for Extender SmartLists, but with a different
                // fixed offset added to SmartList_Number before matching SECURITYID.
                sqlText += " where SLB10000.SmartList_Number + 251002880 in (";

                sqlText += "select SECURITYID from {0}..SY10700 where DICTID = 1493 and SECRESTYPE = 1000 ";

                switch (userSecurityType)
                {
                    case Enums.SecurityType.User:
                    case Enums.SecurityType.LinkedUser:
                        sqlText += "and SECURITYTASKID in (select SECURITYTASKID from {0}..SY10600 where SECURITYROLEID in ";
                        // Roles are taken for rolesUserId in currentCompanyNumber; the Role case
                        // uses the single securityRole instead.
                        sqlText += "(select SECURITYROLEID from {0}..SY10500 where USERID = {1} and CMPANYID = {2})))";
                        break;

                    case Enums.SecurityType.Role:
                        sqlText += "and SECURITYTASKID in (select SECURITYTASKID from {0}..SY10600 where SECURITYROLEID = {3}))";
                        break;
                }
            }

            // Keeps SmartLists whose SV90000 flag is 1 or whose flag is NULL, which includes those
            // with no SV90000 row.
            sqlText += " AND (SV90000.SmartList_Enabled = 1 or SV90000.SmartList_Enabled is NULL) ";

            // Uses the same four placeholders as the Extender query.
            sqlText = String.Format(sqlText, new object[] 
                { 
                    smartViewDatabase,
                    Classes.SqlHelper.FormatString(rolesUserId),
                    currentCompanyNumber,
                    Classes.SqlHelper.FormatString(securityRole)
                });

            return sqlText;
        }

        public static string GetListItemSql(string smartViewDatabase, string smartListId, Int16 tableNumber, int fieldNumber)
        {
            // Items are filtered on SmartList, table number and field number; List_Item is the
            // line sequence.
            return String.Format("select LNITMSEQ as List_Item, rtrim(STRGA255) as List_Value from {0}..SLB10700" +
                        " where SmartList_ID = {1} and Table_Number = {2} and Field_Number = {3}",
                        new object[] {
                                smartViewDatabase, 
                                Classes.SqlHelper.FormatString(smartListId), 
                                tableNumber,
                                fieldNumber
                            });
        }

        /// <summary>
        /// Returns one row per displayed field with its format settings and, through SLB10100, its
        /// table's physical name and database. Fields without a table row get empty strings.
        /// </summary>
        public static string GetColumnSql(string smartViewDatabase, string smartListId, int favoriteNumber, int gpVersion)
        // Get the definition of the SmartList columns
        {
            string sqlText = "select SLB10200.Table_Number, SLB10200.Field_Number, rtrim(SmartList_Display_Name) as SmartList_Display_Name, rtrim(SLB10200.TBLPHYSNM) as Field_Physical_Name,";
            sqlText += " SLB10200.TXTFIELD, FIELDTYPE as Field_Type, Default_Display, Show_Currency_Symbol, Show_Percentage_Symbol, Show_Thousands_Separator, Summary_Method, Display_As_Account,";
            // Decimal_Places is DECPLCUR minus one, e.g. a stored 3 becomes 2.
            sqlText += " DECPLCUR - 1 as Decimal_Places, SLB_Field_String_Format as String_Format, rtrim(String_Mask) as String_Mask, Display_As_Negative, Display_As_Note, Negative_Table, Negative_Field,";
            sqlText += " isnull(SLB10100.TBLPHYSNM, '') as Table_Name, isnull(SQL_Database_Name, '') as SQL_Database_Name, isnull(SLB10100.TXTFIELD, '') as TXTFIELD, Display_Blank_Dates";

            // Favorite 0 means no saved layout, so the layout columns are constants: -1 for
            // Column_Number and Sort_Column, and 0 for sort order and summaries.
            if (favoriteNumber == 0)
            {
                sqlText += ", -1 as Column_Number, -1 as Sort_Column, 0 as Sort_Order, 0 as Footer_Summary, 0 as Group_Summary from {0}..SLB10200";

                sqlText += " left join {0}..SLB10100 on SLB10200.SmartList_ID = SLB10100.SmartList_ID and SLB10200.Table_Number = SLB10100.Table_Number ";

                sqlText += " where SLB10200.SmartList_ID = {1} and Display_Field = 1 ";
            }
            else
            {
                // For a favorite, the SV00101 rows of that Favorite_Number give the layout; fields
                // it does not list get the same -1 and 0 defaults through isnull.
                sqlText += ", isnull(A.COLNUMBR, -1) as Column_Number, isnull(A.Sort_Column, -1) as Sort_Column, isnull(A.Sort_Order, 0) as Sort_Order,";
                sqlText += " isnull(A.Footer_Summary, 0) as Footer_Summary, isnull(A.Group_Summary, 0) as Group_Summary from {0}..SLB10200";

                sqlText += " left join {0}..SLB10100 on SLB10200.SmartList_ID = SLB10100.SmartList_ID and SLB10200.Table_Number = SLB10100.Table_Number";
                sqlText += " left join (select COLNUMBR, Sort_Column, Sort_Order, Footer_Summary, Group_Summary, Field_Number, Table_Number from {0}..SV00101";
                sqlText += " where Favorite_Number = {2}) A on SLB10200.Field_Number = A.Field_Number and SLB10200.Table_Number = A.Table_Number ";

                sqlText += " where SLB10200.SmartList_ID = {1} and Display_Field = 1 ";
            }

            // Versions above 11 sort by Column_Order; 11 and below sort by table and field number.
            if (gpVersion > 11)
                sqlText += "order by Column_Order";
            else
                sqlText += "order by Table_Number, Field_Number";

            // {2} appears only in the favorite branch; in the other branch it is unused.
            sqlText = String.Format(sqlText, smartViewDatabase, Classes.SqlHelper.FormatString(smartListId), favoriteNumber);

            return sqlText;
        }

        public static string GetFixedRestrictionSql(string smartViewDatabase, string smartListId, string linkedUserId)
        // Get the definition of the fixed restriction type and value
        {
            // Switches to the SmartView database with USE, declares the SmartList and
            // StaticVar.DataObject.SmartViewUser as variables, then unions three sets of
            // restrictions. Apply_Restriction_To 1 applies to everyone. Apply_Restriction_To 2
            // applies where an SLB11900 entry matches a SECURITYROLEID the user has in SV10000.
            // Apply_Restriction_To 3 applies where the entry names a user class whose SY01400
            // users appear as SECURITYROLEID for the user. The WHERE conditions on SV10000 discard
            // unmatched outer-join rows, so these joins act as inner joins. Because of union all,
            // a restriction reached through several roles appears more than once.
            return String.Format(
                "USE {0} " +
                "declare @smartlistid varchar(20) = {1} " +
                "declare @svuserid varchar(20) = {2} " +
                "SELECT Table_Number, Field_Number, Restriction_Type, LNITMSEQ AS Restriction_Number  " +
                "           FROM   SLB11200 WHERE  SmartList_ID = @smartlistid  AND ( Apply_Restriction_To = 1 ) " +
                "union all " +
                "SELECT SLB11200.Table_Number, SLB11200.Field_Number, SLB11200.Restriction_Type, SLB11200.LNITMSEQ AS Restriction_Number  " +
                "           FROM   SLB11200  " +
                "        left outer join SLB11900 on SLB11200.SmartList_ID = SLB11900.SmartList_ID and SLB11200.LNITMSEQ = SLB11900.LNITMSEQ  " +
                "        left outer join SV10000 on SLB11900.USERID = SV10000.SECURITYROLEID " +
                "        WHERE  SLB11200.SmartList_ID = @smartlistid and SV10000.USERID  = @svuserid and SLB11200.Apply_Restriction_To = 2 and SV10000.External_Security_Type = 1  " +
                "union all " +
                "SELECT SLB11200.Table_Number, SLB11200.Field_Number, SLB11200.Restriction_Type, SLB11200.LNITMSEQ AS Restriction_Number  " +
                "          FROM  SLB11200  " +
                "        left outer join SLB11900 on SLB11200.SmartList_ID = SLB11900.SmartList_ID and SLB11200.LNITMSEQ = SLB11900.LNITMSEQ  " +
                "        left outer join SY40400  on SLB11900.USERID = SY40400.USRCLASS  " +
                "        left outer join SY01400 on SY01400.USRCLASS = SY40400.USRCLASS  " +
                "        left outer join SV10000 on SV10000.SECURITYROLEID = SY01400.USERID  " +
                "        WHERE  SLB11200.SmartList_ID = @smartlistid  and SV10000.USERID  = @svuserid and SLB11200.Apply_Restriction_To = 3 and SV10000.External_Security_Type = 1  " +
                "ORDER  BY LNITMSEQ  ",
                smartViewDatabase,
                Classes.SqlHelper.FormatString(smartListId),
                Classes.SqlHelper.FormatString(StaticVar.DataObject.SmartViewUser)
            );
        }

        public static string GetFixedRestrictionValueSql(string smartViewDatabase, string smartListId, int restrictionNumber)
        // Get the definition of the fixed restriction values
        {
            // Returns every value row of one restriction, ordered by Value_Number, with the text,
            // amount, date and time ranges side by side.
            return String.Format("select rtrim(STRGA255) as STRGA255, rtrim(STRGB255) as STRGB255, From_Amount, To_Amount, STRTDATE, ENDDATE, STRTTIME, ENDTIME" +
                        " from {0}..SLB11300 where SmartList_ID = {1} and LNITMSEQ = {2}" +
                        " order by Value_Number",
                        smartViewDatabase, Classes.SqlHelper.FormatString(smartListId), restrictionNumber);
        }

        public static string GetSmartListExistsSql(string smartViewDatabase, string smartListId)
        {
            // Returns a single SmartList_Count row, which is 0 when the id is not in SLB10000.
            return String.Format("select count(*) as SmartList_Count from {0}..SLB10000 where SmartList_ID = {1}",
                        smartViewDatabase, Classes.SqlHelper.FormatString(smartListId));
        }

        public static string GetGroupByFieldsSql(string smartViewDatabase, string smartListId)
        {
            // Picks displayed fields with Summary_Method = 1; the inner join drops fields whose
            // table has no SLB10100 row.
            return String.Format("select" +
                        " SLB10200.FIELDTYPE, SLB10200.Date_Display_Option, SLB10200.Table_Number, SLB10200.Field_Number, SLB10100.External_Table, SLB10200.SmartList_Field_Name " +
                        "from {0}..SLB10200 inner join {0}..SLB10100 on SLB10200.SmartList_ID = SLB10100.SmartList_ID and SLB10200.Table_Number = SLB10100.Table_Number " +
                        "where Summary_Method = 1 and Display_Field = 1 and SLB10200.SmartList_ID = {1}",
                        smartViewDatabase, Classes.SqlHelper.FormatString(smartListId));
        }

        #endregion
    }
}
