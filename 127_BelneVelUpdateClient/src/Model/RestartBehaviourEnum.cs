using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Behaviour of the robot controller regarding system restarts. Please note due
    /// to technical reasons, provisioning action never trigger reboots.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum RestartBehaviourEnum
    {
        /// The robot controller will decide when the first reboot has to occur. If
        /// there is another reboot required by another package in the new updatejob
        /// the latest time of both will be choosen. If the iDM is still executing
        /// after the k reboot the first package will be the reference to calculate the
        /// size of each extra shutdown time against the baundling time of three hours.
        [EnumMember(Value = "automatic")]
        Automatic = 0,
        /// The robot controller will decide only when one of the packages has requested
        /// a system reboot.
        [EnumMember(Value = "afterPackage")]
        AfterPackage = 1,
        /// The robot controller will reboot when all packages of the job have been
        /// executed and a reboot was requested by all.
        [EnumMember(Value = "afterJob")]
        AfterJob = 2,
        /// The robot controller will never automatically reboot/shutdown.
        [EnumMember(Value = "none")]
        None = 3
    }
}
