/*
 * Wraps a dynamic transformation, stored as a base64-encoded protobuf description, so that its
 * variables can be listed, read from and written to the transformation frames of a kinematic
 * machine. The parsed description, the variable wrappers, the MADA services and the machine's
 * proxies are each built on first access and then cached. Reading converts each proxy's current
 * frames into evaluated transformations and asks DynamicTransformationCalculator which variable
 * values they match. Writing merges the new value with the known or default values, collects
 * matching parameter sets, evaluates the description and writes the resulting frames back onto the
 * proxies by position.
 */
using JetBrains.Annotations;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AFApplicationCore;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Frame = BelneVel.Atoms.Kinematic.Frame;

namespace BelneVel.MadaConfiguration.Helpers
{
    using Model = Landalia.MachineConfig.Model;
    internal class DynamicTransformationHandler : IDynamicTransformation
    {
        /// <summary>
        /// Base64 text; it is decoded and parsed only when DynamicTransformationDescription is
        /// first read.
        /// </summary>
        private readonly string dynamicTransformationBlob;
        /// <summary>
        /// Caches for the lazy properties below; each stays null until its property is first read,
        /// and is then reused for the lifetime of the handler.
        /// </summary>
        private DynamicTransformationDescription lazyDynamicTransformationDescription;
        private IDynamicTransformationVariable[] lazyVariables;
        private IMadaServices lazyMadaServices;
        private IExternalTransformationProxy[] lazyMachineTransformations;
        /// <summary>
        /// Set by Dispose(bool) so that proxies are released at most once.
        /// </summary>
        private bool disposed;

        public DynamicTransformationHandler( string dynamicTransformationBlob, IKinematicMachine machine )
        {
            this.dynamicTransformationBlob = dynamicTransformationBlob;
            // Used to resolve the MADA services for the machine's controller and to find the end
            // nodes that get proxies.
            Machine = machine;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Finalization is suppressed even though the class declares no finalizer; a derived
            // class may add one.
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <inheritdoc />
        public IDynamicTransformationVariable[] Variables => lazyVariables ?? ( lazyVariables = CreateVariables() );

        /// <inheritdoc />
        public IDictionary<string, double?> GetVariableValues()
        {
            // Reads from the handler's own end-node proxies, which are created on the first call
            // and then reused.
            return GetVariableValues( MachineTransformations );
        }

        /// <inheritdoc />
        public IDictionary<string, double?> GetVariableValues( IExternalTransformationProxy[] transformations )
        {
            // retrieve not available variables with null first
            Dictionary<string, double?> variablesWithValues = Variables.ToDictionary( v => v.Name, _ => default( double? ) );

            // 
            // Update the values with the known ones
            //
            IDictionary<string, DynamicTransformationVariableValue> knownVariables = DynamicTransformationCalculator.GetUsedVariables(DynamicTransformationDescription,
                transformations.Select( e => Convert( e ) ) );
            // A null result from the calculator leaves every variable at null, meaning its value
            // could not be recognised from the frames.
            if( knownVariables != null )
            {
                foreach( KeyValuePair<string, DynamicTransformationVariableValue> pair in knownVariables )
                {
                    // The indexer overwrites declared names, and it also adds any name reported by
                    // the calculator that the description does not declare.
                    variablesWithValues[pair.Key] = pair.Value.Value;
                }
            }
            return variablesWithValues;
        }

        /// <inheritdoc />
        public void SetVariableValue( string variableName, double value )
        {
            // Writes onto the handler's own end-node proxies, which get this event-raising wrapper
            // behaviour from EndNodeTransformationProxy.
            SetVariableValue( variableName, value, MachineTransformations );
        }

        /// <inheritdoc />
        public void SetVariableValue( string variableName, double value, IExternalTransformationProxy[] transformations )
        {
            // Starting from the known or default values ensures that every other variable keeps
            // its current setting while only the named one changes; an undeclared name is simply
            // added as a new key.
            IDictionary<string, double> variableValues = GetVariableValuesOrDefaultValue( transformations );
            variableValues[variableName] = value;

            // The parameter sets of the declared values matching the new combination are passed to
            // the evaluation alongside the plain values.
            Dictionary<string, Dictionary<string, double>> variableParameters = GetVariableParameters( variableValues );

            // compute the new transformation for given variable value and all parameters
            EvaluatedDynamicTransformationDescription evaluatedDynamicTransformationDescription = DynamicTransformationCalculator.Evaluate(
                DynamicTransformationDescription, variableValues, variableParameters );

            // set the transformations onto the proxies
            for( int i = 0; i < transformations.Length; i++ )
            {
                // Evaluated transformations are paired with proxies by index, so this relies on
                // the evaluation producing at least one transformation per proxy, in the same
                // order as the proxies.
                SetTransformation( evaluatedDynamicTransformationDescription.Transformations[i], transformations[i] );
            }
        }

        /// <summary>
        /// For each value, finds the declared variable by case-insensitive name and the declared
        /// value within 1e-8 of it, then stores that value's parameters under the declared name
        /// plus "Parameters". For example, a variable "Angle" set to 45.0 with a declared value
        /// 45.0 yields the key "AngleParameters". Values matching no declared value add no entry.
        /// </summary>
        private Dictionary<string, Dictionary<string, double>> GetVariableParameters( IDictionary<string, double> variables )
        {
            Dictionary<string, Dictionary<string, double>> variablesParameters = new Dictionary<string, Dictionary<string, double>>();

            // find variables and check if parameters are available
            foreach( KeyValuePair<string, double> variable in variables )
            {
                // check for variable
                IDynamicTransformationVariable transVariable = Variables.FirstOrDefault( v => v.Name.Equals( variable.Key, StringComparison.InvariantCultureIgnoreCase ) );
                // Values are compared with a tolerance rather than with ==, so that 44.999999999
                // still selects the declared value 45.0.
                IDynamicTransformationVariableValue transVariableValue = transVariable
                    ?.Values
                    .FirstOrDefault( v => Math.Abs( v.Value - variable.Value ) < 0.00000001 );
                if( transVariableValue != null )
                {
                    variablesParameters.Add( transVariable.Name + "Parameters",
                        transVariableValue.Parameters.ToDictionary( m => m.Key, m => m.Value ) );
                }
            }

            return variablesParameters;
        }

        /// <inheritdoc />
        public IKinematicMachine Machine { get; }

        /// <summary>
        /// Parsed once; a malformed blob makes the first access throw, and every later access then
        /// retries, because nothing was cached.
        /// </summary>
        private DynamicTransformationDescription DynamicTransformationDescription => lazyDynamicTransformationDescription ?? ( lazyDynamicTransformationDescription = Parse() );

        /// <summary>
        /// The factory is fetched from the application's essential services and asked for the
        /// services that belong to the machine's controller.
        /// </summary>
        private IMadaServices MadaServices => lazyMadaServices ?? ( lazyMadaServices = TheApplication.GetEssentialService<IMadaServicesFactory>().GetMadaServices( Machine.Controller ) );

        /// <summary>
        /// Building the proxies subscribes them to geometric-state events, which is why Dispose
        /// must release them.
        /// </summary>
        private IExternalTransformationProxy[] MachineTransformations => lazyMachineTransformations ?? ( lazyMachineTransformations = CreateCurrentMachineTransformationProxies() );

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing">
        ///   <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected virtual void Dispose( bool disposing )
        {
            // Only the first call made with disposing true releases proxies; the flag is set in
            // every case, so a prior call with false prevents any later release.
            if( !disposed && disposing )
            {
                // Proxies exist only if MachineTransformations was read; arrays passed in by
                // callers are not disposed here.
                if( lazyMachineTransformations != null )
                {
                    // release all taken proxies
                    foreach( IDisposable damnedProxy in lazyMachineTransformations.OfType<IDisposable>() )
                    {
                        damnedProxy.Dispose();
                    }
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Gives one proxy per end node: a single-transformation machine uses only its default end
        /// node, while a multi-transformation machine gets a proxy for each node that GetEndNodes
        /// returns.
        /// </summary>
        private IExternalTransformationProxy[] CreateCurrentMachineTransformationProxies()
        {
            IList<IKinematicNode> endNodes;
            if( !Machine.IsMultiTrafoKinematic() )
            {
                endNodes = new List<IKinematicNode> { Machine.GetDefaultEndnode() };
            }
            else
            {
                endNodes = Machine.GetEndNodes();
            }
            return endNodes
                .Select( e => new EndNodeTransformationProxy( e, MadaServices ) )
                .ToArray();
        }

        /// <summary>
        /// Each frame is written only when the proxy currently reports one of that kind, so absent
        /// axes, flange or pin are never created. Axes positions 0, 1 and 2 map to RootAxis1,
        /// Axis1Axis2 and Axis2Axis3.
        /// </summary>
        private void SetTransformation( EvaluatedDynamicTransformation evaluatedTransformation, IExternalTransformationProxy transformation )
        {
            if( transformation.GetRootAxis1() != null )
            {
                transformation.SetRootAxis1( Convert( evaluatedTransformation.Axes[0] ) );
            }
            if( transformation.GetAxis1Axis2() != null )
            {
                transformation.SetAxis1Axis2( Convert( evaluatedTransformation.Axes[1] ) );
            }
            if( transformation.GetAxis2Axis3() != null )
            {
                transformation.SetAxis2Axis3( Convert( evaluatedTransformation.Axes[2] ) );
            }
            if( transformation.GetFlange() != null )
            {
                transformation.SetFlange( Convert( evaluatedTransformation.Flange ) );
            }
            if( transformation.GetMeasurementPin() != null )
            {
                transformation.SetMeasurementPin( Convert( evaluatedTransformation.MeasurementPin ) );
            }
        }

        /// <summary>
        /// Produces the calculator's view of one proxy: the axis frames in proxy order, plus flange
        /// and measurement pin, which stay null when the proxy has none.
        /// </summary>
        private EvaluatedDynamicTransformation Convert( IExternalTransformationProxy externalTransformationProxy )
        {
            EvaluatedDynamicTransformation evaluatedDynamicTransformation = new EvaluatedDynamicTransformation();

            foreach( Frame frame in externalTransformationProxy.Axes() )
            {
                evaluatedDynamicTransformation.Axes.Add( Convert( frame ) );
            }

            evaluatedDynamicTransformation.Flange = Convert( externalTransformationProxy.GetFlange() );
            evaluatedDynamicTransformation.MeasurementPin = Convert( externalTransformationProxy.GetMeasurementPin() );

            return evaluatedDynamicTransformation;
        }

        /// <summary>
        /// Copies the six components X, Y, Z, A, B and C one to one into the kinematic frame.
        /// </summary>
        private Frame Convert( Model.Frame frame )
        {
            return new Frame( frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C );
        }

        private Model.Frame Convert( Frame? frame )
        {
            // A missing frame remains null instead of becoming a zero frame, which lets the
            // calculator tell the two cases apart.
            if( frame == null ) return null;
            return new Model.Frame
                   {
                       X = frame.Value.X,
                       Y = frame.Value.Y,
                       Z = frame.Value.Z,
                       A = frame.Value.A,
                       B = frame.Value.B,
                       C = frame.Value.C,
                   };
        }

        /// <summary>
        /// An invalid base64 string throws from FromBase64 before protobuf parsing begins.
        /// </summary>
        private DynamicTransformationDescription Parse()
        {
            return DynamicTransformationDescription.Parser.ParseFrom(
                Google.Protobuf.ByteString.FromBase64(dynamicTransformationBlob ) );
        }

        private IDynamicTransformationVariable[] CreateVariables()
        {
            // Wrappers are created once and cached in Variables, so the same instances are
            // returned on every call.
            return DynamicTransformationDescription.Variables.Select( v => new VariableWrapper( v ) ).ToArray();
        }

        /// <summary>
        /// Unlike GetVariableValues, unrecognised variables fall back to their first declared value
        /// rather than null, because evaluation needs a number for each of them.
        /// </summary>
        private IDictionary<string, double> GetVariableValuesOrDefaultValue( IExternalTransformationProxy[] transformations )
        {
            // retrieve all variables with their first value as default first
            Dictionary<string, double> variablesWithValues = Variables.ToDictionary( variable => variable.Name, variable => variable.Values[0].Value );

            IDictionary<string, DynamicTransformationVariableValue> knownVariables = DynamicTransformationCalculator.GetUsedVariables( DynamicTransformationDescription, transformations.Select( e => Convert( e ) ) );
            if( knownVariables != null )
            {
                foreach( KeyValuePair<string, DynamicTransformationVariableValue> pair in knownVariables )
                {
                    variablesWithValues[pair.Key] = pair.Value.Value;
                }
            }
            return variablesWithValues;
        }

        /// <summary>
        /// Presents a protobuf variable through IDynamicTransformationVariable, with a localized
        /// display name and wrapped values.
        /// </summary>
        private class VariableWrapper : IDynamicTransformationVariable
        {
            public VariableWrapper( [ NotNull ] Model.DynamicTransformationVariable original )
            {
                Name = original.Name;
                // The variable name doubles as the resource key; when no resource exists, the raw
                // name is shown instead.
                DisplayName = Resources.ResourceManager.GetString( Name ) ?? Name;
                // Each value keeps a reference back to this wrapper as its Owner.
                Values = original.Values.Select( v => new VariableValueWrapper( this, v ) ).ToList();
            }

            /// <inheritdoc />
            public string Name { get; }

            /// <inheritdoc />
            public string DisplayName { get; }

            /// <inheritdoc />
            public IReadOnlyList<IDynamicTransformationVariableValue> Values { get; }

            /// <inheritdoc />
            public override string ToString()
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Presents one declared value of a variable, together with its localized label and a copy
        /// of its parameter map.
        /// </summary>
        private class VariableValueWrapper : IDynamicTransformationVariableValue
        {
            public VariableValueWrapper( [ NotNull ] VariableWrapper owner, [ NotNull ] Model.DynamicTransformationVariableValue value )
            {
                // The check happens first, because value is dereferenced immediately after it in
                // the initializers below.
                if( value == null ) throw new ArgumentNullException( nameof( value ) );

                Owner = owner ?? throw new ArgumentNullException( nameof( owner ) );
                // The stored display name is used as a resource key, with the raw text as the
                // fallback.
                DisplayName = Resources.ResourceManager.GetString( value.DisplayName ) ?? value.DisplayName;
                Value = value.Value;
                // Copying into a new Dictionary detaches the parameters from the protobuf map.
                Parameters = value.Parameters.ToDictionary( p => p.Key, p => p.Value );
            }

            /// <inheritdoc />
            public IDynamicTransformationVariable Owner { get; }

            /// <inheritdoc />
            public string DisplayName { get; }

            /// <inheritdoc />
            public double Value { get; }

            /// <inheritdoc />
            public Dictionary<string, double> Parameters { get; }

            /// <inheritdoc />
            public override string ToString()
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Exposes the frames of one end node's kinematic chain as a transformation proxy, and
        /// raises Changed whenever any observed offset changes.
        /// </summary>
        private class EndNodeTransformationProxy : IExternalTransformationProxy
        {
            private readonly List<IGeometricState> nodeStates;
            private readonly IGeometricFrame flange;
            private readonly IGeometricTcp measurementPin;
            private bool disposed;

            public EndNodeTransformationProxy( IKinematicNode endNode, IMadaServices madaServices )
            {
                // Combines the transformation name with the node identifier into a label of the
                // form "Name (Id)".
                Identifier = endNode.GetTransformationName()+" ("+endNode.GetIdentifier()+")";
                nodeStates = new List<IGeometricState>();

                // The order returned here defines the index mapping: the first state serves
                // RootAxis1, the second Axis1Axis2, and the third Axis2Axis3.
                foreach( IKinematicNode previousNode in endNode.GetPreviousNodesAndSelf() )
                {
                    IGeometricState state = madaServices.GetKinematicNodeService( previousNode ).GetDefaultState();
                    nodeStates.Add( state );
                    // Each subscription is removed again in Dispose(bool).
                    state.PropertyChanged += OnPropertyChanged;
                }

                IKinematicNodeService endNodeService = madaServices.GetKinematicNodeService( endNode );

                // Looked up by the fixed name "Flange Base"; null when the node has no such frame,
                // and then the flange is reported as absent.
                flange = endNodeService.GetBaseGeometricFrame( "Flange Base" );
                if( flange != null )
                {
                    flange.PropertyChanged += OnPropertyChanged;
                }
                measurementPin = endNodeService.GetMeasurementPinTcp();
                if( measurementPin != null )
                {
                    measurementPin.PropertyChanged += OnPropertyChanged;
                }
            }

            /// <summary>Occurs when one of the observed offsets has changed.</summary>
            public event EventHandler Changed;

            /// <inheritdoc />
            public void Dispose()
            {
                Dispose( true );
                GC.SuppressFinalize( this );
            }

            /// <inheritdoc />
            public string Identifier { get; }

            /// <summary>
            /// Reports absent frames as null; for example, a chain with two states returns null for
            /// Axis2Axis3.
            /// </summary>
            public Frame? GetFrame( ExternalTransformationFrameType type )
            {
                switch( type )
                {
                    case ExternalTransformationFrameType.RootAxis1:
                        if( nodeStates.Count > 0 )
                        {
                            return nodeStates[0].Offset;
                        }
                        return null;
                    case ExternalTransformationFrameType.Axis1Axis2:
                        if( nodeStates.Count > 1 )
                        {
                            return nodeStates[1].Offset;
                        }
                        return null;
                    case ExternalTransformationFrameType.Axis2Axis3:
                        if( nodeStates.Count > 2 )
                        {
                            return nodeStates[2].Offset;
                        }
                        return null;
                    case ExternalTransformationFrameType.Flange:
                        return flange?.Offset;
                    case ExternalTransformationFrameType.MeasurementPin:
                        return measurementPin?.Offset;
                    default:
                        throw new ArgumentOutOfRangeException( nameof( type ), type, null );
                }
            }

            /// <inheritdoc />
            public void SetFrame( ExternalTransformationFrameType type, Frame? frame )
            {
                switch( type )
                {
                    case ExternalTransformationFrameType.RootAxis1:
                        // Indexes are not checked here; callers such as SetTransformation write
                        // only frames that GetFrame reported. A null frame is stored as
                        // default(Frame).
                        nodeStates[0].Offset = frame.GetValueOrDefault();
                        break;
                    case ExternalTransformationFrameType.Axis1Axis2:
                        nodeStates[1].Offset = frame.GetValueOrDefault();
                        break;
                    case ExternalTransformationFrameType.Axis2Axis3:
                        nodeStates[2].Offset = frame.GetValueOrDefault();
                        break;
                    case ExternalTransformationFrameType.Flange:
                        // Throws when the node has no flange, so writes are guarded by a non-null
                        // read first.
                        flange.Offset = frame.GetValueOrDefault();
                        break;
                    case ExternalTransformationFrameType.MeasurementPin:
                        measurementPin.Offset = frame.GetValueOrDefault();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException( nameof( type ), type, null );
                }
            }

            /// <summary>
            /// Unsubscribing releases the handlers that the geometric objects hold on this proxy.
            /// </summary>
            private void Dispose( bool disposing )
            {
                if( !disposed && disposing )
                {
                    foreach( IGeometricState state in nodeStates )
                    {
                        state.PropertyChanged -= OnPropertyChanged;
                    }

                    if( flange != null )
                    {
                        flange.PropertyChanged -= OnPropertyChanged;
                    }

                    if( measurementPin != null )
                    {
                        measurementPin.PropertyChanged -= OnPropertyChanged;
                    }
                }

                // Set even when disposing is false, which marks the proxy as disposed without any
                // unsubscribing.
                disposed = true;
            }

            private void OnPropertyChanged( object sender, PropertyChangedEventArgs e )
            {
                // All three kinds of sources are filtered on the property name "Offset", so other
                // property changes never raise Changed.
                if( e.PropertyName == nameof( IGeometricState.Offset ) )
                {
                    Changed?.Invoke( this, EventArgs.Empty );
                }
            }
        }
    }
}
