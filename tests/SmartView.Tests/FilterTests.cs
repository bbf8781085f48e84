/*
 * Checks that the grid's filter text is turned into SQL, and that restriction values and the month
 * and weekday name functions come out as SQL literals. Most facts call
 * DataAccess.ReplaceFilterPart through a small helper and compare the output to an exact string.
 * Date cases work out their expected values from DateTime.Today, so they hold on any run day. The
 * name-function fact is the only one that needs a database: it runs the generated SQL and compares
 * the result with the same function evaluated in .NET.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// The translation of the grid's filter text into SQL (DataAccess.ReplaceFilterPart), one case a shape.
    /// </summary>
    public class FilterTests
    {
        /// <summary>
        /// Translates one whole filter for a single field by passing the same text as both the
        /// first and third arguments of ReplaceFilterPart. The display name is given in brackets,
        /// as the grid writes it, and the physical name is the column it becomes.
        /// </summary>
        private static string Replace(string filter, int fieldType, string displayName, string physicalName)
        {
            return DataAccess.ReplaceFilterPart(filter, fieldType, filter, displayName, physicalName);
        }

        [Fact]
        public void NumbersLoseTheirTypeSuffix()
        {
            // The decimal literal's trailing m must not reach the SQL, and the bracketed display
            // name is swapped for the column name.
            Assert.Equal("CURTRXAM > 100.5", Replace("[Balance] > 100.5m", 4, "[Balance]", "CURTRXAM"));
            // Between with two suffixed literals becomes a SQL between, with both suffixes
            // dropped.
            Assert.Equal("CURTRXAM between 100 and 200", Replace("[Balance] Between(100m, 200m)", 4, "[Balance]", "CURTRXAM"));
            // Text keeps its letters.
            Assert.Equal("SIZE = 'A12s'", Replace("[Size] = 'A12s'", (int)Enums.SmartViewFieldTypes.StringField, "[Size]", "SIZE"));
        }

        [Fact]
        public void DatesBecomeSqlLiterals()
        {
            // A bracketed date literal becomes a quoted yyyyMMdd string, the form these facts
            // expect for every date.
            Assert.Equal("DOCDATE >= '20260131'", Replace("[Document Date] >= #2026-01-31#", 3, "[Document Date]", "DOCDATE"));
            // The expected text comes from the run day, so the assertions that follow stay true on
            // any date.
            var today = DateTime.Today.ToString("yyyyMMdd");
            // The Outlook-style today interval becomes an equality with today's date, not a range.
            Assert.Equal($"DOCDATE = '{today}'", Replace("IsOutlookIntervalToday([Document Date])", 3, "[Document Date]", "DOCDATE"));
            Assert.Equal($"DOCDATE < '{today}'", Replace("[Document Date] < LocalDateTimeToday()", 3, "[Document Date]", "DOCDATE"));

            // Weeks start on Sunday; intervals end on their own last day.
            var week = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            // week is the Sunday that starts the current week; for example, on a Wednesday
            // DayOfWeek is 3, so it lies three days back. Last week then runs from seven days
            // before that Sunday to the Saturday just before it.
            Assert.Equal($"DOCDATE between '{week.AddDays(-7):yyyyMMdd}' and '{week.AddDays(-1):yyyyMMdd}'", Replace("IsOutlookIntervalLastWeek([Document Date])", 3, "[Document Date]", "DOCDATE"));
            // Two weeks away is expected to start fourteen days after this week's Sunday, so a >=
            // filter keeps that bound.
            Assert.Equal($"DOCDATE >= '{week.AddDays(14):yyyyMMdd}'", Replace("[Document Date] >= LocalDateTimeTwoWeeksAway()", 3, "[Document Date]", "DOCDATE"));
        }

        [Fact]
        public void RestrictionDatesAndTimes()
        {
            // Adding 6 minus DayOfWeek lands on this week's Saturday; for example, a Wednesday (3)
            // gets 3 days added, and a Saturday gets 0.
            var saturday = DateTime.Today.AddDays(6 - (int)DateTime.Today.DayOfWeek);
            // Restriction option 5 is expected to give that Saturday as a quoted yyyyMMdd literal.
            Assert.Equal($"'{saturday:yyyyMMdd}'", DataAccess.GetRestrictionDateOptionValue(5, DateTime.Today));
            // A one-row table stands in for a restriction row; only the column name and its text
            // value matter to GetRestrictionSingleValue.
            var restriction = new DataTable();
            restriction.Columns.Add("STRTTIME");
            restriction.Rows.Add("1900-01-01 10:15:30");
            // The stored date-time text comes back as a quoted literal with a compact date, a
            // space and the time unchanged.
            Assert.Equal("'19000101 10:15:30'", DataAccess.GetRestrictionSingleValue(restriction.Rows[0], 12, 0));
        }

        [Fact]
        public void MonthAndWeekdayNamesAreTheSameInSql()
        {
            // Each function is formatted for the SQL Server provider around a quoted date literal,
            // then selected on the server. Its .NET Evaluate on the same day must give the same
            // name.
            foreach (var function in new ICustomFunctionOperatorFormattable[] { new GetMonthStr(), new GetDayOfWeekStr() })
            using (var connection = ProgramFixture.SystemDatabase())
            using (var command = new SqlCommand("select " + function.Format(typeof(ConnectionProviderSql), "'20261214'"), connection))
            {
                // The connection is opened per function, because each loop pass makes and disposes
                // its own connection and command.
                connection.Open();
                // ToString and Trim turn the scalar into text and drop any padding the server
                // returns before the names are compared.
                Assert.Equal(function.Evaluate(new DateTime(2026, 12, 14)), command.ExecuteScalar().ToString().Trim());
            }
        }

        [Fact]
        public void TextFunctionsBecomeLike()
        {
            // Contains wraps the value in % on both sides.
            Assert.Equal("CUSTNAME like '%Aaron%'", Replace("Contains([Customer Name], 'Aaron')", 5, "[Customer Name]", "CUSTNAME"));
            // StartsWith puts % only after the value. The double space is part of the expected
            // output, so any change in whitespace fails this fact.
            Assert.Equal("CUSTNAME like  'Aa%'", Replace("StartsWith([Customer Name], 'Aa')", 5, "[Customer Name]", "CUSTNAME"));
            // Negation becomes not like, and the expected text starts with a space.
            Assert.Equal(" CUSTNAME not like '%Aaron%'", Replace("Not Contains([Customer Name], 'Aaron')", 5, "[Customer Name]", "CUSTNAME"));
        }

        [Fact]
        public void EmptyTestsCompareWithBlank()
        {
            // IsNullOrEmpty maps NULL to blank with ISNULL, so one comparison matches both.
            Assert.Equal("ISNULL(CUSTNAME,'') = ''", Replace("IsNullOrEmpty([Customer Name])", 5, "[Customer Name]", "CUSTNAME"));
            // IsNull is expected to compare with blank rather than use IS NULL, with two spaces
            // before the equals sign.
            Assert.Equal("CUSTNAME  = ''", Replace("[Customer Name] IsNull", 5, "[Customer Name]", "CUSTNAME"));
        }
    }
}
