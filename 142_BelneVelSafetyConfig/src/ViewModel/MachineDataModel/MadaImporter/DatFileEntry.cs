using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
  /// <summary>
  /// Dat file mada entry.
  /// </summary>
  internal class DatFileEntry
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DatFileEntry"/> class.
    /// </summary>
    /// <param name="dataPath">Data path.</param>
    /// <param name="valueData">Value data.</param>
    [ExcludeFromAutomaticTest]
    public DatFileEntry(string dataPath, IInternalValueData valueData)
    {
      // A null DataPath means the whole variable value. Otherwise DataPath names a bit position
      // for 'B values or a struct field name. IsProcessed starts false.
      this.DataPath = dataPath;
      this.ValueData = valueData;
    }

    /// <summary>
    /// Gets or sets the data path.
    /// </summary>
    /// <value>Data path.</value>
    public string DataPath { get; set; }

    /// <summary>
    /// Gets or sets the is processed.
    /// </summary>
    /// <value>Flag if mada has been processed.</value>
    public bool IsProcessed { get; set; }

    /// <summary>
    /// Gets the value data.
    /// </summary>
    /// <value>Value data.</value>
    public IInternalValueData ValueData { get; private set; }
  }
}
