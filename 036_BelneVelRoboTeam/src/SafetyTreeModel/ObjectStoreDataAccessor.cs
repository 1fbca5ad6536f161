/*
 * Writes a master/slave safety relation into the object store by running SetSafetyMasterCommand.
 * ObjectStore must be assigned before SetSafetyMaster is called.
 */
namespace BelneVel.RoboTeam.SafetyTreeModel
{
    using Syritia.ObjectStore;

    using BelneVel.AtomsServices.Commands;

    using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

    using Atoms.Device;

    public class ObjectStoreDataAccessor : ISafetyDataAccessor
    {
        public IObjectStore ObjectStore { get; set; }

        public void SetSafetyMaster(IDeviceController master, IDeviceController slave)
        {
            new SetSafetyMasterCommand(this.ObjectStore) {Master = master, Slave = slave}.Execute();
        }
    }
}
