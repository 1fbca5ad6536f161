/*
 * Keeps an ordered list of kinematic node wrappers for external axes and, alongside it, groups
 * them by axis id so that several nodes sharing one id stay together. Add fills the flat list, the
 * id groups and a node-to-wrapper map, and gives each newly accepted wrapper a parameter provider
 * from the injected factory. RenameJoints and GetAxisGroups both walk the id groups and number
 * them by a running position. GetAxisGroups caches its drive channels until Clear. Joint-to-motor
 * and simulated-motor-to-file maps are carried for other code to fill.
 */
using System;
using System.Collections.Generic;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.NGAxis;
using ExternalAxisModel = BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel; 

namespace BelneVel.MadaConfig.CodeGeneration
{
    public class ExternalAxisSequence :
        IList<IKinematicNodeWrapper>,
        IExternalAxisSequence
    {
        /// <summary>
        /// Both joint maps start empty here; they are settable properties, so callers may also
        /// replace them.
        /// </summary>
        public ExternalAxisSequence( IMadaParameterProviderFactory madaParameterProviderFactory, IMessageLogger logger )
        {
            this.madaParameterProviderFactory = madaParameterProviderFactory;
            this.JointToMotorsMap = new Dictionary<IKinematicJoint, List<AxisToolMotor>>();
            this.SimulatedMotorToFileMap = new Dictionary<IKinematicJoint, Dictionary<AxisToolMotor, string>>();
            this.logger = logger;
        }

        /// <summary>
        /// Cached drive channels from GetAxisGroups; null means they have not been built yet.
        /// </summary>
        private List<ExternalAxisModel.DriveChannel> axisGroups;
        private readonly IMadaParameterProviderFactory madaParameterProviderFactory;
        /// <summary>
        /// Axis id to the wrappers carrying that id, in the order they were added; a list holds
        /// more than one wrapper when nodes share an id.
        /// </summary>
        private readonly Dictionary<int, List<IKinematicNodeWrapper>> idToNodeMap = new Dictionary<int, List<IKinematicNodeWrapper>>();
        /// <summary>
        /// Keeps the first wrapper added for each kinematic node.
        /// </summary>
        private readonly Dictionary<IKinematicNode, IKinematicNodeWrapper> nodeToWrapperMap = new Dictionary<IKinematicNode, IKinematicNodeWrapper>();
        private readonly IMessageLogger logger;
        private readonly List<IKinematicNodeWrapper> internalList = new List<IKinematicNodeWrapper>();
        

        #region IExternalAxisSequence
        public Dictionary<IKinematicJoint, List<AxisToolMotor>> JointToMotorsMap { get; set; }
        public Dictionary<IKinematicJoint, Dictionary<AxisToolMotor, string>> SimulatedMotorToFileMap { get; set; }
        #endregion

        #region IList Impl

        public IEnumerator<IKinematicNodeWrapper> GetEnumerator()
        {
            return internalList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// The id group is created on first use of an axis id. Only a wrapper not already in its id
        /// group is added to the flat list and gets a parameter provider; the node map keeps
        /// whichever wrapper came first for a node.
        /// </summary>
        public void Add( IKinematicNodeWrapper item )
        {
            if (!this.IdToNodeMap.ContainsKey(item.AxisId))
            {
                IdToNodeMap.Add(item.AxisId, new List<IKinematicNodeWrapper>());
            }
            if(!this.nodeToWrapperMap.ContainsKey(item.KinematicNode))
            {
                this.nodeToWrapperMap.Add( item.KinematicNode, item );
            }
            // we want to accept nodes with duplicate axis-ids
            // (these axes are connected to one motor) but not
            // the same node twice!
            if (!this.IdToNodeMap[item.AxisId].Contains(item))
            {
                this.IdToNodeMap[item.AxisId].Add( item );
                this.internalList.Add( item );
                item.MadaParameterProvider = this.madaParameterProviderFactory.GetMadaParameterProvider( item.KinematicNode );
            }
        }

        /// <summary>
        /// The flat list, the id and node maps and the cached groups are all reset.
        /// </summary>
        public void Clear()
        {
            this.internalList.Clear();
            this.idToNodeMap.Clear();
            this.nodeToWrapperMap.Clear();
            // Dropping the cache makes the next GetAxisGroups rebuild from the emptied id map.
            if (this.axisGroups != null)
            {
                this.axisGroups.Clear();
                this.axisGroups = null;
            }
        }

        public bool Contains( IKinematicNodeWrapper item )
        {
            return this.internalList.Contains( item );
        }

        public void CopyTo( IKinematicNodeWrapper[] array, int arrayIndex )
        {
            this.internalList.CopyTo( array, arrayIndex );
        }

        /// <summary>
        /// Removal takes the item out of the flat list and its id group; an emptied group is dropped.
        /// </summary>
        public bool Remove( IKinematicNodeWrapper item )
        {
            bool removed = this.internalList.Remove( item );
            List<IKinematicNodeWrapper> group;
            // Groups are only touched when the flat list really held the item, so removing an
            // unknown wrapper returns false with no side effects.
            if (removed && this.idToNodeMap.TryGetValue( item.AxisId, out group ))
            {
                group.Remove( item );
                if (group.Count == 0)
                {
                    this.idToNodeMap.Remove( item.AxisId );
                }
            }
            return removed;
        }

        public int Count { get { return this.internalList.Count; } }
        public bool IsReadOnly { get { return false; } }
        /// <summary>
        /// Returns the live dictionary, so changes made through it affect RenameJoints,
        /// IsNodeCoupled and GetAxisGroups.
        /// </summary>
        public Dictionary<int, List<IKinematicNodeWrapper>> IdToNodeMap { get { return idToNodeMap; } }
        #endregion

        #region IList Impl

        public int IndexOf( IKinematicNodeWrapper item )
        {
            return this.internalList.IndexOf( item );
        }

        public void Insert( int index, IKinematicNodeWrapper item )
        {
            this.internalList.Insert( index, item );
        }

        public void RemoveAt( int index )
        {
            this.internalList.RemoveAt( index );
        }

        public IKinematicNodeWrapper this[int index]
        {
            get
            {
                return this.internalList[index];
            }
            set
            {
                this.internalList[index] = value;
            }
        }
        #endregion

        /// <summary>
        /// Every node in one id group gets the same name, and the counter then advances by the
        /// group size; e.g. groups of two and one nodes are named E1, E1 and E3. Groups are visited
        /// in the dictionary's enumeration order.
        /// </summary>
        public void RenameJoints()
        {
            int index = 1;
            foreach (var item in this.idToNodeMap)
            {
                foreach (var joint in item.Value)
                {
                    ((ExternalAxisModel.KinematicNodeWrapper)joint).KinematicNode.DisplayName = "E" + index;
                }
                index += item.Value.Count;
            }
        }

        /// <summary>
        /// A node counts as coupled if its joint says so or if another wrapper shares its axis id;
        /// the axis id must be in the id map, or the lookup throws KeyNotFoundException.
        /// </summary>
        public bool IsNodeCoupled( IKinematicNodeWrapper node )
        {
            return node.KinematicNode.Joint.Coupling || this.idToNodeMap[node.AxisId].Count > 1 ;
        }

        /// <summary>
        /// Built on first call with the same numbering as RenameJoints: each drive channel gets its
        /// axis id and its running start position, e.g. 1 and then 3 after a two-node group. Later
        /// calls return the cached list until Clear.
        /// </summary>
        public List<ExternalAxisModel.DriveChannel> GetAxisGroups()
        {
            if (this.axisGroups == null)
            {
                this.axisGroups = new List<ExternalAxisModel.DriveChannel>();
                int index = 1;
                foreach (var item in this.idToNodeMap)
                {
                    var axisGroup = new ExternalAxisModel.DriveChannel(item.Key,  index, logger);
                    axisGroup.AddRange(item.Value);
                    this.axisGroups.Add(axisGroup);
                    index += item.Value.Count;
                }
            }
            return this.axisGroups;
        }
    }
}
