/*
 * Produces SQL text for Extender SmartLists: the list of SmartLists a user may see, the EXT01 data
 * table and value column for a field, and the items of an Extender list. GetSmartListSql reads
 * EXT20210 without a database prefix, so it runs against the connection's current database. The
 * security tables are read from the SmartView database passed in.
 */
using System;
using SmartView;

namespace SmartView.Connectors
{
    // Used to build and run extender SmartLists
    internal class ExtenderConnector
    {
        #region Public Methods

        public static string GetSmartListSql(Enums.SecurityType userSecurityType, string userId, string rolesUserId,
                                             string securityRole, short currentCompanyNumber, bool isPowerUser,
                                             string smartViewDatabase)
        // Get all SmartLists, based on the security role, user ID or company
        {
            string sqlText =
                "select rtrim(Extender_Form_ID) as SmartList_ID, rtrim(Extender_SmartList_Name) as SmartList_Name, rtrim(Extender_SmartList_Name) as Item_Name, Series_Number, PRODID as Product_Id, LNITMSEQ, 0 as Summary_SmartList, 0 as SmartList_Number, 0 as Company_Count";

            // Every Extender SmartList is reported with a favorite count of 1 and with zeros for
            // summary flag, number and company count.
            sqlText += ", 1 as Favorite_Count";

            sqlText += " from EXT20210";

            // The security filter is added only for other users. User security takes the roles of
            // the user itself, as linked user security takes those of the linked user.
            if (!isPowerUser && userId != "sa")
            {
                // Each SmartList number plus a fixed offset is matched against the SECURITYID
                // values of SY10700 rows with DICTID 1493 and SECRESTYPE 1000.
                sqlText += " where Extender_SmartList_Num + 203620352 in (";

                sqlText += "select SECURITYID from {0}..SY10700 where DICTID = 1493 and SECRESTYPE = 1000 ";

                switch (userSecurityType)
                {
                    case Enums.SecurityType.User:
                    case Enums.SecurityType.LinkedUser:
                        sqlText += "and SECURITYTASKID in (select SECURITYTASKID from {0}..SY10600 where SECURITYROLEID in ";
                        // Roles are looked up for rolesUserId in currentCompanyNumber only.
                        sqlText += "(select SECURITYROLEID from {0}..SY10500 where USERID = {1} and CMPANYID = {2})))";
                        break;

                    case Enums.SecurityType.Role:
                        sqlText += "and SECURITYTASKID in (select SECURITYTASKID from {0}..SY10600 where SECURITYROLEID = {3}))";
                        break;
                }
            }

            // The placeholders are {0} for the database, {1} and {3} for the quoted user id and
            // role from SqlHelper.FormatString, and {2} for the company number. Without a filter
            // these arguments are simply unused.
            sqlText = String.Format(sqlText, new object[] 
                { 
                    smartViewDatabase, 
                    Classes.SqlHelper.FormatString(rolesUserId), 
                    currentCompanyNumber,
                    Classes.SqlHelper.FormatString(securityRole)
                });

            return sqlText;
        }

        /// <summary>
        /// For example, extenderType 2, a date field and detailField true give "EXT01212" and
        /// dataField "DATE1". The last digit is 4 for time, 2 for date, 3 for the numeric-like
        /// types and 1 for everything else, which uses the STRGA255 text column.
        /// </summary>
        public static string GetDataTable(Int16 extenderType, Int16 fieldType, bool detailField, out string dataField)
        // Calculate the EXT01 table, based on the Extender type and field type
        {
            Int16 suffix = 0;

            if (detailField)
                suffix = 1;

            switch (fieldType)
            {
                case Constants.ExtenderFieldTypeTime:
                    dataField = "TIME1";
                    return String.Format("EXT01{0}{1}{2}", extenderType, suffix, 4);
                case Constants.ExtenderFieldTypeDate:
                    dataField = "DATE1";
                    return String.Format("EXT01{0}{1}{2}", extenderType, suffix, 2);
                case Constants.ExtenderFieldTypeCurrency:
                case Constants.ExtenderFieldTypeNumber:
                case Constants.ExtenderFieldTypeList:
                case Constants.ExtenderFieldTypeCheckbox:
                case Constants.ExtenderFieldTypePercentage:
                case Constants.ExtenderFieldTypeQuantity:
                case Constants.ExtenderFieldTypeAccount:
                    dataField = "TOTAL";
                    return String.Format("EXT01{0}{1}{2}", extenderType, suffix, 3);
                default:
                    dataField = "STRGA255";
                    return String.Format("EXT01{0}{1}{2}", extenderType, suffix, 1);
            }
        }

        public static string GetListItemSql(int listId)
        {
            return String.Format("select Extender_List_Item_ID as List_Item, rtrim(STRNG132) as List_Value from EXT20021 where Extender_List_ID = {0}", listId);
        }

        #endregion
    }
}
