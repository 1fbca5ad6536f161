/*
 * Contract that adjusts a controller type for a machine; the ref parameter carries both the input
 * value and the result.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public interface IControllerTypeCorrector
    {
        void Correct(
            IKinematicMachine kinematicMachine, ref ControlParameterEnumKrc controllerType);
    }
}
