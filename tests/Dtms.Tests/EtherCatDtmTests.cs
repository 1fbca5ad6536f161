using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.ESIChecker;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
using EcEniEngine;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// The EtherCAT DTMs (206 and the gateways on it) cannot be created under Mono: the CTK they all start takes the
    /// WPF application's dispatcher for its topology handler. Their ESI jobs are followed through 206's ESI model and
    /// its ESI checker on the engine's reading.
    /// </summary>
    public class EtherCatDtmTests
    {
        /// <summary>
        /// An ESI file of one vendor with two slaves: an I/O slave with an output and an input PDO and a coupler
        /// without process data. With <paramref name="broken"/> a third device lacks its revision number.
        /// </summary>
        private static string Esi(bool broken) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<EtherCATInfo Version=\"1.6\"><Vendor><Id>#x00000999</Id><Name>Test vendor</Name></Vendor>"
            + "<Descriptions><Groups><Group><Type>TestGroup</Type><Name>Test</Name></Group></Groups><Devices>"
            + "<Device Physics=\"YY\"><Type ProductCode=\"#x00001001\" RevisionNo=\"#x00010000\">TIO-1</Type><Name>Test IO</Name><GroupType>TestGroup</GroupType>"
            + "<Fmmu>Outputs</Fmmu><Fmmu>Inputs</Fmmu>"
            + "<Sm StartAddress=\"#x1100\" ControlByte=\"#x64\" Enable=\"1\">Outputs</Sm><Sm StartAddress=\"#x1180\" ControlByte=\"#x20\" Enable=\"1\">Inputs</Sm>"
            + "<RxPdo Fixed=\"1\" Sm=\"0\"><Index>#x1600</Index><Name>Outputs</Name><Entry><Index>#x7000</Index><SubIndex>1</SubIndex><BitLen>8</BitLen><Name>Out</Name><DataType>USINT</DataType></Entry></RxPdo>"
            + "<TxPdo Fixed=\"1\" Sm=\"1\"><Index>#x1A00</Index><Name>Inputs</Name><Entry><Index>#x6000</Index><SubIndex>1</SubIndex><BitLen>16</BitLen><Name>In</Name><DataType>UINT</DataType></Entry></TxPdo>"
            + "</Device>"
            + "<Device Physics=\"YYY\"><Type ProductCode=\"#x00001002\" RevisionNo=\"#x00010000\">TCP-1</Type><Name>Test coupler</Name><GroupType>TestGroup</GroupType></Device>"
            + (broken ? "<Device Physics=\"YY\"><Type ProductCode=\"#x00001003\">TBR-1</Type><Name>Broken</Name><GroupType>TestGroup</GroupType></Device>" : string.Empty)
            + "</Devices></Descriptions></EtherCATInfo>";

        /// <summary>
        /// The ESI file is read into 206's model: the vendor, both devices, the I/O slave's two PDOs with their
        /// entries; the coupler has none. The PDOs become the DTM's starting parameters (sync managers, PDO lengths).
        /// </summary>
        [Fact]
        public void AnEsiFileIsReadIntoTheModel()
        {
            var root = new EsiRoot();
            // ESI files are written indented; the model's reader steps over the whitespace between elements.
            using (var reader = XmlReader.Create(new StringReader(System.Xml.Linq.XDocument.Parse(Esi(false)).ToString())))
            {
                reader.MoveToContent();
                root.ReadXml(reader);
            }

            Assert.Equal(0x999u, root.Vendor.Id);
            var devices = root.Descriptions.Devices;
            Assert.Equal(2, devices.Length);
            var io = devices[0];
            Assert.Equal("Test IO", io.Name[0].Value);
            Assert.Equal((ushort)0x1600, Assert.Single(io.RxPdo).Index.Value);
            Assert.Equal((ushort)0x1A00, Assert.Single(io.TxPdo).Index.Value);
            Assert.Equal((ushort)16, Assert.Single(io.TxPdo[0].Entry).BitSize);
            Assert.Empty(devices[1].RxPdo ?? new PdoDescription[0]);

            var syncManagers = io.SyncManagers.ToParameter().ToArray();
            Assert.Equal(BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.smType.Outputs, syncManagers[0].smType);
            Assert.Equal(BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.smType.Inputs, syncManagers[1].smType);
            Assert.Equal((ushort)0x1180, syncManagers[1].physAddr);
        }

        /// <summary>
        /// An ENI init command written without whitespace between its children is read whole: the reads that move
        /// past their element's end tag (Transition, Ado) no longer make the loop skip the next child.
        /// </summary>
        [Fact]
        public void ACompactInitCommandIsReadWhole()
        {
            var command = new BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation.InitCommand();
            using (var reader = XmlReader.Create(new StringReader(
                "<InitCmd><Transition>IP</Transition><Cmd>2</Cmd><Ado>#x120</Ado><Retries>3</Retries></InitCmd>")))
            {
                reader.MoveToContent();
                command.ReadXml(reader);
            }

            Assert.Equal(Transition.InitToPreoperational, Assert.Single(command.Transition));
            Assert.Equal((byte)2, command.Command);
            Assert.Equal((ushort)0x120, command.MemoryOffset);
            Assert.Equal((ushort)3, command.Retries);
        }

        /// <summary>
        /// The ESI checker reports a device without a revision number as invalid (its file and identity); the engine
        /// keeps the two valid slaves, and the ENI description of the I/O slave has the ports of its physics.
        /// </summary>
        [Fact]
        public void TheEsiCheckerReportsADeviceWithoutRevision()
        {
            var checker = new EcEsiCacheHandler();
            InvalidDeviceFoundEventArgs invalid = null;
            checker.InvalidDeviceFound += (sender, e) => invalid = e;
            var manager = EcEsiManager.Create(null);

            var file = manager.ParseEsiFile(new MemoryStream(Encoding.UTF8.GetBytes(Esi(true))), Path.Combine(Path.GetTempPath(), "ESI", "Test Slaves.xml"), EcEsiCache.LanguageTag, checker, true, null, null);

            Assert.NotNull(invalid);
            Assert.Equal("Test Slaves.xml", invalid.EsiName);
            Assert.Equal(0x1003u, invalid.DeviceIdentity.ProductCode);
            Assert.Equal(new[] { 0x1001u, 0x1002u }, file.EsiFile.Devices.Select(d => d.ProductCode));
            Assert.Equal(2, new EcEniFile(null, null).FindEsiSlave(0x999, 0x1001, 0x10000, true).Ports.Count);
        }
    }
}
