namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using BelneVel.Interfaces.ImportExportWizard;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisual.Trace.Analysis.ImportExport.Interfaces;

    /// <summary>
    /// The ImportExportFilter implements the IImportExportFilter interface.
    /// It realizes the import export functionality for working with trace analysis data in between measurements inside the WorkVisual environment
    /// </summary>
    public class ImportExportFilter : IImportExportFilter
    {
        /// <summary>
        /// Static, so the selection is shared by every filter instance and is kept between wizard
        /// runs in the same process.
        /// </summary>
        private static List<string> sourcePaths = new List<string>();

        /// <summary>
        /// The context necessary for this filter, which holds the factory context.
        /// </summary>
        private readonly ImportExportWizardsComponent factory;
        private readonly ITraceResultsImportExport traceResultsImportExport;
        private int currentPageIndex;
        private UserControl currentPage;
        private readonly List<UserControl> pages;
        private bool finished;

        private string traceResultDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportFilter"/> class.
        /// </summary>
        /// <param name="creator">The factory or null if standalone.</param>
        /// <param name="traceResultsImportExport">interface for reading/writing trace result import/export</param>
        public ImportExportFilter(ImportExportWizardsComponent creator, ITraceResultsImportExport traceResultsImportExport)
        {
            // Null when the wizard runs standalone; every use of factory below either checks for
            // null or is inside a catch.
            this.factory = creator;

            this.traceResultsImportExport = traceResultsImportExport;

            this.pages = new List<UserControl>
            {
                new ImportExportPage1(this, traceResultsImportExport)
            };

            // -1 means no page is shown yet; NextPage and PreviousPage also return here when they
            // step past either end.
            this.currentPageIndex = -1;
            this.currentPage = null;
            this.finished = false;
        }

        /// <summary>
        /// Occurs when a properties of the filter has been changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets or sets the parameter for import-export, if needed.
        /// </summary>
        public object[] Parameters { get; set; }

        /// <summary>
        /// Gets the format name as unique name
        /// </summary>
        public string FormatName => "TraceImportExport";

        /// <summary>
        /// Gets a value indicating whether this wizard is in that state, that it can go back to the previous page.
        /// </summary>
        public bool CanDoPrevious => currentPageIndex > -1 && !IsFinished;

        /// <summary>
        /// Gets a value indicating whether this wizard is in that state, that it can go to the next page.
        /// </summary>
        public bool CanDoNext
        {
            get
            {
                if (this.currentPageIndex < -1)
                {
                    return false;
                }
                // From -1 the check runs against page 0. Validate returns true outside the page
                // range, so the first Next is allowed. On the last page Next is never allowed.
                return this.currentPageIndex < this.pages.Count - 1 && this.Validate();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this wizard is in that state, that it can finish the current page.
        /// </summary>
        public bool CanDoFinish => !this.IsFinished && currentPageIndex >= pages.Count - 1 && Validate();

        /// <summary>
        /// Gets a value indicating whether the current page is the last of all.
        /// </summary>
        public bool IsLastPage => currentPageIndex == pages.Count - 1;

        /// <summary>
        /// Gets the current page.
        /// </summary>
        public Control CurrentPage => this.currentPage;

        /// <summary>
        /// Gets a value indicating whether this instance is finished.
        /// </summary>
        public bool IsFinished => finished;

        /// <summary>
        /// Navigates to the next page.
        /// </summary>
        public void NextPage()
        {
            // Stepping past the last page wraps back to -1 with no page shown, not to an
            // out-of-range index.
            currentPageIndex++;

            if (currentPageIndex < pages.Count)
            {
                currentPage = pages[currentPageIndex];
            }
            else
            {
                currentPageIndex = -1;
                currentPage = null;
            }
        }

        /// <summary>
        /// Navigates to the previous page.
        /// </summary>
        public void PreviousPage()
        {
            currentPageIndex--;
            if (currentPageIndex > -1)
            {
                currentPage = pages[currentPageIndex];
            }
            else
            {
                currentPageIndex = -1;
                currentPage = null;
            }
        }

        /// <summary>
        /// This method closes the filter view.
        /// </summary>
        public void Close()
        {
            this.currentPageIndex = -1;
        }

        /// <summary>
        /// This method cancels the process.
        /// </summary>
        public void Cancel()
        {
           this.currentPageIndex = -1;
        }

        /// <summary>
        /// This method completes the process
        /// </summary>
        public void Finish()
        {
            // Reset first so the success page never reports a refresh left over from an earlier
            // Finish.
            EditorRefreshed = false;

            //if not already existing, create destination directory
            if (!Directory.Exists(TargetDirectory))
            {
                // Created before the duplicate check and the copy, both of which need the
                // destination folder to exist.
                Directory.CreateDirectory(TargetDirectory);
            }

            //check for existing files in the destination directory
            if (!Overwrite)
            {
                // The whole selection is checked before the first copy, so the target is inspected
                // as it was before this run.
                var filePaths = new List<string>();
                foreach (var sourcePath in SourcePaths.Where(sourcePath => !string.IsNullOrEmpty(sourcePath)))
                {
                    filePaths.AddRange(traceResultsImportExport.GetPathsOfFilesToCopy(sourcePath, Ending));
                }

                traceResultsImportExport.CheckDirectoryForDuplicateFiles(filePaths, TargetDirectory);
            }

            var copiedFiles = new List<string>();

            //copy files
            foreach (var sourcePath in SourcePaths)
            {
                if (!string.IsNullOrEmpty(sourcePath))
                {
                    var filePaths = traceResultsImportExport.GetPathsOfFilesToCopy(sourcePath, Ending);

                    if (filePaths.Any())
                    {
                        foreach (var filePath in filePaths)
                        {
                            if (!string.IsNullOrEmpty(filePath))
                            {
                                // Only the file name is kept, so files with the same name from
                                // different sources land on the same destination path.
                                var destFile = Path.Combine(TargetDirectory, Path.GetFileName(filePath));
                                // With Overwrite false, File.Copy throws IOException when the
                                // destination already exists, and the copy stops partway.
                                File.Copy(filePath, destFile, Overwrite);

                                // The list is passed to Refresh, so each destination is added once
                                // even when several sources produce the same name.
                                if (!copiedFiles.Contains(destFile))
                                {
                                    copiedFiles.Add(destFile);
                                }
                            }
                        }

                        // An old-format import gets a trace result header file named after the
                        // trace, beside the copied files.
                        if (IsOldFormat && IsImport)
                        {
                            //create trace result
                            var traceName = traceResultsImportExport.GetTraceName(sourcePath, Ending);
                            var destFilePath = Path.Combine(TargetDirectory, string.Format("{0}{1}", traceName, Constants.TraceResultEnding));

                            var file = File.CreateText(destFilePath);

                            file.WriteLine("#BEGINHEADER");

                            var fileInfo = new FileInfo(sourcePath);

                            // Parts are not zero-padded: 9 h 5 min 3 s is written as "TIME:
                            // 9:5:3". DATE follows the same rule, in day-month-year order.
                            file.WriteLine("TIME: " +
                                           fileInfo.LastWriteTime.Hour.ToString() + ":" +
                                           fileInfo.LastWriteTime.Minute.ToString() + ":" +
                                           fileInfo.LastWriteTime.Second.ToString());
                            file.WriteLine("DATE: " +
                                           fileInfo.LastWriteTime.Day.ToString() + "-" +
                                           fileInfo.LastWriteTime.Month.ToString() + "-" +
                                           fileInfo.LastWriteTime.Year.ToString());
                            file.WriteLine("#ENDHEADER");

                            file.Flush();
                            file.Close();

                            if (!copiedFiles.Contains(destFilePath))
                            {
                                copiedFiles.Add(destFilePath);
                            }
                        }
                    }
                }
            }

            //refresh trace results
            if (IsImport &&
                factory != null &&
                factory.TraceAnalysis != null &&
                factory.TraceAnalysis.EditorIsOpen &&
                factory.TraceAnalysis.ViewModel != null)
            {
                var fullChannelHeaderRefresher = new FullChannelHeaderRefresher();
                // The refresh runs only for an import while the analysis editor is open with a
                // view model. Export never touches the editor.
                EditorRefreshed = traceResultsImportExport.Refresh(factory.TraceAnalysis.ViewModel, copiedFiles, fullChannelHeaderRefresher);

                if(!EditorRefreshed)
                {
                    // Throwing here leaves finished false and shows no success page. The files
                    // copied above stay in the target folder.
                    throw new IOException(Properties.Resources.TraceAnalysisEditorRefreshErrorMessage);
                }
            }

            //final page
            currentPage = new ImportExportSuccess(this);
            // Once set, Previous and Finish are disabled for good, because both check IsFinished.
            finished = true;
        }

        /// <summary>
        /// Gets a unique identification that shows, if there are any restrictions for this filter object, e.g. import or export is disabled in Offline or Online mode.
        /// </summary>
        public ImportExportPrecondition Precondition => ImportExportPrecondition.Offline;

        /// <summary>
        /// Gets the application caption for this import export filter
        /// </summary>
        public string Caption => "TraceImportExport";

        internal void FireStateChanged()
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only page 0 has rules. An index outside the page list counts as valid.
        /// </summary>
        private bool Validate()
        {
            var pageIndex = currentPageIndex;
            if (pageIndex >= 0 && pageIndex < pages.Count)
            {
                var isValid = false;
                if (pageIndex == 0)
                {
                    isValid = this.ValidatePage1();
                }
                return isValid;
            }
            return true;
        }

        private bool ValidatePage1()
        {
            // Valid only with at least one selected path, and only if every selected path exists
            // as a file.
            var ret = SourcePaths.Count != 0;
            foreach (var sourcePath in SourcePaths)
            {
                ret &= System.IO.File.Exists(sourcePath);
            }
            return ret;
        }

        /// <summary>
        /// Null when there is no factory or no view model. Callers then keep their built-in texts.
        /// </summary>
        internal IIndexedResourceAccessor Resources
        {
            get
            {
                if (this.factory != null &&
                    this.factory.TraceAnalysis != null &&
                    this.factory.TraceAnalysis.ViewModel != null)
                {
                    return this.factory.TraceAnalysis.Resources;
                }
                return null;
            }
        }

        /// <summary>
        /// the sourcePaths
        /// </summary>
        public List<string> SourcePaths
        {
            get
            {
                return sourcePaths;
            }
            set
            {
                sourcePaths = value;
                // Only assignment raises StateChanged. The page edits the list in place and calls
                // FireStateChanged itself.
                this.FireStateChanged();
            }
        }

        /// <summary>
        /// Flag indicating if import is selected
        /// </summary>
        public bool IsImport { get; set; }

        /// <summary>
        /// Flag indicating if trace analysis editor was refreshed after import
        /// </summary>
        public bool EditorRefreshed { get; set; }

        /// <summary>
        /// the sourceDirectory
        /// </summary>
        public string SourceDirectory { get; set; }

        /// <summary>
        /// the TargetDirectory
        /// </summary>
        public string TargetDirectory { get; set; }

        /// <summary>
        /// the Overwrite
        /// </summary>
        internal bool Overwrite { get; set; }

        /// <summary>
        /// the OldFormatSelected
        /// </summary>
        public bool IsOldFormat { get; set; }

        /// <summary>
        /// Decides both which files are listed and the extension added to each selected trace name.
        /// </summary>
        internal string Ending
        {
            get
            {
                if (IsOldFormat)
                {
                    return Constants.DatFileEnding;
                }
                return Constants.TraceResultEnding;
            }
        }

        /// <summary>
        /// directory for trace results
        /// </summary>
        public string TraceResultDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(traceResultDirectory))
                {
                    // The catch also covers a null factory or missing analysis, which falls back
                    // to the constant directory.
                    try
                    {
                        if (string.IsNullOrEmpty(this.factory.TraceAnalysis.ViewModel.TraceResultDirectory))
                        {
                            traceResultDirectory = Constants.TraceResultDirectory;
                        }
                        else
                        {
                            traceResultDirectory = this.factory.TraceAnalysis.ViewModel.TraceResultDirectory;
                        }
                    }
                    catch (Exception)
                    {
                        traceResultDirectory = Constants.TraceResultDirectory;
                    }
                }

                // Cached after the first call, so later changes to the view model's directory are
                // not picked up.
                return traceResultDirectory;
            }
        }
    }
}
