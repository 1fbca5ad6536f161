using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts
{
    using JetBrains.Annotations;
    using BelneVel.InspectionCore.VersionIndependent.Contracts;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

    /// <summary>
    /// Contract for the API 1.0.0 function provider. The return type is fully qualified because the
    /// imported namespaces could also supply an InspectionFunction type.
    /// </summary>
    public interface IInspectionFunctionProvider
    {
        #region Methods

        /// <summary>
        ///     Gets all inspection functions (build-in, build by user, build by customer).
        /// </summary>
        /// <returns>A list of all inspection functions</returns>
        IList<BelneVel.InspectionFunctionApi.V1_0_0.Contracts.InspectionFunction> GetAllInspectionFunctions();

        #endregion Methods
    }
}
