/*
 * Works out which safety communication devices a device controller has and answers feature
 * questions from that. GetCommunicationDevices walks the controller's field bus nodes, picks a
 * handler by each node's bus category GUID (EtherCAT, PROFINET, EtherNet/IP) and ORs together the
 * CommunicationDevices flags each handler returns. EtherCAT nodes are further split by name into
 * system bus, controller bus or FSoE handling. The public Exists* and Is* queries recompute these
 * flags on every call and test combinations of them, some also gated by firmware version parsed
 * with System.Version. The class keeps no state between calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Model;
using DeviceControllerServices = BelneVel.AtomsServices.DeviceControllerServices;
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    public class CommunicationInterface : ICommunicationInterface
    {
        /// <summary>
        /// FSoE needs firmware 8.3.13 or later but excludes every 8.4.x release, compared on
        /// major.minor only. So "8.4.2" gives false, "8.3.12" gives false, and "8.3.13" and "8.5.0"
        /// give true. new Version throws if FirmwareVersion is null or not a parsable version
        /// string.
        /// </summary>
        public bool IsFsoESupported(IDeviceController deviceController)
        {
            var fsoESupport = new Version(deviceController.FirmwareVersion);
            return fsoESupport.ToString(2) != new Version(8, 4).ToString(2) && fsoESupport >= new Version(8, 3, 13);
        }

        /// <summary>
        /// FSoE on a secondary controller of a team needs FSoE support and firmware 8.7.6 or later.
        /// </summary>
        public bool IsFsoESecondarySupported(IDeviceController deviceController)
        {
            // Example: "8.7.5" passes IsFsoESupported but fails the second check, so FSoE on a
            // secondary is refused.
            return IsFsoESupported(deviceController) && new Version(deviceController.FirmwareVersion) >= new Version(8, 7, 6);
        }

        public bool ExistsDeviceForMasteringTestInputAtCabinet(IDeviceController deviceController)
        {
            // Only locally attached devices count here (KSP600, KSP300, CIB, CIB SR); the
            // bus-interface variant below checks the three safety bus protocols instead.
            var availableDevices = GetCommunicationDevices(deviceController);
            return HasKsp600(availableDevices) || HasKsp300(availableDevices) || HasCib(availableDevices) || HasCibSr(availableDevices);
        }

        public bool ExistsDeviceForMasteringTestInputByBusInterface(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            return HasCipSafety(availableDevices) || HasFsoE(availableDevices) || HasProfiSafe(availableDevices);
        }

        public bool ExistsDeviceForOperatingModeOutput(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            // HasIfbSafe accepts both the Sion and the plain IFB Safe flag, so either device
            // qualifies.
            return HasSib(availableDevices) || HasIfbSafe(availableDevices);
        }

        public bool ExistsDeviceForMontoringByInputOfSpace12To16(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            // Only the extended SIB or IFB Safe devices qualify; the standard variants alone
            // return false. The safety-stop-group check below uses the same test.
            return HasIfbSafeExt(availableDevices) || HasSibExtended(availableDevices);
        }

        public bool ExistsDeviceForSafetyStopGroups(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            return HasIfbSafeExt(availableDevices) || HasSibExtended(availableDevices);
        }

        public bool ExistsDeviceForPeripheralContactor(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            // This is the same device set as test input mastering at the cabinet, only in a
            // different order; because the result is an OR, the order does not matter.
            return HasCib(availableDevices) || HasCibSr(availableDevices) || HasKsp600(availableDevices) || HasKsp300(availableDevices);
        }

        public bool ExistsDeviceForPeripheralContactorFromExternalPlc(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            return HasProfiSafe(availableDevices) || HasFsoE(availableDevices) || HasCipSafety(availableDevices);
        }

        public bool ExistsDeviceForRescueSystemInput(IDeviceController deviceController)
        {
            // Rescue system input and second brake output share one rule, see
            // CheckAvailableDeviceAndController.
            return CheckAvailableDeviceAndController(deviceController);
        }

        public bool ExistsDeviceForSecondBrakeOutput(IDeviceController deviceController)
        {
            return CheckAvailableDeviceAndController(deviceController);
        }

        public bool ExistsProfiSafe(IDeviceController deviceController)
        {
            return HasProfiSafe(GetCommunicationDevices(deviceController));
        }

        public CommunicationDevices GetCommunicationDevices(IDeviceController deviceController)
        {
            // A null controller yields None, so the queries that only test flags return false for
            // null instead of throwing.
            var result = CommunicationDevices.None;
            if (deviceController == null)
            {
                return result;
            }

            foreach (var fieldbusNode in deviceController.FieldBusNodes)
            {
                // Nodes without a description contribute nothing and are skipped silently.
                var description = fieldbusNode.FieldBusDescription;
                if (description == null)
                {
                    continue;
                }

                var busCategory = description.BusCategoryValue;
                // Each node matches at most one category, and the continue statements keep a node
                // from being handled twice. Flags from all nodes accumulate, so two PROFINET nodes
                // still give a single ProfiSafe flag.
                if (busCategory.Equals(SafetyConfigConstants.EtherCatGuid))
                {
                    result |= ProcessEtherCatBusNode(fieldbusNode, deviceController);
                    continue;
                }
                if (busCategory.Equals(SafetyConfigConstants.ProfiNetBusGuid))
                {
                    result |= ProcessProfiNetBusNode(fieldbusNode);
                    continue;
                }
                if (busCategory.Equals(SafetyConfigConstants.EtherNetIPGuid))
                {
                    result |= ProcessEtherNetIpBusNode(fieldbusNode, deviceController);
                    continue;
                }

                // Nodes of any other category add nothing and are only traced.
                SCHelpers.TraceVerbose($"Unknown bus category '{busCategory}' will be ignored.");
            }

            return result;
        }

        public CommunicationDevices GetCommunicationDevicesForInactiveController(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                return CommunicationDevices.None;
            }

            // For an inactive controller the field bus nodes still supply the bus-level safety
            // protocols (ProfiSafe, CIP Safety, FSoE), but every other flag is dropped and rebuilt
            // from ControllerComponents by component type name. Example: buses giving
            // ProfiSafe|SionCIB plus a component "KSP-600" yield ProfiSafe|KSP600. A null
            // ControllerComponents list throws here.
            return ResetDevicesExceptSafetyBusInterfaces(GetCommunicationDevices(deviceController)) | GetCommunicationDevices(deviceController.ControllerComponents);
        }

        public bool IsFullSafetyCommunicationInterface(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            // ProfiSafe or FSoE alone count as full. CIP Safety counts only when the first active
            // safe CIP device has an input byte size of exactly 8.
            if (HasProfiSafe(availableDevices))
            {
                return true;
            }

            if (HasFsoE(availableDevices))
            {
                return true;
            }

            return HasCipSafety(availableDevices) && IsFullCipSafetyActivated(deviceController);
        }

        [SuppressMessage("NDepend", "ND1902:AvoidPotentiallyNullVariables", Justification = "this is possible.")]
        public IFieldBusNode GetFsoeNode(IFieldBusNode fieldBusNode)
        {
            // DeviceGuid is compared as a string, case-insensitively, with the FSoE device GUID; a
            // missing value counts as no match.
            var value = fieldBusNode.PropertiesRoot.GetValue<string>("DeviceGuid");
            if (value != null)
            {
                if (value.Equals(SafetyConfigConstants.FsoeDeviceGuid.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return fieldBusNode;
                }
            }

            // The search is depth-first: first the node itself, then each child and its whole
            // subtree before the next child. The first match in that order wins, and null means no
            // match anywhere in the tree.
            foreach (var childNode in fieldBusNode.ChildNodes)
            {
                value = childNode.PropertiesRoot.GetValue<string>("DeviceGuid");
                if (value != null)
                {
                    if (value.Equals(SafetyConfigConstants.FsoeDeviceGuid.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        return childNode;
                    }
                }

                var recursiveResult = GetFsoeNode(childNode);
                if (recursiveResult != null)
                {
                    return recursiveResult;
                }
            }

            return null;
        }

        public bool IsFsoEActivated(IFieldBusNode fieldBusNode)
        {
            var fsoeNode = GetFsoeNode(fieldBusNode);
            if (fsoeNode == null)
            {
                return false;
            }

            // A missing or non-numeric count parses to 0.
            int.TryParse(fsoeNode.PropertiesRoot.GetValue<string>("NumberOfSafeInputs"), out var safeInputs);
            int.TryParse(fsoeNode.PropertiesRoot.GetValue<string>("NumberOfSafeOutputs"), out var safeOutputs);

            // FSoE counts as activated only when inputs and outputs are equal and non-zero. For
            // example, 4 and 4 gives true, 4 and 2 gives false, and 0 and 0 gives false.
            return safeInputs == safeOutputs && (safeInputs > 0 || safeOutputs > 0);
        }

        public bool IsIfbsafeAdded(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            return HasIfbSafe(availableDevices) || HasIfbSafeExt(availableDevices);
        }

        private static int GetNumberOfSafeIos(INamedDomainObject node)
        {
            // Missing or unparsable values give 0, which makes IsProfiSafeActivated false.
            int.TryParse(node.PropertiesRoot.GetValue<string>("NumberOfSafeIOs"), out var noOfSaveIos);
            return noOfSaveIos;
        }

        private static bool HasCib(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.SionCIB);
        }

        private static bool HasCibSr(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.SionCIBSr);
        }

        private static bool HasCipSafety(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.CIPSafety);
        }

        private static bool HasFsoE(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.FSoE);
        }

        private static bool HasIfbSafe(CommunicationDevices devices)
        {
            // The Sion and plain flags both count here, and HasIfbSafeExt does the same for the
            // extended variants. The two tests are independent, so an extended device alone does
            // not satisfy HasIfbSafe.
            return devices.HasFlag(CommunicationDevices.SionIFBSafe) || devices.HasFlag(CommunicationDevices.IFBSafe);
        }

        private static bool HasIfbSafeExt(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.SionIFBSafeExt) || devices.HasFlag(CommunicationDevices.IFBSafeExt);
        }

        private static bool HasProfiSafe(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.ProfiSafe);
        }

        private static bool HasSib(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.SionSIBStd);
        }

        private static bool HasSibExtended(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.SionSIBExt);
        }

        private static bool IsCipSafetyActivated(INamedDomainObject node)
        {
            // A node without properties or without a Devices node is treated as inactive rather
            // than failing.
            if (node.PropertiesRoot == null || !node.PropertiesRoot.ContainsNode("Devices"))
            {
                return false;
            }

            // One device that is both active and safe is enough.
            return node.PropertiesRoot.GetNode("Devices").Nodes.Any(device =>
                device.GetValue<bool>("IsActive") && device.GetValue<bool>("IsSafeDevice"));
        }

        private static bool IsCipSafetySupported(IDeviceController deviceController)
        {
            // Unlike FSoE there is no minimum version; only 8.2.x firmware is excluded. So "8.2.5"
            // gives false, while "8.1.0" and "8.3.0" give true.
            var cipSafetySupport = new Version(deviceController.FirmwareVersion);
            return cipSafetySupport.ToString(2) != new Version(8, 2).ToString(2);
        }

        private static bool IsProfiSafeActivated(INamedDomainObject node)
        {
            if (node.PropertiesRoot == null)
            {
                return false;
            }

            // ProfiSafe is active only if UseDeviceStack parses as true and NumberOfSafeIOs is
            // positive. bool.TryParse accepts "True" or "true"; a missing value or any other text
            // gives false.
            return bool.TryParse(node.PropertiesRoot.GetValue<string>("UseDeviceStack"), out var useDeviceStack) && useDeviceStack && GetNumberOfSafeIos(node) > 0;
        }

        private static CommunicationDevices ProcessEtherCatControllerBusNode(
            IFieldBusNode etherCatControllerBusNode)
        {
            var result = CommunicationDevices.None;
            foreach (var childNode in etherCatControllerBusNode.ChildNodes)
            {
                // Children without a description compare as not equal to the vendor id and are
                // skipped, so only that vendor's devices are classified.
                if (childNode.FieldBusDescription?.VendorId != SafetyConfigConstants.LandaliaSettingsVendorId)
                {
                    continue;
                }

                // Product code 128 maps to KSP300 and codes 129 through 135 map to KSP600.
                // Different children can set both flags, and other codes add nothing without any
                // trace message.
                if (childNode.FieldBusDescription.ProductCode == 128)
                {
                    result |= CommunicationDevices.KSP300;
                }

                if (new uint[]
                {
                    129, 130, 131, 132, 133, 134, 135
                }.Any(ksp600 => ksp600 == childNode.FieldBusDescription.ProductCode))
                {
                    result |= CommunicationDevices.KSP600;
                }
            }

            return result;
        }

        private static CommunicationDevices ProcessEtherCatSystemBusNode(IFieldBusNode etherCatSystemBusNode)
        {
            var result = CommunicationDevices.None;
            foreach (var node in etherCatSystemBusNode.ChildNodes)
            {
                if (node.FieldBusDescription?.VendorId != SafetyConfigConstants.LandaliaSettingsVendorId)
                {
                    continue;
                }

                // Each known product code maps to exactly one flag; unknown codes are only traced.
                switch (node.FieldBusDescription.ProductCode)
                {
                    case 0x0009:
                        result |= CommunicationDevices.IFBStd;
                        break;
                    case 0x0300:
                        result |= CommunicationDevices.IFBSafe;
                        break;
                    case 0x0301:
                        result |= CommunicationDevices.IFBSafeExt;
                        break;
                    case 0x0221:
                        result |= CommunicationDevices.SionIFBSafe;
                        break;
                    case 0x0222:
                        result |= CommunicationDevices.SionIFBSafeExt;
                        break;
                    case 0x0101:
                        result |= CommunicationDevices.SionCIB;
                        break;
                    case 0x0103:
                        result |= CommunicationDevices.SionCIBSr;
                        break;
                    case 0x0121:
                        result |= CommunicationDevices.SionSIBStd;
                        break;
                    case 0x0122:
                        result |= CommunicationDevices.SionSIBExt;
                        break;
                    default:
                        SCHelpers.TraceVerbose($"Unknown product code '{node.FieldBusDescription.ProductCode}' in EtherCat system bus found.");
                        break;
                }
            }

            return result;
        }

        private static CommunicationDevices ProcessEtherNetIpBusNode(IFieldBusNode ethernetIpBusNode, IDeviceController deviceController)
        {
            // CIP Safety needs an active safe device on the node and firmware outside 8.2.x.
            // Because of short-circuiting, the firmware is parsed only when the node check passes.
            if (!IsCipSafetyActivated(ethernetIpBusNode) || !IsCipSafetySupported(deviceController))
            {
                return CommunicationDevices.None;
            }

            return CommunicationDevices.CIPSafety;
        }

        private static CommunicationDevices ProcessProfiNetBusNode(IFieldBusNode profinetBusNode)
        {
            if (!IsProfiSafeActivated(profinetBusNode))
            {
                return CommunicationDevices.None;
            }

            return CommunicationDevices.ProfiSafe;
        }

        private static CommunicationDevices ResetDevicesExceptSafetyBusInterfaces(CommunicationDevices devices)
        {
            // Masks the flags down to the three bus-level safety protocols; for example,
            // FSoE|SionCIB|KSP300 becomes FSoE.
            return devices & (CommunicationDevices.ProfiSafe | CommunicationDevices.CIPSafety | CommunicationDevices.FSoE);
        }

        [SuppressMessage("NDepend", "ND1902:AvoidPotentiallyNullVariables", Justification = "null check was performed before")]
        private bool CheckAvailableDeviceAndController(IDeviceController deviceController)
        {
            var availableDevices = GetCommunicationDevices(deviceController);
            // Two combinations qualify: an X4 generation controller with a CIB (not CIB SR), or a
            // SideLine generation controller with either IFB Safe flag. Any other generation
            // returns false whatever devices are present.
            var isMX4IE = deviceController.GetControllerGenerationType().Equals(DeviceControllerServices.ControllerGenerationType.X4) && HasCib(availableDevices);
            var isSP300 = deviceController.GetControllerGenerationType().Equals(DeviceControllerServices.ControllerGenerationType.SideLine) && HasIfbSafe(availableDevices);

            return isMX4IE || isSP300;
        }

        [SuppressMessage("Microsoft.NDepend", "ND1902:AvoidPotentiallyNullVariables", Justification = "NullCheck performed before linq")]
        private CommunicationDevices GetCommunicationDevices(IDomainObjectList<IControllerComponent> controllerComponents)
        {
            // Unlike the public overload, a null list throws instead of yielding None.
            if (controllerComponents == null)
            {
                throw new ArgumentNullException(nameof(controllerComponents));
            }

            var result = CommunicationDevices.None;
            foreach (var controllerComponent in controllerComponents)
            {
                // Component type names are matched exactly and case-sensitively; unknown names are
                // traced and ignored.
                switch (controllerComponent.ComponentType)
                {
                    case "SION-CIB":
                        result |= CommunicationDevices.SionCIB;
                        break;
                    case "SION-CIB_SR":
                        result |= CommunicationDevices.SionCIBSr;
                        break;
                    case "SION-SIB-STD":
                        result |= CommunicationDevices.SionSIBStd;
                        break;
                    case "SION-SIB-EXT":
                        result |= CommunicationDevices.SionSIBExt;
                        break;
                    case "SION-IFB-SAFE":
                        result |= CommunicationDevices.SionIFBSafe;
                        break;
                    case "SION-IFB-SAFE-EXT":
                        result |= CommunicationDevices.SionIFBSafeExt;
                        break;
                    case "IFB-SAFE":
                        result |= CommunicationDevices.IFBSafe;
                        break;
                    case "IFB-SAFE-EXT":
                        result |= CommunicationDevices.IFBSafeExt;
                        break;
                    case "KSP-300":
                        result |= CommunicationDevices.KSP300;
                        break;
                    case "KSP-600":
                        result |= CommunicationDevices.KSP600;
                        break;
                    default:
                        {
                            SCHelpers.TraceVerbose("Unknown component type '" + controllerComponent.ComponentType + "' will be ignored.");
                            break;
                        }
                }
            }

            return result;
        }

        private uint GetNumberOfCipSafetyIos(IFieldBusNode fieldBusNode)
        {
            // Reads InputByteSize from the first active safe device. GetNode is called without
            // checking that Devices exists, and IsFullCipSafetyActivated passes in only nodes
            // already accepted by IsCipSafetyActivated.
            var node = fieldBusNode.PropertiesRoot.GetNode("Devices").Nodes.FirstOrDefault(device =>
                device.GetValue<bool>("IsActive") && device.GetValue<bool>("IsSafeDevice"));
            // When no active safe device exists, the result is 0.
            return node?.GetValue<uint>("InputByteSize") ?? 0;
        }

        private bool HasKsp600(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.KSP600);
        }

        private bool HasKsp300(CommunicationDevices devices)
        {
            return devices.HasFlag(CommunicationDevices.KSP300);
        }

        private bool IsFullCipSafetyActivated(IDeviceController deviceController)
        {
            // Only the first field bus node with an active safe CIP device decides, and its input
            // byte size must be exactly 8. When no node qualifies, FirstOrDefault returns false.
            return deviceController.FieldBusNodes.Where(fieldBusNode => IsCipSafetyActivated(fieldBusNode)).Select(fieldBusNode => GetNumberOfCipSafetyIos(fieldBusNode) == 8).FirstOrDefault();
        }

        [SuppressMessage("Microsoft.NDepend", "ND1902:AvoidPotentiallyNullVariables", Justification = "NullCheck performed before linq")]
        private CommunicationDevices ProcessEtherCatBusNode(IFieldBusNode etherCatBusNode, IDeviceController deviceController)
        {
            // The case-insensitive name prefix checks come first, so a node named as system or
            // controller bus is never considered for FSoE.
            if (etherCatBusNode.SimpleName().StartsWith(SafetyConfigConstants.SystemBusName, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessEtherCatSystemBusNode(etherCatBusNode);
            }

            if (etherCatBusNode.SimpleName().StartsWith(SafetyConfigConstants.ControllerBusName, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessEtherCatControllerBusNode(etherCatBusNode);
            }

            // Any other EtherCAT node reports FSoE only when an FSoE device in its tree is
            // activated and the controller firmware supports FSoE.
            if (IsFsoEActivated(etherCatBusNode) && IsFsoESupported(deviceController))
            {
                return CommunicationDevices.FSoE;
            }

            return CommunicationDevices.None;
        }
    }
}
