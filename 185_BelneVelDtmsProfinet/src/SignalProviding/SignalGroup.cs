/*
 * Builds the list of signals shown for one slot of a Profinet device from its GSDML description.
 * The constructor picks the module description: the device access point's for slot 0, otherwise
 * the one that matches the slot's module ID. It then translates the module's name and info text,
 * walks every subslot each submodule is fixed in, and calls CreateSignals for the input and output
 * data. CreateSignals lays the data items end to end in bits and gives each resulting Signal its
 * offset. The group's name, tooltip and signals do not change once constructed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.UserInterface.Diagnostics;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.SignalProviding
{
    internal class SignalGroup : IDeviceSignalGroup
    {
        private readonly string displayName;
        private readonly IEnumerable<IDeviceSignal> signals;
        private readonly string tooltip;

        #region Construction, Initialization and Destruction

        public SignalGroup(SlotIdentificationData data, GenericProfinetDeviceDtm dtm)
        {
            var gsdmlProxy = new GsdmlProxy(dtm.Profile, dtm.DeviceAccessPointItem);

            IVirtualSubmoduleItem[] submodules;

            IModuleInfo info;

            // Slot 0 is described by the device access point itself. Other slots are looked up by
            // module ID, and an unknown ID leaves info null and the submodule list empty.
            if (data.SlotNumber == 0)
            {
                // Slot 0 uses device access point item's module item...
                var deviceAccessPointModuleItem = dtm.DeviceAccessPointItem;
                info = deviceAccessPointModuleItem.ModuleInfo;
                submodules = deviceAccessPointModuleItem.VirtualSubmoduleList ?? new VirtualSubmoduleItem[0];
            }
            else
            {
                // Slot 1...N use module item.
                var moduleItem = dtm.Profile.GetModuleDescription(data.ModuleID);
                info = moduleItem?.ModuleInfo;
                submodules = moduleItem?.VirtualSubmoduleList ?? new VirtualSubmoduleItem[0];
            }

            string name;

            // Without module info the group is still created, with empty name text and tooltip, so
            // the display name becomes, for example, "Slot 2: ".
            if (info != null)
            {
                name = gsdmlProxy.TranslateGsdmlText(info.Name.TextId);
                tooltip = gsdmlProxy.TranslateGsdmlText(info.InfoText.TextId);
            }
            else
            {
                name = string.Empty;
                tooltip = string.Empty;
            }

            displayName = string.Format(CultureInfo.InvariantCulture, "Slot {0}: {1}", data.SlotNumber, name);

            var signalList = new List<IDeviceSignal>();

            if (submodules != null)
            {
                // Submodules without fixed subslots yield no signals. A submodule fixed in several
                // subslots gets the same set of signals for each one, with offsets restarting at
                // zero for each subslot.
                submodules.Where(submodule => submodule.FixedInSubslots?.Values != null)
                    .ForEach(submodule =>
                    {
                        foreach (var subslot in submodule.FixedInSubslots.Values)
                        {
                            IIoData ioData = submodule.IoData;

                            if (ioData != null)
                            {
                                // Input and output are laid out separately, each starting at bit
                                // 0, so input and output signals of one subslot can share offsets.
                                CreateSignals(signalList, ioData.Input, dtm,
                                        FDTDataTypesSchema.signalType.Input, data.SlotNumber, subslot);
                                CreateSignals(signalList, ioData.Output, dtm,
                                        FDTDataTypesSchema.signalType.Output, data.SlotNumber, subslot);
                            }
                        }
                    });
            }

            signals = signalList;
        }
        #endregion

        #region IDeviceSignalGroup

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string DisplayName => displayName;

        /// <summary>
        /// Gets the signals.
        /// </summary>
        /// <value>
        /// The signals.
        /// </value>
        public IEnumerable<IDeviceSignal> Signals => signals;

        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        /// <value>
        /// The tooltip.
        /// </value>
        public string ToolTip => tooltip;

        #endregion

        #region Private helper

        private static void CreateSignals(IList<IDeviceSignal> result, IProcessData processData, IGenericProfinetDeviceDtm dtm,
            FDTDataTypesSchema.signalType signalType, ushort slot, ushort subslot)
        {
            var proxy = new GsdmlProxy(dtm.Profile, dtm.DeviceAccessPointItem);
            var location = new SignalLocation(slot, subslot);
            // Running bit position of the next data item within this process data; items are
            // placed back to back in list order.
            var bitPos = 0;

            processData?.DataItems?.ForEach(delegate (IDataItem dataItem)
            {
                string name = proxy.TranslateGsdmlText(dataItem.TextId);

                // Items are split into bits only when UseAsBits is set and also marked as
                // specified; otherwise the whole item becomes one signal.
                if (dataItem.UseAsBits && dataItem.UseAsBitsSpecified)
                {
                    // Create one signal for each bit.
                    int bitLength = dataItem.GetBitLength();
                    var bitDataItems = dataItem.BitDataItems;

                    if (bitDataItems == null || bitDataItems.Length == 0)
                    {
                        // Without named bits every bit gets a signal named by its index; for
                        // example an 8-bit item "Status" gives Status[0] to Status[7] at
                        // consecutive offsets.
                        for (var bit = 0; bit < bitLength; bit++)
                        {
                            var bitSignal = new Signal(location, string.Format(dtm.CurrentCulture, "{0}[{1}]", name, bit),
                                signalType, bitPos++);
                            result.Add(bitSignal);
                        }
                    }
                    else
                    {
                        // Named bits take consecutive offsets from the item's start, and
                        // afterwards bitPos jumps past the whole item. For example, an 8-bit item
                        // at 16 with three named bits yields offsets 16, 17 and 18, and the next
                        // item starts at 24.
                        int bits = bitPos;

                        foreach (var bitDataItem in bitDataItems)
                        {
                            var bitSignal = new Signal(location,
                                string.Format(dtm.CurrentCulture, "{0}.{1}", name,
                                proxy.TranslateGsdmlText(bitDataItem.TextId)), signalType, bitPos++);
                            result.Add(bitSignal);
                        }

                        bitPos = bits + bitLength;
                    }
                }
                else
                {
                    // Create one signal for this data item.
                    var signal = new Signal(location, name, signalType, dataItem, bitPos);
                    result.Add(signal);
                    // For example, a 16-bit item at offset 0 puts the next item at offset 16.
                    bitPos += signal.BitLength;
                }
            });
        }

        #endregion
    }
}
