using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Database
{
	/// <summary>
    /// Contains information about a specific controller version.
    /// </summary>
    public class ControllerData
    {
        /// <summary>
        /// Values are stored as given, with no null checks. They cannot be changed after
        /// construction.
        /// </summary>
        public ControllerData(string controllerType, string controllerVersion, IDefaultFileProvider fileProvider)
        {
            ControllerType = controllerType;
            ControllerVersion = controllerVersion;
            FileProvider = fileProvider;
        }

        public string ControllerType { get; private set; }

        public string ControllerVersion { get; private set; }

        public IDefaultFileProvider FileProvider { get; private set; }
    }

    /// <summary>
    /// Contains energy data specified per robot.
    /// </summary>
    public class EnergyData
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="EnergyData"/> class
        /// </summary>
        /// <param name="voltage">Voltage</param>
        /// <param name="balastResistor">Balast resistor</param>
        /// <param name="b1">Axis 1</param>
        /// <param name="b2">Axis 2</param>
        /// <param name="b3">Axis 3</param>
        /// <param name="b4">Axis 4</param>
        /// <param name="b5">Axis 5</param>
        public EnergyData(int voltage, int balastResistor, double b1, double b2, double b3, double b4, double b5)
        {
            // Stores the five axis values together with voltage and ballast resistor; assignment
            // order has no effect.
            B1 = b1;
            B5 = b5;
            B2 = b2;
            B3 = b3;
            B4 = b4;
            Voltage = voltage;
            BalastResistor = balastResistor;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the value of axis 1.
        /// </summary>
        public double B1 { get; private set; }

        /// <summary>
        /// Gets the value of axis 2.
        /// </summary>
        public double B2 { get; private set; }

        /// <summary>
        /// Gets the value of axis 3.
        /// </summary>
        public double B3 { get; private set; }

        /// <summary>
        /// Gets the value of axis 4.
        /// </summary>
        public double B4 { get; private set; }

        /// <summary>
        /// Gets the value of axis 5.
        /// </summary>
        public double B5 { get; private set; }

        /// <summary>
        /// Gets the voltage.
        /// </summary>
        public int Voltage { get; private set; }

        /// <summary>
        /// Gets the balast resistor.
        /// </summary>
        public int BalastResistor { get; private set; }

        #endregion
    }

    /// <summary>
    /// Contains the power, supply current and supply servo parameters of a ballast resistor.
    /// </summary>
    public class BallastResistorPack
    {
        #region Constructors

        /// <summary>
        /// Unlike the other records, these properties are settable. The servo parameter list is
        /// kept by reference, so later changes to it by the caller show through.
        /// </summary>
        public BallastResistorPack(int power, SupplyCurrent supplyCurrent, IList<SupplyServoParameter> supplyServoParameters)
        {
            Power = power;
            SupplyCurrent = supplyCurrent;
            SupplyServoParameters = supplyServoParameters;
        }

        #endregion

        #region Public Properties

        public int Power { get; set; }

        public SupplyCurrent SupplyCurrent { get; set; }

        public IList<SupplyServoParameter> SupplyServoParameters { get; set; }

        #endregion
    }

    /// <summary>
    /// This class represents a channel definition that can be used to create a channel with a specific channel type.
    /// </summary>
    public class DriveChannel
    {
        #region Public Constructors and Destructors

        /// <summary>
        /// The type argument is stored as IoType. The interface list is kept by reference.
        /// </summary>
        public DriveChannel(string id, ChannelIoType type, IList<InterfaceDescription> interfaces)
        {
            Id = id;
            Interfaces = interfaces;
            IoType = type;
        }

        #endregion

        #region Public Properties

        public string Id { get; private set; }

        public IList<InterfaceDescription> Interfaces { get; private set; }

        public ChannelIoType IoType { get; private set; }

        #endregion
    }

    /// <summary>
    /// Contains information of a specfic drive controller parameter.
    /// </summary>
    public class DriveControllerParameter
    {
        #region Public Constructors and Destructors

        /// <summary>
        /// Per-set parameter: DefaultValue stays null and IsGlobalParameter stays false, so
        /// defaults come from ParameterSets.
        /// </summary>
        public DriveControllerParameter(string name, uint index, string minValue, string maxValue, string evalBoundary, string access, IList<ParameterSet> parameterSets)
        {
            Name = name;
            Index = index;
            MinValue = minValue;
            MaxValue = maxValue;
            EvalBoundary = evalBoundary;
            Access = access;
            ParameterSets = parameterSets;
        }

        /// <summary>
        /// Global parameter: one DefaultValue, and ParameterSets stays null. Callers check
        /// IsGlobalParameter before using either member.
        /// </summary>
        public DriveControllerParameter(string name, uint index, string minValue, string maxValue, string evalBoundary, string access, string defaultValue)
        {
            Name = name;
            Index = index;
            MinValue = minValue;
            MaxValue = maxValue;
            EvalBoundary = evalBoundary;
            Access = access;
            DefaultValue = defaultValue;
            IsGlobalParameter = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Access, bounds and EvalBoundary are kept as raw strings and are not parsed here.
        /// </summary>
        public string Access { get; private set; }

        public string EvalBoundary { get; private set; }

        public uint Index { get; private set; }

        public bool IsGlobalParameter { get; private set; }

        public string MaxValue { get; private set; }

        public string MinValue { get; private set; }

        public string Name { get; private set; }

        public IList<ParameterSet> ParameterSets { get; private set; }

        public string DefaultValue { get; private set; }

        #endregion
    }

    /// <summary>
    /// This class represents a driver that can be instantiated with a specific driver module in a channel.
    /// </summary>
    [DebuggerDisplay("{Id}: {Name}, Type={Type}")]
    public class DriverDescription
    {
        #region Public Constructors and Destructors

        /// <summary>
        /// ChannelIds keeps the given sequence. A lazy sequence is re-evaluated each time it is
        /// enumerated.
        /// </summary>
        public DriverDescription(string name, string id, DriverType type, IEnumerable<string> channelIds)
        {
            Name = name;
            Id = id;
            Type = type;
            ChannelIds = channelIds;
        }

        #endregion

        #region Public Properties

        public IEnumerable<string> ChannelIds { get; private set; }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public DriverType Type { get; private set; }

        #endregion
    }

    /// <summary>
    /// Specifies a device and a channel.
    /// </summary>
    [DebuggerDisplay("Component={Component}, Channel={Channel}")]
    public class FullDeviceChannelInfo : FullFieldBusDeviceInfo
    {
        /// <summary>
        /// Adds one channel to the component, field-bus and device data held by the base class.
        /// </summary>
        public FullDeviceChannelInfo(IControllerComponent component, IFieldBusDescription fieldBusDescription, IFieldBusDeviceInfo deviceInfo, IChannel channel)
            : base(component, fieldBusDescription, deviceInfo)
        {
            Channel = channel;
        }

        public IChannel Channel { get; private set; }
    }    
}
