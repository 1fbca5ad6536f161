/*
 * Returns the communication interface section of a controller's safety configuration. It is
 * exported under the safety interface data contract and backed by the shared framework data
 * access.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;

using BelneVel.Interfaces.Safety;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for safety periphery.
    /// </summary>
    [Export(typeof(ISafetyInterfaceDataProv))]
    public class SafetyInterfaceDataProv : ISafetyInterfaceDataProv
	{
		/// <summary>
		/// Holds the same shared framework data access that the other providers use; only the field
		/// name differs.
		/// </summary>
		private readonly ISyritiaFrameworkDataAccess componentFrameworkAccess;


        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyInterfaceDataProv" /> class.
        /// </summary>
        /// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
        [ImportingConstructor]
		public SafetyInterfaceDataProv([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
		{
			this.componentFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
		}

        /// <inheritdoc/>
        public ISafetyInterfaceData GetSafetyInterfaceData(string controllerId)
        {
            // Resolved on each call, so a controller added to the cell after construction is still
            // found by its domain object path.
            var safetyConfigDataAccess = componentFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
            if (safetyConfigDataAccess == null)
            {
                throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
            }
            // The contract's interface data maps to the configuration's CommunicationInterfaceData
            // section.
            return safetyConfigDataAccess.CommunicationInterfaceData;
        }
	}
}
