using System;
using System.Linq;
using System.Xml.Serialization;

namespace BelneVel.Contracts.Security
{
    /// <exclude/>
    [Serializable]
    public class RoleAccessRightConfiguration
    {
        /// <exclude/>
        [XmlAttribute(AttributeName = "Name")]
        [System.ComponentModel.DefaultValue(KnownRoles.Anonymous)]
        public KnownRoles RoleName { get; set; }

        /// <exclude/>
        [XmlAttribute]
        public string WindowsUserGroup { get; set; }

        /// <exclude/>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Set this property to true to use windows built-in groups independent from the system's language. Values can be: Administrator, User, Guest, PowerUser, AccountOperator, SystemOperator, PrintOperator, BackupOperator, Replicator.")]
        public bool IsWindowsBuiltInGroup { get; set; }

    }
}
