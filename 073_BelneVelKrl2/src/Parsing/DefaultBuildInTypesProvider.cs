/*
 * Supplies a single system module named "OPERATE.dat" whose content is read from an embedded
 * resource in the provider's assembly. GetSystemModules hands out the module with a delegate, so
 * the resource is only opened when that delegate runs. SystemModulesChanged can be raised only
 * through the protected RaiseSystemModulesChanged, which derived classes can call.
 */
namespace BelneVel.Krl2.Parsing {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Interfaces;

    /// <summary>
    ///     Provides the built-in types for the robots
    /// </summary>
    [Obsolete("Use the DefaultSystemModulesProvider instead")]
    public class DefaultBuildInTypesProvider : ISystemModulesProvider {
        #region Implementation of ISystemModulesProvider

        /// <summary>
        ///     Returns an enumerable containing BuildInTypes.
        /// </summary>
        /// <returns>IEnumerable containing BuildInTypes.</returns>
        public IEnumerable<SystemModule> GetSystemModules() {
            // GetEmbeddedResource is passed as a method group rather than a stream, so no resource
            // is touched while the sequence is enumerated.
            yield return new SystemModule("OPERATE.dat", GetEmbeddedResource);
        }

        public event EventHandler SystemModulesChanged;

        protected void RaiseSystemModulesChanged() {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            EventHandler handler = SystemModulesChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The resource name must match exactly and case-sensitively. A missing name or a null
        /// stream raises ArgumentException. Each call returns a new stream that the caller must
        /// dispose.
        /// </summary>
        private Stream GetEmbeddedResource() {
            // GetType() rather than typeof means that a subclass declared in another assembly
            // searches that assembly's resources.
            Assembly assembly = GetType().Assembly;
            string resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.Equals(@"BelneVel.Krl2.Resources.Operate.src"));

            if (string.IsNullOrEmpty(resourceName)) {
                throw new ArgumentException(@"No resource with the name """ + resourceName + @""" found!", "name");
            }

            Stream stream = assembly.GetManifestResourceStream(resourceName);

            if (stream == null) {
                throw new ArgumentException(
                                            string.Format(@"Resource '{0}' is not a valid resource! Please embed it.",
                                                          resourceName), resourceName);
            }

            return stream;
        }

        #endregion
    }
}
