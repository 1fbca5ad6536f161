/*
 * Lists registry key strings for an archive; both constructors leave a non-null list, copying the
 * given keys.
 */
#region Using directives

using System.Collections.Generic;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class RegistryConfigSection
    {
        public RegistryConfigSection()
        {
            RegistryKeys = new List<string>();
        }

        public RegistryConfigSection(IEnumerable<string> keys)
        {
            // Null keys throw ArgumentNullException from the List constructor.
            RegistryKeys = new List<string>(keys);
        }

        [DataMember]
        public List<string> RegistryKeys { get; set; }
    }
}
