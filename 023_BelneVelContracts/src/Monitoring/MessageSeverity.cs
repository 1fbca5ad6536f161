namespace BelneVel.Contracts.Monitoring
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// Enumera of message severitys.
  /// </summary>
  [Flags, DataContract(Namespace = "BelneVel.Contracts")]
  public enum MessageSeverity
  {
    /// <summary>
    /// No EnumMember, so None and All are not in the data contract.
    /// </summary>
    None = 0x00,

    [EnumMember]
    Critical = 0x1,

    [EnumMember]
    Error = 0x2,

    [EnumMember]
    Warning = 0x4,

    [EnumMember]
    Information = 0x8,

    [EnumMember]
    Verbose = 0x10,

    /// <summary>
    /// Equals 0x1F.
    /// </summary>
    All = Critical | Error | Warning | Information | Verbose,

    // Names the diagnosis monitor (148) uses: a note is an information; fatal and actual are severities of their own.
    Note = Information,
    Fatal = 0x20,
    Actual = 0x40,

    // Names the log view (064) filters by: a controller's state, acknowledgement (quit), wait and alarm messages,
    // each a severity of its own.
    State = 0x80,
    Quit = 0x100,
    Wait = 0x200,
    Alarm = 0x400
  }
}
