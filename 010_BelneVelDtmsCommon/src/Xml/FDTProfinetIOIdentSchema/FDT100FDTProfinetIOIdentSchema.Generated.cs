using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum busProtocol
	{
		Unknown, 
		protocol_DCP, 
		protocol_IM, 
		Profinet = protocol_DCP,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum deviceRole
	{
		Unknown, 
		ProfinetIO_Controller, 
		ProfinetIO_Device, 
		ProfinetIO_MultiDevice, 
		ProfinetIO_Supervisor, 
		Undefined = Unknown,
		Controller = ProfinetIO_Controller,
		Device = ProfinetIO_Device,
		IOSupervisor = ProfinetIO_Supervisor,
		Supervisor = ProfinetIO_Supervisor,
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
