using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using BelneVel.Interfaces.Safety;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for cartesian velocity data.
    /// </summary>
    [Export(typeof(ICartesianVelocityDataProvider))]
    public class CartesianVelocityDataProvider : ICartesianVelocityDataProvider
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianVelocityDataProvider"/> class.
        /// </summary>
        /// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
        [ImportingConstructor]
        public CartesianVelocityDataProvider([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
        {
            syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        }

        /// <inheritdoc/>
        public ICommonSafetyData GetVelocityData(string controllerId)
        {
            // Returns null rather than throwing when no configuration exists; the same CommonData
            // is also served by SafetyCommonDataProv, which throws instead.
            return syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId)?.CommonData;
        }
    }
}
