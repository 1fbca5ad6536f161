/*
 * For each option package in the Workcell repository, looks for a WorkVisual subfolder next to the
 * package file. Every top-level ux*.dll found there is registered with the application.
 */
namespace LanviTix.WoVIntegration
{
  using System;
  using System.IO;
  using System.Linq;

  using Landalia.Logging;
  using LanviTix.ApplicationCore;
  using LanviTix.ApplicationCore.Contracts;

  using BelneVel.DeploymentPackage.OptionPackage;

  /// <summary>
  ///   Handles the KOP WorkVisual extensions provided with the KOP.
  /// </summary>
  public class KopSimExtensionsFinder : ISimInitializer
  {
    private static readonly ILogger Logger = LoggerFactory.GetLogger<KopSimExtensionsFinder>();

    public void Initialize()
    {
      foreach (LandaliaOptionPackage option in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.Workcell))
      {
        string assemblyFolder = Path.GetDirectoryName(option.Path);
        // Path.GetDirectoryName gives null or empty for a root or empty path, and such packages
        // are skipped.
        if (string.IsNullOrWhiteSpace(assemblyFolder))
        {
          continue;
        }

        assemblyFolder = Path.Combine(assemblyFolder, "WorkVisual");
        if (!Directory.Exists(assemblyFolder))
        {
          continue;
        }

        // Files are sorted by normalized path so the registration order does not depend on
        // file-system order. A failing file is logged and the loop moves on to the next.
        foreach (string file in Directory.GetFiles(assemblyFolder, "ux*.dll", SearchOption.TopDirectoryOnly).OrderBy(f => f.Normalize()))
        {
          try
          {
            LanviTixApplication.RegisterAssembly(file);
          }
          catch (Exception ex)
          {
            Logger.Error("Error during AppLoader.Instance.LoadUserAssembly for '" + file + "'", ex);
          }
        }
      }
    }
  }
}
