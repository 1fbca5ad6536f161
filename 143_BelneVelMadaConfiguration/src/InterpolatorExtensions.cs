using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using JetBrains.Annotations;

using Syritia.Components;

namespace BelneVel.MadaConfiguration
{
  /// <summary>
  /// Represents interpolator extensions.
  /// </summary>
  [XmlRoot("InterpolatorExtensions")]
  public class InterpolatorExtensions
  {
    /// <summary>
    /// Defines the configuration service.
    /// </summary>
    private ISyritiaConfigurationService configurationService;

    /// <summary>
    /// Defines the section name.
    /// </summary>
    private const string sectionName =
      "BelneVel.MadaConfiguration.InterpolatorExtensions";

    /// <summary>
    /// Defines the message id.
    /// </summary>
    private string messageId = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="InterpolatorExtensions"/> class.
    /// </summary>
    public InterpolatorExtensions()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="InterpolatorExtensions"/> class.
    /// </summary>
    /// <param name="configurationService">Specifies the configuration service.</param>
    public InterpolatorExtensions([NotNull] ISyritiaConfigurationService configurationService)
    {
      // Only this constructor creates the list. The parameterless one is for XmlSerializer and
      // leaves Extensions null until it is set.
      this.Extensions = new List<InterpolatorExtension>();
      if (configurationService == null)
        throw new ArgumentNullException("configurationService");
      this.configurationService = configurationService;
      // If the section is missing or holds anything other than an InterpolatorExtension array, the
      // list stays empty. Null entries are dropped.
      var items = configurationService.ReadConfiguration(sectionName)
        as InterpolatorExtension[];
      if (items != null)
        foreach (var item in items)
          if (item != null)
            this.Extensions.Add(item);
    }

    /// <summary>
    /// Saves the extensions.
    /// </summary>
    public void Save()
    {
      // Replaces the whole stored section with an array snapshot of the current list.
      var extensions = this.Extensions.ToArray();
      configurationService.WriteConfiguration(sectionName, extensions);
    }

    /// <summary>
    /// Used to activate the integration from ISG Virtuel with the specific interface group "MCFB"
    /// </summary>
    public void SaveDebug()
    {
      // Overwrites the stored section with one fixed entry and discards what was saved before. The
      // in-memory Extensions list is left unchanged.
      var extensions = new List<InterpolatorExtension>();
      extensions.Add(new InterpolatorExtension() {Name = "MCFB", ComponentName ="BelneVel.IsgIntegration.IsgComponent"});
      var items = extensions.ToArray();
      configurationService.WriteConfiguration(sectionName, items);
    }

    /// <summary>
    /// Gets or sets the extensions.
    /// </summary>
    public List<InterpolatorExtension> Extensions { get; set; }
  }
}
