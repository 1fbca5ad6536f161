/*
 * Wraps one wire between two drive configuration nodes for scripts. Source and destination are
 * supplied by the caller, while type, channels and the user-defined flag are read from the wire on
 * every access, not stored. Type and both channel numbers all come from the first interface
 * connection found on the wire, whose id string is mapped to a link kind.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration;
#pragma warning disable 1591

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    internal sealed class ScriptingDriveConfigurationLink : ScriptingObject, IScriptingDriveConfigurationLink
    {
        private readonly MadaWire wire;

        public ScriptingDriveConfigurationLink([NotNull] IContainer container, [NotNull] MadaWire wire,
            [NotNull] IScriptingDriveConfigurationNode source, [NotNull] IScriptingDriveConfigurationNode destination) :
            base(container, wire)
        {
            this.wire = wire;
            Source = source;
            Destination = destination;
        }

        public LinkType Type
        {
            // Recomputed on each access by scanning the wire's connections and mapping the first
            // connection id.
            get { return GetLinkType(GetFirstConnection()); }
        }

        public IScriptingDriveConfigurationNode Source { get; }

        public int SourceChannel
        {
            // Source and destination channels come from the same first connection, so a wire
            // holding several connections reports only that one's channels.
            get { return GetFirstConnection().SourceChannelIndex; }
        }

        public IScriptingDriveConfigurationNode Destination { get; }

        public int DestinationChannel
        {
            get { return GetFirstConnection().SinkChannelIndex; }
        }

        public bool IsUserDefined
        {
            get { return wire.IsUserDefined; }
        }

        public override string ToString()
        {
            // User-defined links get a trailing marker, e.g. "DU1[0] --ServoLink--> Servo[2]
            // **UserDefined**".
            if (IsUserDefined)
            {
                return string.Format("{0}[{1}] --{2}--> {3}[{4}] **UserDefined**", Source.Name,
                    SourceChannel, Type.ToString(), Destination.Name, DestinationChannel);
            }

            return string.Format("{0}[{1}] --{2}--> {3}[{4}]", Source.Name,
                SourceChannel, Type.ToString(), Destination.Name, DestinationChannel);
        }

        private static LinkType GetLinkType(IInterfaceConnection connection)
        {
            // The id is lowered with the invariant culture first, so "ServoLink" and "SERVOLINK"
            // both match "servolink".
            switch (connection.ConnectionId.ToLowerInvariant())
            {
                // Brake links are reported as servo links, so the two cannot be told apart by
                // Type.
                case "servolink":
                case "brakelink":
                    return LinkType.ServoLink;
                case "actualposition":
                case "actualvelocity":
                case "actualcommutation": // can be encoder or transformation
                    return LinkType.PositionLink;
                case "fastmeasuring":
                    return LinkType.FastMeasuringLink;
                case "supplylink":
                    return LinkType.SupplyLink;
                case "force":
                    return LinkType.ForceLink;
                case "resolvermotorlink":
                    return LinkType.ResolverMotorLink;
                // Unrecognised ids give LinkType.Unknown rather than throwing.
                default:
                    return LinkType.Unknown;
            }
        }

        /// <summary>
        /// Gets the first interface connection.
        /// </summary>
        /// <returns>Connection object.</returns>
        private IInterfaceConnection GetFirstConnection()
        {
            // Only connection objects implementing IInterfaceConnection count, in the wire's own
            // order; First throws InvalidOperationException when there is none, so Type, both
            // channels and ToString fail on such a wire.
            return wire.Connections
                .Select(c => c.ConnectionObject)
                .OfType<IInterfaceConnection>()
                .First();
        }
    }
}
