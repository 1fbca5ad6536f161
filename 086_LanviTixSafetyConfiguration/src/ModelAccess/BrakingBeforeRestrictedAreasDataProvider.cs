/*
 * Exposes the brake-before-restricted-areas section of a controller's safety configuration through
 * MEF, passing every lookup to the shared ISyritiaFrameworkDataAccess injected at construction.
 * The caller passes the controller id, which is the controller's domain object path, and gets back
 * that section or an exception.
 */
using LanviTix.SafetyConfiguration.Contracts;
using System;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using BelneVel.Interfaces.Safety;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for restricted areas.
    /// </summary>
    [Export(typeof(IBrakingBeforeRestrictedAreaDataProvider))]
    public class BrakingBeforeRestrictedAreasDataProvider : IBrakingBeforeRestrictedAreaDataProvider
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrakingBeforeRestrictedAreasDataProvider" /> class.
        /// </summary>
        /// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
        [ImportingConstructor]
        public BrakingBeforeRestrictedAreasDataProvider([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
        {
            // A null import is rejected here, so the getter can use the field without checking it.
            syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        }

        /// <inheritdoc/>
        public ISafetyBrakeBeforeRestrictedAreasData GetBbraData(string controllerId)
        {
            var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
            // A null result covers three cases: an unknown id, a controller without a firmware
            // version, or a missing safety configuration provider. All three end in the same
            // exception.
            if (safetyConfigDataAccess == null)
            {
                throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
            }
            return safetyConfigDataAccess.BrakeBeforeRestrictedAreasData;
        }
    }
}
