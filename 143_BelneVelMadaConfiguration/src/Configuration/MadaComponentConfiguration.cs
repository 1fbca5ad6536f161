using System;
using Syritia.Components;

namespace BelneVel.MadaConfiguration.Configuration
{
  /// <summary>
  /// Defines the codegeneration component configuration
  /// </summary>
  public class MadaComponentConfiguration
  {
    /// <summary>
    /// Used for both reading and writing, so it must match the section name in the configuration
    /// file.
    /// </summary>
    private const string CodegenerationSectionName = @"BelneVel.MadaConfiguration.Codegeneration";
    private static MadaConfigurationCodegenerationSection instance = null;

    /// <summary>
    /// Gets or sets the pattern for the file name of the neural network for the axis
    /// </summary>
    public static string AxisFileNamePattern
    {
      get
      {
        return Instance.AxisFileNamePattern;
      }

      set
      {
        Instance.AxisFileNamePattern = value;
      }
    }

    /// <summary>
    /// Gets or sets the pattern for the file name of the neural network for the control
    /// </summary>
    public static string ControlFilesNamePattern
    {
      get
      {
        return Instance.ControlFilesNamePattern;
      }

      set
      {
        Instance.ControlFilesNamePattern = value;
      }
    }

    /// <summary>
    /// Gets or sets the pattern for the coupling group name
    /// </summary>
    public static string CouplingGroupNamePattern
    {
      get
      {
        return Instance.CouplingGroupNamePattern;
      }

      set
      {
        Instance.CouplingGroupNamePattern = value;
      }
    }

    /// <summary>
    /// Gets or sets the pattern for the file name of the neural network for the slaves
    /// </summary>
    public static string SlaveFileNamePattern
    {
      get
      {
        return Instance.SlaveFileNamePattern;
      }

      set
      {
        Instance.SlaveFileNamePattern = value;
      }
    }

    /// <summary>
    /// Use the name of the axis for the neural network file name
    /// </summary>
    public static bool UseAxisNamePattern
    {
      get
      {
        return Instance.UseAxisNamePattern;
      }

      set
      {
        Instance.UseAxisNamePattern = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether slaves can share motor power files
    /// </summary>
    public static bool ShareDriveFiles
    {
      get
      {
        return Instance.ShareDriveFiles;
      }

      set
      {
        Instance.ShareDriveFiles = value;
      }
    }

    /// <summary>
    /// Gets or sets the file name pattern for motor power files for sensors
    /// </summary>
    public static string SensorFileNamePattern
    {
      get
      {
        return Instance.SensorFileNamePattern;
      }

      set
      {
        Instance.SensorFileNamePattern = value;
      }
    }

    private static ISyritiaConfigurationService ConfigurationService { get; set; }

    /// <summary>
    /// Before Initialize, or after it read no matching section, this hands out a default section
    /// created on first access. Values set on it are kept only in memory.
    /// </summary>
    private static MadaConfigurationCodegenerationSection Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new MadaConfigurationCodegenerationSection();
        }

        return instance;
      }

      set
      {
        instance = value;
      }
    }

    /// <summary>
    /// Gets the configuration from the configuration file
    /// </summary>
    public static void Initialize(ISyritiaConfigurationService configurationService)
    {
      if (configurationService == null)
      {
        throw new ArgumentNullException(nameof(configurationService));
      }

      ConfigurationService = configurationService;
      // The as-cast leaves instance null when the section is absent or of another type, and the
      // Instance getter then replaces it with defaults. Any values set before this call are
      // discarded.
      instance = configurationService.ReadConfiguration(CodegenerationSectionName) as MadaConfigurationCodegenerationSection;
    }

    /// <summary>
    /// Store the configuration in the configuration file if it was initialized before
    /// </summary>
    public static void Save()
    {
      // Does nothing until Initialize has run, so values set through the properties before that
      // are never written.
      ConfigurationService?.WriteConfiguration(CodegenerationSectionName, Instance);
    }
  }
}
