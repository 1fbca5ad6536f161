/*
 * Builds the per-device values that the driver-1 layout writes as a DeviceInfo element, read from
 * a device DTM. When the DTM uses the device stack, the constructor sets the station name and
 * fixed identifiers and lengths. Otherwise it parses the DTM's parameter XML for the station name,
 * reads the ArId variable for all three identifiers, and totals channel bit lengths per slot into
 * byte counts. The parameterless constructor leaves every property at its default so callers can
 * fill them in.
 */
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;
using BelneVel.CoreUtil;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver1
{
    internal class DeviceInfo
    {
        #region Constructors

        public DeviceInfo()
        {
        }

        internal DeviceInfo(IDtmProxy deviceDtm)
        {
            // Set before the branch, so both the device-stack and the parameter path carry the
            // DTM's diagnostic alarm flag.
            this.DiagnosticAlarmActive = deviceDtm.DiagnosticAlarmActive();

            if (deviceDtm.UseDeviceStack())
            {
                this.Name = deviceDtm.StationName();
                this.Id = 0x0001;
                this.InputId = 0x0001;
                this.OutputId = 0x0001;

                // In this branch both lengths are fixed at 271, and no channel data is read.
                this.OutputDataLength = 271;

                this.InputDataLength = 271;

                this.IsActive = true;
            }
            else
            {
                // Only the first BusInformation entry is read.
                var config = DTMParameterRoot.Parse(deviceDtm.GetParametersAsString()).DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList;
                this.IsActive = deviceDtm.IsActive();
                this.Name = config.Network.nameOfStation.ToLower();
                this.InputDataLength = 0;
                this.OutputDataLength = 0;

                // The unboxing cast requires GetVariable to return a boxed ushort, and the DTM
                // must be an IProjectNode wrapping an IDtm, or the casts throw
                // InvalidCastException.
                var id = (ushort)((IDtm)((IProjectNode)deviceDtm).EncapsulatedObject).GetVariable("ArId", typeof(ushort));

                this.OutputId = this.Id = id;
                this.InputId = id;

                // get the dtmchannel
                var deviceDtmChannel = ((IProjectNode)deviceDtm).EncapsulatedObject as IDtmChannel;
                // When the wrapped object is not an IDtmChannel, both data lengths stay 0.
                if (deviceDtmChannel != null)
                {
                    Dictionary<ushort, int> inputLists = new Dictionary<ushort, int>();
                    Dictionary<ushort, int> outputLists = new Dictionary<ushort, int>();

                    foreach (IFdtChannel fdtChannel in deviceDtmChannel.GetChannels())
                    {
                        var r = FDTProfinetIOChannelParameterRoot.Parse(
                            fdtChannel.GetChannelParameters("FDT", "dfc98364-dab8-493b-bb92-23b3f92febcd"));

                        var ch = r.FDTChannel.slotNumber;
                        // Both dictionaries get each slot key at the same time, so a slot with
                        // only output channels still has a 0 entry on the input side.
                        if (!inputLists.ContainsKey(ch))
                        {
                            inputLists.Add(ch, 0);
                            outputLists.Add(ch, 0);
                        }

                        // Channels whose signal type is Item1 count as input, and every other
                        // signal type is counted as output.
                        if (r.FDTChannel.fdt_signalType == signalType.Item1)
                        {
                            inputLists[ch] += (int)r.FDTChannel.bitLength;
                        }
                        else
                        {
                            outputLists[ch] += (int)r.FDTChannel.bitLength;
                        }
                    }

                    // Rounding up to whole bytes happens per slot, not on the total: slots of 12
                    // and 4 input bits give 2 + 1 = 3 bytes, while 16 bits in one slot would give
                    // 2.
                    foreach (var bitLength in inputLists.Values)
                    {
                        this.InputDataLength += (bitLength / 8) + ((bitLength % 8 != 0) ? 1 : 0);
                    }

                    foreach (var bitLength in outputLists.Values)
                    {
                        this.OutputDataLength += (bitLength / 8) + ((bitLength % 8 != 0) ? 1 : 0);
                    }
                }
            }
        }

        #endregion

        #region Properties

        #region Configurable by the user

        /// <summary>
        /// In the parameter branch this is the lower-cased station name, and Validate in
        /// ProfinetInstance compares it across devices.
        /// </summary>
        public string Name { get; set; }

        public int Id { get; set; }

        public int InputId { get; set; }

        public int OutputId { get; set; }

        public int InputDataLength { get; set; }

        public int OutputDataLength { get; set; }

        public bool DiagnosticAlarmActive { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #endregion
    }
}
