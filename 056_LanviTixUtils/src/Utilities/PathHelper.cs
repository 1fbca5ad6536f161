/*
 * Builds folder and icon paths from the entry assembly's folder and from the folder of the
 * assembly that defines a given type.
 */
using System;
using System.IO;
using System.Reflection;

namespace LanviTix.Utils.Utilities
{
    public static class PathHelper
    {
        public static string GetApplicationFolderAbsolute() => Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? "");

        public static string GetAssemblyFolderAbsolute(Type localType) => Path.GetDirectoryName(Assembly.GetAssembly(localType).Location);

        public static string GetAssemblyFolderRelative(Type localType)
        {
            var applicationFolder = GetApplicationFolderAbsolute();
            var dllFolder = GetAssemblyFolderAbsolute(localType);
            // When the application folder is rooted, Path.Combine returns it unchanged, so the
            // Replace strips it from the assembly path. With the app in C:\App and the assembly in
            // C:\App\Plugins, the result is \Plugins, and GetFullIconName then builds
            // ..\Plugins/Icons/name.
            var combine = Path.Combine(dllFolder, applicationFolder);
            return dllFolder.Replace(combine, "");
        }

        public static string GetFullIconName(Type localType, string localIconName) => ".." + GetAssemblyFolderRelative(localType) + "/Icons/" + localIconName;

        public static string GetIconPathAbsolute(Type localType, string localIconName) => GetAssemblyFolderAbsolute(localType) + "/Icons/" + localIconName;
    }
}
