using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProcessImageSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum dataFormat
	{
		Unknown, 
		littleEndian, 
		bigEndian, 
	}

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
		TimeOfDay, 
		DateAndTime, 
		STRING, 
		BYTE, 
		WORD, 
		DWORD, 
		LWORD, 
		WSTRING, 
		STRUCT, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum signalClassification
	{
		Unknown, 
		io, 
		safeIo, 
	}
}
