/*
 * Two Kdml enumerations, each with Unknown at 0; in IecDataType, the uppercase UNKNOWN is a
 * separate member with value 22.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.Kdml
{
	public enum Direction {
		Unknown,
		Input,
		Output,
	}
	
	public enum IecDataType {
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
		UNKNOWN,
	}
}
