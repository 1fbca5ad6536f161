/*
 * Lazily reads one configuration file's OptionsToDownload section and yields each entry whose data
 * is a RequiredOptionToDownload, skipping any other entries.
 */
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using System.Collections.Generic;
using System.Configuration;


namespace BelneVel.AFApplicationCore.OptionHandling
{
  public static class OptionsToDownloadConfigurationHandler
  {
    /// <summary>
    /// Gets the required started options from the configured options.
    /// </summary>
    /// <returns>The required options to be started</returns>
    public static IEnumerable<RequiredOptionToDownload> GetRequiredOptionsToDownload(string configurationPath)
    {
      // As an iterator, nothing here runs until the result is enumerated, and each new enumeration
      // reopens the file.
      var map = new ConfigurationFileMap(configurationPath);
      Configuration configuration = ConfigurationManager.OpenMappedMachineConfiguration(map);
      // A missing section gives null and an empty sequence; a section with another handler type
      // makes this cast throw.
      var parent = (Syritia.Internal.ConfigurationSectionHandler)configuration.GetSection("BelneVel.OptionsToDownload");
      if (parent == null)
      {
        yield break;
      }

      foreach (Syritia.Internal.SyritiaConfigElement el in parent.Elements)
      {
        if (el.Data is RequiredOptionToDownload data)
        {
          yield return data;
        }
      }
    }
  }

}
