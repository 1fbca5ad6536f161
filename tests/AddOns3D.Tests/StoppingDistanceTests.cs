using System.Linq;
using Caliburn.Micro;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.StoppingDistance.CellDiagramIntegration;
using LanviTix.StoppingDistance.Service;
using Moq;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The stopping distance add-on (089) in the cell diagram: the stop simulation results stored
    /// at the robots of a cell. The calculation itself (StoppingDistanceService, which sets up the
    /// controller's stop motion simulation between the chosen start and end statements) cannot load
    /// under Mono: its message helper takes WPF's MessageBoxImage. It is followed through the code,
    /// and so is the nodes' delete action (it runs through the WPF dispatcher's Invoke).
    /// </summary>
    public class StoppingDistanceTests
    {
        [Fact]
        public void TheCellShowsTheStoredStopSimulationResultOfEachRobotThatHasOne()
        {
            var result = new Mock<IGeometryFeature>();
            result.SetupGet(f => f.Name).Returns(StoppingDistanceService.stopSimulationResultFeatureName);
            result.SetupGet(f => f.IsValid).Returns(true);
            var robot = Component("Robot1", result.Object);
            var conveyor = Component("Conveyor", null);
            var world = new Mock<IWorld>();
            world.SetupGet(w => w.Components).Returns(new[] { robot, conveyor });
            var application = new Mock<IApplication>();
            application.SetupGet(a => a.World).Returns(world.Object);
            IoC.GetInstance = (type, key) => type == typeof(IApplication) ? application.Object : null;

            var provider = new StoppingDistanceProvider();

            var folder = Assert.IsType<StopSimulationResultsRootNode>(provider.GetChildNodes(new Mock<ICellNode>().Object).Single());
            Assert.Equal("Stop simulation results", folder.Name);

            // Only the robot carries the result feature.
            var robotNode = Assert.IsType<StopSimulationComponentResultsNode>(provider.GetChildNodes(folder).Single());
            Assert.Same(robot, robotNode.Component);
            Assert.Equal("Stopping distance results of Robot1", robotNode.Name);
            var resultNode = Assert.IsType<StopSimulationFeatureResultsNode>(provider.GetChildNodes(robotNode).Single());
            Assert.Equal("Stop simulation result VC_StopSimulationResult", resultNode.Name);
        }

        private static ISimComponent Component(string name, IFeature stopSimulationResult)
        {
            var component = new Mock<ISimComponent>();
            component.SetupGet(c => c.Name).Returns(name);
            component.SetupGet(c => c.IsValid).Returns(true);
            component.As<IVisualObject>().SetupGet(c => c.IsValid).Returns(true);
            component.Setup(c => c.FindFeature(StoppingDistanceService.stopSimulationResultFeatureName)).Returns(stopSimulationResult);
            return component.Object;
        }
    }
}
