/*
 * Request and streamed reply for building an archive and downloading it; the content configuration
 * is given inline or by name.
 */
#region Using directives

using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;

#endregion

namespace BelneVel.Contracts.Archive
{
    #region Contracts

    [MessageContract]
    public class CreateAndDownloadRequest
    {
        [MessageBodyMember]
        public ArchiveContentConfiguration ContentConfiguration { get; set; }

        [MessageBodyMember]
        public string ContentConfigurationName { get; set; }
    }

    [MessageContract]
    public class CreateAndDownloadResult : StreamRequestBase
    {
        /// <summary>
        /// Carried as a header because the body holds only the stream; MustUnderstand makes a
        /// receiver that cannot process it fault.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public long Length { get; set; }

        /// <summary>
        /// Backed by the byteStream field inherited from StreamRequestBase.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream
        {
            get { return byteStream; }
            set { byteStream = value; }
        }
    }
    #endregion
}
