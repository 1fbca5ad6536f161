namespace BelneVel.Contracts.DeviceInfo
{
  using System.Runtime.Serialization;


  /// <summary>
  /// Controller types
  /// </summary>
  public enum ControllerType
  {
    /// <summary>
    /// KR C
    /// </summary>
    [EnumMember]
    KRC,
    /// <summary>
    /// KSS
    /// </summary>
    [EnumMember]
    KSS,
    /// <summary>
    /// VSS
    /// </summary>
    [EnumMember]
    VSS,
    [EnumMember]
    None,
    [EnumMember]
    Undefined,
    [EnumMember]
    KRController,
    [EnumMember]
    VirtualKRController,
    [EnumMember]
    NoController,
    [EnumMember]
    KR_C,
    [EnumMember]
    VKR_C,
    [EnumMember]
    NVC,
    [EnumMember]
    CellTierController,
    [EnumMember]
    TP,
    [EnumMember]
    VIRTUAL,
    [EnumMember]
    RSIVIRTUAL,
    [EnumMember]
    Robot,
    // Names of the trace configuration (124) for the same kinds of controller software.
    Kss = KSS,
    Vss = VSS,
    Sensor = KSS,
    Industrial = VSS,
    [EnumMember]
    Invalid = 16,
    [EnumMember]
    KRC5 = 17,
    [EnumMember]
    VKRC4 = 18,
    // Name of the editors adapter (068) for the KR C4 controller, the KR C of the 8.x software.
    KR_C4 = KRC,
    // Name of the ILF technology manager (135) for the controller software it assumes when no project tells one.
    kssSYRITIA = KSS,
  }
}
