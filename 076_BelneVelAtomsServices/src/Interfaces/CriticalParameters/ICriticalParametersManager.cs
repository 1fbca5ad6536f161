/*
 * Refreshes the providers for a device controller, then either returns the changed critical
 * parameters or writes them. Backup takes a target path and Rollback takes a source path.
 */
namespace BelneVel.AtomsServices.Interfaces.CriticalParameters
{
    #region Imports

    using System.Collections.Generic;

    using BelneVel.Atoms.Device;

    using BelneVel.Contracts.CriticalParameters;

    #endregion

    public interface ICriticalParametersManager
    {
        #region methods

        void Backup(string intoBackupPath);
        
        IEnumerable<NamedChecksum> RefreshProvidersAndGetChangedCriticalParameters(
            IDeviceController deviceController);

        void RefreshProvidersAndWriteCriticalParameters(
            IDeviceController deviceController);

         void Rollback(string fromBackupPath);
        #endregion
    }
}
