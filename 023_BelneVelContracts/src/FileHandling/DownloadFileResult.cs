/*
 * Reply to a download: the file content travels as the message body stream, while name, length and
 * source path travel as headers.
 */
using System.IO;
using System.ServiceModel;
using Expr = BelneVel.CoreUtil.Diagnostics.Expect;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Response of download file request.
    /// </summary>
	[MessageContract]
	public class DownloadFileResult : Implementation.StreamRequestBase
	{
		/// <summary>
		/// Backed by the base class's stream field, so disposing the base closes whatever stream
		/// was assigned here.
		/// </summary>
		[MessageBodyMember(Order = 1)]
        public Stream FileByteStream
        {
            get
            {
                return base.byteStream;
            }
            set
            {
                base.byteStream = value;
            }
        }

        /// <exclude/>
		[MessageHeader(MustUnderstand = true)]
		public string FileName { get; set; }

        /// <exclude/>
		[MessageHeader(MustUnderstand = true)]
		public long Length { get; set; }

        /// <exclude/>
		[MessageHeader]
		public string SourcePath { get; set; }
	}
}
