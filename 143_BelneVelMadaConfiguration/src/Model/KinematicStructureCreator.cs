/*
 * Builds a machine's kinematic structure in the object store. AddKinematicRootStructure gives the
 * machine its root geometric state and offset. Then an AddKinematicStructure overload creates
 * kinematic nodes and links each one to its parent through a new geometric state. Base and TCP
 * frames can then be attached to the machine's end node. The AddKinematicStructure overloads throw
 * MadaConfigException when the machine has no geometric state, so the root structure has to be
 * added first. Most newly created states and frames get access rights from one access rights
 * manager, which is either injected or resolved once from the service provider.
 */
namespace BelneVel.MadaConfiguration.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore.DomainObjects;

    using JetBrains.Annotations;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.AccessRights;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.MadaConfiguration.Exceptions;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.KrcTypes;

    public class KinematicStructureCreator : IKinematicStructureCreator
    {
        private readonly IMadaServices madaServices;

        private readonly IServiceProvider serviceProvider;

        private readonly IObjectStoreConnector objectStoreConnector;

        /// <summary>
        /// Not readonly because the AccessRightsManager property fills it on first use when it was
        /// not supplied through the constructor.
        /// </summary>
        private IAccessRightsManager accessRightsManager;

        /// <summary>
        /// With this constructor no access rights manager is stored, so it is looked up from the
        /// service provider on first use.
        /// </summary>
        public KinematicStructureCreator(IMadaServices madaServices, IObjectStoreConnector objectStoreConnector, IServiceProvider serviceProvider)
        {
            this.madaServices = madaServices;
            this.objectStoreConnector = objectStoreConnector;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The service provider is passed as null, so this instance depends on the supplied access
        /// rights manager.
        /// </summary>
        public KinematicStructureCreator(IMadaServices madaServices, IObjectStoreConnector objectStoreConnector, IAccessRightsManager accessRightsManager)
            : this(madaServices, objectStoreConnector, (IServiceProvider)null)
        {
            this.accessRightsManager = accessRightsManager;
        }

        private IAccessRightsManager AccessRightsManager
        {
            get
            {
                // The ?? with assignment resolves the service once and caches it in the field, so
                // later calls reuse the same instance.
                return this.accessRightsManager ?? (this.accessRightsManager = this.serviceProvider.GetService<IAccessRightsManager>());
            }
        }

        /// <summary>
        /// Ensures the machine has a root geometric state and sets its offset to rootFrame; calling
        /// it again only replaces the offset of the first state.
        /// </summary>
        public void AddKinematicRootStructure(IKinematicMachine machine, Frame rootFrame, IList<AccessRightEntry> accessRightEntries)
        {
            // If there is already a geometric state defined we use this data as base.
            IGeometricState rootState;
            // Only a newly created root state gets the hidden attachment frame, its reference and
            // access rights; an existing first state keeps its frames and rights untouched.
            if (machine.GeometricStates.Count == 0)
            {
                rootState = machine.GeometricStates.AddNew();

                IGeometricFrame frame = machine.GeometricFrames.AddNew();
                frame.DisplayName = "Attachment point foot";
                frame.InvisibleToUser = true;
                IFrameReference frameReference = rootState.FrameReferences.AddNew();
                frameReference.GeometricFrame = frame;
                frameReference.DisplayName = "Reference " + frame.DisplayName;
                this.AccessRightsManager.SetAccessRightsForTools(rootState, accessRightEntries);
            }
            else
            {
                rootState = machine.GeometricStates[0];
            }

            rootState.Offset = rootFrame;
        }

        /// <summary>
        /// Builds a single linear chain with one node per entry of the description. For a count of
        /// 3, node 1 is attached to the machine with entry 0, node 2 to node 1 with entry 1, and
        /// node 3 to node 2 with entry 2.
        /// </summary>
        public void AddKinematicStructure(IKinematicMachine machine, TrafoDescription kinematicDescription, IList<AccessRightEntry> accessRightEntries)
        {
            if (machine.GeometricStates.Count == 0)
            {
                throw new MadaConfigException("No root geometric state for machine '" + machine.Name + "' found!");
            }

            // Holds the current parent; it starts at the machine and moves to each new node.
            IPhysicalObject rootGeometricState = machine;

            for (int i = 0; i < kinematicDescription.Count; i++)
            {
                IKinematicNode axisNode = this.objectStoreConnector.Create<IKinematicNode>("DefaultAxisName");
                axisNode.DisplayName = "DefaultAxisName";

                // The node is added to the machine before it is attached, so AttachToParent works
                // on a node that already belongs to the machine.
                this.objectStoreConnector.Add(machine.KinematicNodes, axisNode);

                // Add new geometric state to the node.
                IGeometricState state = this.madaServices.GetKinematicNodeService(axisNode).AttachToParent(rootGeometricState, kinematicDescription[i]);

                this.AccessRightsManager.SetAccessRightsForTools(state, accessRightEntries);

                rootGeometricState = axisNode;
            }
        }

        /// <summary>
        /// Builds a tree from several transformation descriptions whose axis sequences can share
        /// axes; each distinct axis gets exactly one node, and each parent-child link is created
        /// once.
        /// </summary>
        public void AddKinematicStructure(
            IKinematicMachine machine,
            [NotNull] IList<TrafoDescription> kinematicDescriptions,
            IList<AccessRightEntry> accessRightEntries)
        {
            // Validate kinematic descriptions.
            if (kinematicDescriptions == null)
            {
                throw new ArgumentNullException("kinematicDescriptions");
            }

            if (kinematicDescriptions.Count <= 1)
            {
                throw new ArgumentException("Value must contain at least to transformations.", "kinematicDescriptions");
            }

            if (kinematicDescriptions.Any(k => k.AxisSequence == null || k.AxisSequence.Count == 0))
            {
                throw new ArgumentException("Axis sequence needs to be defined in transformations.", "kinematicDescriptions");
            }

            // The None axis has no node, so it cannot take part in an axis sequence.
            if (kinematicDescriptions.Any(k => k.AxisSequence.Contains(ExternalAxis.None)))
            {
                throw new ArgumentException("Axis sequence must not contain the None axis.", "kinematicDescriptions");
            }

            if (machine.GeometricStates.Count == 0)
            {
                throw new MadaConfigException("No root geometric state for machine '" + machine.Name + "' found!");
            }

            // Create full axis range.
            // The order of the nodes is important.
            var axes = kinematicDescriptions
                .SelectMany(k => k.AxisSequence)
                .Where(e => e != ExternalAxis.None)
                .Distinct()
                .OrderBy(e => e)
                .ToList();

            // Create axis.
            var axisMap = new Dictionary<ExternalAxis, IKinematicNode>();
            foreach (ExternalAxis axis in axes)
            {
                // Trim('E') removes 'E' characters from both ends of the enum name, so an
                // enumerator named E1 would give Axis1.
                string discreteName = "Axis" + axis.ToString().Trim('E');
                IKinematicNode node = this.objectStoreConnector.Create<IKinematicNode>(discreteName);
                node.DisplayName = discreteName;

                this.objectStoreConnector.Add(machine.KinematicNodes, node);
                // Distinct above makes every key unique, so Dictionary.Add does not meet a
                // duplicate here.
                axisMap.Add(axis, node);
            }

            // Holds "parent-child" name keys, compared case-insensitively. For sequences [E1, E2]
            // and [E1, E3], the machine-Axis1 link is created by the first description and skipped
            // in the second, so the first description that lists a link decides its
            // transformation.
            var addedGeometricStates = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (var kinematicDescription in kinematicDescriptions)
            {
                // Walks each sequence from its last axis to its first. Entry i gives the
                // transformation from the axis at i-1, or from the machine when i is 0, to the
                // axis at i.
                for (int i = kinematicDescription.AxisSequence.Count - 1; i >= 0; i--)
                {
                    var parent = i != 0 ? axisMap[kinematicDescription.AxisSequence[i - 1]] : (IPhysicalObject)machine;
                    var childNode = axisMap[kinematicDescription.AxisSequence[i]];

                    string key = parent.Name + "-" + childNode.Name;
                    if (!addedGeometricStates.Contains(key))
                    {
                        IKinematicNodeService childNodeService = this.madaServices.GetKinematicNodeService(childNode);

                        Frame transformation = kinematicDescription[i];

                        // Add new geometric state to the node.
                        IGeometricState state = childNodeService.AttachToParent(parent, transformation);
                        state.DisplayName = key;

                        // The postfix is set only for the axis at the end of a sequence, and only
                        // when this description is the one that creates that link.
                        if (i == kinematicDescription.AxisSequence.Count - 1)
                        {
                            childNode.SetTransformationNamePostfix(kinematicDescription.TransformationNamePostfix);
                        }

                        this.AccessRightsManager.SetAccessRightsForTools(state, accessRightEntries);

                        addedGeometricStates.Add(key);
                    }
                }
            }
        }

        /// <summary>
        /// Chains every node in machine.KinematicNodes in stored order. With 3 nodes: node 1 hangs
        /// on the root state's first frame reference, which is created if missing. Node 1 gets the
        /// frame "Attachment point Axis 1", which node 2 hangs on, and node 2 gets "Axis 2", which
        /// node 3 hangs on. Node 3 gets no frame, since counter 3 is not below max 3.
        /// </summary>
        public void AddKinematicStructure(IKinematicMachine machine, IList<AccessRightEntry> accessRightEntries)
        {
            if (machine.GeometricStates.Count == 0)
            {
                throw new MadaConfigException("No root geometric state for machine '" + machine.Name + "' found!");
            }

            // add tools to every axis
            IGeometricState parentState = machine.GeometricStates[0];
            IFrameReference frameRef = parentState.FrameReferences.Count == 0
                                           ? parentState.FrameReferences.AddNew()
                                           : parentState.FrameReferences[0];

            // counter is 1-based and is compared with the node count, so the last node is the only
            // one left without an attachment frame.
            var counter = 1;
            var max = machine.KinematicNodes.Count;
            foreach (IKinematicNode node in machine.KinematicNodes)
            {
                parentState = node.GeometricStates.AddNew();
                // frameRef still points at the previous node's reference here and is replaced only
                // after this assignment.
                parentState.ParentFrame = frameRef;

                if (counter < max)
                {
                    IGeometricFrame frame = node.GeometricFrames.AddNew();
                    frame.DisplayName = string.Format("Attachment point Axis {0}", counter);
                    frame.InvisibleToUser = true;
                    frameRef = parentState.FrameReferences.AddNew();
                    frameRef.GeometricFrame = frame;
                    frameRef.DisplayName = "Reference " + frame.DisplayName;
                }

                counter++;

                // Runs for every new state, including the last node's, which has no attachment
                // frame.
                this.AccessRightsManager.SetAccessRightsForTools(parentState, accessRightEntries);
            }
        }

        /// <summary>
        /// Uses the machine services' end node when they are available, otherwise the machine's
        /// default end node, and attaches a "Flange Base" frame at the given offset to it. The same
        /// end node is returned.
        /// </summary>
        public IKinematicNode AddBaseToMachine(IKinematicMachine machine, Frame offset, IList<AccessRightEntry> accessRightEntries, bool isRobRootKinematic = false)
        {
            IKinematicMachineServices machineServices = this.madaServices.GetKinematicMachineServices(machine);
            IKinematicNode endNode = machineServices != null ? machineServices.GetKinematicEndNode() : machine.GetDefaultEndnode();
            IGeometricFrame flange = this.madaServices.GetKinematicNodeService(endNode).AttachBaseFrame(offset, "Flange Base");
            this.AccessRightsManager.SetAccessRightsForTools(flange, accessRightEntries);

            // Add compatible type to flange so we can use it to attach the endnode to a robroot in application
            if (isRobRootKinematic)
            {
                // This requires the end node to already have a geometric state with at least one
                // frame reference, because both are read at index 0.
                endNode.GeometricStates[0].FrameReferences[0].CompatibleTypes.AddNew().Identifier = "RobRoot";
            }

            return endNode;
        }

        /// <summary>
        /// Finds the end node the same way as AddBaseToMachine. It attaches either a measurement
        /// pin or a tool frame named "Tcp" at the offset, applies access rights to it and returns
        /// the end node.
        /// </summary>
        public IKinematicNode AddTcpToMachine(IKinematicMachine machine, Frame offset, IList<AccessRightEntry> accessRightEntries, bool isMeasurementPin = false)
        {
            IKinematicMachineServices machineServices = this.madaServices.GetKinematicMachineServices(machine);
            IKinematicNode endNode = machineServices != null ? machineServices.GetKinematicEndNode() : machine.GetDefaultEndnode();
            IKinematicNodeService service = this.madaServices.GetKinematicNodeService(endNode);
            IGeometricTcp tcp = isMeasurementPin ? service.AttachMeasurementPin(offset) : service.AttachToolFrame(offset, "Tcp");
            this.AccessRightsManager.SetAccessRightsForTools(tcp, accessRightEntries);

            return endNode;
        }

        public void CreateNodeGroups(
            IKinematicMachine machine,
            KinematicTypeEnum kinematicType)
        {
            throw new NotSupportedException("Creating node groups is not supported.");
        }
    }
}
