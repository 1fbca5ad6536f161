using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Controller parameter set for KRC controllers, extending the common controller parameters.
    /// Each value is an IProperty so callers read and change it through one wrapper type. The
    /// complexity suppression applies only because the interface lists many properties; it has no
    /// runtime effect. The power-down-by-PLC, user interface and retro fit groups each pair an
    /// activation flag with driver, bus and offset values for their channels, so a new channel
    /// group should follow the same driver, bus and offset pattern to stay consistent with the
    /// existing ones. The supply voltage values are plain integers with no unit carried by the
    /// type, so every reader and writer must agree on the same unit. The pack count properties are
    /// maximum counts as named, not the counts in use.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Interface mit vielen Properties ist ok")]
    public interface IControllerParametersKrc : IControllerParameters
    {
        /// <summary>
        /// Gets additional components.
        /// </summary>
        IProperty<string[]> AdditionalComponents { get; }

        /// <summary>
        /// Gets required ballast resistor pack count.
        /// </summary>
        IProperty<int> BallastResistorMaxCount { get; }
        
        /// <summary>
        /// Gets drive box.
        /// </summary>
        IProperty<string> DriveBox { get; }
        
        /// <summary>
        /// Gets drive box count.
        /// </summary>
        IProperty<int> DriveBoxCount { get; }

        /// <summary>
        /// Gets the type of the energy supply.
        /// </summary>
        IProperty<string> EnergySupplyType { get; }
        
        /// <summary>
        /// Gets maximum supply voltage.
        /// </summary>
        IProperty<int> MaxSupplyVoltage { get; }
        
        /// <summary>
        /// Gets minimum supply voltage.
        /// </summary>
        IProperty<int> MinSupplyVoltage { get; }

        /// <summary>
        /// Gets required power pack count.
        /// </summary>
        IProperty<int> PowerPackMaxCount { get; }
        
        /// <summary>
        /// Gets required servo pack count.
        /// </summary>
        IProperty<int> ServoPackMaxCount { get; }
        
        /// <summary>
        /// Gets required 400 small power pack count.
        /// </summary>
        IProperty<int> SmallPowerPack400MaxCount { get; }
        
        /// <summary>
        /// Gets required small power pack count.
        /// </summary>
        IProperty<int> SmallPowerPackMaxCount { get; }
        
        /// <summary>
        /// Gets required small servo pack count.
        /// </summary>
        IProperty<int> SmallServoPackMaxCount { get; }
        
        /// <summary>
        /// Gets supply voltage.
        /// </summary>
        IProperty<int> SupplyVoltage { get; }
        
        /// <summary>
        /// Gets nominal supply voltage.
        /// </summary>
        IProperty<int> NominalSupplyVoltage { get; }

        /// <summary>
        /// Gets the trace samples.
        /// </summary>
        IProperty<ushort> TraceSamples { get; }

        /// <summary>
        /// Gets the 'power down by PLC activated' flag.
        /// </summary>
        IProperty<bool> PowerDownByPlcActivated { get; }

        /// <summary>
        /// Gets the 'power down by PLC output channel: driver name' parameter.
        /// </summary>
        IProperty<string> PowerDownByPlcOutputDriver { get; }

        /// <summary>
        /// Gets the 'power down by PLC output channel: bus name' parameter.
        /// </summary>
        IProperty<string> PowerDownByPlcOutputBus { get; }

        /// <summary>
        /// Gets the 'power down by PLC output channel offset' parameter.
        /// </summary>
        IProperty<int> PowerDownByPlcOutputOffset { get; }

        /// <summary>
        /// Gets the 'power down by PLC input channel: driver name' parameter.
        /// </summary>
        IProperty<string> PowerDownByPlcInputDriver { get; }

        /// <summary>
        /// Gets the 'power down by PLC input channel: bus name' parameter.
        /// </summary>
        IProperty<string> PowerDownByPlcInputBus { get; }

        /// <summary>
        /// Gets the 'power down by PLC input channel offset' parameter.
        /// </summary>
        IProperty<int> PowerDownByPlcInputOffset { get; }

        /// <summary>
        /// Gets the 'user interface activated' flag.
        /// </summary>
        IProperty<bool> UserInterfaceActivated { get; }

        /// <summary>
        /// Gets the 'user interface output channel: driver' parameter.
        /// </summary>
        IProperty<string> UserInterfaceOutputDriver { get; }

        /// <summary>
        /// Gets the 'user interface output channel: bus name' parameter.
        /// </summary>
        IProperty<string> UserInterfaceOutputBus { get; }

        /// <summary>
        /// Gets the 'user interface output channel offset' parameter.
        /// </summary>
        IProperty<int> UserInterfaceOutputOffset { get; }

        /// <summary>
        /// Gets the 'trafo temp monitoring' flag.
        /// </summary>
        IProperty<bool> TrafoTempMonitoring { get; }

        /// <summary>
        /// Gets the 'climate device monitoring' flag.
        /// </summary>
        IProperty<bool> ClimateDeviceMonitoring { get; }

        /// <summary>
        /// Gets the 'retro fit activated' flag.
        /// </summary>
        IProperty<bool> RetroFitActivated { get; }

        /// <summary>
        /// Gets the 'retro fit input channel: driver' parameter.
        /// </summary>
        IProperty<string> RetroFitInputDriver { get; }

        /// <summary>
        /// Gets the 'retro fit input channel: bus name' parameter.
        /// </summary>
        IProperty<string> RetroFitInputBus { get; }

        /// <summary>
        /// Gets the 'retro fit input channel offset' parameter.
        /// </summary>
        IProperty<int> RetroFitInputOffset { get; }
    }
}
