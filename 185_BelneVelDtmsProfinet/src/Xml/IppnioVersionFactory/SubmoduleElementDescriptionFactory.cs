/*
 * Builds the element descriptions of one submodule from a DTM's channels.
 * CreateElementDescriptions asks every channel for its parameter XML, keeps the channels whose
 * slot and subslot match, and picks an interpretation from the status channel type.
 * CreateSubmoduleElementDescriptionIf then merges each channel into at most one entry per
 * direction and interpretation. The result therefore holds no more than six entries, in the order
 * in which their first channel appeared.
 */
using System.Collections.Generic;
using System.Linq;
using Jigfdt.Fdt100;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    internal static class SubmoduleElementDescriptionFactory
    {
        [NotNull]
        internal static SubmoduleElementDescription[] CreateElementDescriptions([NotNull] IDtm dtm,
            ushort slotNumber, ushort subslotNumber)
        {
            List<SubmoduleElementDescription> result = new List<SubmoduleElementDescription>();

            foreach (IFdtChannel channel in dtm.GetAllChannels())
            {
                // A null or empty reply skips the channel. Otherwise the XML is parsed, and its
                // slot and subslot decide whether the channel belongs to this submodule.
                string xmlResult = channel.GetChannelParameters("FDT", "dfc98364-dab8-493b-bb92-23b3f92febcd");
                if (!string.IsNullOrEmpty(xmlResult))
                {
                    FDTProfinetIOChannelParameterRoot root = FDTProfinetIOChannelParameterRoot.Parse(xmlResult);
                    FDTChannel fdtChannel = root.FDTChannel;
                    FDTChannelType channelType = root.FDTChannelType;
                    if (fdtChannel.slotNumber == slotNumber && fdtChannel.subSlotNumber == subslotNumber)
                    {
                        // A missing status type means a data channel; a specified type other than
                        // IO_CS or IO_PS adds nothing.
                        if (channelType.statusChannelTypeSpecified == false)
                        {
                            CreateSubmoduleElementDescriptionIf(result, Interpretation.Data, fdtChannel);
                        }
                        else if (channelType.statusChannelType == statusChannelType.IO_CS)
                        {
                            CreateSubmoduleElementDescriptionIf(result, Interpretation.IoCs, fdtChannel);
                        }
                        else if (channelType.statusChannelType == statusChannelType.IO_PS)
                        {
                            CreateSubmoduleElementDescriptionIf(result, Interpretation.IoPs, fdtChannel);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Channels whose signal type is neither Input nor Output are dropped. Length adds up bit
        /// lengths, while Offset is in bytes. For example, two 8-bit input data channels at bit
        /// offsets 16 and 8 give one entry with Length 16 and Offset 1.
        /// </summary>
        private static void CreateSubmoduleElementDescriptionIf([NotNull] ICollection<SubmoduleElementDescription> result,
            Interpretation interpretation, [NotNull] FDTChannel fdtChannel)
        {
            DataDescription direction;
            switch (fdtChannel.fdt_signalType)
            {
                case signalType.Input:
                    direction = DataDescription.Input;
                    break;
                case signalType.Output:
                    direction = DataDescription.Output;
                    break;
                default:
                    return;
            }
            // The match uses only direction and interpretation, so channels of one kind are merged
            // even when their bit ranges are not adjacent.
            SubmoduleElementDescription sameElement = null;
            foreach (SubmoduleElementDescription element in result)
            {
                if (element.Direction == direction && element.Interpretation == interpretation)
                {
                    // there can only be one, so stop here.
                    sameElement = element;
                    break;
                }
            }
            if (sameElement != null)
            {
                // add length to same element
                sameElement.Length += (ushort)fdtChannel.bitLength;
                // Offset is the bit offset rounded down to whole bytes and kept at the smallest
                // seen, e.g. bit offsets 9 and 16 give min(1, 2) = 1, bit offset 0 gives 0.
                sameElement.Offset = System.Math.Min(sameElement.Offset, (ushort)(fdtChannel.IODataAddress.bitOffset >> 3));
            }
            else
            {
                // The first channel of a kind creates the entry; its substitution mode is always
                // NullValue.
                result.Add(new SubmoduleElementDescription
                {
                    Interpretation = interpretation,
                    Direction = direction,
                    Length = (ushort)fdtChannel.bitLength,
                    Offset = (ushort)(fdtChannel.IODataAddress.bitOffset >> 3),
                    ModeForSubstitutionValue = Substitutionmode.NullValue
                });
            }
        }
    }
}
