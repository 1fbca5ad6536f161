using System.IO;
using System.ServiceModel;
using Expr = BelneVel.CoreUtil.Diagnostics.Expect;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Uploads data to robot controller.
    /// </summary>
	[MessageContract]
	public class UploadFileRequest : Implementation.StreamRequestBase
	{
		/// <summary>
		/// Must stay the only body member for streamed transfer; Path and CreateDirectory travel as
		/// headers.
		/// </summary>
		[MessageBodyMember(Order = 1)]
        public Stream FileByteStream
        {
            get
            {
                return base.byteStream;
            }
            // Hands the stream to the base class, which closes it on Dispose.
            set
            {
                base.byteStream = value;
            }
        }

		/// <summary>
		/// Sets the desired path and file name on robot controller. 
		/// Has to contain path, otherwise operation will fail.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Path { get; set; }

		/// <summary>
		/// Indicates if missing directories should be created.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public bool CreateDirectory { get; set; }
	}
}
