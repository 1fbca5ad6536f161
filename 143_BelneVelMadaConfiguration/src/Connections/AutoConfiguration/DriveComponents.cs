/*
 * Sorts a controller's components into supplies, servos, position sensors, ballast resistors and
 * force sensors, and enumerates the drive packages and position sensor sets that can be built from
 * them. Instances come only from Create, which keeps them in a static dictionary keyed by the
 * component sequence and the factory, so equal input returns the same object. Each instance builds
 * its drive package list on first use and memoizes every combination result in string-keyed
 * dictionaries. Repeated calls with the same count, controller capacities or required sensor types
 * therefore return the same list objects rather than fresh copies.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Collections.Combinatorics;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    /// <summary>Drive components of a robot.</summary>
    internal class DriveComponents
    {
        #region Private fields

        /// <summary>The cached drive components.</summary>
        private static readonly IDictionary<DriveComponentsKey, DriveComponents> CachedDriveComponents = new Dictionary<DriveComponentsKey, DriveComponents>();

        /// <summary>The ballast resistors.</summary>
        private readonly List<ComponentInfo> ballastResistors;

        /// <summary>The drive package combinations for a given number of packs.</summary>
        private readonly Dictionary<string, IList<DrivePackageCombinationInfo>> drivePackageCombinations;

        /// <summary>Drive packages fit in controller.</summary>
        private readonly Dictionary<string, IList<DrivePackageInfo>> drivePackagesForController;

        /// <summary>The force sensors.</summary>
        private readonly List<ComponentInfo> forceSensors;

        /// <summary>The position sensor combinations for a given number of sensors.</summary>
        private readonly Dictionary<string, IList<IList<ComponentInfo>>> positionSensorCombinations;

        /// <summary>The position sensors.</summary>
        private readonly List<ComponentInfo> positionSensors;

        /// <summary>The servos.</summary>
        private readonly List<ComponentInfo> servos;

        /// <summary>The supplies.</summary>
        private readonly List<ComponentInfo> supplies;

        /// <summary>All drive packages.</summary>
        private List<DrivePackageInfo> drivePackages;
        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="DriveComponents" /> class.</summary>
        private DriveComponents()
        {
            // These capacities are only starting sizes; the lists and dictionaries grow as Create
            // and the combination methods add entries.
            positionSensors = new List<ComponentInfo>(3);
            supplies = new List<ComponentInfo>(6);
            servos = new List<ComponentInfo>(6);
            ballastResistors = new List<ComponentInfo>(2);
            forceSensors = new List<ComponentInfo>(2);
            positionSensorCombinations = new Dictionary<string, IList<IList<ComponentInfo>>>(4);
            drivePackagesForController = new Dictionary<string, IList<DrivePackageInfo>>(4);
            drivePackageCombinations = new Dictionary<string, IList<DrivePackageCombinationInfo>>(30);
        }

        #endregion

        #region Properties

        /// <summary>Gets the ballast resistors.</summary>
        [NotNull]
        public IList<ComponentInfo> BallastResistors => ballastResistors;

        /// <summary>Gets all drive packages.</summary>
        [NotNull]
        public IList<DrivePackageInfo> DrivePackages => drivePackages ?? (drivePackages = GetAvailableDrivePackages(Supplies, Servos));

        /// <summary>Gets the force sensors.</summary>
        [NotNull]
        public IList<ComponentInfo> ForceSensors => forceSensors;

        /// <summary>Gets the position sensors.</summary>
        [NotNull]
        public IList<ComponentInfo> PositionSensors => positionSensors;

        /// <summary>Gets the servos.</summary>
        [NotNull]
        public IList<ComponentInfo> Servos => servos;

        /// <summary>Gets the supplies.</summary>
        [NotNull]
        public IList<ComponentInfo> Supplies => supplies;

        #endregion

        #region Public methods

        /// <summary>Creates the specified drive components from controller components.</summary>
        /// <param name="controllerComponents">The controller components.</param>
        /// <param name="madaFactory">The mada factory.</param>
        /// <param name="madaServices">The mada services.</param>
        /// <returns>DriveComponents.</returns>
        [NotNull]
        public static DriveComponents Create([CanBeNull] IEnumerable<IControllerComponent> controllerComponents, [NotNull] IMadaServicesFactory madaFactory, [NotNull] IMadaServices madaServices)
        {
            // The key takes a snapshot of the components (null becomes an empty array) and matches
            // another key only when the factory is equal and the same component objects appear in
            // the same order.
            var key = new DriveComponentsKey(controllerComponents, madaFactory);

            // A cache hit returns the shared instance together with its lazily built packages and
            // memoized combinations. madaServices is not part of the key, so a later call with
            // other services still gets the instance classified by the first call.
            if (CachedDriveComponents.TryGetValue(key, out var driveComponents)) {
                return driveComponents;
            }

            // Holds the infos already taken, so components whose infos are equal by
            // ComponentInfo's own equality are sorted into a list only once.
            var currentComponents = new HashSet<ComponentInfo>();
            driveComponents = new DriveComponents();
            // Iterates the key's array rather than the argument, so the caller's sequence is
            // enumerated once, when the key is built.
            foreach (var component in key.ControllerComponents) {
                // Null means the services recognise the component as none of the drive kinds; such
                // components are left out of every list.
                var componentInfo = GetComponentInfo(component, madaFactory, madaServices);
                if (componentInfo != null && !currentComponents.Contains(componentInfo)) {
                    currentComponents.Add(componentInfo);
                    switch (componentInfo.Type) {
                        case DriveComponentType.Supply:
                            driveComponents.supplies.Add(componentInfo);
                            break;
                        case DriveComponentType.Servo:
                            driveComponents.servos.Add(componentInfo);
                            break;
                        case DriveComponentType.PositionSensorStandard:
                        case DriveComponentType.PositionSensorMicro:
                        case DriveComponentType.PositionSensorExternal:
                            driveComponents.positionSensors.Add(componentInfo);
                            break;
                        case DriveComponentType.BallastResistor:
                            driveComponents.ballastResistors.Add(componentInfo);
                            break;
                        case DriveComponentType.ForceSensor:
                            driveComponents.forceSensors.Add(componentInfo);
                            break;
                        default:
                            // Throws for any component type not handled by the cases above.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // Sorting uses ComponentInfo's default ordering. The resulting order is the order in
            // which drive packages and sensor combinations are later built from these lists.
            driveComponents.servos.Sort();
            driveComponents.supplies.Sort();
            driveComponents.positionSensors.Sort();
            driveComponents.ballastResistors.Sort();
            driveComponents.forceSensors.Sort();

            // The lookup above found no entry for this key, so Add does not meet an existing key
            // here.
            CachedDriveComponents.Add(key, driveComponents);
            return driveComponents;
        }

        /// <summary>Gets the drive package combinations.</summary>
        /// <param name="count">The count.</param>
        /// <param name="controller">The controller.</param>
        /// <returns>List&lt;DrivePackageCombinationInfo&gt;.</returns>
        [NotNull]
        public IList<DrivePackageCombinationInfo> GetDrivePackageCombinations(int count, [CanBeNull] ControllerInfo controller)
        {
            // The cache key is the count followed by the controller's capacity string. For
            // example, count 2 with a null controller gives "2", which differs from any key built
            // for a controller.
            var hash = GetCombinationHash(count, controller);
            if (drivePackageCombinations.TryGetValue(hash, out var combinations)) {
                return combinations;
            }

            // With no fitting package, an empty list is cached and returned for this key.
            var controllerPackages = GetDrivePackagesFitsInController(controller);
            if (controllerPackages.Count <= 0) {
                combinations = new List<DrivePackageCombinationInfo>(0);
            } else {
                // Enumerates groups of count packages taken from the packages that fit the
                // controller.
                var possibleCombinations = new Combinations<DrivePackageInfo>(controllerPackages, count, true);
                combinations = GetDrivePackageCombinations(possibleCombinations, controller);
            }

            // Stored under the hash, so the next call with the same count and equal controller
            // capacities returns this same list.
            drivePackageCombinations[hash] = combinations;
            return combinations;
        }

        /// <summary>Gets the drive packages that fit in the given controller.</summary>
        /// <param name="controller">The controller.</param>
        /// <returns>The drive packages that fit in the given controller.</returns>
        [NotNull]
        public IList<DrivePackageInfo> GetDrivePackagesFitsInController([CanBeNull] ControllerInfo controller)
        {
            // Without a controller, every package qualifies. DrivePackages builds that list on
            // first access and keeps it, and nothing is added to drivePackagesForController.
            if (controller == null) {
                return DrivePackages;
            }

            // The key comes from the controller's generation and pack limits, so different
            // ControllerInfo objects with equal limits share one filtered list.
            var controllerHash = GetControllerPackCountHash(controller);
            if (drivePackagesForController.TryGetValue(controllerHash, out var controllerPacks)) {
                return controllerPacks;
            }

            // Keeps the packages for which the controller's FitsIn returns true, copied into a
            // list so the result is computed once and cached.
            controllerPacks = DrivePackages.Where(controller.FitsIn).ToList();
            drivePackagesForController[controllerHash] = controllerPacks;
            return controllerPacks;
        }

        /// <summary>Gets the position sensor combinations.</summary>
        /// <param name="count">The count.</param>
        /// <param name="preferredExternal">The preferred number of external position sensors.</param>
        /// <param name="robotPositionSensors">The robot position sensors.</param>
        /// <returns>List&lt;ComponentInfo[]&gt;.</returns>
        [NotNull]
        public IEnumerable<IList<ComponentInfo>> GetPositionSensorCombinations(int count, int preferredExternal, [NotNull] IList<RdcType> robotPositionSensors)
        {
            // Both sets are computed before either is used. The with-external method returns null
            // when no external sensors are preferred or none exist, and such a null adds nothing.
            var withExternalCombinations = GetPositionSensorWithExternalCombinations(count, preferredExternal, robotPositionSensors);
            var withoutExternalCombinations = GetPositionSensorWithoutExternalCombinations(count, robotPositionSensors);
            // A new outer list is built on every call, but the inner combination lists are the
            // cached ones; the combinations with external sensors come first.
            var result = new List<IList<ComponentInfo>>();
            if (withExternalCombinations != null) {
                result.AddRange(withExternalCombinations);
            }

            if (withoutExternalCombinations != null) {
                result.AddRange(withoutExternalCombinations);
            }

            return result;
        }

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return $"PositionSensors: {PositionSensors.Count}, Supplies: {Supplies.Count}, Servos: {Servos.Count}, BallastResistors: {BallastResistors.Count}, ForceSensors: {ForceSensors.Count}";
        }

        #endregion

        #region Private methods

        /// <summary>Gets the component information.</summary>
        /// <param name="component">The component.</param>
        /// <param name="madaFactory">The mada factory.</param>
        /// <param name="madaServices">The mada services.</param>
        /// <returns>The component information.</returns>
        [CanBeNull]
        private static ComponentInfo GetComponentInfo([NotNull] IControllerComponent component, [NotNull] IMadaServicesFactory madaFactory, [NotNull] IMadaServices madaServices)
        {
            // Returns null when GetComponentType assigns no drive type, which Create treats as
            // "not a drive component".
            var type = GetComponentType(component, madaServices);
            return type.HasValue ? new ComponentInfo(component, madaFactory, madaServices, type.Value) : null;
        }

        /// <summary>Creates all possible drive package combinations for a given supply and given servos.</summary>
        /// <param name="supply">The supply.</param>
        /// <param name="defaultServoCount">The default servo count.</param>
        /// <param name="supportedServos">The supported servos.</param>
        /// <returns>The drive package combinations.</returns>
        [NotNull]
        private static IEnumerable<DrivePackageInfo> CreateDrivePackageCombinations([NotNull] ComponentInfo supply, int defaultServoCount, [NotNull] IList<ComponentInfo> supportedServos)
        {
            // Produces packages of one up to defaultServoCount servos for the supply. For example,
            // a limit of 2 yields every one-servo package, then every two-servo package. The
            // method is an iterator, so nothing is built until AddRange consumes it.
            for (var i = 1; i <= defaultServoCount; ++i) {
                var combinations = new Combinations<ComponentInfo>(supportedServos, i, true);
                foreach (var combination in combinations) {
                    yield return new DrivePackageInfo(supply, combination);
                }
            }
        }

        /// <summary>Gets the available drive packages.</summary>
        /// <param name="supplies">The supplies.</param>
        /// <param name="servos">The servos.</param>
        /// <returns>The drive packages.</returns>
        [NotNull]
        private static List<DrivePackageInfo> GetAvailableDrivePackages([NotNull] ICollection<ComponentInfo> supplies, [NotNull] IList<ComponentInfo> servos)
        {
            // The capacity is only an initial size; each supply contributes at least one package.
            var packages = new List<DrivePackageInfo>(supplies.Count);
            foreach (var supply in supplies) {
                // Every supply first gets a package with no servos, so a supply with zero servo
                // limits still yields exactly one package.
                packages.Add(new DrivePackageInfo(supply, new List<ComponentInfo>(0)));
                // Only servos with a servo pack count above zero may join a supply's servo packs.
                if (supply.ServoPackMaxCount > 0) {
                    var supportedServos = servos.Where(s => s.ServoPackCount > 0).ToList();
                    packages.AddRange(CreateDrivePackageCombinations(supply, supply.ServoPackMaxCount, supportedServos));
                }

                // This check is separate from the one above, so a supply with both limits above
                // zero gets two series of packages. This series draws only from servos with a
                // small servo pack count above zero.
                if (supply.SmallServoPackMaxCount > 0) {
                    var supportedServos = servos.Where(s => s.SmallServoPackCount > 0).ToList();
                    packages.AddRange(CreateDrivePackageCombinations(supply, supply.SmallServoPackMaxCount, supportedServos));
                }
            }

            return packages;
        }

        /// <summary>Gets the combination hash.</summary>
        /// <param name="count">The count.</param>
        /// <param name="controller">The controller.</param>
        /// <returns>The combination hash.</returns>
        [NotNull]
        private static string GetCombinationHash(int count, [CanBeNull] ControllerInfo controller)
        {
            // The count is written with the invariant culture, and the controller part starts with
            // ";" unless it is empty. Count 3 with a null controller gives "3".
            var builder = new StringBuilder(count.ToString(CultureInfo.InvariantCulture));
            builder.Append(GetControllerPackCountHash(controller));
            return builder.ToString();
        }

        /// <summary>Gets the type of the drive component.</summary>
        /// <param name="component">The controller component.</param>
        /// <param name="madaServices">The mada services.</param>
        /// <returns>The component's type.</returns>
        private static DriveComponentType? GetComponentType(IControllerComponent component, IMadaServices madaServices)
        {
            // The checks run in this order, so a component that matches several predicates takes
            // the first type that matches.
            if (madaServices.IsSupply(component)) {
                return DriveComponentType.Supply;
            }

            if (madaServices.IsServo(component)) {
                return DriveComponentType.Servo;
            }

            if (madaServices.IsPositionSensor(component)) {
                // A position sensor counts as standard or micro only when ControllerComponentTypes
                // says so; any other position sensor is treated as external.
                if (ControllerComponentTypes.IsStandardRdc(component)) {
                    return DriveComponentType.PositionSensorStandard;
                }

                if (ControllerComponentTypes.IsMicroRdc(component)) {
                    return DriveComponentType.PositionSensorMicro;
                }

                return DriveComponentType.PositionSensorExternal;
            }

            if (madaServices.IsBallastResistor(component)) {
                return DriveComponentType.BallastResistor;
            }

            if (madaServices.IsForceSensor(component)) {
                return DriveComponentType.ForceSensor;
            }

            // Null tells GetComponentInfo and Create to ignore the component.
            return null;
        }

        /// <summary>Gets the drive package combinations.</summary>
        /// <param name="possibleCombinations">The possible combinations.</param>
        /// <param name="controller">The controller.</param>
        /// <returns>List&lt;DrivePackageCombinationInfo&gt;.</returns>
        [NotNull]
        private static IList<DrivePackageCombinationInfo> GetDrivePackageCombinations([NotNull] Combinations<DrivePackageInfo> possibleCombinations, [CanBeNull] ControllerInfo controller)
        {
            if (controller == null) {
                // Without a controller, each combination becomes a combination info that holds
                // only controller packages and an empty drive box list. The Count of the
                // combinations object is cast to int for the initial list size.
                var retVal = new List<DrivePackageCombinationInfo>((int) possibleCombinations.Count);
                retVal.AddRange(possibleCombinations.Select(c => new DrivePackageCombinationInfo(c)));
                return retVal;
            }

            // With a controller, the controller's own method decides which combinations are
            // returned and how they are represented.
            return controller.GetDrivePackageCombinations(possibleCombinations);
        }

        /// <summary>Gets the controller pack count hash.</summary>
        /// <param name="controller">The controller.</param>
        /// <returns>The controller count hash.</returns>
        [NotNull]
        private static string GetControllerPackCountHash(ControllerInfo controller)
        {
            // An empty string makes a null controller's combination key equal to the bare count,
            // as in GetCombinationHash.
            if (controller == null) {
                return string.Empty;
            }

            var builder = new StringBuilder(10);
            // Each value is prefixed with ";" so that adjacent numbers cannot run together. For
            // example, limits 1 and 12 give ";1;12" rather than the ambiguous "112".
            builder.Append(";" + controller.Controller.ControllerGeneration);
            builder.Append(";" + controller.PowerPackMaxCount);
            builder.Append(";" + controller.SmallPowerPackMaxCount);
            builder.Append(";" + controller.ServoPackMaxCount);
            builder.Append(";" + controller.SmallServoPackMaxCount);
            builder.Append(";" + controller.SmallPowerPack400MaxCount);
            // Drive box limits enter the key only when a box is present. Format item 5, the box
            // count, comes first. For example, 2 boxes with limits 1, 0, 3, 0, 0 append ";2x
            // Box(1;0;3;0;0)".
            if (controller.DriveBox != null) {
                var box = controller.DriveBox;
                builder.AppendFormat(";{5}x Box({0};{1};{2};{3};{4})", box.PowerPackMaxCount, box.SmallPowerPackMaxCount, box.ServoPackMaxCount, box.SmallServoPackMaxCount, box.SmallPowerPack400MaxCount, controller.DriveBoxCount);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Key for combinations without external sensors, for example count 2 with [Standard,
        /// Micro] gives "2-&gt;Standard,Micro,". The required types are written in order, so the
        /// same types in a different order give a different key.
        /// </summary>
        private static string GetPositionSensorCombinationHash(int count, IEnumerable<RdcType> robotPositionSensors)
        {
            var builder = new StringBuilder();
            builder.Append(count);
            builder.Append("->");
            foreach (var robotPositionSensor in robotPositionSensors) {
                builder.Append(robotPositionSensor);
                builder.Append(",");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Key for combinations with external sensors, for example count 2, one external,
        /// [Standard] gives "2,1-&gt;Standard,". The comma after the count keeps these keys apart
        /// from the "2-&gt;" form, even though both share one dictionary.
        /// </summary>
        private static string GetPositionSensorCombinationHash(int count, int preferredExternal, IEnumerable<RdcType> robotPositionSensors)
        {
            var builder = new StringBuilder();
            builder.Append(count);
            builder.Append(",");
            builder.Append(preferredExternal);
            builder.Append("->");
            foreach (var robotPositionSensor in robotPositionSensors) {
                builder.Append(robotPositionSensor);
                builder.Append(",");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Checks whether a combination can cover every required sensor type. Each requirement
        /// claims the first unclaimed component of the matching type, and the set of claimed
        /// indices stops one component from counting twice. For example, [Standard, Standard]
        /// against [Standard, Micro] fails at the second Standard. An empty requirement list
        /// returns true.
        /// </summary>
        private static bool RobotPositionSensorsExist(IList<ComponentInfo> componentInfos, IList<RdcType> robotPositionSensors)
        {
            var set = new HashSet<int>();
            foreach (var robotPositionSensor in robotPositionSensors) {
                var isFound = false;
                for (var i = 0; i < componentInfos.Count; i++) {
                    if (!set.Contains(i)) {
                        // Only Standard and Micro requirements can match; a requirement of any
                        // other RdcType finds nothing and makes the method return false.
                        if ((robotPositionSensor == RdcType.Standard && componentInfos[i].Type == DriveComponentType.PositionSensorStandard) ||
                            (robotPositionSensor == RdcType.Micro && componentInfos[i].Type == DriveComponentType.PositionSensorMicro)) {
                            set.Add(i);
                            isFound = true;
                            break;
                        }
                    }
                }

                if (!isFound) {
                    return false;
                }
            }

            return true;
        }

        private IList<IList<ComponentInfo>> GetPositionSensorWithExternalCombinations(int count, int preferredExternal, IList<RdcType> robotPositionSensors)
        {
            // Returns null when no external sensors are preferred; the caller then adds only
            // combinations without them.
            if (preferredExternal <= 0) {
                return null;
            }

            var hash = GetPositionSensorCombinationHash(count, preferredExternal, robotPositionSensors);
            // The cache is checked before looking for an external sensor. When none exists, null
            // is returned each time and nothing is cached.
            if (positionSensorCombinations.TryGetValue(hash, out var combinations)) {
                return combinations;
            }

            // Only the first external sensor is used; it is added to the pool once for each
            // preferred external slot.
            var external = positionSensors.FirstOrDefault(p => p.Type == DriveComponentType.PositionSensorExternal);
            if (external == null) {
                return null;
            }

            // The pool holds only the standard and micro sensors, and the external copies are
            // appended after them. For example, sensors S and M with two external slots give [S,
            // M, E, E].
            var possibleComponentInfos = new List<ComponentInfo>(positionSensors.Where(p => p.Type == DriveComponentType.PositionSensorStandard || p.Type == DriveComponentType.PositionSensorMicro).ToList());
            for (var i = 0; i < preferredExternal; i++) {
                possibleComponentInfos.Add(external);
            }

            // Combinations of count plus preferredExternal components are drawn from the pool. A
            // combination is kept only when exactly count of its members are RDC or micro RDC by
            // ControllerComponentTypes and it covers the required robot sensor types.
            combinations = new Combinations<ComponentInfo>(possibleComponentInfos, count + preferredExternal, false).Where(r => r.Count(c => ControllerComponentTypes.IsRdcOrMicroRdc(c.Component)) == count && RobotPositionSensorsExist(r, robotPositionSensors)).ToList();
            positionSensorCombinations[hash] = combinations;
            return combinations;
        }

        private IList<IList<ComponentInfo>> GetPositionSensorWithoutExternalCombinations(int count, IList<RdcType> robotPositionSensors)
        {
            var hash = GetPositionSensorCombinationHash(count, robotPositionSensors);
            if (positionSensorCombinations.TryGetValue(hash, out var combinations)) {
                return combinations;
            }

            // Draws count sensors from the standard and micro sensors only, and keeps the
            // combinations that cover the required robot sensor types.
            combinations = new Combinations<ComponentInfo>(positionSensors.Where(p => p.Type == DriveComponentType.PositionSensorStandard || p.Type == DriveComponentType.PositionSensorMicro).ToList(), count, true).Where(r => RobotPositionSensorsExist(r, robotPositionSensors)).ToList();
            positionSensorCombinations[hash] = combinations;
            return combinations;
        }

        #endregion

        /// <summary>Drive components key</summary>
        private class DriveComponentsKey : IEquatable<DriveComponentsKey>
        {
            /// <summary>
            /// ToArray snapshots the sequence, so later changes to the caller's collection do not
            /// change this key's equality or hash while it sits in the cache.
            /// </summary>
            public DriveComponentsKey([CanBeNull] IEnumerable<IControllerComponent> controllerComponents, [CanBeNull] IMadaServicesFactory madaFactory)
            {
                MadaFactory = madaFactory;
                ControllerComponents = controllerComponents?.ToArray() ?? Array.Empty<IControllerComponent>();
            }

            /// <inheritdoc />
            public bool Equals(DriveComponentsKey other)
            {
                if (other == null) {
                    return false;
                }

                if (ReferenceEquals(this, other)) {
                    return true;
                }

                // The factory is compared with its own Equals, and the components element by
                // element by reference.
                return Equals(MadaFactory, other.MadaFactory) && ListEquals(ControllerComponents, other.ControllerComponents);
            }

            [NotNull]
            public IControllerComponent[] ControllerComponents { get; }
            [NotNull]
            private IMadaServicesFactory MadaFactory { get; }

            /// <summary>
            /// The operators call the static object.Equals, which handles null on either side
            /// before calling the overridden Equals.
            /// </summary>
            public static bool operator ==(DriveComponentsKey left, DriveComponentsKey right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(DriveComponentsKey left, DriveComponentsKey right)
            {
                return !Equals(left, right);
            }

            /// <inheritdoc />
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) {
                    return false;
                }

                if (ReferenceEquals(this, obj)) {
                    return true;
                }

                // The runtime types must match exactly, so a derived key never equals a base key.
                if (obj.GetType() != GetType()) {
                    return false;
                }

                return Equals((DriveComponentsKey) obj);
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                // Combines the factory's hash (0 when null), multiplied by 397, with the
                // order-sensitive component hash by XOR.
                return (MadaFactory != null ? MadaFactory.GetHashCode() : 0) * 397 ^ GetComponentsHash();
            }

            private static bool ListEquals(IControllerComponent[] controllerComponents, IControllerComponent[] otherControllerComponents)
            {
                if (controllerComponents.Length != otherControllerComponents.Length) {
                    return false;
                }

                // Returns true only when every position holds the same object, so the same
                // components in another order produce a different key.
                return !controllerComponents.Where((t, i) => !ReferenceEquals(t, otherControllerComponents[i])).Any();
            }

            private int GetComponentsHash()
            {
                // Starts at 19 and for each component multiplies by 31 and adds its hash, so order
                // affects the result. Arrays with the same objects in the same order always hash
                // equal, which keeps the hash consistent with ListEquals.
                return ControllerComponents.Aggregate(19, (current, component) => current * 31 + component.GetHashCode());
            }
        }
    }
}
