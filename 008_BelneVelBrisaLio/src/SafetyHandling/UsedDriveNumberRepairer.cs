/*
 * Assigns used drive numbers to the drives of one device controller that have none, writing them
 * through an injected setter inside one object store transaction. Repair fetches the controller's
 * drives from its MADA services and reads each drive's current number from its Safety properties,
 * using 0 when it is missing. Each drive holding 0 is paired with a number from 1 to the drive
 * count that no other drive already holds. Drives that already have a number keep it and are not
 * written. If the free numbers do not match the drives lacking one, the mapping throws before
 * anything is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.BrisaLio.SafetyHandling
{
    /// <summary>
    /// Repairs the UsedDriveNumber property of all <see cref="IDrive" />s within a <see cref="IDeviceController" />.
    /// </summary>
    public class UsedDriveNumberRepairer
    {
        #region Constructors
        /// <summary>
        ///     Initializes a new instance of the <see cref="UsedDriveNumberRepairer" /> class.
        /// </summary>
        /// <param name="objectStore">A <see cref="IObjectStore" />.</param>
        /// <param name="deviceController">The <see cref="IDeviceController" />.</param>
        /// <param name="madaServicesFactory">The <see cref="IMadaServicesFactory" />.</param>
        /// <param name="usedDriveNumberSetter">The <see cref="IUsedDriveNumberValueSetter" />.</param>
        public UsedDriveNumberRepairer([NotNull] IObjectStore objectStore,
            [NotNull] IDeviceController deviceController,
            [NotNull] IMadaServicesFactory madaServicesFactory,
            [NotNull] IUsedDriveNumberValueSetter usedDriveNumberSetter)
        {
            // All four dependencies are required; a null argument throws here, so Repair never
            // runs with a missing one.
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
            this.madaServicesFactory = madaServicesFactory ?? throw new ArgumentNullException(nameof(madaServicesFactory));
            this.usedDriveNumberSetter = usedDriveNumberSetter ?? throw new ArgumentNullException(nameof(usedDriveNumberSetter));
        }
        #endregion

        #region Methods
        /// <summary>
        ///     Runs the repair process.
        /// </summary>
        public void Repair()
        {
            // The controller is passed twice: once to pick its MADA services and once to list its
            // drives.
            IEnumerable<IDrive> allDrives = madaServicesFactory.GetMadaServices(deviceController).GetAllDrives(deviceController);
            IEnumerable<DriveToUsedDriveNumberRelation> drivesToUdnReplacements = GetDrivesToUsedDriveNumbersMapping(allDrives);
            SetUsedDriveNumbers(drivesToUdnReplacements);
        }

        /// <summary>
        ///     Maps the specified drives to unused used-drive-numbers.<br />
        ///     The used-drive-numbers are grouped from 1 to the number of specified drives.
        ///     All free used-drive-numbers are maped to corresponding drives without an <see cref="GetUsedDriveNumber" />.
        /// </summary>
        private IEnumerable<DriveToUsedDriveNumberRelation> GetDrivesToUsedDriveNumbersMapping([NotNull] IEnumerable<IDrive> drives)
        {
            // Materialised once, so the drive count for the number range and both groups below
            // come from one enumeration of the drives.
            List<DriveToUsedDriveNumberRelation> drivesToUsedDriveNumbers = drives.Select(drive =>
                                                                                      {
                                                                                          uint udn = GetUsedDriveNumber(drive);
                                                                                          return new DriveToUsedDriveNumberRelation(drive, udn);
                                                                                      })
                                                                                  .ToList();

            // A drive reporting 0 counts as unassigned, whether the 0 was stored or defaulted by
            // GetUsedDriveNumber; indexing a lookup with a key that has no items yields an empty
            // sequence, so either group may be empty.
            var drivesGroupedByAssignedUdn = drivesToUsedDriveNumbers.ToLookup(item => item.UsedDriveNumber != 0);
            List<DriveToUsedDriveNumberRelation> drivesWithUnassignedUdn = drivesGroupedByAssignedUdn[false].ToList();
            List<DriveToUsedDriveNumberRelation> drivesWithAssignedUdn = drivesGroupedByAssignedUdn[true].ToList();

            // Candidate numbers run from 1 to N for N drives, e.g. 4 drives give 1, 2, 3, 4.
            var allUdns = Enumerable.Range(1, drivesToUsedDriveNumbers.Count).Select(i => (uint)i).ToList();

            IEnumerable<uint> assignedUdns = drivesWithAssignedUdn.Select(r => r.UsedDriveNumber);

            // Except also drops duplicates and keeps the candidates' order. Example: UDNs 2,0,4,0
            // leave 1 and 3 free for the two unassigned drives.
            var unassignedUdns = allUdns.Except(assignedUdns).ToList();
            // Duplicates or numbers above N break the balance: UDNs 2,2,0 leave {1,3} free for one
            // drive, and 7,0,0 leave {1,2,3} free for two, so both throw.
            if(unassignedUdns.Count != drivesWithUnassignedUdn.Count)
            {
                throw new InvalidOperationException("The number of free UDNs must be equal to the number of Drives without UDNs");
            }

            // Pairs in order, so for 2,0,4,0 the second drive gets 1 and the fourth gets 3; Zip is
            // lazy and runs only when SetUsedDriveNumbers enumerates it.
            return drivesWithUnassignedUdn.Zip(unassignedUdns, (relation, newUdn) => new DriveToUsedDriveNumberRelation(relation.Drive, newUdn));
        }

        /// <summary>
        /// Returns 0 when there is no property root, no Safety node or no UsedDriveNumber property,
        /// so 0 doubles as the 'no number' marker.
        /// </summary>
        private uint GetUsedDriveNumber([NotNull] IDrive drive)
        {
            if(drive.PropertiesRoot == null || !drive.PropertiesRoot.ContainsNode(SafetyObjectStorePath) ||
               !drive.PropertiesRoot.ContainsProperty(UsedDriveNumberObjectStorePath))
            {
                return 0;
            }

            return drive.PropertiesRoot.GetValue<uint>(UsedDriveNumberObjectStorePath);
        }

        private void SetUsedDriveNumbers(IEnumerable<DriveToUsedDriveNumberRelation> drivesToUdns)
        {
            // All writes share one transaction; EndUpdate is reached only after every drive was
            // set, so an exception from the setter leaves the using block without it.
            using(var trans = new OsTrans(objectStore, "ChangeUsedDriveNumber"))
            {
                foreach(DriveToUsedDriveNumberRelation drive in drivesToUdns)
                {
                    usedDriveNumberSetter.SetUsedDriveNumber(drive.Drive, drive.UsedDriveNumber);
                }
                trans.EndUpdate();
            }
        }
        #endregion

        #region Fields for dependency injection
        [NotNull]
        private readonly IObjectStore objectStore;
        [NotNull]
        private readonly IDeviceController deviceController;
        [NotNull]
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly IUsedDriveNumberValueSetter usedDriveNumberSetter;
        #endregion

        #region Constants
        private const string SafetyObjectStorePath = "Safety";
        /// <summary>
        /// The same path UsedDriveNumberValueSetter writes; GetUsedDriveNumber checks the Safety
        /// node before reading this property.
        /// </summary>
        private const string UsedDriveNumberObjectStorePath = "Safety/UsedDriveNumber";
        #endregion

        #region Private types
        /// <summary>
        ///     Holds the relation of a <see cref="IDrive" />'s <see cref="UsedDriveNumber" />.
        /// </summary>
        private class DriveToUsedDriveNumberRelation
        {
            #region Constructors
            /// <summary>
            ///     Initializes a new instance of the <see cref="DriveToUsedDriveNumberRelation" /> class.
            /// </summary>
            /// <param name="drive">The <see cref="IDrive" />.</param>
            /// <param name="udn">The <see cref="UsedDriveNumber" />.</param>
            public DriveToUsedDriveNumberRelation(IDrive drive, uint udn)
            {
                Drive = drive;
                UsedDriveNumber = udn;
            }
            #endregion

            #region Properties
            internal IDrive Drive { get; }
            internal uint UsedDriveNumber { get; }
            #endregion
        }
        #endregion
    }
}
