/*
 * Plain record of one PDO entry: its PDO position, OdIndex/OdSubIndex address, bit length, signal
 * type and data type, plus display fields; AddPdoEntry fills it.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.EtherCat
{
	public class PdoEntry
	{
		public uint BitLength { get; set; }
		public string Comment { get; set; }
		public FDTDataTypesSchema.dataType DataType { get; set; }
		public string DataTypeAsString { get; set; }
		public bool IsVisible { get; set; }
		public string Name { get; set; }
		public ushort OdIndex { get; set; }
		public byte OdSubIndex { get; set; }
		public byte PdoIndex { get; set; }
		public FDTDataTypesSchema.signalType SignalType { get; set; }
	}
}
