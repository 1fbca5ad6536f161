/*
 * Holds a distance value paired with a kinematic machine; the constructor sets both, and both stay
 * settable afterwards.
 */
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    internal class Candidate
    {
        public Candidate(int levensteinDistance, IKinematicMachine machine)
        {
            LevensteinDistance = levensteinDistance;
            Machine = machine;
        }

        public int LevensteinDistance { get; set; }

        public IKinematicMachine Machine { get; set; }
    }
}
