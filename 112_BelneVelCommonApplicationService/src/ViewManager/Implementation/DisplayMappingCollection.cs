namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using System.Collections.Generic;

	/// <summary>
	/// Encapsulates information about a collection of DisplayMappings.
	/// </summary>
	internal class DisplayMappingCollection : List<DisplayMapping>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayMappingCollection"/> class. 
		/// </summary>
		internal DisplayMappingCollection()
		{
		}
	}
}
