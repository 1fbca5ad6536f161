/*
 * Enumerations for the Fdcml XML data. Every enum here starts with Unknown at 0, followed by
 * members numbered 1, 2, 3 and so on in order, so a field that was never set reads as Unknown
 * rather than as a real value.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	public enum Access 
	{
		Unknown,
		RW,
		RO,
		WO,
	}
	
	public enum CRCZeroRepresentation {
		Unknown,
		One,
		Two,
	}
	
	public enum CommunicationEntityType {
		Unknown,
		Slave,
		Master,
		Client,
		Server,
		Interconnection,
		Peer,
		MasterSlave,
		Devicemodule,
		Passivedevice,
	}
	
	public enum Direction {
		Unknown,
		In,
		InUni,
		Out,
		OutUni,
		InOut,
	}
	
	public enum EmbeddedDatatype {
		Unknown,
		/// <summary>
		/// Boolean (1) and Bool (2) are separate members, not aliases, so code that matches one
		/// will not match the other.
		/// </summary>
		Boolean,
		Bool,
		Integer8,
		Integer16,
		Integer32,
		Integer64,
		Unsigned8,
		Unsigned16,
		Unsigned32,
		Unsigned64,
		Float32,
		Float64,
		Bitstring8,
		Bitstring16,
		Bitstring32,
		Bitstring64,
		BinaryDate,
		BinaryDate2000,
		Date7,
		Date2,
		TimeOfDay6,
		TimeOfDay4,
		TimeDifference6,
		TimeDifference4,
		TimeValue,
		Time,
		ITime,
		FTime,
		LTime,
		UniversalTime,
		FieldbusTime,
		VisibleString,
		OctetString,
		OctetString1,
		OctetString2,
		OctetString4,
		OctetString8,
		OctetString16,
		BinaryTime0,
		BinaryTime1,
		BinaryTime2,
		BinaryTime3,
		BinaryTime4,
		BinaryTime5,
		BinaryTime6,
		BinaryTime7,
		BinaryTime8,
		BinaryTime9,
		CompactBooleanArray,
		DateAndTime,
		Record,
		Array,
	}
	
	public enum Interpretation {
		Unknown,
		Bit,
		Unsigned,
		Integer,
	}
	
	public enum Name {
		Unknown,
		Eq,
		Lt,
		Gt,
		Neq,
		Leq,
		Geq,
	}
	
	public enum ProcessDataItemDirection {
		Unknown,
		Input,
		Output,
	}
	
	public enum SignalType {
		Unknown,
		Digital,
		Analog,
		X,
	}
	
	public enum TerminalDirection {
		Unknown,
		In,
		Out,
		No,
	}
	
	public enum YesNo {
		/// <summary>
		/// No is 1 and Yes is 2, so neither matches a 0/1 flag; convert by name, not by number.
		/// </summary>
		Unknown,
		No,
		Yes,
	}
}
