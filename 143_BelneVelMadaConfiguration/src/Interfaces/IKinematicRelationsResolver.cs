/*
 * Declares role checks for a kinematic (tool, base, robot root, external tool) and
 * GetFirstKinematicBetweenWorldAnd, which returns an IKinematicMachine.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms.KinematicMachine;

    public interface IKinematicRelationsResolver
    {
        bool IsToolKinematic();

        bool IsBaseKinematic();

        bool IsRobRootKinematic();

        bool IsExternalTool();

        IKinematicMachine GetFirstKinematicBetweenWorldAnd();
    }
}
