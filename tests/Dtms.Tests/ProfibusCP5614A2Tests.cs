/*
 * Checks the PROFIBUS communication DTM as a frame sees it. A frame that refuses nothing gives the
 * DTM its environment, then its information document and its generated master database are read
 * back. The database bytes are deserialized into the LDB model, so bus parameters and per-slave
 * blocks can be asserted one by one.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Profibus;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;
using BelneVel.Dtms.Common.Xml.Ldb;
using BelneVel.Dtms.ProfibusCP5614A2;
using Jigfdt.Fdt100;
using Xunit;

namespace Dtms.Tests
{
    public class ProfibusCP5614A2Tests
    {
        /// <summary>
        /// Grants every lock, unlock and save request and ignores all events, so the DTM under test
        /// meets no refusal from its environment.
        /// </summary>
        private sealed class Frame : IFdtContainer, IDtmEvents
        {
            public IDtm GetDtmForSystemTag(string systemTag) => null;
            public string GetChildNodes(string systemTag, string channelPath) => null;
            public string CreateChild(string dtmInfo, string parentPath) => null;
            public string GetDtmInfoList() => null;

            public bool DeleteChild(string systemTag, string channelPath) => false;
            public string GetParentNodes(string systemTag) => null;
            public string GetXmlSchemaPath() => null;
            public bool LockDataSet(string systemTag) => true;
            public bool UnlockDataSet(string systemTag) => true;
            public bool SaveRequest(string systemTag) => true;
            public void OnApplicationClosed(string invokeId) { }
            public void OnErrorMessage(string systemTag, string errorMessage) { }
            public void OnFunctionChanged(string systemTag) { }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { }
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { }
            public void OnParameterChanged(string systemTag) { }
            public void OnPreparedToRelease(string systemTag) { }
            public void OnPreparedToReleaseCommunication(string systemTag) { }
            public void OnScanResponse(string invokeId, string response) { }
            public void OnStateChanged(string systemTag, string dtmState) { }
        }

        /// <summary>
        /// The frame's first step: the DTM gets its environment. The DTM is for the maker's developers only: outside
        /// their domain its information document offers no device type to create a new instance of.
        /// </summary>
        private static ProfibusCommunicationDtm CreateMaster()
        {
            var dtm = new ProfibusCommunicationDtm();
            // Environment answering true is asserted here, so every test starts from an accepted
            // environment under the tag Master.
            Assert.True(((IDtm)dtm).Environment("Master", new Frame()));
            return dtm;
        }

        [Fact]
        public void OutsideTheDevelopersDomainTheMasterOffersNoDeviceType()
        {
            var information = DTMInformationRoot.Parse(((IDtmInformation)CreateMaster()).GetInformation());
            // The first device-type list exists but holds no entries.
            Assert.Empty(information.DtmInfo.DtmDeviceTypes[0].fdt_DtmDeviceType);
        }

        [Fact]
        public void TheMasterWritesItsDatabaseWithBusParametersAndOneBlockPerSlaveInAddressOrder()
        {
            // Slave B is inserted before slave A, so the blocks' address order 2, 3 cannot simply
            // follow insertion order.
            var dtm = CreateMaster();
            // The slaves' settings as the master keeps them, by the slaves' system tags.
            dtm.DeviceSettings = new Dictionary<string, ProfibusDeviceSetting>
            {
                { "Slave B", new ProfibusDeviceSetting { DeviceId = 3, DeviceName = "Drive" } },
                { "Slave A", new ProfibusDeviceSetting { DeviceId = 2, DeviceName = "Valve island", IsActive = true } },
            };

            // Index 0 yields the database's file name and its bytes.
            Assert.True(dtm.GetConfigurationFile(0, out string name, out byte[] data));
            Assert.Equal("Config:\\User\\Common\\master.ldb", name);

            var ldb = BinarySerializerHelper.Deserialize<LdbFile>(data);
            // No bus parameter was set, so 1.5 MBd, master address 1 and data control time 30 are
            // the DTM's own values.
            Assert.Equal(BaudRate.BaudRate1M5Bd, ldb.SystemBlock.BusparameterBlock.BaudRate);
            Assert.Equal(1, ldb.SystemBlock.BusparameterBlock.MasterAddr);
            Assert.Equal(30, ldb.DPBlock.ParameterBlock.DataControlTime);
            var slaves = ldb.DPBlock.DpSlaveBlocks;
            Assert.Equal(new byte[] { 2, 3 }, slaves.Select(s => s.SlvHeader.SlaveAddress));
            // The slave name is padded to a fixed width, hence the TrimEnd.
            Assert.Equal("Valve island", slaves[0].SlvHeader.SlaveName.TrimEnd());
            // Valve island is the active slave and gets 0x80 in its control byte; Drive, with
            // IsActive left false, gets 0.
            Assert.Equal(0x80, slaves[0].SlvHeader.SlaveControl);
            Assert.Equal(0, slaves[1].SlvHeader.SlaveControl);
            Assert.NotNull(ldb.EndBlock);
        }

        [Fact]
        public void ABaudRateThatPROFIBUSDoesNotHaveIsRefused()
        {
            var dtm = CreateMaster();
            // The setter takes 5 without complaint; the refusal comes only when the database is
            // generated.
            dtm.Baudrate = 5;
            Assert.Throws<System.InvalidOperationException>(() => dtm.GetConfigurationFile(0, out _, out _));
        }
    }
}
