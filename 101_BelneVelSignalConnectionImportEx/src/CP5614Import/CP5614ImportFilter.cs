/*
 * Runs a two-page import wizard: it reads a configuration file and an LDB file, builds a tree with
 * one communication node and one child node per slave address, and on finish writes that tree into
 * the FDT project. Page 1 collects the two file paths. Entering page 2 starts a background worker
 * that parses the configuration file and compares the result with any communication DTM already in
 * the project, marking each node Create, Hold or Delete. Finish then reuses or creates the
 * communication DTM, stores the LDB bytes and file name in it, and creates or deletes device DTMs
 * while signal-provider events are suppressed. The Can* properties combine the page index,
 * per-page validation and the loading flag to enable the wizard buttons.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Syritia.Components;

    using Interfaces.ImportExportWizard;

    using SignalConnection.Common.KrcSpecific;


    public class CP5614ImportFilter : IImportExportFilter
    {
        /// <summary>
        /// Static, so one cached service is shared by every filter instance; it is fetched lazily
        /// on the first PreventEvents call.
        /// </summary>
        private static Syritia.SignalConnection.ISignalConnectionService signalConnectionService;

        private readonly ImportExportWizardsComponent factory;

        private readonly List<UserControl> pages;

        private string cfgFileName;

        private string communicationDtmTemplate;

        /// <summary>
        /// -1 means no page is shown; 0 and 1 index into pages.
        /// </summary>
        private int currentPageIndex;

        private string deviceDtmTemplate;

        private bool hasLock;

        private string ldbFileName;

        /// <summary>
        /// True from the start of the background read until its completed handler runs; while set,
        /// Finish and Previous are disabled.
        /// </summary>
        private bool loadingFile;

        /// <summary>
        /// Set from the worker's Error result; when true, page 2 fails validation and Finish stays
        /// disabled.
        /// </summary>
        private bool readFileFailed;

        private BackgroundWorker readFileWorker;

        public CP5614ImportFilter(ImportExportWizardsComponent creator)
        {
            this.factory = creator;
            // The list order fixes the indexes that the rest of the class relies on: NextPage
            // starts reading at index 1, and Validate maps index 0 to ValidatePage1 and index 1 to
            // ValidatePage2.
            this.pages = new List<UserControl>
                             {
                                 new CP5614ImportPage1(this),
                                 new CP5614ImportPage2(this)
                             };
            this.currentPageIndex = -1;
            this.CurrentPage = null;
            this.IsFinished = false;
            this.cfgFileName = string.Empty;
            this.ldbFileName = string.Empty;
            this.loadingFile = false;
        }

        public event EventHandler StateChanged;

        public bool CanDoFinish
        {
            // With two pages this is true only at index 1, and only after the read succeeded and
            // the worker has finished; once IsFinished is set it stays false.
            get { return !this.IsFinished && this.currentPageIndex >= (this.pages.Count - 1) && this.Validate() && !this.loadingFile; }
        }

        public bool CanDoNext
        {
            get
            {
                if (this.currentPageIndex < -1)
                {
                    return false;
                }

                // Validate returns true for index -1, so Next is always possible from the start;
                // from index 0 it also needs both files to exist.
                return this.currentPageIndex < (this.pages.Count - 1) && this.Validate();
            }
        }

        public bool CanDoPrevious
        {
            get { return this.currentPageIndex > -1 && !this.IsFinished && !this.loadingFile; }
        }

        public Control CurrentPage { get; private set; }

        public string FormatName
        {
            get { return "CP5614IMPORT"; }
        }

        public bool IsFinished { get; private set; }

        public bool IsLastPage
        {
            // Compares with Count - 1, which is index 1 for the two pages built in the
            // constructor.
            get { return this.currentPageIndex == (this.pages.Count - 1); }
        }

        public object[] Parameters { get; set; }

        public ImportExportPrecondition Precondition
        {
            get { return ImportExportPrecondition.FolderSelected; }
        }

        /// <summary>
        /// Resets to no page and asks the worker to stop; the worker checks CancellationPending
        /// between subsystems and between device DTMs.
        /// </summary>
        public void Cancel()
        {
            if (this.hasLock)
            {
                this.hasLock = false;
            }

            this.currentPageIndex = -1;

            if (this.readFileWorker != null)
            {
                this.readFileWorker.CancelAsync();
            }
        }

        public void Close()
        {
            if (this.hasLock)
            {
                this.hasLock = false;
            }

            this.currentPageIndex = -1;
        }

        public void Finish()
        {
            // Events from every IAdapterBase signal provider are suppressed while the project is
            // changed; the finally block resumes them even when an exception escapes.
            this.PreventEvents(true);
            try
            {
                this.CurrentPage.Cursor = Cursors.WaitCursor;
                CP5614ImportPage2 importPage = (CP5614ImportPage2)this.CurrentPage;
                // The maximum is the node count plus one: one step for the communication DTM and
                // one per device node. For example, three slave nodes give a maximum of 4.
                importPage.SetProgressBarVisible(0, this.CommunicationDtmTreeNode.Nodes.Count + 1);
                // Finish runs on the UI thread, so DoEvents lets the page repaint the progress bar
                // between steps.
                Application.DoEvents();

                // Reimport sets Hold when the project already has a communication DTM with the
                // matching class id; otherwise a new one is created under the project root.
                var communicationDtm = this.CommunicationDtmTreeNode.ImportAction == ImportAction.Hold ? this.GetCommunicationDtm() : this.CreateCommunicationDtm();
                // The LDB file is read only now, not on page 1, so it must still exist at the path
                // entered earlier.
                communicationDtm.SetLdbFileContent(this.ReadLdbFile());
                communicationDtm.SetLdbFileName(Path.GetFileName(this.LdbFileName));
                communicationDtm.SetMasterUsed(true);

                importPage.SetProgress();
                Application.DoEvents();

                foreach (DeviceDtmTreeNode deviceDtmTreeNode in this.CommunicationDtmTreeNode.Nodes)
                {
                    // Hold nodes match no case, so existing device DTMs that also appear in the
                    // file stay untouched; only Create and Delete change the project.
                    switch (deviceDtmTreeNode.ImportAction)
                    {
                        case ImportAction.Create:
                            // The new device DTM goes under the first channel of the communication
                            // DTM; see CreateDeviceDtm.
                            var deviceDtm = this.CreateDeviceDtm(communicationDtm);
                            deviceDtm.SetSlaveNumber(deviceDtmTreeNode.SlaveNumber);
                            deviceDtm.SetSlaveName(deviceDtmTreeNode.SlaveName);
                            break;

                        case ImportAction.Delete:
                            this.DeleteDeviceDtm(communicationDtm, deviceDtmTreeNode.SlaveNumber);
                            break;
                    }

                    importPage.SetProgress();
                    Application.DoEvents();
                }

                ((CP5614ImportPage2)this.CurrentPage).ImportVisible = false;
                // The success page replaces page 2, and IsFinished turns off Finish and Previous
                // from then on.
                this.CurrentPage = new CP5614SuccessPage();
                this.IsFinished = true;
                this.CurrentPage.Cursor = Cursors.Default;
            }
            finally
            {
                this.PreventEvents(false);
            }
        }

        public void NextPage()
        {
            // Each move to index 1 creates and starts a new worker, so going back and then forward
            // again reads the files again.
            this.currentPageIndex++;
            if (this.currentPageIndex < this.pages.Count)
            {
                this.CurrentPage = this.pages[this.currentPageIndex];
                if (this.currentPageIndex == 1)
                {
                    this.readFileWorker = new BackgroundWorker();
                    this.readFileWorker.RunWorkerCompleted += this.ReadFileWorkerOnRunWorkerCompleted;
                    this.readFileWorker.DoWork += this.ReadFileWorkerOnDoWork;
                    this.readFileWorker.WorkerSupportsCancellation = true;
                    ((CP5614ImportPage2)this.CurrentPage).UseProgressBar("File");
                    // Set before RunWorkerAsync, so CanDoFinish is already false when the worker
                    // starts, and stays false until the completed handler clears the flag.
                    this.loadingFile = true;
                    this.readFileWorker.RunWorkerAsync();
                }

                this.hasLock = true;
            }
            else
            {
                // Moving past the last page resets the wizard to its no-page state.
                this.currentPageIndex = -1;
                this.CurrentPage = null;
                if (this.hasLock)
                {
                    this.hasLock = false;
                }
            }
        }

        public void PreviousPage()
        {
            // Stepping back from index 0 resets the wizard to its no-page state instead of leaving
            // the index below -1.
            this.currentPageIndex--;
            if (this.currentPageIndex > -1)
            {
                this.CurrentPage = this.pages[this.currentPageIndex];
            }
            else
            {
                this.currentPageIndex = -1;
                this.CurrentPage = null;
                if (this.hasLock)
                {
                    this.hasLock = false;
                }
            }
        }

        /// <summary>
        /// Both path setters fire StateChanged, so the host re-evaluates the Can* properties after
        /// each edit.
        /// </summary>
        internal string CfgFileName
        {
            get
            {
                return this.cfgFileName;
            }

            set
            {
                this.cfgFileName = value;
                this.FireStateChanged();
            }
        }

        /// <summary>
        /// Assigned by ReadSimaticManagerFile on the worker thread; it is null until the first
        /// parse succeeds.
        /// </summary>
        internal CommunicationDtmTreeNode CommunicationDtmTreeNode { get; private set; }

        internal string LdbFileName
        {
            get
            {
                return this.ldbFileName;
            }

            set
            {
                this.ldbFileName = value;
                this.FireStateChanged();
            }
        }

        private string CommunicationDtmTemplate
        {
            // The init XML for the communication DTM type is built once and cached; a null result,
            // when the type is not in the catalog, is not cached, so the lookup runs again next
            // time.
            get { return this.communicationDtmTemplate ?? (this.communicationDtmTemplate = this.GetDeviceInfo("{ACAC6BF8-1C77-4F14-AB5C-92052BAF5E2F}")); }
        }

        private string DeviceDtmTemplate
        {
            get { return this.deviceDtmTemplate ?? (this.deviceDtmTemplate = this.GetDeviceInfo("{A930A5AF-1228-4D60-AB20-89A0B72C4989}")); }
        }

        private Syritia.Fdt.Container.IDtmProxy CreateCommunicationDtm()
        {
            // An empty parent path makes CreateChild add the DTM at the project root; the system
            // tag it returns is then used to look up the proxy.
            var systemTag = ((Jigfdt.Fdt100.IFdtTopology)this.factory.FdtContainer).CreateChild(this.CommunicationDtmTemplate, string.Empty);
            return this.factory.FdtContainer.GetDtmProxyBySystemTag(systemTag);
        }

        private Syritia.Fdt.Container.IDtmProxy CreateDeviceDtm(Syritia.Fdt.Container.IDtmProxy communicationDtm)
        {
            // Requires Children[0] of the communication DTM to be an IFdtChannelProxy; the cast
            // throws otherwise.
            string systemTag = ((Jigfdt.Fdt100.IFdtTopology)this.factory.FdtContainer).CreateChild(this.DeviceDtmTemplate, ((Syritia.Fdt.Container.IFdtChannelProxy)communicationDtm.Children[0]).ChannelPath);
            return this.factory.FdtContainer.GetDtmProxyBySystemTag(systemTag);
        }

        /// <summary>
        /// Removes only the first device DTM whose slave number matches, and returns without doing
        /// anything if there is no channel or the container lacks IFdtTopology.
        /// </summary>
        private void DeleteDeviceDtm(Syritia.Fdt.Container.IProjectNode communicationDtm, uint slaveNumber)
        {
            var fdtChannelProxy = communicationDtm.Children[0] as Syritia.Fdt.Container.IFdtChannelProxy;
            if (fdtChannelProxy == null)
                return;

            foreach (Syritia.Fdt.Container.IDtmProxy deviceDtm in fdtChannelProxy.Children)
            {
                if (deviceDtm.GetSlaveNumber() == slaveNumber)
                {
                    var fdtTopology = this.factory.FdtContainer as Jigfdt.Fdt100.IFdtTopology;
                    if (fdtTopology != null)
                    {
                        fdtTopology.DeleteChild(deviceDtm.SystemTag, fdtChannelProxy.ChannelPath);
                    }

                    break;
                }
            }
        }

        private void FireStateChanged()
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the first top-level project child whose class id matches with an exact,
        /// case-sensitive comparison, and initializes it first; null means there is no earlier
        /// import.
        /// </summary>
        private Syritia.Fdt.Container.IDtmProxy GetCommunicationDtm()
        {
            var fdtContainer = this.factory.FdtContainer;
            foreach (Syritia.Fdt.Container.IDtmProxy dtm in fdtContainer.Project.Children)
            {
                if (dtm.ClassId == "{ACAC6BF8-1C77-4F14-AB5C-92052BAF5E2F}")
                {
                    fdtContainer.EnsureIsInitialized(dtm);
                    return dtm;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the catalog value is upper-cased, so the argument must already be upper-case to
        /// match.
        /// </summary>
        private string GetDeviceInfo(string classId)
        {
            foreach (Syritia.Fdt.Container.IDtmProxy dtmType in this.factory.FdtContainer.DtmCatalog.DtmTypes)
            {
                if (dtmType.ClassId.ToUpper() == classId)
                {
                    return string.Format("<FDT xmlns=\"x-schema:DTMInitSchema.xml\">{0}</FDT>", dtmType.DtmInfo);
                }
            }

            return null;
        }

        private void PreventEvents(bool prevent)
        {
            if (signalConnectionService == null)
            {
                signalConnectionService = Helper.GetService<Syritia.SignalConnection.ISignalConnectionService>(this.factory);
            }

            foreach (IAdapterBase dtmAdapter in signalConnectionService.SignalProviders.OfType<IAdapterBase>())
            {
                if (prevent)
                {
                    dtmAdapter.SuppressEvents();
                }
                else
                {
                    dtmAdapter.ResumeEvents();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. On cancellation it returns quietly, without an error. A parse
        /// or reimport failure throws FileFormatException, which BackgroundWorker passes to the
        /// completed handler as Error.
        /// </summary>
        private void ReadFile(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;

            bool result = this.ReadSimaticManagerFile(worker, e);
            if (worker.CancellationPending)
            {
                return;
            }

            if (!result)
            {
                throw new FileFormatException();
            }

            result = this.Reimport(worker, e);
            if (worker.CancellationPending)
            {
                return;
            }

            if (!result)
            {
                throw new FileFormatException();
            }

            this.CommunicationDtmTreeNode.Sort();
        }

        private void ReadFileWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            // The cursor belongs to a UI control, so the change is marshalled to the UI thread.
            AFApplicationCore.TheApplication.Synchronize(
                () => { this.CurrentPage.Cursor = Cursors.WaitCursor; });

            this.ReadFile(sender, e);
        }

        /// <summary>
        /// Runs after the worker ends by success, failure or cancellation, and clears loadingFile
        /// in each case; only a non-null Error marks the read as failed.
        /// </summary>
        private void ReadFileWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            ((CP5614ImportPage2)this.CurrentPage).ImportVisible = false;
            ((CP5614ImportPage2)this.CurrentPage).UpdateUI();
            this.readFileFailed = runWorkerCompletedEventArgs.Error != null;
            this.loadingFile = false;
            this.FireStateChanged();
            this.CurrentPage.Cursor = Cursors.Default;
        }

        private IEnumerable<byte> ReadLdbFile()
        {
            using (FileStream f = File.Open(this.LdbFileName, FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[f.Length];
                f.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        /// <summary>
        /// One device node is added each time the DP address differs from the previous one. For
        /// example, addresses 3, 3, 5 give nodes 3 and 5. Because slaveNumber starts at 0, a first
        /// address of 0 adds no node.
        /// </summary>
        private bool ReadSimaticManagerFile(BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                var parser = new SimaticManager.SimaticManagerParser(this.cfgFileName);
                var project = parser.ParseResult;

                var commDtmNode = new CommunicationDtmTreeNode
                    {
                        Text = "CP 5614 A2",
                        ImportAction = ImportAction.Create
                    };
                if (project.DpSubsystems != null)
                {
                    uint slaveNumber = 0;
                    foreach (SimaticManager.DpSubsystem dpSubsystem in project.DpSubsystems)
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        if (dpSubsystem.DPADDRESS != null)
                        {
                            // A non-numeric address makes uint.Parse throw; the catch logs it and
                            // returns false.
                            var number = uint.Parse(dpSubsystem.DPADDRESS);
                            if (number != slaveNumber)
                            {
                                commDtmNode.Nodes.Add(
                                    new DeviceDtmTreeNode
                                        {
                                            SlaveNumber = number,
                                            SlaveName = dpSubsystem.PRODUCT_TYPE,
                                            ImportAction = ImportAction.Create
                                        });
                                slaveNumber = number;
                            }
                        }
                    }
                }

                // The tree is published only after the loop, so an exception leaves the previous
                // value in place, while a cancellation publishes the partial tree.
                this.CommunicationDtmTreeNode = commDtmNode;

                return true;
            }
            catch (Exception ex)
            {
                this.factory.Log("ImportExportWizards.SimaticManagerImport", MessageSeverity.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Example: file slaves 3 and 5, project slaves 5 and 7. Node 3 stays Create, node 5
        /// becomes Hold, and a Delete node is added for 7.
        /// </summary>
        private bool Reimport(BackgroundWorker worker, DoWorkEventArgs e)
        {
            var communicationDtm = this.GetCommunicationDtm();
            if (communicationDtm == null)
            {
                // we are not reimport
                return true;
            }

            // Hold on the root makes Finish reuse the existing communication DTM instead of
            // creating a second one.
            this.CommunicationDtmTreeNode.ImportAction = ImportAction.Hold;
            foreach (Syritia.Fdt.Container.IDtmProxy deviceDtm in communicationDtm.Children[0].Children)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                uint slaveNumber = deviceDtm.GetSlaveNumber();
                bool found = false;
                foreach (DeviceDtmTreeNode node in this.CommunicationDtmTreeNode.Nodes)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    if (node.SlaveNumber == slaveNumber)
                    {
                        node.ImportAction = ImportAction.Hold;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    this.CommunicationDtmTreeNode.Nodes.Add(
                        new DeviceDtmTreeNode 
                        { 
                            SlaveNumber = deviceDtm.GetSlaveNumber(), 
                            SlaveName = deviceDtm.GetSlaveName(), 
                            ImportAction = ImportAction.Delete 
                        });
                }
            }

            return true;
        }

        /// <summary>
        /// Any index outside the page range counts as valid, which lets Next work from index -1.
        /// </summary>
        private bool Validate()
        {
            int pageIndex = this.currentPageIndex;
            if (pageIndex < 0 || pageIndex >= this.pages.Count)
            {
                return true;
            }

            bool result = false;
            switch (pageIndex)
            {
                case 0:
                    result = this.ValidatePage1();
                    break;

                case 1:
                    result = this.ValidatePage2();
                    break;
            }

            return result;
        }

        private bool ValidatePage1()
        {
            // Page 1 is valid only when both files exist on disk.
            return File.Exists(this.cfgFileName) && File.Exists(this.ldbFileName);
        }

        private bool ValidatePage2()
        {
            return !this.readFileFailed;
        }
    }
}
