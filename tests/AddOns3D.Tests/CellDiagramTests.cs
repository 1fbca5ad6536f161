/*
 * Exercises the cell diagram's lookups on an IApplication mock whose world lists hand-built
 * component mocks. It also checks a diagram node's category and a bitmap round trip. Each
 * component carries an optional WoVDeviceControllerSystemPath property naming its controller, one
 * behaviour of a chosen type and, optionally, a robot from GetRobot. The tests fix which component
 * each controller path finds, the order of SimComponents, the empty-string and world-less cases,
 * and that a missing or null Category reads as Unknown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanviTix.CellDiagram.Extension;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.UI.Common.Image;
using Moq;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 168's lookups of a cell with two controllers (each with its robot) and a sensor component,
    /// as the cell diagram's controller nodes ask for them. The tree view itself waits for 080.
    /// </summary>
    public class CellDiagramTests
    {
        [Fact]
        public void EachControllerOfATwoControllerCellFindsItsOwnRobot()
        {
            var robot1 = Component("Robot1", "Cell/KRC1", withRobot: true, BehaviorType.CylinderSensor);
            var robot2 = Component("Robot2", "Cell/KRC2", withRobot: true, BehaviorType.CylinderSensor);
            // The conveyor has no controller path and no robot, so neither controller finds it,
            // yet it is still listed as a sensor component.
            var sensor = Component("Conveyor", null, withRobot: false, BehaviorType.LengthSensor);
            var application = Application(robot1, robot2, sensor);

            Assert.Same(robot1, application.GetSimRobotComponent("Cell/KRC1"));
            Assert.Same(robot2, application.GetSimRobotComponent("Cell/KRC2"));
            // Only robot2 comes back for Cell/KRC2. The path-less sensor is not attached to any
            // controller.
            Assert.Equal(new[] { robot2 }, application.GetSimComponents("Cell/KRC2"));

            // Robots come first, then the sensor components that are no robots.
            Assert.Equal(new[] { robot1, robot2, sensor }, application.SimComponents().ToArray());

            // An empty controller identification matches no component, not even one without a path.
            Assert.Null(application.GetSimRobotComponent(string.Empty));
            Assert.Empty(application.GetSimComponents(string.Empty));
        }

        [Fact]
        public void ARobotWithoutCylinderSensorIsNoSimRobotAndAWorldlessApplicationHasNoComponents()
        {
            // With MotionController instead of CylinderSensor, the robot drops out of SimRobots.
            // GetSimRobotComponent still finds it by controller path, so that lookup does not
            // depend on the behaviour type.
            var robot = Component("Robot1", "Cell/KRC1", withRobot: true, BehaviorType.MotionController);
            var application = Application(robot);

            Assert.Empty(application.SimRobots());
            Assert.Same(robot, application.GetSimRobotComponent("Cell/KRC1"));

            // A bare IApplication mock returns null for World, and both lookups then return null
            // rather than an empty result.
            var empty = new Mock<IApplication>();
            Assert.Null(empty.Object.GetSimComponents("Cell/KRC1"));
            Assert.Null(empty.Object.GetSimRobotComponent("Cell/KRC1"));
        }

        [Fact]
        public void NodeCategoryComesFromTheComponentOrIsUnknown()
        {
            var component = new Mock<ISimComponent>();
            // PropertyNamesAndValues supplies name-value tuples, and the node's category comes
            // from the value under Category.
            component.SetupGet(c => c.PropertyNamesAndValues).Returns(new[] { Tuple.Create("Category", (object)"Conveyors") });

            Assert.Equal("Conveyors", new TestNode(component.Object).Category);
            // A node built without a visual object reports Unknown.
            Assert.Equal("Unknown", new TestNode(null).Category);
        }

        [Fact]
        public void NodeCategoryIsUnknownWhenTheComponentsCategoryIsEmpty()
        {
            var component = new Mock<ISimComponent>();
            // A Category entry whose value is null falls back to Unknown, the same as having no
            // component at all.
            component.SetupGet(c => c.PropertyNamesAndValues).Returns(new[] { Tuple.Create("Category", (object)null) });

            Assert.Equal("Unknown", new TestNode(component.Object).Category);
        }

        [Fact]
        public void IndexedBitmapWithCoreHeaderIsSavedWithItsPalette()
        {
            var data = new byte[]
            {
                0x42, 0x4D, 0x24, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x20, 0x00, 0x00, 0x00, // file header
                0x0C, 0x00, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x01, 0x00, 0x01, 0x00,             // core header, 1x1, 1 bit
                0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF,                                                 // palette: black, white
                0x80, 0x00, 0x00, 0x00                                                              // the pixel is white
            };
            var bitmap = new SimpleBitmap(data);

            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream);
                // The saved stream must equal the input byte for byte, so the headers, palette and
                // pixel data all survive the round trip.
                Assert.Equal(data, stream.ToArray());
            }
        }

        /// <summary>
        /// World.Components returns the array as given, so the world's component order is the
        /// argument order.
        /// </summary>
        private static IApplication Application(params ISimComponent[] components)
        {
            var world = new Mock<IWorld>();
            world.SetupGet(w => w.Components).Returns(components);
            var application = new Mock<IApplication>();
            application.SetupGet(a => a.World).Returns(world.Object);
            return application.Object;
        }

        /// <summary>
        /// Each component gets a VCID of its name plus -id, and a property list that holds the
        /// controller path only when one is given. It has exactly one behaviour of the given type.
        /// When withRobot is set, GetRobot returns a robot with a controller mock; otherwise
        /// GetRobot is left without a setup.
        /// </summary>
        private static ISimComponent Component(string name, string controllerPath, bool withRobot, BehaviorType behaviorType)
        {
            var component = new Mock<ISimComponent>();
            component.SetupGet(c => c.Name).Returns(name);
            component.SetupGet(c => c.VCID).Returns(name + "-id");

            var properties = new List<IProperty>();
            if (controllerPath != null)
            {
                var property = new Mock<IProperty>();
                property.SetupGet(p => p.Name).Returns("WoVDeviceControllerSystemPath");
                property.SetupGet(p => p.Value).Returns(controllerPath);
                properties.Add(property.Object);
            }

            component.SetupGet(c => c.Properties).Returns(properties);

            var behavior = new Mock<IBehavior>();
            behavior.SetupGet(b => b.Type).Returns(behaviorType);
            component.SetupGet(c => c.Behaviors).Returns(new[] { behavior.Object });

            if (withRobot)
            {
                var robot = new Mock<IRobot>();
                robot.SetupGet(r => r.RobotController).Returns(new Mock<IRobotController>().Object);
                component.Setup(c => c.GetRobot()).Returns(robot.Object);
            }

            return component.Object;
        }

        /// <summary>
        /// A concrete NodeBase for the tests, whose constructor sets VisualObject, from which
        /// Category is read.
        /// </summary>
        private sealed class TestNode : NodeBase
        {
            public TestNode(IVisualObject visualObject)
            {
                VisualObject = visualObject;
            }
        }
    }
}
