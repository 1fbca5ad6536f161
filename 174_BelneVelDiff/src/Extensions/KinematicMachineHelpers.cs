/*
 * Decides whether the comparison of two kinematic machines can be expanded. Objects that are not
 * kinematic machines become null through the casts.
 */
namespace BelneVel.Diff.Extensions {
    using BelneVel.Atoms.KinematicMachine;

    using DataContracts;    

    using BelneVel.AtomsServices.ExtensionMethods;

    public static class KinematicMachineHelpers {
        public static bool IsKinematicCompareExpandable(IComparisonResult result) {
            IKinematicMachine actualKinematicMachine = result.ActualObject as IKinematicMachine;
            IKinematicMachine compareKinematicMachine = result.CompareObject as IKinematicMachine;

            // If neither object is a kinematic machine, both casts give null and the result is
            // true.
            return IsExpandable(actualKinematicMachine, compareKinematicMachine);
        }

        private static bool IsExpandable(IKinematicMachine actualKinematicMachine, IKinematicMachine compareKinematicMachine) {
            // Only one side being a kinematic machine blocks expansion.
            if (actualKinematicMachine == null && compareKinematicMachine != null) {
                return false;
            }

            // The mirror case: the actual side is kinematic and the compare side is not.
            if (actualKinematicMachine != null && compareKinematicMachine == null) {
                return false;
            }

            // Applies only when both machines have TRAFO names. Names that differ ignoring case,
            // such as "KR_A" versus "kr_b", block expansion, while "KR_A" versus "kr_a" allows it.
            if (IsRoboterCompare(actualKinematicMachine, compareKinematicMachine) && !string.Equals(actualKinematicMachine.GetTrafoName(false), compareKinematicMachine.GetTrafoName(false), System.StringComparison.InvariantCultureIgnoreCase)) {
                // expansion is currently not supported for robots with different TRAFO names
                return false;
            }

            return true;
        }

        private static bool IsRoboterCompare(IKinematicMachine actualKinematicMachine, IKinematicMachine compareKinematicMachine) {
            // Null-safe check, so the name comparison above runs only with two non-null machines.
            return actualKinematicMachine != null && compareKinematicMachine != null && actualKinematicMachine.HasTrafoName() && compareKinematicMachine.HasTrafoName();
        }
    }
}
