using System;
using SmartView.Classes;

namespace SmartView.Classes
{
	/// <summary>
	/// Extender SmartList resource parsed from a SmartList ID.
	/// </summary>
	public class ExtenderResource
	{
		#region Public Properties

		public Int16 Type { get; set; }
		public string Id { get; set; }

		#endregion	

		#region Constructors

		public ExtenderResource()
		{}
		
		public ExtenderResource(string smartlistId)
		{
			// The first character is dropped and the rest is split on ':'. For example, ":2:ABC"
			// gives Type 2 and Id "ABC". Input with no ':' after that makes parts[1] throw.
			string[] parts = smartlistId.Substring(1).Split(':');

			Type = Convert.ToInt16(parts[0]);
			Id = parts[1];
		}
		
		#endregion
	}
}
