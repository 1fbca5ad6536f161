/*
 * Carries one profile name, serialized as the ProfileName XML attribute of a Syritia component
 * configuration.
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.AFApplicationCore.OptionHandling.DataContracts
{
  public class ActiveOptionProfileConfig : SyritiaComponentConfiguration
  {
    #region Public Properties
    [XmlAttribute("ProfileName")]
    public string ProfileName { get; set; }
    #endregion
  }
}
