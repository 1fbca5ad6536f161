using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum accessRights
	{
		Unknown, 
		readonly_1, 
		readwrite, 
		writeonly, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum slaveState
	{
		Unknown, 
		Init, 
		BootStrap, 
		PreOp, 
		SafeOp, 
		Operational, 
		Error, 
	}
}
