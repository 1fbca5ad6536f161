namespace BelneVel.Contracts.DeviceInfo
{
  /// <summary>
  /// Referenced application.
  /// </summary>
  public enum DependencyApplication
  {
    /// <summary>
    /// No EnumMember or DataContract, so this is not part of the serialized contract.
    /// </summary>
    WorkVisual,
    LanviTix,
    Wov = WorkVisual
  }
}
