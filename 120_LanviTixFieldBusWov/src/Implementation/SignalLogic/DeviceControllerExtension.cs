/*
 * Writes a descriptive long text onto the digital input or output resource items of a device
 * controller. KRC indexes are parsed from signal display names, each matching resource item is
 * found by its TargetIndex, and the tech packet signal's node name and original name are stored
 * through DefaultDescriptionAttribute.
 */
namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Sim.Interfaces;
    using LanviTix.FieldBus.Extensions;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;

    public static class DeviceControllerExtension
    {
        /// <summary>
        /// Signals whose display name does not yield an index are skipped, and the other overload
        /// is called only if at least one index was parsed.
        /// </summary>
        public static void SetLangText(this IDeviceController deviceController, IEnumerable<ConnectableSignal> krcSignals, NodeType nodeType, ISimTechPacketSignal techPacketSignal)
        {
            var krcSignalIndexes = GetKrcIndexes(krcSignals).ToList();
            if (krcSignalIndexes.Any())
            {
                deviceController.SetLangText(krcSignalIndexes, nodeType, techPacketSignal);
            }
        }

        public static void SetLangText(this IDeviceController deviceController, IEnumerable<int> krcSignalIndexes, NodeType nodeType, ISimTechPacketSignal techPacketSignal)
        {
            // Any node type other than digital input or output throws here, before the null check.
            var resource = deviceController.GetResource(nodeType);
            if (resource == null)
            {
                return;
            }

            // Without a tech packet signal, null is passed to SetValue for every matched item.
            string longText = null;

            if (techPacketSignal != null)
            {
                // A null node gives a text that starts with the "." separator.
                longText = techPacketSignal.Node?.Name + "." + techPacketSignal.OriginalName;
            }

            foreach (var krcIndex in krcSignalIndexes)
            {
                // An index that matches no resource item is silently skipped.
                var krcSignal = resource.Items.FirstOrDefault(x => x.TargetIndex == krcIndex);
                if (krcSignal != null)
                {
                    DefaultDescriptionAttribute.SetValue(krcSignal, longText, CultureInfo.CurrentCulture);
                }
            }
        }

        private static IEnumerable<int> GetKrcIndexes(IEnumerable<ConnectableSignal> krcSignals)
        {
            foreach (var signal in krcSignals)
            {
                if (signal.DisplayName.GetKrcIndexFromString(out var indexKrc))
                {
                    yield return indexKrc;
                }
            }
        }

        private static IResourceListDescription GetResource(this IDeviceController deviceController, NodeType nodeType)
        {
            string resourceName;
            switch (nodeType)
            {
                case NodeType.GObjDigitalInput:
                    resourceName = "Resources#DigitalInputs";
                    break;
                case NodeType.GObjDigitalOutput:
                    resourceName = "Resources#DigitalOutputs";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The resource name is matched case-insensitively; a null Resources list yields null,
            // which makes SetLangText return without change.
            return deviceController.Resources?.FirstOrDefault(x => string.Equals(x.Name, resourceName, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
