/*
 * Checks whether one combination of drive packages can drive a robot. It does this by matching the
 * robot's required channel currents against the current channels that the packages' components
 * provide. The constructor first calls CalculateState. That method applies a 48 A parity check and
 * then assigns channels greedily, recording the largest ballast resistor power needed per package
 * as it goes. Only when the result is not NotDrivable are the preferred and exact-match flags
 * computed. Those flags look at the first controller package, or at every package when the robot
 * needs more than six channels. All matching is first-fit over lists of integer currents.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using AtomsServices;

    /// <summary>
    /// State, the two flags and the ballast list are all settled in the constructor; after that the
    /// object is only read.
    /// </summary>
    internal sealed class FullDrivePackageCombinationInfo
    {
        public FullDrivePackageCombinationInfo(DrivePackageCombinationInfo drivePackageCombination, RequiredValuesInfo required)
        {
            DrivePackageCombination = drivePackageCombination;
            // Adds one placeholder per package, index-aligned with Packages.
            // CouldDrivesBeConnectedToDrivePackages writes into these slots by SupplyIndex and
            // uses Math.Max against them, so they must exist before CalculateState runs.
            MinRequiredBallastResistor = new List<BallastResistorInfo>(drivePackageCombination.Packages.Count);
            for (int i = 0; i < drivePackageCombination.Packages.Count; i++)
            {
                MinRequiredBallastResistor.Add(new BallastResistorInfo());
            }

            // State must be computed first, because both flags short-circuit to false when the
            // combination is NotDrivable.
            State = CalculateState(required);
            IsRobotPreferedPackage = State != DrivePackageCombinationState.NotDrivable && GetIsRobotPreferedPackage(required);
            IsRobotExactMatchPackage = State != DrivePackageCombinationState.NotDrivable && DrivesMatchExactlyToRobot(required);
        }

        /// <summary>
        /// This list is rebuilt on every access. Entries written during channel assignment carry
        /// the DriveBox flag of the package they belong to.
        /// </summary>
        public IList<int> ControllerRequiredBallastResistor => MinRequiredBallastResistor.Where(x => !x.DriveBox).Select(y => y.Power).ToList();

        public IList<int> DriveBoxRequiredBallastResistor => MinRequiredBallastResistor.Where(x => x.DriveBox).Select(y => y.Power).ToList();

        public DrivePackageCombinationInfo DrivePackageCombination { get; }

        public IList<DrivePackageInfo> DrivePackages => DrivePackageCombination.Packages;

        public bool IsRobotExactMatchPackage { get; }

        public bool IsRobotPreferedPackage { get; }

        public IList<BallastResistorInfo> MinRequiredBallastResistor { get; }

        public DrivePackageCombinationState State { get; }

        /// <summary>
        /// Each package adds its supply's display name and that package's minimum ballast power,
        /// followed by ", " and each servo name.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            for (int i = 0; i < DrivePackageCombination.Packages.Count; i++)
            {
                var package = DrivePackageCombination.Packages[i];
                var minBallastResistorPower = MinRequiredBallastResistor[i].Power;
                builder.AppendFormat("{0} (MinBallastResistor={1})", package.Supply.Component.DisplayName, minBallastResistorPower);
                foreach (var servo in package.Servos)
                {
                    builder.Append(", ");
                    builder.Append(servo.Component.DisplayName);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// The first attempt treats the supply as the wrist servo and picks the first servo that
        /// fits the main axes. If either half fails, both outputs are reset and every component is
        /// scanned in connection order. The first component that fits the wrist currents becomes
        /// the wrist servo. Because of the else-if, a component that also fits the main currents is
        /// claimed for the wrist while the wrist slot is still empty. Either output may remain
        /// null, and callers must check both.
        /// </summary>
        private static void DetermineRobotServos(RequiredValuesInfo required, DrivePackageInfo package, out ComponentInfo mainServo, out ComponentInfo wristServo)
        {
            if (IsConnectable(required.RobotWristAxesCurrent, package.Supply.Currents))
            {
                wristServo = package.Supply;
                mainServo = package.Servos.FirstOrDefault(s => IsConnectable(required.RobotMainAxesCurrent, s.Currents));
                if (mainServo != null && wristServo != null)
                {
                    return;
                }
            }

            mainServo = null;
            wristServo = null;
            foreach (var i in package.ComponentsInConnectionOrder)
            {
                if (wristServo == null && IsConnectable(required.RobotWristAxesCurrent, i.Currents))
                {
                    wristServo = i;
                }
                else if (mainServo == null && IsConnectable(required.RobotMainAxesCurrent, i.Currents))
                {
                    mainServo = i;
                }
            }
        }

        /// <summary>
        /// This is a greedy first-fit. Each required current, taken in its given order, claims the
        /// first unused servo current that satisfies it (&gt;= normally, == when exactMatch). For
        /// example, required {10,20} against servo {20,40} gives 10→20 and 20→40, so the result is
        /// true. An empty requiredCurrents returns true.
        /// </summary>
        private static bool IsConnectable(ICollection<int> requiredCurrents, ICollection<int> servoCurrents, bool exactMatch = false)
        {
            bool Matches(int requiredChannelCurrent, int servoCurrent)
            {
                if (!exactMatch)
                {
                    return requiredChannelCurrent <= servoCurrent;
                }

                return requiredChannelCurrent == servoCurrent;
            }

            // Each required current needs its own channel, so having fewer servo channels than
            // required currents can never match.
            if (servoCurrents.Count < requiredCurrents.Count)
            {
                return false;
            }

            // The servo currents are copied into a new list, so claiming a channel with RemoveAt
            // does not touch the caller's collection.
            var currents = new List<int>(servoCurrents);
            foreach (var requiredChannelCurrent in requiredCurrents)
            {
                var found = false;
                for (int i = 0; i < currents.Count; i++)
                {
                    if (Matches(requiredChannelCurrent, currents[i]))
                    {
                        found = true;
                        currents.RemoveAt(i);
                        break;
                    }
                }

                if (!found)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Main and wrist axis currents are pooled and matched against every current of every
        /// component in this one package.
        /// </summary>
        private static bool IsRobotDriveableWithPackage(DrivePackageInfo drivePackageCombination, RequiredValuesInfo required, bool exactCurrentMatch)
        {
            return IsConnectable(
                required.RobotMainAxesCurrent.Concat(required.RobotWristAxesCurrent).ToList(),
                drivePackageCombination.AllComponents.SelectMany(x => x.Currents).ToList(),
                exactMatch: exactCurrentMatch);
        }

        /// <summary>
        /// Only components that expose at least one current are counted. A count of exactly one
        /// means a single servo carries all the robot's axes.
        /// </summary>
        private static bool IsSingleServoCombination(IList<ComponentInfo> packageComponentsInConnectionOrder)
        {
            return packageComponentsInConnectionOrder.Count(x => x.Currents.Any()) == 1;
        }

        /// <summary>
        /// Because false orders before true, non-drive-box channels come first, and within each
        /// group the currents run in ascending order. The first-fit loop in
        /// CouldDrivesBeConnectedToDrivePackages therefore prefers the smallest adequate controller
        /// channel.
        /// </summary>
        private static int SortByDriveBoxFlagAndCurrent(CurrentInfo x, CurrentInfo y)
        {
            var power = x.DriveBox.CompareTo(y.DriveBox);
            if (power == 0)
            {
                return x.Current.CompareTo(y.Current);
            }

            return power;
        }

        /// <summary>
        /// Unlike FirstPackageDrivesExactlyMatchRobotCurrents, this pools the components of every
        /// package in the combination, controller and drive-box alike.
        /// </summary>
        private bool AllDrivesExactlyMatchRobotCurrents(RequiredValuesInfo required)
        {
            if (DrivePackageCombination == null || DrivePackageCombination.Packages.Count == 0)
            {
                return false;
            }

            return IsConnectable(
                required.RobotMainAxesCurrent.Concat(required.RobotWristAxesCurrent).ToList(),
                DrivePackageCombination.Packages.SelectMany(p => p.AllComponents).SelectMany(x => x.Currents).ToList(),
                exactMatch: true);
        }

        private DrivePackageCombinationState CalculateState(RequiredValuesInfo required)
        {
            // When exactly one side uses 48 A channels, the combination is rejected before any
            // channel assignment takes place.
            if (!Is48AExclusiveMatch(required))
            {
                return DrivePackageCombinationState.NotDrivable;
            }

            return CouldDrivesBeConnectedToDrivePackages(required.RequiredBallastResistorPower, required.RequiredDriveChannelCurrents);
        }

        /// <summary>
        /// requiredBallastResistorPower is read at the same index as requiredChannelCurrents, so it
        /// needs at least as many entries. Each required current takes the first sorted channel
        /// that is large enough. For example, required {20,40} against sorted channels (ctrl 20,
        /// ctrl 32, box 64) gives 20→ctrl 20 and 40→box 64, so the result is DrivableWithDriveBox.
        /// Ballast entries already written stay in place even if a later current fails and
        /// NotDrivable is returned.
        /// </summary>
        private DrivePackageCombinationState CouldDrivesBeConnectedToDrivePackages(IList<int> requiredBallastResistorPower, IList<int> requiredChannelCurrents)
        {
            IList<CurrentInfo> currents = GetAvailableCurrentInfo();
            if (requiredChannelCurrents.Count > currents.Count)
            {
                return DrivePackageCombinationState.NotDrivable;
            }

            bool unDriveBox = false;
            bool driveBox = false;
            for (var i = 0; i < requiredChannelCurrents.Count; i++)
            {
                var driveCurrent = requiredChannelCurrents[i];
                var found = false;
                for (var j = 0; j < currents.Count; j++)
                {
                    var current = currents[j];
                    if (driveCurrent <= current.Current)
                    {
                        if (!current.DriveBox)
                        {
                            unDriveBox = true;
                        }
                        else
                        {
                            driveBox = true;
                        }

                        found = true;

                        // The package's slot is replaced so that it holds the largest required
                        // power of any channel assigned to it, along with that package's drive-box
                        // flag.
                        MinRequiredBallastResistor[current.SupplyIndex] = new BallastResistorInfo
                        {
                            Power = Math.Max(MinRequiredBallastResistor[current.SupplyIndex].Power, requiredBallastResistorPower[i]),
                            DriveBox = current.DriveBox
                        };
                        // Removing the channel after it is claimed stops a later required current
                        // from reusing it.
                        currents.RemoveAt(j);
                        break;
                    }
                }

                if (!found)
                {
                    return DrivePackageCombinationState.NotDrivable;
                }
            }

            // NotDrivable is also returned when no controller channel was used, including when
            // there were no required currents at all.
            if (!unDriveBox)
            {
                return DrivePackageCombinationState.NotDrivable;
            }

            if (!driveBox)
            {
                return DrivePackageCombinationState.Drivable;
            }

            return DrivePackageCombinationState.DrivableWithDriveBox;
        }

        private bool DrivesMatchExactlyToRobot(RequiredValuesInfo required)
        {
            // Robots with more than six channels are compared against all packages. Otherwise only
            // the first controller package is checked for an exact match.
            if (required.AllRequiredRobotChannelCurrents.Count() > 6)
            {
                return AllDrivesExactlyMatchRobotCurrents(required);
            }

            return FirstPackageDrivesExactlyMatchRobotCurrents(required);
        }

        private bool FirstPackageDrivesExactlyMatchRobotCurrents(RequiredValuesInfo required)
        {
            if (DrivePackageCombination == null || DrivePackageCombination.ControllerPackages.Count == 0)
            {
                return false;
            }

            var controllerPackage = DrivePackageCombination.ControllerPackages[0];

            return IsConnectable(
                required.RobotMainAxesCurrent.Concat(required.RobotWristAxesCurrent).ToList(),
                controllerPackage.AllComponents.SelectMany(x => x.Currents).ToList(),
                exactMatch: true);
        }

        /// <summary>
        /// Flattens every current of every component in every package into one list. Each entry is
        /// tagged with its package index and whether that package is in DriveBoxPackages. Each
        /// excluded component skips only the first equal component found, because its entry is
        /// removed from the working copy once it matches. The result is sorted with
        /// SortByDriveBoxFlagAndCurrent.
        /// </summary>
        private IList<CurrentInfo> GetAvailableCurrentInfo(params ComponentInfo[] exclude)
        {
            var excludedComponents = exclude.ToList();
            var currents = new List<CurrentInfo>(16);
            for (int i = 0; i < DrivePackages.Count; i++)
            {
                var supply = DrivePackages[i];
                bool driveBox = DrivePackageCombination.DriveBoxPackages.Contains(supply);
                foreach (ComponentInfo component in supply.ComponentsInConnectionOrder)
                {
                    int excluded = excludedComponents.Count > 0
                        ? excludedComponents.IndexOf(component)
                        : -1;
                    if (excluded >= 0)
                    {
                        excludedComponents.RemoveAt(excluded);
                        continue;
                    }

                    foreach (var current in component.Currents)
                    {
                        currents.Add(new CurrentInfo
                        {
                            Current = current,
                            SupplyIndex = i,
                            DriveBox = driveBox
                        });
                    }
                }
            }

            currents.Sort(SortByDriveBoxFlagAndCurrent);
            return currents;
        }

        /// <summary>
        /// The checks run in a fixed order. A robot with more than six channels on a Ksp600
        /// controller is preferred at once. Otherwise the first controller package must be able to
        /// drive the robot, and a single-servo package is then preferred. In any other case a main
        /// and a wrist servo must both be found, and the channels that remain across all packages
        /// must be able to hold the external drive currents.
        /// </summary>
        private bool GetIsRobotPreferedPackage(RequiredValuesInfo required)
        {
            if (DrivePackageCombination == null || DrivePackageCombination.ControllerPackages.Count == 0)
            {
                return false;
            }

            var controllerPackage = DrivePackageCombination.ControllerPackages[0];

            if (required.AllRequiredRobotChannelCurrents.Count() > 6 && ControllerComponentTypes.IsKsp600(controllerPackage.Supply.Component))
            {
                return true;
            }

            if (!IsRobotDriveableWithPackage(controllerPackage, required, false))
            {
                return false;
            }

            if (IsSingleServoCombination(controllerPackage.ComponentsInConnectionOrder))
            {
                return true;
            }

            DetermineRobotServos(required, controllerPackage, out ComponentInfo mainServo, out ComponentInfo wristServo);

            if (mainServo == null || wristServo == null)
            {
                return false;
            }

            // The chosen main and wrist servos are excluded here, so external axes are matched
            // only against channels the robot itself does not occupy.
            return IsConnectable(
                required.RequiredExternalDriveChannelCurrents,
                GetAvailableCurrentInfo(mainServo, wristServo).Select(c => c.Current).ToList());
        }

        /// <summary>
        /// Returns true when the required currents and the controller packages either both include
        /// a 48 A channel or both lack one. Drive-box packages are not examined.
        /// </summary>
        private bool Is48AExclusiveMatch(RequiredValuesInfo required)
        {
            bool requiredHas48A = required.AllRequiredDriveChannelCurrents.Any(x => x == 48);
            bool drivePackagesHave48A = DrivePackageCombination.ControllerPackages.Any(x => x.DriveCurrents.Any(y => y == 48));
            return requiredHas48A == drivePackagesHave48A;
        }

        /// <summary>
        /// Describes one physical channel: its current, the index of the package that owns it, and
        /// whether that package is a drive box.
        /// </summary>
        private class CurrentInfo
        {
            public int Current { get; set; }

            public bool DriveBox { get; set; }

            public int SupplyIndex { get; set; }

            public override string ToString()
            {
                return $"Current: {Current}, SupplyIndex: {SupplyIndex}, DriveBox: {DriveBox}";
            }
        }
    }
}
