/*
 * Pairs the machines of an actual list with the machines of a compare list so each pair can be
 * compared side by side, with null marking a machine that has no counterpart.
 * GetKinematicMachinesCompareList walks the actual machines, decides for each one whether its name
 * alone is ambiguous, and asks GetMatchingKinematicMachineFromCollection for a partner. That
 * method dispatches on the kinematic type, to a robot matcher keyed on the transformation name or
 * to an external-kinematic matcher keyed on the original name. Compare machines left unmatched are
 * appended at the end, paired with null on the actual side.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.Diff.Views;


namespace BelneVel.Diff.Components
    {
    /// <summary>
    /// Helper class for the compare of kinematic machines.
    /// </summary>
    public class DeviceControllerCompareHelper
        {
        /// <summary>
        /// Pairs are (actual, compare). When one input is null, every machine of the other list is
        /// paired with null, and when both are null the result is empty. The null-input branches
        /// and the final Except/Union step return deferred sequences, which are evaluated when the
        /// caller enumerates them.
        /// </summary>
        internal static IEnumerable<KeyValuePair<IKinematicMachine, IKinematicMachine>> GetKinematicMachinesCompareList(
            IEnumerable<IKinematicMachine> actualMachines, IEnumerable<IKinematicMachine> compareMachines,
            KinematicTypeEnum kinematicType)
            {
            if (actualMachines == null && compareMachines == null)
                {
                return new Collection<KeyValuePair<IKinematicMachine, IKinematicMachine>>();
                }

            if (actualMachines == null)
                {
                return compareMachines.Select(compareMachine => new KeyValuePair<IKinematicMachine, IKinematicMachine>(null, compareMachine));
                }

            if (compareMachines == null)
                {
                return actualMachines.Select(actualMachine => new KeyValuePair<IKinematicMachine, IKinematicMachine>(actualMachine, null));
                }

            //check if only ONE kin-machine exists in each list
            //that will be the fall for single robot, eg. KR Dual Robot System, where a robot has the same name as its master robot
            if (kinematicType == KinematicTypeEnum.Robot && actualMachines.Count() == 1 && compareMachines.Count() == 1)
                {
                // A single robot on each side is paired directly, even when their transformation
                // names differ.
                return new Collection<KeyValuePair<IKinematicMachine, IKinematicMachine>>
                    {
                    new KeyValuePair<IKinematicMachine, IKinematicMachine>(actualMachines.First(), compareMachines.First())
                    };
                }

            // Collects every match, including null for actual machines without a partner, so that
            // the leftover compare machines can be computed afterwards.
            var compareMachineList = new List<IKinematicMachine>();
            var result = new List<KeyValuePair<IKinematicMachine, IKinematicMachine>>();

            foreach (var actualMachine in actualMachines)
                {
                // Counts the actual machines that share this machine's key, itself included. A
                // count above one makes the name ambiguous, so the display name must match too.
                // For example, two actual robots both keyed "R1" give a count of 2, and each pairs
                // only with a compare robot keyed "R1" whose DisplayName equals its own. For a
                // kinematic type other than Robot or ExternalKinematic, this check throws
                // NotSupportedException.
                var checkIfDisplayNameMustBeCompared = actualMachines.Count(x => CheckIfKinematicMachinesMatch(actualMachine, x, kinematicType)) > 1;
                var compareMachine = GetMatchingKinematicMachineFromCollection(actualMachine, compareMachines, kinematicType, checkIfDisplayNameMustBeCompared);
                compareMachineList.Add(compareMachine);
                result.Add(new KeyValuePair<IKinematicMachine, IKinematicMachine>(actualMachine, compareMachine));
                }

            // Leaves out any compare machine that was already paired with an actual machine.
            // Except also drops duplicates.
            var compareMachinesNotCompared = compareMachines.Except(compareMachineList);

            // The unmatched compare machines follow the matched pairs, each with a null actual
            // side.
            return result.Union(compareMachinesNotCompared.Select(notComparedMachine =>
                new KeyValuePair<IKinematicMachine, IKinematicMachine>(null, notComparedMachine)));
            }

        /// <summary>
        /// Returns null when either argument is null, or when the kinematic type is neither Robot
        /// nor ExternalKinematic.
        /// </summary>
        internal static IKinematicMachine GetMatchingKinematicMachineFromCollection(IKinematicMachine referenceMachine, IEnumerable<IKinematicMachine> kinematicMachines, KinematicTypeEnum kinematicType, bool checkDisplayName)
            {
            if (referenceMachine == null || kinematicMachines == null)
                {
                return null;
                }

            switch (kinematicType)
                {
                case KinematicTypeEnum.Robot:
                    return GetMatchingRobotFromCollection(referenceMachine, kinematicMachines, checkDisplayName);
                case KinematicTypeEnum.ExternalKinematic:
                    return GetMatchingExternalKinematicMachineFromCollection(referenceMachine, kinematicMachines, checkDisplayName);
                default:
                    // Only Robot and External Kinematic are allowed
                    return null;
                }
            }

        /// <summary>
        /// Robots are keyed by transformation name and external kinematics by original name, the
        /// same keys the two matchers filter on.
        /// </summary>
        private static bool CheckIfKinematicMachinesMatch(IKinematicMachine machine1, IKinematicMachine machine2, KinematicTypeEnum kinematicType)
            {
            switch (kinematicType)
                {
                case KinematicTypeEnum.Robot:
                    return machine1.GetTrafoName(false) == machine2.GetTrafoName(false);
                case KinematicTypeEnum.ExternalKinematic:
                    return machine1.GetOriginalName() == machine2.GetOriginalName();
                default:
                    throw new NotSupportedException("Not covered enum type: " + kinematicType);
                }
            }

        /// <summary>
        /// Matching runs in three steps. An empty original name matches nothing, and a name that no
        /// candidate shares gives null. A single candidate is returned outright unless the display
        /// name must be checked. In that case, as with several candidates, the first candidate
        /// whose DisplayName equals the reference's is returned, or null if there is none.
        /// </summary>
        private static IKinematicMachine GetMatchingExternalKinematicMachineFromCollection(IKinematicMachine referenceMachine, IEnumerable<IKinematicMachine> kinematicMachines, bool checkDisplayName)
            {
            var orgName = referenceMachine.GetOriginalName();
            if (string.IsNullOrEmpty(orgName))
                {
                return null;
                }

            var kinesWithSameName = kinematicMachines.Where(k => k.GetOriginalName() == orgName);
            if (!kinesWithSameName.Any())
                {
                // No external kinematic with same name exists
                return null;
                }

            // kinesWithSameName is a deferred query, so Any, Count and First each run the name
            // filter over the candidates again.
            if (kinesWithSameName.Count() == 1 && !checkDisplayName)
                {
                // External kinematic with the right name is unique in this machining
                return kinesWithSameName.First();
                }

            // Find external kinematic with right name and display name
            return
                kinesWithSameName.FirstOrDefault(r => r.DisplayName == referenceMachine.DisplayName);
            }

        /// <summary>
        /// Uses the same three-step match as the external-kinematic version, keyed on
        /// GetTrafoName(false) instead of the original name.
        /// </summary>
        private static IKinematicMachine GetMatchingRobotFromCollection(IKinematicMachine referenceMachine, IEnumerable<IKinematicMachine> kinematicMachines, bool checkDisplayName)
            {
            var trafoName = referenceMachine.GetTrafoName(false);
            if (string.IsNullOrEmpty(trafoName))
                {
                return null;
                }

            var kinesWithSameName = kinematicMachines.Where(k => k.GetTrafoName(false) == trafoName);
            if (!kinesWithSameName.Any())
                {
                // No robot with same name exists
                return null;
                }

            if (kinesWithSameName.Count() == 1 && !checkDisplayName)
                {
                // Robot with the right name is unique in this machining
                return kinesWithSameName.First();
                }

            // Find robot with right name and display name
            return
                kinesWithSameName.FirstOrDefault(r => r.DisplayName == referenceMachine.DisplayName);
            }
        }
    }
