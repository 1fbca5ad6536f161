namespace BelneVel.AtomsServices.Interfaces.FileManipulationHistory
{
  /// <summary>
  /// History of one manipulated block, identified by its begin and end markers.
  /// </summary>
  public class BaseHistoryContainer
  {
    /// <summary>
    /// Gets or sets the begin marker of the block.
    /// </summary>
    public string BeginMarker { get; set; }

    /// <summary>
    /// Gets or sets the end marker of the block.
    /// </summary>
    public string EndMarker { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the block has been written on install.
    /// </summary>
    public bool HasBeenExecutedOnInstall { get; set; }

    /// <summary>
    /// Gets or sets the value of the block.
    /// </summary>
    public string HistoryValue { get; set; }

    /// <summary>
    /// Gets or sets the value before installation.
    /// </summary>
    public string ValueBeforeInstallation { get; set; }
  }
}
