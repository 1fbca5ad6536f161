/*
 * One XML ControllerSetting item keyed by KrcType, keeping the supply voltage lists as
 * comma-separated strings that ControllerSettingsProvider splits into integers.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AtomsServices
{
  [XmlRoot("ControllerSetting")]
  public class ControllerSettingsConfiguration : SyritiaComponentConfigurationListItem
  {
    public static readonly string SectionName = "BelneVel.DeviceController.Settings";

    [XmlAttribute]
    [SyritiaConfigurationKey]
    public string KrcType { get; set; }

    [XmlAttribute]
    public string MaxDcNominalSupplyVoltages { get; set; }

    [XmlAttribute]
    public string MinDcNominalSupplyVoltages { get; set; }

    /// <summary>
    /// DefaultValue only makes XmlSerializer omit the attribute on writing when it equals "380"; on
    /// reading, a missing attribute does not set the property to "380".
    /// </summary>
    [XmlAttribute]
    [DefaultValue("380")]
    public string SupportedNominalAcSupplyVoltages { get; set; }

    [XmlAttribute]
    public string SupportedNominalDcSupplyVoltages { get; set; }

    [XmlAttribute]
    [DefaultValue("380")]
    public string SupportedSupplyVoltages { get; set; }

    /// <summary>
    /// Joins the key and four of the lists with " : "; the nominal AC list is left out.
    /// </summary>
    public override string ToString()
    {
      return KrcType + " : " + SupportedSupplyVoltages + " : " + SupportedNominalDcSupplyVoltages + " : " + MinDcNominalSupplyVoltages + " : " + MaxDcNominalSupplyVoltages;
    }
  }
}
