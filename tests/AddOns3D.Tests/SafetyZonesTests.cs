using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles;
using Moq;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The safety configuration UI's zone rule (049) for one axis of a controller's safety configuration: the working
    /// zones that stop the robot at their boundaries must overlap, the robot may move only where they all overlap, and a
    /// protected zone lying in that window cuts it.
    /// </summary>
    public class SafetyZonesTests
    {
        private const string Controller = "/Cell/KRC1";

        private static readonly Dictionary<uint, (bool Protected, double Min, double Max)> Spaces = new Dictionary<uint, (bool, double, double)>();

        private static IEnumerable<OperationAreaSegmentViewModel> OperationAreasOfAxis1()
        {
            var ranges = new Mock<IRangeMonitoringAppServiceOptionProxy>();
            ranges.Setup(r => r.GetIsAxisMonitored(1, It.IsAny<uint>(), Controller)).Returns(true);
            ranges.Setup(r => r.GetAxisRangeDto(1, It.IsAny<uint>(), Controller)).Returns((uint axis, uint space, string id) =>
                Mock.Of<IAxisRangeDto>(d => d.AxisId == axis
                    && d.LowerBound == Mock.Of<IValueObject<double>>(v => v.Value == Spaces[space].Min)
                    && d.UpperBound == Mock.Of<IValueObject<double>>(v => v.Value == Spaces[space].Max)));
            var spaces = new Mock<ISpaceMonitoringAppServiceOptionProxy>();
            spaces.Setup(s => s.GetSpaceStoppingDto(It.IsAny<uint>(), Controller)).Returns((uint space, string id) =>
                Mock.Of<ISafetySpaceStoppingDto>(d => d.SpaceNumber == space && d.StopAtBoundaries));
            var getInstance = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IRangeMonitoringAppServiceOptionProxy) ? ranges.Object
                : type == typeof(ISpaceMonitoringAppServiceOptionProxy) ? (object)spaces.Object : null;
            try
            {
                var dtos = Spaces.Select(s => Mock.Of<ISafetySpaceDto>(d => d.SpaceNumber == s.Key && d.IsProtectedSpace == s.Value.Protected));
                return OperationAreaSegmentViewModelFactory.Create(dtos, 1, Controller, -185, 185).ToList();
            }
            finally
            {
                IoC.GetInstance = getInstance;
            }
        }

        [Fact]
        public void WorkingZonesThatDoNotOverlapLeaveTheAxisNoOperationArea()
        {
            Spaces.Clear();
            Spaces[1] = (false, -90, 120);
            Spaces[2] = (false, -50, 170);
            Spaces[3] = (true, 0, 30);

            // The window is where both working zones overlap, [-50, 120]; the protected zone cuts it in two.
            var areas = OperationAreasOfAxis1().Select(a => (a.LowerBound, a.UpperBound)).ToList();
            Assert.Equal(new[] { (-50.0, 0.0), (30.0, 120.0) }, areas);

            // Working zone 2 moved so it no longer overlaps zone 1: no position of the axis is allowed.
            Spaces[2] = (false, 130, 170);
            Assert.Empty(OperationAreasOfAxis1());
        }

        [Fact]
        public void ProtectedZonesThatOverlapInAChainCutTheWindowOnce()
        {
            Spaces.Clear();
            Spaces[1] = (false, -50, 120);
            Spaces[2] = (true, 0, 10);
            Spaces[3] = (true, 5, 20);
            Spaces[4] = (true, 15, 30);

            var areas = OperationAreasOfAxis1().Select(a => (a.LowerBound, a.UpperBound)).ToList();
            Assert.Equal(new[] { (-50.0, 0.0), (30.0, 120.0) }, areas);
        }
    }
}
