/*
 * Drives a page-by-page wizard, and a silent mode, for importing device description files. A
 * private State value decides which page control CurrentPage builds and what the CanDo and
 * IsLastPage properties return. NextPage and PreviousPage move between states, and each change
 * drops the cached page and raises StateChanged so the host can redraw. Leaving the OpenFile state
 * parses the chosen files through the packages manager, which then supplies the missing files,
 * devices to install and devices to uninstall for the later pages. Finish installs the packages
 * and starts an asynchronous catalog update; its completion callback rewrites the finish page
 * message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    internal class DeviceDescriptionImportFilter : IImportExportFilter, ICanRunSilent, ISupportCancel, IDeviceDescriptionImportFilter
    {
        /// <summary>
        /// The backing field is static, so FilterIndex is shared by every instance of this filter
        /// rather than kept per instance.
        /// </summary>
        private static int filterIndex;

        private readonly DeviceDescriptionPackagesManager packagesManager;
        /// <summary>
        /// Set by the catalog update callback; in the Finished state CanCancel stays false until
        /// this is true.
        /// </summary>
        private bool catalogUpdated;
        private Configuration.ImportDeviceDescriptionConfiguration configuration;
        private Control currentPage;
        private State currentState;
        private Bitmap errorIcon;
        private string[] fileNames;
        /// <summary>
        /// Set whenever FileNames changes and cleared when PageAfterOpenFile parses, so going back
        /// and forward without a new selection does not parse the same files again.
        /// </summary>
        private bool newDeviceDescriptionsSelected;

        public DeviceDescriptionImportFilter(ImportExportWizardsComponent owner)
        {
            // The field starts at 0, which is not a State member, so this assignment counts as a
            // change and runs the setter's page reset.
            this.CurrentState = State.Start;
            Owner = owner;
            packagesManager = new DeviceDescriptionPackagesManager(this);
        }

        /// <summary>
        /// Windows COM lookup that maps a class id to its registered ProgID; RunSilent uses it to
        /// report the installed device classes.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int ProgIDFromCLSID([In] ref Guid clsid, [MarshalAs(UnmanagedType.LPWStr)] out string lplpszProgID);

        #region IDeviceDescriptionImportFilter Members

        #region IImportExportFilter Members

        public event EventHandler StateChanged;

        /// <summary>
        /// Expects the full path of one device description file in Parameters[0] and throws
        /// FileNotFoundException if it is absent. The returned dictionary holds exactly one key:
        /// "Ignore" when no configured pattern matches, "Error" when no package could be created,
        /// or "ProgIds" with the collected ProgIDs after installing. Unlike Finish, no catalog
        /// update is started here.
        /// </summary>
        public IDictionary<object, object> RunSilent()
        {
            Dictionary<object, object> resultDictionary = new Dictionary<object, object>();

            var fullFileName = this.Parameters[0] as string;
            if (fullFileName == null || !File.Exists(fullFileName))
            {
                throw new FileNotFoundException("The file was not found");
            }

            // Stored as folder plus bare name, the same shape LoadSelectedDeviceDescriptions
            // reads; the FileNames setter also raises StateChanged.
            this.FileNames = new[] { Path.GetFileName(fullFileName) };
            this.DeviceDescriptionsFolder = Path.GetDirectoryName(fullFileName);

            // Patterns from every configured description are flattened into one list, so a match
            // against any of them lets the import go on.
            if (!MatchConfigFilePattern(fullFileName, this.Configuration.DeviceDescriptions.SelectMany(x => x.FilePattern).ToList()))
            {
                // Only this early return marks the filter Finished; the "Error" branch below
                // leaves the state as it was.
                this.CurrentState = State.Finished;
                resultDictionary.Add("Ignore", "File with this extension not to import!");
                return resultDictionary;
            }

            this.DeviceDescription = this.packagesManager.CreateSinglePackageToInstall(fullFileName,
                this.Configuration.DeviceDescriptions);
            if (this.DeviceDescription == null)
            {
                resultDictionary.Add("Error", "ClassId not found");
                return resultDictionary;
            }

            this.packagesManager.InstallPackages();

            List<string> progIds = new List<string>();
            foreach (Guid classId in this.packagesManager.GetDevicesClassIds())
            {
                string progId;
                // ProgIDFromCLSID takes the class id by ref, and a foreach iteration variable
                // cannot be passed by ref, so it is copied into a local first.
                Guid theClassId = classId;
                ProgIDFromCLSID(ref theClassId, out progId);
                // Class ids without a registered ProgID give a null or empty string and are left
                // out of the result.
                if (!string.IsNullOrEmpty(progId))
                {
                    progIds.Add(progId);
                }
            }

            this.CurrentState = State.Finished;
            resultDictionary.Add("ProgIds", progIds);
            return resultDictionary;
        }

        /// <summary>
        /// For each pattern in turn, lists the files in the file's own folder that match it and
        /// returns true as soon as the exact fileName string is among them, so fileName must be
        /// spelled the way Directory.GetFiles builds paths from that folder. Example: "C:\dd\a.xml"
        /// with patterns "*.xdd" then "*.xml" is not in the first listing and is found in the
        /// second. An empty pattern list or a file without a parent directory gives false.
        /// </summary>
        private static bool MatchConfigFilePattern(string fileName, List<string> filePatternStrings)
        {
            foreach (string patternString in filePatternStrings)
            {
                DirectoryInfo directoryOfFile = new FileInfo(fileName).Directory;
                if (directoryOfFile == null)
                {
                    return false;
                }
                
                string[] matchingFiles = Directory.GetFiles(directoryOfFile.ToString(), patternString);
                if (matchingFiles.Contains(fileName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the configurationData needed to import device descriptions.
        /// </summary>
        public Configuration.ImportDeviceDescriptionConfiguration Configuration
        {
            get { 
                // Read from the configuration service on first use under the fixed key and then
                // cached; the cast throws if the service returns another type.
                return this.configuration ?? (this.configuration = (Configuration.ImportDeviceDescriptionConfiguration)Owner.ConfigurationService.ReadConfiguration("BelneVel.ImportExportFilter.DeviceDescriptions")); }
        }

        /// <summary>
        /// Gets the configured DeviceDescription imported in this filter
        /// </summary>
        public Configuration.DeviceDescription DeviceDescription { get; set; }

        /// <summary>
        /// Gets a value indicating whether the 'finish' possibility is available to the user or not.
        /// </summary>
        public bool CanDoFinish
        {
            get
            {
                // Finish is offered on the install page only when there is something to install
                // and nothing to uninstall; otherwise the user must go on to the uninstall page,
                // where Finish is always allowed.
                switch (CurrentState)
                {
                    default:
                        throw new InvalidOperationException();
                    case State.ShowDevicesToInstall:
                        return packagesManager.DevicesToUninstall.Count == 0 && packagesManager.DevicesToInstall.Count != 0;
                    case State.ShowDevicesToUninstall:
                        return true;
                    case State.Start:
                    case State.ShowMissingFiles:
                    case State.OpenFile:
                    case State.Finished:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the 'next' possibility is available to the user or not.
        /// </summary>
        public bool CanDoNext
        {
            get
            {
                switch (CurrentState)
                {
                    default:
                        throw new InvalidOperationException();
                    case State.Start:
                        return true;
                    case State.ShowMissingFiles:
                        // Only missing files flagged Required block the way forward; optional ones
                        // are just listed.
                        return !packagesManager.MissingFiles.Any(x => x.Required);
                    case State.ShowDevicesToInstall:
                        // Next from the install page leads to the uninstall page, so it is enabled
                        // only when both lists are non-empty, the counterpart of CanDoFinish for
                        // this state.
                        return packagesManager.DevicesToUninstall.Count != 0 && packagesManager.DevicesToInstall.Count != 0;
                    case State.OpenFile:
                        // FileNames is set to null on leaving Start, so Next stays disabled here
                        // until the open file page assigns a selection.
                        return this.FileNames != null;
                    case State.ShowDevicesToUninstall:
                    case State.Finished:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the 'previous' possibility is available to the user or not.
        /// </summary>
        public bool CanDoPrevious
        {
            get
            {
                switch (CurrentState)
                {
                    default:
                        throw new InvalidOperationException();
                    case State.OpenFile:
                    case State.ShowMissingFiles:
                    case State.ShowDevicesToInstall:
                    case State.ShowDevicesToUninstall:
                        return true;
                    case State.Start:
                    case State.Finished:
                        return false;
                }
            }
        }

        public Control CurrentPage
        {
            get
            {
                // The control is built once per state and kept until the CurrentState setter
                // clears it; the Start state has no page and yields null.
                if (currentPage == null)
                {
                    switch (CurrentState)
                    {
                        default:
                            throw new InvalidOperationException();
                        case State.Start:
                            break;
                        case State.OpenFile:
                            currentPage = new OpenFileControl(this);
                            break;
                        case State.ShowDevicesToInstall:
                            // One control type serves both device lists, told apart by the caption
                            // resource and the list passed in.
                            currentPage = new ShowDevicesControl(this, GetResourceText("ImportExportWizards.DevicesToImport"), packagesManager.DevicesToInstall);
                            break;
                        case State.ShowDevicesToUninstall:
                            currentPage = new ShowDevicesControl(this, GetResourceText("ImportExportWizards.DevicesToUninstall"), packagesManager.DevicesToUninstall);
                            break;
                        case State.Finished:
                            currentPage = new FinishControl(this);
                            break;
                        case State.ShowMissingFiles:
                            currentPage = new MissingFilesControl(this, packagesManager.MissingFiles);
                            break;
                    }
                }

                return currentPage;
            }
        }

        public string FormatName
        {
            get { return "DeviceDescription"; }
        }

        public bool IsFinished
        {
            get
            {
                switch (CurrentState)
                {
                    default:
                        throw new InvalidOperationException();
                    case State.Start:
                    case State.OpenFile:
                    case State.ShowMissingFiles:
                    case State.ShowDevicesToInstall:
                    case State.ShowDevicesToUninstall:
                        return false;
                    case State.Finished:
                        return true;
                }
            }
        }

        public bool IsLastPage
        {
            get
            {
                switch (CurrentState)
                {
                    default:
                        throw new InvalidOperationException();
                    case State.Start:
                    case State.OpenFile:
                    case State.ShowMissingFiles:
                        return false;
                    case State.ShowDevicesToInstall:
                        // If there are no devices to delete then the install page is the last one.
                        return packagesManager.DevicesToUninstall.Count == 0 && packagesManager.DevicesToInstall.Count != 0;
                    case State.ShowDevicesToUninstall:
                    case State.Finished:
                        return true;
                }
            }
        }

        public object[] Parameters { get; set; }

        public ImportExportPrecondition Precondition
        {
            get
            {
                return ImportExportPrecondition.OfflineSerializer;
            }
        }

        /// <summary>
        /// Cancel and Close only return to Start, which drops the current page; neither undoes an
        /// install already done by Finish.
        /// </summary>
        public void Cancel()
        {
            CurrentState = State.Start;
        }

        public void Close()
        {
            CurrentState = State.Start;
        }

        public void Finish()
        {
            // Installation runs synchronously here; only the catalog update that follows is
            // asynchronous.
            packagesManager.InstallPackages();

            var updateDtmsCatalogHelper = new UpdateDtmsCatalogHelper(Owner.FdtContainer, packagesManager.GetDevicesClassIds().ToList());
            // The handler is attached before the update starts, so an early completion still
            // reaches it.
            updateDtmsCatalogHelper.UpdateCatalogFinished += UpdateDtmsCatalogFinished;
            updateDtmsCatalogHelper.UpdateDtmsCatalogAsync();

            // The state moves to Finished at once, before the catalog update completes;
            // UpdateDtmsCatalogFinished later changes the finish page text and lets CanCancel turn
            // true.
            this.CurrentState = State.Finished;
        }

        public void NextPage()
        {
            switch (CurrentState)
            {
                case State.Start:
                    // Clearing the selection makes the open file page start empty and keeps
                    // CanDoNext false until a file is chosen.
                    FileNames = null;
                    CurrentState = State.OpenFile;
                    break;
                case State.OpenFile:
                    // Parsing happens here, and its result decides whether the missing files page
                    // is shown or skipped.
                    PageAfterOpenFile();
                    break;
                case State.ShowMissingFiles:
                    CurrentState = State.ShowDevicesToInstall;
                    break;
                case State.ShowDevicesToInstall:
                    // An empty install list has no uninstall step, so Next from here is rejected
                    // with an exception.
                    if (packagesManager.DevicesToInstall.Count != 0)
                    {
                        CurrentState = State.ShowDevicesToUninstall;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        public void PreviousPage()
        {
            switch (CurrentState)
            {
                case State.ShowMissingFiles:
                    CurrentState = State.OpenFile;
                    break;
                // Back from the install page skips the missing files page, even if it was shown on
                // the way in.
                case State.ShowDevicesToInstall:
                    CurrentState = State.OpenFile;
                    break;
                case State.ShowDevicesToUninstall:
                    CurrentState = State.ShowDevicesToInstall;
                    break;
                case State.OpenFile:
                    CurrentState = State.Start;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion

        #region ISupportCancel Members

        public bool CanCancel
        {
            // Cancel is always possible before Finished; after Finish it waits until the catalog
            // update has reported back through catalogUpdated.
            get { return CurrentState != State.Finished || catalogUpdated; }
        }

        #endregion

        #endregion

        public string Caption
        {
            get { return "DeviceDescriptionImport"; }
        }

        public string DeviceDescriptionsFolder { get; set; }

        public string[] FileNames
        {
            get { return fileNames; }
            set
            {
                // Arrays are compared by reference, so assigning the same array instance again
                // does not mark the selection as new.
                if (fileNames != value)
                {
                    fileNames = value;
                    newDeviceDescriptionsSelected = true;
                    FireStateChanged();
                }
            }
        }

        public ImportExportWizardsComponent Owner { get; private set; }

        internal int FilterIndex
        {
            get { return filterIndex; }
            set { filterIndex = value; }
        }

        private State CurrentState
        {
            get { return currentState; }
            set
            {
                // Setting the current state again does nothing: no page rebuild and no event.
                if (currentState != value)
                {
                    currentState = value;
                    // Clearing the cached page makes the next CurrentPage read build the control
                    // for the new state.
                    currentPage = null;
                    FireStateChanged();
                }
            }
        }

        private Bitmap ErrorIcon
        {
            get { return errorIcon ?? (errorIcon = GetIcon("WindowFailure.Icon")); }
        }

        internal string GetResourceText(string resourceName)
        {
            return Owner.CommonResourceService.GetString(resourceName);
        }

        private void FireStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        private Bitmap GetIcon(string name)
        {
            // Asks for a 32 by 32 icon first and falls back to the service's default size; null
            // when neither exists.
            System.Drawing.Icon icon = Owner.CommonResourceService.GetIcon(name, 32, 32) ?? Owner.CommonResourceService.GetIcon(name);
            return icon != null ? icon.ToBitmap() : null;
        }

        /// <summary>
        /// Loads (parses) all selected device descriptions.
        /// </summary>
        /// <returns>A <see cref="WorkVisualCommonUI.Progress.ProgressResult"/> with the result of the operation.</returns>
        private WorkVisualCommonUI.Progress.ProgressResult LoadSelectedDeviceDescriptions()
        {
            // Parsing runs inside a modal progress dialog with a cancel button, and its reporter r
            // is passed on to the packages manager.
            var reporter = new WorkVisualCommonUI.Progress.ModalProgressReporter(
                GetResourceText("ImportExportWizards.ParsingDeviceDescription"), new WorkVisualCommonUI.Progress.ProgressDialogSettings
                {
                    ShowCancelButton = true,
                });

            return reporter.Execute(r =>
            {
                var result = new WorkVisualCommonUI.Progress.ProgressResult();
                // No exception leaves the delegate; each is stored in result.Error and logged, and
                // PageAfterOpenFile turns a failure into its own exception.
                try
                {
                    packagesManager.ProcessDeviceDescriptionFiles(DeviceDescriptionsFolder, FileNames, r);
                }
                catch (XmlException xmlEx)
                {
                    // An XmlException without SourceUri is reported without a file name.
                    if (xmlEx.SourceUri != null)
                    {
                        // Prefixes the message with the file name taken from SourceUri through the
                        // ErrorAtFile format, keeping the XmlException as inner exception.
                        result.Error = new Exception(string.Format(Resources.ErrorAtFile, Path.GetFileName(xmlEx.SourceUri), xmlEx.Message), xmlEx);
                    }
                    else
                    {
                        result.Error = xmlEx;
                    }
                    CoreUtil.Logging.DebugLogger.WriteError(xmlEx);
                }
                catch (Exception ex)
                {
                    result.Error = ex;
                    CoreUtil.Logging.DebugLogger.WriteError(ex);
                }

                return result;
            });
        }

        private void PageAfterOpenFile()
        {
            // When the selection is unchanged, this default result is checked instead of parsing
            // again, and the packages manager keeps the data from the last parse.
            WorkVisualCommonUI.Progress.ProgressResult loadDevDescResult = new WorkVisualCommonUI.Progress.ProgressResult();
            if (newDeviceDescriptionsSelected)
            {
                newDeviceDescriptionsSelected = false;
                loadDevDescResult = LoadSelectedDeviceDescriptions();
            }

            if (loadDevDescResult != null && loadDevDescResult.OperationFailed)
            {
                // The flag is restored so the next Next press parses the files again; the state
                // stays OpenFile because the throw comes before any state change.
                newDeviceDescriptionsSelected = true;
                throw new Exception(string.Format(Resources.ProcessingFilesFail, loadDevDescResult.Error.Message), loadDevDescResult.Error);
            }

            // Any missing file, required or not, sends the user through the missing files page
            // first.
            if (packagesManager.MissingFiles.Count != 0)
            {
                CurrentState = State.ShowMissingFiles;
            }
            else
            {
                CurrentState = State.ShowDevicesToInstall;
            }
        }

        #region UpdateDtmsCatalog

        /// <summary>
        /// Completion callback of the asynchronous catalog update, which may arrive on a thread
        /// other than the page's. It records completion for CanCancel and then runs the GUI work on
        /// the page's thread through Control.Invoke when that is needed.
        /// </summary>
        private void UpdateDtmsCatalogFinished(AsyncCompletedEventArgs eventArgs)
        {
            catalogUpdated = true;
            // CurrentPage is rebuilt lazily; in the Start state it is null and there is no GUI to update.
            Control page = CurrentPage;
            if (page == null)
            {
                // With no page there is nothing to show the outcome on, so an error is only
                // logged.
                if (eventArgs.Error != null)
                {
                    CoreUtil.Logging.DebugLogger.WriteError(eventArgs.Error);
                }
                return;
            }

            if (page.InvokeRequired)
            {
                page.Invoke(new Action<AsyncCompletedEventArgs>(UpdateGuiAfterUpdateDtmsCatalog), eventArgs);
            }
            else
            {
                UpdateGuiAfterUpdateDtmsCatalog(eventArgs);
            }
        }

        private void UpdateGuiAfterUpdateDtmsCatalog(AsyncCompletedEventArgs eventArgs)
        {
            if (eventArgs.Error != null)
            {
                CoreUtil.Logging.DebugLogger.WriteError(eventArgs.Error);
            }

            // If the user has already left the finish page, only StateChanged is raised so the
            // host can read CanCancel again.
            FinishControl finishPage = CurrentPage as FinishControl;
            if (finishPage == null)
            {
                FireStateChanged();
                return;
            }

            string resourceName = "ImportExportWizards.DeviceDescriptionComplete";
            // Error is checked after Cancelled, so it wins when both are set: a cancelled update
            // with an error shows the failed message.
            if (eventArgs.Cancelled)
            {
                resourceName = "ImportExportWizards.UpdateCatalogAborted";
            }
            if (eventArgs.Error != null)
            {
                resourceName = "ImportExportWizards.UpdateCatalogFailed";
            }

            string message = GetResourceText(resourceName);
            // The error icon appears for both abort and failure; a successful update shows no
            // icon.
            Bitmap icon = eventArgs.Error != null || eventArgs.Cancelled ? ErrorIcon : null;
            finishPage.ChangeMessage(message, icon);

            FireStateChanged();
        }
        #endregion UpdateDtmsCatalog

        private enum State
        {
            /// <summary>
            /// Numbering starts at 1 so the field's zero default is not a valid state; see the
            /// constructor.
            /// </summary>
            Start = 1,
            OpenFile,
            ShowMissingFiles,
            ShowDevicesToInstall,
            ShowDevicesToUninstall,
            Finished
        }
    }
}
