namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  /// <summary>
  /// The frame feature marking a safety tool's TCP inside its tool component.
  /// </summary>
  public interface ISafetyToolTcpFeature : ISafetyComponentFeature
  {
    /// <summary>The number of the tool the TCP belongs to.</summary>
    uint ToolNumber { get; }
  }
}
