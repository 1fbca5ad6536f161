/*
 * Drives the PROFINET DTMs end to end and at the wire level. One test installs a generated GSDML
 * file, starts the component framework from a written configuration and places a device under a
 * controller's network in a new project. It then checks the PROFIsafe lengths, saves the project
 * and reopens it. Another test feeds the reader an invalid variant of the same file. The rest
 * round-trip DCP naming and scanning through an adapter that answers in process, and a PNIO read
 * request through its bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Network;
using BelneVel.Dtms.Profinet.Network.DceRpc;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Exceptions;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Xunit;

namespace Dtms.Tests
{
    public class ProfinetDtmTests
    {
        /// <summary>
        /// Fixed name of the GSDML file written into the shared description folder; the test
        /// deletes it afterwards.
        /// </summary>
        internal const string GsdmlName = "GSDML-V2.3-TestVendor-TestDevice-20240101.xml";

        /// <summary>
        /// A small GSDML file: one access point (with its interface and one port) that uses two modules, an input and an
        /// output module of one byte each; each module holds one submodule.
        /// </summary>
        internal static string Gsdml(string pnioVersion = "V2.3", string startupMode = "Legacy") =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<ISO15745Profile xmlns=\"http://www.profibus.com/GSDML/2003/11/DeviceProfile\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">"
            + "<ProfileHeader><ProfileIdentification>PROFINET Device Profile</ProfileIdentification><ProfileRevision>1.00</ProfileRevision>"
            + "<ProfileName>Device Profile for PROFINET Devices</ProfileName><ProfileSource>PNO</ProfileSource><ProfileClassID>Device</ProfileClassID>"
            + "<ISO15745Reference><ISO15745Part>4</ISO15745Part><ISO15745Edition>1</ISO15745Edition><ProfileTechnology>GSDML</ProfileTechnology></ISO15745Reference></ProfileHeader>"
            + "<ProfileBody><DeviceIdentity VendorID=\"0x1234\" DeviceID=\"0x0042\"><InfoText TextId=\"T_Info\"/><VendorName Value=\"Test vendor\"/></DeviceIdentity>"
            + "<DeviceFunction><Family MainFamily=\"I/O\" ProductFamily=\"Test\"/></DeviceFunction>"
            + "<ApplicationProcess><DeviceAccessPointList>"
            + "<DeviceAccessPointItem ID=\"DAP1\" PhysicalSlots=\"0..2\" ModuleIdentNumber=\"0x00000001\" MinDeviceInterval=\"32\" DNS_CompatibleName=\"testdevice\" FixedInSlots=\"0\" ObjectUUID_LocalIndex=\"1\" PNIO_Version=\"" + pnioVersion + "\">"
            + "<ModuleInfo><Name TextId=\"T_Dap\"/><InfoText TextId=\"T_Info\"/><VendorName Value=\"Test vendor\"/><OrderNumber Value=\"T-1\"/></ModuleInfo>"
            + "<IOConfigData MaxInputLength=\"64\" MaxOutputLength=\"64\"/>"
            + "<UseableModules><ModuleItemRef ModuleItemTarget=\"M_In\" AllowedInSlots=\"1..2\" UsedInSlots=\"1\"/><ModuleItemRef ModuleItemTarget=\"M_Out\" AllowedInSlots=\"1..2\" UsedInSlots=\"2\"/></UseableModules>"
            + "<VirtualSubmoduleList><VirtualSubmoduleItem ID=\"S_Dap\" SubmoduleIdentNumber=\"0x00000001\" FixedInSubslots=\"1\"><IOData/><ModuleInfo><Name TextId=\"T_Dap\"/><InfoText TextId=\"T_Info\"/></ModuleInfo></VirtualSubmoduleItem></VirtualSubmoduleList>"
            + "<SystemDefinedSubmoduleList><InterfaceSubmoduleItem ID=\"If\" SubslotNumber=\"32768\" SubmoduleIdentNumber=\"0x00008000\" TextId=\"T_If\" SupportedRT_Classes=\"RT_CLASS_1\">"
            + "<ApplicationRelations StartupMode=\"" + startupMode + "\"><TimingProperties SendClock=\"32\" ReductionRatio=\"1 2 4 8 16 32 64 128 256 512\"/></ApplicationRelations></InterfaceSubmoduleItem>"
            + "<PortSubmoduleItem ID=\"P1\" SubslotNumber=\"32769\" SubmoduleIdentNumber=\"0x00008001\" TextId=\"T_Port\" MAUTypes=\"16\"/></SystemDefinedSubmoduleList>"
            + "</DeviceAccessPointItem></DeviceAccessPointList><ModuleList>"
            + Module("M_In", "0x00000010", "Input", "T_In") + Module("M_Out", "0x00000020", "Output", "T_Out")
            + "</ModuleList><ExternalTextList><PrimaryLanguage>"
            + "<Text TextId=\"T_Info\" Value=\"Test device\"/><Text TextId=\"T_Dap\" Value=\"Test head\"/><Text TextId=\"T_If\" Value=\"Interface\"/>"
            + "<Text TextId=\"T_Port\" Value=\"Port 1\"/><Text TextId=\"T_In\" Value=\"1 byte in\"/><Text TextId=\"T_Out\" Value=\"1 byte out\"/>"
            + "</PrimaryLanguage></ExternalTextList></ApplicationProcess></ProfileBody></ISO15745Profile>";

        /// <summary>
        /// Builds one ModuleItem whose only virtual submodule sits in subslot 1 with the module's
        /// own ident number. Its IOData holds one Unsigned8 item under an Input or Output element
        /// named by direction. The text id names both the module and the data item; for example,
        /// T_In resolves to 1 byte in.
        /// </summary>
        private static string Module(string id, string identNumber, string direction, string text) =>
            "<ModuleItem ID=\"" + id + "\" ModuleIdentNumber=\"" + identNumber + "\"><ModuleInfo><Name TextId=\"" + text + "\"/><InfoText TextId=\"T_Info\"/></ModuleInfo>"
            + "<VirtualSubmoduleList><VirtualSubmoduleItem ID=\"S" + id + "\" SubmoduleIdentNumber=\"" + identNumber + "\" FixedInSubslots=\"1\">"
            + "<IOData><" + direction + "><DataItem DataType=\"Unsigned8\" TextId=\"" + text + "\"/></" + direction + "></IOData>"
            + "<ModuleInfo><Name TextId=\"" + text + "\"/><InfoText TextId=\"T_Info\"/></ModuleInfo></VirtualSubmoduleItem></VirtualSubmoduleList></ModuleItem>";

        /// <summary>
        /// The GSDML file installed where the DTMs look for device descriptions is read into the model, the catalog
        /// lists its access point, and the device is added to the PROFINET network of the controller in a new
        /// project: it gets the access point's modules, its IO channels and an AR id from the network. The
        /// PROFIsafe lengths follow the controller's device stack. The device keeps its configuration through save and open.
        /// </summary>
        [Fact]
        public void AGsdmlDeviceIsAddedToTheProfinetNetworkOfAControllerInAProject()
        {
            // The description folder is shared, while the per-run temp folder, named with a GUID,
            // holds the config and project files; both the GSDML file and that folder are removed
            // in finally.
            string gsdmlFolder = Path.Combine(FdtPaths.DeviceDescriptionPath, "GSDML");
            string gsdml = Path.Combine(gsdmlFolder, GsdmlName);
            string folder = Path.Combine(Path.GetTempPath(), "Profinet" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(gsdmlFolder);
            File.WriteAllText(gsdml, Gsdml());
            try
            {
                // Reading the file directly first shows the GSDML is readable on its own: vendor
                // 0x1234 and two ModuleItems.
                ISO15745Profile profile = ISO15745Profile.LoadFromFile(gsdml);
                Assert.Equal(0x1234, profile.ProfileBody.DeviceIdentity.VendorId);
                Assert.Equal(2, profile.ProfileBody.ApplicationProcess.ModuleList.Length);

                // The framework is disposed at the end of the using block, before the finally
                // block deletes its folder.
                using (var framework = StartFramework(folder))
                {
                    var mediator = framework.GetService<IFdtMediator2>();
                    var container = framework.GetService<ISyritiaFdtContainer>();
                    mediator.SilentUpdateCatalog(true);
                    mediator.NewProject();

                    // Catalog entries are types, so each is cloned into a new proxy before being
                    // added; the controller goes under the project root.
                    var controller = (IDtmProxy)CatalogEntry(container, typeof(ProfinetCommunicationDtm)).Clone();
                    Assert.True(container.AddChild(container.Project, controller));
                    Assert.True(container.EnsureIsInitialized(controller));
                    // The controller's only child after initialization is its network channel, and
                    // the device is added under that channel, not under the controller.
                    var network = Assert.IsAssignableFrom<IFdtChannelProxy>(Assert.Single(controller.Children));

                    var device = (IDtmProxy)CatalogEntry(container, typeof(GenericProfinetDeviceDtm)).Clone();
                    Assert.True(container.AddChild(network, device));
                    Assert.True(container.EnsureIsInitialized(device));

                    var dtm = Assert.IsType<GenericProfinetDeviceDtm>(device.EncapsulatedObject);
                    Assert.Equal("DAP1", dtm.DeviceAccessPointItem.ID);
                    Assert.Equal((ushort)0x1234, dtm.VendorID);
                    // Slot 0 holds the access point (ident 0x1), and UsedInSlots puts M_In in slot
                    // 1 (0x10) and M_Out in slot 2 (0x20), giving the asserted order.
                    Assert.Equal(new uint[] { 0x1, 0x10, 0x20 }, dtm.DeviceList.Device[0].AR[0].ModuleList.Select(m => m.moduleIdentNumber));
                    Assert.Equal("1 byte in", dtm.GetModuleName("M_In"));
                    // The AR id is given by the network; only its lower bound is fixed here, and
                    // later it must survive reopening.
                    Assert.True(dtm.ArId >= 2);

                    // The DTMs ask the container's site for the PROFIsafe service, as the program's configuration lists it.
                    var profiSafe = Assert.IsAssignableFrom<IProfiSafe>(container.Site.GetService(typeof(IProfiSafe)));
                    // The mode is set on the controller's DTM, but the service is asked with the
                    // container alone. Mode 16 gives an input length of 13, and mode 58 an output
                    // length of 12.
                    var stack = (ProfinetCommunicationDtm)controller.EncapsulatedObject;
                    stack.ProfiSafeMode = ProfiSafeMode.Profisafe16;
                    Assert.Equal(13u, profiSafe.GetInDataLen(container));
                    stack.ProfiSafeMode = ProfiSafeMode.Profisafe58;
                    Assert.Equal(12u, profiSafe.GetOutDataLen(container));

                    string file = Path.Combine(folder, "Project" + mediator.ProjectFileExtension);
                    mediator.SaveProject(file);
                    mediator.CloseProject();
                    Assert.True(mediator.OpenProject(file));
                    // The device is found again by its system tag, which outlives save and open,
                    // and is initialized again before its DTM is inspected.
                    IDtmProxy reopenedProxy = container.GetDtmProxyBySystemTag(device.SystemTag);
                    Assert.True(container.EnsureIsInitialized(reopenedProxy));
                    var reopened = Assert.IsType<GenericProfinetDeviceDtm>(reopenedProxy.EncapsulatedObject);
                    Assert.Equal("DAP1", reopened.DeviceAccessPointItem.ID);
                    Assert.Equal(3, reopened.DeviceList.Device[0].AR[0].ModuleList.Count);
                    Assert.Equal(dtm.ArId, reopened.ArId);
                    mediator.CloseProject();
                }
            }
            finally
            {
                File.Delete(gsdml);
                // The recursive delete also removes the config and project files written into the
                // folder.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A GSDML file of PROFINET version 2.31 whose access point does not declare the advanced startup mode is
        /// refused by the reader with its message.
        /// </summary>
        [Fact]
        public void AnInvalidGsdmlIsRefusedWithTheReadersMessage()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // Version V2.31 with the Legacy startup mode breaks the reader's rule, so loading
            // throws before any model is returned.
            File.WriteAllText(file, Gsdml("V2.31", "Legacy"));
            try
            {
                var error = Assert.Throws<GsdmlConditionException>(() => ISO15745Profile.LoadFromFile(file));
                Assert.Equal("Startup mode isn't set to Advance for PNIO_Version=V2.31", error.Message);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// DCP naming and scan over the network adapter: the client's request frames are parsed by the adapter's
        /// answering device, and the device's response frames are parsed by the client.
        /// </summary>
        [Fact]
        public void DcpNamingAndScanRoundTripThroughTheNetworkAdapter()
        {
            // The adapter answers inside Send by raising PacketReceived, so each client call sees
            // its reply before Send returns.
            var adapter = new AnsweringAdapter();
            using (var client = new DcpClient(adapter))
            {
                // Naming comes first, because the scan's answer reports whatever name the set
                // request stored.
                Assert.Equal(DcpResponse.Success, client.Name(AnsweringAdapter.DeviceMac, new ProfinetNameOfStation("press-1")));
                Assert.Equal("press-1", adapter.NameSet);

                // Exactly one device answers the identify request. Its ids, loopback address and
                // MAC come from the blocks built in Send.
                var found = Assert.Single(client.Scan());
                Assert.Equal("press-1", found.NameOfStation.DisplayName);
                Assert.Equal((ushort)0x1234, found.ManufacturerId);
                Assert.Equal((ushort)0x0042, found.DeviceId);
                Assert.Equal(IPAddress.Loopback, found.IPAddress);
                Assert.Equal(AnsweringAdapter.DeviceMac, found.PhysicalAddress);
            }
        }

        /// <summary>
        /// A DCE-RPC PNIO read request (the implicit read of I&amp;M0 the broker sends to a device) is built and read
        /// back from its bytes: RPC header fields in the sender's integer representation, the PNIO arguments and
        /// the read header block with its slot, subslot and index.
        /// </summary>
        [Fact]
        public void APnioReadRequestRoundTripsThroughItsBytes()
        {
            var objectUuid = Guid.NewGuid();
            var activity = Guid.NewGuid();
            var target = Guid.NewGuid();
            // Read header for I&M0 aimed at target, with subslot 1 as checked below; the record
            // length left to the default is 0x1000.
            var header = new ReadHeader(PnioObjectIndex.IM0, 0, 1, target);
            var request = new PnioDatagram(objectUuid, DceRpcPacketType.Request, PnioOperations.ReadImplicit, header, activity, DceRpcDatagram.PnioDeviceUuid);

            // Rebuilt from nothing but the request's bytes, so every assertion compares a field
            // read back against the value given.
            var parsed = new PnioDatagram(request.Bytes);

            Assert.Equal(DceRpcPacketType.Request, parsed.PacketType);
            Assert.Equal(PnioOperations.ReadImplicit, parsed.Operation);
            Assert.Equal(objectUuid, parsed.ObjectUUID);
            Assert.Equal(activity, parsed.Activity);
            Assert.Equal(DceRpcDatagram.PnioDeviceUuid, parsed.Interface);
            Assert.Equal((uint)header.Bytes.Length, parsed.ArgsLength);
            Assert.Equal(parsed.ArgsLength, parsed.ArrayActualCount);
            // The read header begins after the 80-byte DCE-RPC header and the 20 bytes of PNIO
            // arguments, so bytes from 100 on must equal the header block exactly.
            Assert.Equal(header.Bytes, request.Bytes.Skip(100).ToArray());
            Assert.Equal((ushort)1, header.SubslotNumber);
            Assert.Equal(target, header.TargetUuid);
            Assert.Equal(0x1000u, header.RecordDataLength);
        }

        internal static SyritiaComponentFramework StartFramework(string folder)
        {
            // Registers the FDT mediator and the PROFIsafe component, both loaded at start rather
            // than on demand.
            string config = Path.Combine(folder, "Program.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"ProfiSafe\" Type=\"BelneVel.Dtms.Profinet.ProfiSafeComponent, BelneVel.Dtms.Profinet\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            // Init loads the configured components. The caller owns the returned framework and
            // must dispose it, as the test's using block does.
            var framework = new SyritiaComponentFramework(config, null);
            framework.Init();
            return framework;
        }

        internal static IDtmProxy CatalogEntry(ISyritiaFdtContainer container, Type dtmClass)
        {
            // Compares the DTM class's GUID, in its default string form, with each catalog entry's
            // ClassId; First throws InvalidOperationException when the type is not in the catalog.
            return container.DtmCatalog.DtmTypes.First(t => t.ClassId == dtmClass.GUID.ToString());
        }

        /// <summary>
        /// A network adapter with one PROFINET device behind it that answers DCP identify and set requests.
        /// </summary>
        private sealed class AnsweringAdapter : INetworkAdapter
        {
            /// <summary>
            /// The answering device's MAC. The adapter's own MAC below belongs to the client and is
            /// the destination of every answer.
            /// </summary>
            public static readonly PhysicalAddress DeviceMac = PhysicalAddress.Parse("02-00-00-00-00-42");

            public string NameSet { get; private set; }

            public string Description => "test";
            public string SystemName => "test";
            public PhysicalAddress MacAddress { get; } = PhysicalAddress.Parse("02-00-00-00-00-01");
            public bool IsOpen { get; private set; }
            public bool Open() => this.IsOpen = true;
            /// <summary>
            /// Clears IsOpen and still reports success, since the negated assignment is true.
            /// </summary>
            public bool Close() => !(this.IsOpen = false);
            public event EventHandler<RawNetworkPacketReceivedEventArgs> PacketReceived;
            public bool MonitorOutgoingPackets { get; set; }
            public bool MonitorMulticasts { get; set; }
            public bool MonitorForeignPackets { get; set; }
            public IEnumerable<EtherType> EtherTypesToMonitor { get; set; }
            public INetworkAddress[] Addresses => new INetworkAddress[0];

            /// <summary>Ethernet header (14 bytes, type 0x8892), frame id, DCP header (service, type, xid, delay, length), blocks.</summary>
            public bool Send(byte[] data)
            {
                // Every frame the client sends must carry the PROFINET EtherType at bytes 12 and
                // 13.
                Assert.Equal(0x88, data[12]);
                Assert.Equal(0x92, data[13]);
                // Frame id at 14-15 (big-endian), then service id 16, service type 17, xid 18-21,
                // response delay 22-23, data length 24-25, and the first block from 26.
                int frameId = (data[14] << 8) | data[15];
                byte service = data[16];
                var xid = new[] { data[18], data[19], data[20], data[21] };
                // Identify request (0xFEFE, service 5): the reply uses 0xFEFF and carries three
                // blocks. The name block stays empty until a set request has stored a name.
                if (frameId == 0xFEFE && service == 5)
                {
                    var blocks = new List<byte>();
                    blocks.AddRange(Block(2, 2, Encoding.ASCII.GetBytes(this.NameSet ?? string.Empty)));
                    // Vendor 0x1234 and device 0x0042, big-endian, as the scan asserts.
                    blocks.AddRange(Block(2, 3, new byte[] { 0x12, 0x34, 0x00, 0x42 }));
                    blocks.AddRange(Block(1, 2, new byte[] { 127, 0, 0, 1, 255, 0, 0, 0, 0, 0, 0, 0 }));
                    this.Answer(0xFEFF, 5, xid, blocks);
                }
                else if (frameId == 0xFEFD && service == 4)
                {
                    // Set request: the first block's option and suboption sit at 26-27 and its
                    // length at 28-29. The value starts at 32, after two qualifier bytes, so for
                    // press-1 the length is 9 and 7 name bytes are read.
                    int length = (data[28] << 8) | data[29];
                    if (data[26] == 2 && data[27] == 2)
                    {
                        this.NameSet = Encoding.ASCII.GetString(data, 32, length - 2);
                    }
                    // Replies with one control block (option 5, suboption 4, length 3) echoing the
                    // option and suboption that were set, a zero error byte and a pad byte.
                    this.Answer(0xFEFD, 4, xid, new List<byte> { 5, 4, 0, 3, data[26], data[27], 0, 0 });
                }
                return true;
            }

            /// <summary>A block with its two bytes of block info before the value, padded to an even length.</summary>
            private static IEnumerable<byte> Block(byte option, byte suboption, byte[] value)
            {
                // The length byte counts the value plus the two block-info bytes, and the high
                // length byte is always 0, so values up to 253 bytes fit. For example, press-1
                // gives 6 + 7 = 13 bytes, padded to 14, with length 9.
                var block = new List<byte> { option, suboption, 0, (byte)(value.Length + 2), 0, 0 };
                block.AddRange(value);
                if (block.Count % 2 == 1)
                {
                    block.Add(0);
                }
                return block;
            }

            private void Answer(int frameId, byte service, byte[] xid, List<byte> blocks)
            {
                var frame = new List<byte>();
                // Destination is the client's MAC and source the device's, followed by the
                // EtherType, the frame id, the service id and service type 1.
                frame.AddRange(this.MacAddress.GetAddressBytes());
                frame.AddRange(DeviceMac.GetAddressBytes());
                frame.AddRange(new byte[] { 0x88, 0x92, (byte)(frameId >> 8), (byte)frameId, service, 1 });
                // The client's xid is copied back so the answer matches its request.
                frame.AddRange(xid);
                // Two zero bytes of response delay, then the length of all blocks, big-endian.
                frame.AddRange(new byte[] { 0, 0, (byte)(blocks.Count >> 8), (byte)blocks.Count });
                frame.AddRange(blocks);
                // The adapter's received-packet arguments are made by the adapter only (internal constructor).
                var args = (RawNetworkPacketReceivedEventArgs)Activator.CreateInstance(typeof(RawNetworkPacketReceivedEventArgs), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { frame.ToArray() }, null);
                // Raised on the calling thread inside Send, so the client gets the answer
                // synchronously.
                this.PacketReceived?.Invoke(this, args);
            }
        }
    }
}
