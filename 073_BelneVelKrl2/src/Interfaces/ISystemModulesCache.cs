using System;
using System.Collections.Generic;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// Caches system modules per controller type and version.
    /// </summary>
    public interface ISystemModulesCache
    {
        /// <summary>
        /// Modules are cached per controller type and version pair.
        /// </summary>
        void AddModules(string controllerType, Version version, IEnumerable<SystemModule> modules);

        IList<SystemModule> GetSystemModules(string controllerType, Version version);

        /// <summary>
        /// Checks whether that pair is cached before reading it.
        /// </summary>
        bool HasSystemModulesVersion(string controllerType, Version version);
    }
}
