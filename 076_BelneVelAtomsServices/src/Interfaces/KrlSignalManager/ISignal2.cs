using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  /// <summary>
  /// A signal of an option's tech package. It spans the signal numbers From to To, on either the
  /// input side or the output side.
  /// </summary>
  public interface ISignal2
  {
    /// <summary>
    /// first signal number for this signal
    /// </summary>
    int From { get; }

    /// <summary>
    /// flag showing if this signal is an input or an output signal
    /// </summary>
    bool IsInput { get; set; }
    
    /// <summary>
    /// the option description of the tech package this signal belongs to
    /// </summary>
    IOptionDescription Option { get; }

    /// <summary>
    /// last signal number for this signal
    /// </summary>
    int To { get; }  

    /// <summary>
    /// Name of the signal.
    /// </summary>
    string Name { get; }
  }
}
