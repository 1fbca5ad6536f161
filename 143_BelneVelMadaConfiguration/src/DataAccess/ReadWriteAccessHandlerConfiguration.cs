/*
 * Holds one configuration list entry that maps a data access scheme to the component providing the
 * handler factory, with both values read from XML attributes.
 */
using Syritia.Components;
using System.Configuration;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.MadaConfiguration.DataAccess
{

  [XmlRoot("ReadWriteAccesssHandler")]
  public class ReadWriteAccessHandlerConfiguration : SyritiaComponentConfigurationListItem
  {
    #region Properties

    [XmlAttribute()]
    [ConfigurationProperty("ComponentName", IsRequired = true),
    DefaultValue(""),
    Category("DataAccess"),
    Description("The name of the component to load. The component has to provide the IReadWriteAccessHandlerFactory interface.")]
    public string ComponentName
    {
      get;
      set;
    }


    /// <summary>
    /// Marked as the configuration key, so each entry is identified by its scheme; both properties
    /// are required despite their empty defaults.
    /// </summary>
    [XmlAttribute()]
    [ConfigurationProperty("DataAccessScheme", IsRequired = true, IsKey = true),
    DefaultValue(""),
    Category("DataAccess"),
    Description("The element type handled by this installer element.")]
    public string DataAccessScheme
    {
      get;
      set;
    }

    #endregion
  }
}
