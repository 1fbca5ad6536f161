/*
 * Lists the event log names an archive content configuration covers.
 */
#region Using directives

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class EventLogConfigSection
    {
        public EventLogConfigSection()
        {
            ProtokollNames = new List<string>();
        }

        /// <summary>
        /// Copies logNames into a new list; a null sequence throws ArgumentNullException from the
        /// List constructor.
        /// </summary>
        public EventLogConfigSection(IEnumerable<string> logNames)
        {
            ProtokollNames = new List<string>(logNames);
        }

        /// <summary>
        /// XmlArray keeps the list's element in this namespace when written by XmlSerializer.
        /// </summary>
        [DataMember]
        [XmlArray(Namespace = "BelneVel.Contracts.Archive")]
        public List<string> ProtokollNames { get; set; }
    }
}
