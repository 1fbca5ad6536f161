using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_1_0.Contracts
{
    using JetBrains.Annotations;
    using BelneVel.InspectionCore.VersionIndependent.Contracts;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

    /// <summary>
    /// Contract for the API 1.1.0 function provider; the qualified return type keeps it bound to
    /// the 1.1.0 function API.
    /// </summary>
    public interface IInspectionFunctionProvider
    {
        #region Methods

        /// <summary>
        ///     Gets all inspection functions (build-in, build by user, build by customer).
        /// </summary>
        /// <returns>A list of all inspection functions</returns>
        IList<BelneVel.InspectionFunctionApi.V1_1_0.Contracts.InspectionFunction> GetAllInspectionFunctions();

        #endregion Methods
    }
}
