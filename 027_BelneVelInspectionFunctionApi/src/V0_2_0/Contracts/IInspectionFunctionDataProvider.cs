namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    using CoreUtil.IO.Compression.Zip.ZipFileFeatures;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

    /// <summary>
    /// Provides the inspection function the opportunity to access engineering data of LANDALIA TelveVo solution.
    /// </summary>
    public interface IInspectionFunctionDataProvider
    {
        /// <summary>
        /// Gets the solution.
        /// </summary>
        /// <returns>LANDALIA TelveVo solution</returns>
        IReadOnlySolution GetSolution();

        /// <summary>
        /// Gets the object store.
        /// </summary>
        /// <returns>The readonly object store of the LANDALIA TelveVo solution.</returns>
        IReadOnlyObjectStore GetObjectStore();
    }
}
