/*
 * Base for execution entries that serialize as XML attributes. The subclass type decides the
 * element name used in ExternalToolMetaData's list.
 */
using System;
using System.Xml.Serialization;



namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
  [Serializable]
  public abstract class BaseExternalToolExecutionMetaData
  {
    #region XML serializable properties

    [XmlAttribute]
    public string Arguments { get; set; }

    [XmlAttribute]
    public ExternalToolExecutionTime ExecutionTime { get; set; }

    [XmlAttribute]
    public string Startup { get; set; }

    [XmlAttribute]
    public ExternalToolExecutionType Type { get; set; }

    #endregion
  }
}
