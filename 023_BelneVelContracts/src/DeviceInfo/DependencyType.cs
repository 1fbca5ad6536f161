/*
 * Lists dependency kinds as a data contract enum; members take implicit values 0 to 16 in
 * declaration order, so inserting one shifts every later number.
 */
namespace BelneVel.Contracts.DeviceInfo
{
  using System.Runtime.Serialization;

  using CoreUtil.Attributes;

  using Properties;


  /// <summary>
  /// The wire namespace is the Archive one, not DeviceInfo; changing it changes the contract that
  /// peers must match.
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts.Archive")]
  public enum DependencyType
  {
    /// <summary>
    /// Only the first three members carry a LocalizedDescription, looked up by key in Resources;
    /// the rest have no localized text.
    /// </summary>
    [LocalizedDescription(@"Application", typeof(Resources)),
    EnumMember]
    Application,

    [EnumMember,
    LocalizedDescription(@"Option", typeof(Resources))]
    Option,

    [EnumMember,
    LocalizedDescription(@"EitherOptions", typeof(Resources))]
    EitherOptions,

    [EnumMember]
    OPTION,

    [EnumMember]
    KRC,

    [EnumMember]
    Krc,

    [EnumMember]
    Controller,

    [EnumMember]
    ControllerVersion,

    [EnumMember]
    Software,
    [EnumMember]
    OptionPackage,
    [EnumMember]
    Requires,
    [EnumMember]
    LandaliaOption,
    [EnumMember]
    AutomaticOption,
    [EnumMember]
    EitherOption,
    [EnumMember]
    ModuleDependency,
    [EnumMember]
    OptionDependency,
    /// <summary>
    /// An external tool the package needs (e.g. a program the installation starts).
    /// </summary>
    [EnumMember]
    Tool,
  }
}
