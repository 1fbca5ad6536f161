using BelneVel.InspectionFunctionApi.V0_2_0.Contracts;
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts
{
    /// <summary>
    /// Contract for the API 0.2.0 function provider; the list holds 0.2.0 function types only.
    /// </summary>
    public interface IInspectionFunctionProvider
    {
        /// <summary>
        ///     Gets all inspection functions (build-in, build by user, build by customer).
        /// </summary>
        /// <returns>A list of all inspection functions</returns>
        IList<InspectionFunction> GetAllInspectionFunctions();
    }
}
