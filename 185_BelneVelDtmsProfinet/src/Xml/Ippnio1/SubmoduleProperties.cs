/*
 * Works out and serializes two properties of a submodule: whether its input is shared, and whether
 * it carries input, output, both or neither. The three-argument constructor derives both by
 * scanning the DTM's channels and parsing each channel's FDT PROFINET IO parameter XML. It keeps
 * only channels whose slot and subslot match the submodule and that are not status channels.
 * WriteXml then emits the two values as attributes of an SMProp element. The parameterless
 * constructor leaves both public fields at their default values.
 */
using System;
using System.Xml;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class SubmoduleProperties : IXmlWritable
    {
        public SharedInputType SharedInputType;
        public SubmoduleType SubModuleType;

        public SubmoduleProperties()
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for any null argument before the DTM is queried.
        /// </summary>
        public SubmoduleProperties(IDtm dtm, Module module, SubModule submodule)
        {
            if (dtm == null)
            {
                throw new ArgumentNullException(nameof(dtm));
            }
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module));
            }
            if (submodule == null)
            {
                throw new ArgumentNullException(nameof(submodule));
            }
            SharedInputType = DetermineSharedInputType(dtm, module.slotNumber, submodule.subSlotNumber,
                                                       submodule.SubModuleProperties.sharedInput);
            SubModuleType = DetermineSubmoduleType(dtm, module.slotNumber, submodule.subSlotNumber);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SMProp");

            SerializerHelper.WriteAttribute(writer, "Shar", EnumHelper.ToXmlString(this.SharedInputType));
            SerializerHelper.WriteAttribute(writer, "SMTyp", EnumHelper.ToXmlString(SubModuleType));

            writer.WriteEndElement();
        }


        /// <summary>
        /// Only visible channels are scanned, and only input channels at the given slot and subslot
        /// count. The first matching channel decides the result: the sharedInput flag is mapped
        /// onto SharedInputType and the loop stops. If no channel matches, or sharedInput holds a
        /// value other than the two handled, the result stays Invalid.
        /// </summary>
        private static SharedInputType DetermineSharedInputType(IDtm dtm, UInt16 slotNumber, UInt16 subslotNumber,
                                                                sharedInput sharedInput)
        {
            var result = SharedInputType.Invalid;

            var channels = dtm.GetVisibleChannels();
            foreach (var channel in channels)
            {
                var channelParameters = channel.GetChannelParameters("FDT",
                                                                     "dfc98364-dab8-493b-bb92-23b3f92febcd");
                // Channels that have no parameter XML for this protocol are skipped instead of
                // parsed.
                if (String.IsNullOrEmpty(channelParameters))
                {
                    continue;
                }

                var fdtProfinetIoChannelParameterRoot = Common.Xml.FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot.Parse(
                    channelParameters);

                var fdtChannel = fdtProfinetIoChannelParameterRoot.FDTChannel;
                if (fdtChannel.slotNumber != slotNumber || fdtChannel.subSlotNumber != subslotNumber ||
                    fdtChannel.fdt_signalType != Common.Xml.FDTDataTypesSchema.signalType.Input ||
                    fdtProfinetIoChannelParameterRoot.FDTChannelType.statusChannelTypeSpecified)
                {
                    continue;
                }

                switch (sharedInput)
                {
                    case sharedInput.NoSharedInput:
                        result = SharedInputType.NoSharedInput;
                        break;
                    case sharedInput.SharedInput:
                        result = SharedInputType.SharedInput;
                        break;
                }

                break;
            }

            return result;
        }

        /// <summary>
        /// Scans all channels, not just the visible ones, and records whether any non-status
        /// channel at the slot and subslot is an input or an output. For example, an input channel
        /// followed by an output channel returns IO as soon as the second one is seen. A lone
        /// output channel yields Output, and no matching channel yields NeitherInputNorOutput.
        /// </summary>
        private static SubmoduleType DetermineSubmoduleType(IDtm dtm, UInt16 slotNumber, UInt16 subslotNumber)
        {
            var readHasInput = false;
            var readHasOutput = false;

            var channels = dtm.GetAllChannels();
            foreach (var channel in channels)
            {
                var channelParameters = channel.GetChannelParameters("FDT",
                                                                     "dfc98364-dab8-493b-bb92-23b3f92febcd");
                if (String.IsNullOrEmpty(channelParameters))
                {
                    continue;
                }

                var fdtChannelParameterRoot = Common.Xml.FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot.Parse(
                    channelParameters);
                var fdtChannel = fdtChannelParameterRoot.FDTChannel;

                if (fdtChannel.slotNumber != slotNumber || fdtChannel.subSlotNumber != subslotNumber ||
                    fdtChannelParameterRoot.FDTChannelType.statusChannelTypeSpecified)
                {
                    continue;
                }
                // Signal types other than Input and Output leave both flags unchanged.
                switch (fdtChannel.fdt_signalType)
                {
                    case Common.Xml.FDTDataTypesSchema.signalType.Input:
                        readHasInput = true;
                        break;
                    case Common.Xml.FDTDataTypesSchema.signalType.Output:
                        readHasOutput = true;
                        break;
                }

                if (readHasInput && readHasOutput)
                {
                    return SubmoduleType.IO;
                }
            }

            if (readHasInput)
            {
                return SubmoduleType.Input;
            }
            if (readHasOutput)
            {
                return SubmoduleType.Output;
            }
            return SubmoduleType.NeitherInputNorOutput;
        }
    }
}
