// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;

namespace EcCore
{
    /// <summary>The hot-connect groups of a device: each group is headed by its first member slave.</summary>
    public class EcDeviceCfgGroups
    {
        private readonly HashSet<Group> detached = new HashSet<Group>();

        /// <summary>The groups.</summary>
        public List<Group> Groups { get; } = new List<Group>();

        /// <summary>True when the slave heads a hot-connect group of its device.</summary>
        public static bool IsHeadOfHcGroup(EcSlave slave)
        {
            return slave?.Device != null && slave.Device.GroupsData.GetGroupByHeadSlave(slave) != null;
        }

        /// <summary>The group the slave heads; null when it heads none.</summary>
        public Group GetGroupByHeadSlave(EcSlave slave)
        {
            return this.Groups.FirstOrDefault(g => g.Members.Count > 0 && g.Members[0] == slave.UniqueId);
        }

        /// <summary>The slave heading the group; null when it is not on the device.</summary>
        public EcSlave GetHeadSlaveOfGroup(Group group)
        {
            return group.Members.Count == 0 ? null : group.Device?.Slaves.FirstOrDefault(s => s.UniqueId == group.Members[0]);
        }

        /// <summary>True when the slave heads a group that is detached from its port.</summary>
        public bool IsHeadOfDetachedHcGroup(EcSlave slave)
        {
            var group = this.GetGroupByHeadSlave(slave);
            return group != null && this.detached.Contains(group);
        }

        /// <summary>Adds a group.</summary>
        public void Add(Group group, bool notify)
        {
            if (!this.Groups.Contains(group))
            {
                this.Groups.Add(group);
            }
        }

        /// <summary>Removes a group.</summary>
        public void Remove(Group group, bool keepSlaves, bool notify)
        {
            this.Groups.Remove(group);
            this.detached.Remove(group);
        }

        /// <summary>Detaches a group from the port it hangs on.</summary>
        public void DetachHcGroup(Group group)
        {
            this.detached.Add(group);
        }

        /// <summary>Hangs a detached group's head on the given port of a slave; false when the port is taken.</summary>
        public bool AttachHcGroup(Group group, EcSlave parent, EcSlave.SlavePort.PortName port, EcTreeDevice outSlave, EcSlave.SlavePort.PortName outPort)
        {
            var head = this.GetHeadSlaveOfGroup(group);
            var device = parent?.Device;
            if (head == null || device == null || port == EcSlave.SlavePort.PortName.UNKNOWN)
            {
                return false;
            }

            var taken = device.Tree.GetConnectedSlave(parent, port);
            if (taken != null && taken != head)
            {
                return false;
            }

            device.Tree.Connect(head, parent, EcSlave.SlavePort.PortNumber(port));
            this.detached.Remove(group);
            return true;
        }

        /// <summary>A hot-connect group.</summary>
        public class Group
        {
            /// <summary>The unique ids of the member slaves, the head first.</summary>
            public List<uint> Members { get; } = new List<uint>();

            /// <summary>The identification value the head answers with; null when the group is identified by position.</summary>
            public ushort? HcIdentificationValue { get; set; }

            internal EcDevice Device { get; set; }
        }
    }
}
