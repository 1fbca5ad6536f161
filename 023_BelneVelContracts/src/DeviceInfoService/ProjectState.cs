/*
 * Enumerates project and package states for data contract exchange; members take implicit values
 * from 0 to 12, and the trailing names are aliases of them.
 */
namespace BelneVel.Contracts.DeviceInfoService
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Describes the current project or package state
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  public enum ProjectState
  {
    [EnumMember]
    None,
    [EnumMember]
    Active,
    [EnumMember]
    ReadyForActivation,
    [EnumMember]
    ReadyForInstallation,
    [EnumMember]
    Deployed,
    [EnumMember]
    Error,
    [EnumMember]
    Rollback,
    [EnumMember]
    Processing,
    [EnumMember]
    Canceled,
    [EnumMember]
    NotActivated,
    [EnumMember]
    Activation,
    [EnumMember]
    Createprojectstructure,
    [EnumMember]
    Userinstallation,
    /// <summary>
    /// Aliases without EnumMember: Installed equals ReadyForActivation (2) and PrepareCompleted
    /// equals ReadyForInstallation (3), so comparisons cannot tell them apart.
    /// </summary>
    NotReady = None,
    PrepareCompleted = ReadyForInstallation,
    Installed = ReadyForActivation,
    Activated = Active,
    Selected = Active,
  }
}
