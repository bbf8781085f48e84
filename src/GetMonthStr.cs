/*
 * Provides a custom criteria function named GetMonthStr that turns a date into its full month
 * name. Evaluate computes the name in memory. For ConnectionProviderSql, Format emits SQL Server's
 * datename with the month part. Any other provider is rejected.
 */
using System;
using System.Globalization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;

namespace SmartView
{
  class GetMonthStr : ICustomFunctionOperatorFormattable
  {
    public static string GetMonthString(DateTime date)
    {
        DateTimeFormatInfo mfi = new DateTimeFormatInfo();
        // GetMonthName takes 1 to 12, the same range as DateTime.Month, and the
        // culture-independent instance gives English names: March 15 gives 3, then "March".
        return mfi.GetMonthName(date.Month);
    }

    #region ICustomFunctionOperatorFormattable Members

    string ICustomFunctionOperatorFormattable.Format(Type providerType, params string[] operands)
    {
      if (providerType == typeof(ConnectionProviderSql))
      {
        return string.Format(@"datename(mm, {0})", operands[0]);
      }
      throw new NotSupportedException("This provider is not supported: " + providerType.Name);
    }

    #endregion

    #region ICustomFunctionOperator Members

    object ICustomFunctionOperator.Evaluate(params object[] operands)
    {
      return GetMonthString((DateTime)operands[0]);
    }

    string ICustomFunctionOperator.Name
    {
      get { return "GetMonthStr"; }
    }

    Type ICustomFunctionOperator.ResultType(params Type[] operands)
    {
      return typeof(string);
    }

    #endregion
  }
}
