/*
 * Mirrors the KRL global arrays TOOL_DATA and BASE_DATA onto the simulated robot's tool and base
 * frames. The first interpreter created looks both arrays up in its global scope and subscribes to
 * their change events. Each changed element is converted to a frame and applied on the dispatcher
 * thread. Tools are set relative to their node's flange transformation, and bases relative to the
 * world or to an external positioner. A frame is written only when its rounded value differs, and
 * Dispose removes the subscriptions.
 */
using System;
using System.Collections.Concurrent;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;
using IFrame = BelneVel.KrlInterpreter.MotionExecution.IFrame;

namespace LanviTix.ProgrammingCore.Execution
{
    public class LanviTixSetToolBaseDataExtension : IKrlInterpreterExtension, IDisposable
    {
        private readonly IRobotController robotController;
        private readonly System.Windows.Threading.Dispatcher dispatcher;
        /// <summary>
        /// Set by the first OnInterpreterCreated call and never cleared, so later interpreters are
        /// ignored; Dispose unsubscribes only when it is true.
        /// </summary>
        private bool connected;
        private bool disposed;
        /// <summary>
        /// Null when the global scope has no such array, so no handler is attached and Dispose
        /// skips it.
        /// </summary>
        private IArray krlToolDataMemoryValue;
        private IArray krlBaseDataMemoryValue;

        public LanviTixSetToolBaseDataExtension(
            IRobotController robotController,
            System.Windows.Threading.Dispatcher dispatcher)
        {
            this.robotController = robotController;
            this.dispatcher = dispatcher;
            connected = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter)
        {
            // Only the first interpreter's global scope is hooked; any later interpreter returns
            // here without subscribing.
            if (connected)
            {
                return;
            }

            connected = true;
            var memoryScope = interpreter.MemoryManager.GetGlobalScope();
            Connect(memoryScope);
        }

        public void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            // Handlers are removed only on an explicit Dispose after connecting; disposed is set
            // in every case, so a second call does nothing.
            if (!disposed && disposing && connected)
            {
                if (krlToolDataMemoryValue != null)
                {
                    krlToolDataMemoryValue.ValueChanged -= OnKrlToolDataMemoryValueChanged;
                }

                if (krlBaseDataMemoryValue != null)
                {
                    krlBaseDataMemoryValue.ValueChanged -= OnKrlBaseDataMemoryValueChanged;
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Reads the six double members X, Y, Z, A, B and C of a KRL frame structure into a
        /// motion-execution frame.
        /// </summary>
        private static IFrame ToFrame(IStructure value)
        {
            return new BelneVel.KrlInterpreter.MotionExecution.Types.Frame
            {
                X = value.GetValue<double>("X"),
                Y = value.GetValue<double>("Y"),
                Z = value.GetValue<double>("Z"),
                A = value.GetValue<double>("A"),
                B = value.GetValue<double>("B"),
                C = value.GetValue<double>("C")
            };
        }

        private void Connect(IMemoryScope globalScope)
        {
            // A failed lookup leaves the field null, and the null checks below then skip
            // subscribing to that array.
            if (!globalScope.TryGetValue("TOOL_DATA", out krlToolDataMemoryValue))
            {
                krlToolDataMemoryValue = null;
            }

            if (!globalScope.TryGetValue("BASE_DATA", out krlBaseDataMemoryValue))
            {
                krlBaseDataMemoryValue = null;
            }

            if (krlToolDataMemoryValue != null)
            {
                krlToolDataMemoryValue.ValueChanged += OnKrlToolDataMemoryValueChanged;
            }

            if (krlBaseDataMemoryValue != null)
            {
                krlBaseDataMemoryValue.ValueChanged += OnKrlBaseDataMemoryValueChanged;
            }
        }

        private void OnKrlToolDataMemoryValueChanged(object sender, ArrayChangedEventArgs e)
        {
            foreach (var change in e.Changes)
            {
                // Only the first index is used, and KRL arrays are 1-based while Tools is 0-based:
                // a change to TOOL_DATA[3] updates Tools[2].
                var index = change.Indices[0];
                var robotTool = robotController.Tools[index - 1];
                var frame = ToFrame(krlToolDataMemoryValue.GetValue<IStructure>(index));
                // Dispatcher.Invoke is synchronous, so the thread raising the change waits until
                // the tool is applied.
                dispatcher.Invoke(() => SetTool(robotTool, frame));
            }
        }

        private void OnKrlBaseDataMemoryValueChanged(object sender, ArrayChangedEventArgs e)
        {
            foreach (var change in e.Changes)
            {
                // Same 1-based mapping as for tools: BASE_DATA[1] maps to Bases[0].
                var index = change.Indices[0];
                var robotBase = robotController.Bases[index - 1];
                var frame = ToFrame(krlBaseDataMemoryValue.GetValue<IStructure>(index));
                dispatcher.Invoke(() => SetBase(robotBase, frame));
            }
        }

        private void SetTool(IRobotFrame robotTool, IFrame frame)
        {
            // The KRL tool frame is given in the robot flange. Left-multiplying by the inverse of
            // the tool node's transformation in the flange converts it into the tool's reference
            // coordinates.
            var transformationInRobotFlange = robotTool.Node.TransformationInRobotFlange(robotController);
            var transformationInFlange =
                transformationInRobotFlange.Inverse() * frame.ToMatrix();

            var desiredTransformationInRobotFlange = transformationInFlange.ToKrlFrame();
            var currentTransformationInRobotFlange =
                robotTool.TransformationInReference.ToKrlFrame();

            // Both sides are rounded to 8 decimals and compared with a 1e-8 tolerance. Assignment
            // is skipped when the value is effectively unchanged, for example when the array holds
            // the frame the tool already has.
            if (!desiredTransformationInRobotFlange
                .Round(8)
                .IsEqual(currentTransformationInRobotFlange.Round(8), 1e-8))
            {
                robotTool.TransformationInReference = transformationInFlange;
            }
        }

        private void SetBase(IRobotFrame robotBase, IFrame frame)
        {
            // Bases on the robot's own positioner are left unchanged. Bases on another external
            // kinematic are set relative to it, and all others are set in world coordinates.
            if (robotBase.IsAttachedToKinematic(out var externalController))
            {
                if (externalController.IsRobotPositioner(robotController))
                {
                    return;
                }

                AssignPositionerTransformation(robotBase, externalController, frame);
            }
            else
            {
                AssignWorldTransformation(robotBase, frame);
            }
        }

        private void AssignWorldTransformation(IRobotFrame robotFrame, IFrame baseFrame)
        {
            // The KRL base frame is converted into simulation-world coordinates through the robot
            // controller and compared with the current world transformation.
            var transformationInSimWorld = baseFrame.ToMatrix().ToSimWorld(robotController);
            var desiredTransformationInWorld = transformationInSimWorld.ToKrlFrame();
            var currentTransformationInWorld = robotFrame.TransformationInWorld.ToKrlFrame();

            if (!desiredTransformationInWorld
                .Round(8)
                .IsEqual(currentTransformationInWorld.Round(8), 1e-8))
            {
                robotFrame.TransformationInWorld = transformationInSimWorld;
            }
        }

        private void AssignPositionerTransformation(
            IRobotFrame robotFrame,
            IServoController externalController,
            IFrame baseFrame)
        {
            // The base frame is expressed relative to the external controller by left-multiplying
            // with the inverse of the base node's transformation in that controller. The result
            // then becomes the frame's reference transformation.
            var transformationInExternalController =
                robotFrame.Node.TransformationIn(externalController).Inverse() *
                baseFrame.ToMatrix();

            var desiredTransformationInExternalController = transformationInExternalController.ToKrlFrame();
            var currentTransformationInRobotFlange =
                robotFrame.TransformationInReference.ToKrlFrame();

            if (!desiredTransformationInExternalController
                .Round(8)
                .IsEqual(currentTransformationInRobotFlange.Round(8), 1e-8))
            {
                robotFrame.TransformationInReference = transformationInExternalController;
            }
        }
    }
}
