/*
 * Loads the resource sets listed in the configuration into ResourceManagers at construction,
 * keeping them in configuration order plus a map from system name to manager. Every lookup goes
 * through Find, which searches either all managers or the one named after '@' and returns the
 * first object of the requested type. NotFound then throws, or traces and returns null. Ids
 * starting with '#' never reach a resource: strings return the rest of the id, and icons and
 * images return null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Syritia.Components;

namespace Syritia.ComponentsImpl
{
    /// <summary>
    /// The common resources listed in the section "Syritia.SyritiaComponentFramework.CommonResources".
    /// An id "#text" is the text itself, "id@system" is read from the resource of that system name only,
    /// any other id from the first listed resource holding it.
    /// </summary>
    public class CommonResourceService : ICommonResourceService2
    {
        public const string SectionName = "Syritia.SyritiaComponentFramework.CommonResources";

        private readonly List<ResourceManager> resourceManagers = new List<ResourceManager>();
        /// <summary>
        /// The first entry for a system name wins. A later set with the same name is still searched
        /// by ids without '@' but cannot be picked by name.
        /// </summary>
        private readonly Dictionary<string, ResourceManager> namedResourceManagers = new Dictionary<string, ResourceManager>();

        public CommonResourceService(ISyritiaConfigurationService configurationService)
        {
            // A missing section, or data that is not an array of CommonResourceConfiguration,
            // gives an empty loop and so a service that finds nothing.
            foreach (CommonResourceConfiguration item in configurationService.ReadConfiguration(SectionName) as CommonResourceConfiguration[] ?? new CommonResourceConfiguration[0])
            {
                try
                {
                    Assembly assembly = Assembly.Load(item.AssemblyName);
                    // An assembly without the compiled "<ResourceName>.resources" is traced and
                    // skipped, so no ResourceManager is built for a set that does not exist.
                    if (assembly.GetManifestResourceInfo(item.ResourceName + ".resources") == null)
                    {
                        Trace.TraceError("Cannot find common resource '{0}' in assembly '{1}'.", item.ResourceName, item.AssemblyName);
                        continue;
                    }

                    var resourceManager = new ResourceManager(item.ResourceName, assembly);
                    this.resourceManagers.Add(resourceManager);
                    if (!string.IsNullOrEmpty(item.SystemName) && !this.namedResourceManagers.ContainsKey(item.SystemName))
                    {
                        this.namedResourceManagers.Add(item.SystemName, resourceManager);
                    }
                }
                catch (Exception ex) when (ex is System.IO.FileNotFoundException || ex is ArgumentException || ex is System.IO.FileLoadException || ex is BadImageFormatException)
                {
                    // A load failure for one listed assembly is traced and skipped; other
                    // exceptions leave the constructor.
                    Trace.TraceError("Cannot find resource assembly '{0}': {1}", item.AssemblyName, ex.Message);
                }
            }
        }

        /// <summary>
        /// Without a default, a missing string falls back to the id itself.
        /// </summary>
        public string GetString(string resourceId) => this.GetString(resourceId, false) ?? resourceId;

        public string GetString(string resourceId, string defaultValue) => this.GetString(resourceId, false) ?? defaultValue;

        public string GetString(string resourceId, bool throwIfNotFound) => this.GetString(resourceId, throwIfNotFound, null);

        public string GetString(string resourceId, CultureInfo culture) => this.GetString(resourceId, false, culture) ?? resourceId;

        public string GetString(string resourceId, string defaultValue, CultureInfo culture) => this.GetString(resourceId, false, culture) ?? defaultValue;

        public string GetString(string resourceId, bool throwIfNotFound, CultureInfo culture)
        {
            // resourceId must not be null. "#Save" returns "Save" as literal text, and "-" is
            // returned as it is without a lookup.
            if (resourceId.StartsWith("#", StringComparison.Ordinal))
            {
                return resourceId.Substring(1);
            }

            return resourceId == "-" ? resourceId : this.Find<string>(resourceId, throwIfNotFound, culture, "String");
        }

        public Icon GetIcon(string resourceId) => this.GetIcon(resourceId, false);

        public Icon GetIcon(string resourceId, bool throwIfNotFound) => this.GetIcon(resourceId, throwIfNotFound, null);

        public Icon GetIcon(string resourceId, CultureInfo culture) => this.GetIcon(resourceId, false, culture);

        /// <summary>
        /// A '#' id gives null without a trace and without throwing, even when throwIfNotFound is
        /// true.
        /// </summary>
        public Icon GetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture) =>
            resourceId.StartsWith("#", StringComparison.Ordinal) ? null : this.Find<Icon>(resourceId, throwIfNotFound, culture, "Icon");

        public Icon GetIcon(string resourceId, int width, int height) => this.GetIcon(resourceId, width, height, false);

        public Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound) => this.GetIcon(resourceId, width, height, throwIfNotFound, null);

        public Icon GetIcon(string resourceId, int width, int height, CultureInfo culture) => this.GetIcon(resourceId, width, height, false, culture);

        /// <summary>
        /// Gets the icon in exactly the given size; an icon without an image of that size counts as not found.
        /// </summary>
        public Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture)
        {
            // The lookup never throws here, so a missing icon and one lacking the size reach the
            // same NotFound call with the caller's throw flag.
            Icon icon = this.GetIcon(resourceId, false, culture);
            if (icon != null)
            {
                if (icon.Width == width && icon.Height == height)
                {
                    return icon;
                }

                // The new icon is built from the image of the original that is closest to the
                // size. Asking 16x16 from an icon holding 16 and 32 pixel images returns the 16
                // pixel one. From an icon with only a 32 pixel image the result stays 32x32, is
                // disposed and counts as not found.
                var sized = new Icon(icon, width, height);
                if (sized.Width == width && sized.Height == height)
                {
                    return sized;
                }

                sized.Dispose();
            }

            return NotFound<Icon>(resourceId, throwIfNotFound, "Icon");
        }

        public Image GetImage(string resourceId) => this.GetImage(resourceId, false);

        public Image GetImage(string resourceId, bool throwIfNotFound) => this.GetImage(resourceId, throwIfNotFound, null);

        public Image GetImage(string resourceId, CultureInfo culture) => this.GetImage(resourceId, false, culture);

        public Image GetImage(string resourceId, bool throwIfNotFound, CultureInfo culture) =>
            resourceId.StartsWith("#", StringComparison.Ordinal) ? null : this.Find<Image>(resourceId, throwIfNotFound, culture, "Image");

        private T Find<T>(string resourceId, bool throwIfNotFound, CultureInfo culture, string kind) where T : class
        {
            // "Title@Tools" looks up "Title" in the set named Tools only, and an unknown system
            // name searches nothing. The split is at the first '@', so "a@b@c" names the system
            // "b@c".
            int at = resourceId.IndexOf('@');
            IEnumerable<ResourceManager> managers = this.resourceManagers;
            string name = resourceId;
            if (at >= 0)
            {
                name = resourceId.Substring(0, at);
                managers = this.namedResourceManagers.TryGetValue(resourceId.Substring(at + 1), out ResourceManager named)
                    ? new[] { named }
                    : new ResourceManager[0];
            }

            foreach (ResourceManager manager in managers)
            {
                try
                {
                    // Without a culture the manager uses the current UI culture. An object of
                    // another type, such as a string under an icon id, is passed over and the
                    // search goes on.
                    if ((culture == null ? manager.GetObject(name) : manager.GetObject(name, culture)) is T value)
                    {
                        return value;
                    }
                }
                catch (Exception ex) when (!(ex is OutOfMemoryException))
                {
                    // A read error in one set is traced and the next set is tried; only
                    // OutOfMemoryException escapes.
                    Trace.TraceWarning("{0} resource cannot be read: '{1}' - {2}", kind, resourceId, ex.Message);
                }
            }

            return NotFound<T>(resourceId, throwIfNotFound, kind);
        }

        private static T NotFound<T>(string resourceId, bool throwIfNotFound, string kind) where T : class
        {
            if (throwIfNotFound)
            {
                throw new GeneralSyritiaException(kind + " resource not found: '" + resourceId + "'");
            }

            Trace.TraceWarning("{0} resource not found: '{1}'", kind, resourceId);
            return null;
        }
    }
}
