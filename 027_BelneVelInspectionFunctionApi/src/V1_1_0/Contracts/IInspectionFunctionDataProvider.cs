namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    using System.Collections.ObjectModel;
    using Atoms.Device;
    using CoreUtil.IO.Compression.Zip.ZipFileFeatures;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

    /// <summary>
    /// Provides the inspection function the opportunity to access engineering data of LANDALIA TelveVo solution.
    /// </summary>
    public interface IInspectionFunctionDataProvider
    {
        /// <summary>
        /// Takes the read-only device controller, unlike version 1.0.0, which takes the writable
        /// one.
        /// </summary>
        IConfigDatDataProvider GetConfigDatDataProvider(IReadOnlyObjectStore readOnlyObjectStore, IReadOnlyDeviceController readOnlyDeviceController);

        /// <summary>
        /// Reads the data file at the given path on the given controller.
        /// </summary>
        IReadOnlyKrlDatModel GetKrlDatModel(IReadOnlyObjectStore readOnlyObjectStore, IReadOnlyDeviceController readOnlyDeviceController, string path);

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

        /// <summary>
        /// Returns a ReadOnlyCollection so callers cannot add or remove controllers. The overload
        /// with an object store reads from the store given.
        /// </summary>
        ReadOnlyCollection<IReadOnlyDeviceController> GetWorkingCellDeviceControllers(IReadOnlyObjectStore readOnlyObjectStore);

        /// <summary>
        /// This overload takes no object store argument.
        /// </summary>
        ReadOnlyCollection<IReadOnlyDeviceController> GetWorkingCellDeviceControllers();
    }
}
