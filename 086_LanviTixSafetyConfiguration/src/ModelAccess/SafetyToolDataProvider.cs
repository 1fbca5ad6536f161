using LanviTix.SafetyConfiguration.Contracts;
using BelneVel.Interfaces.Safety;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
    /// <summary>
    /// Defines a data provider for tool data.
    /// </summary>
    [Export(typeof(ISafetyToolDataProvider))]
    public class SafetyToolDataProvider : ISafetyToolDataProvider
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyToolDataProvider" /> class.
        /// </summary>
        /// <param name="componentFramework">The componentFramework.</param>
        /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
        [ImportingConstructor]
        public SafetyToolDataProvider([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
        {
            syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        }

        /// <inheritdoc />
        public IDynamicSafetyToolData GetToolData(string controllerId)
        {
            // Returns null for missing configuration; the hard cast throws InvalidCastException if
            // ToolData is not dynamic tool data.
            return (IDynamicSafetyToolData)syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId)?.ToolData;
        }
    }
}
