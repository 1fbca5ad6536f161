using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTOperationPhaseSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum operationPhase
	{
		Unknown, 
		notSupported, 
		engineering, 
		commissioning, 
		runtime, 
		service, 
	}
}
