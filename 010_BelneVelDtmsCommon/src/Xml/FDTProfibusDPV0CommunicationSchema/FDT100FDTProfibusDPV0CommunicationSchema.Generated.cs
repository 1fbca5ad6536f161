using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV0CommunicationSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum connectStatus
	{
		Unknown, 
		masterConnectedOnly, 
		deviceAtLifeList, 
		deviceInDataExchange, 
		// No station answers at the requested bus address.
		unknownBusAddress,
	}
}
