namespace BelneVel.Dtms.EtherCat.Ctk
{
	using System.Collections.Generic;

	using EcCore;

	using EcEniEngine;
	using EcEniEngine.Extensions;
	using BelneVel.Dtms.EtherCat;

	/// <summary>
	/// slave parameter
	/// </summary>
	public class EcParameter
	{
		/// <summary>
		/// Gets or sets the entries.
		/// </summary>
		internal IEnumerable<EcParameterEntry> Entries { get; set; }
		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		internal uint Index { get; set; }
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		internal string Name { get; set; }

		/// <summary>
		/// Gets the entries.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<EcParameterEntry> GetEntries()
		{
			// Entries is set only by GetParametersOfSlave; a parameter built elsewhere may return
			// null here.
			return this.Entries;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns></returns>
		public string GetName()
		{
			return this.Name;
		}
	}
}
