/*
 * Pairs kinematic machines from an actual set and a compare set so each pair can be diffed, with
 * null on the side that has no partner. Robots are matched by trafo name and external kinematic
 * machines by original name; when several actual machines share that key, the display name must
 * match as well. The public method walks the actual machines and asks
 * GetMatchingKinematicMachineFromCollection for each partner. It then appends every compare
 * machine that no actual machine picked as a compare-only entry.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Contracts;

namespace BelneVel.Diff.Components
{
    /// <summary>
    /// The kinematic machine matcher.
    /// </summary>
    public class KinematicMachineMatcher : IKinematicMachineMatcher
    {
        /// <summary>
        /// Matches the kinematic machines for comparison.
        /// </summary>
        /// <param name="actualMachines">The actual robots.</param>
        /// <param name="compareMachines">The compare robots.</param>
        /// <param name="kinematicType">The kinematic machine type.</param>
        /// <returns>A list of matched kinematic machines.</returns>
        public IEnumerable<MatchedKinematicMachine> MatchKinematicMachinesForComparison(IEnumerable<IKinematicMachine> actualMachines, IEnumerable<IKinematicMachine> compareMachines, KinematicTypeEnum kinematicType)
        {
            if (actualMachines == null && compareMachines == null)
            {
                return Enumerable.Empty<MatchedKinematicMachine>();
            }

            if (actualMachines == null)
            {
                // The selection is deferred, so the caller's sequence is enumerated only when the
                // returned sequence is.
                return compareMachines.Select(compareMachine => new MatchedKinematicMachine(null, compareMachine));
            }

            if (compareMachines == null)
            {
                return actualMachines.Select(actualMachine => new MatchedKinematicMachine(actualMachine, null));
            }

            // The inputs are materialized once, so the counts and repeated lookups below do not
            // enumerate them again.
            var actualMachineList = actualMachines.ToList();
            var compareMachineList = compareMachines.ToList();

            // With exactly one robot on each side, the two are paired directly, even when their
            // trafo names differ.
            if (kinematicType == KinematicTypeEnum.Robot && actualMachineList.Count == 1 && compareMachineList.Count == 1)
            {
                // match without computation
                return new[]
                {
                    new MatchedKinematicMachine(actualMachineList.First(), compareMachineList.First())
                };
            }

            // Holds the partner found for each actual machine, including null when there is none,
            // so those machines can be excluded from the compare-only entries.
            var actualMachinesToCompare = new List<IKinematicMachine>();

            var matchedMachines = new List<MatchedKinematicMachine>();
            foreach (var actualMachine in actualMachineList)
            {
                // The count includes the machine itself, so it exceeds 1 only when another actual
                // machine shares its key; for example, two actual robots with trafo T1 both also
                // need a display-name match. For a kinematic type other than the two handled, this
                // throws NotSupportedException.
                var checkDisplayName = actualMachineList.Count(x => CheckIfKinematicMachinesMatch(actualMachine, x, kinematicType)) > 1;
                var compareMachine = GetMatchingKinematicMachineFromCollection(
                    referenceMachine: actualMachine,
                    kinematicMachines: compareMachineList,
                    kinematicType: kinematicType,
                    checkDisplayName: checkDisplayName);
                actualMachinesToCompare.Add(compareMachine);
                matchedMachines.Add(new MatchedKinematicMachine(actualMachine, compareMachine));
            }

            // Except removes the compare machines that were matched, and the null entries have no
            // effect; Except also yields each remaining machine only once.
            var unusedCompareMachines = compareMachineList.Except(actualMachinesToCompare);
            // Union drops pairs that are equal under the pair type's equality, and the returned
            // sequence stays lazily evaluated over the local lists.
            var ret = matchedMachines.Union(unusedCompareMachines.Select(
                    notComparedMachine => new MatchedKinematicMachine(null, notComparedMachine)));

            return ret;
        }

        /// <summary>
        /// Gets the matching kinematic machine (trafo) from the the given collection.
        /// </summary>
        /// <param name="referenceMachine">The referenceMachine.</param>
        /// <param name="kinematicMachines">The kinematic machines collection.</param>
        /// <param name="kinematicType">The kinematic machine type.</param>
        /// <param name="checkDisplayName">If the display name should be checked or not.</param>.
        /// <returns>The corresponding robot.</returns>
        internal static IKinematicMachine GetMatchingKinematicMachineFromCollection(IKinematicMachine referenceMachine, IEnumerable<IKinematicMachine> kinematicMachines, KinematicTypeEnum kinematicType, bool checkDisplayName)
        {
            // Null inputs or an unhandled kinematic type yield no partner instead of an exception.
            if (referenceMachine == null || kinematicMachines == null) { return null; }
            switch (kinematicType)
            {
                case KinematicTypeEnum.Robot:
                    return GetMatchingRobotFromCollection(referenceMachine, kinematicMachines, checkDisplayName);
                case KinematicTypeEnum.ExternalKinematicMachine:
                    return GetMatchingExternalKinematicMachineFromCollection(referenceMachine, kinematicMachines, checkDisplayName);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlike the lookups below, this key check has no empty-name guard, so two machines whose
        /// keys are both null compare as matching.
        /// </summary>
        private static bool CheckIfKinematicMachinesMatch(IKinematicMachine machine1, IKinematicMachine machine2, KinematicTypeEnum kinematicType)
        {
            switch (kinematicType)
            {
                case KinematicTypeEnum.Robot:
                    return machine1.GetTrafoName() == machine2.GetTrafoName();
                case KinematicTypeEnum.ExternalKinematicMachine:
                    return machine1.GetOriginalName() == machine2.GetOriginalName();
                default:
                    throw new System.NotSupportedException(
                        string.Format(CultureInfo.InvariantCulture, "Not covered enum type: {0}", kinematicType));
            }
        }

        private static IKinematicMachine GetMatchingExternalKinematicMachineFromCollection(
            IKinematicMachine referenceMachine,
            IEnumerable<IKinematicMachine> kinematicMachines,
            bool checkDisplayName)
        {
            var originalName = referenceMachine.GetOriginalName();
            // A machine without an original name is never paired.
            if (string.IsNullOrEmpty(originalName)) { return null; }

            var matchingKinematics =
                kinematicMachines
                .Where(k => k.GetOriginalName() == originalName).ToList();

            if (!matchingKinematics.Any()) { return null; }

            // A unique key match is accepted without comparing display names unless the caller
            // asked for them.
            if (matchingKinematics.Count == 1 && !checkDisplayName)
            {
                return matchingKinematics.First();
            }

            // Otherwise the first candidate with the same display name wins, or null if none has
            // it; even a single candidate must share the display name when checkDisplayName is
            // set.
            return matchingKinematics.FirstOrDefault(r => r.DisplayName == referenceMachine.DisplayName);
        }

        private static IKinematicMachine GetMatchingRobotFromCollection(
            IKinematicMachine referenceMachine,
            IEnumerable<IKinematicMachine> kinematicMachines,
            bool checkDisplayName)
        {
            var trafoName = referenceMachine.GetTrafoName();
            // Works like the external lookup but keys on the trafo name; an empty trafo name gives
            // no partner.
            if (string.IsNullOrEmpty(trafoName)) { return null; }

            var matchingKinematics =
                kinematicMachines
                .Where(k => k.GetTrafoName() == trafoName).ToList();

            if (!matchingKinematics.Any()) { return null; }

            if (matchingKinematics.Count == 1 && !checkDisplayName)
            {
                return matchingKinematics.First();
            }

            // When several compare robots share both trafo name and display name, their order in
            // the collection decides which one is returned.
            return matchingKinematics.FirstOrDefault(r => r.DisplayName == referenceMachine.DisplayName);
        }
    }
}
