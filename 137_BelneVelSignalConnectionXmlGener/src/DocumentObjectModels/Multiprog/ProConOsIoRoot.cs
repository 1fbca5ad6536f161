/*
 * Builds the ProConOS IO document, which lists the process-data segments that link MULTIPROG
 * variables to fieldbus memory, and keeps the MULTIPROG project in step with those segments.
 * Initialize must run before WriteXml, because it sets the version and segment list that WriteXml
 * writes. Initialize collects the connections that touch the MP adapter and validates the fixed
 * ones. It then builds segments in one of three ways: none, fixed segments taken from the
 * project's own IO configuration, or variable segments built by merging the byte ranges of the
 * connections. Both segment-building paths compare the result with the project and may ask the
 * mediator to recompile. The fixed path also enlarges the context's virtual IO offset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.Common.Tracing;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;
using ConnectableSignal = Syritia.SignalConnection.ConnectableSignal;
using IecType = Syritia.SignalConnection.IecType;
using IOType = Syritia.SignalConnection.IOType;
using ISignalConnectionService = Syritia.SignalConnection.ISignalConnectionService;
using MessageSeverity = Syritia.Components.MessageSeverity;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Multiprog
{
    /// <summary>
    /// Root class of the ProConOsIo.xml file. The document is written through the IXmlSerializable interface.
    /// </summary>
    [XmlRoot("Application")]
    class ProConOsIoRoot : IConfigurationDom, IXmlSerializable
    {
        [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public const string Namepace = "/Roboter/Config/System/Common/Schemes/proconos.xsd";

        private const string ownerName = "";
        private const string driverName = "NGIODRV";
        private const string taskNameDefault = "DEFAULT";

        /// <summary>
        /// Provider system name that marks a connection endpoint as belonging to the MULTIPROG
        /// adapter; every filter below compares against it.
        /// </summary>
        private const string MpAdapterSystemName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
        /// <summary>
        /// Memory bank name of the virtual IO user bus. Connections on it never set mixed access,
        /// and fixed segments on it get no access masks.
        /// </summary>
        private const string VioUserBusName = "VIO-USER-BUS";
        /// <summary>
        /// Driver name given to the virtual segments made for project IO configurations that have
        /// no connection.
        /// </summary>
        private const string VioDriverName = "VIODriver";
        /// <summary>
        /// Address prefix of memory variables; unconnected variables with such an address do not
        /// force a recompile.
        /// </summary>
        private const string MpMemoryPrefix = "%M";
        /// <summary>
        /// Message resource key that is logged when a recompile is needed but MULTIPROG is not
        /// installed.
        /// </summary>
        private const string NoMultiprogButCompileRequiredError = "Multiprog.NoMultiprogButCompileRequiredError";

        #region members

        /// <summary>
        /// Written first inside the root element; set by Initialize.
        /// </summary>
        private Version version;
        /// <summary>
        /// Segments that WriteXml writes in list order; null until Initialize has run.
        /// </summary>
        private IList<Segment> currentSegments;

        /// <summary>
        /// Trace source that records why a recompile was or was not judged necessary.
        /// </summary>
        private static readonly PrettyTraceSource Logger = TraceSourceFactory.GetSource("MULTIPROG");
        #endregion
        #region IXmlSerializable

        /// <summary>
        /// Returns null, as is usual for IXmlSerializable; the schema location is written as an
        /// attribute by WriteXml instead.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The document can only be produced, never read back.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the root element with its xsi schema location, then the version, then a
        /// ProcessData element that holds each segment. Fails if Initialize has not set version and
        /// currentSegments.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Application");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
                                        "/Roboter/Config/System/Common/Schemes/ProConOS_IO.xsd");
            this.version.WriteXml(writer);
            writer.WriteStartElement("ProcessData");
            foreach (var currentSegment in this.currentSegments)
            {
                currentSegment.WriteXml(writer);

            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        #endregion

        #region Initialize

        public void Initialize(IXmlGenerationContext context, object target)
        {
            this.version = new Version(string.Empty, string.Empty, 100);

            // Must come before any segment building, because CheckConnections throws on an invalid
            // fixed connection and so stops generation early.
            var toConsiderMpConnections = GetToConsiderMpConnections(context.SignalConnectionService);
            CheckConnections(context, toConsiderMpConnections);

            // If the ProConOS MULTIPROG option is present but there is no project, the document
            // gets an empty ProcessData element and no recompile is attempted.
            if (context.MpMediator.HasProConOSMultiprogOption && !context.MpMediator.HasMultiprogProject)
            {
                this.currentSegments = new List<Segment>();
                return;
            }

            // Fixed segments are also used when no connection touches the MP adapter, because the
            // variable path needs MP connections to create any segment.
            if (context.MpMediator.IsMultiprogUsingFixedSegments || toConsiderMpConnections.Count == 0)
            {
                this.currentSegments = InitializeFixedSegments(context);
            }
            else
            {
                this.currentSegments = InitializeVariableSegments(context);
            }
        }
        #endregion

        /// <summary>
        /// For each connection in which either end belongs to the MP adapter, resolves both signals
        /// and stores them with the ProConOS signal first. If the From signal is not recognised as
        /// a ProConOS signal, the To signal is taken as the MP side.
        /// </summary>
        private static IList<MpConnectionPair> GetToConsiderMpConnections(ISignalConnection signalService)
        {
            IList<MpConnectionPair> toConsiderMpConnections = new List<MpConnectionPair>();
            foreach (var connection in signalService.Connections.AllConnections)
            {
                if (connection.From.SignalProviderSystemName == MpAdapterSystemName ||
                    connection.To.SignalProviderSystemName == MpAdapterSystemName)
                {
                    var signalFromConnection = signalService.GetConnectableSignal(connection.From);
                    var signalToConnection = signalService.GetConnectableSignal(connection.To);
                    MpConnectionPair mpConnection = ConnectionHelper.IsProconosSignal(signalFromConnection)
                                                        ? new MpConnectionPair(signalFromConnection, signalToConnection)
                                                        : new MpConnectionPair(signalToConnection, signalFromConnection);
                    toConsiderMpConnections.Add(mpConnection);
                }
            }
            return toConsiderMpConnections;
        }

        /// <summary>
        /// Validation is skipped completely when the MP adapter provider is missing or is not an
        /// IMpAdapter. Only connections whose MP signal is fixed are checked. The first invalid one
        /// logs all of its errors and then throws, so later connections are not reported.
        /// </summary>
        private static void CheckConnections(IXmlGenerationContext context, IList<MpConnectionPair> connections)
        {
            var mpAdapter = context.SignalConnectionService.GetSignalProvider(MpAdapterSystemName) as IMpAdapter;
            if (mpAdapter == null)
            {
                return;
            }
            foreach (var mpConnection in connections)
            {
                IList<IErrorMessage> errors;
                if (ConnectionHelper.IsProconosSignalFixed(mpConnection.MpSignal) && !mpAdapter.IsConnectionValid(mpConnection.MpSignal, mpConnection.OtherSignal, out errors))
                {
                    foreach (var error in errors)
                    {
                        context.Log(error.MessageResource, error.Severity, error.Parameters);
                    }
                    throw new Exception("Invalid connections!");
                }
            }
        }

        /// <summary>
        /// Initializes variable segments from the MULTIPROG connections.
        /// Additionally updates the MULTIPROG configuration and the variables if they are not up-to-date.
        /// </summary>
        /// <param name="context">The xml generation context.</param>
        /// <returns>The segments.</returns>
        private static IList<Segment> InitializeVariableSegments(IXmlGenerationContext context)
        {
            // Provisional ids in order of context.Connections, one per MP connection;
            // MergeSegments renumbers them after merging.
            var segments = new List<Segment>();
            int segmentId = 0;

            // Create Segments by MP-Connections.
            foreach (var connectionEndPoint in context.Connections)
            {
                if (ConnectionHelper.GetSignalProviderSystemName(connectionEndPoint.Application) == MpAdapterSystemName)
                {
                    segments.Add(new Segment(connectionEndPoint, true, segmentId++));
                }
            }

            // Create Segments by rest of connections.
            foreach (var connectionEndPoint in context.Connections)
            {
                // A non-MP connection outside the virtual IO bus that lands in an MP segment makes
                // that segment mixed access. Only the segment that FindSegment returns is marked.
                if (connectionEndPoint.Fieldbus.MemoryBank.Name != VioUserBusName && ConnectionHelper.GetSignalProviderSystemName(connectionEndPoint.Application) != MpAdapterSystemName)
                {
                    var foundSegment = Segment.FindSegment(segments, connectionEndPoint);
                    if (foundSegment != null)
                    {
                        foundSegment.MixedAccess = true;
                    }
                }
            }

            // Merge segments.
            MergeSegments(segments);

            // Copy current access masks to mixed access masks, Clear access masks if not mixed access.
            foreach (Segment segment in segments)
            {
                // Only mixed-access segments keep their access masks, merged into one list; the
                // rest drop their masks entirely.
                if (segment.MixedAccess)
                {
                    segment.AccessMasks = AccessMask.Merge(segment.AccessMasks);
                }
                else
                {
                    segment.AccessMasks = null;
                }
            }

            IList<IMpIOConfiguration> inputIOConfigs;
            IList<IMpIOConfiguration> outputIOConfigs;
            IDictionary<string, string> variablesAddresses;
            IList<string> pddFlaggedVariables;
            // Produces the desired project state: one IO configuration per segment, the IEC
            // address of every MP variable, and the variables that need a PDD flag.
            CalculateIOConfig(segments, context, out inputIOConfigs, out outputIOConfigs, out variablesAddresses, out pddFlaggedVariables);

            // Segments are returned even when a recompile was needed but MULTIPROG is missing;
            // that case is only logged.
            RecompileIfRequired(context, inputIOConfigs, outputIOConfigs, variablesAddresses, pddFlaggedVariables);

            return segments;
        }

        /// <summary>
        /// Merges segments until none can be merged. Each pass merges at most one pair and then
        /// restarts, because removing an item shifts the indexes. The list is then sorted and
        /// renumbered.
        /// </summary>
        private static void MergeSegments(List<Segment> segments)
        {
            bool mergedSomething;
            do
            {
                mergedSomething = false;
                for (int i1 = segments.Count - 1; i1 >= 0; i1--)
                {
                    var segment1 = segments[i1];
                    for (int i2 = segments.Count - 1; i2 >= 0; i2--)
                    {
                        var segment2 = segments[i2];
                        if (i1 == i2)
                        {
                            continue;
                        }
                        // Only segments on the same driver, bus instance and direction can merge.
                        if (segment1.DriverName != segment2.DriverName ||
                            segment1.BusInstanceName != segment2.BusInstanceName ||
                            segment1.Direction != segment2.Direction)
                        {
                            continue;
                        }
                        // Uses >=, so ranges that only touch also merge. Example: offset 4 size 4
                        // (bytes 4..8) and offset 8 size 2 give 8>=8 and 10>=4, which merge into
                        // offset 4 and size max(8,10)-4 = 6.
                        if (segment1.ByteOffset + segment1.ByteSize >= segment2.ByteOffset
                            && segment2.ByteOffset + segment2.ByteSize >= segment1.ByteOffset)
                        {
                            int newOffset = Math.Min(segment1.ByteOffset, segment2.ByteOffset);
                            int newSize = Math.Max(segment1.ByteOffset + segment1.ByteSize, segment2.ByteOffset + segment2.ByteSize) - newOffset;
                            var index1 = Math.Min(i1, i2);
                            var index2 = Math.Max(i1, i2);

                            // The merged result reuses the item at the lower index and the higher
                            // index is removed, so index1 still refers to the merged segment.
                            var newSegment = segments[index1];
                            newSegment.ByteOffset = newOffset;
                            newSegment.ByteSize = newSize;
                            newSegment.AccessMasks = AccessMask.MergeIntoNewList(segment1.AccessMasks, segment2.AccessMasks);
                            newSegment.MixedAccess = segment1.MixedAccess || segment2.MixedAccess;

                            segments.RemoveAt(index2);
                            mergedSomething = true;
                            break;
                        }
                    }
                    if (mergedSomething)
                    {
                        break;
                    }
                }
            } while (mergedSomething);

            // Sorts by direction, then driver and bus name (ordinal), then byte offset, so the ids
            // assigned next follow this order.
            segments.Sort(delegate(Segment segment1, Segment segment2)
            {
                int result = segment1.Direction.CompareTo(segment2.Direction);
                if (result != 0)
                {
                    return result;
                }
                result = String.Compare(segment1.DriverName, segment2.DriverName, StringComparison.Ordinal);
                if (result != 0)
                {
                    return result;
                }
                result = String.Compare(segment1.BusInstanceName, segment2.BusInstanceName, StringComparison.Ordinal);
                if (result != 0)
                {
                    return result;
                }
                return segment1.ByteOffset.CompareTo(segment2.ByteOffset);
            });

            // Renumbers from 0 without gaps; these ids become the numbers in the
            // IN_SEGMENT/OUT_SEGMENT group names.
            int id = 0;
            foreach (var segment in segments)
            {
                segment.SegmentId = id++;
            }
        }

        private static void CalculateIOConfig(List<Segment> segments, IXmlGenerationContext context, out IList<IMpIOConfiguration> inputIOConfigs, out IList<IMpIOConfiguration> outputIOConfigs, out IDictionary<string, string> variablesAddresses, out IList<string> pddFlaggedVariables)
        {
            // Dictionary.Add throws if two MP variables share a FullName.
            variablesAddresses = new Dictionary<string, string>();
            foreach (var connectionEndPoint in context.Connections)
            {
                if (ConnectionHelper.GetSignalProviderSystemName(connectionEndPoint.Application) == MpAdapterSystemName)
                {
                    // Start is a bit offset into the application image and advances by each
                    // variable's bit width, so consecutive variables are packed.
                    int start = connectionEndPoint.Application.Offset;
                    foreach (var signal in connectionEndPoint.Application.OriginalSignals)
                    {
                        foreach (IMpVariable variable in ConnectionHelper.GetOriginalSignals(signal))
                        {
                            if (variable.DataType == IecType.BOOL)
                            {
                                // BOOL addresses keep the bit position. Example: bit offset 19
                                // gives byte 19>>3 = 2 and bit 19%8 = 3, so "%IX2.3" for an input.
                                variablesAddresses.Add(variable.FullName, CreateIecAddress(connectionEndPoint.Fieldbus.Direction, variable.DataType, start >> 3, start % 8));
                            }
                            else
                            {
                                // Non-BOOL types are addressed by byte only, so any bit part of
                                // start is dropped.
                                variablesAddresses.Add(variable.FullName, CreateIecAddress(connectionEndPoint.Fieldbus.Direction, variable.DataType, start >> 3, 0));
                            }
                            start += ConnectionHelper.GetBitWidth(variable);
                        }
                    }
                }
            }

            inputIOConfigs = new List<IMpIOConfiguration>();
            outputIOConfigs = new List<IMpIOConfiguration>();
            foreach (Segment segment in segments)
            {
                if (segment.Direction == IOType.In)
                {
                    inputIOConfigs.Add(new SegmentMpIOConfiguration(segment, context.Connections));
                }
                else
                {
                    outputIOConfigs.Add(new SegmentMpIOConfiguration(segment, context.Connections));
                }
            }

            // PDD flag requirements come from ProConOSPddRoot and take no part in segment
            // building.
            pddFlaggedVariables = ProConOSPddRoot.GetPddRequiredVariablesNames(context);
        }

        /// <summary>
        /// Builds an IEC direct address from a direction letter, a size letter by data width (X, B,
        /// W, D, L) and the byte offset, adding ".bit" only for BOOL. Example: Out, DINT, byte 12
        /// gives "%QD12". Throws for any other direction or any type not listed.
        /// </summary>
        private static string CreateIecAddress(IOType ioType, IecType dataType, int byteOffset, int bitOffset)
        {
            var sb = new StringBuilder();
            switch (ioType)
            {
                case IOType.In:
                    sb.Append("%I");
                    break;
                case IOType.Out:
                    sb.Append("%Q");
                    break;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid IOType for creating IEC address: {0}", ioType.ToString()), "ioType");
            }
            switch (dataType)
            {
                case IecType.BOOL:
                    sb.Append("X");
                    break;
                case IecType.BYTE:
                case IecType.SINT:
                case IecType.USINT:
                    sb.Append("B");
                    break;
                case IecType.WORD:
                case IecType.INT:
                case IecType.UINT:
                    sb.Append("W");
                    break;
                case IecType.DWORD:
                case IecType.UDINT:
                case IecType.TIME:
                case IecType.DINT:
                    sb.Append("D");
                    break;
                case IecType.LWORD:
                case IecType.ULINT:
                case IecType.LINT:
                case IecType.TIME_OF_DAY:
                    sb.Append("L");
                    break;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid data type for creating IEC address: {0}", dataType.ToString()), "dataType");
            }
            sb.Append(byteOffset);
            if (dataType == IecType.BOOL)
            {
                sb.Append(".");
                sb.Append(bitOffset);
            }
            return sb.ToString();
        }

        private static void RecompileIfRequired(IXmlGenerationContext context, IList<IMpIOConfiguration> inputIOConfigs, IList<IMpIOConfiguration> outputIOConfigs, IDictionary<string, string> variablesAddresses, IList<string> pddFlaggedVariables)
        {
            if (!IsRecompileRequired(context.MpMediator, inputIOConfigs, outputIOConfigs, variablesAddresses, pddFlaggedVariables))
            {
                return;
            }

            try
            {
                // A missing MULTIPROG installation is only logged as an error, not thrown, so
                // generation goes on with the project unchanged.
                if (!context.MpMediator.IsMultiprogInstalled)
                {
                    context.Log(NoMultiprogButCompileRequiredError, MessageSeverity.Error);
                }
                else
                {
                    context.MpMediator.Recompile(inputIOConfigs, outputIOConfigs, variablesAddresses, pddFlaggedVariables);
                    // The debug address is set only after a successful recompile.
                    context.MpMediator.SetControllerDebugAddress(context.DeviceController.BaseAddress);
                }
            }
            catch (ConnectionException exception)
            {
                context.Log(exception.Error.MessageResource, exception.Error.Severity, exception.Error.Parameters);
                throw;
            }
        }

        /// <summary>
        /// Checks if the current MULTIPROG configuration differs from the given
        /// IO configurations or addresses.
        /// </summary>
        /// <param name="mediator">MpMediator used for checks</param>
        /// <param name="inputIOConfigs">List with the input-io configurations to check,
        /// use <c>null</c> to not check them</param>
        /// <param name="outputIOConfigs">List with the output-io configurations to check,
        /// use <c>null</c> to not check them</param>
        /// <param name="variablesAddresses">Dictionary with variable-to-new-address-mapping,
        /// use <c>null</c> to not check variables</param>
        /// <param name="pddFlaggedVariables">List of variables that need to have the PDD flag,
        /// use <c>null</c> to not check them</param>
        /// <returns><c>true</c> if the project is opened, outdated or not compiled,
        /// the projects IO configurations differ from the given ones, a variable
        /// has a different address or a required PDD flag is missing</returns>
        private static bool IsRecompileRequired(IMpMediator mediator, IList<IMpIOConfiguration> inputIOConfigs, IList<IMpIOConfiguration> outputIOConfigs, IDictionary<string, string> variablesAddresses, IList<string> pddFlaggedVariables)
        {
            // Checks run from project state down to details, and the first one that fails returns
            // true.
            Logger.TraceEvent(TraceEventType.Verbose, 0, "Check if MULTIPROG recompile is required.");

            if (mediator.IsMultiprogProjectOpened)
            {
                Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG is open.");
                return true;
            }
            if (mediator.HasMultiprogProject && !mediator.IsMultiprogProjectSynchronized)
            {
                Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause we have an old MULTIPROG project.");
                return true;
            }
            if (mediator.HasMultiprogProject && !mediator.IsMultiprogProjectCompiled)
            {
                Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG project not compiled.");
                return true;
            }

            IMpProjectData project = mediator.Project;
            if (inputIOConfigs != null &&
                !AreIOConfigurationsEqual(project.IOConfiguration.InputConfigurations, inputIOConfigs))
            {
                Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG input configurations are not equal.");
                return true;
            }
            if (outputIOConfigs != null &&
                !AreIOConfigurationsEqual(project.IOConfiguration.OutputConfigurations, outputIOConfigs))
            {
                Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG output configurations are not equal.");
                return true;
            }
            if (variablesAddresses != null)
            {
                // Every variable already in the project is checked. One with a new address must
                // match it exactly (ordinal comparison).
                foreach (IMpVariable existingVariable in project.Variables.AllVariables.Values)
                {
                    string newAddress;
                    if (variablesAddresses.TryGetValue(existingVariable.FullName, out newAddress))
                    {
                        if (existingVariable.Address != newAddress)
                        {
                            Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG variable '{0}' with address '{1}' is different from the required address.", existingVariable.Name, existingVariable.Address, newAddress);
                            return true;
                        }
                    }
                    else
                    {
                        // Variables that were changed to memory (all addresses start with '%M') require no compile.
                        if (!string.IsNullOrEmpty(existingVariable.Address) &&
                            !existingVariable.Address.StartsWith(MpMemoryPrefix, StringComparison.InvariantCultureIgnoreCase))
                        {
                            Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG variable '{0}' with address '{1}' is different from the required address.", existingVariable.Name, existingVariable.Address, string.Empty);
                            return true;
                        }
                    }
                }
            }
            if (pddFlaggedVariables != null)
            {
                // Each required PDD variable must exist in the project and have its flag set.
                foreach (var variableName in pddFlaggedVariables)
                {
                    IMpVariable variable;
                    if (!project.Variables.AllVariables.TryGetValue(variableName, out variable))
                    {
                        Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause PDD flag MULTIPROG variable '{0}' not found.", variableName);
                        return true;
                    }

                    if (!variable.PddFlag)
                    {
                        Logger.TraceEvent(TraceEventType.Verbose, 0, " - Do a recompile cause MULTIPROG variable '{0}' has no pdd flag.", variable.Name);
                        return true;
                    }
                }
            }

            Logger.TraceEvent(TraceEventType.Verbose, 0, " - No MULTIPROG recompile required.");
            return false;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise both lists need the same count, and
        /// every SegmentId in the first list must map to an entry in the second with the same
        /// StartByte and Length. Group name, comment, resource and task are not compared.
        /// </summary>
        private static bool AreIOConfigurationsEqual(IList<IMpIOConfiguration> configurations1, IList<IMpIOConfiguration> configurations2)
        {
            if (configurations1 == null && configurations2 == null)
            {
                return true;
            }

            if (configurations1 == null || configurations2 == null)
            {
                return false;
            }

            if (configurations1.Count != configurations2.Count)
            {
                return false;
            }

            // ToDictionary throws if the second list has two configurations with the same
            // SegmentId.
            Dictionary<int, IMpIOConfiguration> configurationDictionary = configurations2.ToDictionary(c => c.SegmentId);
            foreach (IMpIOConfiguration originalConfiguration in configurations1)
            {
                IMpIOConfiguration newConfiguration;
                if (!configurationDictionary.TryGetValue(originalConfiguration.SegmentId, out newConfiguration))
                {
                    return false;
                }
                if (originalConfiguration.SegmentId != newConfiguration.SegmentId ||
                    originalConfiguration.StartByte != newConfiguration.StartByte ||
                    originalConfiguration.Length != newConfiguration.Length)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Holds a connection as its ProConOS-side signal and the signal on the other end, the
        /// order CheckConnections needs for IsConnectionValid.
        /// </summary>
        private class MpConnectionPair
        {
            public MpConnectionPair(ConnectableSignal mpSignal, ConnectableSignal otherSignal)
            {
                this.MpSignal = mpSignal;
                this.OtherSignal = otherSignal;
            }

            public ConnectableSignal MpSignal { get; private set; }
            public ConnectableSignal OtherSignal { get; private set; }
        }

        /// <summary>
        /// Initializes fixed segments and updates the additional virtual IO offset.
        /// Additionally updates the MULTIPROG configuration if it is not up-to-date.
        /// </summary>
        /// <param name="context">The xml generation context.</param>
        /// <returns>The segments.</returns>
        private static IList<Segment> InitializeFixedSegments(IXmlGenerationContext context)
        {
            IList<IMpIOConfiguration> inputIOConfigs;
            IList<IMpIOConfiguration> outputIOConfigs;
            // Both lists come back null when no segment id had to change, so RecompileIfRequired
            // then skips the IO comparison. Variable and PDD checks are always skipped on this
            // path.
            CalculateSegmentIds(context, out inputIOConfigs, out outputIOConfigs);
            RecompileIfRequired(context, inputIOConfigs, outputIOConfigs, null, null);

            var segmentConnections = new Dictionary<int, IList<IConnection>>();
            // Groups MP connections by the segment id of their first original variable.
            foreach (var connectionEndPoint in context.Connections)
            {
                if (ConnectionHelper.GetSignalProviderSystemName(connectionEndPoint.Application) == MpAdapterSystemName)
                {
                    int connectionSegmentId = GetSegmentId(connectionEndPoint.Application);
                    IList<IConnection> connectionsPerSegment;
                    if (!segmentConnections.TryGetValue(connectionSegmentId, out connectionsPerSegment))
                    {
                        connectionsPerSegment = new List<IConnection>(10);
                        segmentConnections.Add(connectionSegmentId, connectionsPerSegment);
                    }
                    connectionsPerSegment.Add(connectionEndPoint);
                }
            }

            // Virtual segments are packed one after another from the end of the virtual IO
            // driver's current length.
            var freeVioPosition = context.VirtualIoDriverLength;
            var additionalVioOffset = 0U;
            var segments = new List<Segment>(segmentConnections.Count);

            // Inputs are placed before outputs, so segments keep the order of the project's
            // configuration lists. A configuration with connections becomes a real fieldbus
            // segment, and one without becomes a virtual IO segment.
            foreach (IMpIOConfiguration segment in context.MpMediator.Project.IOConfiguration.InputConfigurations)
            {
                IList<IConnection> segmentWithConnection;
                if (segmentConnections.TryGetValue(segment.SegmentId, out segmentWithConnection))
                {
                    segments.Add(CreateFixedSegment(segment, IOType.In, segmentWithConnection));
                }
                else
                {
                    segments.Add(CreateFixedVirtualSegment(segment, IOType.In, ref freeVioPosition, ref additionalVioOffset));
                }
            }

            foreach (IMpIOConfiguration segment in context.MpMediator.Project.IOConfiguration.OutputConfigurations)
            {
                IList<IConnection> segmentWithConnection;
                if (segmentConnections.TryGetValue(segment.SegmentId, out segmentWithConnection))
                {
                    segments.Add(CreateFixedSegment(segment, IOType.Out, segmentWithConnection));
                }
                else
                {
                    segments.Add(CreateFixedVirtualSegment(segment, IOType.Out, ref freeVioPosition, ref additionalVioOffset));
                }
            }

            // Adds the total bytes taken by virtual segments. Example: driver length 64 and
            // unconnected configurations of 8 and 4 bytes give offsets 64 and 72 and add 12.
            context.VirtualIoDriverAdditionalOffset += additionalVioOffset;

            return segments;
        }

        /// <summary>
        /// Driver and bus are taken from the first connection's fieldbus endpoint, and the size
        /// comes from the project configuration rather than from the connections. The list always
        /// holds at least one connection because groups are only created when one is added.
        /// </summary>
        private static Segment CreateFixedSegment(IMpIOConfiguration ioGroup, IOType direction, IList<IConnection> connectionsForSegment)
        {
            IConnectionEndPoint connectionEndPoint = connectionsForSegment.First().Fieldbus;
            Segment segment = new Segment();
            segment.SegmentId = ioGroup.SegmentId;
            segment.Direction = direction;
            segment.DriverName = connectionEndPoint.MemoryBank.Owner.Name;
            segment.BusInstanceName = connectionEndPoint.MemoryBank.Name;
            segment.ByteSize = ioGroup.Length;
            // Fieldbus offsets are in bits, so the smallest one is shifted to a byte: bit 35 gives
            // byte 4.
            int minOffset = connectionsForSegment.Select(connection => connection.Fieldbus.Offset).Min();
            segment.ByteOffset = minOffset >> 3;

            if (segment.BusInstanceName == VioUserBusName)
            {
                segment.AccessMasks = null;
            }
            else
            {
                // Generate access masks.
                var accessMasks = new List<AccessMask>(segment.ByteSize);
                // One mask per byte of the segment, built with a last argument of 0, before the
                // masks derived from each connection are added and merged.
                for (int i = 0; i < segment.ByteSize; i++)
                {
                    accessMasks.Add(new AccessMask(segment.ByteOffset + i, segment.ByteOffset, 0));
                }
                foreach (IConnection connection in connectionsForSegment)
                {
                    accessMasks.AddRange(AccessMask.Create(connection, segment));
                }
                segment.AccessMasks = AccessMask.Merge(accessMasks);
            }
            return segment;
        }

        /// <summary>
        /// Places the segment at freeVioPosition on the virtual IO bus, then advances both counters
        /// by its length. Both are ref so that successive calls pack without gaps.
        /// </summary>
        private static Segment CreateFixedVirtualSegment(IMpIOConfiguration ioGroup, IOType direction, ref uint freeVioPosition, ref uint additionalVioOffset)
        {
            var segment = new Segment
                              {
                                  SegmentId = ioGroup.SegmentId,
                                  Direction = direction,
                                  DriverName = VioDriverName,
                                  BusInstanceName = VioUserBusName,
                                  ByteSize = ioGroup.Length,
                                  ByteOffset = (int) freeVioPosition,
                              };
            freeVioPosition += (uint)ioGroup.Length;
            additionalVioOffset += (uint)ioGroup.Length;
            return segment;
        }

        /// <summary>
        /// Reads the segment id from the first variable of the first original signal, so that
        /// signal must actually be an IMpVariable or the cast throws.
        /// </summary>
        private static int GetSegmentId(IConnectionEndPoint connectionEndPoint)
        {
            var connectableSignals = ConnectionHelper.GetOriginalSignals(ConnectionHelper.GetFirstOriginalSignal(connectionEndPoint.OriginalSignals));
            return ((IMpVariable)(object)connectableSignals[0]).SegmentId;
        }

        /// <summary>
        /// One used-id set is shared by the input and output configurations, so ids end up unique
        /// across both directions. searchStart grows with each configuration, so a duplicate gets
        /// the first free id at or after its position. Example: inputs [0,0] and output [1] give 0,
        /// 1 and 2.
        /// </summary>
        private static void CalculateSegmentIds(IXmlGenerationContext context, out IList<IMpIOConfiguration> inputIOConfigs, out IList<IMpIOConfiguration> outputIOConfigs)
        {
            IMpIOConfigurations ioConfigurations = context.MpMediator.Project.IOConfiguration;
            HashSet<int> usedSegmentIds = new HashSet<int>();

            int searchStart = -1;
            bool anyChanges = false;
            bool changed;
            inputIOConfigs = new List<IMpIOConfiguration>(ioConfigurations.InputConfigurations.Count);
            foreach (IMpIOConfiguration originalIoConfiguration in ioConfigurations.InputConfigurations)
            {
                inputIOConfigs.Add(GetSegmentWithFreeId(originalIoConfiguration, usedSegmentIds, ++searchStart, out changed));
                anyChanges |= changed;
            }
            outputIOConfigs = new List<IMpIOConfiguration>(ioConfigurations.OutputConfigurations.Count);
            foreach (IMpIOConfiguration originalIoConfiguration in ioConfigurations.OutputConfigurations)
            {
                outputIOConfigs.Add(GetSegmentWithFreeId(originalIoConfiguration, usedSegmentIds, ++searchStart, out changed));
                anyChanges |= changed;
            }
            if (!anyChanges)
            {
                // Null tells the caller that nothing changed and no IO configuration needs
                // comparing.
                inputIOConfigs = null;
                outputIOConfigs = null;
            }
        }

        /// <summary>
        /// Keeps the original id when it is unused, and otherwise takes the lowest free id from
        /// searchStart upward. The chosen id is recorded either way, so later configurations cannot
        /// reuse it.
        /// </summary>
        private static IMpIOConfiguration GetSegmentWithFreeId(IMpIOConfiguration originalSegment, ICollection<int> usedSegmentIds,
                                                               int searchStart, out bool changed)
        {
            int segmentId;
            if (!usedSegmentIds.Contains(originalSegment.SegmentId))
            {
                changed = false;
                segmentId = originalSegment.SegmentId;
            }
            else
            {
                changed = true;
                while (usedSegmentIds.Contains(searchStart))
                {
                    searchStart++;
                }
                segmentId = searchStart;
            }

            usedSegmentIds.Add(segmentId);
            return new SegmentMpIOConfiguration(originalSegment, segmentId);
        }

        /// <summary>
        /// IO configuration built either from a generated segment or from a project configuration
        /// with a replaced id. Equality and hashing cover all seven properties.
        /// </summary>
        private class SegmentMpIOConfiguration : IMpIOConfiguration, IEquatable<IMpIOConfiguration>
        {
            public SegmentMpIOConfiguration(Segment segment, IEnumerable<IConnection> connections)
            {
                ResourceName = null;
                TaskName = null;
                if (segment.Direction == IOType.In)
                {
                    GroupName = "IN_SEGMENT" + segment.SegmentId;
                }
                else
                {
                    GroupName = "OUT_SEGMENT" + segment.SegmentId;
                }
                // Yields text such as "driver 'bus': In". The segment names are placed in the
                // format string itself rather than passed as arguments.
                Comment = string.Format(CultureInfo.InvariantCulture, segment.DriverName + " '" + segment.BusInstanceName + "': " + segment.Direction.ToString());
                Length = segment.ByteSize;
                SegmentId = segment.SegmentId;
                List<IConnection> foundConnections = Segment.FindConnections(segment, connections);
                foundConnections.Sort(
                    delegate(IConnection connection1, IConnection connection2)
                    {
                        return connection1.Application.Offset.CompareTo(connection2.Application.Offset);
                    });
                // StartByte is the byte offset (application bit offset >> 3) of the lowest-offset
                // MP connection among those that FindConnections returns for the segment.
                StartByte = foundConnections.FindAll(connection => ConnectionHelper.GetSignalProviderSystemName(connection.Application) == MpAdapterSystemName)[0].Application.Offset >> 3;
            }

            /// <summary>
            /// Copies every property except the segment id, which GetSegmentWithFreeId may have
            /// reassigned.
            /// </summary>
            public SegmentMpIOConfiguration(IMpIOConfiguration original, int newSegmentId)
            {
                ResourceName = original.ResourceName;
                StartByte = original.StartByte;
                Length = original.Length;
                SegmentId = newSegmentId;
                GroupName = original.GroupName;
                Comment = original.Comment;
                TaskName = original.TaskName;
            }

            #region IMpIOConfiguration Members

            public string ResourceName { get; private set; }
            public int StartByte { get; private set; }
            public int Length { get; private set; }
            public int SegmentId { get; private set; }
            public string GroupName { get; private set; }
            public string Comment { get; private set; }
            public string TaskName { get; private set; }

            #endregion

            public override string ToString()
            {
                return String.Format("GroupName: {0}, SegmentId: {1}, StartByte: {2}, Length: {3}, Comment: {4}, ResourceName: {5}", GroupName, SegmentId, StartByte, Length, Comment, ResourceName);
            }

            #region IEquatable implementation

            public bool Equals(IMpIOConfiguration other)
            {
                if (other == null)
                {
                    return false;
                }
                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return string.Equals(this.ResourceName, other.ResourceName) 
                    && this.StartByte == other.StartByte
                    && this.Length == other.Length
                    && this.SegmentId == other.SegmentId
                    && string.Equals(this.GroupName, other.GroupName)
                    && string.Equals(this.Comment, other.Comment)
                    && string.Equals(this.TaskName, other.TaskName);
            }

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
                if (!(obj is IMpIOConfiguration))
                {
                    return false;
                }

                return this.Equals((IMpIOConfiguration)obj);
            }

            public override int GetHashCode()
            {
                // Unchecked lets the multiply-and-xor chain wrap on overflow instead of throwing;
                // null strings add 0.
                unchecked
                {
                    int hashCode = (this.ResourceName != null ? this.ResourceName.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ this.StartByte;
                    hashCode = (hashCode * 397) ^ this.Length;
                    hashCode = (hashCode * 397) ^ this.SegmentId;
                    hashCode = (hashCode * 397) ^ (this.GroupName != null ? this.GroupName.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (this.Comment != null ? this.Comment.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (this.TaskName != null ? this.TaskName.GetHashCode() : 0);
                    return hashCode;
                }
            }

            /// <summary>
            /// Static object.Equals handles nulls and reference equality before calling the
            /// overridden Equals.
            /// </summary>
            public static bool operator ==(SegmentMpIOConfiguration left, SegmentMpIOConfiguration right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(SegmentMpIOConfiguration left, SegmentMpIOConfiguration right)
            {
                return !Equals(left, right);
            }
            #endregion
        }
    }
}
