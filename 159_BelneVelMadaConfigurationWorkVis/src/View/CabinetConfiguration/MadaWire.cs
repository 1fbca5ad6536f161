/*
 * A diagram link that stands for one or more connections between connectors and derives its whole
 * look from them: stroke brush, dash pattern, end segment lengths, relink permission and tooltip
 * text. These rendering properties are computed on each read rather than stored, so the setters
 * that change the connections, the user-defined flag or the error list raise change notifications
 * for the dependent properties. At most one connection error is kept; an error makes the stroke
 * transparent and switches the tooltip to the error message. End segment lengths depend on the
 * component type at each end and on the connector's channel index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BelneVel.AtomsServices;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Connection between nodes
    /// </summary>
    /// <seealso cref="Northwoods.GoXam.Link" />
    public class MadaWire : Wire
    {
        /// <summary>
        /// Base end segment length for the From side and the KSP061sr table; the To side uses its
        /// own base of 5 for its fixed cases.
        /// </summary>
        private const int DefaultEndSegmentLength = 7;
        /// <summary>
        /// Null until Connections is first read, which then creates an empty list; the list-taking
        /// constructor may also store null here.
        /// </summary>
        private IList<Connection> connections;
        private LinkCurve curve;
        /// <summary>
        /// Last value computed by FromEndSegmentLength, kept so the Connections setter can pass it
        /// as the old value; -1 means it was never computed.
        /// </summary>
        private double endSegmentLength = -1;
        private LinkRouting routing;
        private double toEndSegmentLength = -1;

        /// <summary>
        ///     Default Constructor: Creates an Empty Wire
        /// </summary>
        public MadaWire()
        {
            // Create Default Curve
            Curve = LinkCurve.None;
            // The capacity is only a hint; AddError still keeps at most one entry.
            this.Errors = new List<ConnectionError>(3);
        }

        /// <summary>
        ///     Create a Wire based on a a list of Connections between Connectors
        /// </summary>
        /// <param name="connections">List of Connections</param>
        public MadaWire(IList<Connection> connections)
            : this()
        {
            // The list is stored as given, not copied, and no change notification is raised here.
            this.connections = connections;
        }

        /// <summary>
        ///     Description of the Connection
        /// </summary>
        public string ConnectionDescription
        {
            get
            {
                // With no connection a fixed text is returned; otherwise only the first connection
                // is described, e.g. [A]=>[B] for source display name A and sink display name B.
                if (this.Connections.Count <= 0)
                {
                    return "No connection";
                }

                var connection = this.Connections[0];
                return string.Format("[{0}]=>[{1}]", connection.Source.BaseObject.DisplayName,
                    connection.Sink.BaseObject.DisplayName);
            }
        }

        /// <summary>
        ///     List of Connections
        /// </summary>
        public IList<Connection> Connections
        {
            // Replaces null with an empty list on first read, so callers of this property never
            // see null.
            get { return connections ?? (connections = new List<Connection>()); }
            set
            {
                // For List<T>, Equals compares references, so assigning the same instance does
                // nothing, while a different list with the same items raises every notification
                // below.
                if (Equals(connections, value))
                {
                    return;
                }

                // The derived flags are captured before the swap so the notifications below can
                // carry their old and new values.
                var oldIsUserDefined = IsUserDefined;
                var oldIsRelinkable = IsRelinkable;
                var oldConnections = connections;
                connections = value;
                RaisePropertyChanged("Connections", oldConnections, connections);
                // IsUserDefined is derived from the connections, so when it flips, every property
                // that depends on it is announced again.
                if (oldIsUserDefined != IsUserDefined)
                {
                    RaisePropertyChanged("IsUserDefined", oldIsUserDefined, !oldIsUserDefined);
                    RaisePropertyChanged("StrokeDashArray", null, StrokeDashArray);
                    RaisePropertyChanged("PrimaryStroke", null, PrimaryStroke);
                    RaisePropertyChanged("PrimaryStrokeThickness", null, PrimaryStrokeThickness);
                    RaisePropertyChanged("BackgroundStroke", null, BackgroundStroke);
                    RaisePropertyChanged("BackgroundStrokeThickness", null, BackgroundStrokeThickness);
                }

                // The cached field still holds the previous result; reading FromEndSegmentLength
                // recomputes it from the new connections and overwrites the cache.
                RaisePropertyChanged("FromEndSegmentLength", endSegmentLength, FromEndSegmentLength);
                RaisePropertyChanged("ToEndSegmentLength", toEndSegmentLength, ToEndSegmentLength);
                RaisePropertyChanged("IsRelinkable", oldIsRelinkable, IsRelinkable);
                RaisePropertyChanged("Data", null, this);
            }
        }

        /// <summary>
        ///     Determines how this Wire will bend.
        /// </summary>
        public LinkCurve Curve
        {
            get { return curve; }
            set
            {
                if (curve != value)
                {
                    var oldCurve = curve;
                    curve = value;
                    RaisePropertyChanged("Curve", oldCurve, value);
                }
            }
        }

        /// <summary>
        ///     Returns the Distance between the Source Port and the Wire.
        /// </summary>
        /// <returns>The Distance</returns>
        public override double FromEndSegmentLength
        {
            get
            {
                // Recomputed on every read; the cache only serves as the old value in the
                // Connections setter.
                this.endSegmentLength = ComputeFromEndSegmentLength();
                return this.endSegmentLength;
            }
        }

        /// <summary>
        ///     Returns true if this Wire has any connection errors.
        /// </summary>
        public override bool HasErrors
        {
            get { return this.Errors.Count > 0; }
        }

        /// <summary>Returns true if all connections are user defined</summary>
        public override bool IsUserDefined
        {
            get
            {
                // All returns true for an empty list, so a wire without connections counts as user
                // defined.
                return this.Connections.All(c => c.IsUserDefined);
            }

            set
            {
                // Writes the flag through to every connection; with no connections nothing changes
                // and the getter stays true.
                foreach (var connection in Connections)
                {
                    connection.IsUserDefined = value;
                }

                // Raised because the dash array, the brushes and IsRelinkable are all derived from
                // this flag.
                RaiseAllPropertyChangedEvents();
            }
        }

        /// <summary>
        ///     Returns true if this Wire has any connection warnings.
        /// </summary>
        public override bool IsWarning
        {
            // True when at least one error has warning severity.
            get { return Errors.Any(error => error.Severity == ConnectionErrorSeverity.Warning); }
        }

        /// <summary>
        ///     Returns true if the default connections are overwritten by user defined ones
        /// </summary>
        public override bool IsRelinkable
        {
            // True only when no connection is user defined, so an empty wire is both relinkable
            // and user defined.
            get { return !Connections.Any(c => c.IsUserDefined); }
        }

        /// <summary>
        ///     The Stroke (Brush to draw the Wire) used for this Wire content.
        /// </summary>
        public override Brush PrimaryStroke
        {
            get
            {
                // An error hides the wire's stroke whatever its connections are.
                if (HasErrors)
                {
                    return Brushes.Transparent;
                }

                // An empty wire falls back to the default brush.
                if (Connections == null || Connections.Count < 1)
                {
                    return BrushResources["DefaultConnectionBrush"] as Brush;
                }

                // Only the first connection's type picks the brush; for example BrakeLink shares
                // the servo link brush and ActualCommutation shares the actual position brush.
                switch (Connections[0].ConnectionObject.ConnectionId)
                {
                    case "FastMeasuring":
                        return BrushResources["FastMeasuringConnectionBrush"] as Brush;
                    case "Force":
                        return BrushResources["ForceSensorConnectionBrush"] as Brush;
                    case "ServoLink":
                    case "BrakeLink":
                        return BrushResources["ServoLinkConnectionBrush"] as Brush;
                    case "ActualCommutation":
                    case "ActualPosition":
                        return BrushResources["ActualPositionConnectionBrush"] as Brush;
                    case "ResolverMotorLink":
                        return BrushResources["ResolverMotorLinkConnectionBrush"] as Brush;
                    case "SupplyLink":
                        return BrushResources["SupplyLinkConnectionBrush"] as Brush;
                    default:
                        // Unknown types are coloured by count: 1 to 4 connections each get their
                        // own brush, and five or more share the multi-connection brush.
                        switch (Connections.Count)
                        {
                            case 1:
                                return BrushResources["DefaultConnectionBrush"] as Brush;
                            case 2:
                                return BrushResources["DoubleConnectionBrush"] as Brush;
                            case 3:
                                return BrushResources["TrippleConnectionBrush"] as Brush;
                            case 4:
                                return BrushResources["QuadConnectionBrush"] as Brush;
                            default:
                                return BrushResources["MultiConnectionBrush"] as Brush;
                        }

                }
            }
        }

        /// <summary>
        ///     Determines how this Wire is routed.
        /// </summary>
        public LinkRouting Routing
        {
            get { return routing; }
            set
            {
                if (routing != value)
                {
                    var oldRouting = routing;
                    routing = value;
                    RaisePropertyChanged("Routing", oldRouting, value);
                }
            }
        }

        /// <summary>
        ///     Dash array defining how to draw the Stroke.
        /// </summary>
        public override DoubleCollection StrokeDashArray
        {
            get
            {
                // Built on every read; a user-defined wire gets an empty collection, which draws a
                // solid line, and any other wire gets a 2-on 4-off dash.
                var dashArray = new DoubleCollection
                                    {
                                        2,
                                        4
                                    };
                if (IsUserDefined)
                {
                    return new DoubleCollection();
                }
                return dashArray;
            }
        }

        /// <summary>
        ///     Returns the Distance between the Wire and the Destination Port.
        /// </summary>
        /// <returns>The Distance</returns>
        public override double ToEndSegmentLength
        {
            get
            {
                // Like the From side, recomputed on each read and cached for the Connections
                // setter.
                this.toEndSegmentLength = ComputeToEndSegmentLength();
                return this.toEndSegmentLength;
            }
        }

        /// <summary>
        ///     Returns Data needed to create ToolTip, if Wire causes any Connection Errors they are returned otherwise
        ///     a description is provided.
        /// </summary>
        public override IList<string> ToolTipData
        {
            get
            {
                if (HasErrors)
                {
                    // While an error is present only the error messages are shown, not the
                    // connection list.
                    return Errors.Select(x => x.Message.Message).ToList();
                }

                // One line per connection, e.g. Signal: A =(ServoLink)=> B; a missing endpoint
                // name formats as an empty string.
                var connectionsString = new List<string>();
                foreach (var connection in Connections)
                {
                    var sourceName = GetNodeName(connection.Source);
                    var sinkName = GetNodeName(connection.Sink);

                    connectionsString.Add(string.Format("Signal: {0} =({1})=> {2}",
                        sourceName,
                        connection.ConnectionObject.ConnectionId,
                        sinkName));
                }

                return connectionsString;
            }
        }

        /// <summary>
        /// Set once in the constructor; only AddError and ClearErrors change its content.
        /// </summary>
        private IList<ConnectionError> Errors { get; set; }

        /// <summary>
        ///     Adds the error.
        /// </summary>
        /// <param name="message">The message.</param>
        public void AddError(ConnectionError message)
        {
            // Only the first error is kept and later ones are dropped whatever their severity, so
            // IsWarning reflects just that first error.
            if (HasErrors)
            {
                return;
            }

            Errors.Add(message);
            RaiseAllPropertyChangedEvents();
        }

        /// <summary>
        ///     Clears the errors.
        /// </summary>
        public void ClearErrors()
        {
            // No notification is raised when there was nothing to clear.
            if (!HasErrors)
            {
                return;
            }

            Errors.Clear();
            RaiseAllPropertyChangedEvents();
        }

        /// <summary>
        /// Lengths for the KSP061sr channels, symmetric around the middle: channels 0 and 5 give
        /// 7+13=20, 1 and 4 give 30, 2 and 3 give 40, and any other index gives 50.
        /// </summary>
        private static double ComputeKspSrEndSegmentLength(Connector connector)
        {
            switch (connector.ChannelIndex)
            {
                case 0:
                    return DefaultEndSegmentLength + 13;
                case 1:
                    return DefaultEndSegmentLength + 23;
                case 2:
                    return DefaultEndSegmentLength + 33;
                case 3:
                    return DefaultEndSegmentLength + 33;
                case 4:
                    return DefaultEndSegmentLength + 23;
                case 5:
                    return DefaultEndSegmentLength + 13;
                default:
                    return DefaultEndSegmentLength + 43;
            }
        }

        private double ComputeFromEndSegmentLength()
        {
            if (this.Connections == null)
            {
                return DefaultEndSegmentLength;
            }

            // Only the first connection decides the length; an empty wire gets the default of 7.
            var connection = this.Connections.FirstOrDefault();
            if (connection == null)
            {
                return DefaultEndSegmentLength;
            }

            // Component types are checked in order CIB variants, KSP061sr, RDC, external resolver,
            // and every one but KSP061sr keeps the default; the CIB and KSP061sr comparisons are
            // case-sensitive, the resolver one is not.
            if (connection.Source != null && connection.Source.BaseObject != null)
            {
                var componentObject = connection.Source.BaseObject as IControllerComponent;
                if (componentObject != null)
                {
                    if (componentObject.ComponentType.Equals("CIB") ||
                        componentObject.ComponentType.Equals("CIBsr"))
                    {
                        return DefaultEndSegmentLength;
                    }

                    if (componentObject.ComponentType.Equals("KSP061sr"))
                    {
                        return ComputeKspSrEndSegmentLength(connection.Source);
                    }

                    if (ControllerComponentTypes.IsRdcOrMicroRdc(componentObject))
                    {
                        return DefaultEndSegmentLength;
                    }

                    if (componentObject.ComponentType.Equals("ExternalResolver", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return DefaultEndSegmentLength;
                    }
                }
            }

            // Sources that are not controller components, and other component types, fall through
            // to the channel-based length.
            if (connection.Source == null)
            {
                return DefaultEndSegmentLength;
            }

            // in case of a motor link to a channel connection we want to give every channel a different direction
            var channelIndex = connection.Source.ChannelIndex + 1;
            // The channel index is offset by one, e.g. channel 0 gives 7+10=17 and channel 2 gives
            // 7+30=37, so each channel gets a different length.
            return DefaultEndSegmentLength + (channelIndex * 10);
        }

        /// <summary>
        /// Mirrors ComputeFromEndSegmentLength for the sink end, with a base of 5 instead of 7 for
        /// the fixed cases, while the KSP061sr branch still uses the shared table based on 7.
        /// </summary>
        private double ComputeToEndSegmentLength()
        {
            if (this.Connections == null)
            {
                return 5;
            }

            var connection = this.Connections.FirstOrDefault();
            if (connection == null)
            {
                return 5;
            }

            // Unlike the From side, a missing sink is handled before the component checks.
            if (connection.Sink == null)
            {
                return 5;
            }

            if (connection.Sink.BaseObject != null)
            {
                var componentObject = connection.Sink.BaseObject as IControllerComponent;
                if (componentObject != null)
                {
                    if (componentObject.ComponentType.Equals("CIB") ||
                        componentObject.ComponentType.Equals("CIBsr"))
                    {
                        return 5;
                    }

                    if (componentObject.ComponentType.Equals("KSP061sr"))
                    {
                        return ComputeKspSrEndSegmentLength(connection.Sink);
                    }

                    if (ControllerComponentTypes.IsRdcOrMicroRdc(componentObject))
                    {
                        return 5;
                    }

                    if (componentObject.ComponentType.Equals("ExternalResolver", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return 5;
                    }
                }
            }

            // in case of a motor link to a channel connection we want to give every channel a different direction
            var channelIndex = connection.Sink.ChannelIndex + 1;
            // For example, sink channel 1 gives 5+20=25.
            return 5 + (channelIndex * 10);
        }

        /// <summary>
        /// Prefers the kinematic identifier of the connector's object and falls back to its display
        /// name; returns null when the connector or its object is missing.
        /// </summary>
        private string GetNodeName(Connector connector)
        {
            if (connector == null || connector.BaseObject == null)
            {
                return null;
            }

            var componentObject = connector.BaseObject as IKinematicNode;
            if (componentObject != null)
            {
                var identifier = componentObject.GetIdentifier();
                if (identifier != null)
                {
                    return identifier;
                }
            }

            return connector.BaseObject.DisplayName;
        }
    }
}
