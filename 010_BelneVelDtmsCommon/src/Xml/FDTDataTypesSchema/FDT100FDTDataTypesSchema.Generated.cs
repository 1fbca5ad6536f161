using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum signalType
	{
		Unknown, 
		input, 
		output, 
		@in = input,
		// Declared before Input so that the name an input value prints as (its ToString) stays Input.
		signalTypeInput = input,
		Input = input,
		Output = output,
		@out = output,
		signalTypeOutput = output,
		Item1 = input,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum statusFlag
	{
		Unknown, 
		ok, 
		warning, 
		error, 
		invalid, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum storageState
	{
		Unknown, 
		persistent, 
		transient, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum substituteType
	{
		Unknown, 
		lastValue, 
		lastValidValue, 
		upperRange, 
		lowerRange, 
	}
}
