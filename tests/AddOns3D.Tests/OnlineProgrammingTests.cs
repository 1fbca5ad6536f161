using System;
using LanviTix.Programming.Online;
using LanviTix.Programming.Online.Connection;
using LanviTix.Programming.Online.Connection.ServiceHost;
using LanviTix.Programming.Online.Connection.VRC;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 198's way to the virtual controller: the connector factory asks 198's Rrs2 export for the VRC
    /// manager through 035's wrapper. The VRC itself (the controller's native software) is not here,
    /// so the manager cannot be opened: the factory reports that no VRC connection can be made, and
    /// the run and its breakpoint are shown on the KRL controller (046/118, DebuggingTests).
    /// </summary>
    public class OnlineProgrammingTests
    {
        [Fact]
        public void VirtualControllerIsNotReachableWithoutTheControllerSoftware()
        {
            var factory = new ConnectorFactory(null, new FacadeFactory(new CredentialProvider(null)), new Rrs2());

            var error = Assert.Throws<ControllerSimulationException>(() => factory.CreateVrc("127.0.0.1"));
            Assert.Contains("127.0.0.1", error.Message);
            Assert.ThrowsAny<DllNotFoundException>(() => new Rrs2().GetManager("127.0.0.1"));
        }
    }
}
