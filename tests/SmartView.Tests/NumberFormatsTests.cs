/*
 * Checks that NumberFormats.GenerateNumberFormats builds .NET composite format strings for a
 * currency symbol, its placement, negative styles, and decimal and thousands symbols. Generate
 * makes a six-by-six array and fills each row through a ref argument. The facts read single cells
 * and apply them with string.Format. In the cells asserted, the second index matches the number of
 * decimals shown, for example [4][0] gives 0% and [1][2] gives $#,##0.00.
 */
using SmartView.Classes;
using Xunit;

namespace SmartView.Tests
{
    public class NumberFormatsTests
    {
        /// <summary>
        /// The trailing two parameters default to 2 and 3, so most facts use the standard symbols
        /// and only the last fact passes others.
        /// </summary>
        private static string[][] Generate(string symbol, short placement, bool space, short negative, short negativePlacement, short amountPlacement, short decimalSymbol = 2, short thousandsSymbol = 3)
        {
            // Each of the six rows is allocated before the call, because each one is passed by ref
            // as its own argument.
            var formats = new string[6][];
            for (int i = 0; i < 6; i++)
                formats[i] = new string[6];
            NumberFormats.GenerateNumberFormats(symbol, placement, space, negative, negativePlacement, amountPlacement, decimalSymbol, thousandsSymbol,
                ref formats[0], ref formats[1], ref formats[2], ref formats[3], ref formats[4], ref formats[5]);
            return formats;
        }

        [Fact]
        public void MinusSignWithSymbolFirst()
        {
            var formats = Generate("$", 0, false, 1, 0, 0);
            // Row 0 has the symbol but no grouping, row 1 adds #,##0 grouping, and row 2 drops the
            // symbol.
            Assert.Equal("{0:$0.00}", formats[0][2]);
            Assert.Equal("{0:$#,##0.00}", formats[1][2]);
            Assert.Equal("{0:0.00}", formats[2][2]);
            Assert.Equal("{0:0%}", formats[4][0]);
            // Applying row 1 at two decimals to 1234.5 gives $1,234.50.
            Assert.Equal("$1,234.50", string.Format(formats[1][2], 1234.5m));
        }

        [Fact]
        public void ParenthesisWithSymbolAfterAndSpace()
        {
            var formats = Generate("€", 1, true, 2, 0, 0);
            // With negative style 2, a symbol after the amount and a space, a negative amount is
            // wrapped in parentheses and includes the spaced symbol.
            Assert.Equal("(1,234.50 €)", string.Format(formats[1][2], -1234.5m));
            // Row 2 at zero decimals has no symbol, so -3 shows only as (3).
            Assert.Equal("(3)", string.Format(formats[2][0], -3m));
        }

        [Fact]
        public void CreditTextPlacements()
        {
            // Each case takes row 0 at two decimals and formats -5. Moving the negative style,
            // symbol placement or amount placement changes which credit text appears and where it
            // sits.
            Assert.Equal("Cr$5.00", string.Format(Generate("$", 0, false, 3, 0, 0)[0][2], -5m));
            Assert.Equal("$5.00CR", string.Format(Generate("$", 0, false, 4, 0, 1)[0][2], -5m));
            Assert.Equal("cr5.00$", string.Format(Generate("$", 1, false, 5, 0, 0)[0][2], -5m));
        }

        [Fact]
        public void DecimalAndThousandsSymbolsOfTheSettings()
        {
            // The culture is captured so it can be put back in finally, and whatever culture is
            // current after these calls does not reach other facts.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // With symbol arguments 3 and 2, thousands are grouped with dots and decimals use
                // a comma.
                Assert.Equal("$1.234.567,50", string.Format(Generate("$", 0, false, 1, 0, 0, 3, 2)[1][2], 1234567.5m));
                // Row 5 scales by 100 for the % format, so 123.456 shows as 12.345,60% with the
                // same symbols.
                Assert.Equal("12.345,60%", string.Format(Generate("$", 0, false, 1, 0, 0, 3, 2)[5][2], 123.456m));
                // Each assertion changes only the thousands argument; the characters between digit
                // groups show which symbol it chose.
                Assert.Equal("$1'234'567.50", string.Format(Generate("$", 0, false, 1, 0, 0, 2, 4)[1][2], 1234567.5m));
                Assert.Equal("$1 234 567.50", string.Format(Generate("$", 0, false, 1, 0, 0, 2, 1)[1][2], 1234567.5m));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
