/*
 * Acts as the view model behind the print dialog: Initialize enumerates the installed print queues
 * and selects one, then ShowPrintDialog (or DisplayPrintDialog) builds a tree of
 * PrintManagerDocument nodes from printable-document providers and opens a PrintDialog bound to
 * this object. The printDialog field set by ShowDialog is shared with Cancel, Print and
 * ShowPropertiesDialog, which close it or use its window handle. SelectedPrinter drives CanPrint,
 * the printer detail texts and whether the print, preview and settings commands can run. Printing
 * and preview hand this whole component to PrintManagerFlowDocumentPaginator, which reads the
 * selected printer and the document tree from it.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Interfaces.PrintManager;
using BelneVel.PrintManager.Dialog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Printing;
using System.Printing.Interop;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Logging;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.PrintManager
{
    #region PrintableDocumentsProvider

    /// <summary>
    /// Configuration entry read as an array from the "BelneVel.PrintableDocumentsProviders"
    /// configuration key; each entry names one component that supplies printable documents.
    /// </summary>
    [XmlRoot("PrintableDocumentsProvider")]
    public class PrintableDocumentsProvider : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Looked up through AtomsServicesComponent.GetServiceFromComponent in
        /// PrintableDocumentsProviders to obtain that component's IPrintableDocumentsProvider.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("The needed printer component.")]
        [Category("General")]
        public string ComponentName { get; set; }
    }

    #endregion

    /// <summary>
    /// Services such as the object store, UI framework and atoms services are fetched lazily
    /// through GetService on first use and then cached in their fields.
    /// </summary>
    [ToolboxItem(false)]
    public class PrintManagerComponent : ViewModelBase, IPrintManager
    {
        #region Fields

        private IAtomsServices atomsServices;

        private bool canPrint;

        private ICommand cancelCommand;

        private List<PrintManagerDocument> documents;

        private IObjectStore objectStore;

        private ICommand printCommand;

        /// <summary>
        /// Holds the most recently opened dialog; Cancel, Print and ShowPropertiesDialog do nothing
        /// with it while it is null.
        /// </summary>
        private PrintDialog printDialog;

        private ICommand printPreviewCommand;

        private List<IPrintableDocumentsProvider> printableDocumentsProviders;

        /// <summary>
        /// Filled by SetPrinter with the local and connected queues; SelectedPrinter is taken from
        /// this list so it matches an item in it.
        /// </summary>
        private List<PrintQueue> printer;

        private ICommand printerSettingsCommand;

        private PrintQueue selectedPrinter;

        private string selectedPrinterComment;

        private string selectedPrinterLocation;

        private string selectedPrinterState;

        private string selectedPrinterType;

        private IUIFramework2 uiFramework;

        #endregion

        public PrintManagerComponent()
            : base("PrintManager")
        {
        }

        #region Properties

        public IDeviceController ActiveDeviceController
        {
            get
            {
                // Looked up on every read rather than cached, so the result follows whichever
                // controller is currently active; it is null when the context is absent or its
                // value is not an IDeviceController.
                var context = UIFramework.GetContext("BelneVel.ActiveDeviceController");
                return context == null ? null : context.Value as IDeviceController;
            }
        }

        public bool CanPrint
        {
            get
            {
                return canPrint;
            }

            // The setter returns early on an unchanged value, so PropertyChanged fires only for
            // real changes; the same pattern is used by the other setters below.
            private set
            {
                if (canPrint == value)
                {
                    return;
                }
                canPrint = value;
                FirePropertyChanged("CanPrint");
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand ?? (cancelCommand = new RelayCommand(Cancel));
            }
        }

        public List<PrintManagerDocument> Documents
        {
            get
            {
                return documents;
            }

            private set
            {
                if (documents == value)
                {
                    return;
                }
                documents = value;
                FirePropertyChanged("Documents");
            }
        }

        public IObjectStore ObjectStore
        {
            get
            {
                if (objectStore == null)
                {
                    objectStore = (IObjectStore)GetService(typeof(IObjectStore));
                }
                return objectStore;
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                // Created once on first access; the can-execute predicate ties the command to a
                // printer being selected, and Print repeats that check for direct calls.
                return printCommand ?? (printCommand = new RelayCommand(Print, x => SelectedPrinter != null));
            }
        }

        public ICommand PrintPreviewCommand
        {
            get
            {
                return printPreviewCommand ?? (printPreviewCommand = new RelayCommand(PrintPreview, x => SelectedPrinter != null));
            }
        }

        public List<PrintQueue> Printer
        {
            get
            {
                return printer;
            }

            private set
            {
                if (printer == value)
                {
                    return;
                }
                printer = value;
                FirePropertyChanged("Printer");
            }
        }

        public ICommand PrinterSettingsCommand
        {
            get
            {
                return printerSettingsCommand ?? (printerSettingsCommand = new RelayCommand(PrinterSettings, x => SelectedPrinter != null));
            }
        }

        public PrintQueue SelectedPrinter
        {
            get
            {
                return selectedPrinter;
            }
            // The order matters: listeners see the new printer first, then the detail texts are
            // refreshed from it, and CanPrint last reflects whether any printer is selected.
            set
            {
                if (selectedPrinter == value)
                {
                    return;
                }
                selectedPrinter = value;
                FirePropertyChanged("SelectedPrinter");
                UpdatePrinterText();
                CanPrint = selectedPrinter != null;
            }
        }

        public string SelectedPrinterComment
        {
            get
            {
                return selectedPrinterComment;
            }

            private set
            {
                if (selectedPrinterComment == value)
                {
                    return;
                }
                selectedPrinterComment = value;
                FirePropertyChanged("SelectedPrinterComment");
            }
        }

        public string SelectedPrinterLocation
        {
            get
            {
                return selectedPrinterLocation;
            }

            private set
            {
                if (selectedPrinterLocation == value)
                {
                    return;
                }
                selectedPrinterLocation = value;
                FirePropertyChanged("SelectedPrinterLocation");
            }
        }

        public string SelectedPrinterState
        {
            get
            {
                return selectedPrinterState;
            }

            private set
            {
                if (selectedPrinterState == value)
                {
                    return;
                }
                selectedPrinterState = value;
                FirePropertyChanged("SelectedPrinterState");
            }
        }

        public string SelectedPrinterType
        {
            get
            {
                return selectedPrinterType;
            }

            private set
            {
                if (selectedPrinterType == value)
                {
                    return;
                }
                selectedPrinterType = value;
                FirePropertyChanged("SelectedPrinterType");
            }
        }

        public IUIFramework2 UIFramework
        {
            get
            {
                if (uiFramework == null)
                {
                    uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
                }
                return uiFramework;
            }
        }

        internal IAtomsServices AtomsServices
        {
            get
            {
                if (atomsServices == null)
                {
                    atomsServices = (IAtomsServices)GetService(typeof(IAtomsServices));
                }
                return atomsServices;
            }
        }

        private List<IPrintableDocumentsProvider> PrintableDocumentsProviders
        {
            get
            {
                if (printableDocumentsProviders == null)
                {
                    printableDocumentsProviders = new List<IPrintableDocumentsProvider>();
                    // Read only once; the list is cached even when the configuration is missing or
                    // empty, so later calls return the same (possibly empty) list without
                    // re-reading.
                    var providers = ConfigurationService.ReadConfiguration("BelneVel.PrintableDocumentsProviders") as PrintableDocumentsProvider[];
                    if (providers != null)
                    {
                        foreach (var provider in providers)
                        {
                            // One provider is added per configured entry, in configuration order,
                            // which is the order CreateNode later queries them in.
                            printableDocumentsProviders.Add(AtomsServicesComponent.GetServiceFromComponent<IPrintableDocumentsProvider>(ComponentFramework, provider.ComponentName));
                        }
                    }
                }
                return printableDocumentsProviders;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Filter the nodes displayed in the print dialog.
        /// </summary>
        /// <param name="searchText">All nodes are displayed if this parameter is null or empty.</param>
        public void Filter(string searchText)
        {
            // Forwards the search text to every root node, and each root recurses into its
            // children.
            if (Documents != null)
            {
                foreach (var document in Documents)
                {
                    document.Filter(searchText);
                }
            }
        }

        public override void Initialize()
        {
            // Fills the printer list and picks the default printer, so this must run before the
            // dialog is shown or Printer is still unset.
            SetPrinter();
        }

        public bool? ShowPrintDialog(IPrintableDocumentsProvider provider, IDomainObject context, params object[] parameters)
        {
            // Declining to save aborts the whole operation and the dialog is never shown.
            if (!AskUserForSaving())
            {
                return false;
            }

            // A device context gets an extra "Cell" grouping node above it, so the single device
            // appears nested the same way as in the full tree built by DisplayPrintDialog.
            var device = context as IDeviceController;
            if (device != null)
            {
                var node = new PrintManagerDocument();
                node.DisplayName = Resources.Strings["Cell"];
                node.Icon = new BitmapImage(new Uri("pack://application:,,,/BelneVel.PrintManager;component/Images/Cell.ico"));

                var deviceNode = CreateNode(new List<IPrintableDocumentsProvider> { provider }, context, parameters);
                deviceNode.Parent = node;

                // Reference comparison with the currently active controller; a match is shown in
                // bold so the user can spot the active device.
                if (context == ActiveDeviceController)
                {
                    deviceNode.FontWeight = FontWeights.Bold;
                }

                node.Documents = new List<PrintManagerDocument>(new[] { deviceNode });
                documents = new List<PrintManagerDocument>(new[] { node });
            }
            else
            {
                Documents = new List<PrintManagerDocument>(
                    new[] 
                    { 
                        CreateNode(new List<IPrintableDocumentsProvider> { provider }, context, parameters)
                    });
            }
            // Marks every root node for printing; through PrintManagerDocument.Print this cascades
            // down to all children, so everything starts checked.
            SelectedAll();
            return ShowDialog();
        }

        /// <summary>
        /// Returns true when printing may go on: either nothing is unsaved, or the user chose Yes
        /// and the solution was saved first. Any answer other than Yes returns false without
        /// saving.
        /// </summary>
        private bool AskUserForSaving()
        {
            if (ObjectStore.Solution.IsDirty)
            {
                var result = MessageBox.Show(Resources.Strings["AskUserForSavingMessage"], Resources.Strings["Print"], MessageBoxButton.YesNo);
                if (result != MessageBoxResult.Yes)
                {
                    return false;
                }
                ObjectStore.Solution.Save();
            }
            return true;
        }

        private void Cancel(object o)
        {
            if (printDialog != null)
            {
                printDialog.Close();
            }
        }

        /// <summary>
        /// Builds one tree node for a context and fills it with the documents of every given
        /// provider. A null context becomes the "Global" node, an ICell or IDeviceController gets
        /// the matching icon (ICell is checked first), and the display name is set only for
        /// INamedDomainModule contexts.
        /// </summary>
        private PrintManagerDocument CreateNode(List<IPrintableDocumentsProvider> providers, IDomainObject context, params object[] paramerters)
        {
            var document = new PrintManagerDocument();
            if (context == null)
            {
                document.DisplayName = Resources.Strings["Global"];
                document.Icon = new BitmapImage(new Uri("pack://application:,,,/BelneVel.PrintManager;component/Images/Global.ico"));
            }
            else
            {
                if (context is ICell)
                {
                    document.Icon = new BitmapImage(new Uri("pack://application:,,,/BelneVel.PrintManager;component/Images/Cell.ico"));
                }
                else if (context is IDeviceController)
                {
                    document.Icon = new BitmapImage(new Uri("pack://application:,,,/BelneVel.PrintManager;component/Images/Controller.ico"));
                }
                var module = context as INamedDomainModule;
                if (module != null)
                {
                    document.DisplayName = module.DisplayName;
                }
            }

            foreach (var provider in providers)
            {
                try
                {
                    // Each provider is queried independently; a null result is skipped and an
                    // exception is logged and swallowed, so one failing provider still leaves the
                    // other providers' documents in the node.
                    var printableDocuments = provider.GetPrintableDocuments(context, paramerters);
                    if (printableDocuments == null)
                    {
                        continue;
                    }

                    foreach (var printableDocument in printableDocuments)
                    {
                        document.Add(printableDocument);
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }

            return document;
        }

        /// <summary>
        /// Builds the full tree: a Global node first, then, when a cell exists, a cell node with
        /// one child per device controller, the active one in bold. It stops early with a message
        /// when no printer is installed, and also stops when the user declines to save.
        /// </summary>
        private void DisplayPrintDialog(object context, object[] parameters)
        {
            if (Printer.Count == 0)
            {
                MessageBox.Show(Resources.Strings["NoPrinterInstalled"], Resources.Strings["Print"], MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (!AskUserForSaving())
            {
                return;
            }

            var documents = new List<PrintManagerDocument>();
            documents.Add(CreateNode(PrintableDocumentsProviders, null));

            var cell = AtomsServices.TheCell;
            if (cell != null)
            {
                var cellNode = CreateNode(PrintableDocumentsProviders, cell);
                documents.Add(cellNode);

                var activeController = ActiveDeviceController;
                foreach (IDeviceController controller in cell.DeviceControllers)
                {
                    var deviceNode = CreateNode(PrintableDocumentsProviders, controller);
                    // Parent is set before cellNode.Add so that the child's Print changes and its
                    // Path can reach the cell node.
                    deviceNode.Parent = cellNode;

                    if (controller == activeController)
                    {
                        deviceNode.FontWeight = FontWeights.Bold;
                    }

                    cellNode.Add(deviceNode);
                }
            }
            Documents = documents;
            ShowDialog();
        }

        private CommandStates DisplayPrintDialogState(object context, object[] parameters)
        {
            return CommandStates.Visible;
        }

        /// <summary>
        /// Any failure while asking for the default queue is turned into null, and SetPrinter then
        /// falls back to the first enumerated queue.
        /// </summary>
        private PrintQueue GetDefaultPrinter()
        {
            try
            {
                return LocalPrintServer.GetDefaultPrintQueue();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The paginator reads the selected printer and the document tree from this component; the
        /// dialog is closed only after printing, whereas PrintPreview leaves it open.
        /// </summary>
        private void Print(object o)
        {
            if (SelectedPrinter == null)
            {
                return;
            }

            var printer = new PrintManagerFlowDocumentPaginator(this);
            printer.Print();

            if (printDialog != null)
            {
                printDialog.Close();
            }
        }

        private void PrintPreview(object o)
        {
            if (SelectedPrinter == null)
            {
                return;
            }

            var printer = new PrintManagerFlowDocumentPaginator(this);
            printer.PrintPreview();
        }

        private void PrinterSettings(object o)
        {
            if (SelectedPrinter == null)
            {
                return;
            }

            ShowPropertiesDialog(SelectedPrinter);
        }

        private void SelectedAll()
        {
            if (Documents == null)
            {
                return;
            }

            foreach (var doc in Documents)
            {
                doc.Print = true;
            }
        }

        /// <summary>
        /// Collects every local and connected queue into Printer and chooses the selection. The
        /// default queue is matched by FullName because GetDefaultPrintQueue returns a separate
        /// PrintQueue object from the enumerated ones; matching by name makes SelectedPrinter an
        /// actual item of Printer. Example: with queues "A" and "B" and default "B", B is selected;
        /// with no default found, A is selected; with no queues, SelectedPrinter stays null and
        /// CanPrint becomes false.
        /// </summary>
        private void SetPrinter()
        {
            var printer = new List<PrintQueue>();
            var defaultPrinter = GetDefaultPrinter();
            PrintQueue selectedPrinter = null;

            PrintServer localPrintServer = null;
            try
            {
                // A failure to open the local print server is logged only, leaving an empty
                // printer list instead of an exception.
                localPrintServer = new LocalPrintServer();
            }
            catch (PrintServerException e)
            {
                DebugLogger.WriteError(e);
            }

            if (localPrintServer != null)
            {
                var printQueues = localPrintServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
                foreach (var printerQueue in printQueues)
                {
                    printer.Add(printerQueue);
                    if (defaultPrinter != null && printerQueue.FullName == defaultPrinter.FullName)
                    {
                        selectedPrinter = printerQueue;
                    }
                }
            }

            Printer = printer;

            if (selectedPrinter == null && printer.Count != 0)
            {
                selectedPrinter = printer[0];
            }

            SelectedPrinter = selectedPrinter;
        }

        /// <summary>
        /// Creates a new dialog window each call and stores it in printDialog for the command
        /// handlers; ShowDialog blocks until it closes and its result is returned.
        /// </summary>
        private bool? ShowDialog()
        {
            printDialog = new PrintDialog(this);
            WindowInteropHelper helper = new WindowInteropHelper(printDialog);
            // Assigns the application's main UI parent window as native owner, so the WPF dialog
            // stays in front of it although that parent is not a WPF Window.
            helper.Owner = AFApplicationCore.TheApplication.MainUIParent.Handle;
            return printDialog.ShowDialog();
        }

        /// <summary>
        /// Opens the driver's native document-properties dialog for the queue and writes the user's
        /// changes back into the queue's UserPrintTicket. The ticket is converted to a DEVMODE byte
        /// buffer, which is pinned so the native call can read and write it in place without the
        /// garbage collector moving it.
        /// </summary>
        private void ShowPropertiesDialog(PrintQueue printerQueue)
        {
            if (printDialog == null)
            {
                return;
            }

            PrintTicketConverter converter = new PrintTicketConverter(printerQueue.FullName, printerQueue.ClientPrintSchemaVersion);
            IntPtr handle = new WindowInteropHelper(printDialog).Handle;
            var ticket = converter.ConvertPrintTicketToDevMode(printerQueue.UserPrintTicket, BaseDevModeType.UserDefault);

            GCHandle hDevMode = GCHandle.Alloc(ticket, GCHandleType.Pinned);
            IntPtr pDevMode = hDevMode.AddrOfPinnedObject();

            // The open print dialog's handle parents the native dialog; the same pinned buffer is
            // passed as input and output, so the edited settings end up in ticket.
            DocumentProperties(handle, IntPtr.Zero, printerQueue.FullName, pDevMode, pDevMode, 14);

            // Conversion back happens while the buffer is still pinned; the handle is freed only
            // afterwards.
            printerQueue.UserPrintTicket = converter.ConvertDevModeToPrintTicket(ticket);
            hDevMode.Free();
        }

        /// <summary>
        /// Returns without changing the texts when no printer is selected. The location falls back
        /// to the queue's port name when the location string is empty, for example an empty
        /// location on a queue using port "LPT1:" shows "LPT1:".
        /// </summary>
        private void UpdatePrinterText()
        {
            if (SelectedPrinter == null)
            {
                return;
            }
            SelectedPrinterState = SelectedPrinter.QueueStatus.ToString();
            SelectedPrinterLocation = selectedPrinter.Location == string.Empty ? selectedPrinter.QueuePort.Name : selectedPrinter.Location;
            SelectedPrinterType = selectedPrinter.QueueDriver.Name;
            SelectedPrinterComment = SelectedPrinter.Comment;
        }

        #endregion

        #region Native methods

        /// <summary>
        /// Imports the Unicode DocumentPropertiesW entry point from winspool.Drv; the printer name
        /// is marshalled as a wide string to match it.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter,
            [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        #endregion
    }
}
