/*
 * Lists system modules and exposes a SystemModulesChanged event carrying no extra data.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// Provides system modules.
    /// </summary>
    public interface ISystemModulesProvider
    {
        IEnumerable<SystemModule> GetSystemModules();

        event EventHandler SystemModulesChanged;
    }
}
