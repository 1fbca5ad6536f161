/*
 * Runs the positioner approach's OnStart on three-position paths built from mocks and checks the
 * one message it appends before stopping. The constructor points Caliburn's static IoC.GetInstance
 * at a mocked IMessageService, and that mock's AppendMessage callback records each text in the
 * messages list. Every service type other than IMessageService resolves to null. Because the hook
 * is static, each test instance replaces it again before its call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Moq;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.AxisOptimisation.AimUp;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// Axis optimisation (141) through its entry class: the positioner approach checks the path
    /// before it turns any joint and tells the host's message window why it stops.
    /// </summary>
    public class AimUpTests
    {
        /// <summary>
        /// Filled by the mocked message service. The level argument is dropped, so the assertions
        /// compare texts only, and the whole list must match, with no extra messages before or
        /// after.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public AimUpTests()
        {
            var messageService = new Mock<IMessageService>();
            messageService.Setup(s => s.AppendMessage(It.IsAny<string>(), It.IsAny<MessageLevel>()))
                .Callback<string, MessageLevel>((m, l) => this.messages.Add(m));
            IoC.GetInstance = (type, key) => type == typeof(IMessageService) ? messageService.Object : null;
        }

        [Fact]
        public void PathOfThreePositionsWithoutBaseIsRefusedWithBaseMustNotBeNull()
        {
            var path = ThreePositionPath(null, null, null);

            // All three bases are null here. The call goes to a fresh
            // PositioerApproachImplementation rather than AimUp.Instance, with the same PlusZ axis
            // and 0 as the other tests.
            new PositioerApproachImplementation().OnStart(path, ApproachAxis.PlusZ, 0);

            Assert.Equal(new[] { "The base of the statements must not be null." }, this.messages);
        }

        [Fact]
        public void PathWithTwoBasesIsRefused()
        {
            // The first two frames are separate mocks that share the name Base1, and the third is
            // named Base2. Only the message about mixed bases may be appended.
            var path = ThreePositionPath(Frame("Base1"), Frame("Base1"), Frame("Base2"));

            AimUp.Instance.OnStart(path, ApproachAxis.PlusZ, 0);

            Assert.Equal(new[] { "Make sure all statements are using the same base." }, this.messages);
        }

        [Fact]
        public void PathOnABaseWithoutPositionerReportsNoExternalJoints()
        {
            // The node mock has no setups. The controller from ThreePositionPath has an empty
            // ExternalJoints list, so with one shared base the path gets as far as the external
            // joint check.
            var node = new Mock<ISimNode>();
            var baseFrame = Frame("Base1", node.Object);
            var path = ThreePositionPath(baseFrame, baseFrame, baseFrame);

            AimUp.Instance.OnStart(path, ApproachAxis.PlusZ, 0);

            Assert.Equal(new[] { "No external joints are connected." }, this.messages);
        }

        /// <summary>
        /// A frame mock that answers only Name, Node and a default-constructed Matrix as
        /// TransformationInReference. Node stays null unless one is passed.
        /// </summary>
        private static IRobotFrame Frame(string name, ISimNode node = null)
        {
            var frame = new Mock<IRobotFrame>();
            frame.SetupGet(f => f.Name).Returns(name);
            frame.SetupGet(f => f.Node).Returns(node);
            frame.SetupGet(f => f.TransformationInReference).Returns(new Matrix());
            return frame.Object;
        }

        /// <summary>
        /// Makes one PathStatement per base, named P1, P2, P3 for indices 0 to 2. Every position
        /// shares one controller mock with no external joints and reports external joint values {0,
        /// 0}.
        /// </summary>
        private static IList<IPositionStatement> ThreePositionPath(params IRobotFrame[] bases)
        {
            var controller = new Mock<IRobotController>();
            controller.SetupGet(c => c.ExternalJoints).Returns(new List<IJoint>());
            return bases.Select((b, i) =>
            {
                var position = new Mock<IPositionFrame>();
                position.SetupGet(p => p.Controller).Returns(controller.Object);
                position.SetupGet(p => p.ExternalJointValues).Returns(new double[] { 0, 0 });
                var statement = new PathStatement { Name = "P" + (i + 1), Base = b };
                statement.AddPositionFromProgram(position.Object);
                return (IPositionStatement)statement;
            }).ToList();
        }

        /// <summary>
        /// Gives the tests a concrete CustomPositionStatementBase to create with a Name and a Base.
        /// </summary>
        private class PathStatement : CustomPositionStatementBase
        {
        }
    }
}
