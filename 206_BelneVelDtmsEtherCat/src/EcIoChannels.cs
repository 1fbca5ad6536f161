/*
 * Keeps a list of EcIoChannel records and converts the whole list to and from XML bytes with
 * XmlSerializer. AddFdtChannel turns one FDT EtherCAT channel parameter set into a new record and
 * appends it to the list. The list can therefore be built up channel by channel, stored with
 * ToBytes and later restored with FromBytes.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.EtherCat
{
    public class EcIoChannels
    {
        #region Constructor & destructor
        public EcIoChannels()
        {
            // Starts with an empty list so that AddFdtChannel can append without a null check.
            Channels = new List<EcIoChannel>();
        }
        #endregion

        #region Methods
        public byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            {
                XmlSerializer x = new XmlSerializer(typeof(EcIoChannels));
                x.Serialize(ms, this);

                // ToArray copies the whole buffer whatever the stream position is, so the stream
                // does not need rewinding after serializing.
                return ms.ToArray();
            }
        }

        public static EcIoChannels FromBytes(byte[] data)
        {
            XmlSerializer x = new XmlSerializer(typeof(EcIoChannels));
            EcIoChannels ecIo = x.Deserialize(new MemoryStream(data)) as EcIoChannels;

            // A null result is replaced by an empty collection, so a caller that gets a return
            // value never gets null.
            if (ecIo == null)
            {
                return new EcIoChannels();
            }

            return ecIo;
        }

        public void AddFdtChannel(EtherCatIoChannel channel, string name, bool isVisible)
        {
            FDTEtherCATChannelParameterSchema.FDTChannel chan = channel.channelParameters.FDTChannel;           
            Channels.Add(
                new EcIoChannel
                {
                    Name = name,
                    BitLength = chan.fdt_bitLength,
                    SignalType = (uint)chan.fdt_signalType,
                    FdtName = chan.fdt_name,
                    DataType = (uint)chan.fdt_dataType,
                    IecDataType = (uint)chan.iecDataType,
                    BitPosition = chan.fdt_signalType == FDTDataTypesSchema.signalType.Input ? chan.TxPdoRef.fdt_bitPosition : chan.RxPdoRef.fdt_bitPosition,
                    Index = chan.fdt_signalType == FDTDataTypesSchema.signalType.Input ? chan.TxPdoRef.fdt_index : chan.RxPdoRef.fdt_index,
                    OdIndex = chan.CoEEntry.odIndex,
                    OdSubIndex = chan.CoEEntry.odSubIndex,
                    Visible = isVisible
                });
        }
        #endregion

        #region Properties
        public List<EcIoChannel> Channels { get; set; }
        #endregion
    }
}
