/*
 * Gives scripts a facade over the drive configuration of a controller. The constructor looks up
 * the MADA configuration component by its full type name, asks it for a drive configuration view
 * model, and turns on its drive, fast measuring and fieldbus filters. It then builds link, axis
 * coupling and coupling group helpers that all receive that one view model. Every link-creation,
 * query and user-defined method hands its arguments straight to the link helper, with paired
 * overloads taking either scripting objects or name strings. The two coupling getters return their
 * helper instances as they are.
 */
using System.Collections.Generic;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
#pragma warning disable 1591

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    internal class ScriptingDriveConfiguration : ScriptingObject, IScriptingDriveConfiguration
    {
        /// <summary>
        /// Each of the three helpers is created once in the constructor over the same view model
        /// and is never replaced, so every call on one instance reaches the same helper objects.
        /// </summary>
        private readonly AxisCouplingConfiguration axisCouplingConfiguration;
        private readonly CouplingGroupConfiguration couplingGroupConfiguration;
        private readonly LinkConfiguration linkConfiguration;

        public ScriptingDriveConfiguration([NotNull] IContainer container, [NotNull] ISyritiaComponentFramework componentFramework,
            [NotNull] IDeviceController deviceController, [NotNull] ICommandProvider commandProvider) :
            base(container, deviceController)
        {
            // The component is found by a literal type-name string and cast directly, so the
            // string must keep matching that class; a component of another type makes the cast
            // throw InvalidCastException, and a null result makes the next line throw
            // NullReferenceException.
            var mada = (MadaConfigurationComponentWorkVisual)componentFramework.GetComponent("BelneVel.MadaConfiguration.WorkVisual.MadaConfigurationComponentWorkVisual");
            var cabinetConfiguration = mada.CreateDriveConfigurationViewModel(deviceController, commandProvider);

            // show all links by default
            cabinetConfiguration.Filter.DriveConnections = true;
            cabinetConfiguration.Filter.FastMeasuringConnections = true;
            cabinetConfiguration.Filter.FieldbusConnections = true;

            // The filter flags are set before the helpers are constructed, so each helper is
            // handed a view model that already shows all three connection kinds.
            linkConfiguration = new LinkConfiguration(cabinetConfiguration, container, deviceController);
            axisCouplingConfiguration = new AxisCouplingConfiguration(cabinetConfiguration, container, deviceController);
            couplingGroupConfiguration = new CouplingGroupConfiguration(cabinetConfiguration, container, deviceController);
        }

        /// <summary>
        /// Returns the same instance on every call rather than a new configuration object.
        /// </summary>
        public IAxisCouplingConfiguration GetAxisCouplingConfiguration()
        {
            return axisCouplingConfiguration;
        }

        /// <summary>
        /// Each link kind comes as two overloads, one taking scripting objects and one taking
        /// names; both pass their arguments through unchanged, so lookup and validation of names
        /// happen in the link helper.
        /// </summary>
        public IScriptingDriveConfigurationLink CreateFastMeasuringLink(IScriptingDriveConfigurationDriveUnit conveyor,
            IScriptingDriveConfigurationComponent cib, int fastMeasuringChannel)
        {
            return linkConfiguration.CreateFastMeasuringLink(conveyor, cib, fastMeasuringChannel);
        }

        public IScriptingDriveConfigurationLink CreateFastMeasuringLink(string conveyor, string cib, int fastMeasuringChannel)
        {
            return linkConfiguration.CreateFastMeasuringLink(conveyor, cib, fastMeasuringChannel);
        }

        public IScriptingDriveConfigurationLink CreateForceLink(IScriptingDriveConfigurationDriveUnit driveUnit,
            IScriptingDriveConfigurationComponent sensorDigitalConverter, int sensorChannel)
        {
            return linkConfiguration.CreateForceLink(driveUnit, sensorDigitalConverter, sensorChannel);
        }

        public IScriptingDriveConfigurationLink CreateForceLink(string driveUnit, string sensorDigitalConverter, int sensorChannel)
        {
            return linkConfiguration.CreateForceLink(driveUnit, sensorDigitalConverter, sensorChannel);
        }

        public IScriptingDriveConfigurationLink CreatePositionLink(IScriptingDriveConfigurationDriveUnit driveUnit,
            IScriptingDriveConfigurationComponent resolver, int resolverChannel)
        {
            return linkConfiguration.CreatePositionLink(driveUnit, resolver, resolverChannel);
        }

        public IScriptingDriveConfigurationLink CreatePositionLink(string driveUnit, string resolver, int resolverChannel)
        {
            return linkConfiguration.CreatePositionLink(driveUnit, resolver, resolverChannel);
        }

        /// <summary>
        /// Unlike CreatePositionLink, the first argument here is a component rather than a drive
        /// unit.
        /// </summary>
        public IScriptingDriveConfigurationLink CreatePositionLinkForPositionTracker(IScriptingDriveConfigurationComponent positionTracker, 
            IScriptingDriveConfigurationComponent resolver, int resolverChannel)
        {
            return linkConfiguration.CreatePositionLinkForPositionTracker(positionTracker, resolver, resolverChannel);
        }

        public IScriptingDriveConfigurationLink CreatePositionLinkForPositionTracker(string positionTracker, string resolver,
            int resolverChannel)
        {
            return linkConfiguration.CreatePositionLinkForPositionTracker(positionTracker, resolver, resolverChannel);
        }

        public IScriptingDriveConfigurationLink CreateResolverMotorLink(IScriptingDriveConfigurationDriveUnit driveUnit,
            IScriptingDriveConfigurationComponent positionTracker)
        {
            // Takes no channel number, unlike most other link kinds; the position tracker is
            // passed as the second argument.
            return linkConfiguration.CreateResolverMotorLink(driveUnit,positionTracker);
        }

        public IScriptingDriveConfigurationLink CreateResolverMotorLink(string driveUnit, string positionTracker)
        {
            return linkConfiguration.CreateResolverMotorLink(driveUnit,positionTracker);
        }

        public IScriptingDriveConfigurationLink CreateServoLink(IScriptingDriveConfigurationDriveUnit driveUnit,
            IScriptingDriveConfigurationComponent servo, int servoChannel)
        {
            return linkConfiguration.CreateServoLink(driveUnit, servo, servoChannel);
        }

        public IScriptingDriveConfigurationLink CreateServoLink(string driveUnit, string servo, int servoChannel)
        {
            return linkConfiguration.CreateServoLink(driveUnit, servo, servoChannel);
        }

        /// <summary>
        /// The first argument may be a supply or another servo, so a supply link can chain servos
        /// as well as connect a supply to a servo.
        /// </summary>
        public IScriptingDriveConfigurationLink CreateSupplyLink(IScriptingDriveConfigurationComponent supplyOrServo,
            IScriptingDriveConfigurationComponent servo)
        {
            return linkConfiguration.CreateSupplyLink(supplyOrServo, servo);
        }

        public IScriptingDriveConfigurationLink CreateSupplyLink(string supplyOrServo, string servo)
        {
            return linkConfiguration.CreateSupplyLink(supplyOrServo, servo);
        }

        /// <summary>
        /// GetComponents, GetDriveUnits and GetLinks all come from the link helper, not from the
        /// coupling helpers.
        /// </summary>
        public IEnumerable<IScriptingDriveConfigurationComponent> GetComponents()
        {
            return linkConfiguration.GetComponents();
        }

        public ICouplingGroupConfiguration GetCouplingGroupConfiguration()
        {
            return couplingGroupConfiguration;
        }

        public IEnumerable<IScriptingDriveConfigurationDriveUnit> GetDriveUnits()
        {
            return linkConfiguration.GetDriveUnits();
        }

        public IEnumerable<IScriptingDriveConfigurationLink> GetLinks()
        {
            return linkConfiguration.GetLinks();
        }

        /// <summary>
        /// Changes the user-defined flag of an existing link through the link helper; the link
        /// object is passed as given.
        /// </summary>
        public void SetUserDefined(IScriptingDriveConfigurationLink link, bool value)
        {
            linkConfiguration.SetUserDefined(link, value);
        }
    }
}
