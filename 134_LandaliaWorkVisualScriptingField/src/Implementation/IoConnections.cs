using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.UIFramework;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

using Exporter = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Exporter;
using Importer = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Importer;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to the IO connections
    /// </summary>
    /// <seealso cref="IoConnections"/>
    public class IoConnections : ScriptingObject, IIoConnections
    {
        private const string ActiveDeviceControllerContextName = "BelneVel.ActiveDeviceController";
        
        private readonly IDeviceController controller;
        private readonly ICommonResourceService2 resoureService;
        private readonly ISignalConnectionService signalConnectionService;
        private readonly IUIFramework2 uiFramework;
        private ScriptingFieldbusProvider fieldbusSignals;
        private ScriptingKrcSignalProvider krcSignalProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="IoConnections" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="controller">The controller.</param>
        public IoConnections([NotNull] IContainer container, IDeviceController controller)
            : base(container, controller)
        {
            this.controller = controller;
            this.signalConnectionService = container.Resolve<ISignalConnectionService>();
            this.uiFramework = container.Resolve<IUIFramework2>();
            this.resoureService = container.Resolve<ICommonResourceService2>();
        }

        /// <summary>
        /// Exports the mapping as XML.
        /// </summary>
        /// <param name="filePath">The output file path.</param>
        /// <exception cref="System.InvalidOperationException">IO connections can only be exported for the active controller.</exception>
        [SuppressMessage("WorkVisual", "WV006:ExceptionsMustBeClearlyDocumentedUsingDevExceptions", Justification = "Exception is important for scripting api.")]
        public void ExportXml(string filePath)
        {
            // Equality here uses object.Equals, unlike the reference check in
            // FieldbusConfiguration.
            if (!object.Equals(uiFramework.GetContext(ActiveDeviceControllerContextName).Value, this.controller))
            {
                throw new System.InvalidOperationException("IO connections can only be exported for the active controller.");
            }

            Exporter exporter = new Exporter();
            // The connection service is expected to also implement IConnectionToolPersistence;
            // otherwise the cast throws InvalidCastException.
            exporter.ReadData(this.signalConnectionService, (IConnectionToolPersistence)this.signalConnectionService).Save(filePath);
        }

        /// <summary>
        /// Imports the mapping from XML.
        /// </summary>
        /// <param name="filePath">The input file path.</param>
        /// <param name="clearExistingConnections">Clear existing connections in IO connection tool.</param>
        /// <exception cref="System.InvalidOperationException">IO connections can only be imported for the active controller.</exception>
        [SuppressMessage("WorkVisual", "WV006:ExceptionsMustBeClearlyDocumentedUsingDevExceptions", Justification = "Exception is important for scripting api.")]
        public void ImportXml(string filePath, bool clearExistingConnections)
        {
            IList<string> errors;
            // Errors are thrown away; call the overload with the out parameter to see them.
            ImportXml(filePath, clearExistingConnections, out errors);
        }

        /// <summary>
        /// Imports the mapping from XML, including the error information.
        /// </summary>
        /// <param name="filePath">The input file path.</param>
        /// <param name="clearExistingConnections">Clear existing connections in IO connection tool.</param>
        /// <param name="errors">The error messages.</param>
        /// <exception cref="System.InvalidOperationException">IO connections can only be imported for the active controller.</exception>
        [SuppressMessage("WorkVisual", "WV006:ExceptionsMustBeClearlyDocumentedUsingDevExceptions", Justification = "Exception is important for scripting api.")]
        public void ImportXml(string filePath, bool clearExistingConnections, out IList<string> errors)
        {
            if (!object.Equals(uiFramework.GetContext(ActiveDeviceControllerContextName).Value, this.controller))
            {
                throw new System.InvalidOperationException("IO connections can only be imported for the active controller.");
            }

            var data = ConnectionsData.Load(filePath);

            Importer importer = new Importer();
            importer.Import(data, clearExistingConnections, controller, this.signalConnectionService, (IConnectionToolPersistence)this.signalConnectionService);

            // The errors list is always non-null after a successful import, and it is empty when
            // the importer reports no errors.
            errors = new List<string>();
            if (importer.Errors != null)
            {
                foreach (MessageInfo message in importer.Errors)
                {
                    // Each message key is looked up as a resource format string and filled with
                    // the message arguments.
                    errors.Add(string.Format(this.resoureService.GetString(message.MessageKey), message.MessageArguments.Cast<object>().ToArray()));
                }
            }
        }

        /// <summary>
        /// Gets the provider.
        /// </summary>
        /// <param name="name">The display or system name.</param>
        /// <returns>The provider or null if not found.</returns>
        public IScriptingSignalProvider GetProvider(string name)
        {
            foreach (var provider in this.signalConnectionService.SignalProviders)
            {
                // DisplayName is dereferenced directly, so a provider with a null DisplayName
                // throws. SystemName is compared null-safely. Both comparisons ignore case.
                if (provider.DisplayName.Equals(name, System.StringComparison.InvariantCultureIgnoreCase) || 
                    string.Equals(provider.SystemName, name, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return new ScriptingSignalProvider(this.Container, provider);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the KRC signals.
        /// </summary>
        /// <value>
        /// The KRC signals.
        /// </value>
        public IScriptingKrcSignalProvider KrcSignals => this.krcSignalProvider ?? (this.krcSignalProvider = new ScriptingKrcSignalProvider(Container, this.signalConnectionService.GetSignalProvider("KrcIoAdapter")));

        /// <summary>
        /// Gets the Fieldbus signal.
        /// </summary>
        /// <value>
        /// The Fieldbus signals.
        /// </value>
        public IScriptingFieldbusProvider FieldbusSignals => this.fieldbusSignals ?? (this.fieldbusSignals = new ScriptingFieldbusProvider(Container, this.signalConnectionService.GetSignalProvider("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")));

        /// <summary>
        /// Gets the providers.
        /// </summary>
        /// <value>
        /// The signal providers.
        /// </value>
        public IEnumerable<IScriptingSignalProvider> GetProviders()
        {
            // A new wrapper is made for each provider on each enumeration.
            foreach (var item in this.signalConnectionService.SignalProviders)
            {
                yield return new ScriptingSignalProvider(base.Container, item);
            }
        }
    }
}
