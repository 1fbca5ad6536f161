/*
 * Prepares the component framework before any extraction work. It ensures the application config
 * directory exists and copies the executable's config file into it. It grants the current user
 * full control on that directory and normalizes the user config path. It then builds and
 * initializes a Syritia framework from both files and fetches the extractor component by its
 * registered name. InitializeProjectExtractorComponent is the only public entry, and it repeats
 * the whole setup on every call.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Syritia.Components;
using BelneVel.AFApplicationCore;

namespace BelneVel.ProjectExtractor.Implementation
{
  public class ProjectExtractorComponentInitializer
  {
    private const string ProjectExtractorComponent = "BelneVel.ProjectExtractor.ProjectExtractorComponent";

    public static ProjectExtractorComponent InitializeProjectExtractorComponent(string userConfigPath)
    {
      // The lookup is by name, and the result is cast to ProjectExtractorComponent, so a component
      // registered under that name with another type throws here.
      return ( ProjectExtractorComponent ) SetupComponentFramework(userConfigPath).GetComponent(ProjectExtractorComponentInitializer.ProjectExtractorComponent);
    }

    private static string CreateValidUserConfigPath(string userConfigPath, string targetConfigDirectory)
    {
      if(string.IsNullOrEmpty(userConfigPath))
      {
        userConfigPath = Path.Combine(targetConfigDirectory, "user.config");
      }
      else if(string.IsNullOrWhiteSpace(Path.GetFileName(userConfigPath)))
      {
        userConfigPath = Path.Combine(userConfigPath, "user.config");
      }
      else if(Path.GetExtension(userConfigPath) != ".config")
      {
        userConfigPath = userConfigPath + ".config";
      }
      return userConfigPath;
    }

    private static void GrantAccess(string fullPath)
    {
      var dInfo = new DirectoryInfo(fullPath);
      var dSecurity = dInfo.GetAccessControl();
      var currentUser = WindowsIdentity.GetCurrent().User;
      // ContainerInherit and ObjectInherit with NoPropagateInherit pass the full-control rule to
      // immediate subfolders and files only, not to deeper levels.
      dSecurity.AddAccessRule(new FileSystemAccessRule(currentUser, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
      dInfo.SetAccessControl(dSecurity);
    }

    private static SyritiaComponentFramework SetupComponentFramework(string userConfigPath)
    {
      string configDirectoryPath = TheApplication.ApplicationConfigFilesLocation;
      string appConfigAtApplicationLocation = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

      if(!Directory.Exists(configDirectoryPath))
      {
        Directory.CreateDirectory(configDirectoryPath);
      }

      string configFileName = Path.GetFileName(appConfigAtApplicationLocation);
      string appConfigPath = Path.Combine(configDirectoryPath, configFileName);

      if(!File.Exists(appConfigPath))
      {
        File.Copy(appConfigAtApplicationLocation, appConfigPath, true);
      }

      // This copy runs with overwrite on every start, so the config directory always holds the
      // application config currently beside the executable.
      File.Copy(appConfigAtApplicationLocation, appConfigPath, true);

      GrantAccess(configDirectoryPath);
      // The user config path is normalized only after the directory exists and access is granted,
      // and a relative name stays relative.
      userConfigPath = CreateValidUserConfigPath(userConfigPath, configDirectoryPath);

      var syritiaComponentFramework = new SyritiaComponentFramework(appConfigPath, userConfigPath);
      // Init runs before the framework is returned, so the caller's GetComponent works on an
      // initialized framework.
      syritiaComponentFramework.Init();
      return syritiaComponentFramework;
    }
  }
}
