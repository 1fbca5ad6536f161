/*
 * Wraps one FDT process-image signal as a channel proxy that the signal connection code can treat
 * both as an AFdtSignal and as a process channel. Instances come either from a DTM channel or,
 * through Create, from a signal description with no channel attached. Parameter reads and writes
 * go through the channel using the FDT protocol and the bus category, while several channel-model
 * members throw NotSupportedException.
 */
using Syritia.SignalConnection;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Jigfdt.Fdt100;

using System;

using BelneVel.Dtms.Common;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.Common.HelperClasses;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    public class ProcessChannelProxy : AFdtSignal, ILandaliaProcessChannelProxy, ICloneable
    {
        internal ProcessChannelProxy(IDtmProxy dtm, string channelPath, Guid busCategory, long address, string name,
            IOType direction, IecType dataType, int usedBitWidth, int swappedBytes, bool isSafeSignal, bool isMaster)
           : base(dtm, null, busCategory, name, channelPath, direction, dataType, usedBitWidth, swappedBytes, address, isSafeSignal, isMaster)
        { }

        /// <summary>
        /// Derives the channel path and the safe-signal flag from the channel itself instead of
        /// taking them as arguments.
        /// </summary>
        internal ProcessChannelProxy(IDtmProxy dtm, IFdtChannel channel, Guid busCategory, long address, string name,
            IOType direction, IecType dataType, int usedBitWidth, int swappedBytes, bool isMaster)
           : base(dtm, channel, busCategory, name, channel.GetChannelPath(), direction, dataType, usedBitWidth, swappedBytes,
           address, FdtHelper.IsSafeSignal(channel), isMaster)
        { }

        /// <summary>
        /// A channel proxy of a signal of an FDT-FA process image, whose IO block names its direction the FDT way.
        /// </summary>
        public static ProcessChannelProxy Create(IDtmProxy dtm, Guid busCategory, string name, BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdtSignalType, uint? address, faIecDataType dataType, uint dataLength, bool isSafe, bool isMaster)
        {
            // Only input and output map to a direction; any other FDT signal type becomes Unknown.
            var signalType = fdtSignalType == BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.input ? SignalType.Input
                : fdtSignalType == BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.output ? SignalType.Output : SignalType.Unknown;
            return Create(dtm, busCategory, name, signalType, address, dataType, dataLength, isSafe, isMaster);
        }

        public static ProcessChannelProxy Create(IDtmProxy dtm, Guid busCategory, string name, SignalType signalType, uint? address, faIecDataType dataType, uint dataLength, bool isSafe, bool isMaster)
        {
            ProcessChannelProxy result = null;
            try
            {
                // The path is the DTM system tag joined to the name with a slash, a missing
                // address becomes 0, no bytes are swapped and no channel is attached. Any
                // exception is logged and null is returned.
                result = new ProcessChannelProxy(dtm, $"{dtm.SystemTag}/{name}", busCategory, address ?? 0, name, signalType.GetIoType(), dataType.GetDataType(), (int)dataLength, 0, isSafe, isMaster);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
            return result;
        }

        public object EncapsulatedObject { get { return Channel; } }

        public IFdtChannelData FdtChannelData
        {
            get { throw new NotSupportedException(); }
        }

        public IFdtChannelType FdtChannelType
        {
            get { throw new NotSupportedException(); }
        }

        public IProjectNode Parent
        {
            get { return Dtm; }
        }

        public double? SchemaVersion
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Goes through the channel-based constructor, so the path and the safe flag are read from
        /// Channel again rather than copied.
        /// </summary>
        public object Clone()
        {
            return new ProcessChannelProxy(Dtm, Channel, BusCategory, Address.TotalBitOffset, Name,
                IOType, DataType, UsedBitWidth, SwappedBytes, IsMaster);
        }

        public IFdtChannelParameters GetParameters()
        {
            throw new NotSupportedException();
        }

        // Cache parameter string
        string parametersAsString;
        public string GetParametersAsString()
        {
            // The first call fetches the string from the channel; later calls return the cached
            // copy until SetParameters clears it.
            return parametersAsString ?? (parametersAsString = Channel.GetChannelParameters("FDT", BusCategory.ToString()));
        }

        public bool SetParameters(string fdtXmlDocument)
        {
            // Invalidate cached value
            parametersAsString = null;
            // The cache is cleared before the write, so even a failed write makes the next read
            // fetch from the channel.
            return Channel.SetChannelParameters("FDT", BusCategory.ToString(), fdtXmlDocument);
        }

        public bool SetParameters(IFdtChannelParameters fdtChannelParameters)
        {
            throw new NotSupportedException();
        }

        public override bool Persist
        {
            get { return false; }
        }
    }
}
