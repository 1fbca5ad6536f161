/*
 * Resolves kinematic machines for device controllers and picks a controller element name for a
 * machine. GetDeviceControllerElementName is static and works only from a requested firmware
 * version, a voltage hint and a catalog machine reference. CreateMachine looks the machine up by
 * name in a fixed order: embedded machine data when the component prefers it, then the object
 * store's Robots and ExternalKinematics catalogs, then embedded data again, then
 * EmitOwnCompatibleVariant's nearest-match search. It then adds the machine to the cell and
 * connects it to the controller through commands from the command provider. IsRobotMadaAvailable
 * follows the same lookup order but stops at the reference without choosing a variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Syritia.ObjectStore;

using Landalia.Logging;
using LanviTix.ObjectStoreMagic.Properties;
using LanviTix.ProgrammingCore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;

using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;

using TelveVo.Create3D;

using Version = System.Version;

namespace LanviTix.ObjectStoreMagic.SimObjectsHelpers
{
    public class KinematicMachineHelper
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<KinematicMachineHelper>();
        private readonly ICommandProvider commandProvider;
        private readonly IMachineCatalogService machineCatalogService;
        private readonly IMessageService messageService;
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Catalog keys searched by name lookup, compared case-insensitively against the object
        /// store's catalog keys.
        /// </summary>
        private static readonly IList<string> MachinesCatalogNames = new List<string>
        {
            "Robots", "ExternalKinematics"
        };

        /// <summary>
        /// Picks the first run of digits from a voltage text, e.g. 400 from 400V; used by
        /// ComputeVoltage.
        /// </summary>
        private static readonly Regex DigitRegex = new Regex(@"\d+");

        /// <summary>
        /// Throws ArgumentNullException for a missing catalog service, object store or command
        /// provider; messageService is stored as given.
        /// </summary>
        public KinematicMachineHelper(IMachineCatalogService machineCatalogService, IObjectStore objectStore, ICommandProvider commandProvider, IMessageService messageService)
        {
            this.machineCatalogService = machineCatalogService ?? throw new ArgumentNullException(nameof(machineCatalogService));
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.commandProvider = commandProvider ?? throw new ArgumentNullException(nameof(commandProvider));
            this.messageService = messageService;
        }

        /// <summary>
        /// Chooses the element name from three things: the variant voltage nearest the preferred
        /// one, the requested firmware version, and KRC5 support among the machine's filtered
        /// variants. correctedVersion returns the firmware version to use with that element.
        /// Version.Parse throws if requestedVersion is not a version string; e.g. 8.6.5 gives
        /// twoDigitsVersion 8.6 for variant filtering.
        /// </summary>
        public static string GetDeviceControllerElementName(string requestedVersion, string preferredVoltage, out string correctedVersion,
                                                            IKinematicMachineReference machineReference)
        {
            correctedVersion = requestedVersion;
            string twoDigitsVersion = Version.Parse(requestedVersion).ToString(2);
            // Without a machine reference the result is always KRC4, and version correction is
            // allowed unconditionally.
            if (machineReference == null)
            {
                correctedVersion = GetVersionForKrc4Controller(requestedVersion, true);
                return "KRC4";
            }

            var filteredVariants = GetFilteredVariants(machineReference, ref correctedVersion, twoDigitsVersion);

            // Only a version changed by GetFilteredVariants lets GetVersionForKrc4Controller
            // replace the requested one in the KRC4 branches below.
            bool correctionWasNecessary = correctedVersion != requestedVersion;

            // The voltage used is the filtered variant voltage closest to the preferred one, not
            // the preferred value itself.
            int voltage = ComputeVoltage(filteredVariants, preferredVoltage);

            // Voltages of 230 or less lead to the MICRO or compact element. KRC5 needs both the
            // possibly corrected version at or above FirstKrc5Version and a KSS_V85_KRC5 variant
            // among the filtered ones.
            if (voltage <= 230)
            {
                if (new Version(correctedVersion) >= DeviceControllerHelper.FirstKrc5Version && IsKrc5Supported(filteredVariants))
                {
                    return "KRC5 MICRO";
                }

                correctedVersion = GetVersionForKrc4Controller(requestedVersion, correctionWasNecessary);
                return "KR C4 compact";
            }

            // Above 230, machines that still list V230 among their supply voltages get the KRC5 or
            // small size 2 element.
            if (machineReference.SupportedSupplyVoltages.Any(v => v == SupplyVoltage.V230))
            {
                if (new Version(correctedVersion) >= DeviceControllerHelper.FirstKrc5Version && IsKrc5Supported(filteredVariants))
                {
                    return "KRC5";
                }

                correctedVersion = GetVersionForKrc4Controller(requestedVersion, correctionWasNecessary);
                return "KR C4 small size 2";
            }

            // Otherwise KRC5 wins if the requested version qualifies, or, after a correction, the
            // corrected one; correctedVersion then stays as GetFilteredVariants left it.
            if (ShouldPreferKrc5(requestedVersion, filteredVariants) ||
                (correctionWasNecessary && ShouldPreferKrc5(correctedVersion, filteredVariants)))
            {
                return "KRC5";
            }

            // A payload above 699 selects the Extended element; every other case falls through to
            // KRC4.
            if (machineReference.ProductInformation.Payload > 699)
            {
                correctedVersion = GetVersionForKrc4Controller(requestedVersion, correctionWasNecessary);
                return "KR C4 Extended";
            }

            correctedVersion = GetVersionForKrc4Controller(requestedVersion, correctionWasNecessary);
            return "KRC4";
        }

        /// <summary>
        /// Parses the preferred voltage's first digit run, defaulting to 380 when there is none,
        /// then returns the variant voltage with the smallest absolute difference. Ties keep the
        /// earlier variant, and an empty list returns the parsed input. Example: preferred 400V
        /// against variants V230 and V380 gives differences 170 and 20, so the result is 380.
        /// </summary>
        private static int ComputeVoltage(IList<IKinematicMachineVariantReference> variants, string preferredVoltage)
        {
            int inputVoltage;
            if (!int.TryParse(DigitRegex.Match(preferredVoltage).Value, out inputVoltage))
                inputVoltage = 380;

            int voltage = inputVoltage;

            int difference = int.MaxValue;
            foreach (var variant in variants)
            {
                int variantVoltage;
                // A variant voltage whose text has no digits, such as Any, is treated as 380.
                if (!int.TryParse(DigitRegex.Match(variant.SupplyVoltage.ToString()).Value, out variantVoltage))
                    variantVoltage = 380;

                int difference2 = Math.Abs(variantVoltage - inputVoltage);

                if (difference2 < difference)
                {
                    difference = difference2;
                    voltage = variantVoltage;
                }
            }

            return voltage;
        }

        /// <summary>
        /// Uses GetMadaName(false) when it has text; otherwise maps GetMadaName(true) through
        /// WorkVisualCatalogMapper, which can return null.
        /// </summary>
        public static string GetExternalKinematicMadaName(ISimComponent simComponent)
        {
            string rawMadaName = simComponent.GetMadaName(false);
            return string.IsNullOrWhiteSpace(rawMadaName)
                ? WorkVisualCatalogMapper.GetMappedMadaName(simComponent.GetMadaName(true))
                : rawMadaName;
        }

        public IKinematicMachine CreateMachine(ISimComponent simComponent, IDeviceController deviceController)
        {
            return CreateMachine(simComponent, deviceController, simComponent.GetMadaName());
        }

        /// <summary>
        /// Returns null when no machine could be resolved. The command's PhysicalObject, not the
        /// resolved machine, gets the system path and the controller link and is returned, so the
        /// later steps work on the instance actually placed in the cell.
        /// </summary>
        public IKinematicMachine CreateMachine(ISimComponent simComponent, IDeviceController deviceController, string name)
        {
            IKinematicMachine machine = GetKinematicMachine(name, simComponent, deviceController);
            if (machine == null)
                return null;

            var addMachineCommand = commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();

            addMachineCommand.Execute(machine, null, simComponent.RootNode.TransformationInWorld.ToAtomsFrame());

            var addedMachine = addMachineCommand.PhysicalObject as IKinematicMachine;
            simComponent.SetWoVSystemPath(addedMachine);
            EnsureMachineConnectedToController(addedMachine, deviceController);
            return addedMachine;
        }

        /// <summary>
        /// Does nothing when the machine already reports this controller; otherwise the add command
        /// links them. Equals is called on deviceController, so a machine without a controller
        /// needs no special case.
        /// </summary>
        public void EnsureMachineConnectedToController(IKinematicMachine machine, IDeviceController deviceController)
        {
            if (deviceController.Equals(machine.Controller))
                return;

            var addMachineCommand = commandProvider.GetCommand<IAddKinematicMachinesToControllerCommand>();
            addMachineCommand.Execute(deviceController, machine, false);
        }

        /// <summary>
        /// Returns true with a reference when the robot's MADA name resolves anywhere in the lookup
        /// order: embedded data if present and preferred, then the catalogs, then embedded data if
        /// present. A blank name returns false with a null reference. Only the reference is found;
        /// no variant is selected here.
        /// </summary>
        public bool IsRobotMadaAvailable(IRobot robot, out IKinematicMachineReference machineReference)
        {
            machineReference = null;
            string madaName = robot.Component.GetMadaName();
            if (string.IsNullOrWhiteSpace(madaName))
                return false;

            var embeddedMachineData = robot.Component?.Behaviors.OfType<IEmbeddedMachineData>().FirstOrDefault();

            IKinematicMachineReference reference;
            if (embeddedMachineData?.MachineDataExists == true
                && embeddedMachineData.PreferEmbeddedMachineData
                && TryGetEmbeddedMachineDataReference(madaName, embeddedMachineData, out reference))
            {
                machineReference = reference;
                return true;
            }

            var reference2 = GetKinematicMachineReference(madaName);
            if (reference2 != null)
            {
                machineReference = reference2;
                return true;
            }

            IKinematicMachineReference reference3;
            if (embeddedMachineData?.MachineDataExists == true
                && TryGetEmbeddedMachineDataReference(madaName, embeddedMachineData, out reference3))
            {
                machineReference = reference3;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Strips all spaces before searching; a name that is blank after stripping returns null.
        /// Catalogs are tried in the store's order, and the query stops at the first handler that
        /// finds the machine.
        /// </summary>
        private IKinematicMachineReference GetKinematicMachineReference(string machineName)
        {
            machineName = machineName.Replace(" ", string.Empty); // remove spaces from machine name
            if (string.IsNullOrWhiteSpace(machineName))
                return null;

            return objectStore.Solution.Catalogs
                              .Where(c => MachinesCatalogNames.Contains(c.Key, StringComparer.InvariantCultureIgnoreCase))
                              .Select(c => machineCatalogService.GetMachinesCatalogHandler(c.Value))
                              .Select(ch => GetKinematicMachineReference(machineName, ch))
                              .FirstOrDefault(m => m != null);
        }

        /// <summary>
        /// Tries the handler's direct lookup first, then a scan comparing names with spaces removed
        /// and case ignored, so a stored name A B matches a request of ab.
        /// </summary>
        private static IKinematicMachineReference GetKinematicMachineReference(string machineName, IMachinesCatalogHandler catalogHandler)
        {
            return catalogHandler.GetMachine(machineName)
                   ?? catalogHandler.GetMachines().FirstOrDefault(m => m.Name.Replace(" ", string.Empty).Equals(machineName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Only a hint whose major.minor is 8.6 yields anything: 8.5, then 8.3, in that order of
        /// preference. Every other version yields an empty sequence, and Version.Parse throws on a
        /// malformed hint.
        /// </summary>
        private static IEnumerable<string> GetCompatibleTwoDigitVersions(string hintVersion)
        {
            if (Version.Parse(hintVersion).ToString(2) == "8.6")
            {
                yield return "8.5";
                yield return "8.3";
            }
        }

        /// <summary>
        /// Narrows the machine's variants for the given major.minor version in three tiers. It
        /// takes one deployment-compatible variant, else all exact matches, else every variant of
        /// the highest firmware version, and only in that last case is correctedVersion rewritten.
        /// </summary>
        private static IList<IKinematicMachineVariantReference> GetFilteredVariants(IKinematicMachineReference machineReference, ref string correctedVersion, string twoDigitsVersion)
        {
            ControllerGenerationType generationType = ControllerGeneration.FromFirmwareVersion(twoDigitsVersion);

            IKinematicMachineVariantReference exactMatch = machineReference.GetVariant(generationType, ControllerFirmwareType.KSS,
                                                                                       twoDigitsVersion, SupplyVoltage.Any,
                                                                                       KinematicMachineSelectionMode.DeploymentCompatible);
            if (exactMatch != null)
                return new List<IKinematicMachineVariantReference> { exactMatch };

            IList<IKinematicMachineVariantReference> variantsOfSameMajorVersion = machineReference.GetVariants(generationType, ControllerFirmwareType.KSS,
                                                                                                               twoDigitsVersion, SupplyVoltage.Any,
                                                                                                               KinematicMachineSelectionMode.Exact);
            if (variantsOfSameMajorVersion.Any())
            {
                return variantsOfSameMajorVersion;
            }

            IList<IKinematicMachineVariantReference> allVariants = machineReference.Variants;
            // The highest version is chosen by ordinal, case-insensitive text order; First throws
            // when the reference has no variants at all.
            string compatibleVersion = allVariants
                                       .OrderByDescending(v => v.FirmwareVersion, StringComparer.OrdinalIgnoreCase)
                                       .First()
                                       .FirmwareVersion;

            twoDigitsVersion = compatibleVersion;
            // Keeps correctedVersion if it already starts with the chosen version, else uses the
            // chosen version plus .0. Example: requested 8.7.2 with variants at 8.6 and 8.3 picks
            // 8.6 and corrects to 8.6.0.
            correctedVersion = correctedVersion.StartsWith(twoDigitsVersion, StringComparison.OrdinalIgnoreCase)
                                   ? correctedVersion
                                   : twoDigitsVersion + ".0";

            // An exact, case-sensitive match on the chosen firmware text; reassigning
            // twoDigitsVersion does not reach the caller.
            var variants = allVariants.Where(v => v.FirmwareVersion.Equals(twoDigitsVersion)).ToList();

            return variants;
        }

        /// <summary>
        /// Returns preferredVersion unchanged when correction is not allowed or it already starts
        /// with TwoDigitsDefaultKrc4Version; otherwise returns the three-part DefaultKrc4Version.
        /// </summary>
        private static string GetVersionForKrc4Controller(string preferredVersion, bool allowCorrection)
        {
            if (!allowCorrection || preferredVersion.StartsWith(DeviceControllerHelper.TwoDigitsDefaultKrc4Version))
            {
                return preferredVersion;
            }

            return DeviceControllerHelper.DefaultKrc4Version.ToString(3);
        }

        private static bool IsKrc5Supported(IEnumerable<IKinematicMachineVariantReference> variants)
        {
            return variants.Any(v => v.ControllerGeneration == ControllerGenerationType.KSS_V85_KRC5);
        }

        /// <summary>
        /// The same test as the KRC5 checks in GetDeviceControllerElementName, applied to whichever
        /// version is passed in.
        /// </summary>
        private static bool ShouldPreferKrc5(string requestedVersion, IList<IKinematicMachineVariantReference> filteredVariants)
        {
            return new Version(requestedVersion) >= DeviceControllerHelper.FirstKrc5Version && IsKrc5Supported(filteredVariants);
        }

        /// <summary>
        /// Resolves in fixed order: embedded data when present and preferred, then the object store
        /// catalogs, then embedded data as fallback when present. Last comes
        /// EmitOwnCompatibleVariant, which also receives a null reference when the catalogs had no
        /// match.
        /// </summary>
        private IKinematicMachine GetKinematicMachine(string machineName, ISimComponent simComponent, IDeviceController controller)
        {
            var embeddedMachineData = simComponent?.Behaviors.OfType<IEmbeddedMachineData>().FirstOrDefault();

            if (embeddedMachineData?.MachineDataExists == true
                && embeddedMachineData.PreferEmbeddedMachineData
                && TryGetEmbeddedMachineData(machineName, controller, embeddedMachineData, out var kinematicMachine))
            {
                return kinematicMachine;
            }

            var kinematicMachineReference = GetKinematicMachineReference(machineName);
            kinematicMachine = GetKinematicMachine(controller, kinematicMachineReference);
            if (kinematicMachine != null)
                return kinematicMachine;

            if (embeddedMachineData?.MachineDataExists == true
                && TryGetEmbeddedMachineData(machineName, controller, embeddedMachineData, out kinematicMachine))
            {
                return kinematicMachine;
            }

            return EmitOwnCompatibleVariant(controller, kinematicMachineReference);
        }

        /// <summary>
        /// Selects the variant exactly matching the controller's generation, firmware type, version
        /// and voltage; a null reference or no exact variant gives null.
        /// </summary>
        private IKinematicMachine GetKinematicMachine(IDeviceController controller, IKinematicMachineReference machine)
        {
            var controllerGeneration = controller.GetControllerGenerationType();
            var controllerType = controller.GetControllerFirmwareType();
            var controllerVersion = controller.FirmwareVersion;
            var voltage = controller.GetVoltage();
            return machine?.GetVariant(controllerGeneration, controllerType, controllerVersion, voltage, KinematicMachineSelectionMode.Exact)
                        ?.CreateKinematicMachine(objectStore);
        }

        /// <summary>
        /// Opens a temporary Embedded catalog from the component's machine data and disposes it
        /// when the using block ends. Returns false when the name or an exact variant is not found
        /// there.
        /// </summary>
        private bool TryGetEmbeddedMachineData(string machineName, IDeviceController controller, IEmbeddedMachineData embeddedMachineData, out IKinematicMachine kinematicMachine)
        {
            using (var catalogHandler = machineCatalogService.GetMachinesCatalogHandler(embeddedMachineData.Open, "Embedded"))
            {
                var embeddedMachineReference = GetKinematicMachineReference(machineName, catalogHandler);
                kinematicMachine = GetKinematicMachine(controller, embeddedMachineReference);
                if (kinematicMachine != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reports only whether the embedded catalog knows the name; no variant is checked against
        /// a controller.
        /// </summary>
        private bool TryGetEmbeddedMachineDataReference(string machineName, IEmbeddedMachineData embeddedMachineData, out IKinematicMachineReference embeddedMachineReference)
        {
            using (var catalogHandler = machineCatalogService.GetMachinesCatalogHandler(embeddedMachineData.Open, "Embedded"))
            {
                embeddedMachineReference = GetKinematicMachineReference(machineName, catalogHandler);
                return embeddedMachineReference != null;
            }
        }

        /// <summary>
        /// Last-resort choice when no exact variant exists; warns the user and returns null when
        /// there is no machine reference or no variant to fall back to.
        /// </summary>
        private IKinematicMachine EmitOwnCompatibleVariant(IDeviceController controller, IKinematicMachineReference machineReference)
        {
            var controllerGeneration = controller.GetControllerGenerationType();
            var firmwareType = controller.GetControllerFirmwareType();
            var existingFirmwareVersion = controller.FirmwareVersion;
            var voltageOfController = controller.GetVoltage();

            // This warning is appended on every call, before it is known whether any substitute
            // exists.
            messageService.AppendMessage("No complete compatible variant found. Attempt to find next best matching.", MessageLevel.Warning);

            if (machineReference == null)
            {
                messageService.AppendMessage($"No machine reference could be found for controller '{controllerGeneration}' with version '{existingFirmwareVersion}', type '{firmwareType}' and voltage '{voltageOfController}'", MessageLevel.Warning);
                return null;
            }

            var variants = machineReference.Variants
                             .Where(r => r.ControllerGeneration == controllerGeneration
                                  && r.FirmwareType == firmwareType)
                             .ToList();

            Logger.Info($"Found {variants.Count} variants matching generation '{controllerGeneration}' and type '{firmwareType}'.");
            Logger.Info($"Search for variants with compatible versions to '{existingFirmwareVersion}'.");
            // The voltage preferred when picking among variants: V380 for KSS_V85_KRC5
            // controllers, V400 otherwise.
            var preferredVoltage = controllerGeneration == ControllerGenerationType.KSS_V85_KRC5 ? SupplyVoltage.V380 : SupplyVoltage.V400;

            IKinematicMachineVariantReference reference = null;
            var compatibleTwoDigitVersions = GetCompatibleTwoDigitVersions(existingFirmwareVersion).ToList();

            // Walks the compatible versions in preference order and stops at the first one with
            // any generation and type match, taking the preferred voltage there if present. For
            // controllers not on 8.6 the list is empty and the loop never runs.
            for (int i = 0; reference == null && i < compatibleTwoDigitVersions.Count; i++)
            {
                var compatibleVersion = compatibleTwoDigitVersions[i];
                var compatibleVariants = variants
                    .Where(v => compatibleVersion.Equals(v.FirmwareVersion, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                reference = compatibleVariants.FirstOrDefault(v => v.SupplyVoltage == preferredVoltage)
                            ?? compatibleVariants.FirstOrDefault();

                if (reference == null)
                {
                    Logger.Info($"No variant matches compatible version '{compatibleVersion}'.");
                }
            }

            // Final fallback ignores generation and type for the voltage match, then takes the
            // first generation/type match; returns null if no variant matches generation and type
            // either.
            reference =
                reference ??
                machineReference.Variants.FirstOrDefault(v => v.SupplyVoltage == preferredVoltage) ??
                variants.FirstOrDefault();

            // With no candidate at all, the user has only the earlier warnings and the caller gets
            // null.
            if (reference == null)
                return null;

            // A found substitute is announced with its properties, followed by the advice
            // resource, before the machine is created from it.
            messageService.AppendMessage(
                $"Use variant with version '{reference.FirmwareVersion}', generation '{reference.ControllerGeneration}', type '{reference.FirmwareType}' and voltage '{reference.SupplyVoltage}'.",
                MessageLevel.Warning);
            messageService.AppendMessage(Resources.OpenProjectInWorkVisualToFixIt, MessageLevel.Warning);

            return reference.CreateKinematicMachine(objectStore);
        }
    }
}
