/*
 * Generates the configuration files of the active device controller from a configuration section
 * and registered signal providers. Framework services are looked up on first use and cached in
 * fields, and the controller itself is read through a UI context captured when framework startup
 * completes, so Initialize must run first. Build makes one generation context and builds every
 * application's files, then walks each fieldbus's communication DTMs to build gateway, protocol,
 * DTM-exported and DTM-specific files. One dictionary of lower-cased target paths is shared by all
 * these passes, so each path is produced at most once and the first pass to build it wins. Errors
 * collected in the context are logged at the end, and any of Error, Critical or Fatal severity
 * turns the whole run into an XmlGenerationException.
 */
using Syritia.Components;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.Extension;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Interfaces.PrintManager;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.Common.XmlGeneration;
using BelneVel.SignalConnection.XmlGeneration.Configuration;
using BelneVel.SignalConnection.XmlGeneration.Providers;
using BelneVel.SignalConnection.XmlGeneration.PrintDocuments;
using BelneVel.SignalConnection.XmlGeneration.Validators;
using System;
using ADEFDT = Syritia.Fdt.Container;
using ADESIG = Syritia.SignalConnection;
using ADEUIFW = Syritia.UIFramework;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BelneVel.SignalConnection.XmlGeneration
{
    /// <summary>
    /// Component that generates the configuration files of the active device controller.
    /// </summary>
    [ToolboxItem(false)]
    [CLSCompliant(false)]
    public class XmlGenerationComponent : ExtensionComponent, IXmlGenerationService, IPrintableDocumentsProvider
    {
        #region namespaces for serialization of information into interface view lists
        /// <summary>
        /// Namespace URIs that qualify element names when GetDriverInstanceName queries the XML
        /// returned by a DTM's GetParametersAsString.
        /// </summary>
        private const string FdtNamespace = "x-schema:FDTDataTypesSchema.xml";
        private const string ParametersNamespace = "x-schema:DTMParameterSchema.xml";
        /// <summary>
        /// The query walks DtmDevice, then ExportedVariables, then any descendant DtmVariable. Both
        /// local name and namespace must match, otherwise nothing is found and every parameter is
        /// reported as not found.
        /// </summary>
        private static readonly XName DtmVariable = XName.Get("DtmVariable", FdtNamespace);
        private static readonly XName Device = XName.Get("DtmDevice", ParametersNamespace);
        private static readonly XName ExportedVariables = XName.Get("ExportedVariables", ParametersNamespace);
        #endregion

        #region members
        /// <summary>
        /// Assigned in FrameworkStartupCompleted and null before that, so DeviceController must not
        /// be read until startup has completed.
        /// </summary>
        internal ADEUIFW.IContext Context;

        /// <summary>
        /// Cached services and configuration, each filled on first access by its property below.
        /// </summary>
        private XmlGenerationConfiguration configuration;
        private ADESIG.ISignalProvider fdtAdapter;
        private ADEFDT.ISyritiaFdtContainer fdtContainer;
        private IMessageLog2 messageLog;
        private IMpMediator mpMediator;
        private ISignalConnection signalConnection;
        private ADEUIFW.IUIFramework2 uiFramework;
        #endregion

        #region properties
        /// <summary>
        /// Property to expose the IMpMediator service.
        /// </summary>
        public IMpMediator MpMediator
        {
            get
            {
                // When GetService yields null the field stays null, so the lookup is repeated on
                // the next access.
                if (this.mpMediator == null)
                {
                    this.mpMediator = this.GetService<IMpMediator>();
                }

                return this.mpMediator;
            }
        }

        /// <summary>
        /// Property to expose the SignalConnection.
        /// </summary>
        public ISignalConnection SignalConnectionService
        {
            get
            {
                if (this.signalConnection == null)
                {
                    this.signalConnection = this.GetService<ISignalConnection>();
                }

                return this.signalConnection;
            }
        }

        /// <summary>
        /// Returns the current configuration.
        /// </summary>
        public XmlGenerationConfiguration Configuration
        {
            get
            {
                // Only a successfully read and cast configuration is cached; a missing or
                // malformed section throws again on every access.
                if (this.configuration != null)
                {
                    return this.configuration;
                }

                object configObject = this.ConfigurationService.ReadConfiguration("BelneVel.SignalConnection.XmlGeneration.Configuration");
                if (configObject == null)
                {
                    throw new ConfigurationErrorsException("Configuration BelneVel.SignalConnection.XmlGeneration.Configuration not found.");
                }

                // The as-cast separates a section of the wrong type (null here) from a section
                // that is absent (null from ReadConfiguration).
                this.configuration = configObject as XmlGenerationConfiguration;
                if (this.configuration == null)
                {
                    throw new ConfigurationErrorsException("Configuration BelneVel.SignalConnection.XmlGeneration.Configuration has invalid format.");
                }

                return this.configuration;
            }
        }

        /// <summary>
        /// Property to expose the ADEFDT.ISyritiaFdtContainer service.
        /// </summary>
        public ADEFDT.ISyritiaFdtContainer FdtContainer
        {
            // May be null when no container service is registered.
            [return: CanBeNull]
            get
            {
                if (this.fdtContainer == null)
                {
                    this.fdtContainer = this.GetService<ADEFDT.ISyritiaFdtContainer>();
                }

                return this.fdtContainer;
            }
        }

        /// <summary>
        /// Property to expose the IMessageLog.
        /// </summary>
        public IMessageLog2 MessageLog
        {
            [return: CanBeNull]
            get
            {
                if (this.messageLog == null)
                {
                    // Messages go to the message log named CodeGeneration, which Log and the
                    // generation context both write to.
                    this.messageLog = this.GetService<IMessageLogs2>().GetMessageLog("CodeGeneration");
                }

                return this.messageLog;
            }
        }

        /// <summary>
        /// Gets the <see cref="IDeviceController"/>.
        /// </summary>
        internal IDeviceController DeviceController
        {
            // Reads Value from the context stored at startup on every call; it is null when that
            // value is not a device controller.
            get { return this.Context.Value as IDeviceController; }
        }

        private IDeviceController ActiveDeviceController
        {
            get
            {
                // Unlike DeviceController, this fetches the context again on each access.
                var context = UIFramework.GetContext("BelneVel.ActiveDeviceController");
                if (context == null)
                {
                    return null;
                }

                return context.Value as IDeviceController;
            }
        }

        private ADESIG.ISignalProvider FdtAdapter
        {
            get
            {
                // The adapter is fetched once from the signal connection service and then reused.
                return this.fdtAdapter ?? (this.fdtAdapter = this.SignalConnectionService.GetFdtAdapter());
            }
        }

        private ADEUIFW.IUIFramework2 UIFramework
        {
            get
            {
                if (this.uiFramework == null)
                {
                    this.uiFramework = this.GetService<ADEUIFW.IUIFramework2>();
                }

                return this.uiFramework;
            }
        }
        #endregion

        /// <inheritdoc />
        public IEnumerable<IPrintableDocument> GetPrintableDocuments(Syritia.ObjectStore.DomainObjects.IDomainObject context, params object[] parameters)
        {
            // Documents are offered only for the active controller; any other context gets null
            // rather than an empty sequence, so callers must handle null.
            var deviceController = context as IDeviceController;
            if (deviceController == null || !deviceController.Equals(this.ActiveDeviceController))
            {
                return null;
            }

            // The object array is cast element by element, so ConnectionListDocument must
            // implement IPrintableDocument or enumeration throws.
            return new object[]
            {
                new ConnectionListDocument(this) 
            }.Cast<IPrintableDocument>();
        }

        #region tools
        #region overrides
        /// <see cref="ExtensionComponent.GetTransformer{T}"/>
        public override IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            // Only models whose type can be assigned to IDeviceController get this component's
            // Transformer; every other type falls back to the base behaviour.
            if (typeof(IDeviceController).IsAssignableFrom(typeof(T)))
            {
                IList<ITransformer<T, IPlatformModel>> transformer = new List<ITransformer<T, IPlatformModel>>
                {
                    // ReSharper disable once SuspiciousTypeConversion.Global
                    (ITransformer<T, IPlatformModel>)new Transformer(this)
                };

                return transformer;
            }

            return base.GetTransformer<T>();
        }

        /// <see cref="ExtensionComponent.Initialize"/>
        public override void Initialize()
        {
            // If no component framework is present, the startup handler is never attached and
            // Context stays null.
            base.Initialize();
            if (this.ComponentFramework != null)
            {
                this.ComponentFramework.StartupCompleted += this.FrameworkStartupCompleted;
            }
        }
        #endregion

        /// <summary>
        /// Writes a localized message prefixed with the name of the device controller into the message log.
        /// </summary>
        /// <param name="deviceController">the device controller the message belongs to</param>
        /// <param name="messageResource">resource key of the message</param>
        /// <param name="messageSeverity">severity of the message</param>
        /// <param name="parameters">format parameters of the message</param>
        internal void Log(IDeviceController deviceController, string messageResource, MessageSeverity messageSeverity, params object[] parameters)
        {
            try
            {
                // Resource lookup and formatting run inside the try, so a missing key or a format
                // string whose placeholders don't fit the parameters ends up in the debug log
                // instead of reaching the caller.
                var format = this.CommonResourceService.GetString(messageResource);
                // For example, display name KRC1, format "File {0} failed" and parameter a.xml
                // give "KRC1: File a.xml failed".
                var message = string.Format("{0}: {1}", deviceController.DisplayName, string.Format(CultureInfo.CurrentUICulture, format, parameters));
                this.MessageLog.Message(message, messageSeverity);
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }

        /// <summary>
        /// Builds all objects in the passed list. The list describes the targets of the build and
        /// which provider is to be used to create the target code.
        /// </summary>
        /// <param name="context">the context</param>
        /// <param name="targetFiles">a single loaded configuration</param>
        /// <param name="signalProvider">Path of the signal provider (class) to use for connections</param>
        /// <param name="target">A target object</param>
        /// <param name="category">the category to use generate the correct deployment descriptions</param>
        /// <param name="cancelOnError">true if the function shall throw if a configfile could not be found or created</param>
        /// <param name="pathConfigFilesCreated">dictionary that contains every path of configfiles that were created</param>
        /// <returns>list containing all configuration build results</returns>
        private static IEnumerable<IConfigurationBuildResult> Build(IXmlGenerationContext context, IEnumerable<ConfigurationFile> targetFiles, string signalProvider, object target, string category, bool cancelOnError, Dictionary<string, bool> pathConfigFilesCreated)
        {
            // A null file list returns an empty list without running CheckConnections.
            var result = new List<IConfigurationBuildResult>();
            if (targetFiles == null)
            {
                return result;
            }

            // Runs before any file is built and sits outside the try below, so an
            // XmlGenerationException from it aborts the whole public Build call.
            CheckConnections(context);

            foreach (var targetFile in targetFiles)
            {
                var filename = targetFile.Filename;
                // The key is lower-cased the same way as the keys seeded in Build(), so paths that
                // differ only in case share one entry.
                var combinedName = Path.Combine(targetFile.TargetDirectory, targetFile.Filename).ToLowerInvariant();

                bool configFileAlreadyExists;
                // A path missing from the dictionary leaves the flag false, so fieldbus and DTM
                // paths not seeded up front are still built once.
                pathConfigFilesCreated.TryGetValue(combinedName, out configFileAlreadyExists);

                // A path marked true by an earlier pass or an earlier file is skipped without any
                // log.
                if (!configFileAlreadyExists)
                {
                    try
                    {
                        var ver = context.DeviceController.FirmwareVersion;
                        var providerDescription = targetFile.GetProvider(context.DeviceController);
                        var configurationProvider = providerDescription?.ProviderInstance;
                        // A file without a provider is skipped silently when the firmware does not
                        // match its SinceVersion.
                        if (configurationProvider == null && targetFile.SinceVersion != null && !targetFile.SinceVersion.Matches(ver))
                        {
                            continue;
                        }

                        // In this case cancelOnError only decides whether the failure is logged.
                        // The application pass passes false and stays silent; the fieldbus and DTM
                        // passes pass true. The loop continues either way.
                        if (configurationProvider == null)
                        {
                            if (cancelOnError)
                            {
                                context.Log("XmlGeneration.FailedToLoadConfigurationProvider", MessageSeverity.Error, targetFile.Filename, ver);
                            }

                            continue;
                        }

                        // A failed validation has already been logged inside IsDomObjectValid, so
                        // the file is simply dropped here.
                        if (!IsDomObjectValid(context, target, providerDescription, targetFile, filename))
                        {
                            continue;
                        }

                        // Null data means the provider produced nothing. The path stays unmarked,
                        // so a later pass can still build it.
                        var data = configurationProvider.Build(context, providerDescription.DomType, targetFile, providerDescription.Parameters, target);
                        if (data == null)
                        {
                            continue;
                        }

                        // The path is marked only after data exists, so failed or empty builds do
                        // not block later passes.
                        pathConfigFilesCreated[combinedName] = true;

                        // Compared against the bare file name, case-insensitively, not against the
                        // full path.
                        var isBootfile = filename.Equals("bootfile.pro", StringComparison.CurrentCultureIgnoreCase);

                        //Workaround because the uninstall of the bootfile.pro isn't working with the _deinstall folder
                        if (new Version(context.DeviceController.FirmwareVersion) < new Version(8, 3, 18) & isBootfile)
                        {
                            targetFile.TargetDirectory = "C:" + @"\KRC\ROBOTER\ProConOS";
                        }

                        // Created after the directory adjustment, so the redirected
                        // TargetDirectory is already set on targetFile when it is passed in.
                        var buildResult = new BuildResult(targetFile, filename, data, signalProvider, category);

                        if (isBootfile)
                        {
                            // The property is parsed from its string form. bool.Parse accepts True
                            // or False in any case; any other text throws and the file is logged
                            // as failed.
                            var standalone = context.DeviceController.PropertiesRoot.GetValue<object>("ProConOs/MPStandalone");
                            if (standalone != null && bool.Parse(standalone.ToString()))
                            {
                                // A standalone bootfile stays in the results, but its deployment
                                // is marked to be skipped.
                                buildResult.DeploymentDescription.Action = DeploymentPackage.Action.Skip.ToString();
                            }
                        }

                        result.Add(buildResult);
                    }
                    catch (Exception exception)
                    {
                        // A failure affects only this file; the loop carries on, and the exception
                        // details go only to the debug log.
                        context.Log("XmlGeneration.FailedToBuild", MessageSeverity.Error, Path.Combine(targetFile.TargetDirectory, filename));
                        DebugLogger.WriteError(exception);
                    }
                }                
            }

            return result;
        }

        /// <summary>
        /// Checks all connections to be valid for generation.
        /// </summary>
        /// <param name="context">The current generation context.</param>
        private static void CheckConnections(IXmlGenerationContext context)
        {
            // The per-signal limit depends on firmware. Firmware 8.6.1 is greater than 8.6 and
            // allows 5, while 8.6 itself equals Version(8,6) and allows 1.
            var configuredMaxMultipleConnections = GetConfiguredMaximummKrcOutConnections(context);
            var connectedSignalNames = new Dictionary<string, int>();
            // Counts, by SystemName across all connections, how often each digital KRC output
            // signal is connected; signals of any other IO type are ignored.
            foreach (var connection in context.Connections)
            {
                // ReSharper disable once SuspiciousTypeConversion.Global
                foreach (var connectableSignal in connection.Application.OriginalSignals)
                {
                    if (connectableSignal.IOType != Syritia.SignalConnection.IOType.Output ||
                        !ConnectionHelper.IsDigitalKrcIOSignal(connectableSignal))
                    {
                        continue;
                    }

                    int connectionCount;
                    if (!connectedSignalNames.TryGetValue(connectableSignal.SystemName, out connectionCount))
                    {
                        connectionCount = 0;
                    }

                    // For example, a signal that appears in three connections ends with a count of
                    // 3.
                    connectedSignalNames[connectableSignal.SystemName] = ++connectionCount;
                }
            }

            // The first signal over the per-signal limit, in dictionary order, throws; its message
            // arguments are the count, the limit and the signal name.
            foreach (var nameConnectionCountPair in connectedSignalNames)
            {
                if (nameConnectionCountPair.Value > configuredMaxMultipleConnections)
                {
                    throw new XmlGenerationException(string.Format(context.DeviceController.GetService<ICommonResourceService2>()?.GetString("XmlGeneration.KrcOutMultipleConnectionsMaxReached"), nameConnectionCountPair.Value, configuredMaxMultipleConnections, nameConnectionCountPair.Key));
                }
            }

            // Only signals connected more than once contribute, and each contributes its full
            // count. For example, counts A=3, B=1, C=2 sum to 5, with B left out.
            var summarizedMultipleKrcOutConnections = 0;
            foreach (var nameConnectionCountPair in connectedSignalNames)
            {
                if (nameConnectionCountPair.Value > 1)
                {
                    summarizedMultipleKrcOutConnections += nameConnectionCountPair.Value;
                }
            }

            var configuredMaxMultipleSumConnections = GetConfiguredMaximummSumKrcOutConnections();
            if (summarizedMultipleKrcOutConnections > configuredMaxMultipleSumConnections)
            {
                // Message arguments are the configured sum limit followed by the actual sum.
                throw new XmlGenerationException(string.Format(context.DeviceController.GetService<ICommonResourceService2>()?.GetString("XmlGeneration.KrcOutMultipleConnectionsMaxSumReached"), configuredMaxMultipleSumConnections, summarizedMultipleKrcOutConnections));
            }
        }

        /// <summary>
        /// Gets the maximum number of single connections a KRC module output signal can have.
        /// </summary>
        /// <param name="context">The current generation context.</param>
        /// <returns>The maximummsingle connections.</returns>
        private static int GetConfiguredMaximummKrcOutConnections(IXmlGenerationContext context)
        {   
                // additional connections for firmware versions above 8.6
                return (new Version(context.DeviceController.FirmwareVersion) > new Version(8,6))? 5 : 1;
        }

        /// <summary>
        /// Gets the maximummsum number of connections of all KRC module output signals, that are connected more than once.
        /// </summary>
        /// <returns>the maximumm value.</returns>
        private static int GetConfiguredMaximummSumKrcOutConnections()
        {
            // A fixed sum limit that does not depend on firmware.
            return 512;
        }

        /// <summary>
        /// Works only for simple types such as string, array indices or enums. Values with multiple subelements (e.g. structure) will return null.
        /// </summary>
        /// <param name="variables">Variables to retrieve value from</param>
        /// <returns>Value or null if value is composed of multiple subelements</returns>
        private static string GetValueOfDtmVariable(IEnumerable<XElement> variables)
        {
            // Only the first child is examined, because every branch returns. For example, Value,
            // then EnumeratorVariable, then EnumeratorEntry index="2" yields "2".
            foreach (var variable in variables.Elements())
            {
                switch (variable.Name.LocalName)
                {
                    case "EnumeratorEntry":
                        return variable.Attribute("index").Value;

                    case "Value":
                    case "EnumeratorVariable":
                    case "Variant":
                        // Wrapper elements are unwrapped by recursing into their children.
                        return GetValueOfDtmVariable(variable.Elements());

                    case "StringData":
                        return variable.Attribute("string").Value;

                    default:
                        // Any other element, such as a structure, yields null, which
                        // GetDriverInstanceName reports as the variable not being found.
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Validates only when the provider names a validator type that can be instantiated. A
        /// fresh DOM of the provider's DomType is initialized with the context and target, then
        /// checked; without a validator every file counts as valid.
        /// </summary>
        private static bool IsDomObjectValid(IXmlGenerationContext context, object target, Provider providerDescription, ConfigurationFile targetFile, string filename)
        {
            if (providerDescription.ValidatorType != null)
            {
                var typeValidator = ApplicationHelper.InstanciateClass<ITypeValidator>(providerDescription.ValidatorType);
                if (typeValidator != null)
                {
                    var sourceObject = ApplicationHelper.InstanciateClass<IConfigurationDom>(providerDescription.DomType);
                    sourceObject.Initialize(context, target);
                    string errorMessage;
                    if (!typeValidator.IsValid(sourceObject, context.DeviceController.GetService<ICommonResourceService2>(), out errorMessage))
                    {
                        // The validator's error message is used as the resource key, with the full
                        // target path as its parameter.
                        context.Log(errorMessage, MessageSeverity.Error, Path.Combine(targetFile.TargetDirectory, filename));
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Receives the StartupCompleted event of the component framework.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">parameter</param>
        private void FrameworkStartupCompleted(object sender, EventArgs e)
        {
            // Captured once; DeviceController then reads Value from this context on every access.
            this.Context = UIFramework.GetContext("BelneVel.ActiveDeviceController");
        }

        private ADESIG.ISignalProvider GetSignalProvider(string systemName)
        {
            // Returns null when no provider matches, which Build() uses to drop the application.
            return this.SignalConnectionService.SignalProviders.FirstOrDefault(signalProvider => signalProvider.SystemName == systemName);
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first item whose Tag equals the DTM
        /// proxy, or null when none matches.
        /// </summary>
        private ADESIG.ITreeItem SearchTreeItems(ADEFDT.IDtmProxy dtm, IEnumerable<ADESIG.ITreeItem> treeItems)
        {
            foreach (var mainItem in treeItems)
            {
                if (mainItem.Tag == dtm)
                {
                    return mainItem;
                }

                var item = this.SearchTreeItems(dtm, mainItem.SubItems);
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }
        #endregion

        #region IXmlGenerationService implementation
        /// <see cref="IXmlGenerationService.GetGenerationContext"/>
        public IXmlGenerationContext GetGenerationContext()
        {
            // A new context is made on every call; nothing is cached between calls.
            var context = new Providers.Context();

            context.Init(this.DeviceController, this.SignalConnectionService, this.FdtContainer, this.MpMediator, this, this.MessageLog);

            return context;
        }

        /// <see cref="IXmlGenerationService.Build"/>
        public IList<IConfigurationBuildResult> Build()
        {
            var context = new Providers.Context();
            try
            {               
                context.Init(this.DeviceController, this.SignalConnectionService, this.FdtContainer, this.MpMediator, this, this.MessageLog);
            }
            catch (Exception e)
            {
                // Initialization failure is logged, and the build still continues with this
                // context.
                context.Log("XmlGeneration.FailedToInitializeContext", MessageSeverity.Error);
                DebugLogger.WriteError(e);
            }

            // Seeds every distinct lower-cased application file path as not yet created. The same
            // dictionary is passed to every Build call below, so a path built in an earlier pass
            // is not built again.
            var processedConfigFiles = this.Configuration.DeviceController.Applications.SelectMany(x => x.ConfigurationFiles.Select(cf => Path.Combine(cf.TargetDirectory, cf.Filename).ToLowerInvariant())).Distinct().ToDictionary(path => path, path => false);

            var buildResults = new List<IConfigurationBuildResult>();

            // Applications whose adapter has no registered signal provider are dropped.
            // Applications whose provider is an ILandaliaAdapter with configuration suppressed are
            // dropped too; every other provider is kept.
            var applications =
                    this.Configuration.DeviceController.Applications.Select(
                            application =>
                                 new { Application = application, Provider = this.GetSignalProvider(application.Adapter) })
                        .Where(a => a.Provider != null)
                        .Select(a => new { ApplicationAndProvider = a, LandaliaAdapter = a.Provider as ILandaliaAdapter })
                        .Where(a => a.LandaliaAdapter == null || !a.LandaliaAdapter.ConfigurationSuppressed)
                        .Select(a => a.ApplicationAndProvider.Application);

            // The application pass uses no target object, the application's category, and
            // cancelOnError false.
            foreach (var application in applications)
            {
                buildResults.AddRange(Build(context, application.ConfigurationFiles, application.Adapter, null, application.CategoryName, false, processedConfigFiles));
            }

            // Communication DTMs are grouped by their fieldbus key.
            foreach (var comDevice in context.CommunicationDtms)
            {
                var fieldbus = comDevice.Key;
                foreach (var communicationDtm in comDevice.Value)
                {
                    // A DTM without a configured description is an error only for Standard DTMs;
                    // other types are skipped silently.
                    var dtm = this.Configuration.DeviceController.GetDtm(communicationDtm, context.DeviceController);
                    if (dtm == null)
                    {
                        if (communicationDtm.DtmType == ADEFDT.DtmType.Standard)
                        {
                            context.Log("XmlGeneration.InvalidDtm", MessageSeverity.Error, communicationDtm.Name);
                        }

                        continue;
                    }

                    // Null when the encapsulated object does not export configuration, which skips
                    // the resource-based step below.
                    var exportsConfiguration = ((ADEFDT.IProjectNode)communicationDtm).EncapsulatedObject as IExportsConfiguration;

                    var protocol = this.Configuration.DeviceController.GetFieldbus(fieldbus, this.DeviceController);
                    foreach (var gateway in protocol.Gateways)
                    {
                        // The gateway's fieldbus text is parsed as a Fieldbus name; an unknown
                        // name throws, and nothing here catches it.
                        var parentFieldbus = (Fieldbus)Enum.Parse(typeof(Fieldbus), gateway.FieldBus);
                        foreach (var parent in communicationDtm.GetGateways(parentFieldbus))
                        {
                            var extendedProtocol = this.Configuration.DeviceController.GetFieldbus(parentFieldbus, this.DeviceController);
                            // Gateway files are built before the protocol's own files, with the
                            // parent DTM as target and the parent fieldbus as category, so they
                            // claim shared paths first.
                            buildResults.AddRange(Build(context, extendedProtocol.ConfigurationFiles, "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", parent, parentFieldbus.ToString(), true, processedConfigFiles));
                        }
                    }

                    // Protocol files are built next, with the communication DTM as target.
                    buildResults.AddRange(Build(context, protocol.ConfigurationFiles, "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", communicationDtm, fieldbus.ToString(), true, processedConfigFiles));

                    #region resource based code generation
                    if (exportsConfiguration != null)
                    {
                        try
                        {
                            var count = exportsConfiguration.GetNumberOfConfigurationFiles();
                            for (var i = 0; i < count; ++i)
                            {
                                // On failure the entry is still added, with null content and the
                                // name the DTM returned.
                                if (!exportsConfiguration.GetConfigurationFile(i, out var name, out var content))
                                {
                                    content = null;
                                    context.Log("XmlGeneration.FailedToGenerateCodeForDtm", MessageSeverity.Error, communicationDtm.Name);
                                }

                                // These results bypass the shared path dictionary, so they are not
                                // checked against files from other passes.
                                buildResults.Add(new BuildResult(name, content, "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", communicationDtm.OriginalName));
                            }
                        }
                        catch (Exception exception)
                        {
                            // An exception stops the remaining exported files of this DTM only;
                            // other DTMs continue.
                            context.Log("XmlGeneration.FailedToGenerateCodeForDtm", MessageSeverity.Error, communicationDtm.Name);
                            DebugLogger.WriteError(exception);
                        }
                    }

                    #endregion

                    // DTM-specific files are built last, so paths already produced above are
                    // skipped.
                    buildResults.AddRange(Build(context, dtm.ConfigurationFiles, "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", communicationDtm, fieldbus.ToString(), true, processedConfigFiles));
                }
            }

            // With no collected messages, the results are returned directly.
            if (context.ErrorMessages.Count == 0)
            {
                return buildResults;
            }

            var cancelMessages = true;
            foreach (var errorMessage in context.ErrorMessages)
            {
                // Every collected message is written to the log, prefixed with the controller's
                // name, before deciding whether to fail.
                this.Log(this.DeviceController, errorMessage.MessageResource, errorMessage.Severity, errorMessage.Parameters);

                // Warnings and other lower severities alone still return the results; any Error,
                // Critical or Fatal message marks the run as failed.
                if (errorMessage.Severity == MessageSeverity.Error || errorMessage.Severity == MessageSeverity.Critical || errorMessage.Severity == MessageSeverity.Fatal)
                {
                    cancelMessages = false;
                }
            }

            if (!cancelMessages)
            {
                // Throwing discards every result built so far.
                throw new XmlGenerationException(this.CommonResourceService.GetString("XmlGeneration.GlobalFailure"));
            }

            return buildResults;
        }

        /// <see cref="IXmlGenerationService.GetBusAddressProvider"/>
        public IBusAddressProvider GetBusAddressProvider(IDeviceController deviceController, Fieldbus fieldbus)
        {
            // The fieldbus description is used without a null check.
            return this.Configuration.DeviceController.GetFieldbus(fieldbus, deviceController).GetAddressProvider(deviceController);
        }

        /// <see cref="IXmlGenerationService.GetDriverInstanceName"/>
        public string GetDriverInstanceName(IXmlGenerationContext context, ADEFDT.IDtmProxy communicationDtm, ProcessImageType processImageType)
        {
            // Only Input, Output and All are accepted; any other value is logged and yields null.
            if (processImageType != ProcessImageType.Input && processImageType != ProcessImageType.Output && processImageType != ProcessImageType.All)
            {
                context.Log("XmlGeneration.InvalidProcessImageType", MessageSeverity.Error, processImageType);
                return null;
            }

            // Same DTM lookup and logging rule as in Build().
            var dtm = this.Configuration.DeviceController.GetDtm(communicationDtm, context.DeviceController);
            if (dtm == null)
            {
                if (communicationDtm.DtmType == ADEFDT.DtmType.Standard)
                {
                    context.Log("XmlGeneration.InvalidDtm", MessageSeverity.Error, communicationDtm.Name);
                }

                return null;
            }

            string controllerInstanceName = null;
            string deviceInstanceName = null;
            foreach (var parameter in dtm.Parameter)
            {
                // The parameter XML is parsed again for each parameter, keeping the DtmVariable
                // elements whose name attribute equals the parameter name.
                var value = GetValueOfDtmVariable(XElement.Parse(communicationDtm.GetParametersAsString()).Elements(Device).Elements(ExportedVariables).Descendants(DtmVariable).Where(variable => variable.Attribute("name").Value == parameter.Name));
                if (value == null)
                {
                    context.Log("XmlGeneration.VariableNotFound", MessageSeverity.Error, communicationDtm.Name, parameter.Name);
                    continue;
                }

                // Each configured value is tested against the variable's value. A second match
                // logs an ambiguity, and the last match wins.
                foreach (var paramValue in parameter.Value)
                {
                    if (processImageType == ProcessImageType.Input || processImageType == ProcessImageType.All)
                    {
                        if (!string.IsNullOrEmpty(paramValue.ControllerInstance) && paramValue.ValueExpression.IsMatch(value))
                        {
                            // The names carry over from earlier parameters, so a match on a later
                            // parameter also counts as ambiguous.
                            if (controllerInstanceName != null)
                            {
                                context.Log("XmlGeneration.AmbigiousInstanceName", MessageSeverity.Error, communicationDtm.Name, value);
                            }

                            controllerInstanceName = paramValue.ControllerInstance;
                        }
                    }

                    if (processImageType == ProcessImageType.Output || processImageType == ProcessImageType.All)
                    {
                        if (!string.IsNullOrEmpty(paramValue.DeviceInstance) && paramValue.ValueExpression.IsMatch(value))
                        {
                            if (deviceInstanceName != null)
                            {
                                context.Log("XmlGeneration.AmbigiousInstanceName", MessageSeverity.Error, communicationDtm.Name, value);
                            }

                            deviceInstanceName = paramValue.DeviceInstance;
                        }
                    }
                }

                // The invalid-value log fires after a parameter only if no earlier or current
                // parameter has matched.
                if (processImageType == ProcessImageType.Input || processImageType == ProcessImageType.All)
                {
                    if (controllerInstanceName == null)
                    {
                        context.Log("XmlGeneration.VariableHasInvalidValue", MessageSeverity.Error, communicationDtm.Name, parameter.Name, value);
                    }
                }

                if (processImageType == ProcessImageType.Output || processImageType == ProcessImageType.All)
                {
                    if (deviceInstanceName == null)
                    {
                        context.Log("XmlGeneration.VariableHasInvalidValue", MessageSeverity.Error, communicationDtm.Name, parameter.Name, value);
                    }
                }
            }

            // A missing name falls back to the DTM's default controller instance, even after
            // errors were logged.
            if (controllerInstanceName == null)
            {
                controllerInstanceName = dtm.DefaultContollerInstance;
            }

            if (processImageType == ProcessImageType.Input)
            {
                return controllerInstanceName;
            }

            if (deviceInstanceName == null)
            {

                deviceInstanceName = dtm.DeflautDeviceInstace;
            }

            if (processImageType == ProcessImageType.Output)
            {
                return deviceInstanceName;
            }

            // For All, both resolved names, defaults included, must be equal. For example, CIO1
            // and CIO1 return CIO1; any difference is logged and yields null.
            if (controllerInstanceName == deviceInstanceName)
            {
                return controllerInstanceName;
            }

            context.Log("XmlGeneration.VariableHasDifferentValues", MessageSeverity.Error, communicationDtm.Name);
            return null;
        }

        /// <see cref="IXmlGenerationService.GetDriverName"/>
        public string GetDriverName(IDeviceController deviceController, Fieldbus fieldbus)
        {
            return this.Configuration.DeviceController.GetFieldbus(fieldbus, deviceController).Driver;
        }

        /// <see cref="IXmlGenerationService.GetFieldbusInstanceName"/>
        public string GetFieldbusInstanceName(Fieldbus fieldbus)
        {
            // Uses the component's own controller rather than a passed-in one.
            return this.Configuration.DeviceController.GetFieldbus(fieldbus, this.DeviceController).InstanceName;
        }

        /// <see cref="IXmlGenerationService.GetGatewayFieldbus"/>
        public Fieldbus GetGatewayFieldbus(Fieldbus fieldbus, ADEFDT.IDtmProxy gatewayDtm)
        {
            // The gateway description is found by the DTM's class id. Its fieldbus text must name
            // a Fieldbus member, otherwise Enum.Parse throws; a missing description yields
            // Fieldbus.None.
            var gatewayDescription = this.Configuration.DeviceController.GetFieldbus(fieldbus, this.DeviceController).GetGatewayDtm(gatewayDtm.ClassId);
            if (gatewayDescription != null)
            {
                return (Fieldbus)Enum.Parse(typeof(Fieldbus), gatewayDescription.FieldBus);
            }

            return Fieldbus.None;
        }

        /// <see cref="IXmlGenerationService.GetDeviceFieldbus"/>
        public Fieldbus GetDeviceFieldbus(Fieldbus fieldbus, ADEFDT.IDtmProxy gatewayDtm, DeviceDtmRole deviceRole)
        {
            // Same as GetGatewayFieldbus, but the device DTM description is chosen by DTM and
            // role.
            var deviceDescription = this.Configuration.DeviceController.GetFieldbus(fieldbus, this.DeviceController)
                .GetDeviceDtm(gatewayDtm, deviceRole);
            if (deviceDescription != null)
            {
                return (Fieldbus)Enum.Parse(typeof(Fieldbus), deviceDescription.FieldBus);
            }

            return Fieldbus.None;
        }

        /// <see cref="IXmlGenerationService.GetSignals"/>
        public IEnumerable<IFdtSignal> GetSignals(ADEFDT.IDtmProxy dtm)
        {
            var signals = new List<IFdtSignal>();
            // A DTM not present in the FDT adapter's tree yields an empty list, not null.
            var treeItem = this.SearchTreeItems(dtm, this.FdtAdapter.TreeItems);
            if (treeItem == null)
            {
                return signals;
            }

            // ReSharper disable once SuspiciousTypeConversion.Global
            signals.AddRange(this.FdtAdapter.GetIOSignals(treeItem).Cast<IFdtSignal>());
            return signals;
        }
        #endregion

        #region IManageService


        /// <inheritdoc />
        public void Save(IDeviceController deviceController)
        {
            // object.Equals also treats two nulls as equal, so the check fails only when exactly
            // one side differs.
            if (!object.Equals(deviceController, this.DeviceController))
            {
                throw new InvalidOperationException("Tried to save data for an incactive device controller.");
            }

            // Save calls on this instance run one at a time. Build's results are discarded here,
            // and its exceptions reach the caller.
            lock (this)
            {
                this.Build();
            }
        }
        #endregion
    }
}
