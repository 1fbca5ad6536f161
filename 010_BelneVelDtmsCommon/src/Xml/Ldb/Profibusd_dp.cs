/*
 * Profibus settings as enumerations with fixed codes, BaudRate stored as ushort and
 * BusparameterCalculation as byte. The baud codes skip 5, 6 and 11, so never derive a code from a
 * member's position.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.Ldb
{
	public enum BaudRate : ushort {
		/// <summary>
		/// There is no Unknown member, so default(BaudRate) is this real rate.
		/// </summary>
		BaudRate9k6Bd = 0,
		BaudRate19k2Bd = 1,
		BaudRate93k75Bd = 2,
		BaudRate187k5Bd = 3,
		BaudRate500kBd = 4,
		BaudRate1M5Bd = 7,
		BaudRate3MBd = 8,
		BaudRate6MBd = 9,
		BaudRate12MBd = 10,
		BaudRate45k45Bd = 12,
	}

	public enum BusparameterCalculation : byte {
		UserDefined = 0,
		Universal = 1,
		Fast = 2,
		Dp = 3,
	}
}
