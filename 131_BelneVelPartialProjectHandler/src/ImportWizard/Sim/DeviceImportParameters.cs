namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
  /// <summary>
  /// Default settings for importing a device: auto-ranged I/O start indexes, and both import flags
  /// set to true.
  /// </summary>
  public class DeviceImportParameters
  {
    /// <summary>
    /// Returns a new instance on every call, so a caller changing it does not affect later
    /// defaults.
    /// </summary>
    public static DeviceImportParameters Default
    {
      get
      {
        return new DeviceImportParameters();
      }
    }

    /// <summary>
    /// Gets or sets the start index of the analog inputs.
    /// </summary>
    /// <value>Default: null (auto range)</value>
    public int? AnalogInputsIndex { get; set; }

    /// <summary>
    /// Gets or sets the start index of the analog outputs.
    /// </summary>
    /// <value>Default: null (auto range)</value>
    public int? AnalogOutputsIndex { get; set; }

    /// <summary>
    /// Gets or sets the start index of the digital inputs.
    /// </summary>
    /// <value>Default: null (auto range)</value>
    public int? DigitalInputsIndex { get; set; }

    /// <summary>
    /// Gets or sets the start index of the digital outputs.
    /// </summary>
    /// <value>Default: null (auto range)</value>
    public int? DigitalOutputsIndex { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to import The Profinet device stack settings from the profinet.xml
    /// </summary>
    /// <value>
    ///   <c>true</c> to import The Profinet device stack settings from the profinet.xml; otherwise, <c>false</c>.
    /// </value>
    public bool ImportProfinetDeviceStackSettings { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether to overwrite conflicting connections.
    /// </summary>
    /// <value>
    ///   <c>true</c> to overwrite conflicting connections; otherwise, <c>false</c>.
    /// </value>
    public bool OverwriteConflictingConnections { get; set; } = true;
  }
}
