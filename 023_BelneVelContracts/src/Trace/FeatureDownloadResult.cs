using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;

namespace BelneVel.Contracts.Trace
{
  /// <summary>
  /// Return Trace Feature Definition via a stream.
  /// TraceFeatureDetails is the stream as a binary output.
  /// </summary>
  [MessageContract]
  public class FeatureDownloadResult : StreamRequestBase
  {
    /// <summary>
    /// Trace feature file's stream
    /// </summary>
    [MessageBodyMember(Order = 1)]
    public Stream TraceFeatureDetailsStream
    {
      // The stream is kept in the shared base field, so every stream-bearing contract exposes the
      // same storage under its own name.
      get
      {
        return base.byteStream;
      }
      set
      {
        base.byteStream = value;
      }
    }

    /// <summary>
    /// Error type of the feature download.
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public FeatureDownloadErrorType ErrorType
    {
      get;
      set;
    }
  }
}
