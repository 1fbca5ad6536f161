using System;

/// <summary>
/// Root of the user list file (C:\KRC\USER\WaitForUserList.xml): the configuration's version and the
/// user list of the WAIT FOR and control structure forms.
/// </summary>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
[System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
public class Config
{
	private ConfigVersion versionField;

	private ConfigWaitForUserList waitForUserListField;

	[System.Xml.Serialization.XmlElement("Version", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public ConfigVersion Version
	{
		get
		{
			return versionField;
		}
		set
		{
			versionField = value;
		}
	}

	[System.Xml.Serialization.XmlElement("WaitForUserList", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public ConfigWaitForUserList WaitForUserList
	{
		get
		{
			return waitForUserListField;
		}
		set
		{
			waitForUserListField = value;
		}
	}
}
