/*
 * Mirrors a KRL controller's live state onto a simulated robot. When the controller is
 * initialized, it records the world and reference transforms of every simulated base and tool and
 * subscribes to position changes. In FoldBack online mode it also watches BASE_DATA[] and
 * TOOL_DATA[]. Each position change is queued to the UI dispatcher, which sets robot and external
 * joints and then requests a render and a simulation update. Changed base or tool data is turned
 * into frames and applied by index, but only where the new transform differs after rounding. When
 * the controller is disposed, the recorded transforms are restored and the handlers are removed.
 */
using Landalia.Logging;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Memory;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.Atoms.Kinematic;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.Programming.Online.Commands;
using LanviTix.Programming.Online.Connection.ServiceHost;

using TelveVo.Create3D;
using Point = TelveVo.Create3D.Vector3;
using Matrix = TelveVo.Create3D.Matrix;
using JointValues = BelneVel.KrlController.Core.JointValues;
using ComplexType = BelneVel.Contracts.DataAccess.ComplexType;
using ArrayIndicesResolver = BelneVel.KrlController.Memory.ArrayIndicesResolver;

using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Linq;

namespace LanviTix.Programming.Online.KrlController.Extensions
{
    internal sealed class SimulationPositionExtension : IKrlControllerExtension
    {
        private readonly IApplication application;
        private readonly Dispatcher dispatcher;
        /// <summary>
        /// These four lists are filled by SaveCurrentToolsAndBases in the order of
        /// RobotController.Bases and Tools. ResetToolsAndBases writes entry i back to base or tool
        /// i.
        /// </summary>
        private readonly List<Matrix> initialBaseReferenceList = new List<Matrix>();
        private readonly List<Matrix> initialBaseWorldList = new List<Matrix>();
        private readonly List<Matrix> initialToolReferenceList = new List<Matrix>();
        private readonly List<Matrix> initialToolWorldList = new List<Matrix>();
        private readonly IKrlRobotExecutor executor;
        private readonly IMessageService messageService;
        private readonly PropertyMonitor propertyMonitor;
        private readonly IRenderService renderService;
        private readonly IRobotWrapper robot;
        private bool disposed;
        private IPositionData positionData;
        /// <summary>
        /// Both monitors are set only in FoldBack mode. While they stay null, OnControllerDisposing
        /// skips both the restore and the unsubscription.
        /// </summary>
        private IVariableMonitor registerMonitorBaseData;
        private IVariableMonitor registerMonitorToolData;

        public SimulationPositionExtension(ISimComponent component, IRenderService renderService, IApplication application,
            IMessageService messageService)
        {
            if (component == null) throw new ArgumentNullException("component");

            this.renderService = renderService ?? throw new ArgumentNullException("renderService");
            this.application = application ?? throw new ArgumentNullException("application");
            this.messageService = messageService ?? throw new ArgumentNullException("messageService");

            // Every later base, tool and joint access goes through this wrapper of the component.
            robot = new SimRobot(component);

            // The executor's OnlineConnectionMode decides in OnControllerInitialized whether base
            // and tool data are watched.
            executor = component.GetKrlExecutor();
            propertyMonitor = new PropertyMonitor(executor);
            // The main WPF dispatcher is captured once. All scene changes are marshalled through
            // it, and construction fails with ArgumentException if it is null.
            dispatcher = WpfApplication.MainApplication.Dispatcher ?? throw new ArgumentException("Dispatcher not given.");
        }

        /// <summary>
        /// With false, Dispose skips the managed cleanup, so the finalizer leaves event handlers
        /// and the PropertyMonitor alone.
        /// </summary>
        ~SimulationPositionExtension()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
        }

        /// <summary>
        /// Order matters here. The monitors and the position handler are attached first. Then the
        /// current transforms are recorded for the later reset, and the current joint pose is
        /// pushed once so the simulation matches without waiting for a change.
        /// </summary>
        public void OnControllerInitialized(IKrlController controller)
        {
            if (controller == null) throw new ArgumentNullException("controller");

            if (executor.OnlineConnectionMode == OnlineConnectionMode.FoldBack)
            {
                registerMonitorBaseData = controller.Variables.RegisterMonitor(new VariableIdentifier("BASE_DATA[]"));
                registerMonitorToolData = controller.Variables.RegisterMonitor(new VariableIdentifier("TOOL_DATA[]"));

                registerMonitorBaseData.Changed += OnBaseDataChanged;
                registerMonitorToolData.Changed += OnToolDataChanged;
            }

            positionData = controller.PositionData;
            positionData.PositionChanged += OnPositionChanged;
            // This snapshot is what OnControllerDisposing restores, so it must be taken before any
            // frame data is applied.
            SaveCurrentToolsAndBases();
            var currentPosition = positionData.GetCurrentJointValues();

            UpdatePosition(currentPosition);
        }

        private void SaveCurrentToolsAndBases()
        {
            foreach (var simBase in robot.RobotController.Bases)
            {
                initialBaseWorldList.Add(simBase.TransformationInWorld);
                initialBaseReferenceList.Add(simBase.TransformationInReference);
            }

            foreach (var simTool in robot.RobotController.Tools)
            {
                initialToolWorldList.Add(simTool.TransformationInWorld);
                initialToolReferenceList.Add(simTool.TransformationInReference);
            }
        }

        /// <summary>
        /// Converts a raw variable value into the wrapped form used by ReadBaseDataFromVariable.
        /// Null and empty strings become null, and a ComplexType becomes a StructureWrapper that
        /// uses this same method for nested values. A ComplexType array becomes an IStructureValue
        /// array of the same shape, and anything else is returned as is.
        /// </summary>
        private static object GetWrappedValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            switch (value)
            {
                case string s when s == string.Empty:
                {
                    return null;
                }
                case ComplexType type:
                {
                    return new StructureWrapper(type, GetWrappedValue);
                }
                case Array array when array.GetType().GetElementType() == typeof(ComplexType):
                {
                    return ConvertStructureArray(array);
                }
                default:
                    return value;
            }
        }

        /// <summary>
        /// Collects each dimension's length. For example, a 2×3 array gives [2, 3].
        /// </summary>
        private static int[] GetLengths(Array array)
        {
            var lengths = new int[array.Rank];

            for (var i = 0; i < array.Rank; i++)
            {
                lengths[i] = array.GetLength(i);
            }

            return lengths;
        }

        /// <summary>
        /// Builds a zero-based IStructureValue array with the same lengths. It then wraps every
        /// element at each index tuple that ArrayIndicesResolver yields, so nested structures are
        /// wrapped recursively.
        /// </summary>
        private static object ConvertStructureArray(Array array)
        {
            var arrayValue = Array.CreateInstance(typeof(IStructureValue), GetLengths(array));

            foreach (var indices in ArrayIndicesResolver.GetAllIndices(array))
            {
                arrayValue.SetValue(GetWrappedValue(array.GetValue(indices)), indices);
            }

            return arrayValue;
        }

        /// <summary>
        /// Tool data is parsed with the same reader used for BASE_DATA. Only indices present in
        /// both lists are visited: with 16 tools and 10 frames, only tools 0 to 9 are checked.
        /// </summary>
        private void OnToolDataChanged(object sender, EventArgs e)
        {
            var variable = registerMonitorToolData.Variable;
            var frames = ReadBaseDataFromVariable(variable);
            for (var i = 0; i < robot.RobotController.Tools.Count && i < frames.Count; i++)
            {
                var robotTool = robot.RobotController.Tools[i];

                // Tools whose current position already equals the frame's matrix are skipped,
                // which avoids a dispatcher round-trip.
                if (robot.RobotController.Tools[i].GetPosition() != ToMatrix(frames[i]))
                {
                    // Copying i gives the lambda this iteration's value rather than the loop
                    // variable. Invoke is synchronous, so each tool is updated before the loop
                    // moves on.
                    var index = i;
                    dispatcher.Invoke(() => { SetTool(robotTool, frames[index]); });
                }
            }
        }

        private void OnBaseDataChanged(object sender, EventArgs e)
        {
            var frames = ReadBaseDataFromVariable(registerMonitorBaseData.Variable);
            SetBasesFromFrameList(frames);
        }

        /// <summary>
        /// Works like the tool handler: entries are paired by index up to the shorter of Bases and
        /// frames, and only differing ones are applied on the UI thread.
        /// </summary>
        private void SetBasesFromFrameList(List<Frame> frames)
        {
            for (var i = 0; i < robot.RobotController.Bases.Count && i < frames.Count; i++)
            {
                var robotBase = robot.RobotController.Bases[i];

                if (robot.RobotController.Bases[i].GetPosition() != ToMatrix(frames[i]))
                {
                    var index = i;
                    dispatcher.Invoke(() => { SetBase(robotBase, frames[index]); });
                }
            }
        }

        /// <summary>
        /// The frame is relative to the flange. Premultiplying by the inverse of the tool node's
        /// flange transform turns it into the tool's reference coordinates. It is written only when
        /// it differs from the current value after both are rounded to 8 digits and compared with a
        /// 1e-08 tolerance.
        /// </summary>
        private void SetTool(IRobotFrame robotTool, Frame frame)
        {
            var value = robotTool.Node.TransformationInRobotFlange(robot.RobotController).Inverse() * ToMatrix(frame);

            if (!value.ToKrlFrame().Round(8).IsEqual(robotTool.TransformationInReference.ToKrlFrame().Round(8), 1e-08))
            {
                robotTool.TransformationInReference = value;
            }
        }

        /// <summary>
        /// Only a one-dimensional IStructureValue array produces frames, one per element via
        /// ToFrame. Null, scalars or multi-dimensional arrays give an empty list, so the callers'
        /// loops do nothing.
        /// </summary>
        private static List<Frame> ReadBaseDataFromVariable(IVariable baseData)
        {
            var data = GetWrappedValue(baseData.Value);
            var frames = new List<Frame>();
            switch (data)
            {
                case IStructureValue[] structureValue:
                {
                    frames.AddRange(structureValue.Select(s => s.Values)
                        .Select(ToFrame));
                    break;
                }
            }

            return frames;
        }

        /// <summary>
        /// There are three cases. A base on a kinematic that is this robot's own positioner is left
        /// untouched. A base on another external controller gets a reference transform, and a free
        /// base gets a world transform.
        /// </summary>
        private void SetBase(IRobotFrame robotBase, Frame frame)
        {
            if (robotBase.IsAttachedToKinematic(out var externalController))
            {
                if (externalController.IsRobotPositioner(robot.RobotController))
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

        /// <summary>
        ///     Creates a Matrix instance from a frame.
        /// </summary>
        /// <param name="frame">Input Frame.</param>
        /// <returns>Matrix representing the position and orientation.</returns>
        public static Matrix ToMatrix(Frame frame)
        {
            var krlControllerMatrix = new Matrix();

            var alpha = frame.A;
            var beta = frame.B;
            var gamma = frame.C;

            var x = frame.X;
            var y = frame.Y;
            var z = frame.Z;

            // The angles are passed in reverse order, (C, B, A). For example, A=90, B=0, C=0
            // yields Vector3(0, 0, 90).
            krlControllerMatrix.SetWPR(new Vector3(gamma, beta, alpha));
            krlControllerMatrix.SetP(new Vector3(x, y, z));

            return krlControllerMatrix;
        }

        private void AssignWorldTransformation(IRobotFrame robotFrame, Frame baseFrame)
        {
            // The controller-side frame is converted into simulation world coordinates relative to
            // this robot controller. The rounded 8-digit comparison prevents rewriting an equal
            // transform.
            var baseTransform = ToMatrix(baseFrame).ToSimWorld(robot.RobotController);
            if (!baseTransform.ToKrlFrame().Round(8).IsEqual(robotFrame.TransformationInWorld.ToKrlFrame().Round(8), 1e-08))
            {
                robotFrame.TransformationInWorld = baseTransform;
            }
        }

        /// <summary>
        /// The frame is expressed in the external controller's hierarchy, then mapped into the base
        /// node's reference coordinates with the inverse of the node's transform in that
        /// controller.
        /// </summary>
        private void AssignPositionerTransformation(IRobotFrame robotFrame, IServoController externalController,
            Frame baseFrame)
        {
            // We must get the pose in the external mechanism hierarchy.
            var baseInExternalController = robotFrame.Node.TransformationIn(externalController).Inverse() * ToMatrix(baseFrame);
            // This is the same 8-digit rounded comparison with 1e-08 tolerance used for tools and
            // world bases.
            if (!baseInExternalController.ToKrlFrame().Round(8)
                .IsEqual(robotFrame.TransformationInReference.ToKrlFrame().Round(8), 1e-08))
            {
                robotFrame.TransformationInReference = baseInExternalController;
            }
        }

        private static Frame ToFrame(IEnumerable<IStructureElementValue> frameListFromServiceHost)
        {
            var frame = new Frame();
            foreach (var tmp in frameListFromServiceHost)
            {
                switch (tmp.Name)
                {
                    case "X":
                        frame.X = Convert.ToDouble(tmp.Value);
                        break;
                    case "Y":
                        frame.Y = Convert.ToDouble(tmp.Value);
                        break;
                    case "Z":
                        frame.Z = Convert.ToDouble(tmp.Value);
                        break;
                    case "A":
                        frame.A = Convert.ToDouble(tmp.Value);
                        break;
                    case "B":
                        frame.B = Convert.ToDouble(tmp.Value);
                        break;
                    case "C":
                        frame.C = Convert.ToDouble(tmp.Value);
                        break;
                    default:
                        // Any field name other than X, Y, Z, A, B or C ends parsing at once and
                        // returns a Frame built from a null list. Values read before that point
                        // are discarded.
                        return new Frame((IList<double>) null);
                }
            }

            return frame;
        }

        /// <summary>
        /// The restore runs synchronously on the UI thread before the base handler is removed, and
        /// only when the base monitor exists. The position handler is removed from
        /// controller.PositionData rather than from the stored positionData field.
        /// </summary>
        public void OnControllerDisposing(IKrlController controller)
        {
            if (controller == null) throw new ArgumentNullException("controller");

            if (registerMonitorBaseData != null)
            {
                dispatcher.Invoke(() => { ResetToolsAndBases(); });
                registerMonitorBaseData.Changed -= OnBaseDataChanged;
            }

            if (registerMonitorToolData != null)
            {
                registerMonitorToolData.Changed -= OnToolDataChanged;
            }

            controller.PositionData.PositionChanged -= OnPositionChanged;
        }

        /// <summary>
        /// Indexes Bases and Tools by the snapshot counts. Both collections must still hold at
        /// least that many entries, or indexing throws.
        /// </summary>
        private void ResetToolsAndBases()
        {
            for (var i = 0; i < initialBaseWorldList.Count; i++)
            {
                robot.RobotController.Bases[i].TransformationInWorld = initialBaseWorldList[i];
                robot.RobotController.Bases[i].TransformationInReference = initialBaseReferenceList[i];
            }

            for (var i = 0; i < initialToolWorldList.Count; i++)
            {
                robot.RobotController.Tools[i].TransformationInWorld = initialToolWorldList[i];
                robot.RobotController.Tools[i].TransformationInReference = initialToolReferenceList[i];
            }
        }

        public void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        public void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        /// <summary>
        /// The disposed flag keeps repeated calls from unhooking or disposing twice. Only the
        /// managed path, from Dispose(), touches the handler and the PropertyMonitor.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (positionData != null)
                    {
                        positionData.PositionChanged -= OnPositionChanged;
                    }

                    propertyMonitor.Dispose();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// The event arguments are ignored, and the joint values are read fresh from positionData.
        /// </summary>
        private void OnPositionChanged(object sender, EventArgs args)
        {
            var currentPosition = positionData.GetCurrentJointValues();
            UpdatePosition(currentPosition);
        }

        // this method has to run by the main UI thread
        private void SetPosition(JointValues position)
        {
            // Errors from setting joints are reported to the message service, not rethrown. The
            // finally block still requests a render and a simulation update.
            try
            {
                robot.SetJointPositions(position.A1, position.A2, position.A3, position.A4, position.A5, position.A6);
                robot.SetExternalJointPositions(position.E1, position.E2, position.E3, position.E4, position.E5,
                    position.E6);
            }
            catch (Exception ex)
            {
                messageService.AppendMessage(ex.Message, MessageLevel.Error);
            }
            finally
            {
                renderService.RequestRender();
                // On the UI thread, Dispatcher.Invoke runs the update inline rather than queuing
                // it.
                dispatcher.Invoke(() => { application.Simulation.Update(); });
            }
        }

        /// <summary>
        /// Poses that are null or all zero are ignored. The values queued are read again from
        /// positionData, so SetPosition gets the latest pose. BeginInvoke returns without waiting
        /// for the UI thread.
        /// </summary>
        private void UpdatePosition(JointValues currentPosition)
        {
            if (currentPosition.IsNullOrZero())
            {
                return;
            }

            dispatcher.BeginInvoke(new Action<JointValues>(SetPosition), positionData.GetCurrentJointValues());
        }
    }
}
