using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  /// <summary>
  /// Read-only view of an option's region: a start number and a count for the inputs and for the
  /// outputs. For example, InputStart 10 with InputLength 5 spans inputs 10 to 14.
  /// </summary>
  public interface IRegion2
  {
    /// <summary>
    /// the lowest input signal number
    /// </summary>
    int InputStart { get; }

    /// <summary>
    /// the amount of input signals
    /// </summary>
    int InputLength { get; }

    /// <summary>
    /// the lowest output signal number
    /// </summary>
    int OutputStart { get; }

    /// <summary>
    /// the amount of output signals
    /// </summary>
    int OutputLength { get; } 

    /// <summary>
    /// the option this region belongs to
    /// </summary>
    IOptionDescription Option { get; }

    /// <summary>
    /// Allows overwriting of signal in sensor and module tech packages. Is only allowed for option "First Sensor Setup" and "Sensor Setup"
    /// </summary>
    bool SignalsMayOverlapInRegion { get; }
  }
}
