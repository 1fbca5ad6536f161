/*
 * Exposes a controller's safety space data, both as the full space section and as the sequence of
 * monitoring spaces inside it. Every call resolves the configuration anew through the injected
 * framework data access.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using BelneVel.Interfaces.Safety;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for space data.
    /// </summary>
    [Export(typeof(ISafetySpaceDataProv))]
    public class SafetySpaceDataProv : ISafetySpaceDataProv
    {
        private readonly ISyritiaFrameworkDataAccess componentFrameworkAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetySpaceDataProv" /> class.
		/// </summary>
		/// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
		[ImportingConstructor]
        public SafetySpaceDataProv([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
        {
            this.componentFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        }

        /// <inheritdoc/>
        public ISafetySpaceData GetSpaceData(string controllerId)
        {
            // Null when no controller's domain object path equals the id, when that controller has
            // no firmware version, or when no safety configuration provider is registered.
            var safetyConfigDataAccess = this.componentFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
            if (safetyConfigDataAccess == null)
            {
                throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
            }
            return safetyConfigDataAccess.SpaceData;
        }

        /// <inheritdoc />
        public IEnumerable<ISafetyMonitoringSpace> GetSpaces(string controllerId)
        {
            // Delegates to GetSpaceData, so a missing configuration throws
            // InvalidOperationException before MonitoringSpaces is read.
            return GetSpaceData(controllerId).MonitoringSpaces;
        }
	}
}
