using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace BelneVel.Dtms.Common.Xml.FDTUserMessageSchema
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum messageButtons
	{
		Unknown, 
		buttonsAbortRetryIgnore, 
		buttonsOk, 
		buttonsOkCancel, 
		buttonsRetryCancel, 
		buttonsYesNo, 
		buttonsYesNoCancel, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum messageDefault
	{
		Unknown, 
		buttonAbort, 
		buttonRetry, 
		buttonIgnore, 
		buttonOk, 
		buttonCancel, 
		buttonYes, 
		buttonNo, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum messageType
	{
		Unknown, 
		messageExclamation, 
		messageInformation, 
		messageQuestion, 
		messageStop, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum resultMessage
	{
		Unknown, 
		nobutton, 
		buttonAbort, 
		buttonRetry, 
		buttonIgnore, 
		buttonOk, 
		buttonCancel, 
		buttonYes, 
		buttonNo, 
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0"),
	Serializable()]
	public enum resultStatus
	{
		Unknown, 
		notSupported, 
		denied, 
		systemResponse, 
		ok, 
	}
}
