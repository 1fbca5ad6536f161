using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTEtherCATDeviceTypeIdentSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum idDTMSupportLevel
	{
		Unknown, 
		genericSupport, 
		Devcom,
	}
}
