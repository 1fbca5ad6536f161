namespace BelneVel.Contracts.FileHandling
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Current state of the KRL interpreter
  /// </summary>
  /// <remarks>
  /// This is an attribute of <see cref="FileInfo"/> in case of a KRL-Module.
  /// </remarks>
  [DataContract(Name = "InterpreterState", Namespace = "BelneVel.Contracts")]
  public enum InterpreterState
  {
    /// <summary>
    /// Unknown is the default value 0, so a field that was never set reads as Unknown.
    /// </summary>
    [EnumMember]
    Unknown,
    [EnumMember]
    Free,
    [EnumMember]
    Selected,
    [EnumMember]
    Active
  }
}
