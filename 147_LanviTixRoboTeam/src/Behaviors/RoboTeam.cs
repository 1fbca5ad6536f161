/*
 * Keeps a team as a behavior on a node. The team's members are the components connected to its
 * one-to-many network interface, and the team also holds a shared-pendant flag, a restore flag and
 * a semaphore list. The semaphores live in an in-memory list that is the working copy. Every add,
 * remove or clear writes the whole list back to a string-list property, and a change to that
 * property made from elsewhere rebuilds the list. Initialize must run before the properties are
 * used. Each name, property or membership change is raised as an event and then forwarded to the
 * owning RobotNetwork's internal hooks.
 */
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.RoboTeam.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.Behaviors
{
    public class RoboTeam : NetworkBehaviorBase, IRoboTeam
    {
        /// <summary>
        /// Working copy of the semaphores. LoadSemaphores rebuilds it from scratch, so Semaphore
        /// objects handed out earlier are replaced whenever the stored property is changed from
        /// elsewhere.
        /// </summary>
        private readonly List<Semaphore> semaphores;

        private IOneToManyInterface networkInterface;
        private IProperty semaphoresProperty;
        private IProperty sharedPendantProperty;
        private IProperty semaphoresRestoreProperty;

        /// <summary>
        /// True only while WriteSemaphores assigns the property, so the change handler can tell the
        /// team's own write from any other.
        /// </summary>
        private bool isWritingSemaphores;

        public event EventHandler NameChanged;
        public event EventHandler SharedPendantChanged;
        public event EventHandler SemaphoresChanged;
        public event EventHandler SemaphoresRestoreChanged;
        public event EventHandler<NetworkMemberEventArgs> MemberAdded;
        public event EventHandler<NetworkMemberEventArgs> MemberRemoved;

        public RoboTeam()
        {
            semaphores = new List<Semaphore>();
        }

        public IRobotNetwork RobotNetwork
        {
            // Found through the root node of the owning component; null while that component is
            // missing or invalid.
            get { return CurrentComponent?.IsValid == true ? CurrentComponent.RootNode.GetRobotNetworkBehavior() : null; }
        }

        ISimNode IRoboTeam.Node
        {
            get { return CurrentNode; }
        }

        string IRoboTeam.Name
        {
            get { return CurrentNode?.IsValid == true ? CurrentNode.Name : string.Empty; }
            set { CurrentNode.Name = value; }
        }

        public bool SharedPendant
        {
            // Reads false until Initialize has created the property; the setter has no such check
            // and needs Initialize to have run.
            get { return sharedPendantProperty != null && (bool)sharedPendantProperty.Value; }
            set { sharedPendantProperty.Value = value; }
        }

        public IReadOnlyList<ISemaphore> Semaphores
        {
            get { return semaphores; }
        }

        public bool SemaphoresRestore
        {
            // Same rule as SharedPendant: false before Initialize, and the setter needs the
            // property to exist.
            get { return semaphoresRestoreProperty != null && (bool)semaphoresRestoreProperty.Value; }
            set { semaphoresRestoreProperty.Value = value; }
        }

        public IEnumerable<ISimComponent> GetMembers()
        {
            // Empty rather than null before Initialize, so callers can always enumerate.
            return networkInterface?.ConnectedComponents ?? Array.Empty<ISimComponent>();
        }

        public ISemaphore AddSemaphore()
        {
            return AddSemaphore(GetUniqueSemaphoreName());
        }

        public ISemaphore AddSemaphore(string name)
        {
            var semaphore = new Semaphore(name, this);
            semaphores.Add(semaphore);
            // The whole list is written, not just the new entry, so the stored property always
            // mirrors the list and its order.
            WriteSemaphores();
            return semaphore;
        }

        public void ClearSemaphores()
        {
            semaphores.Clear();
            WriteSemaphores();
        }

        public void Remove()
        {
            // The behavior is detached from the node before the node itself is deleted.
            CurrentNode.RemoveBehavior(this);
            CurrentNode.Delete();
        }

        protected override void Initialize()
        {
            // The interface takes the node's name; OnNodeNameChanged keeps the two in step.
            networkInterface = CurrentNode.GetOrCreateNetworkSimInterface<IOneToManyInterface>(CurrentNode.Name);
            sharedPendantProperty = EnsureProperty<bool>(this, nameof(SharedPendant), true, PropertyConstraintType.ReadWrite);
            semaphoresProperty = EnsureProperty<IList<string>>(this, "SemaphoreList", Array.Empty<string>(), PropertyConstraintType.ReadWrite);
            semaphoresRestoreProperty = EnsureProperty<bool>(this, nameof(SemaphoresRestore), false, PropertyConstraintType.ReadWrite);

            CurrentNode.NameChanged += OnNodeNameChanged;
            networkInterface.Connected += OnNetworkInterfaceConnected;
            networkInterface.Disconnected += OnNetworkInterfaceDisconnected;
            sharedPendantProperty.PropertyChanged += OnSharedPendantPropertyChanged;
            semaphoresProperty.PropertyChanged += OnSemaphoresPropertyChanged;
            semaphoresRestoreProperty.PropertyChanged += OnSemaphoresRestorePropertyChanged;

            // Runs after the properties exist, so whatever value the semaphore property already
            // holds is parsed into the working copy.
            LoadSemaphores();

            // The network is told last, once the team is fully set up.
            GetConcreteNetwork()?.OnRoboTeamAdded(this);
        }

        protected override void Invalidate()
        {
            // The network is notified first, while the handlers are still attached and the team's
            // state is still readable.
            GetConcreteNetwork()?.OnRoboTeamRemoved(this);

            CurrentNode.NameChanged -= OnNodeNameChanged;
            networkInterface.Connected -= OnNetworkInterfaceConnected;
            networkInterface.Disconnected -= OnNetworkInterfaceDisconnected;
            sharedPendantProperty.PropertyChanged -= OnSharedPendantPropertyChanged;
            semaphoresProperty.PropertyChanged -= OnSemaphoresPropertyChanged;
            semaphoresRestoreProperty.PropertyChanged -= OnSemaphoresRestorePropertyChanged;
        }

        internal void WriteSemaphores()
        {
            try
            {
                isWritingSemaphores = true;
                // Each semaphore is serialized with GetXmlString into a new array. If the property
                // raises PropertyChanged during the set, the raised flag makes the handler skip
                // reloading, but SemaphoresChanged is still raised. The finally clears the flag
                // even if serialization or the assignment throws.
                semaphoresProperty.Value = semaphores.Select(s => s.GetXmlString()).ToArray();
            }
            finally
            {
                isWritingSemaphores = false;
            }
        }

        internal void LoadSemaphores()
        {
            semaphores.Clear();
            // A value that is not a list of strings, including null, leaves the team with no
            // semaphores. Strings that TryParse rejects are skipped silently, so a stored list of
            // three with one bad entry loads two.
            if (semaphoresProperty.Value is IList<string> value)
            {
                foreach (var semaphoreString in value)
                {
                    if (Semaphore.TryParse(semaphoreString, this, out var semaphore))
                    {
                        semaphores.Add(semaphore);
                    }
                }
            }
        }

        internal void RemoveSemaphore(Semaphore semaphore)
        {
            semaphores.Remove(semaphore);
            WriteSemaphores();
        }

        private string GetUniqueSemaphoreName()
        {
            var existingWorkspaceNames = Semaphores.Select(r => r.Name).Distinct().ToHashSet();
            var nameIndex = 1;

            // Finds the lowest free index and reuses gaps. With names "P 1" and "P 3" taken, 1 is
            // found, 2 is not, and the result is "P 2".
            while (existingWorkspaceNames.Contains($"{Resources.RoboTeamWorkspace} {nameIndex}"))
            {
                nameIndex++;
            }

            return $"{Resources.RoboTeamWorkspace} {nameIndex}";
        }

        private RobotNetwork GetConcreteNetwork()
        {
            // Null if the network is some other IRobotNetwork implementation, since only this
            // class has the internal hooks.
            return RobotNetwork as RobotNetwork;
        }

        private void OnNodeNameChanged(object sender, NameChangedEventArgs e)
        {
            if (networkInterface != null && networkInterface.IsValid)
            {
                // The interface is renamed only while it is valid, so a rename during teardown
                // does not touch it.
                networkInterface.Name = CurrentNode.Name;
            }

            NameChanged?.Invoke(this, EventArgs.Empty);
            GetConcreteNetwork()?.OnRoboTeamNameChanged(this);
        }

        private void OnSharedPendantPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SharedPendantChanged?.Invoke(this, EventArgs.Empty);
            GetConcreteNetwork()?.OnRoboTeamSharedPendantChanged(this);
        }

        private void OnSemaphoresPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes made from elsewhere reload the list; reloading after the team's own
            // write would replace the Semaphore just returned by AddSemaphore.
            if (!isWritingSemaphores)
            {
                LoadSemaphores();
            }

            SemaphoresChanged?.Invoke(this, EventArgs.Empty);
            GetConcreteNetwork()?.OnRoboTeamSemaphoresChanged(this);
        }

        private void OnSemaphoresRestorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SemaphoresRestoreChanged?.Invoke(this, EventArgs.Empty);
            GetConcreteNetwork()?.OnRoboTeamSemaphoresRestoreChanged(this);
        }

        private void OnNetworkInterfaceDisconnected(object sender, InterfaceConnectPostEventArgs e)
        {
            // The member is the component owning the other end of the connection. Team listeners
            // are told first, then the network.
            MemberRemoved?.Invoke(this, new NetworkMemberEventArgs(e.OtherInterface.Node.Component));
            GetConcreteNetwork()?.OnRoboTeamMemberRemoved(this, e.OtherInterface.Node.Component);
        }

        private void OnNetworkInterfaceConnected(object sender, InterfaceConnectPostEventArgs e)
        {
            MemberAdded?.Invoke(this, new NetworkMemberEventArgs(e.OtherInterface.Node.Component));
            GetConcreteNetwork()?.OnRoboTeamMemberAdded(this, e.OtherInterface.Node.Component);
        }
    }
}
