namespace BelneVel.Contracts.Monitoring
{
  using System.Runtime.Serialization;


  /// <summary>
  /// Type of change in an <see cref="RuntimeDisplayMessage"/>
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  public enum RuntimeDisplayMessageChangeType
  {
    /// <summary>
    /// Add message
    /// </summary>
    [EnumMember]
    Add,

    /// <summary>
    /// Remove message
    /// </summary>
    [EnumMember]
    Remove,

    /// <summary>
    /// Replace message
    /// </summary>
    [EnumMember]
    Replace,

    /// <summary>
    /// Move message
    /// </summary>
    [EnumMember]
    Move,

    /// <summary>
    /// Reset messages
    /// </summary>
    [EnumMember]
    Reset
  }
}
