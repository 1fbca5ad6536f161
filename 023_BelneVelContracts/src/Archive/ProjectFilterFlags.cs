namespace BelneVel.Contracts.Archive
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// Flags can be combined; Complete equals Aktive | Pinned | UnPinned (1 + 2 + 4 = 7).
  /// </summary>
  [Flags, DataContract(Namespace = "BelneVel.Contracts.Archive")]
  public enum ProjectFilterFlags
  {
    /// <summary>
    /// Try to use <see cref="Pinned"/> or <see cref="Aktive"/> with <see cref="UnPinned"/> instead.
    /// This ensures the same behavior as the API used to have although it
    /// might not behave as users expect.
    /// </summary>
    [EnumMember]
    None = 0,
    [EnumMember]
    Aktive = 1,
    [EnumMember]
    Pinned = 2,
    [EnumMember]
    UnPinned = 4,

    /// <summary>
    /// Must stay the OR of all other flags; update it if a flag is added.
    /// </summary>
    [EnumMember]
    Complete = 7
  }
}
