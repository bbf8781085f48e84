/*
 * Nested data classes for DataAccess that describe three things: a company's account structure,
 * its fiscal calendar, and list definitions. A Company owns AccountSegments, and each segment owns
 * AccountSegmentValues; a FiscalYear owns FiscalPeriods and Budgets; a SmartList carries Columns,
 * which may carry ListItems. Each owning class keeps a short or int count beside its list, and Add
 * and Clear methods change both together. Constructors that take arguments create the owned lists,
 * while the parameterless constructors leave them null until something assigns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;

namespace SmartView
{
  public partial class DataAccess
  {
    public partial class CalculatedField
    {
      public string Calc { get; set; }

      /// <summary>
      /// The DevExpress UnboundColumnType that gives the value type of the calculated result.
      /// </summary>
      public UnboundColumnType Type { get; set; }

      public short DecimalPlaces { get; set; }

      public string Format { get; set; }
    }

    public class Budget
    {
      public Budget()
      {
      }

      /// <summary>
      /// ToString returns Description, so a list or combo box bound to budgets shows the
      /// description rather than the class name.
      /// </summary>
      public Budget(string budgetId, string description)
      {
        BudgetId = budgetId;
        Description = description;
      }

      public override string ToString()
      {
        return Description;
      }

      public string BudgetId { get; set; }

      public string Description { get; set; }
    }

    public class AccountSegmentValue
    {
      /// <summary>
      /// These are public fields, not properties, unlike the other classes in this file.
      /// </summary>
      public string Segment;
      public string Description;

      public AccountSegmentValue()
      {
      }

      public AccountSegmentValue(string segment, string description)
      {
        Segment = segment;
        Description = description;
      }
    }

    public class AccountSegment
    {
      public AccountSegment()
      {
      }

      /// <summary>
      /// Starts the value count at zero with an empty list; the parameterless constructor leaves
      /// SegmentValues null, so AddValue and ClearValues need the list assigned first.
      /// </summary>
      public AccountSegment(short number, string name, short length, bool mainSegment)
      {
        Number = number;
        Name = name;
        Length = length;
        MainSegment = mainSegment;
        NumberOfSegmentValues = 0;
        SegmentValues = new List<AccountSegmentValue>();
      }

      /// <summary>
      /// The count matches SegmentValues.Count only while the list changes through AddValue and
      /// ClearValues; two AddValue calls give a count of 2.
      /// </summary>
      public void AddValue(string segment, string description)
      {
        SegmentValues.Add(new AccountSegmentValue(segment, description));
        NumberOfSegmentValues++;
      }

      public void ClearValues()
      {
        SegmentValues.Clear();
        NumberOfSegmentValues = 0;
      }

      public short Number { get; set; }

      public string Name { get; set; }

      public short Length { get; set; }

      public bool MainSegment { get; set; }

      /// <summary>
      /// Stored, not derived from the list, so editing or replacing SegmentValues directly leaves
      /// this value stale.
      /// </summary>
      public int NumberOfSegmentValues { get; set; }

      public List<AccountSegmentValue> SegmentValues { get; set; }
    }

    public class Company
    {
      public Company()
      {
      }

      /// <summary>
      /// Creates an empty segment list with a zero count; segments are added afterwards with
      /// AddSegment.
      /// </summary>
      public Company(short number, string name, string database, bool defaultCompany, string accountSeparator)
      {
        Number = number;
        Name = name;
        Database = database;
        Default = defaultCompany;
        NumberOfSegments = 0;
        AccountSeparator = accountSeparator;
        Segments = new List<AccountSegment>();
      }

      /// <summary>
      /// Adds no check for a duplicate or out-of-order segment number, and NumberOfSegments is a
      /// short incremented per call.
      /// </summary>
      public void AddSegment(short number, string name, short length, bool mainSegment)
      {
        Segments.Add(new AccountSegment(number, name, length, mainSegment));
        NumberOfSegments++;
      }

      public void ClearSegments()
      {
        Segments.Clear();
        NumberOfSegments = 0;
      }

      /// <summary>
      /// Returns the first segment whose Number matches, so if numbers repeat the earlier one wins;
      /// returns null when none matches.
      /// </summary>
      public AccountSegment GetSegment(short number)
      {
        return Segments.FirstOrDefault(segment => segment.Number == number);
      }

      public short Number { get; set; }

      public string Name { get; set; }

      public string Database { get; set; }

      public bool Default { get; set; }

      public short NumberOfSegments { get; set; }

      public List<AccountSegment> Segments { get; set; }

      public string AccountSeparator { get; set; }

      /// <summary>
      /// Builds one run of underscores per segment, as long as its Length, in list order, and joins
      /// the runs with AccountSeparator. Lengths 3, 4 and 2 with separator "-" give "___-____-__".
      /// No segments give an empty string, a null separator joins with nothing, and a negative
      /// Length makes PadLeft throw.
      /// </summary>
      public string AccountStringMask
      {
        get { return string.Join(AccountSeparator, Segments.Select(segment => string.Empty.PadLeft(segment.Length, '_')).ToList()); }
      }
    }

    public class FiscalYear
    {
      public FiscalYear()
      {
      }

      /// <summary>
      /// Creates empty period and budget lists with zero counts; the parameterless constructor
      /// leaves both lists null.
      /// </summary>
      public FiscalYear(short year, DateTime startDate, DateTime endDate, bool historyYear)
      {
        Year = year;
        StartDate = startDate;
        EndDate = endDate;
        HistoryYear = historyYear;
        NumberOfPeriods = 0;
        FiscalPeriods = new List<FiscalPeriod>();
        NumberOfBudgets = 0;
        Budgets = new List<Budget>();
      }

      /// <summary>
      /// Appends in call order, with no check that period numbers are unique or that the dates fall
      /// inside the year.
      /// </summary>
      public void AddPeriod(short periodNumber, string periodName, DateTime startDate, DateTime endDate)
      {
        FiscalPeriods.Add(new FiscalPeriod(periodNumber, periodName, startDate, endDate));
        NumberOfPeriods++;
      }

      public void ClearPeriods()
      {
        FiscalPeriods.Clear();
        NumberOfPeriods = 0;
      }

      /// <summary>
      /// Keeps NumberOfBudgets in step with Budgets, as AddPeriod does for periods.
      /// </summary>
      public void AddBudget(string budgetId, string description)
      {
        Budgets.Add(new Budget(budgetId, description));
        NumberOfBudgets++;
      }

      public void ClearBudgets()
      {
        Budgets.Clear();
        NumberOfBudgets = 0;
      }

      /// <summary>
      /// Linear search that returns the first period with the given number, or null when none
      /// exists.
      /// </summary>
      public FiscalPeriod GetFiscalPeriod(short periodNumber)
      {
        return FiscalPeriods.FirstOrDefault(fiscalperiod => fiscalperiod.PeriodNumber == periodNumber);
      }

      public short Year { get; set; }

      public DateTime StartDate { get; set; }

      public DateTime EndDate { get; set; }

      public bool HistoryYear { get; set; }

      public List<FiscalPeriod> FiscalPeriods { get; set; }

      public short NumberOfPeriods { get; set; }

      public List<Budget> Budgets { get; set; }

      public short NumberOfBudgets { get; set; }
    }

    public class FiscalPeriod
    {
      public FiscalPeriod()
      {
      }

      public FiscalPeriod(short periodNumber, string periodName, DateTime startDate, DateTime endDate)
      {
        PeriodNumber = periodNumber;
        PeriodName = periodName;
        StartDate = startDate;
        EndDate = endDate;
      }

      /// <summary>
      /// Returns PeriodName so that bound lists display the period's name.
      /// </summary>
      public override string ToString()
      {
        return PeriodName;
      }

      public short PeriodNumber { get; set; }

      public string PeriodName { get; set; }

      public DateTime StartDate { get; set; }

      public DateTime EndDate { get; set; }
    }

    protected class ParentGroup
    {
      public ParentGroup()
      {
      }

      /// <summary>
      /// Stores the connector, product and series that identify a group, under the given Index.
      /// </summary>
      public ParentGroup(int index, Enums.ConnectorType connector, short productId, short seriesNumber)
      {
        Index = index;
        Connector = connector;
        ProductId = productId;
        SeriesNumber = seriesNumber;
      }

      public int Index { get; set; }

      public Enums.ConnectorType Connector { get; set; }

      public short ProductId { get; set; }

      public short SeriesNumber { get; set; }
    }

    protected class SmartList
    {
      public SmartList()
      {
      }

      /// <summary>
      /// Sets the list type from the caller, clears both the summary and multicompany flags, starts
      /// MaxRecords at -1 and fills Status with three Indeterminate entries. TableSql and Columns
      /// are not set and stay null.
      /// </summary>
      public SmartList(int index, Enums.ConnectorType connector, Enums.ListType type, string smartlistId, string smartlistName,
        string itemName, short productId, short seriesNumber, short smartlistNumber)
      {
        Index = index;
        Connector = connector;
        SmartlistId = smartlistId;
        SmartListName = smartlistName;
        ItemName = itemName;
        ProductId = productId;
        SeriesNumber = seriesNumber;
        SmartListNumber = smartlistNumber;
        SummarySmartList = false;
        MulticompanySmartList = false;
        MaxRecords = -1;
        Type = type;
        Status = new CheckState[3];
        Status[0] = CheckState.Indeterminate;
        Status[1] = CheckState.Indeterminate;
        Status[2] = CheckState.Indeterminate;
      }

      /// <summary>
      /// Unlike the overload above, this one takes the summary and multicompany flags and always
      /// sets Type to SmartList.
      /// </summary>
      public SmartList(int index, Enums.ConnectorType connector, string smartlistId, string smartlistName, string itemName,
        short productId, short seriesNumber, short smartlistNumber, bool summarySmartList, bool multicompanySmartList)
      {
        Index = index;
        Connector = connector;
        SmartlistId = smartlistId;
        SmartListName = smartlistName;
        ItemName = itemName;
        ProductId = productId;
        SeriesNumber = seriesNumber;
        SmartListNumber = smartlistNumber;
        SummarySmartList = summarySmartList;
        MulticompanySmartList = multicompanySmartList;
        MaxRecords = -1;
        Type = Enums.ListType.SmartList;
        Status = new CheckState[3];
        Status[0] = CheckState.Indeterminate;
        Status[1] = CheckState.Indeterminate;
        Status[2] = CheckState.Indeterminate;
      }

      public int Index { get; set; }

      public Enums.ConnectorType Connector { get; set; }

      public string SmartlistId { get; set; }

      public string SmartListName { get; set; }

      public string ItemName { get; set; }

      public short ProductId { get; set; }

      public short SeriesNumber { get; set; }

      public short SmartListNumber { get; set; }

      public bool SummarySmartList { get; set; }

      public bool MulticompanySmartList { get; set; }

      /// <summary>
      /// Both argument constructors start this at -1, while the parameterless constructor leaves it
      /// at 0.
      /// </summary>
      public int MaxRecords { get; set; }

      public string TableSql { get; set; }

      /// <summary>
      /// Three check states, all Indeterminate after either argument constructor; null after the
      /// parameterless one.
      /// </summary>
      public CheckState[] Status { get; set; }

      /// <summary>
      /// No constructor assigns this, so it is null until a caller supplies the columns.
      /// </summary>
      public List<Column> Columns { get; set; }

      public Enums.ListType Type { get; set; }
    }

    protected class Favorite
    {
      public Favorite()
      {
      }

      /// <summary>
      /// MaxRecords and Restriction are not set here and keep their defaults of 0 and null.
      /// </summary>
      public Favorite(int index, int favoriteNumber, string favoriteName, int smartlistIndex)
      {
        Index = index;
        FavoriteNumber = favoriteNumber;
        FavoriteName = favoriteName;
        SmartListIndex = smartlistIndex;
      }

      public int Index { get; set; }

      public int FavoriteNumber { get; set; }

      public string FavoriteName { get; set; }

      public int SmartListIndex { get; set; }

      public int MaxRecords { get; set; }

      public string Restriction { get; set; }
    }

    public class Column
    {
      /// <summary>
      /// Column data types as the program's field type codes (Constants.FieldType*).
      /// </summary>
      public enum DatatypeValue : short
      {
        Date = 3,
        Currency = 4,
        Char = 5,
        Boolean = 6,
        Choice = 7,
        AccountNumber = 9,
        PhoneNumber = 10,
        Time = 12,
        Percent = 14,
        Quantity = 15
      }

      public Column()
      {
      }

      /// <summary>
      /// Column read from a SQL script: IsCalc and Detail are false, Default stays false, and
      /// Calculation stays null.
      /// </summary>
      public Column(int index, string columnName, string sqlScript, short fieldType, string format)
      {
        Index = index;
        ColumnName = columnName;
        SqlScript = sqlScript;
        FieldType = fieldType;
        Format = format;
        IsCalc = false;
        Detail = false;
      }

      /// <summary>
      /// Calculated column: IsCalc is true, the expression goes in Calculation, and SqlScript stays
      /// null.
      /// </summary>
      public Column(int index, string columnName, string calculation, short calcType, short fieldType, string format)
      {
        Index = index;
        ColumnName = columnName;
        IsCalc = true;
        Calculation = calculation;
        CalcType = calcType;
        FieldType = fieldType;
        Format = format;
        Detail = false;
      }

      /// <summary>
      /// SQL column that also sets the Detail and Default flags; Calculation and CalcType keep
      /// their defaults.
      /// </summary>
      public Column(int index, string columnName, string sqlScript, short fieldType, string format, bool detail,
        bool defaultColumn)
      {
        Index = index;
        ColumnName = columnName;
        IsCalc = false;
        SqlScript = sqlScript;
        FieldType = fieldType;
        Format = format;
        Detail = detail;
        Default = defaultColumn;
      }

      public int Index { get; set; }

      public string ColumnName { get; set; }

      public string SqlScript { get; set; }

      /// <summary>
      /// Holds a field type code; the Column.DatatypeValue members name some of these codes.
      /// </summary>
      public short FieldType { get; set; }

      public string Format { get; set; }

      public short TableNumber { get; set; }

      public int FieldNumber { get; set; }

      public int ColumnNumber { get; set; }

      public short SortColumn { get; set; }

      public short SortOrder { get; set; }

      public string SummaryMethod { get; set; }

      public short ProductId { get; set; }

      public int ListId { get; set; }

      public bool Loaded { get; set; }

      public bool Default { get; set; }

      public bool IsCalc { get; set; }

      public string Calculation { get; set; }

      public short CalcType { get; set; }

      public bool Detail { get; set; }

      /// <summary>
      /// No constructor assigns this, so it is null unless a caller attaches the choice items.
      /// </summary>
      public List<ListItem> ListItems { get; set; }
    }

    public class ListItem
    {
      /// <summary>
      /// The only constructor needs both values, so a ListItem cannot be created empty.
      /// </summary>
      public ListItem(int itemNumber, string itemValue)
      {
        ItemNumber = itemNumber;
        ItemValue = itemValue;
      }

      public int ItemNumber { get; set; }

      public string ItemValue { get; set; }
    }

    protected class SortItem
    {
      public SortItem()
      {
      }

      /// <summary>
      /// Stores the sort position, direction and footer summary code for the entry at the given
      /// Index.
      /// </summary>
      public SortItem(int index, int sortNumber, short sortOrder, short footerSummary)
      {
        Index = index;
        SortNumber = sortNumber;
        SortOrder = sortOrder;
        FooterSummary = footerSummary;
      }

      public int Index { get; set; }

      public int SortNumber { get; set; }

      public short SortOrder { get; set; }

      public short FooterSummary { get; set; }
    }

    protected class SummaryItem
    {
      public SummaryItem()
      {
      }

      /// <summary>
      /// The column parameter is stored as ColumnName, and Method is a short code.
      /// </summary>
      public SummaryItem(string column, short method, string displayFormat)
      {
        ColumnName = column;
        Method = method;
        DisplayFormat = displayFormat;
      }

      public string ColumnName { get; set; }

      public short Method { get; set; }

      public string DisplayFormat { get; set; }
    }

    protected class GroupItem
    {
      /// <summary>
      /// Holds only a column name and is filled through the property after parameterless
      /// construction.
      /// </summary>
      public string ColumnName { get; set; }

      public GroupItem()
      {
      }
    }
  }
}
