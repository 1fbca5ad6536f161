/*
 * Extension helpers that turn device data into process-image figures and DevIO channel objects.
 * The image-offset helpers scan either a communication channel's child DTMs or a KDML profile for
 * the lowest bit address in one direction and report it in whole bytes. CreateIoChannels rebuilds
 * a static device's channel list, laying inputs and then outputs end to end by passing one running
 * bit offset through both passes. The remaining methods translate frames, error codes, directions
 * and data types into FDT schema values.
 */
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOCommunicationSchema;
using BelneVel.Dtms.Common.Xml.Kdml;
using System;

namespace BelneVel.Dtms.DevIO
{
    internal static class Extensions
    {
        internal static uint GetInputImageSize(this DevIOCommunicationChannel channel)
        {
            return GetImageSize(channel, isInput: true);
        }

        internal static uint GetOutputImageSize(this DevIOCommunicationChannel channel)
        {
            return GetImageSize(channel, isInput: false);
        }

        private static uint GetImageSize(this DevIOCommunicationChannel channel, bool isInput)
        {
            return 4;
        }

        internal static uint GetInputImageOffset(this DevIOCommunicationChannel channel)
        {
            return GetImageOffset(channel, isInput: true);
        }

        internal static uint GetOutputImageOffset(this DevIOCommunicationChannel channel)
        {
            return GetImageOffset(channel, isInput: false);
        }

        /// <summary>
        /// Finds the smallest BitPosition among the IO channels of all child DTMs with the
        /// requested direction and divides it by eight, rounding down. Any channel whose signal
        /// type is not input counts as output. Example: input channels at bits 19 and 40 give 19
        /// &gt;&gt; 3 = 2. If no channel matches, the start value survives and the result is
        /// uint.MaxValue &gt;&gt; 3.
        /// </summary>
        private static uint GetImageOffset(this DevIOCommunicationChannel channel, bool isInput)
        {
            uint lowestBitPosition = uint.MaxValue;
            foreach (IDtm item in channel.Children)
            {
                // Each child is cast to IDtmBase to reach its IoChannels, so a child of another
                // type throws InvalidCastException here.
                foreach (DevIOIOChannel ioChannel in ((IDtmBase)item).IoChannels)
                {
                    if ((ioChannel.SignalType == signalType.input) == isInput)
                    {
                        lowestBitPosition = Math.Min(lowestBitPosition, ioChannel.BitPosition);
                    }
                }
            }

            return lowestBitPosition >> 3;
        }

        internal static uint GetInputImageOffset(this KdmlProfile kdmlProfile)
        {
            return GetImageOffset(kdmlProfile, isInput: true);
        }

        internal static uint GetOutputImageOffset(this KdmlProfile KdmlProfile)
        {
            return GetImageOffset(KdmlProfile, isInput: false);
        }

        /// <summary>
        /// Same search over the profile's IOChannels, where the absolute bit address is ByteOffset
        /// * 8 + BitOffset, the same address GenericDevIODeviceDtm gives each channel. Example:
        /// ByteOffset 3, BitOffset 2 gives bit 26, so byte 3.
        /// </summary>
        private static uint GetImageOffset(this KdmlProfile kdmlProfile, bool isInput)
        {
            uint lowestBitPosition = uint.MaxValue;
            foreach (IOChannel iOChannel in kdmlProfile.Device.IOChannels)
            {
                if ((iOChannel.Direction == Direction.Input) == isInput)
                {
                    lowestBitPosition = Math.Min(lowestBitPosition, iOChannel.BitOffset + (iOChannel.ByteOffset << 3));
                }
            }

            return lowestBitPosition >> 3;
        }

        /// <summary>
        /// Replaces every IO channel with a fresh set derived from InputSize, OutputSize and
        /// UseAsBits. The offset starts at bit 0 and is passed by reference to both passes, so
        /// outputs begin right after the last input.
        /// </summary>
        internal static void CreateIoChannels(this StaticDevIODeviceDtm dtm)
        {
            dtm.Channels.DeleteAllIoChannels();
            dtm.SuspendNotifications();
            uint offset = 0u;
            CreateIoChannels(dtm, ref offset, dtm.InputSize, signalType.input);
            CreateIoChannels(dtm, ref offset, dtm.OutputSize, signalType.output);
            dtm.ResumeNotifications();
        }

        /// <summary>
        /// Adds one channel per byte, or per bit when UseAsBits is set, each 8 or 1 bits long and
        /// typed BYTE or BOOL, advancing offset by that length. Example: size 2 without UseAsBits
        /// gives channels at bits 0 and 8 and leaves offset at 16; with UseAsBits it gives 16 BOOL
        /// channels at bits 0 to 15.
        /// </summary>
        internal static void CreateIoChannels(this StaticDevIODeviceDtm dtm, ref uint offset, ushort size, signalType signalType)
        {
            uint bitLength = (uint)(dtm.UseAsBits ? 1 : 8);
            iecDataType dataType = (dtm.UseAsBits ? iecDataType.BOOL : iecDataType.BYTE);
            int channelCount = (int)(dtm.UseAsBits ? ((uint)(size * 8)) : size);
            for (int i = 1; i <= channelCount; i++)
            {
                // Names are a four-digit index starting at 1 plus the direction, such as "0001
                // Input"; numbering restarts for the output pass.
                string channelName = $"{i:0000} {((signalType == signalType.input) ? "Input" : "Output")}";
                DevIOIOChannel channel = (DevIOIOChannel)dtm.Channels.CreateChannel(typeof(DevIOIOChannel), channelName);
                channel.Initialize("BelneVel GmbH", channelName, signalType, dataType, offset, bitLength, 0uL);
                offset += bitLength;
            }
        }

        /// <summary>
        /// A connect request gets a newly generated reference; a disconnect request yields the
        /// reference it carries. The connect check comes first, so a frame holding both gets a new
        /// Guid. A frame with neither throws NotSupportedException.
        /// </summary>
        internal static Guid GetCommunicationReference(this FDTDevIOCommunicationRoot frame)
        {
            if (frame.ConnectRequest != null)
            {
                return Guid.NewGuid();
            }

            if (frame.DisconnectRequest != null)
            {
                return frame.DisconnectRequest.communicationReference;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Unknown maps to null, meaning no error object; any other code is wrapped in a new
        /// CommunicationError.
        /// </summary>
        internal static CommunicationError ToCommunicationError(this communicationError error)
        {
            if (error == communicationError.Unknown)
            {
                return null;
            }

            return new CommunicationError
            {
                communicationError = error
            };
        }

        /// <summary>
        /// Any direction other than Input or Output maps to signalType.Unknown.
        /// </summary>
        internal static signalType GetSignalType(this Direction direction)
        {
            switch (direction)
            {
                case Direction.Input:
                    return signalType.input;
                case Direction.Output:
                    return signalType.output;
                default:
                    return signalType.Unknown;
            }
        }

        /// <summary>
        /// Maps each KDML data type to the FDT type of the same name; any value not listed maps to
        /// iecDataType.Unknown.
        /// </summary>
        internal static iecDataType GetIecDataType(this IecDataType dataType)
        {
            switch (dataType)
            {
                case IecDataType.BOOL:
                    return iecDataType.BOOL;
                case IecDataType.USINT:
                    return iecDataType.USINT;
                case IecDataType.SINT:
                    return iecDataType.SINT;
                case IecDataType.WORD:
                    return iecDataType.WORD;
                case IecDataType.DWORD:
                    return iecDataType.DWORD;
                case IecDataType.LWORD:
                    return iecDataType.LWORD;
                case IecDataType.INT:
                    return iecDataType.INT;
                case IecDataType.DINT:
                    return iecDataType.DINT;
                case IecDataType.LINT:
                    return iecDataType.LINT;
                case IecDataType.UINT:
                    return iecDataType.UINT;
                case IecDataType.UDINT:
                    return iecDataType.UDINT;
                case IecDataType.REAL:
                    return iecDataType.REAL;
                case IecDataType.LREAL:
                    return iecDataType.LREAL;
                case IecDataType.ULINT:
                    return iecDataType.ULINT;
                case IecDataType.TIME:
                    return iecDataType.TIME;
                case IecDataType.TIMEOFDAY:
                    return iecDataType.TIMEOFDAY;
                case IecDataType.DATE:
                    return iecDataType.DATE;
                case IecDataType.DATEANDTIME:
                    return iecDataType.DATEANDTIME;
                case IecDataType.STRING:
                    return iecDataType.STRING;
                case IecDataType.WSTRING:
                    return iecDataType.WSTRING;
                case IecDataType.BYTE:
                    return iecDataType.BYTE;
                default:
                    return iecDataType.Unknown;
            }
        }
    }
}
