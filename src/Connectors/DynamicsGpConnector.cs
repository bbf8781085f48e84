/*
 * Turns numeric identifiers from a Dynamics GP installation into display text and builds the SQL
 * Server text used to read SmartList catalogs, column layouts, list values, currency settings,
 * company access and the table sources behind each list. Every member is static and stateless.
 * Only GetSeriesName runs a query itself, through StaticVar.DataObject; the other builders return
 * SQL text for the caller to run. GetStatusList, GetStatusView and GetDynamicsTableSql work
 * together: a status list describes which document states a list offers, a boolean array over
 * those states picks a database view, and GetDynamicsTableSql puts that view into its "from"
 * clause. The per-module table builders return only a " from ..." fragment, so a select list has
 * to be placed in front of it.
 */
using System;
using SmartView.Classes;
using System.Collections.Generic;
using System.Linq;

namespace SmartView.Connectors
{
	/// <summary>
	/// Holds no fields; each method works only from its arguments, the Constants values and, in two
	/// places, configuration or StaticVar.DataObject.
	/// </summary>
	class DynamicsGpConnector
	{
		#region Public Static

		/// <summary>
		/// Looks up a display name for a product id. Known ids are matched by the switch below, and
		/// any other id falls back to configuration, then to the id itself. For example, an id of
		/// 9999 with no setting for the key "9999" returns "9999". A negative short is formatted
		/// with its minus sign, such as "-5", and takes the same fallback path.
		/// </summary>
		public static string GetProductName(short productId)
		{
			// Several ids share one name through stacked case labels, and a few names also appear
			// under separate cases. A caller that groups by the returned name can therefore merge
			// different ids.
			switch (productId)
			{
				case 131:
				case 315:
				case 446:
				case 642:
				case 739:
				case 769:
				case 1191:
				case 5216:
				case 5224:
				case 5902:
				case 5942:
				case 7284:
					return "WennSoft";
				case 3110:
				case 3111:
				case 3112:
				case 3116:
				case 3117:
				case 3119:
				case 3128:
				case 3129:
				case 3130:
				case 3131:
				case 3138:
				case 3139:
				case 3602:
				case 3603:
				case 4197:
				case 4205:
				case 4210:
				case 4211:
				case 4213:
				case 4214:
				case 4216:
				case 4225:
				case 4232:
				case 4233:
				case 5124:
				case 5126:
				case 5127:
				case 5128:
				case 5129:
				case 5130:
				case 5132:
				case 5133:
				case 5134:
				case 5135:
				case 5136:
				case 5138:
				case 5139:
				case 5153:
				case 5154:
				case 5169:
				case 5170:
				case 5171:
				case 5172:
				case 5552:
				case 5553:
				case 5907:
				case 5959:
					return "Binary Stream";
				case 200:
				case 1674:
					return "ChargeBack Processing";
				case 208:
					return "Municipal Series";
				case 258:
					return "Project Accounting";
				case 309:
					return "Fixed Assets";
				case 334:
					return "WennSoft Job Cost";
				case 335:
					return "WennSoft Service Management";
				case 346:
					return "Manufacturing";
				case 414:
					return "Human Resources";
				case 534:
				case 535:
					return "Construction Management";
				case 949:
					return "Field Service";
				case 1006:
					return "The EthoSeries";
				case 1037:
					return "Retail Point Of Sale";
				case 1042:
					return "Interfund Management";
				case 1045:
					return "Revenue Expense Deferrals";
				case 1152:
					return "Rehab Services & Vocational Payroll";
				case 1235:
					return "Safe Pay";
				case 1409:
					return "Lot Entry Enhancement";
				case 1428:
					return "Electronic Reconcile";
				case 1434:
					return "SOP Entry Enhancement";
				case 1493:
					return "SmartList";
				case 1518:
					return "Shipping Weight:SOP/POP Entry";
				case 1614:
					return "Production Control";
				case 1632:
					return "Cash Flow Management";
				case 1641:
					return "Lot Consolidation";
				case 1673:
					return "Enhanced Voucher Selection";
				case 1675:
					return "Oriental Rug Distribution";
				case 1676:
					return "GPA Features For A/P And AR";
				case 1677:
					return "Enhanced Voucher Selection";
				case 1678:
					return "Bar Code Labels";
				case 1680:
					return "Purchase Order Contracts";
				case 1681:
					return "Advanced Cash Application";
				case 1682:
					return "Find A Dealer";
				case 1683:
					return "Production Control";
				case 1838:
					return "Technical Service Tools";
				case 1878:
					return "Excel-Based Budgeting";
				case 1923:
					return "Serial Number Edit";
				case 1952:
					return "Enhanced Sales Order Entry";
				case 1978:
					return "Inventory Transaction Import";
				case 1979:
					return "AR/AP Document Link";
				case 1980:
					return "GL Segment Popup";
				case 1981:
					return "GL Trx Entry UI Changes";
				case 1982:
					return "AP Distribution Defaults";
				case 1999:
					return "Omni Price";
				case 2085:
					return "Automatic Customer IDs";
				case 2122:
					return "Freight Matrix";
				case 2147:
					return "Promotional Pricing";
				case 2150:
					return "Payment Document Management";
				case 2277:
					return "Purchase Order Enhancements";
				case 2293:
					return "Operations Core";
				case 2316:
					return "Matrix Inventory";
				case 2416:
					return "Control Account Management";
				case 2547:
					return "Enhanced Commitment Management";
				case 2569:
					return "Radio Beacon";
				case 2588:
					return "California DE 542";
				case 2676:
					return "Product Upgrade Utility";
				case 2704:
					return "Auditor";
				case 2788:
					return "Enhanced Intrastat";
				case 2877:
					return "SOP Price Level Roll-Down";
				case 2881:
					return "Budget Ledger";
				case 2992:
					return "CopierSeries";
				case 3096:
					return "VAT Daybook";
				case 3104:
					return "Advanced Security";
				case 3107:
					return "Extender";
				case 3114:
					return "Investments and Loan Management";
				case 3118:
					return "Property Site Manager and Budgeting";
				case 3121:
					return "Greenhouse Inventory Managemen";
				case 3122:
					return "Cash Basis Reporting";
				case 3123:
					return "DataSpy";
				case 3180:
					return "Analytical Accounting";
				case 3230:
					return "SOP Auto Invoice";
				case 3258:
					return "Encumbrance Management";
				case 3278:
					return "Report Scheduler";
				case 3417:
					return "Flexicoder";
				case 3575:
					return "SmartSort";
				case 3761:
				case 5988:
				case 5989:
				case 5994:
					return "WennSoft Equipment Management";
				case 3830:
					return "SmartList Builder";
				case 4067:
					return "ML Checks";
				case 4192:
					return "Trust Investment Management";
				case 4193:
					return "Cash Room Management";
				case 4195:
					return "Serial & Lot Number Manager";
				case 4198:
					return "Inter Company Inventory Manager";
				case 4206:
					return "Canning Management System";
				case 4217:
					return "Inventory Manager";
				case 4227:
					return "Trust Investment Management";
				case 4228:
					return "Cash Room Management";
				case 4421:
					return "Grant Management";
				case 4522:
					return "Payroll Integration to Payable";
				case 4551:
					return "SmartFill";
				case 4612:
					return "Advanced Go Tos";
				case 4700:
					return "SmartView";
				case 4933:
					return "Certification Manager";
				case 4955:
					return "Employee Health and Wellness";
				case 5125:
					return "Automated Billing";
				case 5131:
					return "Costs Security Manager";
				case 5137:
					return "Fuel Billing System";
				case 5140:
					return "Healthcare Materials Management";
				case 5144:
					return "Loans Manager";
				case 5147:
					return "Multi Entity Management";
				case 5148:
					return "National Accounts for Payables";
				case 5149:
					return "Payroll Check Reprint Manager";
				case 5150:
					return "Vendor Contract Pricing & Rebates";
				case 5151:
					return "Tower Manager";
				case 5185:
					return "Promotion Management";
				case 5186:
					return "Advanced Recurring Contract Billing";
				case 5188:
					return "Return Management";
				case 5206:
					return "Advanced GL Close";
				case 5242:
					return "HazMat";
				case 5261:
					return "Support Debugging Tool";
				case 5327:
					return "Auto Release Tool";
				case 5452:
					return "Property Site Management";
				case 5549:
					return "Materials Management for Healthcare";
				case 5551:
					return "Accounts Substitution Manager";
				case 5561:
					return "Advanced Revenue & Expense Deferrals";
				case 5597:
					return "HITB Report";
				case 6443:
					return "Dynamics GP Toolbox";
				case 6487:
					return "Consignment";
				case 6499:
					return "Dynamics Online Services";
				case 6831:
					return "Date Effective Tax Rates";
				case 6901:
					return "inSight for Dynamics GP";
				case 7131:
					return "Canadian Payroll";
				case 7193:
					return "Advanced EFT";
				case 7325:
					return "Credit Card Payments";
				case 1911:
					return "HRM Solution Series";
				default:

					// The setting key is the id in invariant-culture digits, so the key is the
					// same under every current culture. This lookup only runs for ids the switch
					// does not list, so a configured name can never override a listed one.
					var name = ConfigSettings.ReadSetting(productId.ToString(System.Globalization.CultureInfo.InvariantCulture));
					// A setting that is missing, empty or only whitespace counts as absent, and
					// the method then returns the numeric text.
					if (!string.IsNullOrWhiteSpace(name))
					{
						return name;
					}
					return productId.ToString(System.Globalization.CultureInfo.InvariantCulture);	
			}
		}

		/// <summary>
		/// Maps a series number to a display name. The seven series in Constants are matched first.
		/// Numbers from 100 to 32768 inclusive are looked up in the database, and anything else is
		/// reported as the "other" series name.
		/// </summary>
		public static string GetSeriesName(int seriesNumber)
		{
			switch (seriesNumber)
			{
				case Constants.SeriesFinancial:
					return Constants.SeriesFinancialName;
				case Constants.SeriesSales:
					return Constants.SeriesSalesName;
				case Constants.SeriesPurchasing:
					return Constants.SeriesPurchasingName;
				case Constants.SeriesInventory:
					return Constants.SeriesInventoryName;
				case Constants.SeriesPayroll:
					return Constants.SeriesPayrollName;
				case Constants.SeriesSystem:
					return Constants.SeriesSystemName;
				case Constants.SeriesCompany:
					return Constants.SeriesCompanyName;
				default:
					// Only this range reaches the database. For example, 50 or 40000 return
					// Constants.SeriesOtherName with no query, while 250 runs the lookup below.
					if (seriesNumber >= 100 && seriesNumber <= 32768)
					{
						// Builds a single batch that switches to the SmartView database, counts
						// the columns sys.columns reports for SLB12000 and reads Series_Name from
						// it only when that count is more than one. Otherwise the batch yields the
						// literal 'Other'. Checking first keeps a missing table from raising an
						// error in the select.
						var query = String.Empty;
						query += "use {0} ";
						query += "declare @count int = 0  ";
						query += "select  @count =  count(*) from sys.columns where Object_ID = Object_ID(N'SLB12000')   ";
						query += "if @count > 1 ";
						query += "begin ";
						query += "    select Series_Name from SLB12000 where Series_Number = {1} ";
						query += " end ";
						query += "else ";
						query += "begin ";
						query += "    select 'Other' as Series_Name ";
						query += "end  ";
						// {0} becomes the database name after "use" and {1} the series number.
						// Because the range check above admits only positive values, the number is
						// plain digits.
						query = String.Format(query, StaticVar.DataObject.SmartViewDatabase, seriesNumber.ToString());
						// Passes "Series_Name" as the column to read and Constants.SeriesOtherName
						// as the third argument. The returned text is trimmed at both ends, which
						// removes the padding of fixed-width character columns.
						return StaticVar.DataObject.GetSqlStringValue(query, "Series_Name", Constants.SeriesOtherName).Trim();
					}
					return Constants.SeriesOtherName;
			}
		}

		/// <summary>
		/// Builds the query that lists the SmartLists a user may open. It reads SV90000 and adds a
		/// favorite count from SV00100. When builderInstalled is true, it drops lists that have a
		/// row in SLB10000. It then limits the rows to the given products and to enabled lists and,
		/// except for power users and "sa", to lists granted through security tasks. Rows come back
		/// ordered by product and series.
		/// </summary>
		public static string GetSmartListSql(Enums.SecurityType userSecurityType, string userId, string rolesUserId, string securityRole, short currentCompanyNumber, bool isPowerUser, bool builderInstalled, string smartViewDatabase, List<short> installedProducts)
		{
			var query = "select SV90000.SmartList_ID as SmartList_Id, rtrim(SV90000.SmartList_Name) as SmartList_Name, rtrim(SV90000.SmartList_Name) as Item_Name";
			// Summary_SmartList and Company_Count are always 0 here, and Item_Name repeats the
			// trimmed list name. This keeps the result's column set fixed.
			query += "  , PRODID as Product_Id, Series_Number, SV90000.SmartList_Number, isnull(Favorite_Count, 0) as Favorite_Count, 0 as Summary_SmartList, 0 as Company_Count ";
			// The favorite counts come from a grouped subquery joined with a left join, so a list
			// with no favorites still appears, and isnull turns its missing count into 0.
			query += "from {0}..SV90000 left join (select SmartList_ID, count(*) as Favorite_Count from {0}..SV00100 group by SmartList_ID) B on SV90000.SmartList_ID = B.SmartList_ID ";
			if (builderInstalled)
			{
				// The SLB10000 key is built as '.' followed by PRODID * 32768 + SmartList_Number.
				// For example, product 1 and list 2 give 32770, so the key is ".32770".
				// Convert(char, ...) pads the text to 30 characters, and SQL Server's equality
				// comparison ignores trailing spaces, so the padded key still matches.
				query += "left join (select SmartList_ID, count(*) as Modified_SmartList from {0}..SLB10000 group by SmartList_ID) A ON ('.' + Convert(char,SV90000.PRODID * 32768 + SV90000.SmartList_Number)) = A.SmartList_ID ";
				// Keeps only rows with no SLB10000 match. The trailing "and " expects the product
				// condition appended next.
				query += "where A.Modified_SmartList is null and ";
			}
			else
			{
				// Opens the where clause without a builder condition, so both branches leave the
				// text ready for the same product condition.
				query += "where ";
			}
			// An empty product list excludes only PRODID 3830 and keeps every other product. A
			// non-empty list restricts rows to exactly those ids; for example, [0, 309] yields
			// "PRODID in (0,309)". Duplicate ids in the list are harmless inside "in".
			if (installedProducts.Count == 0)
			{
				query += "PRODID <> 3830";
			}
			else
			{
				query += "PRODID in (" + string.Join(",", installedProducts) + ")";
			}
			// A NULL SmartList_Enabled is treated the same as enabled.
			query += " AND (SV90000.SmartList_Enabled = 1 or SV90000.SmartList_Enabled is NULL) ";
			// Power users and the login "sa" skip the security clause entirely and see every list
			// that passed the filters above. The string comparison with "sa" is ordinal, so it is
			// case-sensitive.
			if ((isPowerUser == false) & (userId != "sa"))
			{
				// The security key here uses a 65536 multiplier, unlike the 32768 in the builder
				// join. For example, product 1 and list 2 must appear as SECURITYID 65538 in
				// SY10700, filtered to DICTID 1493 and SECRESTYPE 1000.
				query += "and PRODID * 65536 + SV90000.SmartList_Number in (";
				query += "select SECURITYID from {0}..SY10700 where DICTID = 1493 and SECRESTYPE = 1000 ";
				switch (userSecurityType)
				{
						// The role lookup uses rolesUserId as {1}, not userId. userId only decides
						// whether the "sa" bypass applies.
						case Enums.SecurityType.User:
						case Enums.SecurityType.LinkedUser:
							query += "and SECURITYTASKID in (select SECURITYTASKID from {0}..SY10600 where SECURITYROLEID in ";
							// A linked user gets access through every role assigned to it in the
							// current company, and a user with user security through its own. This
							// branch closes both subqueries and the outer "in" list.
							query += "(select SECURITYROLEID from {0}..SY10500 where USERID = {1} and CMPANYID = {2})))";
							break;
						case Enums.SecurityType.Role:
							// Role security matches the single role passed as {3}. The two closing
							// parentheses end the task subquery and the outer "in" list opened
							// above.
							query += "and SECURITYTASKID in (select SECURITYTASKID from {0}..SY10600 where SECURITYROLEID = {3}))";
							break;
				}
			}
			// The sort is appended after every filter, so it always closes the statement.
			query += " order by PRODID, Series_Number";
			// The placeholders are {0} the SmartView database, {1} the user whose roles apply, {2} the
			// company number and {3} the role, each quoted by FormatString. Any literal brace
			// added to the query text would break string.Format.
			query = string.Format(query, smartViewDatabase, rolesUserId.FormatString(), currentCompanyNumber, securityRole.FormatString());
			return query;
		}

		/// <summary>
		/// Builds the column query for one SmartList. With favoriteNumber 0 it returns every
		/// enabled field with neutral layout values. Any other number overlays the saved layout
		/// from SV00101 for that favorite.
		/// </summary>
		public static string GetColumnSql(string smartViewDatabase, string smartListId, int favoriteNumber)
		{
			var query = "select SV90100.Field_Number, rtrim(SV90100.Field_Display_Name) as Field_Display_Name, SV90100.Default_Field, SV90100.FIELDTYPE as Field_Type, ";
			query += "rtrim(SV90100.Field_Physical_Name) as Field_Physical_Name, SV90100.List_ID, SV90100.PRODID as Product_Id";
			if (favoriteNumber == 0)
			{
				// Fields get -1 for Column_Number and Sort_Column and 0 for the order and summary
				// flags, and they are returned in Field_Number order.
				query += ", -1 as Column_Number, -1 as Sort_Column, 0 as Sort_Order, 0 as Footer_Summary, 0 as Group_Summary from {0}..SV90100 ";
				query += "where SmartList_ID = {1} and Field_Enabled = 1 order by Field_Number";
			}
			else
			{
				// The layout is left-joined on Field_Number, so enabled fields missing from the
				// favorite still appear, with the same defaults as the no-favorite path.
				query += ", isnull(A.COLNUMBR, -1) as Column_Number, isnull(A.Sort_Column, -1) as Sort_Column, isnull(A.Sort_Order, 0) as Sort_Order,";
				query += " isnull(A.Footer_Summary, 0) as Footer_Summary, isnull(A.Group_Summary, 0) as Group_Summary from {0}..SV90100 ";
				query += " left join (select COLNUMBR, Sort_Column, Sort_Order, Footer_Summary, Group_Summary, Field_Number from {0}..SV00101";
				query += " where Favorite_Number = {2}) A on SV90100.Field_Number = A.Field_Number ";
				// Ordering by COLNUMBR uses the raw joined value, which is NULL for fields the
				// favorite does not include. SQL Server sorts NULLs first in ascending order, so
				// those fields come ahead of the saved columns.
				query += "where SmartList_ID = {1} and Field_Enabled = 1 order by COLNUMBR";
			}
			// When favoriteNumber is 0 the text has no {2}, and string.Format ignores the unused
			// argument.
			query = string.Format(query, smartViewDatabase, smartListId.FormatString(), favoriteNumber);
			return query;
		}

		/// <summary>
		/// Returns true only for the main dictionary product (Constants.DynamicsDict) with one of
		/// the eleven transaction or line lists below, and false for every other pair.
		/// GetStatusList also returns entries for Constants.GpSmartListAccountSummary, which does
		/// not appear in this switch.
		/// </summary>
		public static bool HasStatus(short productId, short smartListNumber)
		{
			if (productId == Constants.DynamicsDict)
			{
				switch (smartListNumber)
				{
					case Constants.GpSmartListSalesTrx:
					case Constants.GpSmartListPurchaseOrders:
					case Constants.GpSmartListReceivablesTrx:
					case Constants.GpSmartListPayablesTrx:
					case Constants.GpSmartListAccountTrx:
					case Constants.GpSmartListInventoryTrx:
					case Constants.GpSmartListSalesLineItems:
					case Constants.GpSmartListPurchaseLineItems:
					case Constants.GpSmartListBankTrx:
					case Constants.GpSmartListReceivingsTrx:
					case Constants.GpSmartListReceivingsLineItems:
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the values of one list-type field from SV90200, with LNITMSEQ as the item key
		/// and the value trimmed. listId is inserted as a number.
		/// </summary>
		public static string GetListItemSql(string smartViewDatabase, int listId)
		{
			return string.Format("select LNITMSEQ as List_Item, rtrim(List_Value) as List_Value from {0}..SV90200 where List_ID = {1}", smartViewDatabase, listId);
		}

		/// <summary>
		/// Returns a new list on each call, empty for other products or lists. The order of entries
		/// follows the suffixes GetStatusView uses for each array index. For account transactions,
		/// index 0 Work goes with _Work, 1 Open with _Open and 2 History with _Hist. A caller that
		/// builds the status array in this order gets the matching view.
		/// </summary>
		public static List<string> GetStatusList(short productId, short smartListNumber)
		{
			var newStatusList = new List<string>();
			if (productId == Constants.DynamicsDict)
			{
				switch (smartListNumber)
				{
					case Constants.GpSmartListSalesTrx:
					case Constants.GpSmartListPurchaseOrders:
					case Constants.GpSmartListInventoryTrx:
					case Constants.GpSmartListSalesLineItems:
					case Constants.GpSmartListPurchaseLineItems:
					case Constants.GpSmartListBankTrx:
						newStatusList.Add("Unposted");
						newStatusList.Add("Posted");
						break;
					// Receivables and payables have three states, so their status arrays need
					// three entries. GetStatusView reads index 2 for these lists.
					case Constants.GpSmartListReceivablesTrx:
					case Constants.GpSmartListPayablesTrx:
						newStatusList.Add("Unposted");
						newStatusList.Add("Posted");
						newStatusList.Add("History");
						break;
					case Constants.GpSmartListAccountTrx:
						newStatusList.Add("Work");
						newStatusList.Add("Open");
						newStatusList.Add("History");
						break;
					// Account summary has statuses, but GetStatusView has no case for it, so a
					// view lookup for this list returns an empty string.
					case Constants.GpSmartListAccountSummary:
						newStatusList.Add("Current");
						newStatusList.Add("History");
						break;
					case Constants.GpSmartListReceivingsTrx:
					case Constants.GpSmartListReceivingsLineItems:
						newStatusList.Add("Unposted");
						newStatusList.Add("Posted");
						break;
				}
			}
			return newStatusList;
		}

		/// <summary>
		/// Reads the symbol and placement settings from MC40200 in the SmartView database for the
		/// currency ids that FUNLCURR holds in the company database's MC40000. If MC40000 has
		/// several rows, several currency rows can come back.
		/// </summary>
		public static string GetCurrencyDetailsSql(string smartViewDatabase, string companyDatabase)
		{
			return String.Format("select rtrim(CRNCYSYM) as Currency_Symbol, CYSYMPLC as Currency_Symbol_Placement, INCLSPAC as Include_Space, " +
				"NEGSMPLC as Negative_Symbol_Placement, NEGSYMBL as Negative_Symbol, NGSMAMPC as Negative_Symbol_Amount_Placement, " +
				"DECSYMBL as Decimal_Symbol, THOUSSYM as Thousands_Symbol" +
					" from {0}..MC40200 where CURNCYID in (select FUNLCURR from {1}..MC40000)", smartViewDatabase, companyDatabase);
		}

		/// <summary>
		/// Lists the companies a user can reach. It joins SV10100 to SY01500 on CMPANYID, keeps
		/// rows with External_Access = 1 for that USERID, and trims the company and database names.
		/// </summary>
		public static string GetCompanyListSql(string smartViewDatabase, string userId)
		{
			return String.Format("select SV10100.CMPANYID as Company_Number, rtrim(SY01500.CMPNYNAM) as Company_Name, rtrim(SY01500.INTERID) as Database_Name, SV10100.Default_Company " +
				"from {0}..SV10100 SV10100 inner join {0}..SY01500 SY01500 " +
				"on SV10100.CMPANYID = SY01500.CMPANYID where External_Access = 1 and USERID = {1}", smartViewDatabase, userId.FormatString());
		}

		/// <summary>
		/// Returns a derived table with its own alias, for a caller to place after "left join".
		/// "aaNode" gives node assignments for one link type, "aaAccountClass" gives account
		/// classes and ignores linkType, and any other name gives an empty string. The table names
		/// are unqualified, so they resolve in whichever database the query runs against.
		/// </summary>
		public static string GetAnalyticalAccountingAdditionalFieldSql(string fieldName, short linkType)
		{
			switch (fieldName)
			{
				case "aaNode":
					// The derived table is aliased AAG00601, so join conditions such as
					// AAG00601.aaMstrID refer to this result rather than the base table. For
					// example, linkType 1 ends the text with "where AAG00600.aaLinkType = 1)
					// AAG00601 ".
					return "(select AAG00602.aaMstrID, AAG00800V.aaMasterID, AAG00601.aaNode from AAG00602 inner join AAG00601 on AAG00602.aaNodeID = AAG00601.aaNodeID " +
					"and AAG00602.aaTreeID = AAG00601.aaTreeID inner join AAG00600 on AAG00600.aaTreeID = AAG00601.aaTreeID " +
					"inner join AAG00800V on AAG00800V.aaMstrID = AAG00602.aaMstrID and AAG00600.aaLinkType = AAG00800V.aaLinkType " +
					String.Format("where AAG00600.aaLinkType = {0}) AAG00601 ", linkType);
				case "aaAccountClass":
					return "(select AAG00200.ACTINDX, AAG00201.aaAccountClass from AAG00201 inner join AAG00200 on AAG00201.aaAcctClassID = AAG00200.aaAcctClassID) AAG00201 ";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Picks the view for the first status only, using a three-entry array, so three-status
		/// lists are covered too. For example, the sales transaction list gives "svSOPTrx_Work" and
		/// the account transaction list gives "svGLTrx_Work". Lists without a status case give an
		/// empty string.
		/// </summary>
		public static string GetStatusTestView(short smartListNumber)
		{
			var status = new[] { true, false, false }; 
			return GetStatusView(smartListNumber, status);
		}

		/// <summary>
		/// Picks a view name from the flags in status. Two-state lists read indexes 0 and 1, and
		/// three-state lists read indexes 0 to 2, so the array must be at least that long. Combined
		/// flags are tested before single ones, so the most inclusive matching view wins. With
		/// every flag false, or with a list number outside the switch, the result is an empty
		/// string.
		/// </summary>
		public static string GetStatusView(short smartListNumber, bool[] status)
		{
			switch (smartListNumber)
			{
					case Constants.GpSmartListSalesTrx:
						if (status[0] && status[1])
							return "svSOPTrx";
						if (status[0])
							return "svSOPTrx_Work";
						if (status[1])
							return "svSOPTrx_Hist";
						break;
					case Constants.GpSmartListPurchaseOrders:
						if (status[0] && status[1])
							return "svPOPTrx";
						if (status[0])
							return "svPOPTrx_Work";
						if (status[1])
							return "svPOPTrx_Hist";
						break;
					case Constants.GpSmartListAccountTrx:
						if (status[0] && status[1] && status[2])
							return "svGLTrx";
						if (status[0] && status[1])
							return "svGLTrx_WorkOpen";
						if (status[0] && status[2])
							return "svGLTrx_WorkHist";
						if (status[1] && status[2])
							return "svGLTrx_OpenHist";
						if (status[0])
							return "svGLTrx_Work";
						if (status[1])
							return "svGLTrx_Open";
						if (status[2])
							return "svGLTrx_Hist";
						break;
					case Constants.GpSmartListBankTrx:
						if (status[0] && status[1])
							return "svBankTrx";
						if (status[0])
							return "svBankTrx_Work";
						if (status[1])
							return "svBankTrx_Hist";
						break;
					case Constants.GpSmartListInventoryTrx:
						if (status[0] && status[1])
							return "svIVTrx";
						if (status[0])
							return "svIVTrx_Work";
						if (status[1])
							return "svIVTrx_Hist";
						break;
					// For example, {false, true, true} skips the all-three and 0-with-1 tests and
					// matches the 1-with-2 test, returning "svPMTrx_OpenHist".
					case Constants.GpSmartListPayablesTrx:
						if (status[0] && status[1] && status[2])
							return "svPMTrx";
						if (status[0] && status[1])
							return "svPMTrx_WorkOpen";
						if (status[0] && status[2])
							return "svPMTrx_WorkHist";
						if (status[1] && status[2])
							return "svPMTrx_OpenHist";
						if (status[0])
							return "svPMTrx_Work";
						if (status[1])
							return "svPMTrx_Open";
						if (status[2])
							return "svPMTrx_Hist";
						break;
					case Constants.GpSmartListPurchaseLineItems:
						if (status[0] && status[1])
							return "svPOPLine";
						if (status[0])
							return "svPOPLine_Work";
						if (status[1])
							return "svPOPLine_Hist";
						break;
					case Constants.GpSmartListReceivablesTrx:
						if (status[0] && status[1] && status[2])
							return "svRMTrx";
						if (status[0] && status[1])
							return "svRMTrx_WorkOpen";
						if (status[0] && status[2])
							return "svRMTrx_WorkHist";
						if (status[1] && status[2])
							return "svRMTrx_OpenHist";
						if (status[0])
							return "svRMTrx_Work";
						if (status[1])
							return "svRMTrx_Open";
						if (status[2])
							return "svRMTrx_Hist";
						break;
					case Constants.GpSmartListReceivingsLineItems:
						if (status[0] && status[1])
							return "svReceivingLine";
						if (status[0])
							return "svReceivingLine_Work";
						if (status[1])
							return "svReceivingLine_Hist";
						break;
					case Constants.GpSmartListReceivingsTrx:
						if (status[0] && status[1])
							return "svReceivingTrx";
						if (status[0])
							return "svReceivingTrx_Work";
						if (status[1])
							return "svReceivingTrx_Hist";
						break;
					case Constants.GpSmartListSalesLineItems:
						if (status[0] && status[1])
							return "svSOPLine";
						if (status[0])
							return "svSOPLine_Work";
						if (status[1])
							return "svSOPLine_Hist";
						break;
			}
			// Reached both for list numbers without statuses and for status lists whose flags are
			// all false.
			return string.Empty;
		}

		/// <summary>
		/// Builds the " from ..." clause for a core Dynamics list and returns it with the status
		/// view already filled in. The view is chosen first, and the cases that read a transaction
		/// view start with "{0}" followed by a fixed alias. An unknown list number leaves only "
		/// from ".
		/// </summary>
		public static string GetDynamicsTableSql(short smartListNumber, bool addAnalyticalAccountingFields, bool[] status, string smartViewDatabase)
		{
			var query = " from ";
			var view = GetStatusView(smartListNumber, status);
			switch (smartListNumber)
			{
				case Constants.GpSmartListAccounts:
					// Every table carries the NOLOCK hint, so reads take no shared locks and can
					// see uncommitted rows.
					query += "GL00100 with (NOLOCK) inner join GL00105 with (NOLOCK) on GL00100.ACTINDX = GL00105.ACTINDX  ";
					if (addAnalyticalAccountingFields)
					{
						// Link types are fixed per master record: 1 for accounts, 2 for customers,
						// 3 for vendors, 4 for items and 5 for employees. The analytical joins are
						// added only for these five lists.
						query += string.Format("left join {0} on AAG00601.aaMstrID = GL00100.ACTINDX ", GetAnalyticalAccountingAdditionalFieldSql("aaNode", 1));
						query += string.Format("left join {0} on AAG00201.ACTINDX = GL00100.ACTINDX ", GetAnalyticalAccountingAdditionalFieldSql("aaAccountClass", 1));
					}
					break;
				case Constants.GpSmartListCustomers:
					query += "RM00101 with (NOLOCK) inner join RM00103 with (NOLOCK) on RM00101.CUSTNMBR = RM00103.CUSTNMBR ";
					if (addAnalyticalAccountingFields)
					{
						query += string.Format("left join {0} on AAG00601.aaMasterID = RM00101.CUSTNMBR", GetAnalyticalAccountingAdditionalFieldSql("aaNode", 2));
					}
					break;
				case Constants.GpSmartListVendors:
					query += "PM00200 with (NOLOCK) left join PM00201 with (NOLOCK) on PM00200.VENDORID = PM00201.VENDORID ";
					if (addAnalyticalAccountingFields)
					{
						query += string.Format("left join {0} on AAG00601.aaMasterID = PM00200.VENDORID", GetAnalyticalAccountingAdditionalFieldSql("aaNode", 3));
					}
					break;
				case Constants.GpSmartListItems:
					query += "IV00101 with (NOLOCK) left join IV00115 with (NOLOCK) on IV00101.ITEMNMBR = IV00115.ITEMNMBR ";
					if (addAnalyticalAccountingFields)
					{
						query += string.Format("left join {0} on AAG00601.aaMasterID = IV00101.ITEMNMBR", GetAnalyticalAccountingAdditionalFieldSql("aaNode", 4));
					}
					break;
				case Constants.GpSmartListEmployees:
					query += "UPR00100 with (NOLOCK) left join UPR00300 with (NOLOCK) on UPR00100.EMPLOYID = UPR00300.EMPLOYID ";
					query += "left join UPR00102 with (NOLOCK) on UPR00100.EMPLOYID = UPR00102.EMPLOYID and UPR00100.ADRSCODE = UPR00102.ADRSCODE ";
					if (addAnalyticalAccountingFields)
					{
						query += string.Format("left join {0} on AAG00601.aaMasterID = UPR00100.EMPLOYID", GetAnalyticalAccountingAdditionalFieldSql("aaNode", 5));
					}
					break;
				case Constants.GpSmartListSalesTrx:
					// The chosen view name goes in {0} and svSOPTrx is its alias, so every join
					// condition uses the alias whichever status view is read. For example, the
					// Work-only choice yields "svSOPTrx_Work svSOPTrx". With an empty view the
					// text becomes " from  svSOPTrx with (NOLOCK)", which reads the object named
					// by the alias itself.
					query += "{0} svSOPTrx with (NOLOCK) left join RM00101 with (NOLOCK) on svSOPTrx.CUSTNMBR = RM00101.CUSTNMBR ";
					query += " left join RM00103 with (NOLOCK) on svSOPTrx.CUSTNMBR = RM00103.CUSTNMBR ";
					query += " left join SOP10106 with (NOLOCK) on svSOPTrx.SOPNUMBE = SOP10106.SOPNUMBE and svSOPTrx.SOPTYPE = SOP10106.SOPTYPE ";
					query += " left join SOP10100 with (NOLOCK) on svSOPTrx.SOPNUMBE = SOP10100.SOPNUMBE and svSOPTrx.SOPTYPE = SOP10100.SOPTYPE ";
					break;
				case Constants.GpSmartListPurchaseOrders:
					query += "{0} svPOPTrx with (NOLOCK) left join PM00200 with (NOLOCK) on svPOPTrx.VENDORID = PM00200.VENDORID ";
					query += "left join PM00201 with (NOLOCK) on svPOPTrx.VENDORID = PM00201.VENDORID ";
					query += "left join RM00101 with (NOLOCK) on svPOPTrx.CUSTNMBR = RM00101.CUSTNMBR ";
					query += "left join RM00103 with (NOLOCK) on svPOPTrx.CUSTNMBR = RM00103.CUSTNMBR ";
					query += "left join POP10100 with (NOLOCK) on svPOPTrx.PONUMBER = POP10100.PONUMBER ";
					break;
				case Constants.GpSmartListReceivablesTrx:
					query += "{0} svRMTrx with (NOLOCK) inner join RM00101 with (NOLOCK) on svRMTrx.CUSTNMBR = RM00101.CUSTNMBR ";
					query += "left join RM00103 with (NOLOCK) on svRMTrx.CUSTNMBR = RM00103.CUSTNMBR ";
					// Currency and document detail come from four tables joined on RMDTYPAL and
					// DOCNUMBR. Each is a left join, so a transaction with no match in one of them
					// keeps its row with NULL columns.
					query += "left join MC020102 with (NOLOCK) on svRMTrx.RMDTYPAL = MC020102.RMDTYPAL and svRMTrx.DOCNUMBR = MC020102.DOCNUMBR ";
					query += "left join RM30101 with (NOLOCK) on svRMTrx.RMDTYPAL = RM30101.RMDTYPAL and svRMTrx.DOCNUMBR = RM30101.DOCNUMBR ";
					query += "left join RM20101 with (NOLOCK) on svRMTrx.RMDTYPAL = RM20101.RMDTYPAL and svRMTrx.DOCNUMBR = RM20101.DOCNUMBR ";
					query += "left join RM10301 with (NOLOCK) on svRMTrx.RMDTYPAL = RM10301.RMDTYPAL and svRMTrx.DOCNUMBR = RM10301.DOCNUMBR ";
					break;
				case Constants.GpSmartListPayablesTrx:
					query += "{0} svPMTrx with (NOLOCK) left join PM00200 with (NOLOCK) on svPMTrx.VENDORID = PM00200.VENDORID ";
					query += "left join PM00201 with (NOLOCK) on svPMTrx.VENDORID = PM00201.VENDORID ";
					query += "left join MC020103 with (NOLOCK) on svPMTrx.VCHRNMBR = MC020103.VCHRNMBR and svPMTrx.DOCTYPE = MC020103.DOCTYPE ";
					query += "left join PM10000 with (NOLOCK) on svPMTrx.VCHRNMBR = PM10000.VCHRNMBR and svPMTrx.DOCTYPE = PM10000.DOCTYPE ";
					query += "left join PM30200 with (NOLOCK) on svPMTrx.VCHRNMBR = PM30200.VCHRNMBR and svPMTrx.DOCTYPE = PM30200.DOCTYPE ";
					break;
				case Constants.GpSmartListPayrollTrx:
					query += "UPR10302 with (NOLOCK) inner join UPR00100 with (NOLOCK) on UPR10302.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00300 with (NOLOCK) on UPR00300.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00102 with (NOLOCK) on UPR00100.EMPLOYID = UPR00102.EMPLOYID and UPR00100.ADRSCODE = UPR00102.ADRSCODE";
					break;
				case Constants.GpSmartListItemQuantities:
					query += "IV00102 with (NOLOCK) inner join IV00101 with (NOLOCK) on IV00102.ITEMNMBR = IV00101.ITEMNMBR ";
					query += "left join IV00103 with (NOLOCK) on IV00102.ITEMNMBR = IV00103.ITEMNMBR and IV00102.PRIMVNDR = IV00103.VENDORID ";
					query += "left join PM00200 with (NOLOCK) on IV00103.VENDORID = PM00200.VENDORID ";
					query += "left join IV40201 with (NOLOCK) on IV40201.UOMSCHDL = IV00101.UOMSCHDL ";
					break;
				case Constants.GpSmartListAccountTrx:
					query += "{0} svGLTrx with (NOLOCK) inner join GL00100 with (NOLOCK) on svGLTrx.ACTINDX = GL00100.ACTINDX ";
					// The currency table is qualified with the SmartView database here, before the
					// final Format. At that point the only placeholder left for the later Format
					// is the {0} at the start of this case.
					query += string.Format("left join {0}..MC40200 MC40200 with (NOLOCK) on svGLTrx.CURNCYID = MC40200.CURNCYID ", smartViewDatabase);
					query += "left join GL10000 with (NOLOCK) on svGLTrx.JRNENTRY = GL10000.JRNENTRY ";
					query += "left join GL10001 with (NOLOCK) on svGLTrx.JRNENTRY = GL10001.JRNENTRY and svGLTrx.SQNCLINE = GL10001.SQNCLINE ";
					// History rows are matched by year as well as by entry and account, with
					// OPENYEAR on the view compared to HSTYEAR.
					query += "left join GL30000 with (NOLOCK) on svGLTrx.JRNENTRY = GL30000.JRNENTRY and svGLTrx.ACTINDX = GL30000.ACTINDX and svGLTrx.OPENYEAR = GL30000.HSTYEAR ";
					break;
				case Constants.GpSmartListAccountSummary:
					query += "svGLSum with (NOLOCK) inner join GL00100 with (NOLOCK) on svGLSum.ACTINDX = GL00100.ACTINDX";
					break;
				case Constants.GpSmartListMda:
					query += "DTA10200 with (NOLOCK) inner join DTA10100 with (NOLOCK) on ";
					query += "DTA10200.DTASERIES = DTA10100.DTASERIES and ";
					query += "DTA10200.ACTINDX = DTA10100.ACTINDX and ";
					query += "DTA10200.SEQNUMBR = DTA10100.SEQNUMBR and ";
					query += "DTA10200.GROUPID = DTA10100.GROUPID ";
					query += "AND DTA10200.DTAREF = DTA10100.DTAREF ";
					query += "inner join GL00100 with (NOLOCK) on DTA10200.ACTINDX = GL00100.ACTINDX ";
					break;
				case Constants.GpSmartListCustomerAddresses:
					query += "RM00102 with (NOLOCK) inner join RM00101 with (NOLOCK) on RM00102.CUSTNMBR = RM00101.CUSTNMBR ";
					// SY01200 is filtered to Master_Type 'CUS' inside the subquery, so only
					// customer address rows can join on Master_ID and ADRSCODE. The vendor case
					// below does the same with 'VEN'.
					query += "left join (select * from SY01200 with (NOLOCK) where Master_Type = 'CUS') SY01200 ";
					query += "on RM00102.CUSTNMBR = SY01200.Master_ID and RM00102.ADRSCODE = SY01200.ADRSCODE";
					break;
				case Constants.GpSmartListVendorAddresses:
					query += "PM00300 with (NOLOCK) inner join PM00200 with (NOLOCK) on PM00300.VENDORID = PM00200.VENDORID ";
					query += "left join (select * from SY01200 with (NOLOCK) where Master_Type = 'VEN') SY01200 ";
					query += "on PM00300.VENDORID = SY01200.Master_ID and PM00300.ADRSCODE = SY01200.ADRSCODE";
					break;
				case Constants.GpSmartListProspects:
					query += "SOP00200 with (NOLOCK) ";
					break;
				case Constants.GpSmartListPayrollHistTrx:
					query += "UPR30300 with (NOLOCK) inner join UPR00100 with (NOLOCK) on UPR30300.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00300 with (NOLOCK) on UPR00300.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00102 with (NOLOCK) on UPR00100.EMPLOYID = UPR00102.EMPLOYID and UPR00100.ADRSCODE = UPR00102.ADRSCODE";
					break;
				case Constants.GpSmartListInventoryTrx:
					query += "{0} svIVTrx with (NOLOCK) inner join IV00101 with (NOLOCK) on svIVTrx.ITEMNMBR = IV00101.ITEMNMBR ";
					query += "left join IV30300 with (NOLOCK) on svIVTrx.IVDOCTYP = IV30300.DOCTYPE and svIVTrx.DOCNUMBR = IV30300.DOCNUMBR and svIVTrx.LNSEQNBR = IV30300.LNSEQNBR ";
					query += "left join IV10001 with (NOLOCK) on svIVTrx.IVDOCTYP = IV10001.IVDOCTYP and svIVTrx.DOCNUMBR = IV10001.IVDOCNBR and svIVTrx.LNSEQNBR = IV10001.LNSEQNBR ";
					query += "left join IV30200 with (NOLOCK) on svIVTrx.IVDOCTYP = IV30200.IVDOCTYP and svIVTrx.DOCNUMBR = IV30200.DOCNUMBR  ";
					query += "left join IV10000 with (NOLOCK) on svIVTrx.IVDOCTYP = IV10000.IVDOCTYP and svIVTrx.DOCNUMBR = IV10000.IVDOCNBR  ";
					break;
				case Constants.GpSmartListSalesLineItems:
					// Only the line view varies with status. The header joins the fixed name
					// svSOPTrx and also matches on ASI_Document_Status, so a line joins only the
					// header with the same document status.
					query += "{0} svSOPLine with (NOLOCK) inner join svSOPTrx with (NOLOCK) on svSOPLine.SOPTYPE = svSOPTrx.SOPTYPE and svSOPLine.SOPNUMBE = svSOPTrx.SOPNUMBE and svSOPLine.ASI_Document_Status = svSOPTrx.ASI_Document_Status ";
					query += "inner join RM00101 with (NOLOCK) on svSOPTrx.CUSTNMBR = RM00101.CUSTNMBR ";
					query += "inner join RM00103 with (NOLOCK) on svSOPTrx.CUSTNMBR = RM00103.CUSTNMBR ";
					query += "left join IV00101 with (NOLOCK) on svSOPLine.ITEMNMBR = IV00101.ITEMNMBR ";
					query += "left join SOP10106 with (NOLOCK) on svSOPTrx.SOPTYPE = SOP10106.SOPTYPE and svSOPTrx.SOPNUMBE = SOP10106.SOPNUMBE ";
					query += "left join SOP10100 with (NOLOCK) on svSOPTrx.SOPTYPE = SOP10100.SOPTYPE and svSOPTrx.SOPNUMBE = SOP10100.SOPNUMBE ";
					query += "left join SOP30300 with (NOLOCK) on svSOPLine.SOPTYPE = SOP30300.SOPTYPE and svSOPLine.SOPNUMBE = SOP30300.SOPNUMBE and svSOPLine.LNITMSEQ = SOP30300.LNITMSEQ and svSOPLine.CMPNTSEQ = SOP30300.CMPNTSEQ ";
					query += "left join SOP10200 with (NOLOCK) on svSOPLine.SOPTYPE = SOP10200.SOPTYPE and svSOPLine.SOPNUMBE = SOP10200.SOPNUMBE and svSOPLine.LNITMSEQ = SOP10200.LNITMSEQ and svSOPLine.CMPNTSEQ = SOP10200.CMPNTSEQ ";
					break;
				case Constants.GpSmartListPurchaseLineItems:
					query += "{0} svPOPLine with (NOLOCK) left join PM00200 with (NOLOCK) on svPOPLine.VENDORID = PM00200.VENDORID ";
					query += "left join PM00201 with (NOLOCK) on svPOPLine.VENDORID = PM00201.VENDORID ";
					query += "left join IV00101 with (NOLOCK) on svPOPLine.ITEMNMBR = IV00101.ITEMNMBR ";
					query += "left join RM00101 with (NOLOCK) on svPOPLine.CUSTNMBR = RM00101.CUSTNMBR ";
					query += "left join RM00103 with (NOLOCK) on svPOPLine.CUSTNMBR = RM00103.CUSTNMBR ";
					query += "left join POP10100 with (NOLOCK) on svPOPLine.PONUMBER = POP10100.PONUMBER ";
					query += "left join POP10110 with (NOLOCK) on svPOPLine.PONUMBER = POP10110.PONUMBER and svPOPLine.ORD = POP10110.ORD ";
					query += "left join ASIV0002 with (NOLOCK) on svPOPLine.PONUMBER = ASIV0002.PONUMBER and svPOPLine.ORD = ASIV0002.ORD ";
					// POP10500 rows with Status = 1 are summed per PONUMBER and POLNENUM before
					// the join, so each purchase line meets at most one aggregate row instead of
					// one row per receipt.
					query += "left join (select PONUMBER, POLNENUM, SUM(QTYSHPPD) as QTYSHPPD, SUM(QTYINVCD) as QTYINVCD, SUM(QTYREJ) as QTYREJ, SUM(QTYRESERVED) as QTYRESERVED, ";
					query += "SUM(QTYINVRESERVE) as QTYINVRESERVE, SUM(QTYMATCH) as QTYMATCH, SUM(Total_Landed_Cost_Amount) as Total_Landed_Cost_Amount ";
					query += "from POP10500 where Status = 1 group by PONUMBER, POLNENUM) POP10500 on svPOPLine.PONUMBER = POP10500.PONUMBER and svPOPLine.ORD = POP10500.POLNENUM";
					break;
				case Constants.GpSmartListBankTrx:
					query += "{0} svBankTrx with (NOLOCK) left join CM20300 with (NOLOCK) on svBankTrx.CMRECNUM = CM20300.CMRECNUM ";
					query += "left join CM20200 with (NOLOCK) on svBankTrx.CMRECNUM = CM20200.CMRECNUM ";
					break;
				case Constants.GpSmartListVendorItems:
					query += "IV00103 with (NOLOCK) ";
					break;
				case Constants.GpSmartListCustomerItems:
					query += "SOP60300 with (NOLOCK) inner join RM00101 with (NOLOCK) on SOP60300.CUSTNMBR = RM00101.CUSTNMBR ";
					query += "inner join IV00101 with (NOLOCK) on SOP60300.ITEMNMBR = IV00101.ITEMNMBR ";
					query += "inner join RM00103 with (NOLOCK) on SOP60300.CUSTNMBR = RM00103.CUSTNMBR ";
					query += "left join SOP00300 with (NOLOCK) on SOP60300.CUSTNMBR = SOP00300.CUSTNMBR and SOP60300.ITEMNMBR = SOP00300.ITEMNMBR ";
					break;
				case Constants.GpSmartListReceivingsTrx:
					// Only the vendor table PM00201 is joined here, with no PM00200 join as in the
					// other purchasing cases.
					query += "{0} svReceivingTrx with (NOLOCK) left outer join PM00201 with (NOLOCK) on svReceivingTrx.VENDORID = PM00201.VENDORID ";
					query += "left join POP30300 with (NOLOCK) on svReceivingTrx.POPRCTNM = POP30300.POPRCTNM ";
					query += "left join POP10306 with (NOLOCK) on svReceivingTrx.POPRCTNM = POP10306.POPRCTNM ";
					break;
				case Constants.GpSmartListReceivingsLineItems:
					query += "{0} svReceivingLine with (NOLOCK) ";
					break;
				case Constants.GpSmartListTaxDetailTrx:
					query += "TX30000 with (NOLOCK) ";
					query += "inner join TX00201 with (NOLOCK) on TX30000.TAXDTLID = TX00201.TAXDTLID ";
					query += "left join GL00100 with (NOLOCK) on TX00201.ACTINDX = GL00100.ACTINDX ";
					query += "left join RM00101 with (NOLOCK) on TX30000.CustomerVendor_ID = RM00101.CUSTNMBR ";
					query += "left join PM00200 with (NOLOCK) on TX30000.CustomerVendor_ID = PM00200.VENDORID ";
					break;
				case Constants.GpSmartListLandedCosts:
					query += "IV41100 with (NOLOCK) ";
					break;
				case Constants.GpSmartListLandedCostGroups:
					query += "IV41102 with (NOLOCK) inner join IV41101 with (NOLOCK) on IV41102.Landed_Cost_Group_ID = IV41101.Landed_Cost_Group_ID ";
					query += "inner join IV41100 with (NOLOCK) on IV41102.Landed_Cost_ID = IV41100.Landed_Cost_ID ";
					break;
				case Constants.GpSmartListEmployeeSummary:
					query += "UPR00900 with (NOLOCK) left join UPR00901 with (NOLOCK) on UPR00900.EMPLOYID = UPR00901.EMPLOYID ";
					query += "inner join UPR00100 with (NOLOCK) on UPR00900.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00300 with (NOLOCK) on UPR00900.EMPLOYID = UPR00300.EMPLOYID ";
					break;
				case Constants.GpSmartListInventoryPurchaseReceipts:
					query += "IV10200 with (NOLOCK) ";
					break;
			}
			// Fills {0} with the status view in the cases that carry it. Cases without it pass
			// through unchanged, but any literal brace added to this text would make string.Format
			// throw.
			query = string.Format(query, view);
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for a field service list, or " from " alone for an
		/// unknown number. No placeholders are filled here, so the text is returned as built.
		/// </summary>
		public static string GetFieldServiceTableSql(short smartListNumber)
		{
			var query = " from ";
			switch (smartListNumber)
			{
				case Constants.FieldServiceSmartListFieldServiceCalls:
					// Equipment lines are filtered to EQPLINE = 1 before the join, so only those
					// lines supply SVC00202 columns and the equipment lookup. The history case
					// below repeats this pattern with SVC30202.
					query += "SVC00200 with (NOLOCK) left join (select * from SVC00202 with (NOLOCK) where EQPLINE = 1) SVC00202 ";
					query += "on SVC00200.SRVRECTYPE = SVC00202.SRVRECTYPE and SVC00200.CALLNBR = SVC00202.CALLNBR ";
					query += "left join SVC00300 with (NOLOCK) on SVC00202.EQUIPID = SVC00300.EQUIPID ";
					break;
				case Constants.FieldServiceSmartListEquipment:
					query += "SVC00300 with (NOLOCK) left join RM00101 with (NOLOCK) on SVC00300.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.FieldServiceSmartListContracts:
					query += "SVC00600 with (NOLOCK) left join RM00101 with (NOLOCK) on SVC00600.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.FieldServiceSmartListContractLines:
					query += "SVC00601 with (NOLOCK) left join RM00101 with (NOLOCK) on SVC00601.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.FieldServiceSmartListRmas:
					query += "SVC05000 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListRtvs:
					query += "SVC05600 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListWorkOrders:
					query += "SVC06100 with (NOLOCK) left join RM00101 with (NOLOCK) on SVC06100.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.FieldServiceSmartListHistFieldServiceCalls:
					query += "SVC30200 with (NOLOCK) left join (select * from SVC30202 with (NOLOCK) where EQPLINE = 1) SVC30202 ";
					query += "on SVC30200.SRVRECTYPE = SVC30202.SRVRECTYPE and SVC30200.CALLNBR = SVC30202.CALLNBR ";
					query += "left join SVC00300 with (NOLOCK) on SVC30202.EQUIPID = SVC00300.EQUIPID";
					break;
				case Constants.FieldServiceSmartListHistContracts:
					// Plain "join" is an inner join, so a history contract without a matching
					// RM00101 customer is left out. The open contracts case uses a left join and
					// keeps such rows.
					query += "SVC30600 with (NOLOCK) join RM00101 with (NOLOCK) on SVC30600.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.FieldServiceSmartListHistContractLines:
					query += "SVC30601 with (NOLOCK) left join RM00101 with (NOLOCK) on SVC30601.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.FieldServiceSmartListRmaLines:
					query += "SVC05200 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListHistRmas:
					query += "SVC35000 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListHistRmaLines:
					query += "SVC35200 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListHistRtvs:
					query += "SVC35600 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListRtvLines:
					query += "SVC05601 with (NOLOCK) ";
					break;
				case Constants.FieldServiceSmartListHistRtvLines:
					query += "SVC35601 with (NOLOCK) ";
					break;
			}
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for a project accounting list, or " from " alone for an
		/// unknown number. Billing has separate work, open and history tables (PA13100, PA23100 and
		/// PA33100), each left-joined to RM00101 on CUSTNMBR.
		/// </summary>
		public static string GetProjectAccountingTableSql(short smartListNumber)
		{
			var query = " from ";
			switch (smartListNumber)
			{
				case Constants.ProjectSmartListContracts:
					query += "PA01101 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListProjects:
					query += "PA01201 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListCostCategories:
					query += "PA01001 with (NOLOCK) left join PA41001 with (NOLOCK) on PA01001.PACOSTCATCLASID = PA41001.PACOSTCATCLASID";
					break;
				case Constants.ProjectSmartListEquipment:
					query += "PA00701 with (NOLOCK) left join PA40701 with (NOLOCK) on PA00701.PAEQUIPTCLSID = PA40701.PAEQUIPTCLSID";
					break;
				case Constants.ProjectSmartListMiscellaneous:
					query += "PA00801 with (NOLOCK) left join PA40801 with (NOLOCK) on PA00801.PAMISCCID = PA40801.PAMISCCID";
					break;
				case Constants.ProjectSmartListBillingCycle:
					query += "PA02000 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListEmployeeExpenseTrx:
					query += "PA10500 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListEquipmentLogTrx:
					query += "PA10100 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListIvTransferTrx:
					query += "PA10900 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListMiscLogTrx:
					query += "PA10200 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListTimesheetTrx:
					query += "PA10000 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListMiscLogHistTrx:
					query += "PA30300 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListEquipmentLogHistTrx:
					query += "PA30200 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListTimesheetHistTrx:
					query += "PA30100 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListIvTransferHistTrx:
					query += "PA30900 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListEmployeeExpenseHistTrx:
					query += "PA30500 with (NOLOCK) ";
					break;
				case Constants.ProjectSmartListBillingHistTrx:
					query += "PA33100 with (NOLOCK) left join RM00101 with (NOLOCK) on PA33100.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.ProjectSmartListBillingWorkTrx:
					query += "PA13100 with (NOLOCK) left join RM00101 with (NOLOCK) on PA13100.CUSTNMBR = RM00101.CUSTNMBR";
					break;
				case Constants.ProjectSmartListBillingOpenTrx:
					query += "PA23100 with (NOLOCK) left join RM00101 with (NOLOCK) on PA23100.CUSTNMBR = RM00101.CUSTNMBR";
					break;
			}
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for a fixed assets list, or " from " alone for an unknown
		/// number. The asset list left-joins its detail tables on ASSETINDEX, so assets missing any
		/// of them still appear. Books and purchases use inner joins and drop unmatched rows.
		/// </summary>
		public static string GetFixedAssetsTableSql(short smartListNumber)
		{
			var query = " from ";
			switch (smartListNumber)
			{
				case Constants.FixedAssetsSmartListAssets:
					query += "FA00100 with (NOLOCK) left join FA00400 with (NOLOCK) on FA00100.ASSETINDEX = FA00400.ASSETINDEX ";
					query += "left join FA00600 with (NOLOCK) on FA00100.ASSETINDEX = FA00600.ASSETINDEX ";
					query += "left join FA00500 with (NOLOCK) on FA00100.ASSETINDEX = FA00500.ASSETINDEX ";
					query += "left join FA41600 with (NOLOCK) on FA00500.LEASECOMPINDX = FA41600.LEASECOMPINDX ";
					query += "left join FA19900 with (NOLOCK) on FA00100.ASSETINDEX = FA19900.ASSETINDEX ";
					query += "left join FA41200 with (NOLOCK) on FA00600.INSCLASSINDX = FA41200.INSCLASSINDX ";
					break;
				case Constants.FixedAssetsSmartListAssetBooks:
					query += "FA00200 with (NOLOCK) inner join FA00100 with (NOLOCK) on FA00200.ASSETINDEX = FA00100.ASSETINDEX ";
					query += "inner join FA40200 with (NOLOCK) on FA00200.BOOKINDX = FA40200.BOOKINDX";
					break;
				case Constants.FixedAssetsSmartListAssetPurchase:
					query += "FA01400 with (NOLOCK) inner join FA00100 with (NOLOCK) on FA01400.ASSETINDEX = FA00100.ASSETINDEX";
					break;
			}
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for a Canadian payroll list, reading a single CPY table
		/// with no joins, or " from " alone for an unknown number.
		/// </summary>
		public static string GetCanadianPayrollTableSql(short smartlistNumber)
		{
			var query = " from ";
			switch (smartlistNumber)
			{
				case Constants.CanadianPayrollSmartListBankedLeave:
					query += "CPY10115 with (NOLOCK) ";
					break;
				case Constants.CanadianPayrollSmartListBankedOvertime:
					query += "CPY10110 with (NOLOCK) ";
					break;
				case Constants.CanadianPayrollSmartListBankedSick:
					query += "CPY10130 with (NOLOCK) ";
					break;
				case Constants.CanadianPayrollSmartListBankedStat:
					query += "CPY10120 with (NOLOCK) ";
					break;
				case Constants.CanadianPayrollSmartListEmployees:
					query += "CPY10100 with (NOLOCK) ";
					break;
				case Constants.CanadianPayrollSmartListEmployeeT4:
					query += "CPY10103 with (NOLOCK) ";
					break;
				case Constants.CanadianPayrollSmartListPaycodeYtd:
					query += "CPY10160 with (NOLOCK) ";
					break;
			}
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for a human resources list, or " from " alone for an
		/// unknown number. The applicant tables come from the SmartView database and are aliased to
		/// their bare names, so column references stay unqualified. The employee tables resolve in
		/// the current database.
		/// </summary>
		public static string GetHumanResourcesTableSql(short smartListNumber, string smartViewDatabase)
		{
			var query = " from ";
			switch (smartListNumber)
			{
				case Constants.HumanResourcesSmartListApplicant:
					// Uses concatenation rather than Format, so the database name goes straight
					// into the text.
					query += smartViewDatabase + "..HR2APP12 HR2APP12 with (NOLOCK) ";
					break;
				case Constants.HumanResourcesSmartListEmployeeEducation:
					query += "UPR00112 with (NOLOCK) inner join UPR00100 with (NOLOCK) on UPR00112.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00102 with (NOLOCK) on UPR00100.EMPLOYID = UPR00102.EMPLOYID and UPR00100.ADRSCODE = UPR00102.ADRSCODE";
					break;
				case Constants.HumanResourcesSmartListApplicantEducation:
					query += string.Format("{0}..HR2APP04 HR2APP04 with (NOLOCK) inner join {0}..HR2APP12 HR2APP12 with (NOLOCK) on HR2APP04.APPLICANTNUMBER_I = HR2APP12.APPLICANTNUMBER_I", smartViewDatabase);
					break;
				case Constants.HumanResourcesSmartListEmployeeBenefit:
					query += "BE010130 with (NOLOCK) inner join UPR00100 with (NOLOCK) on BE010130.EMPID_I = UPR00100.EMPLOYID ";
					query += "inner join UPR00102 with (NOLOCK) on UPR00100.EMPLOYID = UPR00102.EMPLOYID and UPR00100.ADRSCODE = UPR00102.ADRSCODE";
					break;
				case Constants.HumanResourcesSmartListPostDatedPayRates:
					query += "UPR00402 with (NOLOCK) inner join UPR00100 with (NOLOCK) on UPR00402.EMPLOYID = UPR00100.EMPLOYID ";
					query += "inner join UPR00400 with (NOLOCK) on UPR00402.EMPLOYID = UPR00400.EMPLOYID and UPR00402.PAYRCORD = UPR00400.PAYRCORD ";
					query += "left join HR2UNI01 with (NOLOCK) on UPR00402.EMPLOYID = HR2UNI01.EMPID_I ";
					query += "left join HRPS0400 with (NOLOCK) on UPR00402.PYSTPTBLID = HRPS0400.PYSTPTBLID";
					break;
			}
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for an analytical accounting list, or " from " alone for
		/// an unknown number.
		/// </summary>
		public static string GetAnalyticalAccountingTableSql(short smartListNumber)
		{
			var query = " from ";
			switch (smartListNumber)
			{
				case Constants.AnalyticalAccountingTrxDimensions:
					query += "AAG00400 with (NOLOCK) ";
					break;
				case Constants.AnalyticalAccountingTrxDimensionCodes:
					query += "AAG00401 with (NOLOCK) inner join AAG00400 with (NOLOCK) on AAG00401.aaTrxDimID = AAG00400.aaTrxDimID ";
					query += "left join AAG00401V with (NOLOCK) on AAG00401.aaTrxDimID = AAG00401V.aaTrxDimID and AAG00401.aaTrxDimCodeID = AAG00401V.aaTrxDimCodeID";
					break;
				case Constants.AnalyticalAccountingAccountingClasses:
					query += "AAG00201 with (NOLOCK) ";
					break;
				case Constants.AnalyticalAccountingTrees:
					query += "AAG00600 with (NOLOCK) left join AAG00400 with (NOLOCK) on AAG00600.aaDimID = AAG00400.aaTrxDimID";
					break;
				case Constants.AnalyticalAccountingDistributionQueries:
					query += "AAG00300 with (NOLOCK) ";
					break;
				case Constants.AnalyticalAccountingMultilevelQueries:
					query += "AAG00310 with (NOLOCK) ";
					break;
				// The transaction and dimension balance cases join the same four AAG3 tables and
				// GL00100. Here AAG00401 is a left join, so distributions without a matching
				// dimension code still appear.
				case Constants.AnalyticalAccountingTransactions:
					query += "AAG30003 with (NOLOCK) inner join AAG30002 with (NOLOCK) on AAG30003.aaGLDistID = AAG30002.aaGLDistID and AAG30003.aaGLHdrID = AAG30002.aaGLHdrID and AAG30003.aaGLAssignID = AAG30002.aaGLAssignID ";
					query += "inner join AAG30001 with (NOLOCK) on AAG30003.aaGLDistID = AAG30001.aaGLDistID and AAG30003.aaGLHdrID = AAG30001.aaGLHdrID ";
					query += "inner join AAG30000 with (NOLOCK) on AAG30003.aaGLHdrID = AAG30000.aaGLHdrID ";
					query += "inner join GL00100 with (NOLOCK) on AAG30001.ACTINDX = GL00100.ACTINDX ";
					query += "left join AAG00401 with (NOLOCK) on AAG30003.aaTrxDimID = AAG00401.aaTrxDimID and AAG30003.aaTrxCodeID = AAG00401.aaTrxDimCodeID";
					break;
				// The balance case makes AAG00401 an inner join, so distributions with no matching
				// trx dimension code are dropped.
				case Constants.AnalyticalAccountingDimensionBalances:
					query += "AAG30003 with (NOLOCK) inner join AAG30002 with (NOLOCK) on AAG30003.aaGLDistID = AAG30002.aaGLDistID and AAG30003.aaGLHdrID = AAG30002.aaGLHdrID and AAG30003.aaGLAssignID = AAG30002.aaGLAssignID ";
					query += "inner join AAG30001 with (NOLOCK) on AAG30003.aaGLDistID = AAG30001.aaGLDistID and AAG30003.aaGLHdrID = AAG30001.aaGLHdrID ";
					query += "inner join AAG30000 with (NOLOCK) on AAG30003.aaGLHdrID = AAG30000.aaGLHdrID ";
					query += "inner join GL00100 with (NOLOCK) on AAG30001.ACTINDX = GL00100.ACTINDX ";
					query += "inner join AAG00401 with (NOLOCK) on AAG30003.aaTrxDimID = AAG00401.aaTrxDimID and AAG30003.aaTrxCodeID = AAG00401.aaTrxDimCodeID";
					break;
			}
			return query;
		}

		/// <summary>
		/// Returns the " from ..." clause for a manufacturing list, or " from " alone for an
		/// unknown number. Suggested outsourcing shipments reach IV40201 through IV00101's
		/// UOMSCHDL, so that join is empty when the item is missing.
		/// </summary>
		public static string GetManufacturingTableSql(short smartListNumber)
		{
			var query = " from ";
			switch (smartListNumber)
			{
				case Constants.ManufacturingSmartListSoMoLink:
					query += "IS010001 with (NOLOCK) ";
					break;
				case Constants.ManufacturingSmartListWorkInProcess:
					query += "MOP1000 with (NOLOCK) ";
					break;
				case Constants.ManufacturingSmartListSalesDocumentsNotLinkedToManufacturing:
					query += "EXPV1000 with (NOLOCK) ";
					break;
				case Constants.ManufacturingSmartListBillOfMaterials:
					query += "EXPV1001 with (NOLOCK) ";
					break;
				case Constants.ManufacturingSmartListManufacturingOrders:
					query += "WO010032 with (NOLOCK) left join IV00101 with (NOLOCK) on WO010032.ITEMNMBR = IV00101.ITEMNMBR";
					break;
				case Constants.ManufacturingSmartListRecordedOutsourcingShipments:
					query += "OSRC1300 with (NOLOCK) ";
					break;
				case Constants.ManufacturingSmartListSuggestedOutsourcingShipments:
					query += "OSRC1200 with (NOLOCK) left join IV00101 with (NOLOCK) on OSRC1200.ITEMNMBR = IV00101.ITEMNMBR ";
					query += "left join IV40201 with (NOLOCK) on IV00101.UOMSCHDL = IV40201.UOMSCHDL";
					break;
				case Constants.ManufacturingSmartListSuggestedOutsourcingPurchaseOrders:
					query += "EXPV1002 with (NOLOCK) ";
					break;
				case Constants.ManufacturingSmartListPicklists:
					query += "EXPV1003 with (NOLOCK) ";
					break;
			}
			return query;
		}

		#endregion

	}
}
