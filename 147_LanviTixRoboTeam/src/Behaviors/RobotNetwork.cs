/*
 * Runs the network-level behavior of a component. Direct members connect to its one-to-many
 * interface, teams are RoboTeam behaviors on the component's other nodes, and each team reports
 * its own changes through the internal On... hooks. Every change goes through RaiseChangedEvent,
 * which raises the specific event and then the general Changed event. The time master is worked
 * out rather than stored: the TimeMaster property holds a requested component, and
 * RefreshCurrentTimeMaster recomputes activeTimeMaster whenever that request or any membership
 * changes. TimeMasterChanged is raised only when the result actually differs. Initialize must run
 * first to create the properties and the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.RoboTeam.Properties;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.Behaviors
{
    public class RobotNetwork : NetworkBehaviorBase, IRobotNetwork
    {
        private IProperty componentNameProperty;
        private IProperty timeMasterProperty;
        private IOneToManyInterface networkInterface;
        /// <summary>
        /// The time master after resolution, as returned by TimeMaster. It differs from the stored
        /// property when that property is null or names a component that is no longer a member.
        /// </summary>
        private ISimComponent activeTimeMaster;

        public event EventHandler<RobotNetworkChangedEventArgs> Changed;
        public event EventHandler NameChanged;
        public event EventHandler TimeMasterChanged;
        public event EventHandler<NetworkMemberEventArgs> MemberAdded;
        public event EventHandler<NetworkMemberEventArgs> MemberRemoved;
        public event EventHandler<RoboTeamEventArgs> RoboTeamAdded;
        public event EventHandler<RoboTeamEventArgs> RoboTeamRemoved;
        public event EventHandler<RoboTeamEventArgs> RoboTeamNameChanged;
        public event EventHandler<RoboTeamEventArgs> RoboTeamSharedPendantChanged;
        public event EventHandler<RoboTeamEventArgs> RoboTeamSemaphoresChanged;
        public event EventHandler<RoboTeamEventArgs> RoboTeamSemaphoresRestoreChanged;
        public event EventHandler<NetworkMemberEventArgs> RoboTeamMemberAdded;
        public event EventHandler<NetworkMemberEventArgs> RoboTeamMemberRemoved;

        public ISimComponent Component
        {
            get { return CurrentComponent; }
        }

        string IRobotNetwork.Name
        {
            // Backed by the component's own Name property; empty while the behavior is invalid.
            get { return IsValid ? (string)componentNameProperty.Value : string.Empty; }
            set { componentNameProperty.Value = value; }
        }

        public ISimComponent TimeMaster
        {
            get { return activeTimeMaster; }
            // The setter stores only the request. The getter reflects it once
            // OnTimeMasterPropertyChanged has refreshed, and returns another member if the
            // requested one is not among GetAllMembers.
            set { timeMasterProperty.Value = value; }
        }

        public IEnumerable<IRoboTeam> GetRoboTeams()
        {
            // This is a lazy iterator: it yields nothing while the node or the component is
            // missing or invalid, and it re-reads the nodes on every enumeration.
            if (CurrentNode is null || CurrentNode.IsValid is false || CurrentComponent is null)
            {
                yield break;
            }

            if (CurrentComponent.IsValid is false)
            {
                yield break;
            }

            foreach (var node in CurrentComponent.Nodes)
            {
                // The network's own node is skipped; any other node of the component that has a
                // RoboTeam behavior counts as a team.
                if (node != CurrentNode)
                {
                    var roboTeamBehavior = node.GetRoboTeamBehavior();
                    if (roboTeamBehavior != null)
                    {
                        yield return roboTeamBehavior;
                    }
                }
            }
        }

        public IEnumerable<ISimComponent> GetMembers()
        {
            return networkInterface?.ConnectedComponents ?? Array.Empty<ISimComponent>();
        }

        /// <summary>
        /// Direct members come first, then each team's members in node order. The result is not
        /// deduplicated, so a component connected both directly and through a team appears twice.
        /// This order decides the fallback time master.
        /// </summary>
        public IEnumerable<ISimComponent> GetAllMembers()
        {
            foreach (var member in GetMembers())
            {
                yield return member;
            }

            foreach (var roboTeam in GetRoboTeams())
            {
                foreach (var roboTeamMember in roboTeam.GetMembers())
                {
                    yield return roboTeamMember;
                }
            }
        }

        public IRoboTeam CreateNewRoboTeam()
        {
            // The team's node is added as a child of the network's node and named with
            // GetUniqueRoboTeamName.
            return CurrentNode.AddChild(GetUniqueRoboTeamName()).CreateBehavior<RoboTeam>("RoboTeam");
        }

        protected override void Initialize()
        {
            componentNameProperty = CurrentComponent.GetProperty("Name");
            // Kept on the component with a null default, meaning no time master has been
            // requested.
            timeMasterProperty = EnsureProperty<ISimComponent>(CurrentComponent, "TimeMaster", null, default(PropertyConstraintType));
            networkInterface = CurrentNode.GetOrCreateNetworkSimInterface<IOneToManyInterface>(Resources.RobotNetworkInterfaceName);

            // Runs before any handler is attached. Because activeTimeMaster starts as null,
            // finding any member here raises TimeMasterChanged.
            RefreshCurrentTimeMaster();

            componentNameProperty.PropertyChanged += OnComponentNamePropertyChanged;
            timeMasterProperty.PropertyChanged += OnTimeMasterPropertyChanged;
            networkInterface.Connected += OnNetworkInterfaceConnected;
            networkInterface.Disconnected += OnNetworkInterfaceDisconnected;
        }

        protected override void Invalidate()
        {
            componentNameProperty.PropertyChanged -= OnComponentNamePropertyChanged;
            timeMasterProperty.PropertyChanged -= OnTimeMasterPropertyChanged;
            networkInterface.Connected -= OnNetworkInterfaceConnected;
            networkInterface.Disconnected -= OnNetworkInterfaceDisconnected;
        }

        internal void OnRoboTeamAdded(RoboTeam roboTeam)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamAdded, roboTeam, null);
        }

        internal void OnRoboTeamRemoved(RoboTeam roboTeam)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamRemoved, roboTeam, null);
        }

        internal void OnRoboTeamNameChanged(RoboTeam roboTeam)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamNameChanged, roboTeam, null);
        }

        internal void OnRoboTeamSharedPendantChanged(RoboTeam roboTeam)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamSharedPendantChanged, roboTeam, null);
        }

        internal void OnRoboTeamSemaphoresChanged(RoboTeam roboTeam)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamSemaphoresChanged, roboTeam, null);
        }

        internal void OnRoboTeamSemaphoresRestoreChanged(RoboTeam roboTeam)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamSemaphoresRestoreChanged, roboTeam, null);
        }

        internal void OnRoboTeamMemberAdded(RoboTeam roboTeam, ISimComponent member)
        {
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamMemberAdded, roboTeam, member);
            // For additions the member event goes out before the refresh, so its listeners still
            // see the old time master.
            RefreshCurrentTimeMaster();
        }

        internal void OnRoboTeamMemberRemoved(RoboTeam roboTeam, ISimComponent member)
        {
            // For removals the refresh comes first, so listeners of the removal already see the
            // recomputed time master.
            RefreshCurrentTimeMaster();
            RaiseChangedEvent(RobotNetworkChangeType.RoboTeamMemberRemoved, roboTeam, member);
        }

        private void OnComponentNamePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseChangedEvent(RobotNetworkChangeType.NameChanged, null, null);
        }

        private void OnTimeMasterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshCurrentTimeMaster();
        }

        private void OnNetworkInterfaceConnected(object sender, InterfaceConnectPostEventArgs e)
        {
            RaiseChangedEvent(RobotNetworkChangeType.MemberAdded, null, e.OtherInterface.Node.Component);
            // Same order as for team members: the event first for additions, the refresh first for
            // removals.
            RefreshCurrentTimeMaster();
        }

        private void OnNetworkInterfaceDisconnected(object sender, InterfaceConnectPostEventArgs e)
        {
            RefreshCurrentTimeMaster();
            RaiseChangedEvent(RobotNetworkChangeType.MemberRemoved, null, e.OtherInterface.Node.Component);
        }

        private void RefreshCurrentTimeMaster()
        {
            // The previous value is compared by reference, so re-resolving to the same component
            // raises nothing.
            var currentTimeMaster = activeTimeMaster;
            activeTimeMaster = GetActiveTimeMaster();

            if (activeTimeMaster != currentTimeMaster)
            {
                RaiseChangedEvent(RobotNetworkChangeType.TimeMasterChanged, null, null);
            }
        }

        private ISimComponent GetActiveTimeMaster()
        {
            // A set value that is not an ISimComponent would throw here.
            var current = (ISimComponent)timeMasterProperty.Value;

            if (current is null)
            {
                return GetAllMembers().FirstOrDefault();
            }

            // If the request is still a member it wins; otherwise the first of GetAllMembers is
            // used, or null when there are none. For example, with request A, A disconnected and
            // members [B, C], the result is B.
            return GetAllMembers().Contains(current) ? current : GetAllMembers().FirstOrDefault();
        }

        private string GetUniqueRoboTeamName()
        {
            // Team names come through IRoboTeam.Name, which is empty for a team whose node is
            // invalid.
            var existingRoboTeamNames = GetRoboTeams().Select(r => r.Name).Distinct().ToHashSet();
            var nameIndex = 1;

            while (existingRoboTeamNames.Contains($"{Resources.RoboTeam} {nameIndex}"))
            {
                nameIndex++;
            }

            return $"{Resources.RoboTeam} {nameIndex}";
        }

        /// <summary>
        /// The specific event fires first, then Changed carries the change type, this network, the
        /// team (null for network-level changes) and the member (null unless membership changed).
        /// </summary>
        private void RaiseChangedEvent(RobotNetworkChangeType changeType, IRoboTeam roboTeam, ISimComponent member)
        {
            switch (changeType)
            {
                case RobotNetworkChangeType.NameChanged:
                    NameChanged?.Invoke(this, EventArgs.Empty);
                    break;
                case RobotNetworkChangeType.TimeMasterChanged:
                    TimeMasterChanged?.Invoke(this, EventArgs.Empty);
                    break;
                case RobotNetworkChangeType.MemberAdded:
                    MemberAdded?.Invoke(this, new NetworkMemberEventArgs(member));
                    break;
                case RobotNetworkChangeType.MemberRemoved:
                    MemberRemoved?.Invoke(this, new NetworkMemberEventArgs(member));
                    break;
                case RobotNetworkChangeType.RoboTeamAdded:
                    RoboTeamAdded?.Invoke(this, new RoboTeamEventArgs(roboTeam));
                    break;
                case RobotNetworkChangeType.RoboTeamRemoved:
                    RoboTeamRemoved?.Invoke(this, new RoboTeamEventArgs(roboTeam));
                    break;
                case RobotNetworkChangeType.RoboTeamNameChanged:
                    RoboTeamNameChanged?.Invoke(this, new RoboTeamEventArgs(roboTeam));
                    break;
                case RobotNetworkChangeType.RoboTeamSharedPendantChanged:
                    RoboTeamSharedPendantChanged?.Invoke(this, new RoboTeamEventArgs(roboTeam));
                    break;
                case RobotNetworkChangeType.RoboTeamSemaphoresChanged:
                    RoboTeamSemaphoresChanged?.Invoke(this, new RoboTeamEventArgs(roboTeam));
                    break;
                case RobotNetworkChangeType.RoboTeamSemaphoresRestoreChanged:
                    RoboTeamSemaphoresRestoreChanged?.Invoke(this, new RoboTeamEventArgs(roboTeam));
                    break;
                case RobotNetworkChangeType.RoboTeamMemberAdded:
                    RoboTeamMemberAdded?.Invoke(this, new NetworkMemberEventArgs(member));
                    break;
                case RobotNetworkChangeType.RoboTeamMemberRemoved:
                    RoboTeamMemberRemoved?.Invoke(this, new NetworkMemberEventArgs(member));
                    break;
                default:
                    // An unknown change type throws before Changed is raised, so no listener sees
                    // it.
                    throw new ArgumentOutOfRangeException(nameof(changeType), changeType, null);
            }

            Changed?.Invoke(this, new RobotNetworkChangedEventArgs(changeType, this, roboTeam, member));
        }
    }
}
