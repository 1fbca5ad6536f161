namespace BelneVel.Krl2.Parsing {
    using System;
    using System.Collections.Generic;
    using Interfaces;

    /// <summary>
    /// The directory cache system modules provider is used to access storage folder cached modules
    /// </summary>
    public class DirectoryCacheSystemModulesProvider : ISystemModulesProvider {
        private readonly DirectorySystemModulesCache cache;
        private string controllerType;
        private Version version;

        /// <summary>
        /// Constructs an instance of <see cref="DirectoryCacheSystemModulesProvider"/> using the default storage folder.
        /// </summary>
        /// <param name="controllerType">The controller type</param>
        /// <param name="version">The system modules version</param>
        public DirectoryCacheSystemModulesProvider(string controllerType, Version version) {
            // The fields are assigned directly, so no SystemModulesChanged is raised during
            // construction.
            cache = new DirectorySystemModulesCache();
            this.controllerType = controllerType;
            this.version = version;
        }

        /// <summary>
        /// Constructs a new DirectoryCacheSystemModulesProvider
        /// </summary>
        /// <param name="rootPath">The root path where the system modules are saved</param>
        /// <param name="controllerType">The controller type</param>
        /// <param name="version">The system modules version</param>
        public DirectoryCacheSystemModulesProvider(string rootPath, string controllerType, Version version) {
            // These assignments go through the property setters, so RaiseSystemModulesChanged
            // runs. No handler can be attached yet, but an override in a derived class is called
            // before construction ends.
            cache = new DirectorySystemModulesCache(rootPath);
            ControllerType = controllerType;
            Version = version;
        }

        public IEnumerable<SystemModule> GetSystemModules() {
            // A null type or version is passed to the cache as is, and the cache maps them to "KR
            // C" and 0.0.0.0. The fallback runs only when the cache returns null, meaning no
            // parsable version folder exists. An existing but empty version folder yields an empty
            // list instead.
            IEnumerable<SystemModule> modules = cache.GetSystemModules(ControllerType, Version);
            return modules ?? SystemModulesProvider.GetSystemModules(ControllerType ?? SystemModulesProvider.DefaultControllerType, 
                Version ?? SystemModulesProvider.MaximumVersion, SystemModuleFallbackStrategy.LatestDefault);
        }

        public event EventHandler SystemModulesChanged;

        /// <summary>
        /// Gets the current controller type
        /// </summary>
        public string ControllerType {
            get { return controllerType; }
            private set {
                // Static Equals compares by value and accepts null, so assigning the current value
                // raises no event.
                if (Equals(controllerType, value)) {
                    return;
                }

                controllerType = value;
                RaiseSystemModulesChanged();
            }
        }

        /// <summary>
        /// Gets or set the current version
        /// </summary>
        public Version Version {
            get { return version; }
            // Setting an equal Version raises nothing. A different one, including null, raises
            // SystemModulesChanged.
            set {
                if (Equals(version, value)) {
                    return;
                }

                version = value;
                RaiseSystemModulesChanged();
            }
        }

        protected virtual void RaiseSystemModulesChanged() {
            SystemModulesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
