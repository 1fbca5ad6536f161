using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum busProtocol
	{
		Unknown, 
		protocol_IBS, 
		protocol_IBS_PCP, 
		protocol_IBS_BASE_PROFILE, 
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
	}
}
