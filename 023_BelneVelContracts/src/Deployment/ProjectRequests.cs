/*
 * WCF message contracts for project and package operations: downloading, uploading, setting
 * package state, deleting packages and projects, setting project properties and copying projects,
 * plus the results some of them return. Two types carry file content as a Stream, held in the
 * byteStream field they inherit from StreamRequestBase. In a streamed WCF message the stream must
 * be the only body member, so the metadata that travels with it goes in headers. The other types
 * carry ProjectInfo and option values as plain body members.
 */
namespace BelneVel.Contracts.Deployment {
  using System.IO;
  using System.ServiceModel;
  using CoreUtil.Attributes;
  using Implementation;

  /// <summary>
  /// It carries no stream, so both values can travel as ordinary body members.
  /// </summary>
  [MessageContract]
  public class DownloadProjectRequest {
    [MessageBodyMember]
    public ProjectInfo Project { get; set; }

    [MessageBodyMember]
    public bool SetUseHistoryFlag { get; set; }
  }

  [MessageContract]
  public class UploadPackageRequest : StreamRequestBase {

    /// <summary>
    /// The stream is the sole body member. This setter overwrites byteStream freely, without the
    /// already-set check that DownloadProjectResult applies.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    public Stream FileByteStream {
      get {
        return byteStream;
      }
      set {
        byteStream = value;
      }
    }
    /// <summary>
    /// MustUnderstand = true makes the receiving endpoint fault the message when it does not
    /// process this header, so an upload is rejected unless its PackageInfo is handled.
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public PackageInfo PackageInfo { get; set; }
  }

  /// <summary>
  /// The private fields carry no contract attribute; only the attributed properties go into the
  /// message body.
  /// </summary>
  [MessageContract]
  public class RequestSetPackageState {
    private ProjectPinningAction pinningAction;
    private ProjectInfo projectInfo;
    [MessageBodyMember]
    public ProjectPinningAction PinningAction {
      [ExcludeFromAutomaticTest] get { return pinningAction; }
      [ExcludeFromAutomaticTest] set { pinningAction = value; }
    }

    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }
  }

  [MessageContract]
  public class RequestDeletePackage {
    private ProjectInfo projectInfo;
    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }
  }

  [MessageContract]
  public class RequestDeleteProject {
    private ProjectInfo projectInfo;
    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }
  }

  /// <summary>
  /// Carries the project to change together with its new name and pinning action;
  /// SetProjectPropertiesResult carries a ProjectInfo back in the same way.
  /// </summary>
  [MessageContract]
  public class RequestSetProjectProperties {
    private ProjectInfo projectInfo;
    private string newName;
    private ProjectPinningAction pinningAction;
    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }

    [MessageBodyMember]
    public string NewName {
      [ExcludeFromAutomaticTest] get { return newName; }
      [ExcludeFromAutomaticTest] set { newName = value; }
    }

    [MessageBodyMember]
    public ProjectPinningAction PinningAction {
      [ExcludeFromAutomaticTest] get { return pinningAction; }
      [ExcludeFromAutomaticTest] set { pinningAction = value; }
    }
  }

  [MessageContract]
  public class SetProjectPropertiesResult {
    private ProjectInfo projectInfo;
    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }
  }

  /// <summary>
  /// Holds the same members as RequestSetProjectProperties plus NewDescription; CopyProjectResult
  /// carries a ProjectInfo back.
  /// </summary>
  [MessageContract]
  public class RequestCopyProject {
    private ProjectInfo projectInfo;
    private string newName;
    private string newDescription;
    private ProjectPinningAction pinningAction;
    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }

    [MessageBodyMember]
    public string NewName {
      [ExcludeFromAutomaticTest] get { return newName; }
      [ExcludeFromAutomaticTest] set { newName = value; }
    }

    [MessageBodyMember]
    public string NewDescription {
      [ExcludeFromAutomaticTest] get { return newDescription; }
      [ExcludeFromAutomaticTest] set { newDescription = value; }
    }

    [MessageBodyMember]
    public ProjectPinningAction PinningAction {
      [ExcludeFromAutomaticTest] get { return pinningAction; }
      [ExcludeFromAutomaticTest] set { pinningAction = value; }
    }
  }

  [MessageContract]
  public class CopyProjectResult {
    private ProjectInfo projectInfo;
    [MessageBodyMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }
  }

  [MessageContract]
  public class DownloadProjectResult : StreamRequestBase {
    public DownloadProjectResult() { }

    /// <summary>
    /// Passes the temporary file's FileInfo to the StreamRequestBase constructor.
    /// </summary>
    public DownloadProjectResult(System.IO.FileInfo tempFileInfo)
      : base(tempFileInfo) { }

    [MessageBodyMember(Order = 1)]
    public Stream FileByteStream {
      get {
        return byteStream;
      }
      // Allows only one assignment. Once byteStream is non-null, whether set here or by the base
      // class, a further set throws InvalidOperationException, so an open stream cannot be
      // replaced. Assigning null while it is still null is allowed.
      set {
        if(byteStream != null) {
          throw new System.InvalidOperationException("The stream is already initialized!");
        }

        byteStream = value;
      }
    }

    /// <summary>
    /// FileName and Length must be understood by the receiver. ProjectInfo and Checksum use
    /// MustUnderstand = false, so a receiver that does not know them may ignore them.
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public string FileName { get; set; }

    [MessageHeader(MustUnderstand = true)]
    public long Length { get; set; }

    [MessageHeader(MustUnderstand = false)]
    public ProjectInfo ProjectInfo { get; set; }

    [MessageHeader(MustUnderstand = false)]
    public string Checksum { get; set; }
  }

  /// <summary>
  /// Returns only a string array of paths and no stream, so it is an ordinary body member.
  /// </summary>
  [MessageContract]
  public class ProjectFilePathsResult {
    [MessageBodyMember]
    public string[] ProjectFilePaths { get; set; }
  }
}
