/*
 * Supplies three fixed system modules whose contents are embedded resources of this assembly, each
 * opened lazily through a lambda. GetSystemModules forwards to the static GetDefaultSystemModules,
 * so instance and static callers get the same list. The module names carry a "$" prefix that the
 * resource lookup drops: "$OPERATE_2.DAT" reads the resource for "OPERATE_2.DAT". The change event
 * is raised only through the protected virtual RaiseSystemModulesChanged.
 */
namespace BelneVel.Krl2.Parsing {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Interfaces;

    /// <summary>
    ///   Provides the built in system modules
    /// </summary>
    public class DefaultSystemModulesProvider : ISystemModulesProvider {

        /// <summary>
        /// This is an iterator, so each enumeration creates new SystemModule instances and opens no
        /// stream.
        /// </summary>
        public static IEnumerable<SystemModule> GetDefaultSystemModules() {
            yield return new SystemModule("$OPERATE.DAT", () => GetDefaultSystemModule("OPERATE.DAT"));
            yield return new SystemModule("$OPERATE_2.DAT", () => GetDefaultSystemModule("OPERATE_2.DAT"));
            yield return new SystemModule("$OPERATE_R1.DAT", () => GetDefaultSystemModule("OPERATE_R1.DAT"));
        }

        public IEnumerable<SystemModule> GetSystemModules() {
            return GetDefaultSystemModules();
        }

        public event EventHandler SystemModulesChanged;

        protected virtual void RaiseSystemModulesChanged() {
            SystemModulesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The resource name is "BelneVel.Krl2.Operates." plus name, matched exactly and
        /// case-sensitively. For example, "OPERATE_2.DAT" becomes
        /// "BelneVel.Krl2.Operates.OPERATE_2.DAT". The returned stream is new and must be disposed
        /// by the caller.
        /// </summary>
        private static Stream GetDefaultSystemModule(string name) {
            // typeof rather than GetType() keeps the lookup in this assembly, even when called on
            // behalf of a derived provider.
            Assembly assembly = typeof(DefaultSystemModulesProvider).Assembly;
            string resourceName = "BelneVel.Krl2.Operates." + name;
            // Checking the name list first turns a missing resource into an ArgumentException that
            // names the requested module.
            string actualName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.Equals(resourceName));

            if (string.IsNullOrEmpty(actualName))
            {
                throw new ArgumentException(@"No embedded resource with the name """ + name + @""" found!", "name");
            }

            // A null stream at this point is reported with its own message, separate from a name
            // that was not found.
            Stream stream = assembly.GetManifestResourceStream(actualName);

            if (stream == null)
            {
                throw new ArgumentException(@"Resource '" + actualName + @"' is not a valid resource! Please embed it.", name);
            }

            return stream;
        }
    }
}
