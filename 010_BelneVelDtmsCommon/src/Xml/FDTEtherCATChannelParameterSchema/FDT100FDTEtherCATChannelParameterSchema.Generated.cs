using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum iecDataType
	{
		Unknown, 
		BOOL, 
		SINT, 
		INT, 
		DINT, 
		LINT, 
		USINT, 
		UINT, 
		UDINT, 
		ULINT, 
		REAL, 
		LREAL, 
		TIME, 
		DATE, 
		TIMEOFDAY, 
		DATEANDTIME, 
		STRING, 
		BYTE, 
		WORD, 
		DWORD, 
		LWORD, 
		WSTRING, 
		UNKNOWN_1, 
		DOMAIN,
	}
}
