using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTEtherCATScanIdentSchema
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
		AddressValid = 0x100,
		AddressSet = 0x200,
		AddressValidAndSet = AddressValid | AddressSet,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum resultState
	{
		Unknown, 
		provisional, 
		final, 
		error, 
		All,
		scanNotGoodOrWrongDevice,
	}
}
