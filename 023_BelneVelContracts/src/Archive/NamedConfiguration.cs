/*
 * Base data contract giving archive path and content configurations their shared Name; the
 * subclasses check the name.
 */
using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class NamedConfiguration
    {
        [DataMember]
        public string Name { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }
    }
}
