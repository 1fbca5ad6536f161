/*
 * Request to create an archive, naming or supplying both the path and the content configuration
 * and setting UseRegistry; the result has no members.
 */
#region Using directives

using System.ServiceModel;

#endregion

namespace BelneVel.Contracts.Archive
{
    [MessageContract]
    public class CreateRequest
    {
        [MessageBodyMember]
        public ArchivePathConfiguration PathConfiguration { get; set; }

        [MessageBodyMember]
        public string PathConfigurationName { get; set; }

        [MessageBodyMember]
        public ArchiveContentConfiguration ContentConfiguration { get; set; }

        [MessageBodyMember]
        public string ContentConfigurationName { get; set; }

        [MessageBodyMember]
        public bool UseRegistry { get; set; }
    }

    [MessageContract]
    public class CreateResult
    {
    }
}
