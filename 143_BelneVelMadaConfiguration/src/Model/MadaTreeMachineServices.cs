using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Model
{
  /// <summary>Class MadaTreeMachineServices.</summary>
  public class MadaTreeMachineServices : BaseMachineServices
  {
    /// <summary>Initializes a new instance of the MadaTreeMachineServices class.</summary>
    /// <param name="machine">The machine.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="environment">The environment.</param>
    public MadaTreeMachineServices(IKinematicMachine machine, IParametersFactory parameters, IEnvironmentContext environment) 
      : base(machine, parameters, environment)
    {
    }    
  }
}
