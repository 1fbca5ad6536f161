using System;
using System.Collections.Generic;
using System.Linq;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.LANDALIADeviceNetChannelParameterSchema;
using BelneVel.Dtms.EtherCat;

namespace BelneVel.Dtms.Devicenet
{
    /// <summary>
    /// The EtherCAT-DeviceNet gateway (EL6752) as an EtherCAT device DTM whose process data comes
    /// from the DeviceNet devices below it: one output PDO (0x1600 + n) and one input PDO
    /// (0x1A00 + n) per child with an entry per I/O channel of the child, the gateway's status PDO
    /// 0x1A80 (a state byte per child, the diag flags) and one CoE init command per child
    /// (object 0x8000 + 0x10·n with its MAC ID).
    /// </summary>
    public abstract class EtherCatDevicenetGatewayDtmBase : GenericEtherCatDeviceDtm
    {
        private DtmStates oldState;

        private ushort macId;

        private bool enableQuickConnect;

        private uint baudrate = 125u;

        private uint ioCycletime = 10u;

        /// <summary>
        /// Rebuilds the process data whenever a child's parameters change, and once when the DTM
        /// goes online after its children were loaded.
        /// </summary>
        protected EtherCatDevicenetGatewayDtmBase()
        {
            ChildParameterChanged += this.GatewayChildParameterChanged;
            StateChanged += this.GatewayStateChanged;
        }

        /// <summary>Raised after a child was added or removed.</summary>
        public event Action EModifiedChildrenList;

        /// <summary>The gateway's own MAC ID on the DeviceNet line (a slave gateway answers with it).</summary>
        [DtmVariable]
        public ushort MacId
        {
            get { return this.macId; }
            set
            {
                if (this.macId != value)
                {
                    this.WaitForParameterAccess();
                    this.macId = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>Whether the gateway connects its devices with DeviceNet quick connect.</summary>
        [DtmVariable]
        public bool EnableQuickConnect
        {
            get { return this.enableQuickConnect; }
            set
            {
                if (this.enableQuickConnect != value)
                {
                    this.WaitForParameterAccess();
                    this.enableQuickConnect = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>The DeviceNet baud rate in kbit/s: 125, 250 or 500.</summary>
        [DtmVariable]
        public uint Baudrate
        {
            get { return this.baudrate; }
            set
            {
                if (value != 125u && value != 250u && value != 500u)
                {
                    throw new ArgumentException("Baudrate");
                }

                if (this.baudrate != value)
                {
                    this.WaitForParameterAccess();
                    this.baudrate = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>The I/O cycle time on the DeviceNet line in ms.</summary>
        [DtmVariable]
        public uint IoCycletime
        {
            get { return this.ioCycletime; }
            set
            {
                if (this.ioCycletime != value)
                {
                    this.WaitForParameterAccess();
                    this.ioCycletime = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>The DeviceNet bus below the EtherCAT slave.</summary>
        protected override IEnumerable<BusProtocol> UnderlayingBusProtocols
        {
            get
            {
                return new[]
                {
                    new BusProtocol(BusProtocols.EtherCAT, ChannelTypes.Master),
                    new BusProtocol(BusProtocols.DeviceNet, ChannelTypes.Master),
                };
            }
        }

        /// <summary>Whether the device may be added below the gateway.</summary>
        internal abstract bool CanAdd(IDtm dtm);

        /// <summary>Whether the device may be removed.</summary>
        internal abstract bool CanRemove(IDtm dtm);

        /// <summary>The MAC ID of a child.</summary>
        internal abstract ushort GetMacId(IDtm device);

        /// <summary>The name of a child's process data.</summary>
        internal abstract string GetDeviceName(IDtm device);

        /// <summary>True for the master gateway (it scans the line), false for the slave gateway.</summary>
        internal abstract bool IsMasterGateway();

        /// <summary>A child was added: the process data is rebuilt.</summary>
        internal virtual void AddChild(string systemTag)
        {
            this.UpdateUserDefinedBus();
            this.EModifiedChildrenList?.Invoke();
        }

        /// <summary>A child was removed: the process data is rebuilt.</summary>
        internal virtual void RemoveChild(string systemTag)
        {
            this.UpdateUserDefinedBus();
            this.EModifiedChildrenList?.Invoke();
        }

        /// <summary>The slave variant of the EL6752 has revision 0x0A in the low byte of its revision number.</summary>
        internal bool IsEL6752Slave(uint revisionNumber)
        {
            return (revisionNumber & 0xff) == 0x0A;
        }

        /// <summary>
        /// Rebuilds the gateway's init commands and PDOs from its children and writes them to the
        /// slave; the FMMUs and sync managers follow only a successful write.
        /// </summary>
        public override void UpdateUserDefinedBus()
        {
            if (!(this.ReadEtherCatData() is EtherCatDeviceData data) || this.UserDefinedBus?.ecat_EtherCAT == null)
            {
                return;
            }

            var children = (this.CommunicationChannels?.Count ?? 0) == 0
                ? new List<IDtm>()
                : this.CommunicationChannels[0].Children.Cast<IDtm>().ToList();

            this.UpdateCoEInitCmds(data, children);
            data.TxPdoList.Clear();
            data.RxPdoList.Clear();
            data.TxPdoEntryList.Clear();
            data.RxPdoEntryList.Clear();
            this.UpdateChildPdos(data, children);
            this.UpdateStatusPdo(data, children);

            if (!this.WriteEtherCatData(data, false, false))
            {
                return;
            }

            this.UserDefinedBus.UpdateFmmus();
            this.UserDefinedBus.UpdateSms();
            this.ReloadUpdateUserDefinedBus();
        }

        private static List<FDTChannel> GetChannels(IDtm device)
        {
            var result = new List<FDTChannel>();
            var channels = (device as IDtmChannel)?.GetChannels();
            if (channels == null)
            {
                return result;
            }

            foreach (IFdtChannel channel in channels)
            {
                var root = LANDALIADeviceNetChannelParameterRoot.Parse(channel.GetChannelParameters("FDT", BusProtocols.DeviceNet.ToGuid().ToString()));
                if (root?.FDTChannel != null && root.FDTChannel.fdt_bitLength > 0)
                {
                    result.Add(root.FDTChannel);
                }
            }

            return result;
        }

        private string GetName(IDtm device)
        {
            var name = this.GetDeviceName(device);
            return string.IsNullOrEmpty(name) ? FdtHelper.GetParameters(device)?.fdt_DtmDeviceType?.VersionInformation?.name ?? "DeviceNet" : name;
        }

        private void UpdateCoEInitCmds(EtherCatDeviceData data, IList<IDtm> children)
        {
            data.CoEInitCmds.Clear();
            var counter = 0;

            // The gateway's own settings (object 0xF800): its MAC ID, the baud rate (0 = 125, 1 = 250, 2 = 500 kbit/s),
            // quick connect and the I/O cycle time in ms.
            var cycle = BitConverter.GetBytes((ushort)Math.Min(this.IoCycletime, ushort.MaxValue));
            data.CoEInitCmds.Add(new CoEInitCmd
            {
                Transition = new[] { new Transition { transitionType = transitionType.PS } },
                odIndex = 0xF800,
                odSubIndex = 0x00,
                fixed_1 = true,
                completeAccess = true,
                fdt_name = string.Format("EL6752 CoE Init Cmd {0} (F800:00)", counter++),
                fdt_binData = new[] { (byte)this.MacId, (byte)(this.Baudrate == 500u ? 2 : this.Baudrate == 250u ? 1 : 0), (byte)(this.EnableQuickConnect ? 1 : 0), cycle[0], cycle[1] },
            });

            ushort index = 0x8000;
            foreach (var device in children)
            {
                var mac = this.GetMacId(device);
                data.CoEInitCmds.Add(new CoEInitCmd
                {
                    Transition = new[] { new Transition { transitionType = transitionType.PS } },
                    odIndex = index,
                    odSubIndex = 0x01,
                    fixed_1 = true,
                    completeAccess = false,
                    fdt_name = string.Format("EL6752 CoE Init Cmd {0} ({1:X4}:01)", counter, index),
                    fdt_binData = BitConverter.GetBytes(mac),
                });
                index += 0x10;
                counter++;
            }
        }

        private void UpdateChildPdos(EtherCatDeviceData data, IList<IDtm> children)
        {
            ushort n = 0;
            foreach (var device in children)
            {
                var name = this.GetName(device);
                var outPdo = new Pdo { fdt_name = name + "_OUT", fixed_1 = true, mandatory = true, sm = 2, smSpecified = true, fmmu = 0, fmmuSpecified = true, odIndex = (ushort)(0x1600 + n) };
                var inPdo = new Pdo { fdt_name = name + "_IN", fixed_1 = true, mandatory = true, sm = 3, smSpecified = true, fmmu = 1, fmmuSpecified = true, odIndex = (ushort)(0x1A00 + n) };
                data.RxPdoList.Add(outPdo);
                data.TxPdoList.Add(inPdo);

                uint inBits = 0, outBits = 0;
                byte inSub = 0, outSub = 0;
                foreach (var channel in GetChannels(device))
                {
                    var isInput = channel.fdt_signalType == signalType.input;
                    if (isInput)
                    {
                        data.AddPdoEntry(inPdo, data.GetPdoIndex(inPdo.odIndex, false), (ushort)(0x6000 + (0x10 * n)), ++inSub, inBits, channel.fdt_bitLength, signalType.input, channel.fdt_dataType, name + "." + channel.fdt_tag);
                        inBits += channel.fdt_bitLength;
                    }
                    else
                    {
                        data.AddPdoEntry(outPdo, data.GetPdoIndex(outPdo.odIndex, true), (ushort)(0x7000 + (0x10 * n)), ++outSub, outBits, channel.fdt_bitLength, signalType.output, channel.fdt_dataType, name + "." + channel.fdt_tag);
                        outBits += channel.fdt_bitLength;
                    }
                }

                n++;
            }
        }

        private void UpdateStatusPdo(EtherCatDeviceData data, IList<IDtm> children)
        {
            var pdo = new Pdo { fdt_name = this.DisplayName, fixed_1 = true, mandatory = true, sm = 3, smSpecified = true, fmmu = 1, fmmuSpecified = true, odIndex = 0x1A80 };
            data.TxPdoList.Add(pdo);
            var pdoIndex = data.GetPdoIndex(0x1A80, false);
            uint bit = 0;
            ushort index = 0xA000;
            foreach (var device in children)
            {
                data.AddPdoEntry(pdo, pdoIndex, index, 0x01, bit, 8u, signalType.input, dataType.byte_1, this.GetName(device) + "_State");
                index += 0x10;
                bit += 8u;
            }

            data.AddPdoEntry(pdo, pdoIndex, 0xF100, 0x02, bit, 1u, signalType.input, dataType.boolean, this.DisplayName + "_DiagFlag");
            bit += 1u;
            if (bit % 16u != 0)
            {
                data.AddPdoEntry(pdo, pdoIndex, 0, 0x00, bit, 16u - (bit % 16u), signalType.input, dataType.unsigned, string.Empty);
            }
        }

        private void GatewayChildParameterChanged(object sender, DtmEventArgs e)
        {
            this.UpdateUserDefinedBus();
        }

        private void GatewayStateChanged(object sender, System.EventArgs e)
        {
            if (this.oldState == DtmStates.Loaded && this.CurrentState == DtmStates.Online)
            {
                this.UpdateUserDefinedBus();
            }

            this.oldState = this.CurrentState;
        }
    }
}
