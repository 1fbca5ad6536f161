/*
 * Request to restore an archive, naming or supplying its path and content configuration; the
 * result has no members.
 */
#region Using directives

using System.ServiceModel;

#endregion

namespace BelneVel.Contracts.Archive
{
    [MessageContract]
    public class RestoreRequest
    {
        [MessageBodyMember]
        public ArchivePathConfiguration PathConfiguration { get; set; }

        [MessageBodyMember]
        public string PathConfigurationName { get; set; }

        [MessageBodyMember]
        public ArchiveContentConfiguration Configuration { get; set; }

        [MessageBodyMember]
        public string ContentConfigurationName { get; set; }
    }

    [MessageContract]
    public class RestoreResult
    {
    }
}
