using System;

/// <summary>
/// A <c>Schema</c> element of the user list file's version; the forms read nothing from it.
/// </summary>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class ConfigVersionSchema
{
}
