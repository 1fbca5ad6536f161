namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    using System.Collections.Generic;

    /// Interface for providers of InspectionFunctionsSources
    public interface IInspectionFunctionSourceProvider
    {
        /// Gets ths InspectionFunctionSources from the source given by the parameter if any are available.
        /// <param name="inspectionFunctionsRootPath">
        /// The root path of the inspection functions.
        /// </param>
        IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources(string inspectionFunctionsRootPath);
    }
}
