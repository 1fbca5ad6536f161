using System;
using System.Xml;

#region CfgFiles

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class ConfigVersion
{
	private ConfigVersionInfo[] infoField;

	private ConfigVersionSchema[] schemaField;

	private string labelField;

	[System.Xml.Serialization.XmlElement("Info", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public ConfigVersionInfo[] Info
	{
		get
		{
			return infoField;
		}
		set
		{
			infoField = value;
		}
	}

	[System.Xml.Serialization.XmlElement("Schema", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public ConfigVersionSchema[] Schema
	{
		get
		{
			return schemaField;
		}
		set
		{
			schemaField = value;
		}
	}

	[System.Xml.Serialization.XmlAttribute]
	public string Label
	{
		get
		{
			return labelField;
		}
		set
		{
			labelField = value;
		}
	}
}

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class ConfigWaitForUserList
{
	private ConfigWaitForUserListListParam[] listParamField;

	private string monitorField;

	private string operandLevelsField;

	[System.Xml.Serialization.XmlElement("ListParam", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public ConfigWaitForUserListListParam[] ListParam
	{
		get
		{
			return listParamField;
		}
		set
		{
			listParamField = value;
		}
	}

	[System.Xml.Serialization.XmlAttribute]
	public string Monitor
	{
		get
		{
			return monitorField;
		}
		set
		{
			monitorField = value;
		}
	}

	[System.Xml.Serialization.XmlAttribute]
	public string OperandLevels
	{
		get
		{
			return operandLevelsField;
		}
		set
		{
			operandLevelsField = value;
		}
	}
}

#endregion
