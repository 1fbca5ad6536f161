/*
 * Fetches the machine data section of a controller's safety configuration through the injected
 * framework data access. The controller is identified by its domain object path.
 */
using LanviTix.SafetyConfiguration.Contracts;
using BelneVel.Interfaces.Safety;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for machine data.
    /// </summary>
    [Export(typeof(ISafetyMachineDataProv))]
    public class SafetyMachineDataProv : ISafetyMachineDataProv
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyMachineDataProv" /> class.
        /// </summary>
        /// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
        [ImportingConstructor]
        public SafetyMachineDataProv([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
        {
            // The framework data access is required; a null import throws ArgumentNullException
            // before the part can be used.
            syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        }

        /// <inheritdoc />
        public ISafetyMachineData GetMachineData(string controllerId)
        {
            var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
            // Null when the id matches no controller in the cell, or when the matching controller
            // reports no firmware version. Callers get InvalidOperationException rather than null.
            if (safetyConfigDataAccess == null)
            {
                throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
            }
            return safetyConfigDataAccess.MachineData;
        }
    }
}
