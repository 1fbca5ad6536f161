namespace BelneVel.Contracts.Deployment
{
  using System.Runtime.Serialization;

  /// <summary>
  ///  Operation to be performed
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  public enum ModificationType
  {
    #region Members

    /// <summary>
    /// None  
    /// </summary>
    [EnumMember]
    None,
    /// <summary>
    /// Change an existing file
    /// </summary>
    [EnumMember]
    Change,

    /// <summary>
    /// Add a new file
    /// </summary>
    [EnumMember]
    Add,

    /// <summary>
    /// Delete an existing file
    /// </summary>
    [EnumMember]
    Delete,

    /// <summary>
    /// Execute the file
    /// </summary>
    [EnumMember]
    Execute,

    /// <summary>
    /// Hide an existing file by abbreviation from visibility
    /// </summary>
    [EnumMember]
    HiddenAdd,

    /// <summary>
    /// Hide an existing file by abbreviation from visibility
    /// </summary>
    [EnumMember]
    HiddenDelete,

    /// <summary>
    /// Hide an existing file by abbreviation from visibility
    /// </summary>
    [EnumMember]
    HiddenExecute,

    #endregion
    [EnumMember]
    Added,
    [EnumMember]
    ChildrenModified,
    [EnumMember]
    DeactivatedWithUserIntervention,
    [EnumMember]
    FileManipulation,
    [EnumMember]
    InstalledPackage,
    [EnumMember]
    Modified,
    [EnumMember]
    NoModification,
    [EnumMember]
    OptionInstall,
    [EnumMember]
    OptionUninstall,
    [EnumMember]
    Removed,
    [EnumMember]
    RestoreUserFiles,
    [EnumMember]
    Unchanged,
    [EnumMember]
    Unknown,
    [EnumMember]
    UpdateDowngrade,
    [EnumMember]
    UserFiles,
    [EnumMember]
    WriteKrcInfo,
    [EnumMember]
    Install,
    [EnumMember]
    Updated,
    [EnumMember]
    NewlyInstalled,
    [EnumMember]
    AnotherVersionInstalled,
    [EnumMember]
    NotThere,
    [EnumMember]
    New,
  }
}
