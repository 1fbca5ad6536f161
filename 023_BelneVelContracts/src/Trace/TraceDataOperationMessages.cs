using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;

namespace BelneVel.Contracts.Trace
{
  #region GetTraceFiles
  /// <summary>
  /// Get trace data files request. 
  /// </summary>
  [MessageContract]
  public class GetTraceDataFilesRequest
  {
    /// <summary>
    /// Gets or sets the <see cref="TraceFileType"/>.
    /// </summary>
    [MessageBodyMember]
    public TraceFileType RequestedType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Get trace data files request for the specific name 
  /// </summary>
  [MessageContract]
  public class GetTraceResultFilesRequest
  {
    /// <summary>
    /// Gets or sets the <see cref="TraceFilename"/>.
    /// </summary>
    [MessageBodyMember]
    public string TraceFilename
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Delete trace data files request. 
  /// </summary>
  [MessageContract]
  public class DeleteTraceDataFilesRequest
  {
    /// <summary>
    /// Gets or sets the <see cref="TraceFileType"/>.
    /// </summary>
    [MessageBodyMember]
    public TraceFileType RequestedType
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the <see cref="TraceDataName"/>.
    /// </summary>
    [MessageBodyMember]
    public string TraceDataName
    {
      get;
      set;
    }
  }
  #endregion

  #region GetTraceFiles
  /// <summary>
  /// Get trace data files request result
  /// </summary>
  [MessageContract]
  public class GetTraceDataFilesResult
  {
    /// <summary>
    /// Gets or sets the <see cref="TraceDataFiles"/>.
    /// </summary>
    [MessageBodyMember]
    public string[] TraceDataFiles
    {
      get;
      set;
    }
  }
  #endregion

  #region Upload and Download Trace Data files
  /// <summary>
  /// Upload trace data to Robot Controller Message Contract 
  /// </summary>
  [MessageContract]
  public class UploadTraceDataRequest : StreamRequestBase
  {
    /// <summary>
    /// Filename including extension
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public string FileName
    {
      get;
      set;
    }

    /// <summary>
    /// File Type identifier
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public TraceFileType TraceDataType
    {
      get;
      set;
    }

    /// <summary>
    /// Activate trace configuration
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public bool Activate
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or Sets the Trace Data Stream content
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
  }

  ///<summary>
  /// MessageContract for downloading a trace data file.
  /// </summary>
  [MessageContract]
  public class DownloadTraceDataRequest
  {
    /// <summary>
    /// Trace Data name.
    /// </summary>
    [MessageBodyMember]
    public string TraceDataName
    {
      get;
      set;
    }

    /// <summary>
    /// Trace Data Type.
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public TraceFileType TraceDataType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// MessageContract of return result when downloading a trace data file.
  /// </summary>
  [MessageContract]
  public class DownloadTraceDataResult : StreamRequestBase
  {
    /// <summary>
    /// Trace Data name.
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public string TraceDataName
    {
      get;
      set;
    }

    /// <summary>
    /// Trace Data Type.
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public TraceFileType TraceDataType
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or Sets the Trace Data Stream content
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
  }
  #endregion

  #region get tracestate
  /// <summary>
  /// MessageContract
  /// </summary>
  [MessageContract]
  public class GetTraceStateResult
  {
    /// <summary>
    /// If Trace is running, then this is the specific trace config file.
    /// </summary>
    [MessageBodyMember]
    public string TraceConfigFile
    {
      get;
      set;
    }

    /// <summary>
    /// State machine's mode. (AS/T/...)
    /// </summary>
    [MessageBodyMember]
    public string Mode
    {
      get;
      set;
    }

    /// <summary>
    /// Current State of the State Machine (Running, Stopped ...)
    /// </summary>
    [MessageBodyMember]
    public string State
    {
      get;
      set;
    }    
  }
  #endregion
}
