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
		Item1 = Expected,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum ioType
	{
		Unknown, 
		Input, 
		Output, 
		InputAndOutput, 
		input = Input,
		output = Output,
		both = InputAndOutput,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum reduceInputSubmoduleDataLength
	{
		Unknown, 
		Expected, 
		Zero, 
		Item1 = Expected,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum reduceOutputSubmoduleDataLength
	{
		Unknown, 
		Expected, 
		Zero, 
		Item1 = Expected,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum sharedInput
	{
		Unknown, 
		IOController, 
		IOControllerShare, 
		no = IOController,
		NoSharedInput = IOController,
		SharedInput = IOControllerShare,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum startupMode
	{
		Legacy, 
		Advanced, 
		advanced = Advanced,
	}
}
