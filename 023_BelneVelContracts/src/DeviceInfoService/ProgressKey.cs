namespace BelneVel.Contracts.DeviceInfoService
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Values are sent by name, so renaming a member breaks clients, while reordering changes only
  /// the numbers.
  /// </summary>
  [DataContract(Name = "ProgressKey", Namespace = "BelneVel.Contracts")]
  public enum ProgressKey
  {
    #region Members

    /// <summary>
    /// None
    /// </summary>
    [EnumMember]
    None,

    /// <summary>
    /// Prepration has been started
    /// </summary>
    [EnumMember]
    PreparingInstallation,

    /// <summary>
    /// Prepration has been started
    /// </summary>
    [EnumMember]
    MoveRobotToDefinedPosition,

    /// <summary>
    /// Prepration has been completed
    /// </summary>
    [EnumMember]
    ReadyForInstallation,

    /// <summary>
    /// Installation has been started
    /// </summary>
    [EnumMember]
    StartInstallation,

    /// <summary>
    /// Installation has been completed
    /// </summary>
    [EnumMember]
    ReadyForActivation,

    /// <summary>
    /// Activation has been completed
    /// </summary>
    [EnumMember]
    InstallationCompleted,

    /// <summary>
    /// Activation has been started
    /// </summary>
    [EnumMember]
    Activated,

    /// <summary>
    /// Activated without errors
    /// </summary>
    [EnumMember]
    Ready,

    /// <summary>
    /// Activation ended with errors
    /// </summary>
    [EnumMember]
    Error,

    /// <summary>
    /// Rollback progress
    /// </summary>
    [EnumMember]
    Rollback,

    /// <summary>
    /// User input is needed to continue the activation
    /// </summary>
    [EnumMember]
    UserInputExpected,

    /// <summary>
    /// Compensation activation is expected to be necessary
    /// </summary>
    [EnumMember]
    ProgressCompensate,

    /// <summary>
    /// Compensation activation failed
    /// </summary>
    [EnumMember]
    ProgressCompensateFailed,

    /// <summary>
    /// Modification list progress stat
    /// </summary>
    [EnumMember]
    BuildModificationsList,

    /// <summary>
    /// Create a restore point for potential rollback
    /// </summary>
    [EnumMember]
    CreateRestorePoint,

    /// <summary>
    /// Create a restore point for potential rollback succeeded
    /// </summary>
    [EnumMember]
    CommitRestorePoint,

    /// <summary>
    /// Create a restore point for potential rollback failed
    /// </summary>
    [EnumMember]
    RollbackFailed,

    /// <summary>
    /// No summary; the name suggests this is the failure counterpart of CreateRestorePoint.
    /// </summary>
    [EnumMember]
    CreateRestorePointFailed,

    /// <summary>
    /// No summary; the name suggests this is the failure counterpart of CommitRestorePoint.
    /// </summary>
    [EnumMember]
    CommitRestorePointFailed,

    /// <summary>
    /// This should not be used in new versions. use <see cref="ActivationProgress.TimeToEvent"/> instead
    /// if you want to keep alive the activation/installation process.
    /// </summary>
    [EnumMember]
    KeepAlive,
    [EnumMember]
    CreateProgressInstallPackage,
    [EnumMember]
    CreateProgressRollbackFailedPackage,
    [EnumMember]
    CreateProgressRollbackPackage,
    [EnumMember]
    CreatingListOfModifications,
    [EnumMember]
    SyncingSytemTime
    
    #endregion
  }
}
