/*
 * Holds the tool base management settings as an XML-serializable component configuration with the
 * root element ToolBaseManagement. The constructor that takes an ISyritiaConfigurationService
 * copies the values stored under SectionName into the new instance, and Save writes the instance
 * back under that same section.
 */
using Syritia.Components;
using JetBrains.Annotations;
using System;
using System.Xml.Serialization;

namespace BelneVel.ToolBaseManagement.Configuration
{
  [XmlRoot("ToolBaseManagement")]
  public class ToolBaseManagementConfiguration : SyritiaComponentConfiguration
  {
    #region Constants

    public const string SectionName = "BelneVel.ToolBaseManagement";

    #endregion

    #region Member

    private readonly ISyritiaConfigurationService configurationService;

    #endregion

    #region Construction

    public ToolBaseManagementConfiguration([NotNull] ISyritiaConfigurationService configurationService)
      : this()
    {
      this.configurationService = configurationService ?? throw new ArgumentNullException("configurationService");
      LoadGlobalSettings(configurationService);
    }

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor; an instance made this way keeps no
    /// configuration service.
    /// </summary>
    public ToolBaseManagementConfiguration()
    {
    }

    #endregion

    #region Properties

    [XmlAttribute("SuppressDeleteItemMessage")]
    public bool SuppressDeleteItemMessage { get; set; }

    /// <summary>
    /// The XML attribute name is ShowWarning, not the property name.
    /// </summary>
    [XmlAttribute("ShowWarning")]
    public bool IsCodeGenerationEnabledOnReset { get; set; }

    #endregion

    #region Methods

    public void Save()
    {
      configurationService.WriteConfiguration(SectionName, this);
    }

    private void LoadGlobalSettings(ISyritiaConfigurationService syritiaConfigurationService)
    {
      var storedConfiguration = syritiaConfigurationService.ReadConfiguration(SectionName) as ToolBaseManagementConfiguration;
      // When nothing is stored, or the stored object is not of this type, both flags keep their
      // default of false.
      if (storedConfiguration == null)
        return;

      IsCodeGenerationEnabledOnReset = storedConfiguration.IsCodeGenerationEnabledOnReset;
      SuppressDeleteItemMessage = storedConfiguration.SuppressDeleteItemMessage;
    }

    #endregion
  }
}
