namespace BelneVel.AFApplicationCore.UnitTesting
{
  using System;
  using System.IO;

  using Syritia.Components;

  using JetBrains.Annotations;

  /// <summary>
  ///   AFApplicationCore specific TestComponentFramework. Is similar to Syritia.Components.TestComponentFramework,
  ///   but it also announces itself to TheApplication.
  /// </summary>
  public class TestComponentFramework
  {
    /// <summary>
    ///   The config file the framework is initialized from.
    /// </summary>
    private readonly string configFile;

    /// <summary>
    ///   Initializes a new instance of the <see cref="TestComponentFramework" /> class.
    /// </summary>
    /// <param name="configFile">The config file.</param>
    public TestComponentFramework([NotNull] string configFile)
    {
      if (configFile == null)
      {
        throw new ArgumentNullException(nameof(configFile));
      }

      // Null throws ArgumentNullException and empty throws ArgumentException, whose message is the
      // parameter name.
      if (string.IsNullOrEmpty(configFile))
      {
        throw new ArgumentException(nameof(configFile));
      }

      // Relative paths resolve against the AppDomain base directory, not the current directory.
      // For example "Test.config" becomes <base>\Test.config.
      this.configFile = Path.IsPathRooted(configFile)
                          ? configFile
                          : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile);
      if (!File.Exists(this.configFile))
      {
        throw new FileNotFoundException("The provided config file does not exists. FilePath = " + this.configFile, this.configFile);
      }

      this.ComponentFramework = new SyritiaComponentFramework(this.configFile, this.configFile);
      try
      {
        this.ComponentFramework.Init();
        // The framework is announced only after Init succeeds, so a failing Init leaves any
        // previously announced framework in place.
        TheApplication.AnnounceComponentFramework(this.ComponentFramework);
      }
      catch (Exception e)
      {
        // The error is also written to the console before it is rethrown unchanged.
        Console.WriteLine(e.ToString());
        throw;
      }
    }

    public SyritiaComponentFramework ComponentFramework { get; private set; }
  }
}
