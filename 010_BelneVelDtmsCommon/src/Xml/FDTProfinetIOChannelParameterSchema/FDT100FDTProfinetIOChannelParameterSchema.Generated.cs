using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum statusChannelType
	{
		Unknown, 
		IOCS, 
		IOPS, 
		NA = Unknown,
		avalid = Unknown,
		iocs = IOCS,
		iops = IOPS,
		IO_CS = IOCS,
		IO_PS = IOPS,
	}
}
