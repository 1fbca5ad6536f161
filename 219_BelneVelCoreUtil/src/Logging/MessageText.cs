/*
 * Resolves message texts from resource tables found by name among the loaded assemblies, and
 * formats them with arguments under the current culture. Each table name is looked up once. Its
 * ResourceManager, or null when no assembly holds it, is kept in a concurrent cache for later
 * calls.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Turns a resource key of a named resource table and its arguments into the message text.
    /// The table is looked up among the loaded assemblies by its manifest name; a key that cannot
    /// be found is written as it is.
    /// </summary>
    internal static class MessageText
    {
        private static readonly ConcurrentDictionary<string, ResourceManager> Managers = new ConcurrentDictionary<string, ResourceManager>();

        public static string Format(string messageKey, string messageResource, object[] args)
        {
            string text = null;
            if (!string.IsNullOrEmpty(messageResource) && !string.IsNullOrEmpty(messageKey))
            {
                // A table that was not found is cached as null, so later calls skip the assembly
                // scan and fall back to the key.
                var manager = Managers.GetOrAdd(messageResource, FindManager);
                try
                {
                    // A key missing from the table gives null, which also falls back to the key.
                    text = manager?.GetString(messageKey, CultureInfo.CurrentUICulture);
                }
                catch (MissingManifestResourceException)
                {
                }
            }

            return Format(text ?? messageKey, args);
        }

        public static string Format(string text, object[] args)
        {
            // With no arguments the text is returned untouched, so braces in it are never
            // interpreted.
            if (text == null || args == null || args.Length == 0)
            {
                return text;
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, text, args);
            }
            catch (FormatException)
            {
                // On a bad format the arguments are appended instead: "Value {1}" with the single
                // argument "x" gives "Value {1} x".
                return text + " " + string.Join(", ", args);
            }
        }

        private static ResourceManager FindManager(string baseName)
        {
            // Dynamic assemblies are skipped because they cannot list manifest resources; the
            // first assembly holding baseName.resources wins.
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .FirstOrDefault(a => SafeNames(a).Contains(baseName + ".resources"));
            return assembly == null ? null : new ResourceManager(baseName, assembly);
        }

        private static string[] SafeNames(Assembly assembly)
        {
            try
            {
                return assembly.GetManifestResourceNames();
            }
            catch (NotSupportedException)
            {
                return new string[0];
            }
        }
    }
}
