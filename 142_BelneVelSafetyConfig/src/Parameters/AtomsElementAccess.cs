using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.Parameters
{
    public class AtomsElementAccess : IAtomsElementAccess
    {
        private readonly IDeviceController deviceController;
        private readonly IMadaServices madaServices;

        public AtomsElementAccess(IMadaServices madaServices, IDeviceController deviceController)
        {
            this.madaServices = madaServices ?? throw new ArgumentNullException(nameof(madaServices));
            this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
        }

        /// <inheritdoc />
        public IList<ISafetyDrive> GetAllSafetyDrives()
        {
            // Fetched once per call and shared by every wrapper created in the loop.
            IObjectStore objectStore = this.GetObjectStore();
            IEnumerable<IDrive> allDrives = this.madaServices.GetAllDrives(this.deviceController);
            List<ISafetyDrive> drives = new List<ISafetyDrive>();
            // Maps each drive already processed to its wrapper, so later drives can find the
            // wrapper of their node master.
            Dictionary<IDrive, ISafetyDrive> masterDrives = new Dictionary<IDrive, ISafetyDrive>();
            foreach (IDrive drive in allDrives)
            {
                // The master is looked up before this drive is added to the map. A drive must
                // therefore come after its node master in GetAllDrives order, or
                // GetMasterSafetyDrive throws SafetyConfigException with InitFailed.
                ISafetyDrive nodeMasterSafetyDrive = GetMasterSafetyDrive(drive, masterDrives);
                ISafetyDrive safetyDrive = this.CreateSafetyDrive(drive, nodeMasterSafetyDrive, objectStore);

                drives.Add(safetyDrive);
                // Dictionary.Add throws ArgumentException if GetAllDrives yields the same drive
                // twice.
                masterDrives.Add(drive, safetyDrive);
            }
            return drives;
        }

        /// <summary>
        /// Virtual so a subclass can supply its own ISafetyDrive for each drive.
        /// </summary>
        protected virtual ISafetyDrive CreateSafetyDrive(IDrive drive, ISafetyDrive masterSafetyDrive, IObjectStore objectStore)
        {
            return new SafetyDrive(drive, masterSafetyDrive, objectStore, madaServices);
        }

        protected virtual IObjectStore GetObjectStore()
        {
            IObjectStore objectStore = this.deviceController.GetService<IObjectStore>();
            // A missing service fails here with ServiceNotFoundException instead of as a null
            // dereference later inside a SafetyDrive.
            if (objectStore == null)
            {
                throw new ServiceNotFoundException(nameof(objectStore));
            }
            return objectStore;
        }

        /// <summary>
        /// Gets the master safety drive of a given drive and throws an exception if no master could be found.
        /// </summary>
        /// <param name="drive">The drive to look up.</param>
        /// <param name="driveToSafetyDriveDict">Lookup dictionary for <see cref="ISafetyDrive.NodeMasterDrive"/>.</param>
        /// <returns>The master safety drive or null if <paramref name="drive"/> does not have a safety master.</returns>
        /// <exception cref="SafetyConfigException">Thrown when no safety master could be found. </exception>
        private ISafetyDrive GetMasterSafetyDrive(IDrive drive, IDictionary<IDrive, ISafetyDrive> driveToSafetyDriveDict)
        {
            IDrive nodeMasterIDrive = drive.GetNode().MasterDrive;
            // A drive that is its own node's master gets null, and null marks it as the master in
            // NodeMasterDrive.
            if (nodeMasterIDrive == drive)
            {
                return null;
            }

            try
            {
                return driveToSafetyDriveDict[nodeMasterIDrive];
            }
            catch (KeyNotFoundException ex)
            {
                //  Should not happen, drives are iterated by hierarchy order.
                throw new SafetyConfigException(SafetyConfigExceptionType.InitFailed, ex);
            }
        }
    }
}
