/*
 * Holds only compile-time constants: numeric codes for field types, extender field types, product
 * dictionaries, SmartList numbers, series, restriction kinds, date options, security and extender
 * types, plus a few fixed strings for formats, prefixes and defaults. There are no methods and no
 * state. Each group is its own set of codes, and several groups reuse the same numbers, so a value
 * only has meaning next to the group it came from.
 */
using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// The class has no access modifier, so it is internal, and const members are implicitly
    /// static. C# copies a const's value into every place that uses it at compile time, so changing
    /// a value here takes effect only where code is recompiled. Creating an instance is possible
    /// but gives nothing, since there are no instance members.
    /// </summary>
    class Constants
   {
        /// <summary>
        /// The two Excel format codes are plain ints, 1 and 2, while every other numeric code here
        /// is a short.
        /// </summary>
        public const int ExcelFormatXlsx = 1;

        public const int ExcelFormatXls = 2;

        //Dictionary field type
        public const short FieldTypeInteger = 1; 
        /// <summary>
        /// The dictionary field type codes run with no gaps from 1 (integer, the line above) to 17
        /// (multicurrency), so a range check of 1 to 17 covers every declared type.
        /// </summary>
        public const short FieldTypeLongInteger = 2;
        public const short FieldTypeDate = 3;
        public const short FieldTypeCurrency = 4;
        public const short FieldTypeString = 5;
        public const short FieldTypeBoolean = 6;
        public const short FieldTypeList = 7;
        public const short FieldTypeIndex = 8;
        public const short FieldTypeAccount = 9;
        public const short FieldTypePhone = 10;
        public const short FieldTypeSsn = 11;
        public const short FieldTypeTime = 12;
        public const short FieldTypeAccountCategory = 13;
        public const short FieldTypePercentage = 14;
        public const short FieldTypeQuantity = 15;
        public const short FieldTypeText = 16;
        public const short FieldTypeMulticurrency = 17;

        //Extender field type (used in extender tables)
        public const short ExtenderFieldTypeShortString = 2;
        /// <summary>
        /// The extender field type codes are declared out of numeric order. They cover 1 to 18 and
        /// 20, and no 19 is declared. They overlap the dictionary field types with different
        /// meanings: 5 is FieldTypeString in the set above but ExtenderFieldTypeNumber here, and 6
        /// is boolean above but list here. A value must be read against the right set.
        /// </summary>
        public const short ExtenderFieldTypeLongString = 1;
        public const short ExtenderFieldTypeDate = 3;
        public const short ExtenderFieldTypeCurrency = 4;
        public const short ExtenderFieldTypeNumber = 5;
        public const short ExtenderFieldTypeAccount = 15;
        public const short ExtenderFieldTypeCalculated = 13;
        public const short ExtenderFieldTypeCheckbox = 7;
        public const short ExtenderFieldTypeQuantity = 10;
        public const short ExtenderFieldTypePercentage = 9;
        public const short ExtenderFieldTypeEmail = 17;
        public const short ExtenderFieldTypeFile = 11;
        public const short ExtenderFieldTypeFolder = 12;
        public const short ExtenderFieldTypeLabel = 20;
        public const short ExtenderFieldTypeLinkedLookup = 18;
        public const short ExtenderFieldTypeList = 6;
        public const short ExtenderFieldTypeLookup = 8;
        public const short ExtenderFieldTypePhone = 16;
        public const short ExtenderFieldTypeTime = 14;

        //Product id. For strings see registry key "HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Great Plains\Dictionaries" in 64-bit 
        //or HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Great Plains\Dictionaries in 32-bit
        public const short DynamicsDict = 0;
        /// <summary>
        /// Product ids start at 0 for DynamicsDict and are otherwise unrelated numbers. They are a
        /// separate set from the SmartList numbers below, even where the digits look alike.
        /// </summary>
        public const short SmartListDict = 1493;    //used for SmartList objects
        public const short SmartListBuilderDict = 3830;   //used for INF "table2" objects -> SmartList Builder users
        public const short SmartViewDict = 4700;
        public const short FieldServiceDict = 949;
        public const short ProjectAccountingDict = 258;
        public const short ExtenderDict = 3107;
        public const short FixedAssetsDict = 309;
        public const short HumanResourcesDict = 414;
        public const short AnalyticalAccountingDict = 3180;
        public const short ManufacturingDict = 346;
        public const short CanadianPayrollDict = 7131;

        //Dictionary. For strings see registry key "HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Great Plains\Dictionaries" in 64-bit 
        //or "HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Great Plains\Dictionaries" in 32-bit
        //inside you shoud have an entry for every product and the name that you see in the entries match the keys in the dictionary
        //for example registry key entry for 0 is (Default) Dynamics 110Dict
        public const short GpSmartListAccounts = 1;
        /// <summary>
        /// The core SmartList numbers skip 25, 26 and 33 to 35. The same numbers appear under other
        /// products: 1 is also ProjectSmartListContracts, FixedAssetsSmartListAssets,
        /// ManufacturingSmartListSoMoLink and AnalyticalAccountingTrxDimensions. A SmartList number
        /// alone cannot tell these apart; it must be paired with its product id.
        /// </summary>
        public const short GpSmartListCustomers = 2;
        public const short GpSmartListVendors = 3;
        public const short GpSmartListItems = 4;
        public const short GpSmartListEmployees = 5;
        public const short GpSmartListSalesTrx = 6;
        public const short GpSmartListPurchaseOrders = 7;
        public const short GpSmartListReceivablesTrx = 8;
        public const short GpSmartListPayablesTrx = 9;
        public const short GpSmartListPayrollTrx = 10;
        public const short GpSmartListItemQuantities = 11;
        public const short GpSmartListAccountTrx = 12;
        public const short GpSmartListAccountSummary = 13;
        public const short GpSmartListMda = 14;
        public const short GpSmartListCustomerAddresses = 15;
        public const short GpSmartListVendorAddresses = 16;
        public const short GpSmartListProspects = 17;
        public const short GpSmartListPayrollHistTrx = 18;
        public const short GpSmartListInventoryTrx = 19;
        public const short GpSmartListSalesLineItems = 20;
        public const short GpSmartListPurchaseLineItems = 21;
        public const short GpSmartListBankTrx = 22;
        public const short GpSmartListVendorItems = 23;
        public const short GpSmartListCustomerItems = 24;
        public const short GpSmartListReceivingsTrx = 27;
        public const short GpSmartListReceivingsLineItems = 28;
        public const short GpSmartListTaxDetailTrx = 29;
        public const short GpSmartListLandedCosts = 30;
        public const short GpSmartListLandedCostGroups = 31;
        public const short GpSmartListEmployeeSummary = 32;
        public const short GpSmartListInventoryPurchaseReceipts = 36;

        //Project Accounting SmartLists
        public const short ProjectSmartListContracts = 1;
        /// <summary>
        /// Project SmartList numbers also start at 1, so they collide with the core and other
        /// product lists in the same way.
        /// </summary>
        public const short ProjectSmartListProjects = 2;
        public const short ProjectSmartListCostCategories = 3;
        public const short ProjectSmartListEquipment = 4;
        public const short ProjectSmartListMiscellaneous = 5;
        public const short ProjectSmartListBillingCycle = 6;
        public const short ProjectSmartListEmployeeExpenseTrx = 7;
        public const short ProjectSmartListEquipmentLogTrx = 8;
        public const short ProjectSmartListIvTransferTrx = 9;
        public const short ProjectSmartListMiscLogTrx = 10;
        public const short ProjectSmartListTimesheetTrx = 11;
        public const short ProjectSmartListMiscLogHistTrx = 12;
        public const short ProjectSmartListEquipmentLogHistTrx = 13;
        public const short ProjectSmartListTimesheetHistTrx = 14;
        public const short ProjectSmartListIvTransferHistTrx = 15;
        public const short ProjectSmartListEmployeeExpenseHistTrx = 16;
        public const short ProjectSmartListBillingHistTrx = 17;
        public const short ProjectSmartListBillingWorkTrx = 18;
        /// <summary>
        /// The billing open transactions list jumps from 18 to 23; 19 to 22 are not declared in
        /// this set.
        /// </summary>
        public const short ProjectSmartListBillingOpenTrx = 23;

        //Field Service SmartLists
        public const short FieldServiceSmartListFieldServiceCalls = 26005;
        /// <summary>
        /// Field Service numbers run from 26005 to 26020. They stay below the short limit of 32767,
        /// so they fit the type used here.
        /// </summary>
        public const short FieldServiceSmartListEquipment = 26006;
        public const short FieldServiceSmartListContracts = 26007;
        public const short FieldServiceSmartListContractLines = 26008;
        public const short FieldServiceSmartListRmas = 26009;
        public const short FieldServiceSmartListRtvs = 26010;
        public const short FieldServiceSmartListWorkOrders = 26011;
        public const short FieldServiceSmartListHistFieldServiceCalls = 26012;
        public const short FieldServiceSmartListHistContracts = 26013;
        public const short FieldServiceSmartListHistContractLines = 26014;
        public const short FieldServiceSmartListRmaLines = 26015;
        public const short FieldServiceSmartListHistRmas = 26016;
        public const short FieldServiceSmartListHistRmaLines = 26017;
        public const short FieldServiceSmartListHistRtvs = 26018;
        public const short FieldServiceSmartListRtvLines = 26019;
        public const short FieldServiceSmartListHistRtvLines = 26020;

        //Fixed Assets SmartLists
        public const short FixedAssetsSmartListAssets = 1;
        /// <summary>
        /// The Fixed Assets numbers 1 to 3 again repeat values used by the core and Project lists.
        /// </summary>
        public const short FixedAssetsSmartListAssetBooks = 2;
        public const short FixedAssetsSmartListAssetPurchase = 3;

        //Canadian payroll SmartLists
        public const short CanadianPayrollSmartListEmployees = 30;
        /// <summary>
        /// Canadian payroll numbers 30 to 36 overlap core numbers: 32 is also
        /// GpSmartListEmployeeSummary and 36 is also GpSmartListInventoryPurchaseReceipts.
        /// </summary>
        public const short CanadianPayrollSmartListPaycodeYtd = 31;
        public const short CanadianPayrollSmartListBankedSick = 32;
        public const short CanadianPayrollSmartListBankedOvertime = 33;
        public const short CanadianPayrollSmartListBankedStat = 34;
        public const short CanadianPayrollSmartListBankedLeave = 35;
        public const short CanadianPayrollSmartListEmployeeT4 = 36;

        //Human resources SmartLists
        public const short HumanResourcesSmartListApplicant = 20;
        /// <summary>
        /// Human resources numbers are 20 and 23 to 26; 21 and 22 are not declared here.
        /// </summary>
        public const short HumanResourcesSmartListEmployeeEducation = 23;
        public const short HumanResourcesSmartListApplicantEducation = 24;
        public const short HumanResourcesSmartListEmployeeBenefit = 25;
        public const short HumanResourcesSmartListPostDatedPayRates = 26;

        //Manufacturing SmartLists
        public const short ManufacturingSmartListSoMoLink = 1;
        public const short ManufacturingSmartListWorkInProcess = 2;
        public const short ManufacturingSmartListSalesDocumentsNotLinkedToManufacturing = 3;
        public const short ManufacturingSmartListBillOfMaterials = 4;
        public const short ManufacturingSmartListManufacturingOrders = 5;
        public const short ManufacturingSmartListRecordedOutsourcingShipments = 6;
        public const short ManufacturingSmartListSuggestedOutsourcingShipments = 7;
        public const short ManufacturingSmartListSuggestedOutsourcingPurchaseOrders = 8;
        public const short ManufacturingSmartListPicklists = 9;

        //Analytical Accounting SmartLists
        public const short AnalyticalAccountingTrxDimensions = 1;
        public const short AnalyticalAccountingTrxDimensionCodes = 2;
        public const short AnalyticalAccountingAccountingClasses = 3;
        public const short AnalyticalAccountingTrees = 4;
        /// <summary>
        /// Analytical Accounting skips 5, so distribution queries are 6, not 5.
        /// </summary>
        public const short AnalyticalAccountingDistributionQueries = 6;
        public const short AnalyticalAccountingMultilevelQueries = 7;
        public const short AnalyticalAccountingTransactions = 8;
        public const short AnalyticalAccountingDimensionBalances = 9;

        //series number
        public const short SeriesFinancial = 1;
        /// <summary>
        /// Series numbers skip 6. The name strings below are a separate set. SeriesOtherName has no
        /// matching number, so no name can be looked up from a number for that case.
        /// </summary>
        public const short SeriesSales = 2;
        public const short SeriesPurchasing = 3;
        public const short SeriesInventory = 4;
        public const short SeriesPayroll = 5;
        public const short SeriesSystem = 7;
        public const short SeriesCompany = 8;

        //series name
        public const string SeriesFinancialName = "Financial";
        public const string SeriesSalesName = "Sales";
        public const string SeriesPurchasingName = "Purchasing";
        public const string SeriesInventoryName = "Inventory";
        public const string SeriesPayrollName = "Payroll";
        public const string SeriesSystemName = "System";
        public const string SeriesCompanyName = "Company";
        public const string SeriesOtherName = "Other";  //project accounting

        //restriction types
        public const short RestrictionTypeBetween = 4;
        /// <summary>
        /// Restriction types are declared out of numeric order. They cover 1 to 13 and 16, with no
        /// 14 or 15. A negated kind is not a fixed offset from its positive kind: Equal 2 pairs
        /// with NotEqual 5, Contains 1 with NotContains 10, StartsWith 3 with NotStartsWith 12,
        /// Between 4 with NotBetween 11, and EqualOneOf 13 with NotEqualOneOf 16. A negation
        /// therefore has to be mapped by name, not by arithmetic.
        /// </summary>
        public const short RestrictionTypeContains = 1;
        public const short RestrictionTypeEqual = 2;
        public const short RestrictionTypeEqualOneOf = 13;
        public const short RestrictionTypeGreater = 6;
        public const short RestrictionTypeGreaterEqual = 8;
        public const short RestrictionTypeLess = 7;
        public const short RestrictionTypeLessEqual = 9;
        public const short RestrictionTypeNotBetween = 11;
        public const short RestrictionTypeNotContains = 10;
        public const short RestrictionTypeNotEqual = 5;
        public const short RestrictionTypeNotEqualOneOf = 16;
        public const short RestrictionTypeNotStartsWith = 12;
        public const short RestrictionTypeStartsWith = 3;

        /// <summary>
        /// Date options 1 to 7 have no gaps. After EnterValue, each start option is directly
        /// followed by its end option: month 2 and 3, week 4 and 5, year 6 and 7.
        /// </summary>
        public const short DateOptionEnterValue = 1;
        public const short DateOptionStartOfMonth = 2;
        public const short DateOptionEndOfMonth = 3;
        public const short DateOptionStartOfWeek = 4;
        public const short DateOptionEndOfWeek = 5;
        public const short DateOptionStartOfYear = 6;
        public const short DateOptionEndOfYear = 7;

        //security user types
        public const short SecurityTypeGpRole = 1;
        /// <summary>
        /// The security user types 1 to 3 form their own set and share digits with unrelated codes
        /// above.
        /// </summary>
        public const short SecurityTypeGpUser = 2;
        public const short SecurityTypeSmartViewUser = 3;

        /// <summary>
        /// Only two extender object kinds are declared, window 1 and form 2.
        /// </summary>
        public const short ExtenderTypeWindow = 1;
        public const short ExtenderTypeForm = 2;

        /// <summary>
        /// The default account layout joins 3 segments with "-", giving a shape like "AAA-BBBB-CC".
        /// </summary>
        public const string DefaultAccountSeparator = "-";
        public const short DefaultNumberOfSegments = 3;
        /// <summary>
        /// "T" and "d" are standard .NET date and time format specifiers: the long time pattern and
        /// the short date pattern. Their output follows the current culture, so the same value can
        /// print differently on different machines.
        /// </summary>
        public const string FormatTime = "T";
        public const string FormatDate = "d";

        /// <summary>
        /// The two prefixes are single characters, "." here and ":" for Extender below. Being
        /// distinct lets the two kinds be told apart by their first character.
        /// </summary>
        public const string DynamicsPrefix = ".";
        /// <summary>
        /// This table name has a space in it, so any text that embeds it must not split on spaces.
        /// </summary>
        public const string CalculatedFieldsTable = "Calculated fields";
        public const string Space = " ";
        public const string Comma = ",";

        /// <summary>
        /// The product id string is all lowercase.
        /// </summary>
        public const string RegProductId = "smartview";
        /// <summary>
        /// A default item name used when no other name is given, in the plural form "records".
        /// </summary>
        public const string DefaultItemName = "records";

        //Extender
        public const string ExtenderPrefix = ":";
   }
}
