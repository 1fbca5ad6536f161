/*
 * Data contract that wraps a single Reinits value for serialization.
 */
using System.Runtime.Serialization;

namespace BelneVel.Contracts.ProjectMonitoring
{
    [DataContract]
    public class ReinitData
    {
        [DataMember]
        public Reinits Reinits { get; set; }
    }
}
