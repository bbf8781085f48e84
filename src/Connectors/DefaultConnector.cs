namespace SmartView.Connectors;

internal class DefaultConnector
{
	/// <summary>
	/// This defines the currency settings. If you current accounting package does not have any of
	/// these settings then the defaults will be used.
	/// Please have a look at the user guide for more information.
	/// </summary>
	/// <param name="currencySymbol">This could be like $ </param>
	/// <param name="includeSpace">include space between symbol and amount</param>
	public static void GetCurrencySettings(out string currencySymbol, out short currencySymbolPlacement, out bool includeSpace, out short negativeSymbol, out short negativeSymbolPlacement, out short negativeSymbolAmountPlacement, out short decimalSymbol, out short thousandsSymbol)
	{
		// Every call returns these same fixed values and reads nothing from the accounting
		// package, so changing a default here changes it for every caller.
		currencySymbol = "$";
		currencySymbolPlacement = 0;
		includeSpace = false;
		negativeSymbol = 2;
		negativeSymbolPlacement = 0;
		negativeSymbolAmountPlacement = 0;
		decimalSymbol = 2;
		thousandsSymbol = 3;
	}
}
