/*
 * Holds a SmartList's product id, number and text id, where the text id is "." followed by
 * productId * 100000 + number.
 */
using System;
using SmartView.Classes;

namespace SmartView.Classes
{
	/// <summary>
	/// Build valid SmartList resource (i.e. SmartListID)
	/// </summary>
    public class SmartListResource
    {
        public Int16 ProductId { get; set; }
        public Int16 Number { get; set; }
        public string Id { get; set; }

        public SmartListResource()
        { }

        public SmartListResource(Int16 productId, Int16 number)
        {
            ProductId = productId;
            Number = number;
            // For example, product 3 and number 42 give ".300042"; numbers of 100000 or more would
            // spill into the product part.
            Id = String.Format(".{0}", productId * 100000 + number);
        }

        public SmartListResource(int smartlistId)
        {
            ProductId = (Int16)(smartlistId / 100000);
            Number = (Int16)(smartlistId - (ProductId * 100000));
            Id = String.Format(".{0}", smartlistId);
        }

        public SmartListResource(string smartlistId)
        {
            Id = smartlistId;
            // The first character is skipped whatever it is; ".300042" parses back to product 3
            // and number 42.
            int tempId = Convert.ToInt32(smartlistId.Substring(1));
            ProductId = (Int16)(tempId / 100000);
            Number = (Int16)(tempId - (ProductId * 100000));
        }
    }
}
