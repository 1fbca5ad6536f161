/*
 * Roles, where ManagerAuto's Description gives its spaced text form.
 */
using System.ComponentModel;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum SupportedRole
    {
        [Description("Manager (Auto)")]
        ManagerAuto,

        Manager,
        Client,

        Unknown
    }
}
