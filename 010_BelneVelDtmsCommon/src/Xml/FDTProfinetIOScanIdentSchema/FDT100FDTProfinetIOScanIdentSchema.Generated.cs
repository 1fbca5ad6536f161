using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOScanIdentSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum configuredState
	{
		Unknown, 
		configuredAndPhysicallyAvailable, 
		configuredAndNotPhysicallyAvailable, 
		availableButNotConfigured, 
		notApplicable, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum resultState
	{
		Unknown, 
		provisional, 
		final, 
		error, 
		ok = final,
	}
}
