/*
 * Pairs a machine from the actual side with its counterpart from the compare side, and neither
 * value can be changed after construction. The constructor does not check for null, and
 * DebuggerDisplay shows both machines in the debugger.
 */
using System.Diagnostics;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Diff.Contracts
{
    [DebuggerDisplay("Actual = {ActualKinematicMachine} | Compare = {CompareKinematicMachine}")]
    public class MatchedKinematicMachine
    {
        public MatchedKinematicMachine(IKinematicMachine actualKinematicMachine, IKinematicMachine compareKinematicMachine)
        {
            ActualKinematicMachine = actualKinematicMachine;
            CompareKinematicMachine = compareKinematicMachine;
        }

        public IKinematicMachine ActualKinematicMachine { get; }

        public IKinematicMachine CompareKinematicMachine { get; }
    }
}
