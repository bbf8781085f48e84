/*
 * Provides a custom criteria function named GetDayOfWeekStr that turns a date into its full
 * weekday name. Queries run in memory go through Evaluate. Queries sent to ConnectionProviderSql
 * are translated by Format into SQL Server's datename. ResultType reports string for any operands.
 */
using System;
using System.Globalization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;

namespace SmartView
{
  class GetDayOfWeekStr : ICustomFunctionOperatorFormattable
  {
    public static string GetDayOfWeekString(DateTime date)
    {
        // A newly constructed DateTimeFormatInfo is culture-independent, so the in-memory name is
        // English whatever the thread culture; a date falling on a Friday yields "Friday".
        DateTimeFormatInfo mfi = new DateTimeFormatInfo();
        return mfi.GetDayName(date.DayOfWeek);
    }
    
    #region ICustomFunctionOperatorFormattable Members

        string ICustomFunctionOperatorFormattable.Format(Type providerType, params string[] operands)
        {
          // The type must match exactly, so any other provider, including a subclass, gets
          // NotSupportedException.
          if (providerType == typeof(ConnectionProviderSql))
          {
            return string.Format(@"datename(dw, {0})", operands[0]);
          }
          throw new NotSupportedException("This provider is not supported: " + providerType.Name);
        }

        #endregion

        #region ICustomFunctionOperator Members

        object ICustomFunctionOperator.Evaluate(params object[] operands)
        {
          return GetDayOfWeekString((DateTime)operands[0]);
        }

        string ICustomFunctionOperator.Name
        {
          get { return "GetDayOfWeekStr"; }
        }

        Type ICustomFunctionOperator.ResultType(params Type[] operands)
        {
          return typeof(string);
        }

        #endregion
    }
}
