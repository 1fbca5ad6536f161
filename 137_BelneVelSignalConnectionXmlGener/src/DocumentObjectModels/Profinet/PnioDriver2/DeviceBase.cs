/*
 * Works out the device name, process-data lengths and diagnostic-alarm flag shared by Device and
 * DeviceInstance. For a DTM that uses the device stack, the name is the station name and both
 * lengths are the fixed value 271. Otherwise the name comes from the parsed DTM parameter XML, and
 * the lengths are added up from the channel parameters of the DTM's channels. All values are set
 * once in the constructor for the XML writers to read.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

using Jigfdt.Fdt100;

using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
    internal abstract class DeviceBase
    {
        internal DeviceBase (IDtmProxy dtmProxy)
        {
            this.DiagnosticAlarmActive = dtmProxy.DiagnosticAlarmActive ();

            if (dtmProxy.UseDeviceStack ())
            {
                // PendevDtm
                this.DeviceName = dtmProxy.StationName ();
                this.InputDataLength = 271;
                this.OutputDataLength = 271;
            }
            else
            {
                // PNIO Device DTM
                BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.DeviceList profinetParameter =
                    DTMParameterRoot.Parse (dtmProxy.GetParametersAsString ()).DtmDevice.BusInformation [0].UserDefinedBus.pnio_DeviceList;

                // ToLower uses the current culture, and this line throws NullReferenceException if
                // the parsed nameOfStation is null.
                this.DeviceName = profinetParameter.Network.nameOfStation.ToLower ();

                this.InputDataLength = 0;
                this.OutputDataLength = 0;

                // Determine data length based on channel variables
                IDtmChannel profinetChannelDtm = dtmProxy.EncapsulatedObject as IDtmChannel;
                // When the encapsulated object is not an IDtmChannel, both lengths stay at zero.
                if (profinetChannelDtm != null)
                {
                    // Bits are totalled per slot so that rounding up to whole bytes happens per
                    // slot, not over the whole device.
                    Dictionary<ushort, int> slotInput = new Dictionary<ushort, int> ();
                    Dictionary<ushort, int> slotOutput = new Dictionary<ushort, int> ();

                    // Iterate through all channels and sum up bit lengths of all channel variables
                    foreach (IFdtChannel channel in profinetChannelDtm.GetChannels ())
                    {
                        FDTProfinetIOChannelParameterRoot profinetChannelParameter = FDTProfinetIOChannelParameterRoot.Parse (channel.GetChannelParameters ("FDT", "dfc98364-dab8-493b-bb92-23b3f92febcd"));
                        ushort slot = profinetChannelParameter.FDTChannel.slotNumber;
                        // Both dictionaries receive the slot together, so every slot seen has an
                        // entry in each, even if its channels run in one direction only.
                        if (!slotInput.ContainsKey (slot))
                        {
                            slotInput.Add (slot, 0);
                            slotOutput.Add (slot, 0);
                        }

                        // Every signal type other than input counts toward the output total.
                        if (profinetChannelParameter.FDTChannel.fdt_signalType == Dtms.Common.Xml.FDTDataTypesSchema.signalType.input)
                        {
                            slotInput [slot] += (int) profinetChannelParameter.FDTChannel.bitLength;
                        }
                        else
                        {
                            slotOutput [slot] += (int) profinetChannelParameter.FDTChannel.bitLength;
                        }
                    }

                    // Sum up bits per device and devide by 8 to get bytes of data per devices
                    foreach (int bitInput in slotInput.Values)
                    {
                        // Ceiling division per slot: 12 input bits give 12/8 = 1, plus 1 for the
                        // remainder of 4, so 2 bytes; 16 bits give exactly 2.
                        this.InputDataLength += (uint) (bitInput / 8 + (bitInput % 8 != 0 ? 1 : 0));
                    }

                    // Sum up bits per device and devide by 8 to get bytes of data per devices
                    foreach (int bitOutput in slotOutput.Values)
                    {
                        // Output slots with 1 and 9 bits give 1 + 2 = 3 bytes, whereas totalling
                        // 10 bits first would give only 2.
                        this.OutputDataLength += (uint) (bitOutput / 8 + (bitOutput % 8 != 0 ? 1 : 0));
                    }
                }
            }
        }

        internal string DeviceName { get; set; }

        internal bool DiagnosticAlarmActive { get; set; }

        internal uint InputDataLength { get; set; }

        internal uint OutputDataLength { get; set; }
    }
}
