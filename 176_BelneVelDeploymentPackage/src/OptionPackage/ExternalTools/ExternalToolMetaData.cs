/*
 * An XML-serialized description of one external tool, with attributes and a list of executions
 * that starts empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
  [Serializable]
  public class ExternalToolMetaData
  {
    public ExternalToolMetaData()
    {
      ExternalToolExecutions = new List<BaseExternalToolExecutionMetaData>();
    }

    #region XML serializable properties

    [XmlAttribute]
    public string Comment { get; set; }

    /// <summary>
    /// Each XmlArrayItem maps an element name to a subclass, so a new subclass needs its own
    /// attribute here to be serialized.
    /// </summary>
    [XmlArrayItem("ExternalToolExecution", typeof(ControllerExternalToolExecutionMetaData))]
    [XmlArrayItem("WorkVisualExternalToolExecution", typeof(WorkVisualExternalToolExecutionMetaData))]
    public List<BaseExternalToolExecutionMetaData> ExternalToolExecutions { get; set; }

    [XmlAttribute]
    public string IncludeFolder { get; set; }

    [XmlAttribute]
    public string Name { get; set; }

    #endregion
  }
}
