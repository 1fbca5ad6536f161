/*
 * Decides how drive packages and ballast resistors can be placed on one controller and its
 * optional drive boxes during auto configuration. ControllerInfo reads the controller's pack
 * maxima from its parameter set in the constructor. It loads the resistor capacity, drive box
 * description, drive box count, default resistors and additional components lazily on first access
 * and keeps them for the object's lifetime. GetDrivePackageCombinations filters candidate
 * combinations against these limits: it puts a whole combination on the controller, or else splits
 * it into one package on the controller and the rest on the drive boxes. The resistor methods
 * first test whether the default resistors cover the required power, and otherwise search
 * variations of the available resistors. CompareTo orders controllers by a weighted capacity
 * score.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    using Atoms.Device;
    using AtomsServices.ExtensionMethods;
    using CoreUtil.Collections.Combinatorics;
    using CoreUtil.ExtensionMethods;
    using Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Contains all data needed to auto configure the drive packages of controllers
    /// </summary>
    internal class ControllerInfo : IComparable<ControllerInfo>
    {
        #region fields

        /// <summary>
        /// Cached ballast resistor capacity of the controller; null until BallastResistorCount is
        /// first read.
        /// </summary>
        private int? ballastResistorCount;

        /// <summary>
        /// Cached number of drive boxes; null until DriveBoxCount is first read.
        /// </summary>
        private int? driveBoxCount;

        /// <summary>
        /// Cached default resistors of the controller itself, built on first access of
        /// ControllerDefaultBallastResistors.
        /// </summary>
        private IList<ComponentInfo> controllerDefaultBallastResistors;

        /// <summary>
        /// Separate flag because a loaded drive box may be null when there is none, so a null
        /// driveBox cannot mean "not loaded yet".
        /// </summary>
        private bool driveBoxLoaded;

        /// <summary>
        /// Parsed drive box description, or null when the parameter is empty or its root element is
        /// not DriveBox.
        /// </summary>
        private DriveBoxInfo driveBox;

        /// <summary>
        /// Cached default resistors of the drive boxes, with one entry per box when the default
        /// name resolves.
        /// </summary>
        private IList<ComponentInfo> driveBoxesDefaultBallastResistors;

        /// <summary>
        /// Cached additional component names; never null once loaded.
        /// </summary>
        private IList<string> additionalComponents;

        #endregion

        #region constructors

        /// <summary>
        /// Fetches the parameter set once and copies the five pack maxima out of it, so the fit
        /// checks and CompareTo work on plain ints. The other parameter-backed values are read
        /// later by their lazy properties.
        /// </summary>
        public ControllerInfo(IDeviceController controller, IMadaServicesFactory madaFactory, IMadaServices madaServices, IList<ComponentInfo> availableBallastResistors)
        {
            Controller = controller;
            MadaFactory = madaFactory;
            MadaServices = madaServices;
            AvailableBallastResistors = availableBallastResistors;
            Parameters = madaFactory.GetParameters<IControllerParametersKrc>(controller, madaServices.EnvironmentContext);
            SmallPowerPackMaxCount = Parameters.SmallPowerPackMaxCount.Value;
            SmallPowerPack400MaxCount = Parameters.SmallPowerPack400MaxCount.Value;
            SmallServoPackMaxCount = Parameters.SmallServoPackMaxCount.Value;
            PowerPackMaxCount = Parameters.PowerPackMaxCount.Value;
            ServoPackMaxCount = Parameters.ServoPackMaxCount.Value;
            SmallSizeWeight = GetSmallSizeWeight(controller);
        }

        #endregion

        #region methods

        /// <summary>
        /// Scores each controller as the sum of its small pack maxima, plus five times its
        /// full-size pack maxima, plus SmallSizeWeight, and compares the scores. Example: 1 power
        /// pack, 2 servo packs, no small packs and weight 3 give (1 + 2) * 5 + 3 = 18. Equal scores
        /// fall back to comparing the summed ResistorPower of both controllers' default resistors,
        /// which triggers that lazy load on both objects.
        /// </summary>
        public int CompareTo(ControllerInfo other)
        {
            int thisSize = SmallPowerPackMaxCount + SmallPowerPack400MaxCount + SmallServoPackMaxCount + ((PowerPackMaxCount + ServoPackMaxCount) * 5) + SmallSizeWeight;
            int otherSize = other.SmallPowerPackMaxCount + other.SmallPowerPack400MaxCount + other.SmallServoPackMaxCount + ((other.PowerPackMaxCount + other.ServoPackMaxCount) * 5) + other.SmallSizeWeight;

            int result = thisSize.CompareTo(otherSize);

            return result != 0
                       ? result
                       : ControllerDefaultBallastResistors.Sum(i => i.ResistorPower).CompareTo(other.ControllerDefaultBallastResistors.Sum(i => i.ResistorPower));
        }

        /// <summary>
        /// Converts a string to a drivebox object
        /// </summary>
        /// <param name="value">The string to be converted</param>
        /// <returns>The converted drivebox object</returns>
        internal static DriveBoxInfo DriveBoxFromString(string value)
        {
            // A missing drive box description yields null rather than an empty DriveBoxInfo, and
            // the rest of the class reads null as "no drive box".
            if (string.IsNullOrEmpty(value)) // No drive boxes is the default
            {
                return null;
            }

            // XElement.Parse throws on malformed XML; only a root named DriveBox is accepted and
            // any other root yields null.
            var xml = XElement.Parse(value);
            if (xml.Name != "DriveBox")
            {
                return null;
            }

            // Missing attributes fall back to 0 for counts and to an empty string for resistor
            // names. The attribute names must match those written by DriveBoxToString for a round
            // trip to work.
            return new DriveBoxInfo(
                xml.GetAttributeValue("BallastResistorMaxCount", 0),
                xml.GetAttributeValue("DefaultBallastResistor", string.Empty),
                xml.GetAttributeValue("PowerPackMaxCount", 0),
                xml.GetAttributeValue("ServoPackMaxCount", 0),
                xml.GetAttributeValue("SmallPowerPackMaxCount", 0),
                xml.GetAttributeValue("SmallPowerPack400MaxCount", 0),
                xml.GetAttributeValue("SmallServoPackMaxCount", 0),
                xml.GetAttributeValue("MinRequiredBallastResistor", string.Empty));
        }

        /// <summary>
        /// Converts a drivebox object to the string we save in the parameter manager
        /// </summary>
        /// <param name="box">The drivebox object</param>
        /// <returns>The string one can save into the parameters</returns>
        internal static string DriveBoxToString(DriveBoxInfo box)
        {
            // Null maps to an empty string, which DriveBoxFromString reads back as null, so the
            // two conversions stay symmetric.
            if (box == null)
            {
                return string.Empty;
            }

            // Every DriveBoxInfo value is written as an attribute of a single DriveBox element;
            // the parser reads attributes by name, so their order does not matter.
            var result = new XElement("DriveBox");
            result.Add(new XAttribute("PowerPackMaxCount", box.PowerPackMaxCount));
            result.Add(new XAttribute("SmallPowerPackMaxCount", box.SmallPowerPackMaxCount));
            result.Add(new XAttribute("SmallPowerPack400MaxCount", box.SmallPowerPack400MaxCount));
            result.Add(new XAttribute("ServoPackMaxCount", box.ServoPackMaxCount));
            result.Add(new XAttribute("SmallServoPackMaxCount", box.SmallServoPackMaxCount));
            result.Add(new XAttribute("BallastResistorMaxCount", box.BallastResistorMaxCount));
            result.Add(new XAttribute("DefaultBallastResistor", box.DefaultBallastResistor));
            result.Add(new XAttribute("MinRequiredBallastResistor", box.MinRequiredBallastResistor));
            return result.ToString();
        }

        private static bool CouldHandleResistorPower(IList<int> requiredResistorPower, IList<ComponentInfo> existingResistors)
        {
            // Compares totals only, not individual resistors. Required [300, 500] sums to 800, and
            // two resistors of 500 sum to 1000, so the check passes. An empty required list sums
            // to 0 and passes against any resistors.
            return requiredResistorPower.Sum() <= existingResistors.Sum(x => x.ResistorPower);
        }

        /// <summary>
        /// Ranks controller types for CompareTo. The types in the first condition get 0, those in
        /// the second get 1, those in the third get 2, and every other type gets 3.
        /// </summary>
        private static int GetSmallSizeWeight(IDeviceController deviceController)
        {
            if (deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_COMPACT) ||
                deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_COMPACT) ||
                deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC5_MICRO) ||
                deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC5_MICRO))
            {
                return 0;
            }

            if (deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE) ||
                deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE))
            {
                return 1;
            }

            if (deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE2) ||
                deviceController.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE2))
            {
                return 2;
            }

            return 3;
        }

        /// <summary>
        /// Checks a whole combination against the controller alone by summing each pack kind over
        /// all packages and comparing each sum with the controller maximum. A null list, or any
        /// package with neither servos nor servo current, rejects the combination.
        /// </summary>
        private bool FitsAllInTheController(IList<DrivePackageInfo> drivePackages)
        {
            if (drivePackages == null)
            {
                return false;
            }

            if (drivePackages.Any(dpi => dpi.Servos.Count == 0 && dpi.ServoCurrentsSum == 0))
            {
                return false;
            }

            if (PowerPackMaxCount < drivePackages.Sum(dpi => dpi.PowerPackCount))
            {
                return false;
            }

            if (ServoPackMaxCount < drivePackages.Sum(dpi => dpi.ServoPackCount))
            {
                return false;
            }

            if (SmallPowerPackMaxCount < drivePackages.Sum(dpi => dpi.SmallPowerPackCount))
            {
                return false;
            }

            if (SmallPowerPack400MaxCount < drivePackages.Sum(dpi => dpi.SmallPowerPack400Count))
            {
                return false;
            }

            return SmallServoPackMaxCount >= drivePackages.Sum(dpi => dpi.SmallServoPackCount);
        }

        /// <summary>
        /// Single-package form of the pack-count checks; it also requires the package to list the
        /// controller's generation as supported.
        /// </summary>
        private bool FitsInController(DrivePackageInfo drivePackage)
        {
            if (drivePackage.Servos.Count == 0 && drivePackage.ServoCurrentsSum == 0)
            {
                return false;
            }

            if (PowerPackMaxCount < drivePackage.PowerPackCount)
            {
                return false;
            }

            if (ServoPackMaxCount < drivePackage.ServoPackCount)
            {
                return false;
            }

            if (SmallPowerPackMaxCount < drivePackage.SmallPowerPackCount)
            {
                return false;
            }

            if (SmallPowerPack400MaxCount < drivePackage.SmallPowerPack400Count)
            {
                return false;
            }

            if (SmallServoPackMaxCount < drivePackage.SmallServoPackCount)
            {
                return false;
            }

            return drivePackage.SupportedControllerGenerations.Contains(Controller.GetControllerGeneration());
        }

        /// <summary>
        /// Drive box capacity scales with DriveBoxCount: two boxes whose PowerPackMaxCount is 3
        /// hold up to 6 power packs. Every package must support the controller generation and be
        /// drive box compatible, and nothing fits when there is no drive box.
        /// </summary>
        private bool FitsInDriveBoxes(DrivePackageInfo[] drivePackages)
        {
            if (DriveBox == null)
            {
                return false;
            }

            if (drivePackages.Any(drivePackage => !drivePackage.SupportedControllerGenerations.Contains(Controller.GetControllerGeneration()) || !drivePackage.IsDriveBoxCompatible))
            {
                return false;
            }

            if ((DriveBoxCount * DriveBox.PowerPackMaxCount) < drivePackages.Sum(drivePackage => drivePackage.PowerPackCount))
            {
                return false;
            }

            if ((DriveBoxCount * DriveBox.ServoPackMaxCount) < drivePackages.Sum(drivePackage => drivePackage.ServoPackCount))
            {
                return false;
            }

            if ((DriveBoxCount * DriveBox.SmallPowerPackMaxCount) < drivePackages.Sum(drivePackage => drivePackage.SmallPowerPackCount))
            {
                return false;
            }

            if ((DriveBoxCount * DriveBox.SmallPowerPack400MaxCount) < drivePackages.Sum(drivePackage => drivePackage.SmallPowerPack400Count))
            {
                return false;
            }

            return (DriveBoxCount * DriveBox.SmallServoPackMaxCount) >= drivePackages.Sum(drivePackage => drivePackage.SmallServoPackCount);
        }

        /// <summary>
        /// Returns the first variation of AvailableBallastResistors, sized to the number of
        /// required power entries, whose total ResistorCount stays within BallastResistorCount and
        /// whose total power covers the required sum. Returns null when no variation qualifies, so
        /// the result depends on the enumeration order of Variations.
        /// </summary>
        private IList<ComponentInfo> GetPossibleResistorsPack(IList<int> requiredResistorPower)
        {
            // Loop through all possible resistor pack combinations for a controller
            var resistorCombinations = new Variations<ComponentInfo>(AvailableBallastResistors, requiredResistorPower.Count, true);

            foreach (var resistors in resistorCombinations)
            {
                if (IsResistorPackPossibleForThisController(resistors) && CouldHandleResistorPower(requiredResistorPower, resistors))
                {
                    return resistors;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the controller and drive box resistor sets independently, takes the first
        /// qualifying variation for each, and returns them concatenated with the controller part
        /// first. A failed search on either side returns null. When BallastResistorMaxCount is 0
        /// the drive box part stays an empty list. DriveBox is used without a null check here, and
        /// both callers reach this only after confirming that a drive box exists.
        /// </summary>
        private IEnumerable<ComponentInfo> GetPossibleResistorsPack(IList<int> controllerRequired, IList<int> driveBoxRequired)
        {
            var possibleControllerList = new Variations<ComponentInfo>(AvailableBallastResistors, controllerRequired.Count, true)
                                             .FirstOrDefault(
                                                 resistors =>
                                                 IsResistorPackPossibleForThisController(resistors) && CouldHandleResistorPower(controllerRequired, resistors));

            if (possibleControllerList == null)
            {
                return null;
            }

            IList<ComponentInfo> possibleDriveBoxList = new List<ComponentInfo>();
            if (DriveBox.BallastResistorMaxCount > 0)
            {
                possibleDriveBoxList = new Variations<ComponentInfo>(AvailableBallastResistors, driveBoxRequired.Count, true)
                                .FirstOrDefault(
                                    resistors =>
                                    IsResistorPackPossibleForDriveBoxes(resistors) && CouldHandleResistorPower(driveBoxRequired, resistors));

                if (possibleDriveBoxList == null)
                {
                    return null;
                }
            }

            return possibleControllerList.Concat(possibleDriveBoxList);
        }

        /// <summary>
        /// When the drive box names a minimum resistor, every resistor in the pack needs at least
        /// its power, and the pack fails if that name is not among the available resistors. The
        /// total ResistorCount must also fit the combined slots, for example 2 boxes × 1 slot = 2.
        /// </summary>
        private bool IsResistorPackPossibleForDriveBoxes(IEnumerable<ComponentInfo> resistors)
        {
            if (DriveBox == null)
            {
                return false;
            }

            var resistorList = resistors.ToList();
            if (!string.IsNullOrEmpty(DriveBox.MinRequiredBallastResistor))
            {
                var minResistor = AvailableBallastResistors.FirstOrDefault(x => x.Component.Name == DriveBox.MinRequiredBallastResistor);
                if (minResistor == null || resistorList.Any(x => x.ResistorPower < minResistor.ResistorPower))
                {
                    return false;
                }
            }

            return resistorList.Sum(r => r.ResistorCount) <= DriveBoxCount * DriveBox.BallastResistorMaxCount;
        }

        /// <summary>
        /// Compares the summed ResistorCount of the pack with the controller's capacity, which is
        /// loaded on first use.
        /// </summary>
        private bool IsResistorPackPossibleForThisController(IEnumerable<ComponentInfo> resistors)
        {
            return resistors.Sum(r => r.ResistorCount) <= BallastResistorCount;
        }

        #endregion

        #region properties

        public IDeviceController Controller { get; }

        public IMadaServicesFactory MadaFactory { get; }

        public IMadaServices MadaServices { get; }

        /// <summary>
        /// Gets the ballast resistor count
        /// </summary>
        public int BallastResistorCount
        {
            get
            {
                // Lazy load from parameter manager
                if (!ballastResistorCount.HasValue)
                {
                    ballastResistorCount = Parameters.BallastResistorMaxCount.Value;
                }

                return ballastResistorCount.Value;
            }
        }

        /// <summary>
        /// Gets the drive box of the controller
        /// </summary>
        public DriveBoxInfo DriveBox
        {
            get
            {
                // Lazy load from parameter manager
                if (!driveBoxLoaded)
                {
                    driveBox = DriveBoxFromString(Parameters.DriveBox.Value);
                    driveBoxLoaded = true;
                }

                return driveBox;
            }
        }

        /// <summary>
        /// Gets the count of drive boxes the controller has
        /// </summary>
        public int DriveBoxCount
        {
            get
            {
                // Lazy load from parameter manager
                if (!driveBoxCount.HasValue)
                {
                    // A missing DriveBoxCount parameter means one box. Within this class the count
                    // is only used after DriveBox has been found non-null.
                    driveBoxCount = Parameters.DriveBoxCount.Exists ? Parameters.DriveBoxCount.Value : 1;
                }

                return driveBoxCount.Value;
            }
        }

        public int PowerPackMaxCount { get; }

        public int ServoPackMaxCount { get; }

        public int SmallPowerPack400MaxCount { get; }

        public int SmallPowerPackMaxCount { get; }

        public int SmallServoPackMaxCount { get; }

        /// <summary>
        /// Gets the ballast resistors connected to this controller
        /// </summary>
        public IList<ComponentInfo> AvailableBallastResistors { get; }

        /// <summary>
        /// Gets the ballast resistors that are built in to the controller as default
        /// </summary>
        public IList<ComponentInfo> ControllerDefaultBallastResistors
        {
            get
            {
                if (controllerDefaultBallastResistors == null)
                {
                    // Built once from the resistors MadaServices reports for this controller, each
                    // wrapped as a BallastResistor ComponentInfo; later calls return the same
                    // list.
                    controllerDefaultBallastResistors = MadaServices.GetBallastResistors(Controller).Select(i => new ComponentInfo(i, MadaFactory, MadaServices, DriveComponentType.BallastResistor)).ToList();
                }

                return controllerDefaultBallastResistors;
            }
        }

        /// <summary>
        /// Gets a list of the ballast resistors the drive boxes have as default
        /// </summary>
        public IList<ComponentInfo> DriveBoxesDefaultBallastResistors
        {
            get
            {
                if (driveBoxesDefaultBallastResistors == null)
                {
                    // Without a drive box the list is an empty array, so resistor power sums over
                    // it are 0.
                    if (DriveBox == null)
                    {
                        driveBoxesDefaultBallastResistors = Array.Empty<ComponentInfo>();
                    }
                    else
                    {
                        // Each drive box contributes one default resistor, looked up by name among
                        // the available resistors. If the name is not found, no entry is added.
                        driveBoxesDefaultBallastResistors = new List<ComponentInfo>(DriveBoxCount);
                        var defaultResistor = AvailableBallastResistors.FirstOrDefault(x => x.Component.Name == DriveBox.DefaultBallastResistor);
                        // The same ComponentInfo is added once per box, so three boxes with a
                        // 200-power default resistor sum to 600.
                        for (int i = 0; i < DriveBoxCount && defaultResistor != null; i++)
                        {
                            driveBoxesDefaultBallastResistors.Add(defaultResistor);
                        }
                    }
                }

                return driveBoxesDefaultBallastResistors;
            }
        }

        /// <summary>
        /// Gets the small size weight of this controller
        /// </summary>
        public int SmallSizeWeight { get; }

        public IList<string> AdditionalComponents
        {
            get
            {
                if (additionalComponents == null)
                {
                    // A null or zero-length parameter value becomes an empty array, so callers can
                    // skip a null check.
                    additionalComponents = Parameters.AdditionalComponents.Value == null || Parameters.AdditionalComponents.Value.Length == 0 ? Array.Empty<string>() : Parameters.AdditionalComponents.Value;
                }

                return additionalComponents;
            }
        }

        /// <summary>
        /// Parameter set fetched in the constructor; every lazy property reads from it.
        /// </summary>
        private IControllerParametersKrc Parameters { get; }

        #endregion

        #region public methods

        /// <summary>
        /// Checks if the controller could handle this drive package
        /// </summary>
        public bool CouldHandleRequiredResistorPower(IList<int> requiredResistorPower, bool allowChangeResistors)
        {
            // Default controller resistors are tried first. The variation search runs only when
            // they fall short, changing resistors is allowed, and at least one available resistor
            // exists.
            if (CouldHandleResistorPower(requiredResistorPower, ControllerDefaultBallastResistors))
            {
                return true;
            }

            if (!allowChangeResistors || AvailableBallastResistors == null || AvailableBallastResistors.Count == 0)
            {
                return false;
            }

            return GetPossibleResistorsPack(requiredResistorPower) != null;
        }

        /// <summary>
        /// Checks if the controller could handle this drive package
        /// </summary>
        public bool CouldHandleRequiredResistorPower(FullDrivePackageCombinationInfo drivePackage, bool allowChangeResistors)
        {
            // The split between controller and drive box resistors applies only when a drive box
            // exists and the combination is classified as needing it. Otherwise only the
            // controller requirement is checked.
            if (DriveBox == null || drivePackage.State != DrivePackageCombinationState.DrivableWithDriveBox)
            {
                return CouldHandleRequiredResistorPower(drivePackage.ControllerRequiredBallastResistor, allowChangeResistors);
            }

            var controllerRequired = drivePackage.ControllerRequiredBallastResistor;
            var driveBoxRequired = drivePackage.DriveBoxRequiredBallastResistor;

            // Both sides must be covered by their defaults. If either side falls short, the joint
            // search runs and may choose new resistors for both sides.
            if (CouldHandleResistorPower(controllerRequired, ControllerDefaultBallastResistors) && CouldHandleResistorPower(driveBoxRequired, DriveBoxesDefaultBallastResistors))
            {
                return true;
            }

            if (!allowChangeResistors || AvailableBallastResistors == null || AvailableBallastResistors.Count == 0)
            {
                return false;
            }

            return GetPossibleResistorsPack(controllerRequired, driveBoxRequired) != null;
        }

        /// <summary>
        /// Checks if the packages and motors fit into the controller or the drive boxes
        /// </summary>
        public bool FitsIn(DrivePackageInfo drivePackage)
        {
            // A single package is accepted if it fits either the controller alone or the drive
            // boxes alone; it is never split between them.
            return FitsInController(drivePackage) || FitsInDriveBoxes(new[] { drivePackage });
        }

        /// <summary>
        /// Converts a list of drive package combinations to a list of fitting combinations for this controller
        /// </summary>
        /// <param name="possibleCombinations">The list of drive package combinations to be converted</param>
        /// <returns>The converted result</returns>
        public IList<DrivePackageCombinationInfo> GetDrivePackageCombinations(Combinations<DrivePackageInfo> possibleCombinations)
        {
            // Each accepted combination is stored with the packages placed on the controller and
            // those placed on the drive boxes. Combinations that fit neither way are dropped, so
            // the result may be empty.
            var result = new List<DrivePackageCombinationInfo>();

            // Iterate through each possible combination
            foreach (IList<DrivePackageInfo> combination in possibleCombinations)
            {
                if (FitsAllInTheController(combination)) // Can we place it in the controller?
                {
                    result.Add(new DrivePackageCombinationInfo(combination, Array.Empty<DrivePackageInfo>()));
                }
                else if (DriveBox != null) // Is there even a chance that it fits into the drive boxes?
                {
                    // OrderBy sorts false before true, so a package that is not drive box
                    // compatible comes first and is the one kept on the controller. Example: [A
                    // compatible, B not] becomes [B, A], so B must fit the controller and A the
                    // drive boxes. In this branch exactly one package goes on the controller.
                    var list = combination.OrderBy(x => x.IsDriveBoxCompatible).ToList();
                    DrivePackageInfo[] controllerOnly = list.Skip(1).ToArray(); // Everything else is for the drive boxes
                    if (FitsInController(list.First()) && FitsInDriveBoxes(controllerOnly))
                    {
                        result.Add(new DrivePackageCombinationInfo(new[] { list.First() }, controllerOnly));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets all ballast resistors this controller needs to produce the specified required resistor power
        /// </summary>
        public IEnumerable<IControllerComponent> GetControllerResistors(IList<int> requiredResistorPower)
        {
            // There is no allowChangeResistors switch here: when the defaults fall short, the
            // search always runs. A null result means no usable pack was found.
            if (CouldHandleResistorPower(requiredResistorPower, ControllerDefaultBallastResistors))
            {
                return ControllerDefaultBallastResistors.Select(i => i.Component);
            }

            if (AvailableBallastResistors == null || AvailableBallastResistors.Count == 0)
            {
                return null;
            }

            var componentInfos = GetPossibleResistorsPack(requiredResistorPower);
            return componentInfos?.Select(i => i.Component);
        }

        public IEnumerable<IControllerComponent> GetResistors(FullDrivePackageCombinationInfo drivePackage)
        {
            // Follows the same decision path as CouldHandleRequiredResistorPower, so it returns
            // resistors in the cases where that check, with changes allowed, returns true, and
            // null otherwise.
            if (DriveBox == null || drivePackage.State != DrivePackageCombinationState.DrivableWithDriveBox)
            {
                return GetControllerResistors(drivePackage.ControllerRequiredBallastResistor);
            }

            var controllerRequired = drivePackage.ControllerRequiredBallastResistor;
            var driveBoxRequired = drivePackage.DriveBoxRequiredBallastResistor;

            if (CouldHandleResistorPower(controllerRequired, ControllerDefaultBallastResistors) && CouldHandleResistorPower(driveBoxRequired, DriveBoxesDefaultBallastResistors))
            {
                // Controller defaults come first, followed by one default per drive box.
                var list = new List<IControllerComponent>(ControllerDefaultBallastResistors.Count + DriveBoxesDefaultBallastResistors.Count);
                list.AddRange(ControllerDefaultBallastResistors.Select(c => c.Component));
                list.AddRange(DriveBoxesDefaultBallastResistors.Select(c => c.Component));
                return list;
            }

            if (AvailableBallastResistors == null || AvailableBallastResistors.Count == 0)
            {
                return null;
            }

            var componentInfos = GetPossibleResistorsPack(controllerRequired, driveBoxRequired);
            return componentInfos?.Select(i => i.Component);
        }

        public override string ToString()
        {
            // Lists the capacity values; reading BallastResistorCount here triggers its lazy load.
            return $"Controller: {Controller.DisplayName}, PowerPackMaxCount: {PowerPackMaxCount}, ServoPackMaxCount: {ServoPackMaxCount}, " +
                   $"SmallPowerPackMaxCount: {SmallPowerPackMaxCount}, SmallPowerPack400MaxCount: {SmallPowerPack400MaxCount}, " +
                   $"SmallServoPackMaxCount: {SmallServoPackMaxCount}, BallastResistorCount: {BallastResistorCount}";
        }

        #endregion
    }
}
