namespace BelneVel.Contracts.Monitoring
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// Enumeration of log message types
  /// </summary>
  [Flags, DataContract(Namespace = "BelneVel.Contracts")]
  public enum MessageType
  {
    /// <summary>
    /// Like None and All, these are outside the data contract.
    /// </summary>
    None = 0x00,

    [EnumMember]
    Info = 0x1,

    [EnumMember]
    State = 0x2,

    [EnumMember]
    Quitt = 0x4,

    [EnumMember]
    Wait = 0x8,

    /// <summary>
    /// Withdraw uses bit 0x1000, which leaves a gap above Wait.
    /// </summary>
    [EnumMember]
    Withdraw = 0x1000,

    /// <summary>
    /// Equals 0x100F.
    /// </summary>
    All = Info | State | Quitt | Wait | Withdraw,

    // Names the diagnosis monitor (148) uses: an announcement is an info message, an error one to acknowledge, a warning a state message.
    Announcement = Info,
    Error = Quitt,
    Warning = State
  }
}
