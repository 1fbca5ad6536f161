/*
 * Reads the installer strategy configuration by merging factory data from the configuration
 * service with an optional user file named ActivationFilter.config in the user data directory. The
 * user file is read first. The factory data is then read after its user section is reset. When a
 * user configuration exists, its flags win and the two ignore-filter lists are united. Without a
 * service provider or configuration service the result is null.
 */
namespace BelneVel.DeploymentPackage.Installer.Implementation
{
  using System;
  using System.Configuration;
  using System.IO;
  using System.Linq;
  using CoreUtil.Logging;
  using BelneVel.Common.Configuration;
  using BelneVel.AFApplicationCore;
  using Syritia.Components;

  public class InstallerConfigurationReader
  {
    /// <summary>
    /// Section name used both for the configuration service and for the section looked up in the
    /// user file.
    /// </summary>
    private const string InstallerStrategySection = "BelneVel.InstallerStrategy";

    /// <summary>
    /// User defined filter list for ignoring files configuration.
    /// </summary>
    private const string UserDefinedActivationFilter = "ActivationFilter.config";

    /// <summary>
    /// Gets the configuration instance if available.
    /// </summary>
    /// <param name="serviceProvider">Service provider to access the Ioc container.</param>
    /// <returns>
    /// The content of the configuration file or null
    /// if it could not be loaded.
    /// </returns>
    public static InstallerStrategyConfiguration GetConfiguration(IServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
      {
        return null;
      }

      var configService = serviceProvider.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
      if (configService == null)
      {
        return null;
      }

      // The user file is read before the service's user section is reset, so it does not depend on
      // what the service held.
      var userDefinedConfigData = GetUserDefinedConfiguration();

      // Resets this section's user part in the service before reading; whatever is read next is
      // treated as the factory-defined data.
      configService.ResetUserSection(InstallerStrategySection);
      var factoryDefinedConfigData = configService.ReadConfiguration(InstallerStrategySection) as InstallerStrategyConfiguration;
      
      // An empty filter array stands in when nothing was read, so the Union below always has a
      // non-null factory source.
      if (factoryDefinedConfigData == null)
      {
        factoryDefinedConfigData = new InstallerStrategyConfiguration();
        factoryDefinedConfigData.IgnoreFilter = new AddFilter[] {};
      }

      if (userDefinedConfigData == null)
      {
        return factoryDefinedConfigData;
      }

      // User flags replace the factory ones. The filters are a union with AddFilter as the
      // equality comparer, factory entries first. For example, factory {A, B} and user {B, C} give
      // {A, B, C}.
      var final = new InstallerStrategyConfiguration()
      {
        DeleteSurplusFiles = userDefinedConfigData.DeleteSurplusFiles,
        IgnoreExternalFiles = userDefinedConfigData.IgnoreExternalFiles,
        IgnoreFilter = factoryDefinedConfigData.IgnoreFilter.ToList().Union(userDefinedConfigData.IgnoreFilter.ToList(), new AddFilter()).ToArray()
      };

      return final;
    }

    /// <summary>
    /// Gets the user defined configuration.
    /// </summary>
    /// <returns>The user defined activation filters.</returns>
    private static InstallerStrategyConfiguration GetUserDefinedConfiguration()
    {
      var appEnvironment = ApplicationEnvironment.Current;
      
      // Not applicable for an unknown installation type or inside WorkVisual.
      if (appEnvironment.InstallationType == KRCInstallationType.Unknown || AFApplicationCore.TheApplication.IsWorkVisualApplication)
      {
        return null;
      }

      try
      {
        var location = Path.Combine(appEnvironment.UserDataDirectory, InstallerConfigurationReader.UserDefinedActivationFilter);

        if (!File.Exists(location))
        {
          return null;
        }
      
        // Opens the given file as if it were an application configuration file, so its sections
        // can be read through the standard configuration API.
        var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = location }, ConfigurationUserLevel.None);

        var section = config.GetSection(InstallerStrategySection);

        if (section == null || section.ElementInformation == null)
        {
          return null;
        }

        foreach (var property in section.ElementInformation.Properties)
        {
          var collection = ((System.Configuration.PropertyInformation)property).Value as ConfigurationElementCollection;
          
          if (collection == null)
          {
            continue;
          }

          // Each element's "Data" property is found by reflection. Elements without it, or whose
          // value is not an InstallerStrategyConfiguration, are skipped.
          foreach (ConfigurationElement item in collection)
          {
            var prop = item.ElementInformation.Type.GetProperty("Data");
            if (prop == null)
            {
              continue;
            }

            var ff = prop.GetValue(item, null) as InstallerStrategyConfiguration;
            if (ff != null)
            {
              // The first matching element wins; later ones are ignored.
              return ff;
            }
          }
        }

        return null;
      }
      catch (Exception e)
      {
        // Any read or parse failure is logged and treated like a missing file.
        DebugLogger.WriteError(e);
        return null;
      }
    }
  }
}
