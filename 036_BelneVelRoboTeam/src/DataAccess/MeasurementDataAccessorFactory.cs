/*
 * Builds a measurement data accessor for one controller. It pairs a properties accessor over that
 * controller and the object store with a domain object provider scoped to the injected cell. Each
 * call creates new instances; none are reused.
 */
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.DataAccess
{
    public class MeasurementDataAccessorFactory : IMeasurementDataAccessorFactory
    {
        private readonly ICell cell;
        private readonly IObjectStore objectStore;

        public MeasurementDataAccessorFactory(IObjectStore objectStore, ICell cell)
        {
            this.objectStore = objectStore;
            this.cell = cell;
        }

        public IMeasurementDataAccessor GetDataAccessor(IDeviceController controller)
        {
            return new MeasurementDataAccessor(new PropertiesAccessor(controller, objectStore),
                                               new DomainObjectProvider(objectStore, cell));
        }
    }
}
