using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Algorithms.TopologicalSorting;

namespace BelneVel.AtomsServices.Algorithms.Topology
{
    /// <summary>
    ///     An EtherCAT topology construction mechanism.
    /// </summary>
    public class EtherCatTopology : IEtherCatTopology
    {
        /// <summary>
        ///     The ether cat GUID
        /// </summary>
        public static readonly Guid EtherCATGuid = new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA");

        /// <summary>
        ///     Holds a list of devices which are disconnectable.
        /// </summary>
        /// <value>
        ///     The disconntectable nodes.
        /// </value>
        [NotNull] private readonly IList<TopologyNode> disconntectableNodes = new List<TopologyNode>();

        /// <summary>
        ///     The resolve device family delegate
        /// </summary>
        private readonly ResolveDeviceFamilyEventHandler deviceFamilyResolver;

        /// <summary>
        ///     Holds the occurrence of each device uniquely identified by its BusDeviceType.
        /// </summary>
        /// <value>
        ///     The occurrence dictionary.
        /// </value>
        [NotNull] private readonly IDictionary<string, int> occurrenceDictionary = new Dictionary<string, int>();

        /// <summary>
        ///     Holds the occurrence of each device family uniquely identified by a BusDeviceType or the
        ///     <see
        ///         cref="deviceFamilyResolver" />
        ///     delegate
        ///     (e.g. EK1101 and EK1100 have the same key).
        /// </summary>
        /// <value>
        ///     The occurrence dictionary.
        /// </value>
        [NotNull]
        private readonly IDictionary<string, int> familyOccurrenceDictionary = new Dictionary<string, int>();

        /// <summary>
        ///     The last auto increment address
        /// </summary>
        private ushort lastAutoIncrementAddress;

        /// <summary>
        ///     The root of the topology
        /// </summary>
        private TopologyNode root;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EtherCatTopology" /> class. No device family resolver is used
        ///     in this case, so each device type forms its own family.
        /// </summary>
        /// <param name="bus">
        ///     The field bus. Can be null since the algorithm only has to run if the simulation is active. Also see
        ///     <see cref="CreateTopology" />.
        /// </param>
        public EtherCatTopology([CanBeNull] IFieldBusNode bus)
            : this(bus, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EtherCatTopology" /> class. The specified delegate is used to resolve
        ///     device families.
        /// </summary>
        /// <param name="bus">
        ///     The field bus. Can be null since the algorithm only has to run if the simulation is active. Also see
        ///     <see cref="CreateTopology" />.
        /// </param>
        /// <param name="deviceFamilyResolver">
        ///     The device family resolver. Can be null; then each device type forms its own family.
        /// </param>
        public EtherCatTopology([CanBeNull] IFieldBusNode bus, [CanBeNull] ResolveDeviceFamilyEventHandler deviceFamilyResolver)
        {
            this.deviceFamilyResolver = deviceFamilyResolver;

            // A null bus is accepted, and CreateTopology then returns null.
            if (bus != null && bus.FieldBusDescription.BusCategoryValue != EtherCATGuid)
                throw new InvalidOperationException("Only EtherCAT field busses are allowed!");

            FieldBus = bus;
        }

        /// <summary>
        ///     Gets the field bus.
        /// </summary>
        /// <value>
        ///     The field bus.
        /// </value>
        public IFieldBusNode FieldBus { get; private set; }

        /// <summary>
        ///     Gets the root.
        /// </summary>
        /// <value>
        ///     The root is null until <see cref="CreateTopology" /> has been called.
        /// </value>
        public IEtherCatTopologyNode Root
        {
            get { return root; }
        }

        /// <summary>
        ///     Gets all nodes.
        /// </summary>
        /// <value>
        ///     All nodes
        /// </value>
        public IEnumerable<IEtherCatTopologyNode> AllNodes
        {
            get
            {
                if (TopologyNodes != null)
                {
                    foreach (TopologyNode node in TopologyNodes.Values)
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        ///     The topology nodes
        /// </summary>
        public IDictionary<string, TopologyNode> TopologyNodes { get; private set; }

        /// <summary>
        ///     Calculates the occurrence of topology nodes in the topology.
        /// </summary>
        public void CalculateOccurrence()
        {
            // All counters are reset, so calling this again gives the same numbering instead of
            // continuing the previous one.
            occurrenceDictionary.Clear();
            familyOccurrenceDictionary.Clear();
            disconntectableNodes.Clear();
            lastAutoIncrementAddress = 0;

            if (root == null)
                return;


            // First addressing pass start with a zero addressing value.
            root.AutoIncrementAddress = 0;
            // Start with the root ether cat bus coupler.
            CalculateOccurrence(root);

            // Second addressing pass for disconnectable nodes. The addressing continues counting
            // down from the last assigned address for each additional disconnectable node; their children are not visited.
            foreach (TopologyNode node in disconntectableNodes)
            {
                // The counter wraps from 0 to 65535 and so on downward. For example, three
                // non-disconnectable children give 65535, 65534 and 65533, and the first
                // disconnectable node then gets 65532.
                lastAutoIncrementAddress = node.AutoIncrementAddress = (ushort) (lastAutoIncrementAddress - 1);
                // Children of a disconnectable node get no occurrence and keep their old auto
                // increment address.
                CalculateOccurrence(node, false);
            }
        }

        /// <summary>
        ///     Checks the bus and determines if the calculation of the topology is possible.
        /// </summary>
        /// <exception cref="InvalidDataException">
        ///     Either there are no devices defined or there are more than one root node or
        ///     the passed field bus is not an EtherCAT bus.
        /// </exception>
        public void CheckBus()
        {
            // A null FieldBus throws here, because this method has no null check.
            IDomainObjectList<IFieldBusNode> fieldBusDevices = FieldBus.ChildNodes;

            if (fieldBusDevices == null || fieldBusDevices.Count < 1)
                throw new InvalidDataException("FieldBus has no devices assigned!");

            if (FieldBus.FieldBusDescription.BusCategoryValue != EtherCATGuid)
                throw new InvalidDataException("Is not an etherCAT bus!");

            // Exactly one device may lack a resolvable parent. Only direct children of the bus are
            // checked, while CreateTopology also flattens nested children.
            if (fieldBusDevices.Count(d => TopologyNode.GetTopologyParent(fieldBusDevices, d) == null) != 1)
                throw new InvalidDataException("The topology need exactly one root element!");
        }

        /// <summary>
        ///     Gets the flat list.
        /// </summary>
        /// <param name="node">The node.</param>
        private IList<IFieldBusNode> GetFlatList(IFieldBusNode node)
        {
            var flatList = new List<IFieldBusNode>();

            flatList.Add(node);

            // Depth-first pre-order: a node comes before all of its descendants.
            foreach (IFieldBusNode childNode in node.ChildNodes)
            {
                flatList.AddRange(GetFlatList(childNode));
            }

            return flatList;
        }

        /// <summary>
        ///     Creates the topology. Also see <see cref="CheckBus" />.
        /// </summary>
        /// <returns>
        ///     The root of the topology, or null if there is no field bus.
        /// </returns>
        public IEtherCatTopologyNode CreateTopology()
        {
            occurrenceDictionary.Clear();
            familyOccurrenceDictionary.Clear();
            TopologyNodes = new Dictionary<string, TopologyNode>();
            root = null;

            if (FieldBus == null)
                return null;

            var fieldBusNodes = new List<IFieldBusNode>();

            foreach (IFieldBusNode childNode in FieldBus.ChildNodes)
            {
                fieldBusNodes.AddRange(GetFlatList(childNode));
            }

            foreach (IFieldBusNode fieldBusNode in fieldBusNodes)
            {
                // A node may already exist because it was created earlier as another device's
                // parent. Reusing it keeps the children already attached to it.
                TopologyNode node = TopologyNodes.ContainsKey(fieldBusNode.SystemTag)
                    ? TopologyNodes[fieldBusNode.SystemTag]
                    : new TopologyNode(fieldBusNode);

                if (!TopologyNodes.ContainsKey(node.SystemTag))
                    TopologyNodes.Add(node.SystemTag, node);

                IFieldBusNode topologyParent = TopologyNode.GetTopologyParent(fieldBusNodes, fieldBusNode);
                if (topologyParent == null)
                {
                    // Only the first root found is kept. Other parentless devices are stored in
                    // TopologyNodes but cannot be reached from Root.
                    if (Root == null)
                        root = node;
                }
                else
                {
                    TopologyNode parentNode = TopologyNodes.ContainsKey(topologyParent.SystemTag)
                        ? TopologyNodes[topologyParent.SystemTag]
                        : new TopologyNode(topologyParent);

                    if (!TopologyNodes.ContainsKey(parentNode.SystemTag))
                        TopologyNodes.Add(parentNode.SystemTag, parentNode);

                    // GetTopologyParent guarantees that ParentPort is non-null here. A port other
                    // than b, c or d leaves the child unattached, although Parent is still set. A
                    // second child on the same port replaces the first.
                    switch (((string) (fieldBusNode.PropertiesRoot.GetProperty("ParentPort").Value)).ToLowerInvariant())
                    {
                        case "b":
                            parentNode.ChildB = node;
                            break;
                        case "c":
                            parentNode.ChildC = node;
                            break;
                        case "d":
                            parentNode.ChildD = node;
                            break;
                    }

                    node.Parent = parentNode;
                }
            }

            return Root;
        }

        /// <summary>
        ///     Gets the topology node for the specified device or null, if no topology node is present.
        /// </summary>
        /// <param name="fieldBusNode">The device.</param>
        /// <returns>
        ///     The topology device node or null, if the requested node is not part of the topology.
        /// </returns>
        /// <exception cref="InvalidOperationException">Call CreateTopology first!</exception>
        public IEtherCatTopologyNode GetTopologyNode(IFieldBusNode fieldBusNode)
        {
            if (TopologyNodes == null)
                throw new InvalidOperationException("Call CreateTopology first!");

            // The match is by reference, and a device not in the topology gives null.
            return TopologyNodes.FirstOrDefault(p => p.Value.Device == fieldBusNode).Value;
        }

        /// <summary>
        ///     Gets a node by the system tag
        /// </summary>
        /// <param name="systemTag">Unique system tag</param>
        /// <returns>Topology node with matching <see cref="TopologyNode.SystemTag" />identifier or <c>null</c></returns>
        public IEtherCatTopologyNode GetTopologyNode(string systemTag)
        {
            // This throws NullReferenceException until CreateTopology has run.
            if (!TopologyNodes.ContainsKey(systemTag))
                return null;

            return TopologyNodes[systemTag];
        }

        /// <summary>
        ///     Gets the topology node for the specific device identification data or null, if no matching topology node is present
        /// </summary>
        /// <param name="fieldBusDescription">The filed bus description.</param>
        /// <returns>The topology device node or null, if the requested device is not part of the topology.</returns>
        public IEtherCatTopologyNode GetTopologyNode(IFieldBusDescription fieldBusDescription)
        {
            // The description is compared by reference, and the first of several matching devices
            // is returned.
            return TopologyNodes.FirstOrDefault(p => fieldBusDescription == p.Value.Device.FieldBusDescription).Value;
        }

        /// <summary>
        ///     Calculates the occurrence for a certain topology node. Also nodes which are connected to the topology node's ports
        ///     are calculated.
        /// </summary>
        /// <param name="node">The device node for which the occurrence is calculated.</param>
        /// <param name="recursive">if set to <c>true</c> children are recursively calculated. (Default: True)</param>
        private void CalculateOccurrence([NotNull] TopologyNode node, bool recursive = true)
        {
            if (node == null) throw new ArgumentNullException("node");

            // Devices are identified by vendor and product. For example, vendor 2 and product
            // 72100946 give the key "2_72100946".
            string deviceGuid = $"{node.VendorId}_{node.ProductCode}";

            // Without a resolver each device type is its own family. The casts to int wrap values
            // above int.MaxValue into negatives.
            string deviceFamilyGuid = deviceFamilyResolver != null ? deviceFamilyResolver((int) node.VendorId, (int) node.ProductCode) : deviceGuid;

            // The first occurrence of a key is 0 and later ones count up in visit order.
            occurrenceDictionary[deviceGuid] = occurrenceDictionary.ContainsKey(deviceGuid) ? occurrenceDictionary[deviceGuid] + 1 : 0;
            node.Occurrence = occurrenceDictionary[deviceGuid];

            familyOccurrenceDictionary[deviceFamilyGuid] = familyOccurrenceDictionary.ContainsKey(deviceFamilyGuid) ? familyOccurrenceDictionary[deviceFamilyGuid] + 1 : 0;
            node.FamilyOccurrence = familyOccurrenceDictionary[deviceFamilyGuid];

            if (recursive)
            {
                CalculateOccurrenceForChild(node.ChildB as TopologyNode);
                CalculateOccurrenceForChild(node.ChildC as TopologyNode);
                CalculateOccurrenceForChild(node.ChildD as TopologyNode);
            }
        }

        /// <summary>
        ///     Calculates the occurrences for a childnode recursively. Disconnectable nodes are collected and addressed
        ///     after all other nodes.
        /// </summary>
        /// <param name="child">The child.</param>
        private void CalculateOccurrenceForChild(TopologyNode child)
        {
            // A child without Parent was never attached by CreateTopology and is skipped.
            if (child == null || child.Parent == null)
                return;

            if (child.Disconnectable)
            {
                disconntectableNodes.Add(child);
            }
            else
            {
                // Each non-disconnectable child takes the next lower address before its own
                // subtree is visited, which gives pre-order numbering.
                lastAutoIncrementAddress = child.AutoIncrementAddress = (ushort) (lastAutoIncrementAddress - 1);
                CalculateOccurrence(child);
            }
        }
    }
}
