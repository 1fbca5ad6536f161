namespace BelneVel.RoboTeam.Interfaces
{
    using BelneVel.Atoms.Device;

    using Syritia.ObjectStore;

    /// <summary>
    /// Factory class for accessing the measurement data.
    /// </summary>
    public interface IMeasurementDataAccessorFactory
    {
        /// <summary>
        /// Creates an initialized instance of <see cref="IMeasurementDataAccessor"/>. 
        /// Creates a new LoadedSetDomainObjectStore/CompoundDomainObject if the controller has no measurement data store
        /// </summary>
        /// <param name="controller">The <see cref="IDeviceController"/>-instance.</param>
        /// <returns>New or existing measurementdata-storage.</returns>
        IMeasurementDataAccessor GetDataAccessor(IDeviceController controller);
    }
}
