using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    /// <summary>
    /// Extension methods for <see cref="IDeviceController"/>.
    /// </summary>
    public static class DeviceControllerExtensions
    {
        /// <summary>
        /// Property identifier for DC power supply type.
        /// </summary>
        public static string EnergySupplyTypeIdentifier => "EnergySupplyType";

        /// <summary>
        /// Property identifier for current configured maximum DC supply voltage.
        /// </summary>
        public static string MaxSupplyVoltageIdentifier => "MaxSupplyVoltage";

        /// <summary>
        /// Minimum compatible firmware version for DC configuration.
        /// </summary>
        [NotNull]
        public static Version MinDcFirmwareVersion => new Version(8, 7, 4);

        /// <summary>
        /// Property identifier for current configured minimum DC supply voltage.
        /// </summary>
        public static string MinSupplyVoltageIdentifier => "MinSupplyVoltage";

        /// <summary>
        /// Property identifier for nominal supply voltage.
        /// </summary>
        public static string NominalSupplyVoltageIdentifier => "NominalSupplyVoltage";

        /// <summary>
        /// Property identifier for current supply voltage.
        /// </summary>
        public static string SupplyVoltageIdentifier => "SupplyVoltage";

        /// <summary>
        /// Property identifier for supported supply voltages.
        /// </summary>
        public static string SupportedSupplyVoltagesIdentifier => "SupportedSupplyVoltages";

        /// <summary>
        /// Gets all the referenced base frame references from jobs for xbot activity or moveable devices. 
        /// </summary>
        /// <param name="deviceController">The controller to get the base references for.</param>
        /// <returns>A list of all referenced base frames.</returns>
        public static List<IFrameReference> GetAllBaseReferences(this IDeviceController deviceController)
        {
            // The whole cell is scanned, but only jobs whose execution resource is on this
            // controller count. The first occurrence fixes the order, and GetIndexOf depends on
            // that order. A null frame reference is skipped, and duplicates are kept out by
            // Contains.
            var domainModulesProvider = deviceController.GetService<IAtomsServices>();
            List<IFrameReference> baseReferences = new List<IFrameReference>();

            foreach (var product in domainModulesProvider.TheCell.Products)
            {
                foreach (var job in product.Jobs)
                {
                    // Only execution resource is authorative for the result service.
                    if (!deviceController.ActiveDevices.Contains(job.ExecutionResource))
                    {
                        continue;
                    }

                    foreach (var task in job.Tasks)
                    {
                        if (!(task is IExecutePathStatement executePath))
                        {
                            continue;
                        }

                        IFrameReference baseReference = executePath.Path.FrameReference;
                        if (baseReference != null && !baseReferences.Contains(baseReference))
                        {
                            baseReferences.Add(baseReference);
                        }
                    }
                }
            }

            return baseReferences;
        }

        /// <summary>
        /// Gets all the referenced tcp frame references from jobs with xbot activities with executePath.
        /// </summary>
        /// <param name="deviceController">The controller to get the references for.</param> 
        /// <returns>A list of all referenced tcp frame references.</returns>
        public static List<ITcpReference> GetAllTcpReferences(this IDeviceController deviceController)
        {
            // This uses the same scan and ordering as GetAllBaseReferences. Unlike that method, a
            // null TCP reference is not filtered out here, so null can take a slot in the list and
            // shift the indices after it.
            var domainModulesProvider = deviceController.GetService<IAtomsServices>();
            List<ITcpReference> references = new List<ITcpReference>();

            foreach (var product in domainModulesProvider.TheCell.Products)
            {
                foreach (var job in product.Jobs)
                {
                    // Only execution resource is authorative for the result service.
                    if (!deviceController.ActiveDevices.Contains(job.ExecutionResource))
                    {
                        continue;
                    }

                    foreach (var task in job.Tasks)
                    {
                        if (!(task is IExecutePathStatement executePath))
                        {
                            continue;
                        }

                        ITcpReference tcpReference = executePath.Path.TcpReference;
                        if (!references.Contains(tcpReference))
                        {
                            references.Add(tcpReference);
                        }
                    }
                }
            }

            return references;
        }

        /// <summary>
        /// Gets the mapping of <see cref="IKinematicNode"/> to their index in the result service 
        /// based on the kinematic machines in the <see cref="IDeviceController"/>.
        /// </summary>
        /// <param name="controller">Device controller to get the mapping for.</param>
        /// <returns>A dictionary containing the kinematic node and their corresponding
        /// index in the result.</returns>
        public static Dictionary<IKinematicNode, int> GetAxesIndices(this IDeviceController controller)
        {
            // Robot axes are numbered from 0 and all other kinematic axes from 6. For example, a
            // six-axis robot plus a two-axis positioner gives 0..5 for the robot and 6, 7 for the
            // positioner. Both counters run across all machines, so a second robot would continue
            // at 6 and collide in numbering with the external axes. Dictionary.Add throws if the
            // same node shows up in two machines.
            int firstExternalAxisIndex = 6;
            int firstRobotAxisIndex = 0;

            Dictionary<IKinematicNode, int> axesIndices = new Dictionary<IKinematicNode, int>();
            foreach (IActiveDevice device in controller.ActiveDevices)
            {
                // Check only kinematic machines.
                if (!(device is IKinematicMachine kinematicMachine))
                {
                    continue;
                }

                //if kinematic machine is a robot then increase firstRobotAxisIndex for every axis so that each machine starts at 0
                if (kinematicMachine.GetTypeOfKinematic() == AtomsServicesInterfaces.KinematicMachineServices.KinematicType.SixAxisRobot)
                {
                    foreach (IKinematicNode node in kinematicMachine.KinematicNodes)
                    {
                        axesIndices.Add(node, firstRobotAxisIndex);
                        firstRobotAxisIndex++;
                    }
                }
                //if it is not a robot it is externalAxis which all start at 6
                else
                {
                    foreach (IKinematicNode node in kinematicMachine.KinematicNodes)
                    {
                        axesIndices.Add(node, firstExternalAxisIndex);
                        firstExternalAxisIndex++;
                    }
                }
            }

            return axesIndices;
        }

        /// <summary>
        /// The state of the device controller in comparison to the device info.
        /// </summary>
        [Flags]
        public enum CompatibilityState
        {
            /// <summary>
            /// Compatible.
            /// </summary>
            Compatible = 0,

            /// <summary>
            /// Type is not valid or missing.
            /// </summary>
            InvalidType = 1,

            /// <summary>
            /// Version is not valid or missing.
            /// </summary>
            InvalidVersion = 2,

            /// <summary>
            /// Wrong version for this type.
            /// </summary>
            WrongVersionForType = 4,

            /// <summary>
            /// Unknown type.
            /// </summary>
            UnknownType = 8,

            /// <summary>
            /// The third number of versions differ.
            /// </summary>
            ThirdVersionNumberDiffers = 16,

            /// <summary>
            /// Incomplete device controller information.
            /// </summary>
            IncompleteDeviceController = 0x00010000,

            /// <summary>
            /// Incomplete device info information.
            /// </summary>
            IncompleteDeviceInfo = 0x00020000,
        }

        /// <summary>
        /// Gets the <see cref="CompatibilityState"/> of the device controller in comparison to a given
        /// <see cref="FullDeviceInfo"/>.
        /// </summary>
        /// <param name="controller">The device controller.</param>
        /// <param name="deviceInfo">The device info object.</param>
        /// <returns>The compatibility state of the device controller.</returns>
        [Pure]
        public static CompatibilityState GetCompatibilityStateWith(this IDeviceController controller, FullDeviceInfo deviceInfo)
        {
            // The state starts at Compatible (0). Flags are OR-ed in below, so a caller must test
            // single bits rather than compare for equality. The two Incomplete values are returned
            // alone and are never combined with the other flags.
            var compatibilityState = CompatibilityState.Compatible;

            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException(nameof(deviceInfo));
            }

            // An incomplete controller returns this single flag at once, and no other flag is
            // tested. Because this check comes before the device info check, a pair where both
            // sides are incomplete reports only IncompleteDeviceController.
            if (string.IsNullOrEmpty(controller.ControllerType) || string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                return CompatibilityState.IncompleteDeviceController;
            }

            if (string.IsNullOrEmpty(deviceInfo.Type) || string.IsNullOrEmpty(deviceInfo.FirmwareVersion))
            {
                return CompatibilityState.IncompleteDeviceInfo;
            }

            // Check type.
            var deviceControllerType = controller.ControllerType.Replace(" ", string.Empty);
            var deviceInfoType = deviceInfo.Type.Replace(" ", string.Empty);
            // Spaces are stripped from both sides first, so "KR C4" and "KRC4" compare alike. KRC4
            // and KRC2 are folded to KRC before the prefix test, so a device info type of "KRC"
            // matches both. KRC5 is not folded, so "KRC5" only matches a device info type that is
            // a prefix of "KRC5" itself. The empty check catches a type made only of spaces, which
            // passed the null-or-empty test above.
            if (string.IsNullOrEmpty(deviceControllerType) || !deviceControllerType.Replace("KRC4", "KRC").Replace("KRC2", "KRC").StartsWith(deviceInfoType, StringComparison.OrdinalIgnoreCase))
            {
                compatibilityState |= CompatibilityState.InvalidType;
            }

            // Check version.
            if (deviceControllerType.Contains("KRC2"))
            {
                // A leading V or v is dropped, so "V5.6" and "5.6" both pass. The test is a plain
                // text prefix, so "5.50" also passes but "5.4" does not.
                if (!controller.FirmwareVersion.TrimStart('V', 'v').StartsWith("5.5", StringComparison.OrdinalIgnoreCase)
                    && !controller.FirmwareVersion.TrimStart('V', 'v').StartsWith("5.6", StringComparison.OrdinalIgnoreCase))
                {
                    compatibilityState |= CompatibilityState.WrongVersionForType;
                }
            }
            else if (deviceControllerType.Contains("KRC4") || deviceControllerType.Contains("KRC5"))
            {
                // This branch tests the firmware version of the device info, not the one of the
                // controller. Any version text starting with 8 passes, for example "V8.7.4" or
                // "8".
                if (!deviceInfo.FirmwareVersion.TrimStart('V', 'v').StartsWith("8", StringComparison.OrdinalIgnoreCase))
                {
                    compatibilityState |= CompatibilityState.WrongVersionForType;
                }
            }
            else
            {
                // A controller type with none of KRC2, KRC4 or KRC5 in it gets UnknownType, on top
                // of any InvalidType set above.
                compatibilityState |= CompatibilityState.UnknownType;
            }

            // Check the third number of the version and warn, if it differs.
            if (!string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                // Both version texts were checked above to be non-empty, so this condition is
                // always true here. The parse results are compared part by part. For example 8.7.4
                // against 8.7.2 sets ThirdVersionNumberDiffers, while 8.6.4 against 8.7.2 does
                // not, because the minor numbers already differ.
                var deviceControllerVersion1 = BelneVel.Contracts.Version.ExtendedParse(controller.FirmwareVersion, out _);
                var deviceInfoVersion1 = BelneVel.Contracts.Version.ExtendedParse(deviceInfo.FirmwareVersion, out _);

                if (deviceControllerVersion1.Major == deviceInfoVersion1.Major &&
                    deviceControllerVersion1.Minor == deviceInfoVersion1.Minor &&
                    deviceControllerVersion1.Build != deviceInfoVersion1.Build)
                {
                    compatibilityState |= CompatibilityState.ThirdVersionNumberDiffers;
                }
            }

            return compatibilityState;
        }

        /// <summary>
        /// Gets the supply voltages compatible with the given <paramref name="deviceController"/>.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <returns>The supply voltages in V.</returns>
        [NotNull]
        public static List<int> GetCompatibleSupplyVoltages(this IDeviceController deviceController)
        {
            // Voltages from the controller settings take priority and are returned as the same
            // list instance, with no 0-to-400 mapping. The property fallback below is only used
            // when that list is missing or empty.
            List<int> supportedSupplyVoltages = deviceController.GetService<IAtomsServices>()?.GetControllerSettings(deviceController)?.SupportedSupplyVoltages;

            if (supportedSupplyVoltages != null && supportedSupplyVoltages.Any())
            {
                return supportedSupplyVoltages;
            }

            var supplyVoltages = new List<int>();

            if (deviceController.PropertiesRoot.TryGetProperty(SupportedSupplyVoltagesIdentifier, out IPropertyDescription propertyDescription))
            {
                // The stored value is cast straight to int[], so a property holding any other type
                // throws an InvalidCastException.
                supplyVoltages.AddRange((int[])propertyDescription.Value);
            }
            else if (deviceController.PropertiesRoot.ContainsProperty(SupportedSupplyVoltagesIdentifier))
            {
                supplyVoltages.AddRange(deviceController.PropertiesRoot.GetPropertyValue<int[]>(SupportedSupplyVoltagesIdentifier));
            }

            // A 0 in the list stands for 400 V. It is replaced only while 400 is not yet in the
            // list, so a list holding both 0 and 400 keeps its 0. Only the first 0 is rewritten.
            // For example, {0, 0} becomes {400, 0}, because after the first swap 400 is present.
            for (
                int i = 0;
                i < supplyVoltages.Count;
                i++)
            {
                // Kss has a value of 0 for 400V.
                if (supplyVoltages[i] == 0 && !supplyVoltages.Contains(400))
                {
                    supplyVoltages[i] = 400;
                }
            }

            return supplyVoltages;
        }

        /// <summary>
        /// Gets the type of the firmware of the controller.
        /// </summary>
        /// <param name="controller">The controller to get the type from.</param> 
        /// <returns>The firmware type of the controller as <see cref="ControllerFirmwareType"/>.</returns>
        [Pure]
        public static ControllerFirmwareType GetControllerFirmwareType(this IDeviceController controller)
        {
            if (controller == null)
            {
                return ControllerFirmwareType.Undefined;
            }

            if (controller.IsSunriseController())
            {
                return ControllerFirmwareType.Sunrise;
            }

            // FirmwareType is only KSS or <no type> from 2.0 for Sunrise it is "Sunrise".
            if (controller.ControllerType != null && controller.ControllerType.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
            {
                return ControllerFirmwareType.Vss;
            }

            return ControllerFirmwareType.Kss;
        }

        /// <summary>
        /// Gets the generation of the controller.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The generation of the controller as string.</returns>
        public static string GetControllerGeneration(this IDeviceController deviceController)
        {
            if (string.IsNullOrEmpty(deviceController.ControllerGeneration))
            {
                return "C4";
            }

            return deviceController.ControllerGeneration;
        }

        /// <summary>
        /// Gets the generation type of the controller based on the property <see cref="IDeviceController.ControllerGeneration"/>.
        /// </summary>
        /// <param name="controller">The controller to get the type from.</param>
        /// <returns>The generation type of the controller.</returns>
        [Pure]
        public static ControllerGenerationType GetControllerGenerationType(this IDeviceController controller)
        {
            // Check, if the c4/c5 properties is set.
            if (string.Compare(controller.ControllerGeneration, "C4", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return ControllerGenerationType.Krc4;
            }

            if (string.Compare(controller.ControllerGeneration, "C5", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return ControllerGenerationType.Krc5;
            }

            // If c4/c5 properties are not set, default to KRC4.
            return ControllerGenerationType.Krc4;
        }

        /// <summary>
        /// Gets the controller type.
        /// The ControllerType returned from the Atoms has to be sanitized (e.g.: Vss is represented
        /// as "V2.0" by the controller) to meet compatibility requirements in OpServices.
        /// There is a requirement to accept for terminology that is only used in Vss to be used
        /// with the ControllerType.
        /// </summary>
        /// <returns>A sanitized ControllerType.</returns>
        public static ControllerType GetControllerType(this IDeviceController deviceController)
        {
            return PlatformDependencyFilter.GetControllerType(deviceController.ControllerType);
        }

        /// <summary>
        /// Gets the DC configuration of the device controller. <see cref="EnergySupplyType.AC"/> if there is no DC configuration at all.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The DC configuration.</returns>
        public static EnergySupplyType GetEnergySupplyType(this IDeviceController deviceController)
        {
            // The stored text is parsed ignoring case. A missing property or any text that does
            // not parse gives AC. A null Value throws here.
            if (deviceController.PropertiesRoot.TryGetProperty(EnergySupplyTypeIdentifier, out IPropertyDescription prop)
                && Enum.TryParse(prop.Value.ToString(), true, out EnergySupplyType res))
            {
                return res;
            }

            return EnergySupplyType.AC;
        }

        /// <summary>
        /// Gets the firmware-version of the controller.
        /// null if the <see cref="IDeviceController"/> has not firmware-version.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>Returns the firmware-version-object to the IDeviceController.</returns>
        public static Version GetFirmwareVersion(this IDeviceController deviceController)
        {
            if (!string.IsNullOrEmpty(deviceController.FirmwareVersion))
            {
                // Version(string) throws when the text does not parse, for example "V8.7.4" or
                // "8". Null is returned only for a null or empty value.
                return new Version(deviceController.FirmwareVersion);
            }

            return null; // there is no firmware-version
        }

        /// <summary>
        /// Gets the index of an <see cref="ITcpReference"/> for <param name="deviceController"></param>.
        /// </summary>
        /// <param name="deviceController">Device controller to search for the base reference.</param>
        /// <param name="tcpReference">The reference of the base.</param>
        /// <returns>The index of the search reference or -1 if not found.</returns>
        public static int GetIndexOf(this IDeviceController deviceController, ITcpReference tcpReference)
        {
            // The list is rebuilt by a full cell scan on every call. An index is only stable while
            // the products, jobs and active devices stay unchanged.
            List<ITcpReference> allTcpReferences = deviceController.GetAllTcpReferences();

            if (allTcpReferences.Contains(tcpReference))
            {
                return allTcpReferences.IndexOf(tcpReference);
            }

            return -1;
        }

        /// <summary>
        /// Gets the index of an <see cref="IFrameReference"/> for <param name="deviceController"></param>.
        /// </summary>
        /// <param name="deviceController">Device controller to search for the base reference.</param>
        /// <param name="baseReference">The reference of the base.</param>
        /// <returns>The index of the search reference or -1 if not found.</returns>
        public static int GetIndexOf(this IDeviceController deviceController, IFrameReference baseReference)
        {
            // This rebuilds the base list with a full cell scan on every call, using the same
            // ordering as GetAllBaseReferences.
            List<IFrameReference> allFrameReferences = deviceController.GetAllBaseReferences();

            if (allFrameReferences.Contains(baseReference))
            {
                return allFrameReferences.IndexOf(baseReference);
            }

            return -1;
        }

        /// <summary>
        /// Gets the kinematic machines in the <see cref="IDeviceController"/>.
        /// </summary>
        /// <param name="deviceController">Device controller to get the <see cref="IKinematicMachine"/> for.</param>
        /// <returns>A list of <see cref="IKinematicMachine"/>.</returns>
        public static List<IKinematicMachine> GetKinematicMachines(this IDeviceController deviceController)
        {
            // OfType drops non-kinematic devices and keeps the device order. The Select is an
            // identity map.
            return deviceController.ActiveDevices
                .OfType<IKinematicMachine>()
                .Select(activeDevice => activeDevice).ToList();
        }

        /// <summary>
        /// Gets the maximum DC supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The maximum DC supply voltage in V.</returns>
        public static int GetMaxDcSupplyVoltage(this IDeviceController deviceController)
        {
            return deviceController.PropertiesRoot.GetValue<int>(MaxSupplyVoltageIdentifier);
        }

        /// <summary>
        /// Gets the minimum DC supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The minimum DC supply voltage in V.</returns>
        public static int GetMinDcSupplyVoltage(this IDeviceController deviceController)
        {
            return deviceController.PropertiesRoot.GetValue<int>(MinSupplyVoltageIdentifier);
        }

        /// <summary>
        /// Gets the network of the device controller.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        [CanBeNull]
        public static IRobotsNetwork GetNetwork(this IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                return null;
            }

            // The controller's own network comes first. The team's network is used only when that
            // is null.
            return deviceController.Network ?? deviceController.Team?.Network;
        }

        /// <summary>
        /// Gets the nominal supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The nominal supply voltage in V, if any was set.</returns>
        public static int? GetNominalSupplyVoltage(this IDeviceController deviceController)
        {
            return deviceController.PropertiesRoot.GetValue<int?>(NominalSupplyVoltageIdentifier);
        }

        /// <summary>
        /// Calculates the option description which is associated with the given identifier.
        /// </summary>
        /// <param name="deviceController">The device to calculate the option description from.</param>
        /// <param name="identifier">The identifier of the option description.</param>
        /// <param name="neededVersion">The version needed (<c>null</c> may be supplied to receive the first
        /// option description with the given identifier)</param>
        /// <returns>The according option description or <c>null</c> if such a description is not available.</returns>
        public static IOptionDescription GetOption(this IDeviceController deviceController, string identifier, Version neededVersion)
        {
            // Options are searched in order, and the first match wins. An identifier match whose
            // MinVersion is higher than the needed version is skipped, and the search goes on to
            // later entries with the same identifier. An option with no MinVersion always matches,
            // whatever version is needed. Both versions are normalized first, so parts that are
            // not set do not affect the comparison.
            foreach (IOptionDescription option in deviceController.Options)
            {
                if (string.Compare(identifier, option.Identifier, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // Check a given version.
                    if (neededVersion != null)
                    {
                        // A requested version only filters options that declare a MinVersion.
                        if (option.MinVersion != null)
                        {
                            var controllerOptionVersion = option.MinVersion.NormalizeVersion();
                            var requestedOptionVersion = neededVersion.NormalizeVersion();

                            if (controllerOptionVersion > requestedOptionVersion)
                            {
                                continue;
                            }
                        }
                    }

                    return option;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The supply voltage in V, if any was set.</returns>
        public static int? GetSupplyVoltage(this IDeviceController deviceController)
        {
            return deviceController.PropertiesRoot.GetValue<int?>(SupplyVoltageIdentifier);
        }

        /// <summary>
        /// Gets the supported nominal AC supply voltages.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The nominal supply voltages in V.</returns>
        [NotNull]
        public static int[] GetSupportedNominalAcSupplyVoltages(this IDeviceController deviceController)
        {
            // The AC list falls back to the compatible supply voltages when it is missing or
            // empty. The DC list below only falls back to an empty array.
            List<int> supportedVoltages = deviceController.GetService<IAtomsServices>()?.GetControllerSettings(deviceController)?.SupportedNominalAcSupplyVoltages;

            if (supportedVoltages == null || !supportedVoltages.Any())
            {
                return deviceController.GetCompatibleSupplyVoltages().ToArray();
            }

            return supportedVoltages.ToArray();
        }

        /// <summary>
        /// Gets the supported nominal DC supply voltages.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The supported nominal supply voltages in V. Empty if there are none.</returns>
        [NotNull]
        public static int[] GetSupportedNominalDcSupplyVoltages(this IDeviceController deviceController)
        {
            List<int> supportedVoltages = deviceController.GetService<IAtomsServices>()?.GetControllerSettings(deviceController)?.SupportedNominalDcSupplyVoltages;

            if (supportedVoltages == null)
            {
                return Array.Empty<int>();
            }

            return supportedVoltages.ToArray();
        }

        /// <summary>
        /// Gets the supported nominal supply voltages(AC + DC).
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The supported nominal supply voltages in V.</returns>
        [NotNull]
        public static int[] GetSupportedNominalSupplyVoltages(this IDeviceController deviceController)
        {
            // The AC values come first and then the DC values. Duplicates are not removed.
            return deviceController.GetSupportedNominalAcSupplyVoltages().Concat(deviceController.GetSupportedNominalDcSupplyVoltages()).ToArray();
        }

        /// <summary>
        /// Gets whether the device controller has a nominal voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>True if a nominal voltage has been set, otherwise false.</returns>
        public static bool HasNominalVoltage(this IDeviceController deviceController)
        {
            return deviceController.GetNominalSupplyVoltage().HasValue;
        }

        /// <summary>
        /// Imports all tools and bases from configuration file to device controller
        /// </summary>
        /// <param name="deviceController">The device controller instance.</param>
        /// <param name="toolBaseManagement">The tool base management, it isn't null if your device controller was created in an controller module environment.</param>
        /// <param name="force">Always calculate an import.</param>
        /// <exception cref="ServiceNotFoundException">If <paramref name="toolBaseManagement"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when validation of toolbase model fails.</exception> 
        public static void ImportToolsBasesFromConfigFile(this IDeviceController deviceController, IToolBaseManagement toolBaseManagement, bool force)
        {
            // save values of the last import into the model to variables to check it after import
            string oldLastImportChecksum = deviceController.PropertiesRoot.GetValue<string>("LastToolBaseBackToModelChecksum", string.Empty);

            if (toolBaseManagement == null)
            {
                throw new ServiceNotFoundException(nameof(IToolBaseManagement));
            }

            toolBaseManagement.ImportToolsBasesFromConfigFile(deviceController, force);
            // A forced import returns right away and never logs the info message, even when the
            // model changed.
            if (force)
            {
                return;
            }

            // check if a new tool base set was read from the configuration file and was written into the model
            string newLastImportCheckSum = deviceController.PropertiesRoot.GetValue<string>("LastToolBaseBackToModelChecksum", string.Empty);
            // The info message is written only when the import changed the stored checksum.
            if (!newLastImportCheckSum.Equals(oldLastImportChecksum))
            {
                MessageLogger.WriteInfo(
                    "General",
                    "BelneVel.AtomsServices.Resources",
                    () => Resources.ToolsAndBasesImported);
            }
        }

        /// <summary>
        /// Checks if KRC is C5 regarding the targetVersion.
        /// </summary>
        /// <param name="deviceController">The controller to use the <see cref="IDeviceController.TargetVersion"/> from.</param>
        /// <param name="targetVersion">The target version of the controller.</param>
        /// <returns>false if is C4 when targetVersion is >= 8.7.0 or if is C5 when targetVersion is lower, otherwise true.</returns>
        public static bool IsControllerGenerationCompatibleWithTargetVersion(this IDeviceController deviceController, Version targetVersion)
        {
            var controllerGeneration = deviceController.GetControllerGeneration();

            // When the generation is empty it defaults to C4 through GetControllerGeneration. For
            // example, C4 with 8.7.0 gives false and C4 with 8.6.9 gives true. C5 with 8.6.9 gives
            // false and C5 with 8.7.0 gives true. A generation holding neither C4 nor C5 always
            // gives true. Contains is case-sensitive, so "c5" is not recognized.
            return (!controllerGeneration.Contains("C4") || targetVersion < new Version("8.7.0")) && (!controllerGeneration.Contains("C5") || targetVersion >= new Version("8.7.0"));
        }

        /// <summary>
        /// Gets a value indicating whether the device controller supports DC (energy supply) configuration.
        /// </summary>
        /// <param name="deviceController">The device controller instance.</param>
        /// <param name="targetVersion">The target version of the controller.</param>
        /// <returns>True if supported, otherwise false.</returns>
        [Pure]
        public static bool IsDcConfigurationSupported(this IDeviceController deviceController, [NotNull] Version targetVersion)
        {
            if (targetVersion == null)
            {
                throw new ArgumentNullException(nameof(targetVersion));
            }

            // Both conditions are needed: the settings must list at least one nominal DC voltage,
            // and the target must be at least 8.7.4. Any missing settings yield an empty array,
            // which gives false.
            return deviceController.GetSupportedNominalDcSupplyVoltages().Any() && targetVersion >= MinDcFirmwareVersion;
        }

        /// <summary>
        /// Gets a value indicating whether the device controller has a KSS-type firmware-version.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>True if controller has KSS-type firmware-version, otherwise false.</returns>
        public static bool IsKssController(this IDeviceController deviceController)
        {
            // A missing firmware type (null) counts as KSS, but an empty string does not.
            return deviceController != null
                && (string.Equals(deviceController.FirmwareType, "KSS", StringComparison.InvariantCultureIgnoreCase)
                || deviceController.FirmwareType == null);
        }

        /// <summary>
        /// Gets whether an option with the given identifier and the minimum version is installed at the device controller.
        /// </summary>
        /// <param name="deviceController">The controller.</param>
        /// <param name="identifier">The option identifier.</param>
        /// <param name="minimumVersion">The minimum option version. May be <c>null</c> to not verify the version.</param>
        /// <returns>False if the given option is not installed or a too low version is installed.</returns>
        public static bool IsOptionPresent(this IDeviceController deviceController, string identifier, Version minimumVersion)
        {
            return deviceController.GetOption(identifier, minimumVersion) != null;
        }

        /// <summary>
        /// Gets a value indicating whether the device controller has a Sunrise firmware-version.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>True if controller has Sunrise firmware-version, otherwise false.</returns>
        public static bool IsSunriseController(this IDeviceController deviceController)
        {
            return deviceController != null && string.Equals(deviceController.FirmwareType, "Sunrise", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets the allowed maximum DC supply voltages.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The allowed maximum DC supply voltages in V.Empty if there are none.</returns>
        [NotNull]
        public static int[] MaxDcSupplyVoltages(this IDeviceController deviceController)
        {
            List<int> supportedVoltages = deviceController.GetService<IAtomsServices>()?.GetControllerSettings(deviceController)?.MaxDcNominalSupplyVoltages;

            if (supportedVoltages == null)
            {
                return Array.Empty<int>();
            }

            return supportedVoltages.ToArray();
        }

        /// <summary>
        /// Gets the allowed minimum DC supply voltages.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <returns>The allowed minimum DC supply voltages in V. Empty if there are none.</returns>
        [NotNull]
        public static int[] MinDcSupplyVoltages(this IDeviceController deviceController)
        {
            List<int> supportedVoltages = deviceController.GetService<IAtomsServices>()?.GetControllerSettings(deviceController)?.MinDcNominalSupplyVoltages;

            if (supportedVoltages == null)
            {
                return Array.Empty<int>();
            }

            return supportedVoltages.ToArray();
        }

        /// <summary>
        /// Sets the compatible supply voltages of the <see cref="IDeviceController"/>.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <param name="supplyVoltages">The supported supply voltages.</param>
        public static void SetCompatibleSupplyVoltages(this IDeviceController deviceController, params int[] supplyVoltages)
        {
            // The property is created inside the controller transaction. EndUpdate is called only
            // on the normal path. If CreateProperty throws, disposal runs without EndUpdate.
            using (OsTrans trans = new OsTrans(deviceController, "SetCompatibleSupplyVoltages"))
            {
                deviceController.PropertiesRoot.CreateProperty(SupportedSupplyVoltagesIdentifier, supplyVoltages);
                trans.EndUpdate();
            }
        }

        /// <summary>
        /// Sets the <see cref="EnergySupplyType"/>.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <param name="energySupplyType">The energy supply type.</param>
        public static void SetEnergySupplyType(this IDeviceController deviceController, EnergySupplyType energySupplyType)
        {
            deviceController.PropertiesRoot.SetValue(EnergySupplyTypeIdentifier, energySupplyType.ToString());
        }

        /// <summary>
        /// Sets the maximal DC supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <param name="value">The value in V</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="value"/> is out of range for the EtherCAT power of the device.</exception>
        public static void SetMaximalDcSupplyVoltage(this IDeviceController deviceController, int value)
        {
            int[] validVoltages = deviceController.MaxDcSupplyVoltages();
            // An empty list of valid voltages makes every value fail, so the setter throws
            // whenever the controller settings supply none.
            if (!validVoltages.Any(x => x.Equals(value)))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    $"The maximal DC voltage value {value} is incompatible for the controller. " +
                    "Value needs to be in range of " + string.Join(",", validVoltages));
            }

            deviceController.PropertiesRoot.SetValue(MaxSupplyVoltageIdentifier, value);
        }

        /// <summary>
        /// Sets the minimal DC supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <param name="value">The value in V</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="value"/> is out of range for the EtherCAT power of the device.</exception>
        public static void SetMinimalDcSupplyVoltage(this IDeviceController deviceController, int value)
        {
            int[] validVoltages = deviceController.MinDcSupplyVoltages();
            // An empty list of valid voltages makes every value fail, so the setter throws
            // whenever the controller settings supply none.
            if (!validVoltages.Any(x => x.Equals(value)))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    $"The minimal DC voltage value {value} is incompatible for the controller. " +
                    "Value needs to be in range of " + string.Join(",", validVoltages));
            }

            deviceController.PropertiesRoot.SetValue(MinSupplyVoltageIdentifier, value);
        }

        /// <summary>
        /// Sets the nominal supply voltage, if applicable.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <param name="nominalVoltage">The nominal voltage in V.</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="nominalVoltage"/> is out of range for the AC/DC power of the device.</exception>
        public static void SetNominalSupplyVoltage(this IDeviceController deviceController, int? nominalVoltage)
        {
            // 0 is a special value that represents a removed nominal voltage.
            if (nominalVoltage == null || nominalVoltage.Value == 0)
            {
                deviceController.PropertiesRoot?.SetValue(NominalSupplyVoltageIdentifier, 0);
                return;
            }

            int[] validVoltages = deviceController.GetSupportedNominalSupplyVoltages();
            // The int? is boxed for Equals, and the match still holds because a non-null int?
            // boxes as int. Valid values are the AC list (or its fallback) joined with the DC
            // list.
            if (!validVoltages.Any(x => x.Equals(nominalVoltage)))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(nominalVoltage),
                    $"The nominal voltage value {nominalVoltage} is incompatible for the controller. " +
                    $"Value needs to be in range of {string.Join(",", validVoltages)}");
            }

            deviceController.PropertiesRoot.SetValue(NominalSupplyVoltageIdentifier, nominalVoltage);
        }

        /// <summary>
        /// Sets the supply voltage.
        /// </summary>
        /// <param name="deviceController">The instance to operate on.</param>
        /// <param name="supplyVoltage">The supply voltage in V.</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="supplyVoltage"/> is out of range for the AC/DC power of the device.</exception>
        public static void SetSupplyVoltage(this IDeviceController deviceController, int? supplyVoltage)
        {
            // 0 is a special value that represents the removed supply voltage.
            if (supplyVoltage == null || supplyVoltage.Value == 0)
            {
                deviceController.PropertiesRoot.SetValue(SupplyVoltageIdentifier, 0);
                return;
            }

            // Validation uses the compatible voltages, with 0 mapped to 400, not the nominal AC/DC
            // lists.
            int[] validVoltages = deviceController.GetCompatibleSupplyVoltages().ToArray();
            if (!validVoltages.Any(x => x.Equals(supplyVoltage)))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(supplyVoltage),
                    $"The supply voltage value {supplyVoltage} is incompatible for the controller");
            }

            deviceController.PropertiesRoot.SetValue(SupplyVoltageIdentifier, supplyVoltage);
        }
    }
}
