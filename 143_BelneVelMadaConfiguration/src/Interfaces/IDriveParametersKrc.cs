using BelneVel.AtomsServices.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// KRC drive parameter set. It lists IParameters again beside IDriveParameters; the repeat has
    /// no effect in C# because IDriveParameters already inherits it. Filters, control parameters,
    /// user control parameter groups and additional function files are node lists rather than
    /// single properties, so an entry is added or removed through the list and each entry carries
    /// its own properties. InversionPosition, InversionVelocity and InversionTorque are separate
    /// flags for position, speed and torque direction; changing one does not change the others, so
    /// a direction change usually has to be checked against all three. GearRatio is held as a
    /// string, not a number, so any parsing belongs to its consumers.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Interface mit vielen property Definitionen ist ok")]
    public interface IDriveParametersKrc : IDriveParameters, IParameters
    {
        /// <summary>
        /// Gets the current to use.
        /// </summary>
        IProperty<int> CurrentToUse { get; }

        /// <summary>
        /// Gets the motor special case key.
        /// </summary>
        IProperty<string> MotorSpecialCaseKey { get; }

        /// <summary>
        /// Gets the prefilters.
        /// </summary>
        IPropertiesNodeList<IFilter> Prefilters { get; }

        /// <summary>
        /// Gets the postfilters.
        /// </summary>
        IPropertiesNodeList<IFilter> Postfilters { get; }
        
        /// <summary>
        /// Gets GlobalControlParameters.
        /// </summary>
        IPropertiesNodeList<IGlobalControlParameter> GlobalControlParameters { get; }

        /// <summary>
        /// Gets ControlParameters.
        /// </summary>
        IPropertiesNodeList<IControlParameter> ControlParameters { get; }

        /// <summary>
        /// Gets UserControlParameters.
        /// </summary>
        IPropertiesNodeList<IUserControlParameterGroup> UserControlParameters { get; }

        /// <summary>
        /// Gets messageDisable.
        /// </summary>
        IProperty<int> MessageDisable { get; }

        /// <summary>
        /// gets MonitoringPositionLag.
        /// </summary>
        IProperty<double> MonitoringPositionLag { get; }

        /// <summary>
        /// gets monitoring position lag soft.
        /// </summary>
        IProperty<double> MonitoringPositionLagSoft { get; }

        /// <summary>
        /// gets Monitoring speed.
        /// </summary>
        IProperty<double> MonitoringSpeed { get; }

        /// <summary>
        /// gets Monitoring speed lag.
        /// </summary>
        IProperty<double> MonitoringSpeedLag { get; }

        /// <summary>
        /// gets LimitSpeed.
        /// </summary>
        IProperty<double> LimitSpeed { get; }

        /// <summary>
        /// gets LimitCurrent.
        /// </summary>
        IProperty<double> LimitCurrent { get; }

        /// <summary>
        /// Gets masteringChannelName.
        /// </summary>
        IProperty<string> MasteringChannelName { get; }

        /// <summary>
        /// gets delayActValue.
        /// </summary>
        IProperty<double> DelayActValue { get; }

        /// <summary>
        /// gets delayCmdValue.
        /// </summary>
        IProperty<double> DelayCmdValue { get; }

        /// <summary>
        /// Gets InversionPosition. TRUE=> inverse direction of rotation of the position(IPO => machine.
        /// The IPO basic axes (X, Y, Z) are set up in a right-handed system in Robot Designer
        /// Mounting Variant 8 with an assembled ZBS robot. Therefore, the IPO directions of
        /// rotation of the first three axes correspond to the mathematically positive direction
        /// of rotation about the related basic axes.
        /// Since the three additional external axes (4, 5 and 6) also must follow a right-handed
        /// arrangement to ensure compatibility, specific adaptations can be required, e.g. if
        /// left-handed coordinates occur in the robot module.
        /// Adaptations of this sort are carried out centrally in the InversionPosition machine data
        /// item.
        /// </summary>
        IProperty<bool> InversionPosition { get; }

        /// <summary>
        /// This tag is used to transform the direction of rotation between feedback speed and
        /// representative speed. false => same direction of rotation /true => opposite direction of
        /// rotation Section: "Axis-specific machine data/Dynamics and ramp-down
        /// characteristics/Speeds".
        /// </summary>
        IProperty<bool> InversionVelocity { get; }

        /// <summary>
        /// Gets InversionTorque This ensures that in the Einrichten mode, first axis moves in positive direction when
        /// the ‘+’ key associated with the first axis is pressed. 
        /// false => same direction / true => opposite direction.
        /// </summary>
        IProperty<bool> InversionTorque { get; }

        /// <summary>
        /// Gets additional function file.
        /// </summary>
        IPropertiesNodeList<IAdditionalFunctionFile> AdditionalFunctionFiles { get; }

        /// <summary>
        /// Gets GearRatio.
        /// </summary>
        IProperty<string> GearRatio { get; }

        /// <summary>
        /// gets MaxSpeedLag.
        /// </summary>
        IProperty<double> MaxSpeedLag { get; }

        /// <summary>
        /// gets the position encoder pole pair number.
        /// </summary>
        IProperty<int> PosEncPolePairNumber { get; }

        /// <summary>
        /// gets the sensor type.
        /// </summary>
        IProperty<SensorType> SensorType { get; }

        /// <summary>
        /// Gets AdditionalBrakeHoldingTorque
        /// </summary>
        IProperty<double> AdditionalBrakeHoldingTorque { get; }

        /// <summary>
        /// Gets AdditionalBrakeOpenTime
        /// </summary>
        IProperty<double> AdditionalBrakeOpenTime { get; }

        /// <summary>
        /// Gets AdditionalBrakeCloseTime
        /// </summary>
        IProperty<double> AdditionalBrakeCloseTime { get; }

        /// <summary>
        /// Gets AdditionalBrakeDelayTime
        /// </summary>
        IProperty<double> AdditionalBrakeDelayTime { get; }

        /// <summary>
        /// Gets AdditionalBrakeDisableShortCircuitStop
        /// </summary>
        IProperty<bool> AdditionalBrakeDisableShortCircuitStop { get; }
    }
}
