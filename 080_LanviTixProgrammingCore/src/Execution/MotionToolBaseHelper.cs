/*
 * Maps KRL tool and base frames from the interpreter onto tool and base frames of the simulated
 * robot controller, and supplies the extra RCS actions some base kinds need around a motion. Each
 * lookup first tries the controller's configured tools and bases, which are wrapped once at
 * construction. When nothing matches, a hidden dynamic tool or base is created or reused and
 * updated from the KRL frame. Dynamic bases are cached in three case-insensitive dictionaries, and
 * base handling branches on frame kind: external kinematic, linked kinematic, external (conveyor)
 * base, or plain world base. Disposing disposes the wrappers and deletes every dynamic tool and
 * base this instance holds from the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Conversion.ComponentData;
using LanviTix.ProgrammingCore.Execution.Helper;
using LanviTix.ProgrammingCore.Execution.Planning;
using LanviTix.ProgrammingCore.RoboTeam;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.ProgrammingCore.Execution
{
    public class MotionToolBaseHelper : IDisposable
    {
        private readonly LanviTixMotionExecution motionExecution;
        /// <summary>
        /// Wrappers over the controller's tools as they were at construction; the lambda index i
        /// becomes each wrapper's position, so tools added later, such as a newly created dynamic
        /// tool, are never wrapped or matched here.
        /// </summary>
        private readonly List<SimulatingTool> robotTools;
        /// <summary>
        /// Base wrappers built the same way; the VC interpolator lookup relies on their index,
        /// treating Index + 1 as the KRL base number.
        /// </summary>
        private readonly List<SimulatingBase> robotBases;
        /// <summary>
        /// Dynamic bases keyed by mechanical type, with "NONE" used for the single world base; the
        /// comparer makes "none" and "NONE" the same entry.
        /// </summary>
        private readonly Dictionary<string, IRobotFrame> dynamicKrlBases;
        /// <summary>
        /// Dynamic bases on cooperating robots, keyed as "CoopIndex" + cooperation index + "_" +
        /// mechanical type, so the same type on two partners gets two bases.
        /// </summary>
        private readonly Dictionary<string, IRobotFrame> dynamicTeamKrlBases;
        /// <summary>
        /// Dynamic conveyor bases keyed by device name + "Eb" + the shift frame's string form, so
        /// several shifted bases of one device can coexist.
        /// </summary>
        private readonly Dictionary<string, IRobotFrame> dynamicExternalKrlBases;
        private readonly IRobotComponentDescription robotDescription;
        /// <summary>
        /// One dynamic tool shared by all unmatched tool frames; it is created lazily and
        /// overwritten on every unmatched lookup.
        /// </summary>
        private IRobotFrame dynamicKrlToolFrame;
        private bool disposed;

        internal MotionToolBaseHelper(LanviTixMotionExecution motionExecution)
        {
            this.motionExecution = motionExecution;
            this.robotTools = motionExecution.RobotController.Tools
                .Select((t, i) => new SimulatingTool(t, i, motionExecution.RobotController))
                .ToList();
            this.robotBases = motionExecution.RobotController.Bases
                .Select((t, i) => new SimulatingBase(t, i, motionExecution.RobotController))
                .ToList();
            this.robotDescription = motionExecution.RobotController.GetRobotDescription();
            this.dynamicKrlToolFrame = null;
            this.dynamicKrlBases = new Dictionary<string, IRobotFrame>(StringComparer.InvariantCultureIgnoreCase);
            this.dynamicTeamKrlBases = new Dictionary<string, IRobotFrame>(StringComparer.InvariantCultureIgnoreCase);
            this.dynamicExternalKrlBases = new Dictionary<string, IRobotFrame>(StringComparer.InvariantCultureIgnoreCase);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// May create or update a dynamic base as a side effect, because it goes through
        /// GetBaseFrameFromFrame.
        /// </summary>
        public string GetBaseFromFrame(IFrame baseFrame, int baseNumber)
        {
            return GetBaseFrameFromFrame(baseFrame, baseNumber).Name;
        }

        public string GetToolFromFrame(IFrame toolFrame, ILoadData load)
        {
            return GetToolFrameFromFrame(toolFrame, load).Name;
        }

        /// <summary>
        /// The null load lets tool matching ignore load data, and the base number -1 can never
        /// equal Index + 1 (Index starts at 0), so the VC path always falls back to matching by
        /// frame. The flag is true only for IP_RC interpolation.
        /// </summary>
        public FrameData GetFrameData(IFrame toolFrame, IFrame baseFrame, InterpolationMode interpolationMode)
        {
            return new FrameData(
                this.GetToolFrameFromFrame(toolFrame, null),
                this.GetBaseFrameFromFrame(baseFrame, -1),
                (interpolationMode == InterpolationMode.IP_RC),
                motionExecution.RobotController);
        }

        /// <summary>
        /// Throws for any frame without an external base description; otherwise returns the first
        /// valid world component whose name equals the device name ignoring case, or null when the
        /// world, its components or a match is missing.
        /// </summary>
        public ISimComponent GetConveyor(IFrame baseFrame)
        {
            IExternalBaseFrameSupplement externalBaseFrame = baseFrame.GetExternalBaseFrameDescription();
            if (externalBaseFrame == null)
            {
                throw new InvalidOperationException("Base is not an external base.");
            }

            return this.motionExecution.World?.Components?.FirstOrDefault(c =>
                c.IsValid && c.Name.Equals(externalBaseFrame.DeviceName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// External base frames never match a configured base, so they always come back as dynamic
        /// bases from EnsureDynamicBase.
        /// </summary>
        public IRobotFrame GetBaseFrameFromFrame(IFrame baseFrame, int baseNumber)
        {
            SimulatingBase simBase = this.GetMatchingBase(baseFrame, baseNumber);

            if (simBase == null)
            {
                return this.EnsureDynamicBase(baseFrame);
            }

            return simBase.RobotBaseFrame;
        }

        /// <summary>
        /// Because every unmatched call returns the same dynamic tool object, a caller holding an
        /// earlier result sees its transformation and load change with the next unmatched call. A
        /// null tool frame skips matching and gives the identity transformation.
        /// </summary>
        public IRobotFrame GetToolFrameFromFrame(IFrame toolFrame, ILoadData load)
        {
            SimulatingTool simTool = this.GetMatchingTool(toolFrame, load);

            if (simTool != null)
            {
                return simTool.RobotToolFrame;
            }

            // TOOL is not defined -> create a sitting tool
            this.EnsureDynamicKrlTool();

            // assign frame
            this.dynamicKrlToolFrame.TransformationInReference = (toolFrame != null) ?
                toolFrame.ToMatrix() : Matrix.Identity;

            // assign load
            if (load != null)
            {
                // With a null load the dynamic tool keeps whatever mass, inertia and center of
                // gravity an earlier call assigned.
                this.AssignLoad(load);
            }

            return this.dynamicKrlToolFrame;
        }

        /// <summary>
        /// Checks run in this order, and a plain world base gets an empty sequence. The returned
        /// sequences are lazy, so their conditions are evaluated only when the caller enumerates
        /// them.
        /// </summary>
        public IEnumerable<AdditionalMotionAction> GetBaseAdjustmentActions(IFrame baseFrame, PlannedMotion plannedMotion)
        {
            if (baseFrame.IsExternalBaseFrame())
            {
                return this.GetExternalBaseAdjustmentActions(baseFrame, plannedMotion);
            }

            if (baseFrame.IsExternalKinematicFrame())
            {
                return this.GetExternalKinematicBaseAdjustmentActions(baseFrame);
            }

            if (baseFrame.IsLinkedKinematicFrame())
            {
                return this.GetLinkedKinematicBaseAdjustmentActions(baseFrame);
            }

            return Array.Empty<AdditionalMotionAction>();
        }

        /// <summary>
        /// Controller cleanup only happens when disposing is true and not yet done, yet the flag is
        /// set either way, so a later call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                // dispose tools and bases
                foreach (var tool in this.robotTools)
                {
                    tool.Dispose();
                }

                foreach (var b in this.robotBases)
                {
                    b.Dispose();
                }

                // dispose dynamic krl tool and bases
                if (this.dynamicKrlToolFrame != null)
                {
                    // The dynamic tool is deleted even when it was an existing controller tool
                    // found by name rather than created here.
                    this.motionExecution.RobotController.DeleteTool(this.dynamicKrlToolFrame);
                }

                foreach (var b in this.dynamicKrlBases.Values)
                {
                    this.motionExecution.RobotController.DeleteBase(b);
                }

                foreach (var b in this.dynamicTeamKrlBases.Values)
                {
                    this.motionExecution.RobotController.DeleteBase(b);
                }

                foreach (var b in this.dynamicExternalKrlBases.Values)
                {
                    this.motionExecution.RobotController.DeleteBase(b);
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Returns the first wrapper whose Match accepts the frame and load; a null frame returns
        /// null, which sends the caller to the dynamic tool.
        /// </summary>
        private SimulatingTool GetMatchingTool(IFrame toolFrame, ILoadData loadData)
        {
            if (toolFrame == null)
            {
                return null;
            }

            return this.robotTools.FirstOrDefault(t => t.Match(toolFrame, loadData));
        }

        private void EnsureDynamicKrlTool()
        {
            if (this.dynamicKrlToolFrame != null)
            {
                return;
            }

            // Reuses a tool already on the controller with this name, compared ignoring case,
            // before creating one, so only one such tool exists per controller.
            this.dynamicKrlToolFrame = this.motionExecution.RobotController.Tools.FirstOrDefault(t =>
                "DynamicKrlTool".Equals(t.Name, StringComparison.InvariantCultureIgnoreCase));

            if (this.dynamicKrlToolFrame == null)
            {
                // we need a dynamic tool that carries the load data
                this.dynamicKrlToolFrame = this.motionExecution.RobotController.CreateTool("DynamicKrlTool");
            }

            // Hidden whether it was found or newly created.
            this.dynamicKrlToolFrame.IsVisible = false;
        }

        /// <summary>
        /// Properties the tool does not expose are skipped, and null load parts leave the old
        /// values in place. Mass is converted to the canonical unit when the property has a unit;
        /// otherwise the raw value is stored.
        /// </summary>
        private void AssignLoad(ILoadData load)
        {
            IProperty massProperty = this.dynamicKrlToolFrame.GetProperty("Mass");
            IProperty inertiaProperty = this.dynamicKrlToolFrame.GetProperty("Inertia");
            IProperty comProperty = this.dynamicKrlToolFrame.GetProperty("CenterOfGravity");

            if (massProperty != null)
            {
                if (load.M != null)
                {
                    massProperty.Value = massProperty.Unit?.ConvertToCanonical(load.M.Value) ?? load.M.Value;
                }
            }

            if (inertiaProperty != null && load.J != null)
            {
                inertiaProperty.Value = load.J.ToVector();
            }

            if (comProperty != null && load.Cm != null)
            {
                comProperty.Value = load.Cm.ToMatrix();
            }
        }

        /// <summary>
        /// Frame kinds are tested in the same order as in EnsureDynamicBase, so a frame that is
        /// both kinds is handled as the first one. External base frames return null here and always
        /// end up as dynamic bases.
        /// </summary>
        private SimulatingBase GetMatchingBase(IFrame baseFrame, int baseNumber)
        {
            if (baseFrame.IsExternalKinematicFrame())
            {
                IExternalKinematicFrameSupplement externalKinematicFrameDescription = baseFrame.GetExternalKinematicFrameDescription();
                return GetMatchingExternalKinematicBase(baseFrame, externalKinematicFrameDescription.Type);
            }
            else if (baseFrame.IsLinkedKinematicFrame())
            {
                var linkedKinematic = baseFrame.GetLinkedKinematicFrameDescription();
                return GetMatchingLinkedKinematicBase(baseFrame, linkedKinematic);
            }
            else if (baseFrame.IsExternalBaseFrame())
            {
                // We should not need a base for that
                return null;
            }

            // The VC path first tries the KRL base number, then falls back to the plain frame
            // match.
            if (this.motionExecution.IsVcMotionExecution)
            {
                // We can not use the enumeration of bases as KRL Base ID in VC interpolator
                return this.GetMatchingWorldBaseForVcInterpolator(baseFrame, baseNumber);
            }

            return this.GetMatchingWorldBase(baseFrame);
        }

        private SimulatingBase GetMatchingExternalKinematicBase(IFrame baseFrame, string type)
        {
            // Among bases matching frame and type, only one whose node count to the transformation
            // root is 0 is accepted; otherwise null, and a dynamic base is used.
            return this.robotBases.Where(b => b.Match(baseFrame, type)).FirstOrDefault(b => b.NodeCountToTransformationRoot == 0);
        }

        private SimulatingBase GetMatchingLinkedKinematicBase(IFrame baseFrame, ILinkedKinematicFrameSupplement linkedKinematic)
        {
            return this.robotBases.Where(b => b.Match(baseFrame, linkedKinematic)).FirstOrDefault(b => b.NodeCountToTransformationRoot == 0);
        }

        private SimulatingBase GetMatchingWorldBase(IFrame baseFrame)
        {
            // World bases are matched with the mechanical type "NONE", and the first match wins.
            return this.robotBases.FirstOrDefault(b => b.Match(baseFrame, "NONE"));
        }

        /// <summary>
        /// For base number 3 the candidate is the wrapper with Index 2. It is used only if its
        /// mechanical type is "NONE" and its original KRL frame equals the given frame within
        /// 1e-09; in every other case the first world base matching the frame is returned.
        /// </summary>
        private SimulatingBase GetMatchingWorldBaseForVcInterpolator(IFrame baseFrame, int baseNumber)
        {
            SimulatingBase databaseBase = this.robotBases.FirstOrDefault(b => b.Index + 1 == baseNumber);

            if (databaseBase == null)
            {
                return this.GetMatchingWorldBase(baseFrame);
            }
            else if (!string.Equals(databaseBase.MechType, "NONE", StringComparison.InvariantCultureIgnoreCase))
            {
                return this.GetMatchingWorldBase(baseFrame);
            }
            else if (!MotionConversionExtensions.IsEqual(databaseBase.OriginalKrlFrame, baseFrame, 1e-09))
            {
                return this.GetMatchingWorldBase(baseFrame);
            }
            else
            {
                return databaseBase;
            }
        }

        /// <summary>
        /// Covers every frame that found no configured base; kind-specific bases hang below a node
        /// and get their transformation in reference, while the world base falls through to the
        /// end.
        /// </summary>
        private IRobotFrame EnsureDynamicBase(IFrame baseFrame)
        {
            // base is not defined -> create a sitting base
            if (baseFrame.IsExternalKinematicFrame())
            {
                var externalKinematicFrameDescription = baseFrame.GetExternalKinematicFrameDescription();
                return this.EnsureDynamicExternalKinematicBase(baseFrame, externalKinematicFrameDescription);
            }

            if (baseFrame.IsLinkedKinematicFrame())
            {
                var linkedKinematicFrameDescription = baseFrame.GetLinkedKinematicFrameDescription();
                return this.EnsureDynamicLinkedKinematicBase(baseFrame, linkedKinematicFrameDescription);
            }

            if (baseFrame.IsExternalBaseFrame())
            {
                return this.EnsureDynamicExternalBase(baseFrame, baseFrame.GetExternalBaseFrameDescription());
            }

            // The world dynamic base shares the "NONE" cache entry and is positioned in world
            // coordinates after ToSimWorld conversion, so each call moves the one shared base.
            var robotBase = this.EnsureDynamicBaseForMechType("NONE");
            robotBase.TransformationInWorld = baseFrame.ToMatrix().ToSimWorld(this.motionExecution.RobotController);
            return robotBase;
        }

        private IRobotFrame EnsureDynamicLinkedKinematicBase(IFrame baseFrame, ILinkedKinematicFrameSupplement linkedKinematicFrameDescription)
        {
            var robotBase = this.EnsureDynamicBaseForCoopIndexAndMechType(linkedKinematicFrameDescription.CooperationIndex, linkedKinematicFrameDescription.Type);
            robotBase.TransformationInReference = baseFrame.ToMatrix();
            return robotBase;
        }

        private IRobotFrame EnsureDynamicExternalKinematicBase(IFrame baseFrame, IExternalKinematicFrameSupplement externalKinematicFrameDescription)
        {
            var robotBase = this.EnsureDynamicBaseForMechType(externalKinematicFrameDescription.Type);
            robotBase.TransformationInReference = baseFrame.ToMatrix();
            return robotBase;
        }

        private IRobotFrame EnsureDynamicBaseForMechType(string mechType)
        {
            if (this.dynamicKrlBases.TryGetValue(mechType, out IRobotFrame foundBase))
            {
                return foundBase;
            }

            // Names are "DynamicKrlBase" plus the type, e.g. "DynamicKrlBaseNONE", and the base is
            // hidden.
            var newDynamicRobotBase = this.motionExecution.RobotController.CreateBase("DynamicKrlBase" + mechType);
            newDynamicRobotBase.IsVisible = false;

            // Non-world bases are attached to the flange node of the component with this KSS
            // mechanical type; when no component has it, an exception is thrown before the base is
            // cached.
            if (!"NONE".Equals(mechType, StringComparison.InvariantCultureIgnoreCase))
            {
                // dynamic bases are moved grids, i.e. RFE/BASE/ROBROOT & Co. are on the robot servo controller
                IComponentDescription component = this.robotDescription.GetComponentByKssMechType(mechType, string.Empty);

                if (component == null)
                {
                    throw new InvalidOperationException($"No component found for KRL machine type \"{mechType}\".");
                }

                newDynamicRobotBase.Node = component.FlangeNode;
            }

            this.dynamicKrlBases.Add(mechType, newDynamicRobotBase);
            return newDynamicRobotBase;
        }

        private IRobotFrame EnsureDynamicBaseForCoopIndexAndMechType(int coopIndex, string mechType)
        {
            // For cooperation index 3 the key is "CoopIndex3_" followed by the type, and the base
            // name is "DynamicKrlBase" plus that key.
            string lookupKey = $"CoopIndex{coopIndex.ToString()}_{mechType}";
            if (this.dynamicTeamKrlBases.TryGetValue(lookupKey, out IRobotFrame foundBase))
            {
                return foundBase;
            }

            var coopController = this.GetRemoteController(coopIndex);
            // The base is attached to the flange of the cooperating robot's component for the
            // type, found through that robot's servo controller.
            var flangeNode = coopController.GetComponentByKrlMechType(mechType).GetServoController().FlangeNode;

            var newDynamicRobotBase = this.motionExecution.RobotController.CreateBase("DynamicKrlBase" + lookupKey);
            newDynamicRobotBase.IsVisible = false;
            newDynamicRobotBase.Node = flangeNode;

            this.dynamicTeamKrlBases.Add(lookupKey, newDynamicRobotBase);
            return newDynamicRobotBase;
        }

        private IRobotFrame EnsureDynamicExternalBase(IFrame baseFrame, IExternalBaseFrameSupplement externalBaseFrameSupplement)
        {
            // the transformation of the external base stem from the device id
            // but we may use multiple bases aside from the Eb0
            string key = externalBaseFrameSupplement.DeviceName + "Eb" + externalBaseFrameSupplement.ShiftFrame.ToString();
            if (!this.dynamicExternalKrlBases.TryGetValue(key, out IRobotFrame robotBaseFrame))
            {
                robotBaseFrame = this.motionExecution.RobotController.CreateBase(key);
                this.dynamicExternalKrlBases.Add(key, robotBaseFrame);
            }

            robotBaseFrame.Node = GetConveyor(baseFrame)?.RootNode;
            robotBaseFrame.TransformationInReference = baseFrame.ToMatrix();
            return robotBaseFrame;
        }

        private IRobotController GetRemoteController(int coopIndex)
        {
            // For a coop index, 2 is the first index coming from the ComBase (KRL index starts with 1 of course)
            // But we need the index in the remote list so reduce it by another 2
            int zeroBasedCoopIndex = coopIndex - 2;
            return (IRobotController)this.motionExecution.RobotController.Node.Component.GetCooperatingRobots()[
                zeroBasedCoopIndex].GetBehavior(BehaviorType.RobotController);
        }

        /// <summary>
        /// A motion that already has planned targets gets no action; a null or empty plan yields
        /// one action that runs before the RCS selects the motion type.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetExternalBaseAdjustmentActions(IFrame baseFrame, PlannedMotion plannedMotion)
        {
            if (plannedMotion != null && plannedMotion.PlannedTargets.Count > 0)
            {
                // Do not add externa base, only for teach.
                yield break;
            }

            yield return new AdditionalMotionAction(
                "AdjustExternalBase",
                () => this.AdjustExternalBase(baseFrame),
                MotionActionExecutionTime.BeforeRcsSelectMotionType);
        }

        /// <summary>
        /// Builds a new description rather than editing the supplement: the root is cloned (a null
        /// root stays null), the offset takes the six components of the base frame, and shift frame
        /// and absolute flag are copied. The motion driver then receives it through ExternalBase.
        /// </summary>
        private void AdjustExternalBase(IFrame baseFrame)
        {
            IExternalBaseFrameSupplement externalBaseFrame = baseFrame.GetExternalBaseFrameDescription();

            ExternalBaseDescription adjustedExternalBaseDescription = new ExternalBaseDescription();
            adjustedExternalBaseDescription.Root = (IFrame)((ICloneable)externalBaseFrame.Root)?.Clone();
            adjustedExternalBaseDescription.DeviceName = externalBaseFrame.DeviceName;
            adjustedExternalBaseDescription.Offset = new Frame()
            {
                X = baseFrame.X,
                Y = baseFrame.Y,
                Z = baseFrame.Z,
                A = baseFrame.A,
                B = baseFrame.B,
                C = baseFrame.C
            };

            adjustedExternalBaseDescription.ShiftFrame = externalBaseFrame.ShiftFrame;
            adjustedExternalBaseDescription.IsAbsolute = externalBaseFrame.IsAbsolute;

            // restore application data (other parameters are created or do not influence the RCS adjustment
            adjustedExternalBaseDescription.ApplicationData = motionExecution.GetExternalBaseApplicationData(baseFrame, ExternalBaseMode.External);

            externalBaseFrame.MotionDriver.ExternalBase(adjustedExternalBaseDescription);
        }

        /// <summary>
        /// VC execution yields nothing, and real RCS execution yields one action only when
        /// IsMultiTrafoKinematicUsedBefore is true for the local robot description.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetExternalKinematicBaseAdjustmentActions(IFrame baseFrame)
        {
            if (this.motionExecution.IsVcMotionExecution)
            {
                // No additional actions needed for the VC motion execution
                yield break;
            }

            IExternalKinematicFrameSupplement description = baseFrame.GetExternalKinematicFrameDescription();
            if (!this.IsMultiTrafoKinematicUsedBefore(this.robotDescription, description.Type))
            {
                // only multi-trafo kinematics need special RCS treatment
                yield break;
            }

            // multi-trafo kinematics: we need to ensure the correct frames are set beforeRcsSelectMotionType
            yield return new AdditionalMotionAction(
                "AdjustEkBaseDueToMultiTrafoKinematic",
                () => this.AdjustEkBaseDueToMultiTrafoKinematic(baseFrame),
                MotionActionExecutionTime.BeforeRcsSelectMotionType);
        }

        /// <summary>
        /// Works like the external kinematic case, but checks the cooperating robot's description
        /// and schedules the action after the RCS modifies the linked object frame.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetLinkedKinematicBaseAdjustmentActions(IFrame baseFrame)
        {
            if (this.motionExecution.IsVcMotionExecution)
            {
                // No additional actions needed for the VC motion execution
                yield break;
            }

            var description = baseFrame.GetLinkedKinematicFrameDescription();
            var cooperatingRobotDescription = this.GetRemoteController(description.CooperationIndex).GetRobotDescription();

            if (!this.IsMultiTrafoKinematicUsedBefore(cooperatingRobotDescription, description.Type))
            {
                // only multi-trafo kinematics need special RCS treatment
                yield break;
            }

            // multi-trafo kinematics: we need to ensure the correct frames are set after the linked object frame is modified
            yield return new AdditionalMotionAction(
                "AdjustLkBaseDueToMultiTrafoKinematic",
                () => this.AdjustLkBaseDueToMultiTrafoKinematic(baseFrame),
                MotionActionExecutionTime.AfterRcsModifyLinkedObjectFrame);
        }

        /// <summary>
        /// Order matters: both cell frames are written before SelectWorkFrames makes TOOL and
        /// OBJECT_&lt;type&gt; active, so the selection uses the new values. BASE_&lt;type&gt;
        /// holds the kinematic offset and OBJECT_&lt;type&gt; the frame itself.
        /// </summary>
        private void AdjustEkBaseDueToMultiTrafoKinematic(IFrame ekFrame)
        {
            // We need to store the transformations in appropriate RCS cell frames, and select them for the motions
            // Unfortunately, the ExecutionData only provides transformations to top-level cell frames (BASE / TOOL / OBJECT)
            IExternalKinematicFrameSupplement description = ekFrame.GetExternalKinematicFrameDescription();
            this.motionExecution.DirectRcsCommands.ModifyCellFrame($"BASE_{description.Type}", description.KinematicOffset.ToMatrix());
            this.motionExecution.DirectRcsCommands.ModifyCellFrame($"OBJECT_{description.Type}", ekFrame.ToMatrix());
            this.motionExecution.DirectRcsCommands.SelectWorkFrames("TOOL", $"OBJECT_{description.Type}");
        }

        /// <summary>
        /// Resolves the partner robot's RCS handle through its component, robot executor and RRS
        /// instance, then writes LINKED_OBJECT_&lt;type&gt; with the kinematic offset and the frame
        /// relative to that robot.
        /// </summary>
        private void AdjustLkBaseDueToMultiTrafoKinematic(IFrame lkFrame)
        {
            // Compare "AdjustEkBaseDueToMultiTrafoKinematic" for reason
            IRobotController cooperatingController = GetRemoteController(lkFrame.GetLinkedKinematicFrameDescription().CooperationIndex);
            IRrsRobotController cooperatingRrsController = cooperatingController.Node.Component.GetRobot().Executor.RrsRobotController;
            RcsHandleValue cooperatingRobotHandle = cooperatingRrsController.GetRrsRobotInstance().RcsHandle;
            ILinkedKinematicFrameSupplement description = lkFrame.GetLinkedKinematicFrameDescription();
            this.motionExecution.DirectRcsCommands.ModifyLinkedObjectFrame($"LINKED_OBJECT_{description.Type}", description.KinematicOffset.ToMatrix(), cooperatingRobotHandle, lkFrame.ToMatrix());
        }

        /// <summary>
        /// Scans positioners in order and stops at the first decisive one. With positioners [A
        /// single-flange, B multi-flange], type B gives true but type A gives false; with a
        /// multi-flange positioner first, any type gives true. When no positioner decides, the
        /// result is false.
        /// </summary>
        private bool IsMultiTrafoKinematicUsedBefore(IRobotComponentDescription robot, string mechtype)
        {
            foreach (var positioner in robot.WorkpiecePositioners)
            {
                if (positioner.HasMultipleFlangeNodes)
                {
                    // multi-trafo kinematics are treated with special RCS motions
                    return true;
                }

                if (positioner.KssMechType.Equals(mechtype, StringComparison.InvariantCultureIgnoreCase))
                {
                    // if we see the mech type in a non-multi trafo first, we can quit
                    return false;
                }
            }

            // multi trafo kinematic type not found. No special treatment
            return false;
        }
    }
}
