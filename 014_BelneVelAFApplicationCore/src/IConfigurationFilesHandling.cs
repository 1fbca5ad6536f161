/*
 * Exposes configuration file locations and names, and copies config files from additional folders,
 * optionally forced, returning a bool.
 */
namespace BelneVel.AFApplicationCore
{
    using System.Collections.Generic;

    public interface IConfigurationFilesHandling
    {
        string ConfigFilesLocation { get; }
        string ConfigFileName { get; }
        string UserConfigFile { get; }
        bool CopyConfigFiles(IEnumerable<string> additionalFolders, bool forceCopy);
    }
}
