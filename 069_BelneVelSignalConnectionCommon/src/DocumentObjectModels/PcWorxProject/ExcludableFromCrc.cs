/*
 * Base XML model that keeps an exclude-from-CRC flag as a bool but serializes it as the integer
 * attribute ExCRC, which is either 0 or 1.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using BelneVel.CodeGeneration;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
	public class ExcludableFromCrc
	{
		bool exCrc = false;
		
		[XmlAttribute("ExCRC")]
		public int ExCrc
		{
			[DebuggerStepThrough]
			get
			{
				return exCrc ? 1 : 0;
			}
			[DebuggerStepThrough]
			set
			{
				const string errorString = "value is invalid: {0}";
				// Only 0 and 1 are accepted. Any other value, for example 2, throws
				// ArgumentException and leaves the flag unchanged.
				switch(value)
				{
					case 0:
						exCrc = false;
						break;
					case 1:
						exCrc = true;
						break;
					default
						:throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorString, value));
				}
			}
		}
	}
}
