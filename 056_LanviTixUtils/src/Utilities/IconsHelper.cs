using System;
using System.IO;
using System.Reflection;

namespace LanviTix.Utils.Utilities
{
    /// <summary>
    /// Icon relative path resolver to absolute path
    /// </summary>
    public static class IconsHelper
    {
        /// <summary>
        /// Converts icon relative path to absolute path
        /// </summary>
        /// <param name="iconName">Icon path</param>
        /// <param name="type">Type of the class</param>
        /// <returns>Absolute path of the icon</returns>
        public static string GetAdjustedIconPath(string iconName, Type type)
        {
            if (type == null || string.IsNullOrWhiteSpace(iconName))
            {
                return iconName;
            }

            // Absolute paths and URIs, and strings that are not valid URIs, are returned
            // unchanged.
            if (!Uri.TryCreate(iconName, UriKind.RelativeOrAbsolute, out Uri iconUri) || iconUri.IsAbsoluteUri)
            {
                return iconName;
            }

            // Relative icon names resolve against the folder of the assembly that defines the
            // given type.
            string extensionPath = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(type).Location) ?? string.Empty, iconName);

            // Replace the extension with .svg
            extensionPath = Path.ChangeExtension(extensionPath, ".svg");

            // When no matching .svg exists, the name is returned as given, not the changed path.
            if (!File.Exists(extensionPath))
            {
                return iconName;
            }
            
            return extensionPath;
        }
    }
}
