using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// Offers methods to match kinematic machines of the given types.
    /// </summary>
    public interface IKinematicMachineMatcher
    {
        /// <summary>
        /// Matches the kinematic machines for comparison.
        /// </summary>
        /// <param name="actualMachines">The actual machines.</param>
        /// <param name="compareMachines">The compare machines.</param>
        /// <param name="kinematicType">Type of the kinematic.</param>
        /// <returns>A collection of matched kinematic machines.</returns>
        IEnumerable<MatchedKinematicMachine> MatchKinematicMachinesForComparison(
            IEnumerable<IKinematicMachine> actualMachines, IEnumerable<IKinematicMachine> compareMachines,
            KinematicTypeEnum kinematicType);
    }
}
