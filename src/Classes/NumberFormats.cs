/*
 * Maps numeric setting codes to decimal, thousands and credit symbols, and builds composite format
 * strings such as "{0:#,##0.00}" for currency, quantity and percent values with zero to five
 * decimal places. GenerateNumberFormats writes its results into caller-supplied arrays. As a side
 * effect it replaces the current culture with a copy whose decimal and group separators come from
 * the settings, so the "." and "," in every generated format display as those symbols. Negative
 * amounts are shown with a minus sign, parentheses or credit text, chosen per call.
 */
using System;
using System.Globalization;

namespace SmartView.Classes
{
	/// <summary>
	/// Builds number, currency and percentage format strings.
	/// </summary>
	class NumberFormats
	{
		public static string GetDecimalSymbol(Int16 decimalSymbolNumber)
		{
			// Decimal symbol
			// Values: 1 - Space ' ', 2 - Period '.', 3 - Comma ',', 4 - Dollar '$'
			switch (decimalSymbolNumber)
			{
				case 1:
					return " "; 
				case 2:
					return ".";
				case 3:
					return ",";
				case 4:
					return "$";
				// Any other code, including 0 and negatives, falls back to a period.
				default:
					return ".";
			}
		}

        public static string GetThousandsSymbol(Int16 thousandsSymbol)
		{
			// Thousands separator symbol
			// Values: 1 - Space ' ', 2 - Period '.', 3 - Comma ',', 4 - Apostrophe '
			// Default to xxx,xxx,xxx
			switch (thousandsSymbol)
			{ 
				case 1:
					return " ";
				case 2:
					return ".";
				case 3:
					return ",";
				case 4:
					return "'";
				default:
					// Any other code gives a comma.
					return ",";
			}
		}

        public static string GetCreditSymbol(Int16 negativeSymbol)
		{
			// Negative symbol
			// Values: 1 - Minus Sign ('-'), 2 - Parenthesis "(x)", 3 - 'Cr', 4 - 'CR', 5 - 'cr'
			switch (negativeSymbol)
			{ 
				case (short)Enums.NegativeSymbol.CreditSmallcaps:
					return "Cr";
				case (short)Enums.NegativeSymbol.CreditUppercase:
					return "CR";
				case (short)Enums.NegativeSymbol.CreditLowercase:
					return "cr";
				// Every other code gives an empty string, so only the credit layouts below put
				// text from here into a format.
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Fills indexes 0 to 5 of each of the six arrays, where the index is the number of decimal
		/// places. Each array needs at least six entries, or an IndexOutOfRangeException is thrown
		/// partway through. The changed CurrentCulture stays in place after return.
		/// </summary>
		public static void GenerateNumberFormats(string currencySymbol, Int16 currencySymbolPlacement, bool includeSpace, 
								Int16 negativeSymbol, Int16 negativeSymbolPlacement, Int16 negativeSymbolAmountPlacement,
								Int16 decimalSymbolNumber, Int16 thousandsSymbol, 
								ref string[] currencyFormats, ref string[] currencyThousandsFormats, 
								ref string[] quantityFormats, ref string[] quantityThousandsFormats, 
								ref string[] percentFormats, ref string[] percentThousandsFormats)
		{
			// In a format "." stands for the decimal point and "," groups thousands; the symbols
			// shown for them are the current culture's, set here from the settings.
			var culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator = GetDecimalSymbol(decimalSymbolNumber);
			culture.NumberFormat.NumberGroupSeparator = GetThousandsSymbol(thousandsSymbol);
			CultureInfo.CurrentCulture = culture;
			string decimalSymbol = ".";
            string thousandsPattern = "#,##0";
            string creditSymbol = GetCreditSymbol(negativeSymbol);
			string tempCurSymbol = currencySymbol;

			// With includeSpace, a "$" placed before the amount becomes "$ " and one placed after
			// it becomes " $".
			if (includeSpace)
				tempCurSymbol = (currencySymbolPlacement == (short)Enums.CurrencySymbolPlacement.Before) ? currencySymbol.PadRight(currencySymbol.Length + 1) : currencySymbol.PadLeft(currencySymbol.Length + 1);

			for (short decplaces = 0; decplaces < 6; decplaces++)
			{
				//eg. decimalSymbol = "." and decplaces = 2, then decplacesString is .00
				string decplacesString = string.Empty;
				if (decplaces != 0)
					decplacesString = decimalSymbol + new string('0', decplaces);

				// Doubled braces come out of string.Format as literal braces. With decplaces 2
				// this yields "{0:0.00}", "{0:#,##0.00}", "{0:0.00%}" and "{0:#,##0.00%}". These
				// plain versions stay unless the parenthesis case overwrites them.
				quantityFormats[decplaces] = string.Format("{{0:0{0}}}", decplacesString);
				quantityThousandsFormats[decplaces] = string.Format("{{0:{0}{1}}}", thousandsPattern, decplacesString);

				percentFormats[decplaces] = string.Format("{{0:0{0}%}}", decplacesString);
				percentThousandsFormats[decplaces] = string.Format("{{0:{0}{1}%}}", thousandsPattern, decplacesString);

				switch (negativeSymbol)
				{
					// A single-section format leaves negatives to the default leading minus sign,
					// e.g. "{0:$0.00}" shows -5 as "-$5.00".
					case (short)Enums.NegativeSymbol.Minus:
                        if (currencySymbolPlacement == (short)Enums.CurrencySymbolPlacement.Before)
						{
							currencyFormats[decplaces] = string.Format("{{0:{0}0{1}}}", tempCurSymbol, decplacesString);
							currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2}}}", tempCurSymbol, thousandsPattern, decplacesString);
						}
						else
						{
							currencyFormats[decplaces] = string.Format("{{0:0{0}{1}}}", decplacesString, tempCurSymbol);
							currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2}}}", thousandsPattern, decplacesString, tempCurSymbol);
						}
						break;
					// The section after ';' is used for negatives and shows the absolute value, so
					// "{0:$0.00;($0.00)}" shows -5 as "($5.00)". Quantities and percents get the
					// same parentheses here, replacing the formats set above.
					case (short)Enums.NegativeSymbol.Parenthesis:
						if (currencySymbolPlacement == (short)Enums.CurrencySymbolPlacement.Before)
						{
							currencyFormats[decplaces] = string.Format("{{0:{0}0{1};({0}0{1})}}", tempCurSymbol, decplacesString);
							currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};({0}{1}{2})}}", tempCurSymbol, thousandsPattern, decplacesString);
						}
						else
						{
							currencyFormats[decplaces] = string.Format("{{0:0{0}{1};(0{0}{1})}}", decplacesString, tempCurSymbol);
							currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};({0}{1}{2})}}", thousandsPattern, decplacesString, tempCurSymbol);
						}

						quantityFormats[decplaces] = string.Format("{{0:0{0};(0{0})}}", decplacesString);
						quantityThousandsFormats[decplaces] = string.Format("{{0:{0}{1};({0}{1})}}", thousandsPattern, decplacesString);

						percentFormats[decplaces] = string.Format("{{0:0{0}%;(0{0}%)}}", decplacesString);
						percentThousandsFormats[decplaces] = string.Format("{{0:{0}{1}%;({0}{1}%)}}", thousandsPattern, decplacesString);
						break;
					// Negatives get the credit symbol as literal text in the second section. Which
					// layout applies depends on where the currency symbol goes and on the two
					// negative placement settings. Quantities and percents keep their plain
					// formats.
					case (short)Enums.NegativeSymbol.CreditLowercase:
					case (short)Enums.NegativeSymbol.CreditUppercase:
					case (short)Enums.NegativeSymbol.CreditSmallcaps:
						if (currencySymbolPlacement == (short)Enums.CurrencySymbolPlacement.Before)
						{
							if (negativeSymbolAmountPlacement == (short)Enums.NegativeSymbolAmountPlacement.BeforeSymbol)
							{
								if (negativeSymbolPlacement == (short)Enums.NegativeSymbolPlacement.BeginningOfNum)
								{
									// With "$" and "CR" at two places, -5 shows as "CR$5.00".
									currencyFormats[decplaces] = string.Format("{{0:{0}0{1};{2}{0}0{1}}}", tempCurSymbol, decplacesString, creditSymbol);
									currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};{3}{0}{1}{2}}}", tempCurSymbol, thousandsPattern, decplacesString, creditSymbol);
								}
								else
								{
									// The same inputs give "$CR5.00".
									currencyFormats[decplaces] = string.Format("{{0:{0}0{1};{0}{2}0{1}}}", tempCurSymbol, decplacesString, creditSymbol);
									currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};{0}{3}{1}{2}}}", tempCurSymbol, thousandsPattern, decplacesString, creditSymbol);
								}
							}
							else
							{
								// The same inputs give "$5.00CR".
								currencyFormats[decplaces] = string.Format("{{0:{0}0{1};{0}0{1}{2}}}", tempCurSymbol, decplacesString, creditSymbol);
								currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};{0}{1}{2}{3}}}", tempCurSymbol, thousandsPattern, decplacesString, creditSymbol);
							}
						}
						else
						{
							if (negativeSymbolAmountPlacement == (short)Enums.NegativeSymbolAmountPlacement.BeforeSymbol)
							{
								// With the currency symbol after the amount, -5 shows as
								// "CR5.00$".
								currencyFormats[decplaces] = string.Format("{{0:0{0}{1};{2}0{0}{1}}}", decplacesString, tempCurSymbol, creditSymbol);
								currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};{3}{0}{1}{2}}}", thousandsPattern, decplacesString, tempCurSymbol, creditSymbol);
							}
							else
							{
								if (negativeSymbolPlacement == (short)Enums.NegativeSymbolPlacement.BeginningOfNum)
								{
									// The same inputs give "5.00CR$".
									currencyFormats[decplaces] = string.Format("{{0:0{0}{1};0{0}{2}{1}}}", decplacesString, tempCurSymbol, creditSymbol);
									currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};{0}{1}{3}{2}}}", thousandsPattern, decplacesString, tempCurSymbol, creditSymbol);
								}
								else
								{
									// The same inputs give "5.00$CR".
									currencyFormats[decplaces] = string.Format("{{0:0{0}{1};0{0}{1}{2}}}", decplacesString, tempCurSymbol, creditSymbol);
									currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2};{0}{1}{2}{3}}}", thousandsPattern, decplacesString, tempCurSymbol, creditSymbol);
								}
							}
						}
						break;
					// Unknown negative codes get a single-section format built from currencySymbol
					// rather than tempCurSymbol, so includeSpace has no effect and the symbol
					// always goes before the amount.
					default:
						currencyFormats[decplaces] = string.Format("{{0:{0}0{1}}}", currencySymbol, decplacesString);
						currencyThousandsFormats[decplaces] = string.Format("{{0:{0}{1}{2}}}", currencySymbol, thousandsPattern, decplacesString);
						break;
				}
			}
		}
	}
}
