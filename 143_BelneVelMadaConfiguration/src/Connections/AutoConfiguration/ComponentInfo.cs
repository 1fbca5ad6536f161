/*
 * Wraps one controller component with its drive component type, and fetches and caches the figures
 * that auto-configuration compares. These are sensor channel counts, the list and total of
 * currents, pack counts and limits from the component parameters, and ballast resistor power and
 * count from the component's property tree. Each value is fetched on its first read through the
 * factory, the services or the component itself, and then kept for the life of the instance.
 * Ordering goes by type and then by one type-specific figure. Equality and hashing rest on one
 * cached hash built from the component's identity.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    /// <summary>
    /// Instances can be sorted and used as set or dictionary keys, and both behaviours depend on
    /// Type, which is fixed at construction.
    /// </summary>
    internal sealed class ComponentInfo : IEquatable<ComponentInfo>, IComparable<ComponentInfo>
    {
        #region Private Member

        /// <summary>
        /// Sources for the lazy lookups: the factory supplies ComponentParameters, and the services
        /// supply connections, currents and the environment context.
        /// </summary>
        private readonly IMadaServicesFactory madaFactory;
        private readonly IMadaServices madaServices;

        /// <summary>
        /// Cache behind HashCode; it stays null until GetHashCode, Equals or the private HashCode
        /// property first runs.
        /// </summary>
        private int? hashCode;

        /// <summary>
        /// Each nullable or reference field below is a one-shot cache: null means not yet read, and
        /// a stored value, including 0 or false, is returned unchanged from then on.
        /// </summary>
        private int? positionSensorChannels;
        private int? forceSensorChannels;
        private IControllerComponentParameters componentParameters;
        private int[] currents;
        private int? currentsSum;
        private int? powerPackCount;
        private int? smallPowerPackCount;
        private int? smallPowerPack400Count;
        private int? servoPackCount;
        private int? smallServoPackCount;

        private int? resistorPower;
        private int? resistorCount;

        private IPropertiesNode propertiesRoot;

        private bool? isDriveBoxCompatibleSupply;

        private string[] supportedControllerGenerations;

        private int? servoPackMaxCount;
        private int? smallServoPackMaxCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores its arguments; no service is queried until a property is read, so a
        /// component whose data cannot be loaded only fails at that point.
        /// </summary>
        public ComponentInfo(IControllerComponent component, IMadaServicesFactory madaFactory, IMadaServices madaServices, DriveComponentType type)
        {
            Component = component;
            Type = type;

            this.madaFactory = madaFactory;
            this.madaServices = madaServices;
        }

        #endregion

        #region IComparable<ComponentInfo> implementation

        /// <summary>
        /// Orders first by DriveComponentType, then within a type by the figure that matters for
        /// it. For example, two Servo entries with currents {10, 20} and {40} compare by the sums
        /// 30 and 40, so the first sorts earlier. Equal figures return 0 even for different
        /// components.
        /// </summary>
        public int CompareTo(ComponentInfo other)
        {
            if (Type != other.Type)
            {
                return Type.CompareTo(other.Type);
            }

            switch (Type)
            {
                    case DriveComponentType.Supply:
                    case DriveComponentType.Servo:
                        return CurrentsSum.CompareTo(other.CurrentsSum);

                    case DriveComponentType.PositionSensorStandard:
                    case DriveComponentType.PositionSensorMicro:
                    case DriveComponentType.PositionSensorExternal:
                        return PositionSensorChannels.CompareTo(other.PositionSensorChannels);

                    case DriveComponentType.BallastResistor:
                        return ResistorPower.CompareTo(other.ResistorPower);

                    case DriveComponentType.ForceSensor:
                        return ForceSensorChannels.CompareTo(other.ForceSensorChannels);

                    // Both instances share Type here, so any type without a comparison key ends
                    // the comparison with an exception.
                    default:
                        throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region IEquatable<ComponentInfo> implementation

        /// <summary>
        /// Two distinct instances count as equal exactly when their cached hash codes match, so
        /// equality follows CalculateHashCode and not the component reference.
        /// </summary>
        public bool Equals(ComponentInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return other.GetHashCode() == GetHashCode();
        }

        #endregion

        #region Properties

        public IControllerComponent Component { get; }

        public DriveComponentType Type { get; }

        /// <summary>
        /// Fetched from the factory with the services' environment context as it is on first
        /// access; later context changes do not refresh it.
        /// </summary>
        public IControllerComponentParameters ComponentParameters
        {
            get
            {
                if (componentParameters == null)
                {
                    componentParameters = madaFactory.GetParameters<IControllerComponentParameters>(Component, madaServices.EnvironmentContext);
                }

                return componentParameters;
            }
        }

        /// <summary>
        /// Takes the MaxConnections of the first compatible connection whose id is ActualPosition;
        /// with no such connection the value is 0, and that 0 is cached as well.
        /// </summary>
        public int PositionSensorChannels
        {
            get
            {
                if (!positionSensorChannels.HasValue)
                {
                    // Seeding with 0 lets the += below work on the nullable field and leaves 0
                    // when no connection is found.
                    positionSensorChannels = 0;

                    var positionSensorConnection = madaServices.GetCompatibleConnections(Component).FirstOrDefault(c => c.ConnectionId == "ActualPosition");

                    if (positionSensorConnection != null)
                    {
                        positionSensorChannels += positionSensorConnection.MaxConnections;
                    }
                }

                return (int)positionSensorChannels;
            }
        }

        public int ForceSensorChannels
        {
            get
            {
                if (!forceSensorChannels.HasValue)
                {
                    forceSensorChannels = 0;

                    // Same lookup as PositionSensorChannels, keyed on the Force connection id.
                    var forceConnection = madaServices.GetCompatibleConnections(Component).FirstOrDefault(c => c.ConnectionId == "Force");

                    if (forceConnection != null)
                    {
                        forceSensorChannels += forceConnection.MaxConnections;
                    }
                }

                return (int)forceSensorChannels;
            }
        }

        public int[] Currents
        {
            get
            {
                if (currents == null)
                {
                    // A null result becomes an empty array, so CurrentsSum is 0 and ToString
                    // prints an empty list.
                    currents = madaServices.GetCurrents(Component) ?? Array.Empty<int>();
                }

                return currents;
            }
        }

        public int CurrentsSum
        {
            get
            {
                if (!currentsSum.HasValue)
                {
                    // Enumerable.Sum over ints uses checked arithmetic, so currents whose total
                    // exceeds int.MaxValue throw OverflowException here.
                    currentsSum = Currents.Sum();
                }

                return (int)currentsSum;
            }
        }

        /// <summary>
        /// Each pack count and limit below copies one parameter's Value on first read; reading any
        /// of them triggers the ComponentParameters fetch if it has not happened yet.
        /// </summary>
        public int PowerPackCount
        {
            get
            {
                if (!powerPackCount.HasValue)
                {
                    powerPackCount = ComponentParameters.PowerPackCount.Value;
                }

                return (int)powerPackCount;
            }
        }

        public int SmallPowerPackCount
        {
            get
            {
                if (!smallPowerPackCount.HasValue)
                {
                    smallPowerPackCount = ComponentParameters.SmallPowerPackCount.Value;
                }

                return (int)smallPowerPackCount;
            }
        }

        public int SmallPowerPack400Count
        {
            get
            {
                if (!smallPowerPack400Count.HasValue)
                {
                    smallPowerPack400Count = ComponentParameters.SmallPowerPack400Count.Value;
                }

                return (int)smallPowerPack400Count;
            }
        }

        public int ServoPackCount
        {
            get
            {
                if (!servoPackCount.HasValue)
                {
                    servoPackCount = ComponentParameters.ServoPackCount.Value;
                }

                return (int)servoPackCount;
            }
        }

        public int ServoPackMaxCount
        {
            get
            {
                if (!servoPackMaxCount.HasValue)
                {
                    servoPackMaxCount = ComponentParameters.ServoPackMaxCount.Value;
                }

                return (int)servoPackMaxCount;
            }
        }

        public int SmallServoPackCount
        {
            get
            {
                if (!smallServoPackCount.HasValue)
                {
                    smallServoPackCount = ComponentParameters.SmallServoPackCount.Value;
                }

                return (int)smallServoPackCount;
            }
        }

        public int SmallServoPackMaxCount
        {
            get
            {
                if (!smallServoPackMaxCount.HasValue)
                {
                    smallServoPackMaxCount = ComponentParameters.SmallServoPackMaxCount.Value;
                }

                return (int)smallServoPackMaxCount;
            }
        }

        public int ResistorPower
        {
            get
            {
                if (!resistorPower.HasValue)
                {
                    // Read as an integer from the component's property tree under Power; it is
                    // used both to order resistors and in their hash.
                    resistorPower = PropertiesRoot.GetValue<int>("Power");
                }

                return (int)resistorPower;
            }
        }

        public int ResistorCount
        {
            get
            {
                if (!resistorCount.HasValue)
                {
                    resistorCount = PropertiesRoot.GetValue<int>("ResistorCount");
                }

                return (int)resistorCount;
            }
        }

        public bool IsDriveBoxCompatibleSupply
        {
            get
            {
                if (!isDriveBoxCompatibleSupply.HasValue)
                {
                    isDriveBoxCompatibleSupply = ComponentParameters.DriveBoxCompatible.Value;
                }

                return (bool)isDriveBoxCompatibleSupply;
            }
        }

        public string[] SupportedControllerGenerations
        {
            get
            {
                if (supportedControllerGenerations == null)
                {
                    // When the parameter holds no value, the component is treated as supporting
                    // only the C4 generation.
                    supportedControllerGenerations = ComponentParameters.SupportedControllerGenerations.Value ?? new[] { "C4" };
                }

                return supportedControllerGenerations;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Computed once and reused, so GetHashCode returns the same value for as long as the
        /// instance lives.
        /// </summary>
        private int HashCode
        {
            get
            {
                if (!hashCode.HasValue)
                {
                    hashCode = CalculateHashCode();
                }

                return (int)hashCode;
            }
        }

        private IPropertiesNode PropertiesRoot
        {
            get
            {
                if (propertiesRoot == null)
                {
                    propertiesRoot = Component.PropertiesRoot;
                }

                return propertiesRoot;
            }
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Objects of other types are never equal; a ComponentInfo goes through the typed
            // Equals and so through the hash comparison.
            return obj is ComponentInfo && Equals((ComponentInfo)obj);
        }

        public override int GetHashCode()
        {
            return HashCode;
        }

        /// <summary>
        /// Each type prints its distinguishing figures; for a Servo with currents {10, 20} the text
        /// ends with Currents: 10, 20. Types outside the handled set throw, as in CompareTo.
        /// </summary>
        public override string ToString()
        {
            switch (Type)
            {
                    case DriveComponentType.Supply:
                    case DriveComponentType.Servo:
                        return $"Type: {Type}, Component: {Component.DisplayName}, Currents: {ToReadable(Currents)}";

                    case DriveComponentType.PositionSensorStandard:
                    case DriveComponentType.PositionSensorMicro:
                    case DriveComponentType.PositionSensorExternal:
                        return $"Type: {Type}, Component: {Component.DisplayName}, PositionSensorChannels: {PositionSensorChannels}";

                    case DriveComponentType.BallastResistor:
                        return $"Type: {Type}, Component: {Component.DisplayName}, ResistorPower: {ResistorPower}, ResistorCount: {ResistorCount}";

                    case DriveComponentType.ForceSensor:
                        return $"Type: {Type}, Component: {Component.DisplayName}, ForceSensorChannels: {ForceSensorChannels}";

                    default:
                        throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Joins the items with a comma and a space and adds no trailing separator, for example 5,
        /// 7, 9; an empty sequence gives an empty string.
        /// </summary>
        private static string ToReadable(IEnumerable list)
        {
            var builder = new StringBuilder();

            foreach (var number in list)
            {
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(number);
            }

            return builder.ToString();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ballast resistors are keyed by power, count and display name. Every other type is keyed
        /// by its simple name plus each field bus vendor id and product code.
        /// </summary>
        private int CalculateHashCode()
        {
            if (Type == DriveComponentType.BallastResistor)
            {
                // By operator precedence this is ((ResistorPower * 397) ^ ResistorCount) * 397 ^
                // nameHash. For power 100 and count 2 that gives 39702 * 397 = 15761694 before the
                // XOR with the name hash, and a null display name contributes 0.
                return (ResistorPower * 397 ^ ResistorCount) * 397 ^ (Component.DisplayName?.GetHashCode() ?? 0);
            }

            var hash = new StringBuilder();

            hash.Append(Component.SimpleName());

            var descriptions = Component.FieldBusDescriptions;

            // A null description list is skipped, which leaves the hash resting on the simple name
            // alone.
            if (descriptions is { } list)
            {
                foreach (var fieldbus in list)
                {
                    // For a description with vendor id 2 and product code 7, the text gains
                    // ,V2,P7. One such pair is appended per description, in list order.
                    hash.AppendFormat(",V{0},P{1}", fieldbus.VendorId, fieldbus.ProductCode);
                }
            }

            return hash.ToString().GetHashCode();
        }

        #endregion
    }
}
