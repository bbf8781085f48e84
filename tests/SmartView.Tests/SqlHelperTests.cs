/*
 * Checks how SqlHelper builds SQL literals: quoting strings and dates, and turning an account mask
 * into substring pieces.
 */
using System;
using SmartView.Classes;
using Xunit;

namespace SmartView.Tests
{
    public class SqlHelperTests
    {
        [Fact]
        public void QuotesStringsAndDates()
        {
            Assert.Equal("'it''s'", SqlHelper.FormatString("it's"));
            Assert.Equal("''", SqlHelper.FormatString(null));
            Assert.Equal("'20260305'", SqlHelper.FormatDate(new DateTime(2026, 3, 5)));
        }

        [Fact]
        public void MaskTurnsIntoSubstrings()
        {
            // Each run of X takes the next characters of F, counted without separators; the dash
            // is quoted. An empty mask leaves the field as it is.
            Assert.Equal("'' + substring(F,1,3) + '-' + substring(F,4,2)", SqlHelper.GetMaskStringSql("F", "XXX-XX"));
            Assert.Equal("F", SqlHelper.GetMaskStringSql("F", ""));
        }
    }
}
