namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for providers of InspectionFunctionsSources
    /// </summary>
    public interface IInspectionFunctionSourceProvider
    {
        /// Gets ths InspectionFunctionSources from the source given by the parameter if any are available.
        /// <param name="inspectionFunctionsRootPath">
        /// The root path of the inspection functions.
        /// </param>
        IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources(string inspectionFunctionsRootPath);
    }
}
