/*
 * Defines a WCF message contract whose body carries a SettingPersistence value, an enum serialized
 * by data contract in the BelneVel.Contracts namespace.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace BelneVel.Contracts.Settings
{
    // request for getting all settings 
    [MessageContract]
    public class GetAllRequest
    {
        [MessageBodyMember]
        public SettingPersistence SettingsPersistance { get; set; }
    }

    [DataContract(Namespace = "BelneVel.Contracts")]
    public enum SettingPersistence
    {
        [EnumMember]
        Local = 0,

        /// <summary>
        /// Implicitly numbered 1, the value after Local = 0.
        /// </summary>
        [EnumMember]
        LocalAndRobot
    }
}
