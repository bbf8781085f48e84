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
      RmTrialBalance = 4
    }

    public enum ManagementReportDateType
    {
      FiscalYear,
      CalendarYear,
      DateRange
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
      /// Explicit values; the default of zero matches neither security type.
      /// </summary>
      LinkedUser = 1,
      Role = 2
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
