/*
 * Manages the geometry, axis numbering and ramp stop group of one kinematic node. Attach methods
 * open a transaction through a transaction service, which is either injected or resolved on first
 * use from the service provider. They then add frames, TCPs and references to the node's first
 * geometric state. In back-to-model environments they only look up and update structures that
 * already exist, by name. To find this node's ramp stop group, the service collects every node on
 * the controller's machines, keeps configured groups as reserved, computes groups for the rest,
 * moves colliding ids upward, and then looks up the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;


namespace BelneVel.MadaConfiguration.Model
{
    public class KinematicNodeService : IKinematicNodeService
    {
        /// <summary>
        /// Default base frame name. When a frame is attached under this name it also gets the
        /// flange base flag, and lookups for this name search by that flag instead of by display
        /// name.
        /// </summary>
        public const string FlangeBaseName = "Flange Base";

        public const string MeasurementPinName = "Measurement Pin";

        /// <summary>
        /// Group id for simulated axes. A configured value equal to this is not treated as a
        /// reservation, and the computed groups always put every simulated node under this key.
        /// </summary>
        private const int SimulatedAxesRampStopGroup = 32;

        private readonly IMadaServices madaServices;

        private readonly IKinematicNode node;

        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Loaded on first access through KinematicNodeParametersKrc and reused afterwards.
        /// </summary>
        private IKinematicNodeParametersKrc kinematicNodeParametersKrc;

        /// <summary>
        /// Either passed to the second constructor or resolved lazily from the service provider by
        /// TransactionService.
        /// </summary>
        private ITransactionService transactionService;

        public KinematicNodeService(IKinematicNode node, IMadaServices madaServices, IServiceProvider serviceProvider)
        {
            this.node = node;
            this.madaServices = madaServices;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Passes a null provider, so TransactionService works here only through the given
        /// transactionService.
        /// </summary>
        public KinematicNodeService(IKinematicNode node, IMadaServices madaServices, ITransactionService transactionService)
            : this(node, madaServices, (IServiceProvider)null)
        {
            this.transactionService = transactionService;
        }

        private IKinematicNodeParametersKrc KinematicNodeParametersKrc
        {
            // Requests parameters for this node and the current environment context. A null result
            // is not cached, so it would be requested again on the next access.
            get { return kinematicNodeParametersKrc ?? (kinematicNodeParametersKrc = madaServices.ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, madaServices.EnvironmentContext)); }
        }

        private ITransactionService TransactionService
        {
            get { return transactionService ?? (transactionService = this.serviceProvider.GetService<ITransactionService>()); }
        }

        public bool HasMeasurementPin
        {
            // True when any tool TCP of the node carries the measurement pin flag, whatever its
            // name.
            get { return GetMeasurementPinTcp() != null; }
        }

        /// <summary>
        /// The flange flag is set inside the same transaction as the frame, so the committed frame
        /// is already findable by GetBaseGeometricFrame(FlangeBaseName).
        /// </summary>
        public IGeometricFrame AttachBaseFrame(Frame offset, string name = FlangeBaseName)
        {
            IGeometricFrame state;
            using (var transaction = TransactionService.GetTransaction("AttachBaseFrame", true))
            {
                state = AttachBaseFrameInternal(offset, name);
                if (name == FlangeBaseName)
                {
                    state.SetFlangeBaseFlag(true);
                }

                transaction.Commit();
            }

            return state;
        }

        public IGeometricTcp AttachMeasurementPin(Frame offset)
        {
            // AttachToolFrame commits its own transaction, so the measurement pin flag is set
            // after that commit, outside any transaction opened here.
            var state = AttachToolFrame(offset, MeasurementPinName);
            state.SetMeasurementPinFlag(true);
            return state;
        }

        public IGeometricTcp AttachMeasurementPin(Frame offset, string name)
        {
            var state = AttachToolFrame(offset, name);
            state.SetMeasurementPinFlag(true);
            return state;
        }

        /// <summary>
        /// Reuses the parent's first geometric state and first frame reference, creating either one
        /// if missing. Each call adds a new hidden attachment frame to the parent and retargets
        /// that single reference to it. The node's first state is then parented to the reference;
        /// its offset changes only when one is given.
        /// </summary>
        public IGeometricState AttachToParent(IPhysicalObject parent, Frame? offset = null)
        {
            IGeometricState state;
            using (var transaction = TransactionService.GetTransaction("Attach to Parent", true))
            {
                var parentState = parent.GeometricStates.Count <= 0
                    ? parent.GeometricStates.AddNew()
                    : parent.GeometricStates[0];
                var fr = parentState.FrameReferences.Count <= 0
                    ? parentState.FrameReferences.AddNew()
                    : parentState.FrameReferences[0];
                var frame = parent.GeometricFrames.AddNew();
                frame.DisplayName = $"Attachment point {parent.DisplayName}";
                frame.InvisibleToUser = true;
                fr.GeometricFrame = frame;
                fr.DisplayName = $"Reference {frame.DisplayName}";
                state = node.GeometricStates.Count <= 0
                    ? node.GeometricStates.AddNew()
                    : node.GeometricStates[0];
                state.ParentFrame = fr;
                if (offset != null)
                {
                    state.Offset = offset.Value;
                }

                transaction.Commit();
            }

            return state;
        }

        public IGeometricTcp AttachToolFrame(Frame offset, string name = "Tcp")
        {
            IGeometricTcp state;
            using (var transaction = TransactionService.GetTransaction("AttachToolFrame", true))
            {
                state = AttachToolFrameInternal(offset, name);

                transaction.Commit();
            }

            return state;
        }

        /// <summary>
        /// Robot axes get a 1-based machine index. External axes are numbered from 7, and a node
        /// without a machine gets 1. Example: with a controller whose sequence is robot axes, then
        /// E1 (KRC interpolator), then E2, the robot nodes are skipped, E1 gets 7 and E2 gets 8.
        /// </summary>
        public int GetMachineDatAxisIndex()
        {
            if (IsRobotAxis())
            {
                return node.GetIndex(scope: IndexScope.Machine, baseIndex: 1);
            }

            var machine = node.KinematicMachine;
            if (machine == null)
            {
                return 1;
            }

            // Without a controller there is no node sequence to walk, so the index falls back to
            // the node's own machine-scope index that ignores the robot.
            return machine.Controller == null ? node.GetIndex(scope: IndexScope.Machine, baseIndex: 7, ignoreRobot: true) : GetTheAxisIndex(machine.Controller, node, 7);
        }

        public string GetAxisIdentifier()
        {
            return node.GetIdentifier();
        }

        public int GetAxisIndex(AxisIndexScope scope, int baseIndex = 0, bool ignoreRobot = false)
        {
            // Only AxisIndexScope.Interpolator maps to the interpolator scope; every other value
            // maps to the machine scope.
            return node.GetIndex(scope == AxisIndexScope.Interpolator ? IndexScope.Interpolator : IndexScope.Machine, baseIndex, ignoreRobot);
        }

        public Frame? GetBaseFrame(string name = FlangeBaseName)
        {
            var state = GetBaseGeometricFrame(name);
            return state?.Offset;
        }

        public IGeometricFrame GetBaseGeometricFrame(string name = FlangeBaseName)
        {
            // The flange is found by its flag, so it is still found after being renamed. Other
            // names must match DisplayName exactly, and the first match wins.
            if (name == FlangeBaseName)
            {
                return node.GeometricFrames
                    .FirstOrDefault(t => t.IsFlangeBase());
            }

            return node.GeometricFrames
                .FirstOrDefault(gf => gf.DisplayName == name);
        }

        public Frame? GetFlangeFrame()
        {
            return GetBaseFrame(FlangeBaseName);
        }

        /// <summary>
        /// Precondition: a flange base frame must already be attached. Otherwise flange is null and
        /// the assignment throws.
        /// </summary>
        public void SetFlangeFrame(Frame frame)
        {
            var flange = GetBaseGeometricFrame(FlangeBaseName);
            flange.Offset = frame;
        }

        public Frame GetMeasurementPin()
        {
            var state = GetMeasurementPinTcp();
            // Returns a default-constructed Frame when no pin exists, so callers that must tell
            // absence apart should check HasMeasurementPin.
            return state?.Offset ?? new Frame();
        }

        public IGeometricTcp GetMeasurementPinTcp()
        {
            return node.ToolsTcp.FirstOrDefault(t => t.IsMeasurementPin());
        }

        public IGeometricTcp GetGeometricTcp(string name)
        {
            return node.ToolsTcp.FirstOrDefault(t => t.DisplayName == name);
        }

        public Frame GetTransformation()
        {
            return GetDefaultState().Offset;
        }

        /// <summary>
        /// May write to the model: if the node has no geometric state, one is created and committed
        /// in its own transaction. GetTransformation and the attach helpers therefore always get a
        /// state at index 0.
        /// </summary>
        public IGeometricState GetDefaultState()
        {
            if (node.GeometricStates.Count <= 0)
            {
                using (var transaction = TransactionService.GetTransaction("AddGeometricState", true))
                {
                    node.GeometricStates.AddNew();
                    transaction.Commit();
                }
            }

            return node.GeometricStates[0];
        }

        public bool IsRobotAxis()
        {
            return madaServices.GetKinematicMachineServices(node.KinematicMachine).IsRobot();
        }

        public void SetTransformation(Frame offset)
        {
            // Not wrapped in a transaction here; only the possible creation of the default state
            // is.
            GetDefaultState().Offset = offset;
        }

        /// <summary>
        /// Returns false only when the Interpolator parameter exists, its value is not "KRC", and
        /// the EMI interface is disabled. A missing Interpolator parameter counts as a KRC axis.
        /// </summary>
        public bool IsKrcInterpolatorAxis()
        {
            if (KinematicNodeParametersKrc.Interpolator.Exists &&
                KinematicNodeParametersKrc.Interpolator.Value != "KRC" &&
                !KinematicNodeParametersKrc.EmiInterfaceEnabled.Value)
            {
                return false;
            }

            return true;
        }

        public int GetRampStopGroup()
        {
            // Without a controller the list is empty, no groups are built, and the method returns
            // 0.
            var availableNodes =
                node.KinematicMachine.Controller != null ?
                madaServices.GetKinematicMachines(node.KinematicMachine.Controller).SelectMany(machine => machine.KinematicNodes).ToList() :
                new List<IKinematicNode>();
            // This call removes nodes with a configured group from availableNodes, so only the
            // remaining nodes are computed.
            var groups = GetReservedRampStopGroupIds(availableNodes);
            foreach (var computeGroup in GetComputedRampStopGroupIds(availableNodes))
            {
                var newGroupId = computeGroup.Key;
                // A computed id that is already taken moves up to the next free id. Example:
                // reserved {2}, computed {2, 3}: computed 2 becomes 3, then computed 3 collides
                // and becomes 4.
                while (groups.ContainsKey(newGroupId))
                {
                    newGroupId++;
                }

                groups.Add(newGroupId, computeGroup.Value);
            }

            // When no group holds this node, FirstOrDefault returns a default pair whose Value is
            // null, which leads to the 0 result.
            var group = groups.FirstOrDefault(g => g.Value.Contains(node));

            if (group.Value == null)
            {
                return 0;
            }

            return group.Key;
        }

        private IGeometricFrame AttachBaseFrameInternal(Frame offset, string name)
        {
            var defaultState = GetDefaultState();
            string refName = name + " Reference";
            IGeometricFrame frame;
            IFrameReference fr;
            // In back-to-model environments the structure must already exist. A missing frame or
            // reference throws MadaConfigException, and a duplicate name makes SingleOrDefault
            // throw.
            if (madaServices.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel ||
                madaServices.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel)
            {
                frame = node.GeometricFrames.SingleOrDefault(gf => gf.DisplayName == name);
                if (frame == null)
                {
                    throw new MadaConfigException("Base frame not found inside model. Change of structure not supported.");
                }

                fr = defaultState.FrameReferences.SingleOrDefault(r => r.DisplayName == refName);
                if (fr == null)
                {
                    throw new MadaConfigException("Base frame reference not found inside model. Change of structure not supported.");
                }
            }
            else
            {
                // The normal path always adds a new visible frame and a new reference on the
                // default state, so repeated calls with the same name create duplicates.
                frame = node.GeometricFrames.AddNew();
                frame.InvisibleToUser = false;
                fr = defaultState.FrameReferences.AddNew();
            }

            // Both paths end here: name, offset and reference link are written, so in
            // back-to-model the existing frame gets the new offset.
            frame.DisplayName = name;
            frame.Offset = offset;
            fr.GeometricFrame = frame;
            fr.DisplayName = refName;
            return frame;
        }

        private IGeometricTcp AttachToolFrameInternal(Frame offset, string name)
        {
            var defaultState = GetDefaultState();
            var nameRef = name + " Reference";

            IGeometricTcp tcp;
            ITcpReference tr;
            // Same branching as AttachBaseFrameInternal, but for TCPs and their TCP references.
            if (madaServices.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel ||
                madaServices.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel)
            {
                tcp = node.ToolsTcp.SingleOrDefault(tt => tt.DisplayName == name);
                if (tcp == null)
                {
                    throw new MadaConfigException("Tcp frame not found inside model. Change of structure not supported.");
                }

                tr = defaultState.TcpReferences.SingleOrDefault(r => r.DisplayName == nameRef);
                if (tr == null)
                {
                    throw new MadaConfigException("Tcp frame reference not found inside model. Change of structure not supported.");
                }
            }
            else
            {
                tcp = node.ToolsTcp.AddNew();
                tr = defaultState.TcpReferences.AddNew();
            }

            tcp.DisplayName = name;
            tcp.Offset = offset;
            tr.Tcp = tcp;
            tr.DisplayName = nameRef;
            return tcp;
        }

        /// <summary>
        /// Precedence is robot or RobRoot machine → 1, then simulated node → 32, then uncoupled
        /// base kinematic → 1. Anything else gets 2 plus one for each earlier non-robot PLCROBOT or
        /// CONVEYOR machine on the same controller. Example: machines robot, conveyor A, conveyor B
        /// give conveyor B the group 3.
        /// </summary>
        private int ComputeRampStopGroup(IKinematicMachine kinematicMachine, IKinematicNode kinematicNode)
        {
            var isSimulated = madaServices.IsSimulatedNode(kinematicNode);
            var isRobot = madaServices.GetKinematicMachineServices(kinematicMachine).IsRobot();
            var isRobRoot = madaServices.GetKinematicMachineServices(kinematicMachine).IsRobRootKinematic();
            var isCoupled = madaServices.GetCouplingGroup(kinematicNode) != null;

            if (isRobot || isRobRoot)
            {
                return 1;
            }

            if (isSimulated)
            {
                return SimulatedAxesRampStopGroup;
            }

            if (IsBaseKinematic(kinematicMachine) && !isCoupled)
            {
                return 1;
            }

            // Ramp stop group 2 is for PLCrobot & Conveyors
            var expectedRampStopGroup = 2;

            // Returns as soon as the node's own machine is reached in the controller's machine
            // order. If the machine is not in that list, the exception below is thrown.
            foreach (var m in madaServices.GetKinematicMachines(kinematicMachine.Controller))
            {
                if (m == kinematicMachine)
                {
                    return expectedRampStopGroup;
                }

                var ms = madaServices.GetKinematicMachineServices(m);

                if (ms.GetExKinType() == KrcTypes.ExKinType.PLCROBOT ||
                    ms.GetExKinType() == KrcTypes.ExKinType.CONVEYOR)
                {
                    if (ms.IsRobot())
                    {
                        continue;
                    }

                    expectedRampStopGroup++;
                }
            }

            throw new InvalidOperationException("Should never reach this code...");
        }

        /// <summary>
        /// Simulated and coupling nodes are taken out first. The rest are grouped per machine via
        /// ComputeRampStopGroup.
        /// </summary>
        private Dictionary<int, IList<IKinematicNode>> GetComputedRampStopGroupIds(List<IKinematicNode> availableNodes)
        {
            var computedGroups = new Dictionary<int, IList<IKinematicNode>>();
            var simulatedNodes = FindAllAndRemove(availableNodes, n => madaServices.IsSimulatedNode(n));
            var couplingNodes = FindAllAndRemove(availableNodes, n => madaServices.IsCouplingNode(n));

            foreach (var machineNodes in availableNodes.GroupBy(n => n.KinematicMachine))
            {
                foreach (var node in machineNodes)
                {
                    var groupId = ComputeRampStopGroup(machineNodes.Key, node);
                    if (!computedGroups.ContainsKey(groupId))
                    {
                        computedGroups[groupId] = new List<IKinematicNode>();
                    }

                    computedGroups[groupId].Add(node);
                }
            }

            foreach (var node in couplingNodes)
            {
                // A coupling node joins the group already holding a node with the same coupling
                // group id, or else opens a new one. Example: keys {1, 2}, nodes C1 and C2 in
                // group "A": C1 opens 3 and C2 finds C1 in 3.
                var groupId = GetGroupIdOfCouplingGroup(computedGroups, madaServices.GetCouplingGroupId(node));
                if (!computedGroups.ContainsKey(groupId))
                {
                    computedGroups[groupId] = new List<IKinematicNode>();
                }

                computedGroups[groupId].Add(node);
            }

            // Assigned last, so it replaces whatever list was under this key before.
            computedGroups[SimulatedAxesRampStopGroup] = new List<IKinematicNode>(simulatedNodes);

            return computedGroups;
        }

        private int GetGroupIdOfCouplingGroup(Dictionary<int, IList<IKinematicNode>> groups, string groupId)
        {
            foreach (var group in groups)
            {
                if (group.Value.Any(kn => Equals(madaServices.GetCouplingGroupId(kn), groupId)))
                {
                    return group.Key;
                }
            }

            // New id is one past the highest existing key, or 1 when there are no groups yet.
            return !groups.Keys.Any() ? 1 : (groups.Keys.Max() + 1);
        }

        /// <summary>
        /// Mutates the passed list: matches are removed from it and returned as a separate list.
        /// </summary>
        private IEnumerable<T> FindAllAndRemove<T>(List<T> elements, Predicate<T> match)
        {
            var found = elements.FindAll(match);
            found.ForEach(e => elements.Remove(e));
            return found;
        }

        private Dictionary<int, IList<IKinematicNode>> GetReservedRampStopGroupIds(IList<IKinematicNode> availableNodes)
        {
            var reservedGroups = new Dictionary<int, IList<IKinematicNode>>();

            // Iterates backwards so RemoveAt does not shift the indices still to be visited. Nodes
            // configured with group 32 stay in the list and go through the computed path.
            for (int i = availableNodes.Count - 1; i >= 0; i--)
            {
                var node = availableNodes[i];
                var groupId = 0;
                if (TryGetConfiguredRampStopGroup(node, out groupId))
                {
                    if (groupId == SimulatedAxesRampStopGroup)
                    {
                        continue;
                    }

                    if (!reservedGroups.ContainsKey(groupId))
                    {
                        reservedGroups[groupId] = new List<IKinematicNode>();
                    }

                    availableNodes.RemoveAt(i);
                    reservedGroups[groupId].Add(node);
                }
            }

            return reservedGroups;
        }

        /// <summary>
        /// Walks the controller's node sequence from baseIndex. Robot nodes are skipped, and nodes
        /// with a non-KRC interpolator do not use up an index. If theNode is never reached, the
        /// interpolator-scope index is used instead.
        /// </summary>
        private int GetTheAxisIndex(IDeviceController controller, IKinematicNode theNode, int baseIndex)
        {
            var currentIndex = baseIndex;
            foreach (var node in madaServices.GetKinematicNodeSequence(controller))
            {
                if (node.KinematicMachine.IsRobot)
                {
                    continue;
                }

                if (node.Equals(theNode))
                {
                    return currentIndex;
                }

                var parms = madaServices.ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, madaServices.EnvironmentContext);
                if (parms.Interpolator.Exists && parms.Interpolator.Value != "KRC")
                {
                    continue;
                }

                currentIndex++;
            }

            return theNode.GetIndex(scope: IndexScope.Interpolator, baseIndex: 7, ignoreRobot: true);
        }

        /// <summary>
        /// These external kinematic types count as base kinematics and get ramp stop group 1 unless
        /// coupled.
        /// </summary>
        private bool IsBaseKinematic(IKinematicMachine kinematicMachine)
        {
            var t = madaServices.GetKinematicMachineServices(kinematicMachine).GetExKinType();
            switch (t)
            {
                case KrcTypes.ExKinType.ROBOT:
                case KrcTypes.ExKinType.ROBROOT:
                case KrcTypes.ExKinType.UNIVERSAL:
                case KrcTypes.ExKinType.POSITIONER:
                case KrcTypes.ExKinType.GANTRY:
                case KrcTypes.ExKinType.TAISAXIS:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Succeeds only when the parameters and the RampStopGroup parameter are present and the
        /// parameter exists; otherwise groupId stays 0 and the result is false.
        /// </summary>
        private bool TryGetConfiguredRampStopGroup(IKinematicNode kinematicNode, out int groupId)
        {
            groupId = 0;

            var parms = madaServices.ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(kinematicNode, madaServices.EnvironmentContext);
            if (parms != null && parms.RampStopGroup != null && parms.RampStopGroup.Exists)
            {
                groupId = parms.RampStopGroup.Value;
                return true;
            }

            return false;
        }
    }
}
