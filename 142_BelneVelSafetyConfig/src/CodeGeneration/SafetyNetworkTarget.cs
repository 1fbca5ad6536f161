/*
 * Generates the SAFEDEV.SAF safety device file for a target controller as a build step. Build
 * first checks that the controller qualifies. CreateSafeDevSaf then validates the controller's
 * safety ID and primary configuration, picks a safety config version and hands off to
 * CreateSafeDevSafInternal. That method picks the file format (2, 3 or 4) from the firmware
 * version and stores it in the fileVersion field. It gathers the field buses and fills each
 * SafetyDevice in place, the own controller first and then every bus device according to its bus
 * type. The generator for the chosen format writes the list, and fileVersion has to be set before
 * bus devices are processed because normal devices read it.
 */
namespace BelneVel.SafetyConfig.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Syritia.ObjectStore;

    using BelneVel.Atoms.Device;
    using BelneVel.CodeGeneration;
    using BelneVel.CoreUtil.Attributes;
    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
    using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Common.BusConfiguration;
    using BelneVel.SafetyConfig.Common.Descriptions;
    using BelneVel.SafetyConfig.Common.SafeDevSaf;

    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;

    [ExcludeFromAutomaticTest]
    internal class SafetyNetworkTarget : SafetyBusMediatorTarget
    {
        #region variables
        /// <summary>
        /// Shared-memory names of the buses that carry the team master and team slave controllers;
        /// ProcessFieldBus compares each bus's SharedMemoryName against them exactly, and devices
        /// on a bus with any other name become normal devices.
        /// </summary>
        private const string SysBusMaster = "/SysBusMaster";
        private const string SysBusSlave = "/SysBusSlave";

        private readonly string busDescriptionFileDirectory;
        private readonly IDeviceDescriptionRepository deviceDescriptionRepository;
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Format number (2, 3 or 4), set by CreateSafeDevSafInternal from the firmware version and
        /// then read by ProcessNormalDevice and by the generator dispatch.
        /// </summary>
        private uint fileVersion;
        #endregion variables

        #region SafetyNetworkTarget
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyNetworkTarget"/> class.
        /// </summary>
        /// <param name="objectStore">
        /// The object store for creating the archive file.
        /// </param>
        /// <param name="deviceDescriptionRepository">
        /// The device description repository for accessing device descriptions.
        /// </param>
        /// <param name="busDescriptionFileDirectory">
        /// The shipped bus description file directory.
        /// </param>
        public SafetyNetworkTarget([NotNull] IObjectStore objectStore, [NotNull] IDeviceDescriptionRepository deviceDescriptionRepository, [NotNull] string busDescriptionFileDirectory)
        {
            // All three dependencies are required, and the directory must also be non-empty
            // because it is later passed to SafetyBusDescriptionProvider.
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (deviceDescriptionRepository == null)
            {
                throw new ArgumentNullException("deviceDescriptionRepository");
            }

            if (busDescriptionFileDirectory == null)
            {
                throw new ArgumentNullException("busDescriptionFileDirectory");
            }

            if (busDescriptionFileDirectory.Length == 0)
            {
                throw new ArgumentException("The string for 'busDescriptionFileDirectory' is empty.");
            }

            this.objectStore = objectStore;
            this.deviceDescriptionRepository = deviceDescriptionRepository;
            this.busDescriptionFileDirectory = busDescriptionFileDirectory;
        }
        #endregion SafetyNetworkTarget

        #region ExportMethods
        /// <summary>
        /// Builds the SAFEDEV.SAF.
        /// </summary>
        /// <param name="item">
        /// The item (always null).
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="outputDirectory">
        /// Specifies the directory to be built.
        /// </param>
        /// <returns>
        /// True, if the build was successful; otherwise false.
        /// </returns>
        public override IBuildResult Build([CanBeNull] object item, IPlatformModel model, string outputDirectory)
        {
            // ReSharper disable AssignNullToNotNullAttribute
            using (SCHelpers.CreateBracket("Build SAFEDEV.SAF (SafetyNetworkTarget)"))
            {
                // Both a null and an empty directory are rejected with ArgumentNullException.
                if (string.IsNullOrEmpty(outputDirectory))
                {
                    throw new ArgumentNullException("outputDirectory");
                }

                var filePath = CreateUniqueFilePath(outputDirectory, SafeDevSafFileManager.SafeDevFileName);
                IDeviceController targetDevice = model.Profile.TargetDevice;
                Model = model;

                // The build only goes ahead for a controller whose type ends in " SR" or whose
                // firmware is at least 8.2.5. For example, a non-SR controller on 8.2.4 gets an
                // unsuccessful result with no file and no manifest instead of an exception.
                if (!targetDevice.ControllerType.EndsWith(" SR") && !SCHelpers.MatchesMinimumVersion(targetDevice.FirmwareVersion, new Version(8, 2, 5)))
                {
                    return new BuildResult(false, null, null);
                }

                // The manifest names the file's location under DefaultSafetyPath, while the file
                // itself is written to filePath in the output directory.
                var externalFileManifest = CreateSafetyPackageElementManifest(Path.Combine(DefaultSafetyPath, SafeDevSafFileManager.SafeDevFileName));
                this.CreateSafeDevSaf(filePath, targetDevice);
                return new BuildResult(true, filePath, externalFileManifest);
            }

            // ReSharper restore AssignNullToNotNullAttribute
        }
        #endregion ExportMethods

        #region PrivateMethods
        /// <summary>
        /// Sets safetyDevice.SafetyId from the looked-up ID. Without AddControllerId the device
        /// gets the low 16 bits of that ID on a little-endian machine. With AddControllerId, the
        /// low byte is the looked-up ID and the high byte identifies the controller: 1 normally, or
        /// the controller's own SafetyId when it is in team Master mode. Example: ID 5 on a
        /// Master-mode controller with SafetyId 3 gives bytes {5, 3}, which is 0x0305 = 773; in any
        /// other mode it gives {5, 1}, which is 0x0105 = 261.
        /// </summary>
        private static void GetCompleteSafetyId(IDeviceController deviceController, SafetyDevice safetyDevice)
        {
            var safetyId = GetSafetyId(deviceController, safetyDevice);

            if (!safetyDevice.AddControllerId)
            {
                safetyDevice.SafetyId = BitConverter.ToUInt16(BitConverter.GetBytes(safetyId), 0);
                return;
            }

            // This tests the value looked up above. Outside
            // 1..254 the device keeps its ID unchanged.
            if (safetyId >= 255u || safetyId <= 0u)
            {
                return;
            }

            // Master and Slave are two robots in same team
            byte secondByteSafetyId = 1;
            if (deviceController.GetTeamCooperationMode() == RoboTeamCooperationMode.Master)
            {
                // Convert.ToByte throws above 255; every caller has already checked this
                // controller's SafetyId against 1..254, either in PlausibilityCheck or just before
                // the call.
                secondByteSafetyId = Convert.ToByte(deviceController.SafetyDescription.SafetyId);
            }

            var firstByteSafetyId = BitConverter.GetBytes(safetyId)[0];
            var bytes = new byte[2] { firstByteSafetyId, secondByteSafetyId }; // little endian, so first the LSB
            safetyDevice.SafetyId = BitConverter.ToUInt16(bytes, 0);
        }

        /// <summary>
        /// Returns the SafetyId of the first entry in the controller's safety description whose
        /// DeviceGuid matches the device and whose SafetyId is non-zero. The foreach returns on its
        /// first match, so later matches are ignored. With no such entry it falls back to the
        /// device's own SafetyId.
        /// </summary>
        private static uint GetSafetyId(IDeviceController deviceController, SafetyDevice safetyDevice)
        {
            // Get SafetyID from deviceController (byte), if not set ,then from safetyDevice (double byte, but only first byte evaluated as SafetyID)
            foreach (var safetyDeviceDescription in deviceController.SafetyDescription.SafetyDevices.Where(safetyDeviceDescription => safetyDevice.DeviceGuid.Equals(safetyDeviceDescription.DeviceGuid)).Where(safetyDeviceDescription => safetyDeviceDescription.SafetyId != 0))
            {
                return Convert.ToUInt32(safetyDeviceDescription.SafetyId);
            }
            return safetyDevice.SafetyId;
        }

        /// <summary>
        /// Fills a master-bus device from the target's SafetyMaster, but only when the target is in
        /// team Master mode and has one. Otherwise the device is marked disconnected and its team
        /// and emergency-stop flags are cleared. A master SafetyId outside 1..254 throws a
        /// SafetyConfigException.
        /// </summary>
        private static void ProcessMasterController(IDeviceController deviceController, SafetyDevice safetyDevice)
        {
            IDeviceController masterController = deviceController.SafetyMaster;
            if (deviceController.GetTeamCooperationMode() == RoboTeamCooperationMode.Master && masterController != null)
            {
                if (masterController.SafetyDescription.SafetyId <= 0 || masterController.SafetyDescription.SafetyId > 254)
                {
                    throw new SafetyConfigException(string.Format("SafetyId {0} of Devicecontroller {1} is not valid. Valid values are 1..254.", masterController.SafetyDescription.SafetyId, masterController.DisplayName));
                }

                // The ID is built from the master controller's own description and cooperation
                // mode, not the target's.
                GetCompleteSafetyId(masterController, safetyDevice);

                safetyDevice.RoboTeam = masterController.Team == deviceController.Team;
                // The master counts as team master when it has no safety master of its own, or
                // when that safety master belongs to a different team.
                safetyDevice.RoboTeamMaster = (masterController.SafetyMaster == null) || !(masterController.SafetyMaster.Team == masterController.Team);
                safetyDevice.EmergencyStop = true;
                safetyDevice.OperatorSafety = true;
                // Connected only when the built ID is non-zero; an ID that GetCompleteSafetyId
                // leaves at 0 stays disconnected.
                safetyDevice.Connected = safetyDevice.SafetyId != 0;
            }
            else
            {
                safetyDevice.RoboTeamMaster = false;
                safetyDevice.RoboTeam = false;
                safetyDevice.EmergencyStop = false;
                safetyDevice.Connected = false;
            }
        }

        /// <summary>
        /// The own controller is always marked connected. Emergency stop and operator safety are
        /// set only in team Master mode, and then only if at least one safety slave lacks the
        /// matching Independent flag; with no slaves both stay false. It counts as team master
        /// unless it is in Master mode and its SafetyMaster shares its team.
        /// </summary>
        private static void ProcessOwnController(IDeviceController deviceController, SafetyDevice ownControllerSafetyDevice)
        {
            // Ueberschreibt was als SafetyID vom ODC kommt (hier 1 bzw. 2 fuer Roboterteam)
            GetCompleteSafetyId(deviceController, ownControllerSafetyDevice);

            ownControllerSafetyDevice.Type = DeviceType.OwnController;
            var robotTeam = deviceController.GetTeamCooperationMode() == RoboTeamCooperationMode.Master;
            ownControllerSafetyDevice.RoboTeam = robotTeam;
            ownControllerSafetyDevice.Connected = true;
            var emergencyStop = false;
            var operatorSafety = false;

            if (robotTeam)
            {
                emergencyStop = deviceController.SafetySlaves.Select(sl => !sl.SafetyDescription.IndependentEmergencyStop).Any(b => b);
                operatorSafety = deviceController.SafetySlaves.Select(sl => !sl.SafetyDescription.IndependentOperatorSafety).Any(b => b);
            }

            ownControllerSafetyDevice.EmergencyStop = emergencyStop;
            ownControllerSafetyDevice.OperatorSafety = operatorSafety;
            ownControllerSafetyDevice.RoboTeamMaster = !robotTeam || deviceController.SafetyMaster == null || !(deviceController.SafetyMaster.Team == deviceController.Team);
        }

        /// <summary>
        /// slaveIndex is this device's position among slave-bus devices, counted by
        /// ProcessFieldBus, and selects the slave controller at the same position. For example, the
        /// third slave-bus device maps to SafetySlaves[2]. Devices beyond the slave count, and all
        /// of them when the target is not in Master mode, are cleared and disconnected.
        /// </summary>
        private static void ProcessSlaveController(IDeviceController deviceController, SafetyDevice safetyDevice, int slaveIndex)
        {
            if (deviceController.GetTeamCooperationMode() == RoboTeamCooperationMode.Master && deviceController.SafetySlaves.Count > slaveIndex)
            {
                var slaveController = deviceController.SafetySlaves[slaveIndex];

                if (slaveController.SafetyDescription.SafetyId <= 0 || slaveController.SafetyDescription.SafetyId > 254)
                {
                    throw new SafetyConfigException(string.Format("SafetyId {0} of Devicecontroller {1} is not valid. Valid values are 1..254.", slaveController.SafetyDescription.SafetyId, slaveController.DisplayName));
                }

                GetCompleteSafetyId(slaveController, safetyDevice);
                safetyDevice.RoboTeam = deviceController.Team == slaveController.Team;
                safetyDevice.RoboTeamMaster = false;
                safetyDevice.Connected = safetyDevice.SafetyId != 0;
                safetyDevice.EmergencyStop = !slaveController.SafetyDescription.IndependentEmergencyStop;
                safetyDevice.OperatorSafety = !slaveController.SafetyDescription.IndependentOperatorSafety;
            }
            else
            {
                safetyDevice.RoboTeam = false;
                safetyDevice.EmergencyStop = false;
                safetyDevice.Connected = false;
                safetyDevice.EmergencyStop = false;
                safetyDevice.OperatorSafety = false;
                safetyDevice.RoboTeamMaster = false;
            }
        }

        /// <summary>
        /// Creates SafeDev.saf.
        /// </summary>
        /// <param name="targetPath">File name of the SafeDev.saf.</param>
        /// <param name="deviceController">Device controller from project.</param>
        private void CreateSafeDevSaf(string targetPath, IDeviceController deviceController)
        {
            // Get the safety busses configuration file (with description of each bus and its devices)
            var firmwareVersion = new Version(deviceController.FirmwareVersion);

            // Validation runs first, so an invalid SafetyId or a primary mismatch aborts before
            // any bus description is loaded or any file is written.
            this.PlausibilityCheck(deviceController, firmwareVersion);

            var busDescMediator = new BusDescriptionMediator(new SafetyBusDescriptionProvider(this.busDescriptionFileDirectory, firmwareVersion), this.deviceDescriptionRepository, deviceController);

            // This is resolved before writing, because for firmware below 8.5 it may read the
            // SAFEDEV.SAF produced by an earlier build from the controller's external files.
            var safetyConfigVersion = this.GetSafetyConfigVersion(firmwareVersion, deviceController);

            this.CreateSafeDevSafInternal(targetPath, deviceController, firmwareVersion, busDescMediator, safetyConfigVersion);
        }

        private void CreateSafeDevSafInternal(string targetPath, IDeviceController deviceController, Version firmwareVersion, BusDescriptionMediator busDescriptionMediator, SafetyConfigVersion safetyConfigVersion)
        {
            IList<FieldBus<SafetyDevice>> fieldBusList;

            // create the safety busses configuration with the sources from each bus and its devices
            if (firmwareVersion.Major >= 8)
            {
                // Firmware 8.0–8.2 gives format 2 and drops empty buses. Any other version with
                // major 8 or higher keeps empty buses and appends user-defined buses. It then uses
                // format 3 when the minor number is 5 or less and format 4 otherwise, so 8.4 gives
                // 3 and 8.6 gives 4. A major below 8 throws.
                if (firmwareVersion.Minor <= 2 && firmwareVersion.Major == 8)
                {
                    // Firmware version 8.2
                    fieldBusList = busDescriptionMediator.GetSafetyBusDevices(ignoreBusesWithoutDevices: true);
                    this.fileVersion = 2u;
                }
                else
                {
                    // Firmware-version 8.3 and later
                    var fieldBusListWithUserBusses = busDescriptionMediator.GetSafetyBusDevices(ignoreBusesWithoutDevices: false);

                    var fieldBusListUserSpecific = busDescriptionMediator.LoadUserBusConfiguration(GetBusConfig);
                    fieldBusList = fieldBusListWithUserBusses.Concat(fieldBusListUserSpecific).ToList();
                    this.fileVersion = firmwareVersion.Minor <= 5 ? 3u : 4u;
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format("Not supported firmware-version: {0}", firmwareVersion));
            }

            // its the OWN Controller
            var ownControllerSafetyDevice = busDescriptionMediator.GetOwnController();
            ProcessOwnController(deviceController, ownControllerSafetyDevice);

            // Process all devices contain in all buses
            var safetyDevicesList = new List<SafetyDevice> { ownControllerSafetyDevice };

            // SelectMany is lazy, so ProcessFieldBus mutates the devices and reads fileVersion
            // only during AddRange below, after fileVersion has been set.
            var devicesOfAllBusses = fieldBusList.SelectMany(bus => ProcessFieldBus(deviceController, bus));

            safetyDevicesList.AddRange(devicesOfAllBusses);

            // Each format has its own generator; every one receives the own controller followed by
            // the bus devices in bus order.
            if (this.fileVersion == 4u)
            {
                SafeDevSafFileManager.GenerateSafeDeviceIdFile4(targetPath, safetyDevicesList, safetyConfigVersion);
            }
            else if (this.fileVersion == 3u)
            {
                SafeDevSafFileManager.GenerateSafeDeviceIdFile3(targetPath, safetyDevicesList, safetyConfigVersion);
            }
            else if (this.fileVersion == 2u)
            {
                SafeDevSafFileManager.GenerateSafeDeviceIdFile2(targetPath, safetyDevicesList, safetyConfigVersion);
            }
            else
            {
                throw new InvalidOperationException("internal error.");
            }
        }

        /// <summary>
        /// Builds a version from the file version of the executing assembly, with each part cast to
        /// UInt16.
        /// </summary>
        private SafetyConfigVersion GetAssemblySafetyConfigVersion()
        {
            var assemblyFileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            var safetyConfigVersion = new SafetyConfigVersion
            {
                Major = (UInt16)assemblyFileVersion.FileMajorPart,
                Minor = (UInt16)assemblyFileVersion.FileMinorPart,
                Build = (UInt16)assemblyFileVersion.FileBuildPart,
                Private = (UInt16)assemblyFileVersion.FilePrivatePart
            };

            return safetyConfigVersion;
        }

        /// <summary>
        /// Looks for a SAFEDEV.SAF from an earlier build among the controller's external files,
        /// comparing the manifest's action parameter case-insensitively. Returns null when there is
        /// none or when its archive file can't be fetched from the object store. SingleOrDefault
        /// throws if more than one file matches.
        /// </summary>
        private SafetyConfigVersion GetPreviousSafetyConfigVersion(IDeviceController deviceController)
        {
            var fullPath = DefaultSafetyPath + SafeDevSafFileManager.SafeDevFileName;
            var previousExternalFile = deviceController.ExternalFiles.SingleOrDefault(e => e.Manifest.ActionParameter.Equals(fullPath, StringComparison.OrdinalIgnoreCase));

            if (previousExternalFile == null)
            {
                return null;
            }

            var previousArchiveFile = previousExternalFile.GetArchiveFile(this.objectStore);
            if (previousArchiveFile == null)
            {
                return null;
            }

            using (var binaryReader = new BinaryReader(previousArchiveFile.OpenRead()))
            {
                // The main header is read only to move the reader on to the sub-header, which
                // holds the version.
                SafeFileHeader.Read(binaryReader);
                var subHeader = SafeFileSubHeader.Read(binaryReader);
                return subHeader.SafetyConfigVersion;
            }
        }

        /// <summary>
        /// From firmware 8.5 on, every part of the version is 0. Below 8.5, the previous build's
        /// version is reused if one exists, otherwise the current assembly's file version is used.
        /// Version comparison treats 8.5.0 as at least 8.5 and any 8.4.x as below it.
        /// </summary>
        private SafetyConfigVersion GetSafetyConfigVersion(Version firmwareVersion, IDeviceController deviceController)
        {
            var zeroVersion = new SafetyConfigVersion
            {
                Major = 0,
                Minor = 0,
                Build = 0,
                Private = 0
            };

            // From Firmware 8.5 we don't preserve safety configurations changes regarding our safety config version number
            if (firmwareVersion >= new Version(8, 5))
            {
                return zeroVersion;
            }

            return this.GetPreviousSafetyConfigVersion(deviceController) ?? this.GetAssemblySafetyConfigVersion();
        }

        /// <summary>
        /// Some settings, that should be checked for correct deployment and otherwise the build will be aborted
        /// </summary>
        /// <param name="deviceController">Device controller from the project</param>
        /// <param name="firmwareVersion">the firmware version of the target controller</param>
        /// <exception cref="SafetyConfigException">If check fails</exception>
        private void PlausibilityCheck(IDeviceController deviceController, Version firmwareVersion)
        {
            // The target's SafetyId must lie in 1..254, so 0 or 255 throws.
            if (deviceController.SafetyDescription.SafetyId <= 0 || deviceController.SafetyDescription.SafetyId > 254)
            {
                throw new SafetyConfigException(string.Format("SafetyId {0} of Devicecontroller {1} is not valid. Valid values are 1..254.", deviceController.SafetyDescription.SafetyId, deviceController.DisplayName));
            }

            IFieldBusNode badKRC4PrimaryNode;
            // A primary-node mismatch cancels the build. The exception type depends only on the
            // firmware minor number: minor 4 or below 2 gives InvalidKRC4PrimaryConfiguration, any
            // other minor gives InvalidKRC4PrimarySafetyInterface.
            if (!Krc4PrimaryControllerMatch.Krc4PrimaryMatchesController(deviceController, out badKRC4PrimaryNode))
            {
                if (firmwareVersion.Minor == 4 || firmwareVersion.Minor < 2)
                {
                    throw new CancelException(new SafetyConfigException(SafetyConfigExceptionType.InvalidKRC4PrimaryConfiguration));
                }

                throw new CancelException(new SafetyConfigException(SafetyConfigExceptionType.InvalidKRC4PrimarySafetyInterface));
            }
        }

        /// <summary>
        /// Every device on one bus gets the same type, chosen by the bus's shared-memory name, and
        /// is updated in place. The same Devices collection is then returned for the caller to
        /// collect.
        /// </summary>
        private IEnumerable<SafetyDevice> ProcessFieldBus(IDeviceController deviceController, FieldBus<SafetyDevice> fieldBus)
        {
            DeviceType deviceType;

            switch (fieldBus.SharedMemoryName)
            {
                case SysBusMaster:
                    deviceType = DeviceType.MasterController;
                    break;
                case SysBusSlave:
                    deviceType = DeviceType.SlaveController;
                    break;
                default:
                    deviceType = DeviceType.NormalDevice;
                    break;
            }

            // Counts only slave-bus devices, so each one maps to the SafetySlaves entry at the
            // same position.
            var deviceIndex = 0;

            foreach (var safetyDevice in fieldBus.Devices)
            {
                safetyDevice.Type = deviceType;

                switch (deviceType)
                {
                    case DeviceType.NormalDevice:
                        this.ProcessNormalDevice(deviceController, safetyDevice);
                        break;
                    case DeviceType.MasterController:
                        ProcessMasterController(deviceController, safetyDevice);
                        break;
                    case DeviceType.SlaveController:
                        {
                            ProcessSlaveController(deviceController, safetyDevice, deviceIndex);
                            deviceIndex++;
                            break;
                        }

                    case DeviceType.OwnController:
                        // Do nothing, already processed.
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("deviceType");
                }
            }

            return fieldBus.Devices;
        }

        /// <summary>
        /// Normal devices get an ID built from the target controller. Formats 3 and 4 mark every
        /// normal device connected, while format 2 marks only those whose built ID is non-zero.
        /// </summary>
        private void ProcessNormalDevice(IDeviceController deviceController, SafetyDevice safetyDevice)
        {
            GetCompleteSafetyId(deviceController, safetyDevice);

            // Only version >= 3 knows about all configured devices in sys razor
            safetyDevice.Connected = this.fileVersion >= 3u || safetyDevice.SafetyId != 0;
        }
        #endregion PrivateMethods
    }
}
