/*
 * Swaps two robots in a 3D scene: each robot takes over the other's place, programs, tool and base
 * frames, signal maps, actions, attached components and TCP pose. CanExchange rejects pairs that
 * lack an executor or controller, differ in joint count, or differ in being KSS robots. Initialize
 * suspends each robot's program manager and stores its KRL file system in the shared context data.
 * Exchange then saves state from both robots, detaches it, moves each robot into the other's place
 * and reapplies the saved state crosswise, A's data to B and B's to A. Cleanup disposes the
 * suspensions that Initialize stored, so the three calls must run in that order over the same data
 * dictionary.
 */
namespace LanviTix.ProgrammingCore.Exchange.Handlers {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ComponentModel.Composition;
    using BelneVel.Krl2.Io;
    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Statements;
    using Landalia.Logging;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Handles the storing and exchanging of programs between two robots.
    /// </summary>
    [Export(typeof(IRobotExchangeHandler))]
    internal class ProgramExchangeHandler : IRobotExchangeHandler {
        /// <summary>
        /// One logger shared by all instances, used for the exchange trace and for frame renames
        /// that cannot be applied.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProgramExchangeHandler>();
        private readonly IProgramManagerProvider programManagerProvider;
        private readonly ITranslationRotationService translationRotationService;
        private readonly IProgramSerializer programSerializer;
        private readonly IApplication application;
        private readonly ILocalizationService localizationService;
        private readonly IMessageService messageService;
        /// <summary>
        /// Owned by this handler and built in the constructor from the same services, not imported;
        /// it saves, reconnects and restores components attached to the robots.
        /// </summary>
        private readonly ConnectionHandler connectionHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramExchangeHandler" /> class.
        /// </summary>
        /// <param name="programManagerProvider">The program manager provider.</param>
        /// <param name="translationRotationService">The translation rotation service.</param>
        /// <param name="programSerializer">The program serializer.</param>
        /// <param name="application">The application service.</param>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="messageService">The message service.</param>
        [ImportingConstructor]
        public ProgramExchangeHandler(
            [Import]
            IProgramManagerProvider programManagerProvider,
            [Import]
            ITranslationRotationService translationRotationService,
            [Import]
            IProgramSerializer programSerializer,
            [Import]
            IApplication application,
            [Import]
            ILocalizationService localizationService,
            [Import]
            IMessageService messageService) {
            this.programManagerProvider = programManagerProvider;
            this.translationRotationService = translationRotationService;
            this.programSerializer = programSerializer;
            this.application = application;
            this.localizationService = localizationService;
            this.messageService = messageService;
            // The connection handler gets the application, message and localization services, so
            // it can report problems through the same message channel as this handler.
            this.connectionHandler = new ConnectionHandler(application, messageService, localizationService);
        }

        /// <inheritdoc />
        public int Priority => 100;

        /// <inheritdoc />
        public bool CanExchange(IRobot robotA, IRobot robotB, out string reason) {
            // Robot must have an executor model, otherwise no exchange is possible.
            if (!ExecutorExists(robotA) || !ExecutorExists(robotB)) {
                // Checks run in a fixed order and stop at the first failure, so only one reason is
                // reported even when several conditions fail.
                reason = Properties.Resources.NoRobotExecutor;
                return false;
            }

            // Robot must have a controller model, otherwise no exchange is possible.
            if (!ControllerExists(robotA) || !ControllerExists(robotB)) {
                reason = Properties.Resources.NoRobotController;
                return false;
            }

            // Robots must have the same amount of joins to be exchanged.
            if (!MatchesJointCount(robotA, robotB)) {
                // By this point both controllers exist, so MatchesJointCount is really comparing
                // the two joint counts.
                reason = Properties.Resources.JointsCountMismatch;
                return false;
            }

            // Cannot exchange a KSS robot with e.g. a KR C4 robot.
            if (robotA.IsKssRobot() != robotB.IsKssRobot()) {
                // KSS and non-KSS robots may not be mixed; two non-KSS robots, or two KSS robots,
                // pass this check.
                reason = Properties.Resources.KssNonKssMismatch;
                return false;
            }

            // On success the out reason is set to null, as an out parameter must be assigned on
            // every path.
            reason = null;
            return true;
        }

        /// <inheritdoc />
        public void Initialize(IRobotExchangeInitializationContext initializationContext) {
            // A component without a program manager gets no file system or suspension entry; later
            // lookups then see a missing key and use null.
            IProgramManager programManagerA = this.programManagerProvider.GetProgramManager(initializationContext.ComponentA);
            if (programManagerA != null) {
                initializationContext.Data.Add("KrlFileSystemA", programManagerA.KrlFileSystem);
                // The suspension object is stored so Cleanup can dispose it; the manager stays
                // suspended for the whole exchange.
                initializationContext.Data.Add("ProgramManagerASuspension", this.programManagerProvider.Suspend(programManagerA));
            }

            // Same steps for robot B, under keys ending in B so the two robots' entries stay apart
            // in the shared data.
            IProgramManager programManagerB = this.programManagerProvider.GetProgramManager(initializationContext.ComponentB);
            if (programManagerB != null) {
                initializationContext.Data.Add("KrlFileSystemB", programManagerB.KrlFileSystem);
                initializationContext.Data.Add("ProgramManagerBSuspension", this.programManagerProvider.Suspend(programManagerB));
            }
        }

        /// <inheritdoc />
        public void Exchange(IRobotExchangeContext context) {

            // The message is built inside a lambda, so the string is only put together if the
            // logger evaluates it.
            Logger.Info(() => "Exchanging programs of robots: " + context.RobotA.Name + ", " + context.RobotB.Name);

            // Node contexts capture each controller's current nodes and placement before anything
            // moves; later steps resolve stored node entries and locations against these
            // snapshots.
            NodeContext nodeContextA = new NodeContext(context.ControllerA);
            NodeContext nodeContextB = new NodeContext(context.ControllerB);
            // Jog data records each robot's TCP and configuration now, before the swap, so
            // SwapTcpLocations can later move each robot to the other's old TCP pose.
            JogData jogDataA = new JogData(context.RobotA, this.translationRotationService);
            JogData jogDataB = new JogData(context.RobotB, this.translationRotationService);

            // Store programs.
            ProgramsData programsDataA, programsDataB;
            // Programs are saved to temporary folders and then cleared from both robots, so each
            // robot is empty before it receives the other's programs.
            this.StorePrograms(context, out programsDataA, out programsDataB);

            // Store frames.
            FrameData frameDataA = FrameData.Create(context.ControllerA, nodeContextA);
            FrameData frameDataB = FrameData.Create(context.ControllerB, nodeContextB);
            // Tools are checked against the other robot's MaxLoad, since A's tools end up on B and
            // B's on A; tool entries that are too heavy lose their load data here, before they are
            // applied.
            CheckToolsForMaxLoadCompatibility(frameDataA.Tools, context.RobotB.Component);
            CheckToolsForMaxLoadCompatibility(frameDataB.Tools, context.RobotA.Component);

            // Attached components are recorded against both node contexts before the robots move,
            // so they can be reconnected and repositioned afterwards.
            ConnectionData connections = this.connectionHandler.StoreConnections(
                context.ComponentA,
                nodeContextA,
                context.ComponentB,
                nodeContextB);

            SignalData signalsA, signalsB;
            // Signal maps are saved and their ports disconnected; the actions in both action
            // containers are then swapped while the maps are detached.
            ProgramExchangeHandler.StoreSignalMaps(context, out signalsA, out signalsB);
            this.SwapActions(signalsA, signalsB);

            // Disconnect.
            this.connectionHandler.Reconnect(connections);

            // Reparent new frames.
            this.SwapTransformations(context, nodeContextA, nodeContextB);

            // Apply source frames.
            this.SwapToolsAndBases(context, nodeContextA, nodeContextB, frameDataA, frameDataB);

            // Attach copied components.
            this.connectionHandler.RestoreChildPositions(connections, nodeContextA, nodeContextB);

            // Signal maps are reconnected crosswise only after the robots have moved and the
            // frames are restored.
            ProgramExchangeHandler.SwapSignalMaps(context, signalsA, signalsB);
            // Action properties that name tools, bases, interfaces, nodes or swept geometry are
            // rewritten to point at the matching objects on the other robot; this relies on the
            // frames having been swapped above.
            this.RemapActions(context, nodeContextA, nodeContextB, signalsA.ActionContainer, signalsB.ActionContainer);

            // Swap TCPs.
            ProgramExchangeHandler.SwapTcpLocations(context, jogDataA, jogDataB);

            // Apply programs.
            this.SwapPrograms(context, programsDataA, programsDataB);

            // Restore positions for statement nodes.
            ProgramsData.RestoreStatementNodeEntries(context.ComponentA, nodeContextA, nodeContextB);
            // Each component's statement nodes are restored from its own node context and the
            // other robot's, since programs and positions have crossed over.
            ProgramsData.RestoreStatementNodeEntries(context.ComponentB, nodeContextB, nodeContextA);

            // Restore positions in program variables
            ProgramsData.RecalcPositions(context.ComponentA);
            // Position variables in the programs are recalculated now that each robot stands in
            // its new place with its new frames.
            ProgramsData.RecalcPositions(context.ComponentB);

            // The MultiGrasp flag moves with the actions; if either component lacks it as a bool
            // property, nothing is swapped.
            ProgramExchangeHandler.SwapPropertyValues<bool>("SignalActions::MultiGrasp", context.ComponentA, context.ComponentB);

            // PalletizingMode lives on the kinematics object, so it is only swapped when both
            // controllers and both kinematics objects exist.
            if (context.ControllerA != null && context.ControllerB != null && context.ControllerA.Kinematics != null && context.ControllerB.Kinematics != null) {
                ProgramExchangeHandler.SwapPropertyValues<bool>("PalletizingMode", context.ControllerA.Kinematics, context.ControllerB.Kinematics);
            }

            // Both robots' generated data is reset last, after every other change, so it is
            // rebuilt from the swapped state.
            ProgramExchangeHandler.ForceCodeGeneration(context.ComponentA);
            ProgramExchangeHandler.ForceCodeGeneration(context.ComponentB);
        }

        /// <inheritdoc />
        public void Cleanup(IRobotExchangeCleanupContext cleanupContext) {
            // Only suspensions that Initialize stored are disposed; a robot without a program
            // manager has no key and is skipped.
            if (cleanupContext.Data.TryGetValue("ProgramManagerASuspension", out object programManagerASuspension)) {
                ((IDisposable)programManagerASuspension).Dispose();
            }

            if (cleanupContext.Data.TryGetValue("ProgramManagerBSuspension", out object programManagerBSuspension)) {
                ((IDisposable)programManagerBSuspension).Dispose();
            }
        }

        /// <summary>
        /// Each SignalData was captured from one robot and is restored onto the other, completing
        /// the disconnect done in StoreSignalMaps.
        /// </summary>
        private static void SwapSignalMaps(IRobotExchangeContext context, SignalData signalsA, SignalData signalsB) {
            // robot B signal maps are now attached to robot A.
            signalsA.RestoreSignalMapConnections(context.ComponentB);

            // robot A signal maps are now attached to robot B.
            signalsB.RestoreSignalMapConnections(context.ComponentA);
        }

        /// <summary>
        /// Moves each robot's TCP to where the other robot's TCP was, expressed in its own
        /// manipulation target's parent frame.
        /// </summary>
        private static void SwapTcpLocations(
            IRobotExchangeContext context,
            JogData jogDataA,
            JogData jogDataB) {

            // If either robot's manipulation handle is fixed, no TCP is moved and the method
            // returns before the jog data below is disposed.
            if (jogDataA.ManipulationTarget.IsHandleFixed || jogDataB.ManipulationTarget.IsHandleFixed) {
                // this doesn't make any sense with fixed workstation, so let's skip it.
                return;
            }

            // By now the robots have swapped places, so A's current parent transformation is
            // combined with B's TCP as recorded before the exchange.
            IRobotController controllerFromA = context.ControllerA;
            IRobotController controllerFromB = context.ControllerB;

            // B is removed, so calculate TCP for A
            Matrix locationWithB = jogDataA.ManipulationTarget.ParentTransformationInWorld.Inverse() * jogDataB.Tcp;

            // A is removed, so calculate TCP for B
            Matrix locationWithA = jogDataB.ManipulationTarget.ParentTransformationInWorld.Inverse() * jogDataA.Tcp;

            // Settings for A allow unreachable and out-of-limit solutions but keep B's old
            // configuration and joint turns, so A takes B's arm posture rather than just any
            // solution for that pose.
            Settings settingsA = new Settings {
                IsUnreachableAllowed = true,
                IsJointTurnChangeAllowed = false,
                IsOutsideJointLimitsAllowed = true,
                IsConfigurationChangeAllowed = false,
                OriginalConfiguration = jogDataB.Configuration
            };

            // Joint turns come from the other controller, matching OriginalConfiguration taken
            // from the other robot's jog data.
            settingsA.SetUpJointTurns(controllerFromB);

            // Mirror settings for B: B's target is A's old TCP with A's configuration and joint
            // turns.
            Settings settingsB = new Settings {
                IsUnreachableAllowed = true,
                IsJointTurnChangeAllowed = false,
                IsOutsideJointLimitsAllowed = true,
                IsConfigurationChangeAllowed = false,
                OriginalConfiguration = jogDataA.Configuration
            };

            settingsB.SetUpJointTurns(controllerFromA);

            controllerFromA.SetToolCenterPoint(locationWithB, settingsA);
            controllerFromB.SetToolCenterPoint(locationWithA, settingsB);

            // The jog data is no longer needed once both TCPs are set.
            jogDataA.Dispose();
            jogDataB.Dispose();
        }

        /// <summary>
        /// An executor is required on each robot; CanExchange checks it first.
        /// </summary>
        private static bool ExecutorExists(IRobot robot) {
            return robot.Executor != null;
        }

        private static bool ControllerExists(IRobot robot) {
            return robot.RobotController != null;
        }

        /// <summary>
        /// Returns true when either controller is missing, so it only rejects when both exist and
        /// their joint counts differ; for example six against seven joints fails.
        /// </summary>
        private static bool MatchesJointCount(IRobot robotA, IRobot robotB) {
            IRobotController controllerA = robotA.RobotController;
            IRobotController controllerB = robotB.RobotController;
            return controllerA == null
                || controllerB == null
                || controllerA.Joints.Count == controllerB.Joints.Count;
        }

        /// <summary>
        /// SignalData is captured first, then each saved map is disconnected from its port so the
        /// ports are free while the robots move; SwapSignalMaps later connects them to the other
        /// component.
        /// </summary>
        private static void StoreSignalMaps(IRobotExchangeContext context, out SignalData signalsA, out SignalData signalsB) {
            signalsA = SignalData.Create(context.ComponentA);
            signalsB = SignalData.Create(context.ComponentB);

            foreach (SignalMapEntry signalMapEntry in signalsA.SignalMapEntries) {
                signalMapEntry.SignalMap.Disconnect(signalMapEntry.Port);
            }

            foreach (SignalMapEntry signalMapEntry in signalsB.SignalMapEntries) {
                signalMapEntry.SignalMap.Disconnect(signalMapEntry.Port);
            }
        }

        /// <summary>
        /// Puts A under B's old parent and B under A's old parent, using the parents and world
        /// transformations captured in the node contexts before the exchange.
        /// </summary>
        private void SwapTransformations(IRobotExchangeContext context, NodeContext nodeContextA, NodeContext nodeContextB) {
            // Reattaching is skipped when the root node already hangs under the target parent, for
            // example when both robots share one parent.
            if (!ReferenceEquals(context.ComponentA.RootNode.Parent, nodeContextB.Parent)) {
                // temporarily break reference, so control 3D object matrix observer
                // updates correct robot world root node (for conveyor option).
                context.ComponentA.RootNode.AttachTo(this.application.World.WorldRoot);
                context.ComponentA.RootNode.AttachTo(nodeContextB.Parent);
            }

            if (!ReferenceEquals(context.ComponentB.RootNode.Parent, nodeContextA.Parent)) {
                // temporarily break reference, so control 3D object matrix observer
                // updates correct robot world root node (for conveyor option).
                context.ComponentB.RootNode.AttachTo(this.application.World.WorldRoot);
                context.ComponentB.RootNode.AttachTo(nodeContextA.Parent);
            }

            // After reparenting, each component takes the other's old world transformation, so the
            // two robots trade positions exactly.
            context.ComponentA.TransformationInWorld = nodeContextB.TransformationInWorld;
            context.ComponentB.TransformationInWorld = nodeContextA.TransformationInWorld;

            // Robot world nodes are optional; where present, each one takes the robot world
            // placement recorded for the other robot.
            if (context.ControllerA.RobotWorldNode != null) {
                context.ControllerA.RobotWorldNode.TransformationInWorld = nodeContextB.RobotWorld;
            }

            if (context.ControllerB.RobotWorldNode != null) {
                context.ControllerB.RobotWorldNode.TransformationInWorld = nodeContextA.RobotWorld;
            }
        }

        /// <summary>
        /// Swaps a typed property between two containers and does nothing unless both hold a
        /// property of that name and of type T.
        /// </summary>
        private static void SwapPropertyValues<T>(string propertyName, IPropertyContainer containerA, IPropertyContainer containerB) {
            if (!(containerA.GetProperty(propertyName) is IProperty<T> propertyA)) {
                return;
            }

            if (!(containerB.GetProperty(propertyName) is IProperty<T> propertyB)) {
                return;
            }

            // A temporary holds A's value so it is not lost when A is overwritten with B's.
            T temp = propertyA.Value;
            propertyA.Value = propertyB.Value;
            propertyB.Value = temp;
        }

        /// <summary>
        /// Only components with a robot controller behavior of the expected type are touched; any
        /// others are left as they are.
        /// </summary>
        private static void ForceCodeGeneration(ISimComponent component) {
            // cleans MadaDataInfo-property so it will be regenerated.
            if (component.GetBehavior(BehaviorType.RrsRobotController) is IRrsRobotController robotController) {
                IProperty property = robotController.GetProperty("MadaDataInfo");
                if (property != null) {
                    // The property is set to an empty string, not null.
                    property.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Saves and then clears the programs of both robots; it must run before anything moves,
        /// and SwapPrograms later restores the saved data and deletes the folders.
        /// </summary>
        private void StorePrograms(IRobotExchangeContext context, out ProgramsData programsDataA, out ProgramsData programsDataB) {
            // The file system comes from the data written in Initialize; it is null when that
            // robot had no program manager.
            IKrlFileSystem fileSystemA = context.Data.TryGetValue("KrlFileSystemA", out object fileSystemAObject)
                ? (IKrlFileSystem)fileSystemAObject
                : null;

            // Tick counts make the folder name unique per run, so saved programs from an earlier
            // exchange do not mix with these.
            string directoryA = Path.Combine(PathUtility.UserTempPath, $"ExchangeProgramsA-{DateTime.Now.Ticks}");

            programsDataA = ProgramsData.Create(directoryA, context.ComponentA, fileSystemA, this.application, this.programSerializer);
            // Clearing only happens after Create has saved the programs, so the order of these two
            // calls must not change.
            ProgramsData.ClearPrograms(context.ComponentA, fileSystemA);

            IKrlFileSystem fileSystemB = context.Data.TryGetValue("KrlFileSystemB", out object fileSystemBObject)
                 ? (IKrlFileSystem)fileSystemBObject
                 : null;

            string directoryB = Path.Combine(PathUtility.UserTempPath, $"ExchangeProgramsB-{DateTime.Now.Ticks}");

            programsDataB = ProgramsData.Create(directoryB, context.ComponentB, fileSystemB, this.application, this.programSerializer);
            ProgramsData.ClearPrograms(context.ComponentB, fileSystemB);
        }

        /// <summary>
        /// Restores B's saved programs onto A and A's onto B, each using the target robot's own
        /// file system.
        /// </summary>
        private void SwapPrograms(IRobotExchangeContext context, ProgramsData programsDataA, ProgramsData programsDataB) {
            IKrlFileSystem fileSystemA = context.Data.TryGetValue("KrlFileSystemA", out object fileSystemAObject)
                ? (IKrlFileSystem)fileSystemAObject
                : null;
            programsDataB.RestorePrograms(context.ComponentA, fileSystemA);

            IKrlFileSystem fileSystemB = context.Data.TryGetValue("KrlFileSystemB", out object fileSystemBObject)
                ? (IKrlFileSystem)fileSystemBObject
                : null;
            programsDataA.RestorePrograms(context.ComponentB, fileSystemB);

            // After both restores a loaded event is forced and the stored path statement URI is
            // reset to an empty string.
            ApplicationEvents.ForceLoadedEvent();
            this.application.SetSessionValue<string>("PathStatementStorageUri", "");

            // Both temporary folders are removed recursively with their contents once the programs
            // have been restored.
            Directory.Delete(programsDataA.ProgramsDirectory, true);
            Directory.Delete(programsDataB.ProgramsDirectory, true);
        }

        /// <summary>
        /// Sets the current base and tool by index taken from the other robot; an index below zero
        /// or past the end gives null. For example, if A's current base index is 3 and B has only 2
        /// bases, B ends up with no current base.
        /// </summary>
        private void SwapToolsAndBases(IRobotExchangeContext context, NodeContext nodeContextA, NodeContext nodeContextB, FrameData frameDataA, FrameData frameDataB) {
            context.ControllerB.CurrentBase = frameDataA.CurrentBaseIndex < 0 || frameDataA.CurrentBaseIndex >= context.ControllerB.Bases.Count
                ? null
                : context.ControllerB.Bases[frameDataA.CurrentBaseIndex];

            context.ControllerA.CurrentBase = frameDataB.CurrentBaseIndex < 0 || frameDataB.CurrentBaseIndex >= context.ControllerA.Bases.Count
                ? null
                : context.ControllerA.Bases[frameDataB.CurrentBaseIndex];

            context.ControllerB.CurrentTool = frameDataA.CurrentToolIndex < 0 || frameDataA.CurrentToolIndex >= context.ControllerB.Tools.Count
                ? null
                : context.ControllerB.Tools[frameDataA.CurrentToolIndex];

            context.ControllerA.CurrentTool = frameDataB.CurrentToolIndex < 0 || frameDataB.CurrentToolIndex >= context.ControllerA.Tools.Count
                ? null
                : context.ControllerA.Tools[frameDataB.CurrentToolIndex];

            // Frame contents are copied crosswise after the current selections are set, each
            // resolved against the node context of the robot that receives them.
            this.RestoreFrameEntries(context.ControllerA.Bases, frameDataB.Bases, nodeContextA);
            this.RestoreFrameEntries(context.ControllerB.Bases, frameDataA.Bases, nodeContextB);

            this.RestoreFrameEntries(context.ControllerA.Tools, frameDataB.Tools, nodeContextA);
            this.RestoreFrameEntries(context.ControllerB.Tools, frameDataA.Tools, nodeContextB);
        }

        /// <summary>
        /// Copies saved frames onto the target frames by position, skipping imported target frames;
        /// extra source entries are dropped once the non-imported targets run out.
        /// </summary>
        private void RestoreFrameEntries(IList<IRobotFrame> targetFrames, IList<FrameEntry> sourceEntries, NodeContext nodeContext) {
            // The filtered list fixes the pairing: source entry 0 goes to the first non-imported
            // frame, entry 1 to the second, and so on. For example, with frames [F1, imported,
            // F2], entries go to F1 and F2.
            List<IRobotFrame> targetFramesWithoutImported = targetFrames.Where(i => !i.IsImported).ToList();

            int index = 0;
            foreach (FrameEntry entry in sourceEntries) {
                if (index >= targetFramesWithoutImported.Count) {
                    // rest of entries are connected to imported models so no need to bring them.
                    break;
                }

                IRobotFrame target = targetFramesWithoutImported[index];

                // FindNode looks for the matching node in the given context and also returns that
                // node's location for composing the frame.
                ISimNode node = nodeContext.FindNode(entry.NodeEntry, out Matrix location);
                if (node == null) {
                    // it's not found, so connect to ultimate parent.
                    node = nodeContext.Controller.RobotWorldNode ?? nodeContext.Controller.RootNode;
                    // Without a matching node, the stored node offset is applied relative to the
                    // fallback node. This keeps the frame's world
                    // location close to where it was.
                    location = entry.NodeEntry.Transformation;
                }

                target.Node = node;
                // The frame's reference transformation is the node's location composed with the
                // frame's own stored transformation.
                target.TransformationInReference = location * entry.Transformation;
                target.IpoMode = entry.InterpolationMode;

                // Only properties the target frame actually has are set; unknown keys are skipped,
                // and properties removed by the load check are simply absent.
                foreach (KeyValuePair<string, object> pair in entry.Properties) {
                    string key = pair.Key;
                    object value = pair.Value;

                    IProperty property = target.GetProperty(key);
                    if (property != null) {
                        // if null is set and underlying property type is XYZ/ABC -> exception.
                        property.Value = value;
                    }
                }

                // A rename is only applied when no non-imported frame has that name yet; otherwise
                // the old name stays and an error is logged.
                if (target.Name != entry.FrameName) {
                    // it may fail if another frame already has that name.
                    if (targetFramesWithoutImported.All(it => it.Name != entry.FrameName)) {
                        target.Name = entry.FrameName;
                    }
                    else {
                        Logger.Error($"Unable to set source frame name \"{entry.FrameName}\", because it already exist in the target container.");
                    }
                }

                // The description is copied only when the frame has a string Description property
                // and the saved description is not null.
                if (target.GetProperty("Description") is IStringProperty descriptionProperty && entry.FrameDescription != null) {
                    descriptionProperty.Value = entry.FrameDescription;
                }

                // The index moves on after every processed entry, so the pairing stays positional
                // even when a name or property could not be applied.
                index++;
            }
        }

        /// <summary>
        /// Exchanges the actions of the two robots' action containers; if either container is
        /// missing, nothing is swapped.
        /// </summary>
        private void SwapActions(SignalData signalsA, SignalData signalsB) {
            if (signalsA.ActionContainer == null || signalsB.ActionContainer == null) {
                return;
            }

            // Differing action scripts only raise a warning; the swap still goes ahead.
            if (SignalData.HaveActionScriptsDifferentContent(signalsA.ActionContainer, signalsB.ActionContainer)) {
                this.messageService.AppendMessage(this.localizationService.GetText("ExchangeRobotActionActionsAreDifferent"), MessageLevel.Warning);
            }

            signalsA.ActionContainer.SwapActions(signalsB.ActionContainer);
        }

        /// <summary>
        /// Removes load data from tools that are heavier than the target robot can carry, so that
        /// data is not applied to the target's frames.
        /// </summary>
        private void CheckToolsForMaxLoadCompatibility(IEnumerable<FrameEntry> tools, ISimComponent targetRobot) {
            // Without a double MaxLoad property on the target, the limit is double.MaxValue, so no
            // tool is treated as too heavy.
            double maxLoad = double.MaxValue;
            if (targetRobot.GetProperty("MaxLoad") is IProperty<double> maxLoadProperty) {
                maxLoad = maxLoadProperty.Value;
            }

            bool different = false;
            // Only tools that carry a Mass entry are checked. For example, with MaxLoad 10 a tool
            // of mass 12 loses its Mass, Inertia and CenterOfGravity entries, while one of mass 8
            // keeps them.
            foreach (FrameEntry tool in tools.Where(e => e.Properties.ContainsKey("Mass"))) {
                if ((double)tool.Properties["Mass"] > maxLoad) {
                    tool.Properties.Remove("Mass");
                    tool.Properties.Remove("Inertia");
                    tool.Properties.Remove("CenterOfGravity");
                    different = true;
                }
            }

            // One warning per target robot is shown, however many tools were stripped.
            if (different) {
                string text = string.Format(this.localizationService.GetText("ExchangeRobotActionAllToolLoadDataNotExchanged"), targetRobot.Name);
                this.messageService.AppendMessage(text, MessageLevel.Warning);
            }
        }

        /// <summary>
        /// Rewrites action properties so they refer to the other robot's frames, interfaces and
        /// nodes; both containers must exist, as in SwapActions.
        /// </summary>
        private void RemapActions(
            IRobotExchangeContext context,
            NodeContext nodeContextA,
            NodeContext nodeContextB,
            IActionContainer actionContainerA,
            IActionContainer actionContainerB) {

            if (actionContainerA == null || actionContainerB == null) {
                return;
            }

            // Container B is remapped from controller B to controller A, and container A from A to
            // B, each with its matching node contexts.
            this.RemapActionProperties(actionContainerB, context.ControllerB, nodeContextB, context.ControllerA, nodeContextA);
            this.RemapActionProperties(actionContainerA, context.ControllerA, nodeContextA, context.ControllerB, nodeContextB);
        }

        /// <summary>
        /// Builds the target robot's interface list once and then remaps each action in the
        /// container against it.
        /// </summary>
        private void RemapActionProperties(
            IActionContainer actionContainer, IRobotController fromRobot, NodeContext fromContext, IRobotController toRobot, NodeContext toContext) {

            // The two lists are filled together, so index i in each refers to the same interface:
            // its node entry in the target context and the interface itself.
            List<NodeEntry> simInterfaceNodes = new List<NodeEntry>();
            List<ISimInterface> simInterfaces = new List<ISimInterface>();
            ISimComponent fromComponent = fromRobot.Node.Component; // the robot that we exchange from
            foreach (ISimInterface simInterface in toRobot.Node.Component.Behaviors.OfType<ISimInterface>()) {
                simInterfaceNodes.Add(toContext.CreateNodeEntry(simInterface.Node));
                simInterfaces.Add(simInterface);
            }

            foreach (ISimAction action in actionContainer.Actions) {
                this.RemapAction(fromRobot, fromContext, toRobot, toContext, action, fromComponent, simInterfaceNodes, simInterfaces);
            }
        }

        private void RemapAction(
            IRobotController fromRobot,
            NodeContext fromContext,
            IRobotController toRobot,
            NodeContext toContext,
            ISimAction action,
            ISimComponent fromComponent,
            List<NodeEntry> simInterfaceNodes,
            List<ISimInterface> simInterfaces) {

            // The position in this list selects the remap steps: Grasp 0, TraceOff 1, TraceOn 2,
            // MountTool 3, UnmountTool 4, SweptVolumeOn 5; any other action name is left
            // unchanged.
            string actionName = action.Name;
            List<string> actionList = new List<string> {"Grasp", "TraceOff", "TraceOn", "MountTool", "UnmountTool", "SweptVolumeOn" };
            int actionIndex = actionList.IndexOf(actionName);
            if (actionIndex < 0) {
                return;
            }

            // Indices 0 to 3 (Grasp, TraceOff, TraceOn, MountTool) have their UsingTool value
            // remapped.
            if (actionIndex < 4) {
                Action remapTools = delegate () {
                    IProperty property = action.GetProperty("UsingTool");
                    if (!(property is IProperty<string> usingToolProp)) {
                        return;
                    }

                    // The name is first looked up among the source tools and then among the source
                    // bases, and is mapped by position. For example, a tool at index 2 on the
                    // source becomes the name of tool 2 on the target if the target has at least
                    // three tools; otherwise a warning is shown and the value stays.
                    IRobotFrame tool = fromRobot.Tools.FirstOrDefault(t => t.Name.Equals(usingToolProp.Value, StringComparison.Ordinal));
                    if (tool != null) {
                        int index = fromRobot.Tools.IndexOf(tool);
                        if (index < toRobot.Tools.Count) {
                            usingToolProp.Value = toRobot.Tools[index].Name;
                        }
                        else {
                            string text = string.Format(this.localizationService.GetText("RobotExchangeActionUnavailableTool"), actionName, usingToolProp.Value, index);
                            this.messageService.AppendMessage(text, MessageLevel.Warning);
                        }
                    }
                    else {
                        IRobotFrame frame = fromRobot.Bases.FirstOrDefault(b => b.Name.Equals(usingToolProp.Value, StringComparison.Ordinal));
                        if (frame != null) {
                            int index = fromRobot.Bases.IndexOf(frame);
                            if (index < toRobot.Bases.Count) {
                                usingToolProp.Value = toRobot.Bases[index].Name;
                            }
                            else {
                                string text = string.Format(this.localizationService.GetText("RobotExchangeActionUnavailableBase"), actionName, usingToolProp.Value, index);
                                this.messageService.AppendMessage(text, MessageLevel.Warning);
                            }
                        }
                        else {
                            // A name matching neither a tool nor a base only produces a warning;
                            // the property keeps its value.
                            string text = string.Format(this.localizationService.GetText("RobotExchangeActionInvalidUsingToolValue"), actionName);
                            this.messageService.AppendMessage(text, MessageLevel.Warning);
                        }
                    }
                };
                remapTools();
            }

            // Indices 3 to 5 (MountTool, UnmountTool, SweptVolumeOn) have their Interface value
            // remapped, so MountTool gets both the tool and the interface step.
            if (actionIndex > 2) {
                Action remapRobotInterfaces = delegate () {
                    IProperty property = action.GetProperty("Interface");
                    if (!(property is IProperty<string> iFaceProp)) {
                        return;
                    }

                    // If no interface on the source component has the given name, the value is
                    // left unchanged without a warning.
                    ISimInterface @interface = fromComponent.Behaviors.OfType<ISimInterface>().FirstOrDefault(i => i.Name.Equals(iFaceProp.Value, StringComparison.Ordinal));
                    if (@interface != null) {
                        NodeEntry nodeEntry = fromContext.CreateNodeEntry(@interface.Node);

                        // The nearest target interface wins, and only one closer than 10000
                        // counts; if none is, nearestIndex stays -1 and a warning is shown.
                        int minDist = 10000;
                        int nearestIndex = -1;
                        for (int i = 0; i < simInterfaceNodes.Count; i++) {
                            int dist = NodeEntry.GetDistance(nodeEntry, simInterfaceNodes[i]);
                            if (dist < minDist) {
                                nearestIndex = i;
                                minDist = dist;
                            }
                        }

                        if (nearestIndex >= 0) {
                            iFaceProp.Value = simInterfaces[nearestIndex].Name;
                        }
                        else {
                            string text = string.Format(this.localizationService.GetText("RobotExhangeActionUnavailableInterface"), actionName);
                            this.messageService.AppendMessage(text, MessageLevel.Warning);
                        }
                    }
                };
                remapRobotInterfaces();
            }

            // Only TraceOn (index 2) has its Attached node remapped; an empty value is skipped.
            if (actionIndex == 2) {
                Action remapNode = delegate () {
                    if (!(action.GetProperty("Attached") is IProperty<string> attachedProp) || string.IsNullOrEmpty(attachedProp.Value)) {
                        return;
                    }

                    // The stored name is resolved to a node, which is then found in the target
                    // context; if no match is found there, the value is left as it was.
                    ISimNode fromNode = TelveVo.UX.Shared.ComponentHelper.ResolveNode(this.application, attachedProp.Value);
                    if (fromNode != null) {
                        NodeEntry fromNodeEntry = fromContext.CreateNodeEntry(fromNode);
                        ISimNode toNode = toContext.FindNode(fromNodeEntry, out Matrix toLocation);
                        if (toNode != null) {
                            // The new value is written as the component name, "::", then the node
                            // name.
                            attachedProp.Value = toNode.Component.Name + "::" + toNode.Name;
                        }
                    }
                    else {
                        string text = string.Format(this.localizationService.GetText("RobotExchangeActionUnavailableNode"), actionName);
                        this.messageService.AppendMessage(text, MessageLevel.Warning);
                    }
                };
                remapNode();
            }

            // For SweptVolumeOn, the source robot's root node is swapped for the target's in the
            // swept geometry list, without adding a duplicate; if the list is missing, only a
            // warning is shown.
            if (actionIndex == 5) {
                Action remapSweptGeometry = delegate () {
                    IListProperty property = action.GetProperty("SweptGeometry") as IListProperty;
                    System.Collections.IList list = property?.List;
                    if (list != null) {
                        if (list.Contains(fromRobot.RootNode)) {
                            list.Remove(fromRobot.RootNode);
                        }

                        if (!list.Contains(toRobot.RootNode)) {
                            list.Add(toRobot.RootNode);
                        }
                    }
                    else {
                        string text = string.Format(this.localizationService.GetText("RobotExchangeActionUnavailableSweptGeometry"), actionName);
                        this.messageService.AppendMessage(text, MessageLevel.Warning);
                    }
                };
                remapSweptGeometry();
            }
        }
    }
}
