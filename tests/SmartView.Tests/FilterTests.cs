using System;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// The translation of the grid's filter text into SQL (DataAccess.ReplaceFilterPart), one case a shape.
    /// </summary>
    public class FilterTests
    {
        private static string Replace(string filter, int fieldType, string displayName, string physicalName)
        {
            return DataAccess.ReplaceFilterPart(filter, fieldType, filter, displayName, physicalName);
        }

        [Fact]
        public void NumbersLoseTheirTypeSuffix()
        {
            Assert.Equal("CURTRXAM > 100.5", Replace("[Balance] > 100.5m", 4, "[Balance]", "CURTRXAM"));
            Assert.Equal("CURTRXAM between 100 and 200", Replace("[Balance] Between(100m, 200m)", 4, "[Balance]", "CURTRXAM"));
        }

        [Fact]
        public void DatesBecomeSqlLiterals()
        {
            Assert.Equal("DOCDATE >= '20260131'", Replace("[Document Date] >= #2026-01-31#", 3, "[Document Date]", "DOCDATE"));
            var today = DateTime.Today.ToString("yyyyMMdd");
            Assert.Equal($"DOCDATE = '{today}'", Replace("IsOutlookIntervalToday([Document Date])", 3, "[Document Date]", "DOCDATE"));
            Assert.Equal($"DOCDATE < '{today}'", Replace("[Document Date] < LocalDateTimeToday()", 3, "[Document Date]", "DOCDATE"));
        }

        [Fact]
        public void TextFunctionsBecomeLike()
        {
            Assert.Equal("CUSTNAME like '%Aaron%'", Replace("Contains([Customer Name], 'Aaron')", 5, "[Customer Name]", "CUSTNAME"));
            Assert.Equal("CUSTNAME like  'Aa%'", Replace("StartsWith([Customer Name], 'Aa')", 5, "[Customer Name]", "CUSTNAME"));
            Assert.Equal(" CUSTNAME not like '%Aaron%'", Replace("Not Contains([Customer Name], 'Aaron')", 5, "[Customer Name]", "CUSTNAME"));
        }

        [Fact]
        public void EmptyTestsCompareWithBlank()
        {
            Assert.Equal("ISNULL(CUSTNAME,'') = ''", Replace("IsNullOrEmpty([Customer Name])", 5, "[Customer Name]", "CUSTNAME"));
            Assert.Equal("CUSTNAME  = ''", Replace("[Customer Name] IsNull", 5, "[Customer Name]", "CUSTNAME"));
        }
    }
}
