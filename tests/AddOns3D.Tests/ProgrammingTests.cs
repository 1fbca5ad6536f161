using System.Threading;
using LanviTix.Programming.Simulation.Extensions;
using LanviTix.ProgrammingCore.Simulation;
using Moq;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 011's checks at simulation start: the controller version check passes over a controller
    /// that has a firmware version but no RRS robot controller.
    /// </summary>
    public class ProgrammingTests
    {
        [Fact]
        public void AControllerWithAFirmwareVersionButNoRrsControllerDoesNotStopTheSimulationStart()
        {
            var version = new Mock<IProperty>();
            version.SetupGet(p => p.Value).Returns("8.6.3");
            var component = new Mock<ISimComponent>();
            component.Setup(c => c.GetProperty("Controller::Firmware Version")).Returns(version.Object);
            var controller = new Mock<ISimulationController>();
            controller.SetupGet(c => c.Component).Returns(component.Object);
            var extension = new VerifyControllerVersionSimulationExtension(new Mock<IMessageService>().Object);

            extension.OnSimulationInitialized(new[] { controller.Object }, null, CancellationToken.None);
        }
    }
}
