/*
 * Classifies a SmartList as Dynamics, Extender or SmartList Builder, either from the prefix of its
 * text id or from a connector type and product id. It also builds a Dynamics-prefixed id from a
 * resource.
 */
using System;
using SmartView.Classes;

namespace SmartView.Classes
{
	/// <summary>
	/// Determines the correct method based on SmartListResource
	/// </summary>
	class SmartListHelper
	{
        public static Enums.SmartListType GetSmartListType(string smartlistId)
        {
            return GetSmartListType(smartlistId, out _);
        }

        public static Enums.SmartListType GetSmartListType(string smartlistId, out string modifiedSmartListId)
		{
			// Building the resource parses the text after the first character as an Int32, so a
			// Dynamics id whose rest is not a number throws here.
			if (smartlistId.StartsWith(Constants.DynamicsPrefix))
			{
                SmartListResource smartlistResource = new SmartListResource(smartlistId);
                modifiedSmartListId = smartlistId;
				return Enums.SmartListType.Dynamics;
			}
			
			modifiedSmartListId = smartlistId;
			if (smartlistId.StartsWith(Constants.ExtenderPrefix))
				return Enums.SmartListType.Extender;
			
			return Enums.SmartListType.SmartListBuilder;
		}

		public static Enums.SmartListType GetSmartListType(Enums.ConnectorType connector, Int16 productId, Int16 smartlistNumber)
		{
			switch (connector)
			{
				case Enums.ConnectorType.DynamicsGp:
					return Enums.SmartListType.Dynamics;
				case Enums.ConnectorType.SmartListBuilder:
					if (productId == Constants.ExtenderDict)
						return Enums.SmartListType.Extender;
					else
						return Enums.SmartListType.SmartListBuilder;
				default:
					return Enums.SmartListType.Dynamics;
			}
		}

        public static string GetModifiedSmartListId(SmartListResource smartlist)
        {
            // For example, ProductId 1 and Number 5 give the prefix followed by "32773".
            return Constants.DynamicsPrefix + Convert.ToString((smartlist.ProductId * 32768) + smartlist.Number);
        }
	}
}
