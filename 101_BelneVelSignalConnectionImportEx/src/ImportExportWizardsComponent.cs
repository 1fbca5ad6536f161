using System.Collections.Generic;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.SignalConnection.ImportExportWizards.CP5614Import;
using BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import;
using BelneVel.SignalConnection.ImportExportWizards.MpProjectExport;
using BelneVel.SignalConnection.ImportExportWizards.MpProjectImport;
using BelneVel.SignalConnection.ImportExportWizards.ProfinetImport;
using BelneVel.SignalConnection.ImportExportWizards.SymbolTableExport;
using BelneVel.SignalConnection.ImportExportWizards.SymbolTableImport;

namespace BelneVel.SignalConnection.ImportExportWizards
{
    /// <summary>
    /// Component that hands the import/export wizard the signal connection filters (I/O connections,
    /// symbol table, PLC project, device descriptions, PROFINET and CP5614 imports) and gives them
    /// the services of the component framework.
    /// </summary>
    public class ImportExportWizardsComponent : SyritiaComponent, IImportExportFactory
    {
        /// <summary>
        /// Gets the UI framework; null when the program has none.
        /// </summary>
        public IUIFramework2 UIFramework
        {
            get { return this.GetService<IUIFramework2>(); }
        }

        /// <summary>
        /// Gets the object store; null when the program has none.
        /// </summary>
        public IObjectStore ObjectStore
        {
            get { return this.GetService<IObjectStore>(); }
        }

        /// <summary>
        /// Gets the atoms services (the cell of the open project).
        /// </summary>
        public IAtomsServices AtomsServices
        {
            get { return this.GetService<IAtomsServices>(); }
        }

        /// <summary>
        /// Gets the FDT container of the open project.
        /// </summary>
        public ISyritiaFdtContainer FdtContainer
        {
            get { return this.GetService<ISyritiaFdtContainer>(); }
        }

        /// <summary>
        /// One filter per supported format.
        /// </summary>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
        {
            return new List<IImportExportFilter>
            {
                new IOConnectionsExportFilter(this),
                new IOConnectionsImportFilter(this),
                new SymbolTableExportFilter(this.UIFramework),
                new SymbolTableImportFilter(this),
                new MpProjectExportFilter(this),
                new MpProjectImportFilter(this),
                new DeviceDescriptionImportFilter(this),
                new ProfinetImportFilter(this),
                new CP5614ImportFilter(this)
            };
        }

        /// <summary>
        /// Writes a message of the resource <paramref name="messageResource"/> to the message window
        /// (category "ImportExportWizards").
        /// </summary>
        public void Log(string messageResource, MessageSeverity severity, params object[] parameters)
        {
            IMessageLog2 log = this.GetService<IMessageLogs2>()?.GetMessageLog("ImportExportWizards");
            if (log != null)
            {
                log.LocalizableMessage(messageResource, severity, parameters);
            }
            else
            {
                System.Diagnostics.Trace.TraceWarning(messageResource);
            }
        }
    }
}
