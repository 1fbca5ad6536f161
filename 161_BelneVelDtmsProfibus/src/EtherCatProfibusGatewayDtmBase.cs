/*
 * Keeps the EtherCAT-side configuration of a gateway DTM in step with the Profibus devices beneath
 * it, so that their process data appears as EtherCAT PDOs. UpdateUserDefinedBus reads the current
 * EtherCatDeviceData and regenerates its CoE and AoE init commands. It then clears and rebuilds
 * the RxPdo and TxPdo lists from the children of the first communication channel, fills those PDOs
 * with per-module entries and gateway status entries, and writes the result back; only after a
 * successful write does it refresh FMMUs and sync managers and reload the bus. The rebuild runs
 * after a child is added or removed, after any child parameter change, and on the move from Loaded
 * to Online. Derived classes supply the device-specific parts through the abstract members, such
 * as init command payloads and which Profibus signal direction counts as input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.Profibus.Resources;

namespace BelneVel.Dtms.Profibus
{
    [Resources(typeof(ProfibusDtmResources))]
    public abstract class EtherCatProfibusGatewayDtmBase : GenericEtherCatDeviceDtm, IEtherCatProfibuGatewayConfig
    {
        /// <summary>
        /// Holds the state seen at the previous StateChanged event, so the handler can detect the
        /// Loaded-to-Online transition; before the first event it holds the enum's default value.
        /// </summary>
        private DtmStates oldState;

        /// <summary>
        /// Subscribes both handlers here, so every instance rebuilds its bus configuration on child
        /// parameter changes and on going online without any further setup.
        /// </summary>
        public EtherCatProfibusGatewayDtmBase()
        {
            ChildParameterChanged += AEtherCatProfibusGatewayDtmChildParameterChanged;
            StateChanged += AEtherCatProfibusGatewayDtmStateChanged;
        }

        /// <summary>
        /// Raised by AddChild and RemoveChild after the bus configuration has been rebuilt, so
        /// subscribers see the updated PDO layout.
        /// </summary>
        public event Action EModifiedChildrenList;

        /// <summary>
        /// Signal type that GetIoChannels treats as the input side when it sorts a child's Profibus
        /// channels; any channel with a different signal type is counted as output.
        /// </summary>
        internal abstract signalType InputDirection { get; }

        public abstract bool ContainsChild(string systemTag);

        internal abstract bool CanAdd(IDtm dtm);

        internal abstract bool CanRemove(IDtm dtm);

        /// <summary>
        /// Payload for the per-child CoE init command written at 0x8000 plus 0x10 per child
        /// position.
        /// </summary>
        internal abstract byte[] GetDeviceData(IDtm device);

        internal abstract ushort GetDeviceId(IDtm device);

        /// <summary>
        /// Name used for a child's PDOs and entries; when it is null or empty,
        /// GetDeviceNameOrTypeName falls back to the device type name.
        /// </summary>
        internal abstract string GetDeviceName(IDtm device);

        /// <summary>
        /// Payload for the CoE init command at 0xF800, which is only added when IsMasterGateway
        /// returns true.
        /// </summary>
        internal abstract byte[] GetF800Bytes();

        /// <summary>
        /// Decides whether the three extra CoE init commands and the Error and ActualModulo gateway
        /// entries are generated.
        /// </summary>
        internal abstract bool IsMasterGateway();

        /// <summary>
        /// The base implementation ignores systemTag and rebuilds the whole configuration from the
        /// current children, then notifies subscribers.
        /// </summary>
        public virtual void AddChild(string systemTag)
        {
            UpdateUserDefinedBus();
            if (EModifiedChildrenList != null) EModifiedChildrenList();
        }

        /// <summary>
        /// Like AddChild, the tag is not used here; the layout is rebuilt in full from whatever
        /// children remain.
        /// </summary>
        public virtual void RemoveChild(string systemTag)
        {
            UpdateUserDefinedBus();
            if (EModifiedChildrenList != null) EModifiedChildrenList();
        }

        /// <summary>
        /// A new array is built on each read, declaring master channels for both EtherCAT and
        /// Profibus.
        /// </summary>
        protected override IEnumerable<BusProtocol> UnderlayingBusProtocols
        {
            get
            {
                return new[]
                       {
                           new BusProtocol(BusProtocols.EtherCAT,
                                           ChannelTypes.Master),
                           new BusProtocol(BusProtocols.Profibus,
                                           ChannelTypes.Master)
                       };
            }
        }

        /// <summary>
        /// Full rebuild of the gateway's process data layout; each step below relies on the one
        /// before it.
        /// </summary>
        public override void UpdateUserDefinedBus()
        {
            // Stops without changes when the stored data cannot be read as EtherCatDeviceData.
            if (ReadEtherCatData() as EtherCatDeviceData is not { } etherCatDeviceData) return;

            // Init commands are cleared and rebuilt from scratch each time, so repeated calls do
            // not pile up duplicates.
            UpdateCoEInitCmds(etherCatDeviceData);
            UpdateAoEInitCmds(etherCatDeviceData);

            // Clearing the PDO and entry lists first makes the rebuild idempotent; the Update
            // methods below only add items.
            DeleteChannels(etherCatDeviceData);

            // PDOs must exist before entries are added: UpdateModuleEntries and
            // UpdateGatewayEntries look up PDOs by index, and UpdateGatewayEntries returns early
            // if 0x1A80 was not created by UpdateTxPdos.
            UpdateRxPdos(etherCatDeviceData);
            UpdateTxPdos(etherCatDeviceData);

            UpdateModuleEntries(etherCatDeviceData);
            UpdateGatewayEntries(etherCatDeviceData);

            // If the write fails, FMMUs, sync managers and the reload are skipped, so they are
            // never recomputed from data that was not stored.
            if (!WriteEtherCatData(etherCatDeviceData, false, false)) return;

            // FMMUs and sync managers are refreshed only after the new PDO layout has been
            // written.
            UserDefinedBus.UpdateFmmus();
            UserDefinedBus.UpdateSms();

            ReloadUpdateUserDefinedBus();
        }

        /// <summary>
        /// Thin wrapper so the rest of the class reads a child's DTM parameters through one path.
        /// </summary>
        internal DTMParameterRoot GetParameters(IDtm device)
        {
            return FdtHelper.GetParameters(device);
        }

        /// <summary>
        /// Checks only the low byte of the revision number; for example 0x0011000A masks to 0x0A
        /// and returns true, while 0x0011000B returns false.
        /// </summary>
        internal bool IsEL6731Slave(uint revisionNumber)
        {
            return (revisionNumber & 0xff) == 0x0A;
        }

        /// <summary>
        /// Identifies the device by comparing the vendor and name from its version information with
        /// fixed strings; both must match exactly, case included.
        /// </summary>
        internal bool IsProfibusSlaveDevice(IDtm dtm)
        {
            var versionInformation = FdtHelper.GetParameters(dtm).fdt_DtmDeviceType.VersionInformation;

            return versionInformation.vendor == "BECKHOFF" &&
                   versionInformation.name == "EL6731-0010";
        }

        /// <summary>
        /// Adds nothing to the base initialization and simply passes its result on.
        /// </summary>
        protected override bool InitializeParameters(DeviceDescription description)
        {
            if (!base.InitializeParameters(description)) return false;

            return true;
        }

        /// <summary>
        /// After a successful base update, only the AoE init command is regenerated and stored; the
        /// result of that write is not checked and the base result is returned either way.
        /// </summary>
        protected override bool SetParameters(string parameterPath, string FdtXmlDocument)
        {
            var result = base.SetParameters(parameterPath, FdtXmlDocument);

            if (result && ReadEtherCatData() as EtherCatDeviceData is { } etherCatDeviceData)
            {
                UpdateAoEInitCmds(etherCatDeviceData);
                WriteEtherCatData(etherCatDeviceData, false, false);
            }

            return result;
        }

        /// <summary>
        /// Any parameter change in a child can alter its channels or name, so the whole layout is
        /// rebuilt.
        /// </summary>
        private void AEtherCatProfibusGatewayDtmChildParameterChanged(object sender, DtmEventArgs e)
        {
            UpdateUserDefinedBus();
        }

        /// <summary>
        /// Rebuilds only on the Loaded-to-Online step, then records the current state so the next
        /// event compares against it.
        /// </summary>
        private void AEtherCatProfibusGatewayDtmStateChanged(object sender, System.EventArgs e)
        {
            if (oldState == DtmStates.Loaded && CurrentState == DtmStates.Online) UpdateUserDefinedBus();

            oldState = CurrentState;
        }

        /// <summary>
        /// Empties all four PDO and entry lists so the rebuild starts from nothing.
        /// </summary>
        private void DeleteChannels(EtherCatDeviceData etherCatDeviceData)
        {
            etherCatDeviceData.TxPdoList.Clear();
            etherCatDeviceData.RxPdoList.Clear();
            etherCatDeviceData.TxPdoEntryList.Clear();
            etherCatDeviceData.RxPdoEntryList.Clear();
        }

        /// <summary>
        /// Child names feed into PDO and entry names such as "&lt;name&gt;_IN" and
        /// "&lt;name&gt;_DpState", so an empty name is replaced by the device type name with
        /// invalid characters removed.
        /// </summary>
        private string GetDeviceNameOrTypeName(IDtm device)
        {
            var deviceName = GetDeviceName(device);
            if (string.IsNullOrEmpty(deviceName))
                deviceName =
                    GetParameters(device)
                        .fdt_DtmDeviceType.VersionInformation.name.DeviceNetProfibusDeviceNameRemoveInvalidChars();
            return deviceName;
        }

        /// <summary>
        /// Builds at most one input and one output IoChannel per module of the child's internal
        /// topology, summing the bit lengths of the Profibus channels the module references. A
        /// device that is not an IDtmChannel, has no channels, no parameters or no internal
        /// topology yields an empty list.
        /// </summary>
        private List<IoChannel> GetIoChannels(IDtm device)
        {
            var ioChannels = new List<IoChannel>();

            if (device is not IDtmChannel dtmChannel) return ioChannels;

            var fdtChannelCollection = dtmChannel.GetChannels();

            if (fdtChannelCollection == null) return ioChannels;

            var fdtProfibusChannelParameterRoots = new List<FDTProfibusChannelParameterRoot>();

            // Parses every channel's FDT Profibus channel parameters up front so they can be
            // matched against module channel references by id below.
            foreach (IFdtChannel fdtChannel in fdtChannelCollection)
                fdtProfibusChannelParameterRoots.Add(
                    FDTProfibusChannelParameterRoot.Parse(fdtChannel.GetChannelParameters("FDT",
                                                                                          "036D1499-387B-11D4-86E1-00E0987270B9")));

            var dtmParameterRoot = GetParameters(device);
            if (dtmParameterRoot == null) return ioChannels;

            var internalTopology = dtmParameterRoot.DtmDevice.InternalTopology;
            if (internalTopology == null) return ioChannels;


            foreach (var internalChannel in internalTopology.InternalChannel)
            {
                var module = internalChannel.Module;

                // Both channels start with zero bit length and are added only if some referenced
                // channel adds bits to them.
                IoChannel inputChannel = new()
                                          {
                                              Slot = module.slot,
                                              Name = module.fdt_VersionInformation.name,
                                              SignalType = signalType.Input
                                          },
                          outputChannel = new()
                                           {
                                               Slot = module.slot,
                                               Name = module.fdt_VersionInformation.name,
                                               SignalType = signalType.Output
                                           };

                // Modules without channel references contribute no channels at all.
                if (module.fdt_ChannelReferences != null)
                {
                    foreach (var channelReference in module.fdt_ChannelReferences.ChannelReference)
                    {
                        FDTProfibusChannelParameterRoot fdtProfibusChannelParameterRoot = null;

                        // Searching backwards lets the matched entry be removed without disturbing
                        // the loop, so each parsed channel is consumed by at most one reference.
                        for (var i = fdtProfibusChannelParameterRoots.Count - 1; i >= 0; i--)
                        {
                            fdtProfibusChannelParameterRoot = fdtProfibusChannelParameterRoots[i];
                            if (fdtProfibusChannelParameterRoot.FDTChannel.fdt_id != channelReference.idref) continue;

                            fdtProfibusChannelParameterRoots.RemoveAt(i);
                            break;
                        }

                        // For example, a module that references an 8-bit channel of the
                        // InputDirection type and two 4-bit channels of another type yields an
                        // input channel of 8 bits and an output channel of 8 bits.
                        if (fdtProfibusChannelParameterRoot.FDTChannel.fdt_signalType == InputDirection)
                        {
                            inputChannel.DataType = fdtProfibusChannelParameterRoot.FDTChannel.fdt_dataType;
                            inputChannel.BitLength += fdtProfibusChannelParameterRoot.FDTChannel.DpAddress.bitLength;
                        }
                        else
                        {
                            outputChannel.DataType = fdtProfibusChannelParameterRoot.FDTChannel.fdt_dataType;
                            outputChannel.BitLength += fdtProfibusChannelParameterRoot.FDTChannel.DpAddress.bitLength;
                        }
                    }

                    // Directions with zero summed bits are dropped, so a pure input module yields
                    // only an input channel.
                    if (inputChannel.BitLength != 0u)
                        ioChannels.Add(inputChannel);
                    if (outputChannel.BitLength != 0u)
                        ioChannels.Add(outputChannel);
                }
            }
            return ioChannels;
        }

        /// <summary>
        /// Regenerates the single AoE init command, which runs on the PS and SP transitions;
        /// nothing happens if the device data has no AoE net id.
        /// </summary>
        private void UpdateAoEInitCmds(EtherCatDeviceData etherCatDeviceData)
        {
            if (etherCatDeviceData.AoeNetId == null) return;

            // When the bus description carries an AoE net id, it replaces the stored one, so the
            // command uses the net id configured on the bus.
            if (UserDefinedBus.ecat_EtherCAT != null
                && UserDefinedBus.ecat_EtherCAT.Mailbox != null
                && UserDefinedBus.ecat_EtherCAT.Mailbox.AoE != null
                && UserDefinedBus.ecat_EtherCAT.Mailbox.AoE.netId != null)
                etherCatDeviceData.AoeNetId = UserDefinedBus.ecat_EtherCAT.Mailbox.AoE.netId.NetIdToBytes();

            var address = UserDefinedBus.ecat_EtherCAT.GetEtherCatAddress();

            // Clearing first keeps exactly one AoE init command after each call.
            etherCatDeviceData.AoEInitCmds.Clear();

            using (MemoryStream memoryStream = new())
            {
                // Only the first 4 bytes of the net id are written at each of these points,
                // followed by fixed bytes and the EtherCAT address; the final write later appends
                // the whole net id array.
                memoryStream.Write(etherCatDeviceData.AoeNetId, 0, 4);
                memoryStream.WriteBytes(new byte[] {0x03, 0x01});
                memoryStream.Write(address);

                memoryStream.Write(etherCatDeviceData.AoeNetId, 0, 4);
                memoryStream.WriteBytes(new byte[] {0x03, 0x01});
                memoryStream.Write(address);
                memoryStream.WriteBytes(new byte[]
                                        {
                                            0x03, 0x00,
                                            0x04, 0x00,
                                            0x12, 0, 0, 0, 0, 0, 0, 0,
                                            0x01, 0, 0, 0, 0x01, 0, 0, 0,
                                            0x03, 0, 0, 0, 0x06, 0, 0, 0
                                        });
                memoryStream.WriteBytes(etherCatDeviceData.AoeNetId);
                // ToArray returns the full buffer regardless of Position, so this reset does not
                // change the bytes that are stored.
                memoryStream.Position = 0u;

                etherCatDeviceData.AoEInitCmds.Add(new AoEInitCmd
                                                   {
                                                       Transition =
                                                           new[]
                                                           {
                                                               new Transition
                                                               {
                                                                   transitionType = transitionType.PS
                                                               },
                                                               new Transition
                                                               {
                                                                   transitionType = transitionType.SP
                                                               }
                                                           },
                                                       fixed_1 = true,
                                                       fdt_name = "AoE Init Cmd (download NetId)",
                                                       timeout = 0u,
                                                       fdt_binData = memoryStream.ToArray()
                                                   });
            }
        }

        /// <summary>
        /// Regenerates all CoE init commands, each run on the SP transition with complete access;
        /// counter numbers the command names in the order they are added.
        /// </summary>
        private void UpdateCoEInitCmds(EtherCatDeviceData etherCatDeviceData)
        {
            etherCatDeviceData.CoEInitCmds.Clear();
            var counter = 0;

            // A master gateway gets three fixed commands first, for 0x1C32, 0x1C33 and 0xF800,
            // which moves the numbering of the child commands up by three.
            if (IsMasterGateway())
            {
                etherCatDeviceData.CoEInitCmds.Add(new CoEInitCmd
                                                   {
                                                       Transition =
                                                           new[]
                                                           {
                                                               new Transition
                                                               {
                                                                   transitionType = transitionType.SP
                                                               }
                                                           },
                                                       odIndex = 0x1C32,
                                                       odSubIndex = 0x00,
                                                       fixed_1 = true,
                                                       completeAccess = true,
                                                       fdt_name = $"EL67xx CoE Init Cmd {counter} (1C32:00)",
                                                       fdt_binData = new byte[]
                                                                     {
                                                                         0x03, 0x00, 0x01, 0x00,
                                                                         0x00, 0x09, 0x3D, 0x00,
                                                                         0x00, 0x00, 0x00, 0x00
                                                                     }
                                                   });
                counter++;

                etherCatDeviceData.CoEInitCmds.Add(new CoEInitCmd
                                                   {
                                                       Transition =
                                                           new[]
                                                           {
                                                               new Transition
                                                               {
                                                                   transitionType = transitionType.SP
                                                               }
                                                           },
                                                       odIndex = 0x1C33,
                                                       odSubIndex = 0x00,
                                                       fixed_1 = true,
                                                       completeAccess = true,
                                                       fdt_name = $"EL67xx CoE Init Cmd {counter} (1C33:00)",
                                                       fdt_binData = new byte[]
                                                                     {
                                                                         0x03, 0x00, 0x22, 0x00,
                                                                         0x00, 0x00, 0x00, 0x00,
                                                                         0x00, 0x00, 0x00, 0x00
                                                                     }
                                                   });
                counter++;

                etherCatDeviceData.CoEInitCmds.Add(new CoEInitCmd
                                                   {
                                                       Transition =
                                                           new[]
                                                           {
                                                               new Transition
                                                               {
                                                                   transitionType = transitionType.SP
                                                               }
                                                           },
                                                       odIndex = 0xF800,
                                                       odSubIndex = 0x00,
                                                       fixed_1 = true,
                                                       completeAccess = true,
                                                       fdt_name = $"EL67xx CoE Init Cmd {counter} (F800:00)",
                                                       fdt_binData = GetF800Bytes()
                                                   });
                counter++;
            }

            // Without communication channels only the master commands, if any, are kept.
            if ((CommunicationChannels?.Count ?? 0) == 0) return;

            // Each child gets its own object index, 0x8000, 0x8010, 0x8020 and so on; with a
            // master gateway the third child's command is named "EL67xx CoE Init Cmd 5 (8020:00)".
            ushort index = 0x8000;
            foreach (var device in CommunicationChannels[0].Children)
            {
                // A child without parameters ends the method, so no command is added for it or for
                // any child after it.
                if (GetParameters(device) == null) return;

                etherCatDeviceData.CoEInitCmds.Add(new CoEInitCmd
                                                   {
                                                       Transition =
                                                           new[]
                                                           {
                                                               new Transition
                                                               {
                                                                   transitionType = transitionType.SP
                                                               }
                                                           },
                                                       odIndex = index,
                                                       odSubIndex = 0x00,
                                                       fixed_1 = true,
                                                       completeAccess = true,
                                                       fdt_name = $"EL67xx CoE Init Cmd {counter} ({index:X4}:00)",
                                                       fdt_binData = GetDeviceData(device)
                                                   });
                index += 0x10;
                counter++;
            }
        }

        /// <summary>
        /// Fills the gateway status PDO 0x1A80 with one byte per child, optional master bytes and
        /// one bit per flag, laid out back to back and padded to a 16-bit boundary. For example, a
        /// master gateway with two children places DpState bytes at bits 0 and 8, Error at 16,
        /// ActualModulo at 24, its own DiagFlag at 32 and the child DiagFlags at 33 and 34, then
        /// adds 13 padding bits.
        /// </summary>
        private void UpdateGatewayEntries(EtherCatDeviceData etherCatDeviceData)
        {
            var pdoIndex = etherCatDeviceData.GetPdoIndex(0x1A80, false);
            var pdo = etherCatDeviceData.GetPdo(0x1A80, false);

            // The PDO is created by UpdateTxPdos; without it no gateway entries are added.
            if (pdo == null) return;

            uint bitPosition = 0;

            if ((CommunicationChannels?.Count ?? 0) != 0)
            {
                // Child status entries use index 0xA000 plus 0x10 per child, matching the child
                // order used for the 0x8000 CoE commands; subindex 1 carries the DpState byte.
                ushort index = 0xA000;
                foreach (var device in CommunicationChannels[0].Children)
                {
                    var deviceName = $"{GetDeviceNameOrTypeName(device)}_DpState";
                    etherCatDeviceData.AddPdoEntry(pdo,
                                                   pdoIndex,
                                                   index,
                                                   0x01,
                                                   bitPosition,
                                                   8u,
                                                   signalType.Input,
                                                   dataType.byte_1,
                                                   deviceName,
                                                   false);

                    index += 0x10;
                    bitPosition += 8u;
                }
            }
            // Error and ActualModulo are only present on a master gateway and shift every later
            // bit position by 16.
            if (IsMasterGateway())
            {
                var deviceName = $"{DisplayName}_Error";
                etherCatDeviceData.AddPdoEntry(pdo,
                                               pdoIndex,
                                               0xF100,
                                               0x01,
                                               bitPosition,
                                               8u,
                                               signalType.Input,
                                               dataType.byte_1,
                                               deviceName,
                                               false);
                bitPosition += 8u;

                deviceName = $"{DisplayName}_ActualModulo";
                etherCatDeviceData.AddPdoEntry(pdo,
                                               pdoIndex,
                                               0xF100,
                                               0x03,
                                               bitPosition,
                                               8u,
                                               signalType.Input,
                                               dataType.byte_1,
                                               deviceName,
                                               false);
                bitPosition += 8u;
            }

            {
                // The gateway's own DiagFlag is always added, as the first single-bit entry after
                // all byte entries.
                var deviceName = $"{DisplayName}_DiagFlag";
                etherCatDeviceData.AddPdoEntry(pdo,
                                               pdoIndex,
                                               0xF100,
                                               0x02,
                                               bitPosition,
                                               1u,
                                               signalType.Input,
                                               dataType.boolean,
                                               deviceName,
                                               false);
                bitPosition += 1u;
            }

            // Each child's DiagFlag uses the same 0xA000-based index as its DpState entry, with
            // subindex 2.
            if ((CommunicationChannels?.Count ?? 0) != 0)
            {
                ushort index = 0xA000;
                foreach (var device in CommunicationChannels[0].Children)
                {
                    var deviceName = $"{GetDeviceNameOrTypeName(device)}_DiagFlag";
                    etherCatDeviceData.AddPdoEntry(pdo,
                                                   pdoIndex,
                                                   index,
                                                   0x02,
                                                   bitPosition,
                                                   1u,
                                                   signalType.Input,
                                                   dataType.boolean,
                                                   deviceName,
                                                   false);

                    index += 0x10;
                    bitPosition += 1u;
                }
            }
            // Pads the PDO to a multiple of 16 bits with an unnamed entry at index 0; nothing is
            // added when the length already is a multiple of 16.
            if (bitPosition % 16u != 0)
                etherCatDeviceData.AddPdoEntry(pdo,
                                               pdoIndex,
                                               0,
                                               0x00,
                                               bitPosition,
                                               16u - bitPosition % 16u,
                                               signalType.Input,
                                               dataType.unsignedInt,
                                               string.Empty,
                                               false);
        }

        /// <summary>
        /// Adds one entry per IoChannel of each child to that child's own PDO pair. Child n uses
        /// TxPdo 0x1A00+n and RxPdo 0x1600+n, which matches the numbering in UpdateTxPdos and
        /// UpdateRxPdos, and its entries use index 0x6000+n for inputs and 0x7000+n for outputs.
        /// </summary>
        private void UpdateModuleEntries(EtherCatDeviceData etherCatDeviceData)
        {
            ushort txPdoOffset = 0x1A00,
                   rxPdoOffset = 0x1600,
                   txPdoEntryOffset = 0x6000,
                   rxPdoEntryOffset = 0x7000;

            if ((CommunicationChannels?.Count ?? 0) != 0)
            {
                foreach (var device in CommunicationChannels[0].Children)
                {
                    // Subindexes and bit offsets restart for every child, because each child has
                    // its own PDOs.
                    byte txPdoIndex = 0, rxPdoIndex = 0;
                    uint inputProcBitOffset = 0,
                         outputProcBitOffset = 0;

                    var ioChannels = GetIoChannels(device);

                    foreach (var ioChannel in ioChannels)
                    {
                        // Names take an input or output prefix, then the module name followed by
                        // "_0" for inputs or "_1" for outputs and a trailing "_0".
                        var entryName = $"{(ioChannel.SignalType == signalType.Input ? "Eingänge" : "Ausgänge")}." +
                                        $"{ioChannel.Name}_{(ioChannel.SignalType == signalType.Input ? "0" : "1")}_0";

                        byte pdoIndex;
                        Pdo pdo;
                        byte slotIndex;
                        ushort slotOffset;
                        uint procBitOffset, bitLength;

                        if (ioChannel.SignalType == signalType.Input)
                        {
                            // Pre-increment makes the first input entry of each child use subindex
                            // 1, the next 2, and so on; outputs count separately.
                            slotIndex = ++txPdoIndex;
                            slotOffset = txPdoEntryOffset;
                            procBitOffset = inputProcBitOffset;
                            bitLength = ioChannel.BitLength;
                            inputProcBitOffset += bitLength;
                            // The flag passed with the PDO offset is false for the TxPdo offsets
                            // and true for the RxPdo offsets, here and in the padding calls below.
                            pdoIndex = etherCatDeviceData.GetPdoIndex(txPdoOffset, false);
                            pdo = etherCatDeviceData.GetPdo(txPdoOffset, false);
                        }
                        else
                        {
                            slotIndex = ++rxPdoIndex;
                            slotOffset = rxPdoEntryOffset;
                            procBitOffset = outputProcBitOffset;
                            bitLength = ioChannel.BitLength;
                            outputProcBitOffset += bitLength;
                            pdoIndex = etherCatDeviceData.GetPdoIndex(rxPdoOffset, true);
                            pdo = etherCatDeviceData.GetPdo(rxPdoOffset, true);
                        }

                        etherCatDeviceData.AddPdoEntry(pdo,
                                                       pdoIndex,
                                                       slotOffset,
                                                       slotIndex,
                                                       procBitOffset,
                                                       bitLength,
                                                       ioChannel.SignalType,
                                                       ioChannel.DataType,
                                                       entryName,
                                                       false);
                    }

                    // Each PDO of the child is padded to a 16-bit boundary; for example input
                    // channels of 8 and 4 bits leave the offset at 12, so a 4-bit unnamed entry is
                    // added at bit 12.
                    if (inputProcBitOffset % 16u != 0)
                        etherCatDeviceData.AddPdoEntry(etherCatDeviceData.GetPdo(txPdoOffset, false),
                                                       etherCatDeviceData.GetPdoIndex(txPdoOffset, false),
                                                       0,
                                                       0x00,
                                                       inputProcBitOffset,
                                                       16u - inputProcBitOffset % 16u,
                                                       signalType.Input,
                                                       dataType.unsignedInt,
                                                       string.Empty,
                                                       false);

                    if (outputProcBitOffset % 16u != 0)
                        etherCatDeviceData.AddPdoEntry(etherCatDeviceData.GetPdo(rxPdoOffset, true),
                                                       etherCatDeviceData.GetPdoIndex(rxPdoOffset, true),
                                                       0,
                                                       0x00,
                                                       outputProcBitOffset,
                                                       16u - outputProcBitOffset % 16u,
                                                       signalType.Output,
                                                       dataType.unsignedInt,
                                                       string.Empty,
                                                       false);

                    // All four offsets move by one per child, whether or not the child produced
                    // any channels, so numbering stays tied to child position.
                    txPdoOffset++;
                    rxPdoOffset++;
                    txPdoEntryOffset++;
                    rxPdoEntryOffset++;
                }
            }
        }

        /// <summary>
        /// Creates one output PDO per child, named "&lt;name&gt;_OUT" and numbered 0x1600 upward in
        /// child order, on sync manager 2 and FMMU 0.
        /// </summary>
        private void UpdateRxPdos(EtherCatDeviceData etherCatDeviceData)
        {
            if ((CommunicationChannels?.Count ?? 0) != 0)
            {
                ushort index = 0x1600;
                foreach (var device in CommunicationChannels[0].Children)
                {
                    var deviceName = $"{GetDeviceNameOrTypeName(device)}_OUT";
                    // The bit position is taken from the PDO of the same name already present in
                    // the bus description, so a child keeps its place in the process image after a
                    // rebuild.
                    var pdo = UserDefinedBus.ecat_EtherCAT.RxPdoList.GetPdo(deviceName);

                    etherCatDeviceData.RxPdoList.Add(new Pdo
                                                     {
                                                         fdt_name = deviceName,
                                                         fixed_1 = true,
                                                         mandatory = true,
                                                         sm = 2,
                                                         smSpecified = true,
                                                         fmmu = 0,
                                                         fmmuSpecified = true,
                                                         fdt_bitPosition = pdo.fdt_bitPosition,
                                                         fdt_bitPositionSpecified = pdo.fdt_bitPositionSpecified,
                                                         odIndex = index++
                                                     });
                }
            }
        }

        /// <summary>
        /// Creates one input PDO per child, named "&lt;name&gt;_IN" and numbered 0x1A00 upward, on
        /// sync manager 3 and FMMU 1, followed by the gateway's own status PDO.
        /// </summary>
        private void UpdateTxPdos(EtherCatDeviceData etherCatDeviceData)
        {
            if ((CommunicationChannels?.Count ?? 0) != 0)
            {
                ushort index = 0x1A00;

                foreach (var device in CommunicationChannels[0].Children)
                {
                    var deviceName = $"{GetDeviceNameOrTypeName(device)}_IN";
                    var pdo = UserDefinedBus.ecat_EtherCAT.TxPdoList.GetPdo(deviceName);

                    etherCatDeviceData.TxPdoList.Add(new Pdo
                                                     {
                                                         fdt_name = deviceName,
                                                         fixed_1 = true,
                                                         mandatory = true,
                                                         sm = 3,
                                                         smSpecified = true,
                                                         fmmu = 1,
                                                         fmmuSpecified = true,
                                                         fdt_bitPosition = pdo.fdt_bitPosition,
                                                         fdt_bitPositionSpecified = pdo.fdt_bitPositionSpecified,
                                                         odIndex = index++
                                                     });
                }
            }
            {
                // The gateway PDO is always added at the fixed index 0x1A80, named after
                // DisplayName; UpdateGatewayEntries depends on it existing.
                var deviceName = DisplayName;
                var pdo = UserDefinedBus.ecat_EtherCAT.TxPdoList.GetPdo(deviceName);

                etherCatDeviceData.TxPdoList.Add(new Pdo
                                                 {
                                                     fdt_name = deviceName,
                                                     fixed_1 = true,
                                                     mandatory = true,
                                                     sm = 3,
                                                     smSpecified = true,
                                                     fmmu = 1,
                                                     fmmuSpecified = true,
                                                     fdt_bitPosition = pdo.fdt_bitPosition,
                                                     fdt_bitPositionSpecified = pdo.fdt_bitPositionSpecified,
                                                     odIndex = 0x1A80
                                                 });
            }
        }

        /// <summary>
        /// Accumulates one direction of one module while GetIoChannels sums bit lengths across the
        /// channels the module references.
        /// </summary>
        private class IoChannel
        {
            private dataType dataType;

            /// <summary>
            /// Sum of the bit lengths of all referenced channels in this direction; zero means the
            /// channel is left out.
            /// </summary>
            internal uint BitLength { get; set; }

            internal dataType DataType
            {
                get { return dataType; }
                set { dataType = dataType.unsigned; }
            }

            internal string Name { get; set; }

            /// <summary>
            /// Input or output; decides whether the entry goes into the child's TxPdo or RxPdo in
            /// UpdateModuleEntries.
            /// </summary>
            internal signalType SignalType { get; set; }

            internal uint Slot { get; set; }
        }
    }
}
