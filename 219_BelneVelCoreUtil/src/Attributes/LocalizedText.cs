namespace BelneVel.CoreUtil.Attributes
{
    using System;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Reads a text by its key from the resources class given as type (the designer class with a
    /// static ResourceManager property); the key itself is the text when it is not found.
    /// </summary>
    internal static class LocalizedText
    {
        public static string Get(string key, Type resourceObjectType)
        {
            var property = resourceObjectType?.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var manager = property?.GetValue(null, null) as ResourceManager;
            try
            {
                return manager?.GetString(key) ?? key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }
    }
}
