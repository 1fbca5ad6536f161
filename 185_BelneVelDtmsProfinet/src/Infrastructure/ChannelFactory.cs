/*
 * Turns the I/O data of DTM submodules into a flat list of Profinet I/O channel descriptions. The
 * public CreateIoChannels walks modules and their submodules. The private overload builds data
 * channels for each direction and then the status channels. GetChannels numbers the data channels,
 * and CreateProfinetIoChannelDescriptions decides for each data item whether it becomes byte
 * channels, bit channels or a single channel, with AddItemsForNotProfiSaveDataType producing the
 * bit channels. The only shared state is the GSDML proxy, which turns each data item's text id
 * into its channel name.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.Dtms.Common.Xml;
    using BelneVel.Dtms.Profinet.Types;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

    using dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType;
    using signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType;
    using statusChannelType = BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema.statusChannelType;

    /// <summary>
    /// Creator for creating Channels for DTM.
    /// </summary>
    public class ChannelFactory
    {
        /// <summary>
        /// Used only in CreateProfinetIoChannelDescriptions, to turn each data item's GSDML text id
        /// into the base of its channel names.
        /// </summary>
        private readonly IGsdmlProxy gsdmlProxy;
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelFactory"/> class.
        /// </summary>
        /// <param name="gsdmlProxy">proxy for accessing the GSDML information</param>
        public ChannelFactory(IGsdmlProxy gsdmlProxy)
        {
            this.gsdmlProxy = gsdmlProxy;
        }

        /// <summary>
        /// Creates Profinet I/O Channel descriptions from information stored in DTM modules.
        /// </summary>
        /// <param name="dtmModules">list of DTM modules </param>
        public IEnumerable<ProfinetIoChannelDescription> CreateIoChannels(IEnumerable<DtmModuleWrapper> dtmModules)
        {
            // Channels are appended module by module and submodule by submodule, so the result
            // keeps the order of the input sequences.
            var ioChannels = new List<ProfinetIoChannelDescription>();

            foreach (DtmModuleWrapper module in dtmModules)
            {
                // A submodule is kept when its fullAccess flag is true or was never specified.
                // Only one explicitly set to false is skipped, and it then contributes neither
                // data channels nor status channels.
                var submodules = from subModule in module.DtmSubmoduleWrappers where subModule.OriginalSubModule.fullAccess || !subModule.OriginalSubModule.fullAccessSpecified select subModule;
                foreach (DtmSubmoduleWrapper submodule in submodules)
                {
                    // The submodule's ProfisafeSupported flag becomes the safe-IO flag of its data
                    // channels; the status channels ignore it.
                    ioChannels.AddRange(CreateIoChannels(module.OriginalModule.slotNumber, submodule.OriginalSubModule.subSlotNumber, submodule.IoData, submodule.ProfisafeSupported));
                }
            }
            return ioChannels;
        }

        /// <summary>
        /// Builds one status channel at bit position 0 with data type unsigned8, never marked safe.
        /// Example: slot 1, subslot 2, IOCS, output and byte length 1 give the name "01:02:IOCS
        /// Output" and a bit length of 8.
        /// </summary>
        private static ProfinetIoChannelDescription CreateStatusChannel(
            ushort slotNumber,
            uint subSlotNumber,
            UInt16 bitPos,
            UInt16 byteLength,
            statusChannelType statusChannelType,
            signalType signalType)
        {
            // Any status type other than IOCS is named IOPS.
            var name = statusChannelType == statusChannelType.IOCS ? "IOCS" : "IOPS";
            // Upper-cases the first character of the enum name, so input becomes "Input" and
            // output becomes "Output".
            var signalTypeDisplayName = signalType.ToString().Substring(0, 1).ToUpper() + signalType.ToString().Substring(1);
            // The subslot number arrives as uint and is narrowed back to UInt16 for the
            // description, and the byte length is multiplied by 8 to give the bit length.
            return new ProfinetIoChannelDescription(String.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2} {3}", slotNumber, subSlotNumber, name, signalTypeDisplayName), bitPos, (UInt16)(byteLength * 8), dataType.unsigned8, signalType, false, statusChannelType, slotNumber, (UInt16)subSlotNumber);
        }

        /// <summary>
        /// Builds the channels of one submodule in a fixed order: input data channels, then output
        /// data channels, then status channels. A submodule with both directions gets four status
        /// channels. One with only input, or with no data at all, gets IOCS output and IOPS input.
        /// One with only output gets IOCS input and IOPS output.
        /// </summary>
        private IEnumerable<ProfinetIoChannelDescription> CreateIoChannels(
            UInt16 slotNumber,
            UInt16 subSlotNumber,
            IIoData ioData,
            bool isSafeIo)
        {
            var ioChannels = new List<ProfinetIoChannelDescription>();

            // A direction counts as present only when it exists and holds at least one data item,
            // so an empty array is treated like a missing direction.
            bool hasInputData = ioData.Input != null && ioData.Input.DataItems != null && ioData.Input.DataItems.Length > 0;
            bool hasOutputData = ioData.Output != null && ioData.Output.DataItems != null && ioData.Output.DataItems.Length > 0;

            // input
            if (hasInputData)
            {
                ioChannels.AddRange(GetChannels(slotNumber, subSlotNumber, ioData.Input, isSafeIo, signalType.input));
            }

            // output
            if (hasOutputData)
            {
                ioChannels.AddRange(GetChannels(slotNumber, subSlotNumber, ioData.Output, isSafeIo, signalType.output));
            }

            // status channels of the input direction are also created for submodules which do not provide any I/O data
            if (hasInputData || !hasOutputData)
            {
                // IOCS output is required for modules with input data
                ioChannels.Add(CreateStatusChannel(slotNumber, subSlotNumber, 0, Math.Max((UInt16)1, ioData.IoCsLength), statusChannelType.IOCS, signalType.output));

                // IOPS input is required for modules with input data
                ioChannels.Add(CreateStatusChannel(slotNumber, subSlotNumber, 0, Math.Max((UInt16)1, ioData.IoPsLength), statusChannelType.IOPS, signalType.input));
            }

            // Here, as in the block above, Math.Max raises a status length of 0 to 1 byte, so
            // every status channel is at least 8 bits long.
            if (hasOutputData)
            {
                // IOCS input is required for modules with output data
                ioChannels.Add(CreateStatusChannel(slotNumber, subSlotNumber, 0, Math.Max((UInt16)1, ioData.IoCsLength), statusChannelType.IOCS, signalType.input));

                // IOPS output is required for modules with output data
                ioChannels.Add(CreateStatusChannel(slotNumber, subSlotNumber, 0, Math.Max((UInt16)1, ioData.IoPsLength), statusChannelType.IOPS, signalType.output));
            }

            return ioChannels;
        }

        /// <summary>
        /// Wraps each description of one direction with the slot, the subslot and a running item
        /// position.
        /// </summary>
        private List<ProfinetIoChannelDescription> GetChannels(ushort slotNumber, ushort subSlotNumber, IProcessData processData, bool isSafeIo, signalType signalType)
        {
            var ioChannels = new List<ProfinetIoChannelDescription>();

            // Positions start at 1 on every call, so the two directions of a submodule are
            // numbered independently. Three input channels and two output channels get input
            // positions 1 to 3 and output positions 1 to 2.
            ushort itemPosition = 1;
            foreach (ProfinetIoChannelDescription channel in CreateProfinetIoChannelDescriptions(processData, signalType, isSafeIo))
            {
                ioChannels.Add(new ProfinetIoChannelDescription(slotNumber, subSlotNumber, itemPosition++, channel));
            }

            return ioChannels;
        }

        /// <summary>
        /// Expands each data item of one direction into channel descriptions that carry no slot
        /// data yet; GetChannels adds that data afterwards.
        /// </summary>
        private IEnumerable<ProfinetIoChannelDescription> CreateProfinetIoChannelDescriptions(
            IProcessData processData,
            signalType direction,
            bool isSafeIo)
        {
            var channelsList = new List<ProfinetIoChannelDescription>();

            processData.DataItems.ForEach(
                item =>
                    {
                        var channelName = this.gsdmlProxy.TranslateGsdmlText(item.TextId);
                        var dataType = item.DataType.ToFdtDataType();
                        // An item length of 0 falls back to the default bit length of its data
                        // type. Otherwise the length is in bytes and is shifted left by 3 to give
                        // bits, so a length of 4 gives 32 bits.
                        var bitLength = (ushort)(item.Length == 0 ? item.DataType.GetDefaultBitLength() : (item.Length << 3));

                        // An octet string not used as bits becomes one 8-bit channel per byte,
                        // named by byte index, so a 4-byte item "Status" gives Status.0 to
                        // Status.3, each at bit position 0. An octet string used as bits goes to
                        // the bit branch unless it is a PROFIsafe type, and a PROFIsafe type used
                        // as bits falls to the single channel.
                        if (item.DataType == ProfinetDataType.OctetString && !item.UseAsBits)
                        {
                            // octet-string types are represented by multiple channels with one byte each
                            for (int i = 0; i < bitLength / 8; ++i)
                            {
                                channelsList.Add(new ProfinetIoChannelDescription(string.Format("{0}.{1}", channelName, i), 0, 8, dataType, direction, isSafeIo));
                            }
                        }
                        else if (item.UseAsBits && !item.IsProfiSafeDataType())
                        {
                            // create a channel for each bit, no matter if there are bit data items in gsdml
                            channelsList.AddRange(AddItemsForNotProfiSaveDataType(direction, isSafeIo, item, bitLength, channelName));
                        }
                        else
                        {
                            // create just one channel
                            channelsList.Add(new ProfinetIoChannelDescription(channelName, 0, bitLength, dataType, direction, isSafeIo));
                        }
                    });

            return channelsList;
        }

        /// <summary>
        /// Produces exactly bitLength one-bit boolean channels, each named after its bit offset,
        /// whether or not the item declares bit items.
        /// </summary>
        private static IEnumerable<ProfinetIoChannelDescription> AddItemsForNotProfiSaveDataType(signalType direction, bool isSafeIo, IDataItem item, ushort bitLength, string channelName)
        {
            var channels = new List<ProfinetIoChannelDescription>();
            // When bit items are declared, each offset is looked up by BitOffset, and offsets
            // without a declared item still get a channel but are flagged as reserved. Example: an
            // 8-bit item declaring offsets 0 and 3 yields 8 channels, 6 of them reserved.
            if (item.BitDataItems != null && item.BitDataItems.Length > 0)
            {
                for (UInt16 bitOffset = 0; bitOffset < bitLength; bitOffset++)
                {
                    // If several bit items share an offset, the first one is found. Only its
                    // presence is used, to mark the bit as not reserved.
                    var bitDataItem = item.BitDataItems.FirstOrDefault(s => s.BitOffset == bitOffset);
                    bool isReserved = bitDataItem == null;
                    channels.Add(new ProfinetIoChannelDescription(
                        string.Format("{0}.{1}", channelName, bitOffset),
                        bitOffset,
                        1,
                        dataType.boolean,
                        direction,
                        isSafeIo,
                        isReserved));
                }
            }
            else
            {
                // create one channel for each bit to declare io signals for all existing bits
                for (int i = 0; i < bitLength; ++i)
                {
                    // Without declared bit items, every channel gets its own bit position and the
                    // name suffix matches it.
                    channels.Add(new ProfinetIoChannelDescription(string.Format("{0}.{1}", channelName, i), (UInt16)i, 1, dataType.boolean, direction, isSafeIo));
                }
            }
            return channels;
        }
    }
}
