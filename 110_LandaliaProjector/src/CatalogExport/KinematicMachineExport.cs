/*
 * Collects robot and external-kinematics machines from catalog files in one directory and writes
 * them as a MachineInfoList in JSON or protobuf form. GetFromCatalog picks catalog files by name
 * pattern according to the two include flags and reads each file with a CatalogReader. Each
 * machine reference is turned into a MachineInfo through the Convert overloads. Machines are keyed
 * by name across all files, so a machine listed in several catalogs ends up as one entry with its
 * voltages and targets merged. Enum values with no model counterpart make Convert throw
 * ArgumentOutOfRangeException, and ToMachineInfo catches this and logs a warning instead of
 * stopping the export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using Google.Protobuf.Collections;
using BelneVel.AtomsServices.DeviceControllerServices;
using Landalia.Logging;
using Landalia.MachineConfig.Model;
using Landalia.Projector.Commands.ExportCatalog;
using Landalia.Projector.Model;
using ControllerGeneration = Landalia.Projector.Model.ControllerGeneration;
using MachineType = Landalia.Projector.Model.MachineType;
using TargetIdentifier = Landalia.Projector.Model.TargetIdentifier;
using KrcSupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;

namespace Landalia.Projector.CatalogExport
{
    public class KinematicMachineExport : ICatalogExport<MachineInfo>
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<KinematicMachineExport>();
        private readonly string catalogPath;
        private readonly IObjectStoreManager objectStoreManager;

        private readonly IMachineCatalogService machineCatalogService;
        /// <summary>
        /// If both this flag and includeExternalKinematics are false, no search pattern is added
        /// and GetFromCatalog throws FileNotFoundException.
        /// </summary>
        private readonly bool includeRobots;
        private readonly bool includeExternalKinematics;

        public KinematicMachineExport(string catalogPath, IObjectStoreManager objectStoreManager,
                                        IMachineCatalogService machineCatalogService,
                                        bool includeRobots, bool includeExternalKinematics)
        {
            this.catalogPath = catalogPath;
            this.objectStoreManager = objectStoreManager;

            this.machineCatalogService = machineCatalogService;
            this.includeRobots = includeRobots;
            this.includeExternalKinematics = includeExternalKinematics;
        }

        public List<MachineInfo> GetFromCatalog()
        {
            // There are up to four patterns, two per flag. EnumerateFiles matches them against
            // file names directly in catalogPath, not in subdirectories, and throws
            // DirectoryNotFoundException if the directory is missing.
            var searchPatterns = new List<string>(4);

            if (this.includeRobots)
            {
                searchPatterns.Add("Robots.afc");
                searchPatterns.Add("LandaliaRobot*.afc");
            }

            if (this.includeExternalKinematics)
            {
                searchPatterns.Add("ExternalKinematics.afc");
                searchPatterns.Add("LandaliaExternalKinematics*.afc");
            }

            var di = new DirectoryInfo(catalogPath);

            // Keyed by machine name. The first catalog file that lists a machine supplies its
            // display name, type and version; later files only add voltages and targets through
            // Merge.
            var machineInfos = new Dictionary<string, MachineInfo>();
            var machineCatalogs = new List<FileInfo>(5);

            foreach (var searchPattern in searchPatterns)
            {
                machineCatalogs.AddRange(di.EnumerateFiles(searchPattern));
            }

            // This is raised both when no file matches and when both include flags are off.
            if (!machineCatalogs.Any())
            {
                throw new FileNotFoundException("No catalog file found in " + di.FullName +
                                                " that satisfies the search patterns.");
            }

            foreach (var machineCatalog in machineCatalogs)
            {
                Logger.Info("Processing catalog " + machineCatalog.FullName);
                this.AddKinematicMachinesFromCatalog(machineInfos, machineCatalog);
            }

            return machineInfos.Values.ToList();
        }

        /// <summary>
        /// Any FileFormat value other than Json or Proto is rejected with
        /// ArgumentOutOfRangeException before anything is written.
        /// </summary>
        public void Export(IEnumerable<MachineInfo> data, string filePath, FileFormat format)
        {
            var machines = new MachineInfoList();
            machines.Machines.AddRange(data);
            switch (format)
            {
                case FileFormat.Json:
                    machines.WriteFormattedJsonToFile(filePath);
                    break;
                case FileFormat.Proto:
                    machines.WriteToFile(filePath);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(format), "Unknown file format");
            }
        }

        /// <summary>
        /// A null from ToMachineInfo means the machine type could not be converted, and that
        /// machine is skipped. The reader is disposed once this file has been processed.
        /// </summary>
        private void AddKinematicMachinesFromCatalog(
            Dictionary<string, MachineInfo> machineInfos, FileInfo file)
        {
            using (var reader = new CatalogReader(objectStoreManager, file, this.machineCatalogService))
            {
                foreach (var machineRef in reader.GetMachines())
                {
                    var machine = ToMachineInfo(machineRef);
                    if (machine != null)
                    {
                        if (machineInfos.TryGetValue(machineRef.Name, out var existing))
                        {
                            Merge(existing, machine);
                        }
                        else
                        {
                            machineInfos.Add(machineRef.Name, machine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Folds a later occurrence of a machine into the first one. Voltages are added only if not
        /// yet present. Targets are compared only by supply voltage and controller generation, so a
        /// target whose pair already exists is dropped along with its firmware versions. Example:
        /// the existing machine has an Ac400/Krc4 target with 8.3, 8.5 and 8.6. A new Ac400/Krc4
        /// target listing 8.7 is discarded, while a new Ac200/Krc4 target is appended.
        /// </summary>
        private void Merge(MachineInfo existing, MachineInfo machineInfo)
        {
            foreach (var supportedVoltage in machineInfo.SupportedVoltages)
            {
                if (!existing.SupportedVoltages.Contains(supportedVoltage))
                {
                    existing.SupportedVoltages.Add(supportedVoltage);
                }
            }

            foreach (var target in machineInfo.SupportedTargets)
            {
                if (!existing.SupportedTargets.Any(t =>
                    t.SupplyVoltage == target.SupplyVoltage
                    &&
                    t.ControllerGeneration == target.ControllerGeneration))
                {
                    existing.SupportedTargets.Add(target);
                }
            }
        }

        /// <summary>
        /// Returns null when the kinematic type cannot be converted. Version joins the catalog and
        /// machine versions with a dot, so values 3 and 2 give "3.2".
        /// </summary>
        private MachineInfo ToMachineInfo(IKinematicMachineReference machineReference)
        {
            MachineType machineType;
            try
            {
                machineType = Convert(machineReference.Type);
            }
            catch (ArgumentOutOfRangeException outOfRange)
            {
                Logger.Warn($"Machine type '{outOfRange.ActualValue}' of machine " +
                    $"'{machineReference.Name}' cannot be exported.");

                return null;
            }

            var machine = new MachineInfo
            {
                DisplayName = machineReference.DisplayName,
                MachineType = machineType,
                Name = machineReference.Name,
                Version = string.Join(".",
                    machineReference.CatalogVersion,
                    machineReference.MachineVersion)
            };

            // Each variant adds one voltage and one target. The voltage is added before the target
            // is built. If the variant's controller generation cannot be converted, its voltage
            // therefore stays in SupportedVoltages although no target is added; a warning is
            // logged and the loop moves to the next variant.
            foreach (var variantReference in machineReference.Variants)
            {
                try
                {
                    machine.SupportedVoltages.Add(Convert(variantReference.SupplyVoltage));

                    machine.SupportedTargets.Add(new TargetIdentifier
                    {
                        SupplyVoltage = Convert(variantReference.SupplyVoltage),
                        ControllerGeneration = Convert(variantReference.ControllerGeneration),
                        FirmwareVersions =
                        {
                            Convert(variantReference.ControllerGeneration,
                                variantReference.FirmwareType,
                                variantReference.FirmwareVersion)
                        }
                    });
                }
                catch (ArgumentOutOfRangeException outOfRange)
                {
                    Logger.Warn($"Voltage '{outOfRange.ActualValue}' of machine " +
                        $"'{machineReference.Name}' cannot be exported");
                }
            }

            return machine;
        }

        /// <summary>
        /// Only the exact string "8.3" with KSS firmware on KRC4_8_x is widened to three versions.
        /// Any other combination, such as "8.5" on the same generation, yields a one-element list
        /// holding firmwareVersion.
        /// </summary>
        private RepeatedField<string> Convert(
            ControllerGenerationType controllerGeneration,
            ControllerFirmwareType firmwareType,
            string firmwareVersion)
        {
            /** egally as exceptional behavior KRC4 - mastering and cal data of 8.3 are compatible with 8.5 and 8.6 */
            if (controllerGeneration == ControllerGenerationType.KRC4_8_x &&
                firmwareType == ControllerFirmwareType.KSS &&
                firmwareVersion == "8.3")
            {
                return new RepeatedField<string>() { "8.3", "8.5", "8.6" };
            }
            
            return new RepeatedField<string> { firmwareVersion };
        }

        /// <summary>
        /// Maps each listed voltage one-to-one onto the model enum. Any other value reaches the
        /// throw, whose ActualValue is the value shown in the warning logged by ToMachineInfo.
        /// </summary>
        private Model.SupplyVoltage Convert(KrcSupplyVoltage supplyVoltage)
        {
            switch (supplyVoltage)
            {
                case KrcSupplyVoltage.None:
                    return Model.SupplyVoltage.None;
                case KrcSupplyVoltage.AC400:
                    return Model.SupplyVoltage.Ac400;
                case KrcSupplyVoltage.AC200:
                    return Model.SupplyVoltage.Ac200;
                case KrcSupplyVoltage.DC170:
                    return Model.SupplyVoltage.Dc170;
                case KrcSupplyVoltage.DC20:
                    return Model.SupplyVoltage.Dc20;
                case KrcSupplyVoltage.DC40:
                    return Model.SupplyVoltage.Dc40;
                case KrcSupplyVoltage.DC80:
                    return Model.SupplyVoltage.Dc80;
            }

            throw new ArgumentOutOfRangeException(nameof(supplyVoltage), supplyVoltage, null);
        }

        /// <summary>
        /// Only None, KRC2_MATH and KRC4_8_x are mapped, with KRC4_8_x becoming Krc4. Any other
        /// generation throws, so that variant gets no target.
        /// </summary>
        private ControllerGeneration Convert(
            ControllerGenerationType controllerGeneration)
        {
            switch (controllerGeneration)
            {
                case ControllerGenerationType.None:
                    return ControllerGeneration.None;
                case ControllerGenerationType.KRC2_MATH:
                    return ControllerGeneration.Krc2Math;
                case ControllerGenerationType.KRC4_8_x:
                    return ControllerGeneration.Krc4 /* 8_x */;
            }

            throw new ArgumentOutOfRangeException(nameof(controllerGeneration), controllerGeneration, null);
        }

        /// <summary>
        /// Only ROBOTICS and EXTERN map to a MachineType. Any other type throws, and ToMachineInfo
        /// then skips the whole machine.
        /// </summary>
        private MachineType Convert(KinematicTypeEnum type)
        {
            switch (type)
            {
                case KinematicTypeEnum.ROBOTICS:
                    return MachineType.Robotics;
                case KinematicTypeEnum.EXTERN:
                    return MachineType.Extern;
            }

            throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
}
