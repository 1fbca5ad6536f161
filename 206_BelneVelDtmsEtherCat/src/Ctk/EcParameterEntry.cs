using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using EcCore;

using EcEniEngine;

using BelneVel.Dtms.Base;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// parameter entry for input in DataTable
	/// </summary>
	public class EcParameterEntry
	{
		/// <summary>
		/// Gets or sets the description.
		/// </summary>		
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>		
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the od sub entry.
		/// </summary>		
		public EcSlaveCfgCoe.OdSubEntry OdSubEntry { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [read only].
		/// </summary>		
		public bool ReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the type.
		/// </summary>		
		public Type Type { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>		
		public object Value { get; set; }

		/// <summary>
		/// Gets or sets the values.
		/// </summary>		
		public IEnumerable Values { get; set; }

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>A string representation of the OD hexadecimal index.</returns>
		public override string ToString()
		{
			// Example: index 0x8000, subindex 1 gives "0x8000:01"; a null OdSubEntry throws here.
			return String.Format("0x{0:X4}:{1:D2}", this.OdSubEntry.Parent.Index, this.OdSubEntry.SubIndex);
		}
	}
}
