/*
 * Looks up the common safety data section of a controller's safety configuration. The class is
 * internal, so code outside the assembly reaches it through its exported ISafetyCommonDataProv
 * contract.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using BelneVel.Interfaces.Safety;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for common data.
    /// </summary>
    [Export(typeof(ISafetyCommonDataProv))]
    internal class SafetyCommonDataProv : ISafetyCommonDataProv
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyCommonDataProv" /> class.
		/// </summary>
		/// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
		[ImportingConstructor]
        public SafetyCommonDataProv([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
        {
            // Rejecting a null import at construction keeps GetCommonData free of null checks on
            // the field.
            this.syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        }

        /// <inheritdoc/>
        public ICommonSafetyData GetCommonData(string controllerId)
        {
            var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
            // An unknown controller id, a controller without a firmware version, or a missing
            // safety configuration provider all give null, and each ends here as
            // InvalidOperationException.
            if (safetyConfigDataAccess == null)
            {
                throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
            }
            return safetyConfigDataAccess.CommonData;
        }
	}
}
