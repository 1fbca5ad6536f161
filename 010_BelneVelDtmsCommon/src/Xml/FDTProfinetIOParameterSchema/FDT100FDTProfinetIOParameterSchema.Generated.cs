using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum consistency
	{
		Unknown, 
		itemConsistency, 
		allItemsConsistency, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum discardIOXS
	{
		Unknown, 
		Expected, 
		Zero, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum ioType
	{
		Unknown, 
		Input, 
		Output, 
		InputAndOutput, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum reduceInputSubmoduleDataLength
	{
		Unknown, 
		Expected, 
		Zero, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum reduceOutputSubmoduleDataLength
	{
		Unknown, 
		Expected, 
		Zero, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum sharedInput
	{
		Unknown, 
		IOController, 
		IOControllerShare, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum startupMode
	{
		Legacy, 
		Advanced, 
	}
}
