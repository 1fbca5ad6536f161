/*
 * Checks two things: the operation areas the axis rule derives from a controller's safety spaces,
 * and a Cartesian space template applied from the cell to the controller. The rule tests fill the
 * static Spaces table, and mocked range and space proxies read it during
 * OperationAreaSegmentViewModelFactory.Create. The template test builds fakes for the robot, its
 * base frame, a template block and its component, then records the origin and orientation set on
 * space 1. Both paths get their proxies through Caliburn's IoC.GetInstance, which is swapped only
 * around the call and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.InfrastructureServices;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles;
using Moq;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The safety configuration UI's zone rule (049) for one axis of a controller's safety configuration: the working
    /// zones that stop the robot at their boundaries must overlap, the robot may move only where they all overlap, and a
    /// protected zone lying in that window cuts it. A template of Cartesian spaces placed in the cell (139) is imported
    /// into the controller's spaces in the robot's coordinates.
    /// </summary>
    public class SafetyZonesTests
    {
        /// <summary>
        /// Every mock setup matches only this controller id, so a call with another id gets the
        /// mock's default answer.
        /// </summary>
        private const string Controller = "/Cell/KRC1";

        /// <summary>
        /// Space number to protected flag and axis-1 bounds. The mocks read it at call time, so
        /// changing an entry changes the next call's result; each test clears it first.
        /// </summary>
        private static readonly Dictionary<uint, (bool Protected, double Min, double Max)> Spaces = new Dictionary<uint, (bool, double, double)>();

        /// <summary>
        /// The proxies are built anew on each call; the factory reads them through IoC.GetInstance,
        /// and the axis limits passed in are -185 to 185.
        /// </summary>
        private static IEnumerable<OperationAreaSegmentViewModel> OperationAreasOfAxis1()
        {
            var ranges = new Mock<IRangeMonitoringAppServiceOptionProxy>();
            ranges.Setup(r => r.GetIsAxisMonitored(1, It.IsAny<uint>(), Controller)).Returns(true);
            // Bounds come from Spaces[space] when the dto is asked for, so a space number not in
            // the table throws KeyNotFoundException.
            ranges.Setup(r => r.GetAxisRangeDto(1, It.IsAny<uint>(), Controller)).Returns((uint axis, uint space, string id) =>
                Mock.Of<IAxisRangeDto>(d => d.AxisId == axis
                    && d.LowerBound == Mock.Of<IValueObject<double>>(v => v.Value == Spaces[space].Min)
                    && d.UpperBound == Mock.Of<IValueObject<double>>(v => v.Value == Spaces[space].Max)));
            var spaces = new Mock<ISpaceMonitoringAppServiceOptionProxy>();
            // Every space stops at its boundaries, so each space not marked protected counts as a
            // working zone.
            spaces.Setup(s => s.GetSpaceStoppingDto(It.IsAny<uint>(), Controller)).Returns((uint space, string id) =>
                Mock.Of<ISafetySpaceStoppingDto>(d => d.SpaceNumber == space && d.StopAtBoundaries));
            var getInstance = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IRangeMonitoringAppServiceOptionProxy) ? ranges.Object
                : type == typeof(ISpaceMonitoringAppServiceOptionProxy) ? (object)spaces.Object : null;
            try
            {
                var dtos = Spaces.Select(s => Mock.Of<ISafetySpaceDto>(d => d.SpaceNumber == s.Key && d.IsProtectedSpace == s.Value.Protected));
                // ToList runs the lazy dto query and the factory while the swapped resolver is in
                // place, before finally restores it.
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
            // Working zones [-90, 120] and [-50, 170] and protected zone [0, 30].
            Spaces[1] = (false, -90, 120);
            Spaces[2] = (false, -50, 170);
            Spaces[3] = (true, 0, 30);

            // The window is where both working zones overlap, [-50, 120]; the protected zone cuts it in two.
            var areas = OperationAreasOfAxis1().Select(a => (a.LowerBound, a.UpperBound)).ToList();
            // The overlap [-50, 120] minus [0, 30] leaves [-50, 0] and [30, 120].
            Assert.Equal(new[] { (-50.0, 0.0), (30.0, 120.0) }, areas);

            // Working zone 2 moved so it no longer overlaps zone 1: no position of the axis is allowed.
            Spaces[2] = (false, 130, 170);
            // Zone 1 ends at 120 and zone 2 now starts at 130: the overlap is empty, so no area at
            // all.
            Assert.Empty(OperationAreasOfAxis1());
        }

        [Fact]
        public void ProtectedZonesThatOverlapInAChainCutTheWindowOnce()
        {
            Spaces.Clear();
            Spaces[1] = (false, -50, 120);
            // [0, 10], [5, 20] and [15, 30] overlap one after another and cut the window as a
            // single [0, 30], giving the same two pieces as the first test.
            Spaces[2] = (true, 0, 10);
            Spaces[3] = (true, 5, 20);
            Spaces[4] = (true, 15, 30);

            var areas = OperationAreasOfAxis1().Select(a => (a.LowerBound, a.UpperBound)).ToList();
            Assert.Equal(new[] { (-50.0, 0.0), (30.0, 120.0) }, areas);
        }

        /// <summary>
        /// A robot whose base stands turned about two axes (W 90, R 90) in the cell, and a template space placed in the
        /// cell at (200, 100, 300), turned by 30 degrees about Z, in the robot's coordinates: applying the template gives
        /// the controller's first free space that origin and orientation (A 30, B 0, C 0).
        /// </summary>
        [Fact]
        public void AnAppliedSpaceTemplateTakesItsPlaceInTheRobotsCoordinates()
        {
            // The robot base sits at (1000, 500, 0), turned W 90 and R 90.
            Matrix robotBase = Frame(new Vector3(1000, 500, 0), new Vector3(90, 0, 90));
            Matrix spaceInRobot = Frame(new Vector3(200, 100, 300), new Vector3(0, 0, 30));
            // The world node gives the robot base; the template node gives base times space, so
            // mapping back into the robot's frame must give spaceInRobot again.
            ISimNode worldNode = HostFake<ISimNode>.Create(new Dictionary<string, Func<object[], object>> { ["get_TransformationInWorld"] = a => robotBase });
            IRobotController robotController = HostFake<IRobotController>.Create(new Dictionary<string, Func<object[], object>> { ["get_RobotWorldNode"] = a => worldNode });
            IRobot robot = HostFake<IRobot>.Create(new Dictionary<string, Func<object[], object>> { ["get_RobotController"] = a => robotController });
            var tracker = new Mock<IKinematicTracker>();
            tracker.Setup(t => t.GetCurrentRobot(Controller)).Returns(robot);

            // Declared before the template node so its lambda can compare the feature it is asked
            // about with the block, which is assigned further down before any call.
            IBlockFeature block = null;
            ISimNode templateNode = HostFake<ISimNode>.Create(new Dictionary<string, Func<object[], object>>
            {
                ["GetFeatureTransformationInWorld"] = a => a[0] == block ? robotBase * spaceInRobot : null,
            });
            // The sizes are strings; the verify expects them as the maximum point 400, 500, 600.
            var blockProperties = new Dictionary<string, IProperty>
            {
                ["IsCartesianSafetySpace"] = Property(true),
                ["Length"] = Property("400"),
                ["Width"] = Property("500"),
                ["Height"] = Property("600"),
            };
            block = HostFake<IBlockFeature>.Create(new Dictionary<string, Func<object[], object>>
            {
                ["GetProperty"] = a => blockProperties[(string)a[0]],
                ["get_NodeInstances"] = a => new List<ISimNode> { templateNode },
            });
            // The component exposes this flag as ContainsSafetySpaceData and returns null for
            // every other property name.
            IProperty marker = Property(false);
            ISimComponent component = HostFake<ISimComponent>.Create(new Dictionary<string, Func<object[], object>>
            {
                ["get_Name"] = a => "Fence",
                ["get_Features"] = a => new IFeature[] { block },
                ["GetProperty"] = a => (string)a[0] == "ContainsSafetySpaceData" ? marker : null,
            });

            var spaces = new Mock<ISpaceMonitoringAppServiceOptionProxy>();
            spaces.Setup(s => s.EvaluateOption(Controller)).Returns(true);
            // Sixteen spaces, all inactive and none active, so the first free space is number 1;
            // the capturing setups match only space 1.
            spaces.Setup(s => s.GetSpaceDtos(Controller)).Returns(Enumerable.Range(1, 16)
                .Select(n => Mock.Of<ISafetySpaceDto>(d => d.SpaceNumber == (uint)n && d.Activation == SpaceActivation.Inactive)).ToList());
            spaces.Setup(s => s.GetActiveSpaceDtos(Controller)).Returns(new ISafetySpaceDto[0]);
            var cartesian = new Mock<ISpaceMonitoringCartesianAppServiceOptionProxy>();
            cartesian.Setup(s => s.EvaluateOption(Controller)).Returns(true);
            double[] origin = null;
            double[] orientation = null;
            cartesian.Setup(s => s.SetOriginPosition(It.IsAny<double>(), It.IsAny<double>(), It.IsAny<double>(), 1, Controller))
                .Callback<double, double, double, uint, string>((x, y, z, n, id) => origin = new[] { x, y, z });
            cartesian.Setup(s => s.SetOriginOrientation(It.IsAny<double>(), It.IsAny<double>(), It.IsAny<double>(), 1, Controller))
                .Callback<double, double, double, uint, string>((a, b, c, n, id) => orientation = new[] { a, b, c });
            var positions = new RobotPositionProvider(tracker.Object);
            // The previous resolver is kept and restored in finally, as in OperationAreasOfAxis1.
            var getInstance = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(ISpaceMonitoringAppServiceOptionProxy) ? spaces.Object
                : type == typeof(ISpaceMonitoringCartesianAppServiceOptionProxy) ? cartesian.Object
                : type == typeof(IRobotPositionProvider) ? (object)positions : null;
            try
            {
                component.WrapSpaceContainer().ApplyTo(Controller);
            }
            finally
            {
                IoC.GetInstance = getInstance;
            }

            // Rounded to six decimals because the matrix product and its inverse leave tiny
            // floating errors.
            Assert.Equal(new[] { 200.0, 100.0, 300.0 }, origin.Select(v => Math.Round(v, 6)));
            Assert.Equal(new[] { 30.0, 0.0, 0.0 }, orientation.Select(v => Math.Round(v, 6)));
            cartesian.Verify(s => s.SetMaximumPoint(400, 500, 600, 1, Controller));
            spaces.Verify(s => s.SetSpaceName("Fence", 1, Controller));
        }

        /// <summary>
        /// The orientation is set from W, P, R angles first, then the position.
        /// </summary>
        private static Matrix Frame(Vector3 position, Vector3 wpr)
        {
            var frame = new Matrix();
            frame.SetWPR(wpr);
            frame.SetP(position);
            return frame;
        }

        /// <summary>
        /// The getter reads the captured value and the setter overwrites it, so a later read sees
        /// the write; a visibility change is accepted and ignored.
        /// </summary>
        private static IProperty Property(object value)
        {
            return HostFake<IProperty>.Create(new Dictionary<string, Func<object[], object>>
            {
                ["get_Value"] = a => value,
                ["set_Value"] = a => { value = a[0]; return null; },
                ["set_IsVisible"] = a => null,
            });
        }
    }
}
