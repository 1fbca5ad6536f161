/*
 * Adds typed links between nodes of the cabinet configuration view model and returns a scripting
 * wrapper for each new link. Each name-based overload resolves its names with GetNode and hands
 * off to the wrapper-based overload. That overload casts the wrappers to
 * IScriptingDriveConfigurationNodeInternal to reach the underlying nodes, calls DriveModel.Connect
 * with port strings shaped as kind, Source or Sink, and channel, and then calls Update. It then
 * finds the new link with GetLink by type and by the source and destination names. SetUserDefined
 * changes a flag on an existing wire and refreshes only when the flag really changes.
 */
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    ///     Scripting class to change the modeled connections between nodes.
    /// </summary>
    internal class LinkConfiguration : DriveConfigurationBase
    {
        #region Constructors

        /// <summary>
        ///     Creates a new instance of the <see cref="LinkConfiguration"/> class.
        /// </summary>
        /// <param name="driveModel">The model for the configuration of the drive.</param>
        /// <param name="container">Dependency Injection container</param>
        /// <param name="deviceController">The device controller to use.</param>
        public LinkConfiguration(
            CabinetConfigurationViewModel driveModel, 
            IContainer container, 
            IDeviceController deviceController
            ) : base(driveModel, container, deviceController)
        {
        }
        #endregion

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateFastMeasuringLink(IScriptingDriveConfigurationDriveUnit conveyor, IScriptingDriveConfigurationComponent cib, int fastMeasuringChannel)
        {
            // The cast throws InvalidCastException for a wrapper that does not implement the
            // internal interface, and reading OriginalNode throws NullReferenceException for a
            // null wrapper; both happen before Connect, so the model is not touched.
            var source = ((IScriptingDriveConfigurationNodeInternal)cib).OriginalNode;
            // The channel picks the source port on the component, so channel 2 gives
            // "FastMeasuring/Source/2"; the conveyor side always uses sink channel 0.
            var sourcePort = $"FastMeasuring/Source/{fastMeasuringChannel}";

            var destination = ((IScriptingDriveConfigurationNodeInternal)conveyor).OriginalNode;
            const string destinationPort = "FastMeasuring/Sink/0";
            // Connect must come before the lookup, because GetLink rebuilds its wrappers from
            // DriveModel.AllLinks on every call and only finds wires that already exist.
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            // GetLink uses FirstOrDefault, so this returns null when no fast measuring link from
            // the component to the conveyor is found. Its name match is case-sensitive, unlike the
            // case-insensitive match in GetNode.
            return this.GetLink(cib.Name, conveyor.Name, LinkType.FastMeasuringLink);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateFastMeasuringLink(string conveyor, string cib, int fastMeasuringChannel)
        {
            // Both names are resolved before the call. A missing name makes GetNode throw
            // KeyNotFoundException, and a null name makes it throw ArgumentNullException, so no
            // link is created in either case.
            return this.CreateFastMeasuringLink(this.GetNode<IScriptingDriveConfigurationDriveUnit>(conveyor), this.GetNode<IScriptingDriveConfigurationComponent>(cib), fastMeasuringChannel);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateForceLink(string driveUnit, string sensorDigitalConverter, int sensorChannel)
        {
            return this.CreateForceLink(this.GetNode<IScriptingDriveConfigurationDriveUnit>(driveUnit), this.GetNode<IScriptingDriveConfigurationComponent>(sensorDigitalConverter), sensorChannel);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateForceLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent sensorDigitalConverter, int sensorChannel)
        {
            var source = ((IScriptingDriveConfigurationNodeInternal)driveUnit).OriginalNode;
            // The direction is the reverse of the other sensor links: the drive unit is the source
            // but uses a sink port, and the converter is the destination on a source port chosen
            // by the channel. For example, channel 1 gives "Force/Source/1".
            const string sourcePort = "Force/Sink/0";

            var destination = ((IScriptingDriveConfigurationNodeInternal)sensorDigitalConverter).OriginalNode;
            var destinationPort = $"Force/Source/{sensorChannel}";
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            // The lookup asks for a force link between the drive unit and
            // the converter.
            return this.GetLink(driveUnit.Name, sensorDigitalConverter.Name, LinkType.ForceLink);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreatePositionLink(string driveUnit, string resolver,
            int resolverChannel)
        {
            // The same name lookup and exceptions apply as in the other name overloads; the drive
            // unit must match a drive unit wrapper and the resolver a component wrapper.
            return this.CreatePositionLink(this.GetNode<IScriptingDriveConfigurationDriveUnit>(driveUnit),
                this.GetNode<IScriptingDriveConfigurationComponent>(resolver), resolverChannel);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreatePositionLink(IScriptingDriveConfigurationDriveUnit driveUnit,
            IScriptingDriveConfigurationComponent resolver, int resolverChannel)
        {
            var source = ((IScriptingDriveConfigurationNodeInternal)driveUnit).OriginalNode;
            const string sourcePort = "Resolver/Source/0";

            var destination = ((IScriptingDriveConfigurationNodeInternal)resolver).OriginalNode;
            // The channel picks the resolver input, so channel 3 gives "Resolver/Sink/3", while
            // the drive unit always sends from source 0.
            var destinationPort = $"Resolver/Sink/{resolverChannel}";
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            return this.GetLink(driveUnit.Name, resolver.Name, LinkType.PositionLink);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreatePositionLinkForPositionTracker(string positionTracker, string resolver, int resolverChannel)
        {
            // Both names are resolved as components, because here a position tracker takes the
            // place of a drive unit.
            return this.CreatePositionLinkForPositionTracker(this.GetNode<IScriptingDriveConfigurationComponent>(positionTracker), this.GetNode<IScriptingDriveConfigurationComponent>(resolver), resolverChannel);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreatePositionLinkForPositionTracker(
            IScriptingDriveConfigurationComponent positionTracker, IScriptingDriveConfigurationComponent resolver, int resolverChannel)
        {
            // This uses the same ports and link type as CreatePositionLink, with a position
            // tracker component as the source instead of a drive unit.
            var source = ((IScriptingDriveConfigurationNodeInternal)positionTracker).OriginalNode;
            const string sourcePort = "Resolver/Source/0";
            
            var destination = ((IScriptingDriveConfigurationNodeInternal)resolver).OriginalNode;
            var destinationPort = $"Resolver/Sink/{resolverChannel}";
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            return this.GetLink(positionTracker.Name, resolver.Name, LinkType.PositionLink);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateResolverMotorLink(string driveUnit, string positionTracker)
        {
            return this.CreateResolverMotorLink(this.GetNode<IScriptingDriveConfigurationDriveUnit>(driveUnit), this.GetNode<IScriptingDriveConfigurationComponent>(positionTracker));
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateResolverMotorLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent positionTracker)
        {
            var source = ((IScriptingDriveConfigurationNodeInternal)driveUnit).OriginalNode;
            // Both ends use fixed channel 0, so this overload takes no channel argument.
            const string sourcePort = "ResolverMotorLink/Source/0";
            
            var destination = ((IScriptingDriveConfigurationNodeInternal)positionTracker).OriginalNode;
            const string destinationPort = "ResolverMotorLink/Sink/0";
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            return this.GetLink(driveUnit.Name, positionTracker.Name, LinkType.ResolverMotorLink);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateServoLink(string driveUnit, string servo, int servoChannel)
        {
            // The servo name is resolved as a component and the drive unit name as a drive unit,
            // in the same order as the parameters.
            return this.CreateServoLink(this.GetNode<IScriptingDriveConfigurationDriveUnit>(driveUnit), this.GetNode<IScriptingDriveConfigurationComponent>(servo), servoChannel);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateServoLink(IScriptingDriveConfigurationDriveUnit driveUnit, IScriptingDriveConfigurationComponent servo, int servoChannel)
        {
            // The servo is the source here even though it is the second parameter, and the lookup
            // below uses the servo name first to match.
            var source = ((IScriptingDriveConfigurationNodeInternal)servo).OriginalNode;
            var sourcePort = $"ServoBrake/Source/{servoChannel}";

            var destination = ((IScriptingDriveConfigurationNodeInternal)driveUnit).OriginalNode;
            const string destinationPort = "ServoBrake/Sink/0";
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            return this.GetLink(servo.Name, driveUnit.Name, LinkType.ServoLink);
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateSupplyLink(string supplyOrServo, string servo)
        {
            // Both ends are resolved as components, so a drive unit name here makes GetNode throw
            // KeyNotFoundException.
            return this.CreateSupplyLink(this.GetNode<IScriptingDriveConfigurationComponent>(supplyOrServo), this.GetNode<IScriptingDriveConfigurationComponent>(servo));
        }

        /// <inheritdoc/>
        public IScriptingDriveConfigurationLink CreateSupplyLink(IScriptingDriveConfigurationComponent supplyOrServo, IScriptingDriveConfigurationComponent servo)
        {
            // The supply or servo is the source and the servo is the destination, both on fixed
            // port 0.
            var source = ((IScriptingDriveConfigurationNodeInternal)supplyOrServo).OriginalNode;
            const string sourcePort = "SupplyLink/Source/0";

            var destination = ((IScriptingDriveConfigurationNodeInternal)servo).OriginalNode;
            const string destinationPort = "SupplyLink/Sink/0";
            this.DriveModel.Connect(source, sourcePort, destination, destinationPort);
            this.Update();

            return this.GetLink(supplyOrServo.Name, servo.Name, LinkType.SupplyLink);
        }

        /// <inheritdoc/>
        public void SetUserDefined(IScriptingDriveConfigurationLink link, bool value)
        {
            // This reaches the wire that the scripting link wraps, so the flag is set on the model
            // object itself.
            var originalLink = link.GetOriginalObject<MadaWire>();
            // If the flag already has the requested value, the method returns early and skips the
            // view refresh.
            if (originalLink.IsUserDefined == value)
            {
                return;
            }

            originalLink.IsUserDefined = value;
            
            // The refresh runs only after a real change of the flag.
            this.Update();
        }
    }
}
