/*
 * Turns .NET values into SQL literals and builds SQL expression text by plain string
 * concatenation. The static methods share no state. FormatDate supplies the date part of
 * FormatTime, and FormatString quotes the literal pieces that GetMaskStringSql places between
 * substring calls.
 */
namespace SmartView.Classes
{
    using System;
    using System.Globalization;

    class SqlHelper
    {
        public static string AddBrackets(string unformattedString)
        {
            // Null, empty or whitespace-only input comes back unchanged, so null stays null;
            // "Name" becomes "[Name]".
            return string.IsNullOrWhiteSpace(unformattedString) ? unformattedString : string.Format("[{0}]", unformattedString);
        }

        public static string FormatString(string unformatted)
        {
            // Null and "" both give the empty SQL string ''; each single quote is doubled, so
            // O'Brien becomes 'O''Brien'.
            return string.IsNullOrEmpty(unformatted) ? "''" : string.Format("'{0}'", unformatted.Replace("'", "''"));
        }

        public static short FormatBoolean(bool booleanValue)
        {
            return (short)(booleanValue ? 1 : 0);
        }

        public static string FormatDate(DateTime dateValue)
        {
            // Invariant culture plus zero padding give an unseparated yyyyMMdd literal: month 3
            // and day 5 become 03 and 05.
            string year = dateValue.Year.ToString(CultureInfo.InvariantCulture).PadLeft(4, '0');
            string month = dateValue.Month.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            string day = dateValue.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');

            return string.Format("'{0}{1}{2}'", year, month, day);
        }

        public static string FormatTime(DateTime timeValue)
        {
            string hour = timeValue.Hour.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            string minute = timeValue.Minute.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            string second = timeValue.Second.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');

            // The date part is always FormatDate of 1900-01-01 with its quotes removed, so
            // 14:07:09 becomes '19000101 14:07:09'.
            return string.Format("'{0} {1}:{2}:{3}'", FormatDate(new DateTime(1900, 1, 1)).Replace("'", string.Empty), hour, minute, second);
        }

        public static string GetMaskStringSql(string fieldName, string mask)
        {
            // A null, empty or whitespace-only mask returns the bare field name.
            if (string.IsNullOrWhiteSpace(mask))
            {
                return fieldName;
            }

            string returnValue = string.Empty;
            string include = string.Empty;
            string literal = string.Empty;
            int pos = 0;
            int count = 0;
            // SQL substring positions are 1-based, so the first run of X characters starts at 1.
            int start = 1;
            bool first = true;

            // include is "X" inside a run of X characters and otherwise holds the last literal
            // character, while literal builds up the current non-X run. For mask "XX-XXX" on field
            // f, the result is '' + substring(f,1,2) + '-' + substring(f,3,3). The leading ''
            // comes from the empty literal before the first X.
            for (; pos < mask.Length; pos++)
            {
                if (mask.Substring(pos, 1) == "X")
                {
                    if (include != "X")
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            returnValue += " + ";
                        }

                        returnValue += FormatString(literal);
                        literal = string.Empty;
                        count = 1;
                        include = "X";
                    }
                    else
                    {
                        count++;
                    }
                }
                else
                {
                    if (include == "X")
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            returnValue += " + ";
                        }

                        returnValue += string.Format("substring({0},{1},{2})", fieldName, start, count);
                        start += count;
                        include = mask.Substring(pos, 1);
                        literal = include;
                    }
                    else
                    {
                        literal += mask.Substring(pos, 1);
                    }
                }
            }

            // The final run is always appended. A mask with no X, such as "--", leaves first true
            // and returns only '--'.
            if (!first)
            {
                returnValue += " + ";
            }

            if (include == "X")
            {
                returnValue += string.Format("substring({0},{1},{2})", fieldName, start, count);
            }
            else
            {
                returnValue += FormatString(literal);
            }

            return returnValue;
        }

        public static string GetBooleanSql(string fieldName)
        {
            // Any other value, including NULL, matches neither branch and gives ''.
            return string.Format("case {0} when 1 then 'Yes' when 0 then 'No' else '' end", fieldName);
        }

        public static string GetSummaryMethodSql(short summaryMethod)
        {
            // Codes 2 to 6 map to aggregate names; any other code, including 1, gives an empty
            // string.
            switch (summaryMethod)
            {
                case 2:
                    return "SUM";
                case 3:
                    return "COUNT";
                case 5:
                    return "MAX";
                case 6:
                    return "MIN";
                case 4:
                    return "AVG";
            }

            return string.Empty;
        }
    }

    static class StringExtensions
    {
        /// <summary>
        /// The same quoting as SqlHelper.FormatString, written as an extension of the string.
        /// </summary>
        public static string FormatString(this string unformatted)
        {
            // Delegates directly, so null and empty input both give ''.
            return SqlHelper.FormatString(unformatted);
        }
    }
}
