using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum busProtocol
	{
		Unknown, 
		protocol_DP, 
		protocol_IM, 
		protocol_PA, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum idDTMSupportLevel
	{
		Unknown, 
		genericSupport, 
		profileSupport, 
		blockspecificProfileSupport, 
		specificSupport, 
		identSupport, 
	}
}
