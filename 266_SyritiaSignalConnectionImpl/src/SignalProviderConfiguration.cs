using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// One signal provider of the section "Syritia.SignalConnection.SignalProviders": the name of the component that
  /// gives the signals of one side of the I/O mapping.
  /// </summary>
  [XmlRoot("SignalProvider")]
  public class SignalProviderConfiguration : SyritiaComponentConfigurationListItem
  {
    /// <summary>The component's name in the component configuration.</summary>
    [XmlAttribute, SyritiaConfigurationKey]
    public string ComponentName { get; set; }
  }
}
