/*
 * Holds the fixed controller configuration directory, with a trailing backslash, for installer
 * code inside this assembly.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    internal static class ConfigActionConstants
    {
        internal const string ConfigPath = @"c:\krc\roboter\config\";
    }
}
