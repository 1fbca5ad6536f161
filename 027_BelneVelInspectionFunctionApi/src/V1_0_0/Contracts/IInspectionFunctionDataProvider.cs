namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    using Atoms.Device;
    using CoreUtil.IO.Compression.Zip.ZipFileFeatures;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

    /// <summary>
    /// Provides the inspection function the opportunity to access engineering data of LANDALIA TelveVo solution.
    /// </summary>
    public interface IInspectionFunctionDataProvider
    {
        /// <summary>
        /// Needs a device controller here. Version 1.1.0 asks for the read-only controller instead.
        /// </summary>
        IConfigDatDataProvider GetConfigDatDataProvider(IReadOnlyObjectStore readOnlyObjectStore, IDeviceController deviceController);

        /// <summary>
        /// Loads the data file at the given path on the given controller.
        /// </summary>
        IReadOnlyKrlDatModel GetKrlDatModel(IReadOnlyObjectStore readOnlyObjectStore, IDeviceController deviceController, string path);

        /// <summary>
        /// Gets the object store.
        /// </summary>
        /// <returns>
        /// The readonly object store of the LANDALIA TelveVo solution.
        /// </returns>
        IReadOnlyObjectStore GetObjectStore();

        /// <summary>
        /// Gives read access to the RDC data.
        /// </summary>
        IRdcDataReader GetRdcDataReader();

        /// <summary>
        /// Gets the solution.
        /// </summary>
        /// <returns>
        /// LANDALIA TelveVo solution
        /// </returns>
        IReadOnlySolution GetSolution();
    }
}
