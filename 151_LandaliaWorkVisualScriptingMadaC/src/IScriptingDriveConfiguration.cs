using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Interface for the scripting global drive configuration.
    /// Supports the creation of links between components and the editing of couplings.
    /// </summary>
    public interface IScriptingDriveConfiguration : IScriptingObject
    {
        /// <summary>
        /// Creates a link between a conveyor and a component for fast measurement.
        /// </summary>
        /// <param name="conveyor">The conveyor to connect.</param>
        /// <param name="cib">The control box interface to connect to.</param>
        /// <param name="fastMeasuringChannel">The fast measuring channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateFastMeasuringLink(IScriptingDriveConfigurationDriveUnit conveyor, IScriptingDriveConfigurationComponent cib, int fastMeasuringChannel);

        /// <summary>
        /// Creates a link between a conveyor and a component for fast measurement.
        /// </summary>
        /// <param name="conveyor">The conveyor to connect.</param>
        /// <param name="cib">The control box interface to connect to.</param>
        /// <param name="fastMeasuringChannel">The fast measuring channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateFastMeasuringLink(string conveyor, string cib, int fastMeasuringChannel);

        /// <summary>
        /// Creates a force link between a drive unit and a sensor digital converter.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="sensorDigitalConverter">The sensor digital converter to connect to.</param>
        /// <param name="sensorChannel">The sensor channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateForceLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent sensorDigitalConverter, int sensorChannel);

        /// <summary>
        /// Creates a force link between a drive unit and a sensor digital converter.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="sensorDigitalConverter">The sensor digital converter to connect to.</param>
        /// <param name="sensorChannel">The sensor channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateForceLink(string driveUnit, string sensorDigitalConverter, int sensorChannel);

        /// <summary>
        /// Creates a position link between a drive unit and a resolver.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="resolver">The resolver to connect to.</param>
        /// <param name="resolverChannel">The resolver channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreatePositionLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent resolver, int resolverChannel);

        /// <summary>
        /// Creates a position link between a drive unit and a resolver.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="resolver">The resolver to connect to.</param>
        /// <param name="resolverChannel">The resolver channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreatePositionLink(string driveUnit, string resolver, int resolverChannel);

        /// <summary>
        /// Creates a position link for a position tracker.
        /// </summary>
        /// <param name="positionTracker">The position tracker to connect.</param>
        /// <param name="resolver">The resolver to connect to.</param>
        /// <param name="resolverChannel">The resolver channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreatePositionLinkForPositionTracker(IScriptingDriveConfigurationComponent positionTracker, IScriptingDriveConfigurationComponent resolver, int resolverChannel);

        /// <summary>
        /// Creates a position link for a position tracker.
        /// </summary>
        /// <param name="positionTracker">The position tracker to connect.</param>
        /// <param name="resolver">The resolver to connect to.</param>
        /// <param name="resolverChannel">The resolver channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreatePositionLinkForPositionTracker(string positionTracker, string resolver, int resolverChannel);

        /// <summary>
        /// Creates a resolver to motor link between a drive unit and a position tracker.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="positionTracker">The position tracker to connect to.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateResolverMotorLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent positionTracker);

        /// <summary>
        /// Creates a resolver to motor link between a drive unit and a position tracker.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="positionTracker">The position tracker to connect to.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateResolverMotorLink(string driveUnit, string positionTracker);

        /// <summary>
        /// Creates a servo link between a drive unit and a servo.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="servo">The servo to connect to.</param>
        /// <param name="servoChannel">The servo channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateServoLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent servo, int servoChannel);

        /// <summary>
        /// Creates a servo link between a drive unit and a servo.
        /// </summary>
        /// <param name="driveUnit">The drive unit to connect.</param>
        /// <param name="servo">The servo to connect to.</param>
        /// <param name="servoChannel">The servo channel.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateServoLink(string driveUnit, string servo, int servoChannel);

        /// <summary>
        /// Creates a supply link between a supply or servo and a servo.
        /// </summary>
        /// <param name="supplyOrServo">The supply or servo to connect.</param>
        /// <param name="servo">The servo to connect to.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateSupplyLink(IScriptingDriveConfigurationComponent supplyOrServo, IScriptingDriveConfigurationComponent servo);

        /// <summary>
        /// Creates a supply link between a supply or servo and a servo.
        /// </summary>
        /// <param name="supplyOrServo">The supply or servo to connect.</param>
        /// <param name="servo">The servo to connect to.</param>
        /// <returns>The created scripting drive configuration link.</returns>
        IScriptingDriveConfigurationLink CreateSupplyLink(string supplyOrServo, string servo);

        /// <summary>
        /// Gets the axis coupling configuration.
        /// </summary>
        /// <returns>The axis coupling configuration.</returns>
        IAxisCouplingConfiguration GetAxisCouplingConfiguration();

        /// <summary>
        /// Gets all global drive configuration components.
        /// </summary>
        /// <returns>The global drive configuration components.</returns>
        IEnumerable<IScriptingDriveConfigurationComponent> GetComponents();

        /// <summary>
        /// Gets the coupling group configuration.
        /// </summary>
        /// <returns>The coupling group configuration.</returns>
        ICouplingGroupConfiguration GetCouplingGroupConfiguration();

        /// <summary>
        /// Gets all global drive configuration drive units.
        /// </summary>
        /// <returns>The global drive configuration drive units.</returns>
        IEnumerable<IScriptingDriveConfigurationDriveUnit> GetDriveUnits();

        /// <summary>
        /// Gets all global drive configuration links.
        /// </summary>
        /// <returns>The global drive configuration links.</returns>
        IEnumerable<IScriptingDriveConfigurationLink> GetLinks();

        /// <summary>
        /// Enables or disables user defined link.
        /// </summary>
        /// <param name="link">The link.</param>
        /// <param name="value">The value.</param>
        void SetUserDefined(IScriptingDriveConfigurationLink link, bool value);
    }
}
