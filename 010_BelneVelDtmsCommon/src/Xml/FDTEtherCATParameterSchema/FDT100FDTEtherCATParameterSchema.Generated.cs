using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum fmmuType
	{
		Unknown, 
		MBoxState, 
		Outputs, 
		Inputs, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum port
	{
		Unknown, 
		B, 
		C, 
		D, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum smType
	{
		Unknown, 
		MBoxOut, 
		MBoxIn, 
		Outputs, 
		Inputs, 
		Unused,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum transitionType
	{
		Unknown, 
		IP, 
		PS, 
		PI, 
		SP, 
		SO, 
		SI, 
		OS, 
		OP, 
		OI, 
		IB, 
		BI, 
		II, 
		PP, 
		SS, 
		/// <summary>Bootstrap to pre-operational.</summary>
		BP,
		/// <summary>Init to safe-operational.</summary>
		IS,
		/// <summary>Operational to bootstrap.</summary>
		OB,
		/// <summary>Bootstrap to operational.</summary>
		BO,
	}
}
