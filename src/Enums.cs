namespace SmartView
{
  public class Enums
  {
    public Enums()
    {
    }

    public enum ConnectorType
    {
      DynamicsGp,
      SmartListBuilder,
      Extender
    }

    public enum CurrencySymbolPlacement
    {
      /// <summary>
      /// The currency setup's placement code; zero puts the symbol first.
      /// </summary>
      Before = 0
    }

    public enum DateValueType
    {
      Today,
      Tomorrow,
      Yesterday,
      StartOfWeek,
      EndOfWeek,
      StartOfMonth,
      EndOfMonth,
      StartOfYear,
      EndOfYear,
      StartOfNextWeek,
      EndOfNextWeek,
      StartOfNextMonth,
      EndOfNextMonth,
      StartOfNextYear,
      EndOfNextYear,
      StartOfLastWeek,
      EndOfLastWeek,
      StartOfLastMonth,
      EndOfLastMonth,
      StartOfLastYear,
      EndOfLastYear,
      DayAfterTomorrow,
      StartOfTwoWeeksAway
    }

    /// <summary>
    /// The program's field type codes (Constants.FieldType*) that are compared with int values.
    /// </summary>
    public static class FieldType
    {
      public const int DateTime = Constants.FieldTypeDate;
      public const int Money = Constants.FieldTypeCurrency;
    }

    public enum ListType
    {
      /// <summary>
      /// Values are explicit and ParentGroup and SmartList store them, so existing numbers must not
      /// be renumbered.
      /// </summary>
      SmartList = 0,
      BalanceSheet = 1,
      ProfitAndLoss = 2,
      PmTrialBalance = 3,
      RmTrialBalance = 4,
      ManagementReport = 5,
      Report = 6
    }

    public enum ManagementReportDateType
    {
      FiscalYear,
      CalendarYear,
      DateRange
    }

    public enum NegativeSymbol
    {
      /// <summary>
      /// The currency setup's negative symbol codes: 1 '-', 2 '(x)', 3 'Cr', 4 'CR', 5 'cr'.
      /// </summary>
      Minus = 1,
      Parenthesis = 2,
      CreditSmallcaps = 3,
      CreditUppercase = 4,
      CreditLowercase = 5
    }

    public enum NegativeSymbolAmountPlacement
    {
      /// <summary>
      /// The currency setup's placement code; zero puts the credit text before the currency symbol.
      /// </summary>
      BeforeSymbol = 0
    }

    public enum NegativeSymbolPlacement
    {
      /// <summary>
      /// The currency setup's placement code; zero puts the credit text at the beginning of the number.
      /// </summary>
      BeginningOfNum = 0
    }

    public enum NumberFormatType
    {
      Currency,
      Quantity,
      Percentage
    }

    public enum ProfitAndLossFieldType
    {
      Description,
      Value,
      PeriodValue
    }

    public enum ProfitAndLossPeriodType
    {
      Period,
      Month,
      Quarter
    }

    public enum ProfitAndLossValueType
    {
      Balance,
      NetChange,
      Variance,
      VariancePercentage
    }

    public enum ReminderComparison
    {
      /// <summary>
      /// Numbering starts at 1, so a zero or default value matches no comparison.
      /// </summary>
      GreaterThan = 1,
      LessThan,
      GreaterThanOrEqualTo,
      LessThanOrEqualTo,
      Equals
    }

    public enum ReminderType
    {
      /// <summary>
      /// Starts at 1, so the default value of zero is not a valid reminder type.
      /// </summary>
      Sum = 1,
      Count
    }

    public enum SecurityType
    {
      /// <summary>
      /// Explicit values of External_Security_Type; zero, the default, is user security.
      /// </summary>
      User = 0,
      LinkedUser = 1,
      Role = 2
    }

    /// <summary>
    /// Field types as the program's field type codes (Constants.FieldType*): the numeric types, whose
    /// filter values lose their type suffix and whose blank value is zero, and the date, time and list types.
    /// </summary>
    public enum SmartViewFieldTypes
    {
      ShortField = 1,
      LongField = 2,
      DateField = 3,
      MathField = 4,
      ListField = 7,
      TimeField = 12,
      StringField = 14,
      OptionField = 15,
      GP80000 = 17,
      DBDateField = 18
    }

    /// <summary>
    /// Same members as ConnectorType but a separate type, so moving between them needs an explicit
    /// cast that relies on matching order.
    /// </summary>
    public enum SmartListType
    {
      Dynamics,
      SmartListBuilder,
      Extender
    }
  }
}
