namespace BelneVel.WorkVisual.Trace.Analysis.DataContracts
{
  using System.Xml.Serialization;

  using Syritia.Components;

  /// <summary>
  /// This class holds the option configuration for the trace analysis tool.
  /// </summary>
  public class TraceAnalysisOptionConfiguration : SyritiaComponentConfiguration
  {
    /// <summary>
    /// Section key under which this configuration is stored; changing it stops reading settings
    /// saved under the old key.
    /// </summary>
    public static readonly string SectionName = "BelneVel.TraceAnalysisConfiguration";

    /// <summary>
    /// Gets or sets a value indicating whether the legacy names tooltip is active.
    /// </summary>
    [XmlAttribute]
    public bool IsLegacyNamesTooltipActive { get; set; }
  }
}
