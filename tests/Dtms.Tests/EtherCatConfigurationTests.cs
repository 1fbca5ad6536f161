using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.Configuration;
using BelneVel.Dtms.EtherCat.DeviceModel;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// The EtherCAT DTM's configuration file and the connection rules it holds.
    /// </summary>
    public class EtherCatConfigurationTests
    {
        /// <summary>
        /// A device type written as an empty element keeps no keys, and the device type after it is still read
        /// with its own definition.
        /// </summary>
        [Fact]
        public void AnEmptyDeviceTypeDoesNotTakeTheNextOne()
        {
            const string Xml = "<configuration><EtherCatDeviceTypes>"
                + "<EtherCatDeviceType Type=\"Empty\" />"
                + "<EtherCatDeviceType Type=\"Coupler\"><EtherCatDeviceTypeDefinition VendorId=\"1\" ProductCode=\"2\" /></EtherCatDeviceType>"
                + "</EtherCatDeviceTypes></configuration>";

            var root = new MemoryStream(Encoding.UTF8.GetBytes(Xml)).Read<ConfigurationRoot>();

            Assert.Equal(2, root.DeviceTypes.Length);
            Assert.Empty(root.DeviceTypes[0].DeviceKeys);
            Assert.Equal("Coupler", root.DeviceTypes[1].Name);
            Assert.Contains(new VendorProductKey(1, 2), root.DeviceTypes[1].DeviceKeys);
        }

        /// <summary>
        /// A source condition with a count term and the NoPortConflicts flag holds when the count matches.
        /// </summary>
        [Fact]
        public void AConditionWithNoPortConflictsHoldsWhenTheCountMatches()
        {
            var handler = new ConnectionConditionHandler("Coupler=2; NoPortConflicts");

            Assert.True(handler.ConditionsFulfilled(new List<string> { "Coupler=2" }, null, null, null));
        }
    }
}
