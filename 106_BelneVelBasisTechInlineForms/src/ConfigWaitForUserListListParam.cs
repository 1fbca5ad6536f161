using System;

/// <summary>
/// One entry of the user list: its name is both the key and the text offered.
/// </summary>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class ConfigWaitForUserListListParam
{
	private string itemField;

	[System.Xml.Serialization.XmlAttribute]
	public string Item
	{
		get
		{
			return itemField;
		}
		set
		{
			itemField = value;
		}
	}
}
