/*
 * Streamed request that uploads an archive and restores it; the result has no members.
 */
#region Using directives

using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;

#endregion

namespace BelneVel.Contracts.Archive
{
    [MessageContract]
    public class UploadAndRestoreRequest : StreamRequestBase
    {
        /// <summary>
        /// Configuration goes in headers because a streamed message body may hold only the stream.
        /// </summary>
        [MessageHeader]
        public ArchiveContentConfiguration ContentConfiguration { get; set; }

        [MessageHeader]
        public string ContentConfigurationName { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream { get; set; }
    }

    [MessageContract]
    public class UploadAndRestoreResult
    {
    }
}
