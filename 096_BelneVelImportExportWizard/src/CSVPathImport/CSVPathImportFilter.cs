namespace BelneVel.ImportExportWizard.CSVPathImport
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;
    using System.IO;

    using BelneVel.AtomsServices.Commands;
    using BelneVel.Interfaces.ImportExportWizard;
    using Atoms.Path;

    using Syritia.ObjectStore;
    using Syritia.UIFramework;
    using BelneVel.Atoms;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;

    /// <summary>
    /// Filter for importing CSV path files.
    /// </summary>
    public class CSVPathImportFilter : IImportExportFilter
    {
        private readonly CSVPathImportFactory factory;
        private int currentPageIndex;
        private UserControl currentPage;
        private readonly List<UserControl> pages;
        private readonly CSVPathFormatParser parser;
        private readonly List<TcpReferenceEntry> loadedTcps;
        private readonly List<FrameReferenceEntry> loadedBases;
        private String pathname;
        private ITcpReference toolframe;
        private IFrameReference baseframe;
        private bool finished;

        /// <summary>
        /// Creates a CSV path import filter.
        /// </summary>
        /// <param name="creator">The origin CSV path import factory.</param>
        public CSVPathImportFilter(CSVPathImportFactory creator)
        {
            this.factory = creator;
            this.parser = new CSVPathFormatParser();
            this.loadedTcps = new List<TcpReferenceEntry>();
            this.loadedBases = new List<FrameReferenceEntry>();
            // The parser must exist before this, since FileName and the format setters write into
            // it. StateChanged has no handlers yet, so the setters fire nothing.
            this.Reset();
            this.pages = new List<UserControl>();

            this.pages.Add(new CSVPathImportPage1(this));
            this.pages.Add(new CSVPathImportPage2(this));
            this.factory.ObjectStore.ObjectStoreChanged += this.ObjectStore_ObjectStoreChanged;
            // Must run after both pages exist: the first BaseTcpListChanged is what fills the base
            // and tool lists on the second page.
            this.RefreshBaseAndTcpList();
        }

        void ObjectStore_ObjectStoreChanged(object sender, Syritia.ObjectStore.ObjectStoreChangeEventArgs e)
        {
            this.RefreshBaseAndTcpList();
            // Lets the wizard re-evaluate its buttons after the lists and selections may have
            // changed.
            this.FireStateChanged();
        }

        /// <summary>
        /// Gets the list of available tools.
        /// </summary>
        public IList<TcpReferenceEntry> LoadedTcps
        {
            get
            {
                return this.loadedTcps;
            }
        }

        /// <summary>
        /// Gets or sets the parse format to interpret numbers in the CSV file.
        /// </summary>
        public NumberFormatInfo ParseFormat
        {
            get
            {
                return this.parser.ParseFormat;
            }

            set
            {
                this.parser.ParseFormat = value;
                this.FireStateChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value seperators in the CSV file.
        /// </summary>
        public string ValueSeperators
        {
            get
            {
                return new string(this.parser.SplitCharacters);
            }

            set
            {
                this.parser.SplitCharacters = value.ToCharArray();
                this.FireStateChanged();
            }
        }

        /// <summary>
        /// Gets the list of available bases.
        /// </summary>
        public IList<FrameReferenceEntry> LoadedBases
        {
            get
            {
                return this.loadedBases;
            }
        }

        #region IImportExportFilter

        /// <summary>
        /// Gets the preconditions on which the CSV path import filter is available.
        /// </summary>
        public ImportExportPrecondition Precondition
        {
            get { return ImportExportPrecondition.Cell; }
        }

        /// <summary>
        /// Gets the caption of CSV path import.
        /// </summary>
        public string Caption
        {
            get
            {
                // Yields "CSVIMPORT_DisplayName".
                return this.FormatName + "_DisplayName";
            }
        }

        /// <summary>
        /// Gets or sets the parameters of the CSV path import.
        /// </summary>
        public object[] Parameters { get; set; }

        #endregion

        #region IExportImportFilter

        /// <summary>
        /// Gets the format name of the CSV path import.
        /// </summary>
        public string FormatName
        {
            get { return "CSVIMPORT"; }
        }

        /// <summary>
        /// Gets or sets the file name of the imported CSV file.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.parser.ParseFileName;
            }

            set
            {
                this.parser.ParseFileName = value;
                this.FireStateChanged();
            }
        }

        /// <summary>
        /// Gets or sets the caption of the generated path object in object tree.
        /// </summary>
        public string PathName
        {
            get
            {
                return this.pathname;
            }

            set
            {
                this.pathname = value;
                this.FireStateChanged();
            }
        }


        /// <summary>
        /// Gets or sets the base origin of the generated path object.
        /// </summary>
        public IFrameReference BaseFrame
        {
            get
            {
                return this.baseframe;
            }

            set
            {
                // Interfaces cannot overload ==, so this is a reference comparison, and
                // StateChanged fires only on a real change.
                if (value != this.baseframe)
                {
                    this.baseframe = value;
                    this.FireStateChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool origin of the generated path object.
        /// </summary>
        public ITcpReference ToolFrame
        {
            get
            {
                return this.toolframe;
            }

            set
            {
                if (value != this.toolframe)
                {
                    this.toolframe = value;
                    this.FireStateChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current used page in the import wizard.
        /// </summary>
        public Control CurrentPage
        {
            get
            {
                return this.currentPage;
            }
        }


        /// <summary>
        /// Gets the parsed path data from the imported CSV file.
        /// </summary>
        public List<double[]> ParseResults
        {
            get
            {
              return this.parser.ParseResults;
            }
        }

        /// <summary>
        /// Checks whether the wizard can be cancled.
        /// </summary>
        public bool CanDoClose
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Checks whether it is possible to previous page.
        /// </summary>
        public bool CanDoPrevious
        {
            get
            {
                // On page 1 this allows a step back to the no-page state at -1.
                return this.currentPageIndex > -1 && !this.IsFinished;
            }
        }

        /// <summary>
        /// Checks whether it is possible to next page.
        /// </summary>
        public bool CanDoNext
        {
            get
            {
                // True only at -1 or on page 1, because the second page is the last one.
                return this.currentPageIndex < this.pages.Count - 1 && this.Validate();
            }
        }

        /// <summary>
        /// Checks whether the import wizard is finished,
        /// </summary>
        public bool CanDoFinish
        {
            get
            {
                // After Finish the index equals the page count, so this stays false because
                // finished is set.
                return !this.IsFinished && this.currentPageIndex >= (this.pages.Count - 1) && this.Validate();
            }
        }

        /// <summary>
        /// Checks whether the current page is the last page (Page2).
        /// </summary>
        public bool IsLastPage
        {
            get { return this.currentPageIndex == this.pages.Count - 1; }
        }

        /// <summary>
        /// Checks whether the CSV path import is finished.
        /// </summary>
        public bool IsFinished
        {
            get { return this.finished; }
        }

        /// <summary>
        /// Loads the next page (Page1 => Page2).
        /// </summary>
        public void NextPage()
        {
            if (this.Validate())
            {
                this.currentPageIndex++;
                if (this.currentPageIndex < this.pages.Count)
                {
                    this.currentPage = this.pages[this.currentPageIndex];
                }
                else
                {
                    // Going past the last page returns to the no-page state.
                    this.currentPageIndex = -1;
                    this.currentPage = null;
                }
            }
        }

        /// <summary>
        /// Loads the previous page (Page2 => Page1).
        /// </summary>
        public void PreviousPage()
        {
            this.currentPageIndex--;
            if (this.currentPageIndex > -1)
            {
                this.currentPage = this.pages[this.currentPageIndex];
            }
            else
            {
                this.currentPageIndex = -1;
                this.currentPage = null;
            }
        }

        /// <summary>
        /// Cancels the CSV path import.
        /// </summary>
        public void Cancel()
        {
            this.Shutdown();
        }

        /// <summary>
        /// Finishes the CSV path import.
        /// </summary>
        public void Finish()
        {
            // An index equal to the page count makes Validate return true and IsLastPage false.
            this.currentPageIndex = this.pages.Count;

            // Shutdown runs only when the import succeeds.
            if (this.Commit())
            {
                this.Shutdown();
                this.currentPage = new DefaultPages.DefaultImportSucceededPage();
            }
            else
            {
                this.currentPage = new DefaultPages.DefaultImportFailedPage();
            }
            // Set on success and on failure alike, which disables Previous and Finish afterwards.
            this.finished = true;
        }

        /// <summary>
        /// Reset to initial settings for the import wizard.
        /// </summary>
        private void Reset()
        {
            this.ToolFrame = null;
            this.BaseFrame = null;
            this.PathName = "Import";
            // parser.Reset below replaces this null with an empty string.
            this.FileName = null;
            this.currentPageIndex = -1;
            this.currentPage = null;
            this.finished = false;
            this.parser.Reset();
        }

        /// <summary>
        /// Generate the path data.
        /// </summary>
        /// <returns></returns>
        private bool Commit()
        {
            // Fails when the file cannot be opened or read, or when any field does not parse as a
            // number.
            if (!this.parser.Run())
            {
                return false;
            }

            // Failing the distance check only warns. The import continues when the user answers
            // Yes.
            if (!this.parser.CheckResult())
            {
                if (MessageBox.Show(ImportExportWizard.Properties.Resources.CsvImportQuestion, ImportExportWizard.Properties.Resources.CsvImportQuestionTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }
            }

            return this.ImportSplinePath();
        }

        private void FireStateChanged()
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }

        private bool Validate()
        {
            // The index starts at -1, meaning no page is shown. The first NextPage shows page 1.
            int index = this.currentPageIndex;

            // Outside the page range, including the start index -1, nothing blocks navigation.
            if (index < 0 || index >= pages.Count)
            {
                return true;
            }

            bool isValid = false;
            switch (index)
            {
                case 0:
                    isValid = this.ValidatePage1();
                    break;
                
                case 1:
                    isValid = ValidatePage2();
                    break;
            }

            if (isValid)
            {
                return true;
            }

            return false;
        }

        private bool ValidatePage1()
        {
            // An empty separator set is rejected. String.Split with an empty array would split on
            // whitespace instead.
            if (File.Exists(this.FileName) && this.ValueSeperators!= "")
            {
                return true;
            }

            return false;
        }

        private static bool ValidatePage2()
        {
            return true;
        }

        private bool ImportSplinePath()
        {
            IObjectStore objectStore = this.factory.ObjectStore;
            try
            {
                objectStore.CurrentTransactionDomain.StartTransactionIf("Import Spline Path From CSV");

                var createSplinePath = new CreateSplinePathCommand(objectStore)
                {
                    BaseReference = this.BaseFrame,
                    TcpReference = this.ToolFrame,
                    DisplayName = this.PathName
                };
                createSplinePath.Execute();

                IPath path = createSplinePath.Path;

                if (path == null)
                {
                    // A missing path undoes the transaction, so no empty path is left in the cell.
                    objectStore.CurrentTransactionDomain.RollbackTransaction();
                    return false;
                }

                var createCartesianMotion = new CreateCartesianMotionNodeCommand(objectStore);
                createCartesianMotion.Path = path;
                createCartesianMotion.Index = -1;
                createCartesianMotion.ParentReference = path.FrameReference;

                foreach (var pos in this.ParseResults)
                {
                    // One row with fewer than six values aborts the whole import, and nothing is
                    // created. Columns beyond the sixth are ignored.
                    if (pos.Length < 6)
                    {
                        objectStore.CurrentTransactionDomain.RollbackTransaction();
                        return false;
                    }

                    // Columns 0 to 5 map to X, Y, Z, A, B, C in that order.
                    var frameInfo = default(Frame);
                    frameInfo.X = pos[0];
                    frameInfo.Y = pos[1];
                    frameInfo.Z = pos[2];
                    frameInfo.A = pos[3];
                    frameInfo.B = pos[4];
                    frameInfo.C = pos[5];

                    createCartesianMotion.Positions.Add(frameInfo);
                }

                createCartesianMotion.Execute();

                objectStore.CurrentTransactionDomain.CommitTransaction();

                this.factory.UIFramework.SelectedObject = new SelectionObject(path);
            }
            catch (Exception)
            {
                // Any exception from the commands or the commit undoes the whole import.
                objectStore.CurrentTransactionDomain.RollbackTransaction();
                return false;
            }

            return true;
        }

        //Initialize Base and Tcp List
        public void RefreshBaseAndTcpList()
        {
            var theCell = this.factory.AtomsServices.TheCell;

            this.loadedBases.Clear();
            this.loadedTcps.Clear();

            if (theCell != null)
            {
                var rootObjects = theCell.PhysicalObjects;

                // The null entries let the user pick no base or no tool. They are added only when
                // a cell exists; otherwise both lists stay empty.
                this.loadedBases.Add(new FrameReferenceEntry("No Base", null));
                this.loadedTcps.Add(new TcpReferenceEntry("No Tool", null));

                foreach (var rootObject in rootObjects)
                {
                    var rootObjectName = rootObject.DisplayName ?? "unnamed object";

                    foreach (var geomState in rootObject.GeometricStates)
                    {
                        var geomName = geomState.DisplayName == null ? "" : "[" + geomState.DisplayName + "]";

                        foreach (var frame in geomState.FrameReferences)
                        {
                            var frameName = frame.GeometricFrame.DisplayName ?? "unnamed base";
                            // For example, object "Table", frame "F1" and geometric state "Open"
                            // give "Table(F1)[Open]". The brackets are omitted when the state has
                            // no name.
                            String name = rootObjectName + "(" + frameName + ")" + geomName;

                            // Frames owned by a kinematic machine are not offered as bases. Tool
                            // references are not filtered this way.
                            if (!(frame.PhysicalObject is IKinematicMachine))
                            {
                                this.loadedBases.Add(new FrameReferenceEntry(name, frame));
                            }
                        }

                        foreach (var t in geomState.TcpReferences)
                        {
                            var tcpName = t.Tcp == null ? "unnamed TCP" : t.Tcp.DisplayName;
                            String name = rootObjectName + "(" + tcpName + ")" + geomName;

                            this.loadedTcps.Add(new TcpReferenceEntry(name, t));
                        }
                    }
                }
            }

            bool tcpFound = false;
            bool baseFound = false;

            foreach (TcpReferenceEntry tcpEntry in this.loadedTcps)
            {
                if (tcpEntry.TcpReference == this.ToolFrame)
                {
                    tcpFound = true;
                    break;
                }
            }

            foreach (FrameReferenceEntry baseEntry in this.loadedBases)
            {
                if (baseEntry.FrameReference == this.BaseFrame)
                {
                    baseFound = true;
                    break;
                }
            }

            // A selection no longer in the rebuilt lists is cleared. A null selection always
            // matches when the "No" entries exist.
            if (!tcpFound)
            {
                ToolFrame = null;
            }

            if (!baseFound)
            {
                BaseFrame = null;
            }

            // Fired last, so the pages rebuild their lists after the selections have been
            // corrected.
            this.FireBaseTcpListChanged();
        }

        private void FireBaseTcpListChanged()
        {
            if (BaseTcpListChanged != null)
            {
                BaseTcpListChanged(this, EventArgs.Empty);
            }
        }

        // Notifies if the Base and Tcp lists have been changed.
        public event EventHandler BaseTcpListChanged;
        #region ISyritiaEnvironmentFilter

        /// <summary>
        /// Closes the import wizard.
        /// </summary>
        public void Close()
        {
            this.Shutdown();
        }

        private void Shutdown()
        {
            // Close, Cancel and a successful Finish all come here. Removing a handler that is
            // already gone does nothing.
            this.factory.ObjectStore.ObjectStoreChanged -= this.ObjectStore_ObjectStoreChanged;
        }

        /// <summary>
        /// Notifies if the state has been changed
        /// </summary>
        public event EventHandler StateChanged;

        #endregion
        #endregion
    }

    /// <summary>
    /// Adapter that provides the tcp name with its references.
    /// </summary>
    public class TcpReferenceEntry
    {
        /// <summary>
        /// Creates TCP reference entry
        /// </summary>
        /// <param name="title">The title of TCP entry</param>
        /// <param name="reference">The TCP reference</param>
        public TcpReferenceEntry(string title, ITcpReference reference)
        {
            this.TcpReference = reference;
            this.Title = title;
        }

        /// <summary>
        /// Get or sets the TCP reference.
        /// </summary>
        public ITcpReference TcpReference { get; set; }

        /// <summary>
        /// Gets or sets the TCP tile.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// returns the TCP title.
        /// </summary>
        /// <returns>The TCP title.</returns>
        public override string ToString()
        {
            // ListBox shows this text for each entry.
            return this.Title;
        }
    }

    /// <summary>
    /// Adapter that provides the base name with its reference.
    /// </summary>
    public class FrameReferenceEntry
    {
        /// <summary>
        /// Creates Base reference entry
        /// </summary>
        /// <param name="title">The title of base entry</param>
        /// <param name="reference">The frame reference</param>
        public FrameReferenceEntry(string title, IFrameReference reference)
        {
            this.FrameReference = reference;
            this.Title = title;
        }

        /// <summary>
        /// Gets or sets the frame reference.
        /// </summary>
        public IFrameReference FrameReference { get; set; }

        /// <summary>
        /// Gets or sets the frame title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// returns the base title.
        /// </summary>
        /// <returns>The base title.</returns>
        public override string ToString()
        {
            // ListBox shows this text for each entry.
            return this.Title;
        }
    }
}
