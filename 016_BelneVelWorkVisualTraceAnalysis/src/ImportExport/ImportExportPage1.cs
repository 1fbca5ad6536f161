/*
 * The wizard's first page lets the user pick import or export, a folder, a format and the
 * overwrite option, and lists the trace names found in the source folder. Every choice is written
 * into the shared ImportExportFilter, which later copies the files in Finish. The constructor and
 * each control handler follow the same order: set the filter flags, recompute source and target
 * directories, then relist the traces, because the listing reads the filter's SourceDirectory and
 * IsOldFormat. Changes that affect navigation end with FireStateChanged, so the wizard
 * re-evaluates CanDoNext and CanDoFinish.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.VisualBasic.FileIO;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisual.Trace.Analysis.ImportExport.Interfaces;

    /// <summary>
    /// The import export page 1 for trace analysis data
    /// </summary>
    public partial class ImportExportPage1 : UserControl
    {
        /// <summary>
        /// Static, so every page instance in the process shares it and a reopened wizard starts in
        /// the last folder confirmed in the browse dialog; it stays null until the first OK.
        /// </summary>
        private static string lastSelectedPath = null;

        private readonly FolderBrowserDialog folderBrowserDialog;
        private readonly ImportExportFilter filter;
        private readonly ITraceResultsImportExport traceResultsImportExport;

        /// <summary>
        /// Trace names without ending: next holds names from trace result files, old holds names
        /// from dat files that have no trace result of the same name.
        /// </summary>
        private readonly List<string> availableNextFiles = new List<string>();
        private readonly List<string> availableOldFiles = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportPage1"/> class.
        /// </summary>
        public ImportExportPage1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportPage1"/> class.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="traceResultsImportExport">interface for reading/writing trace result import/export</param>
        public ImportExportPage1(ImportExportFilter filter, ITraceResultsImportExport traceResultsImportExport)
            : this()
        {
            this.filter = filter;
            this.traceResultsImportExport = traceResultsImportExport;

            // Resources is null without a factory or view model; then the format combo stays
            // empty, SelectedIndex stays -1 and IsOldFormat is false.
            if (filter.Resources != null)
            {
                cbOverwrite.Text = filter.Resources.Strings["Overwrite"];
                btnBrowse.Text = filter.Resources.Strings["Browse"];
                gbFolder.Text = filter.Resources.Strings["SourceFolder"];
                lblFormat.Text = filter.Resources.Strings["Format"];
                cbFormat.Items.Add(filter.Resources.Strings["NextFormat"]);
                cbFormat.Items.Add(filter.Resources.Strings["OldFormat"]);
                cbFormat.SelectedIndex = 0;
            }

            lblFiles.Text = Properties.Resources.ImportFiles;
            gbFolder.Text = Properties.Resources.SourceFolder;

            // Falls back to the desktop path, with a trailing backslash, when no earlier folder
            // exists.
            var directoryExists = !string.IsNullOrEmpty(lastSelectedPath) && Directory.Exists(lastSelectedPath);
            txtFolder.Text = directoryExists ? lastSelectedPath : SpecialDirectories.Desktop + @"\";
            
            // Subscribed only after the initial SelectedIndex is set, so that first selection does
            // not trigger a listing.
            cbFormat.SelectedIndexChanged += this.CbFormatSelectedIndexChanged;

            this.folderBrowserDialog = new FolderBrowserDialog();

            this.folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;

            this.filter.IsOldFormat = this.IsOldFormat();

            // The designer already checks rbImport, so this raises no CheckedChanged and IsImport
            // must be set explicitly.
            rbImport.Checked = true;
            this.filter.IsImport = true;

            // Directories must be set before listing, since UpdateTraceFiles reads
            // SourceDirectory.
            this.UpdateSoureAndTargetDirectory(this.filter.IsImport);
            this.UpdateTraceFiles(this.filter.SourceDirectory);
        }

        private void BtnBrowseClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(lastSelectedPath) && Directory.Exists(lastSelectedPath))
            {
                folderBrowserDialog.SelectedPath = lastSelectedPath;
            }

            var result = this.folderBrowserDialog.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                lastSelectedPath = folderBrowserDialog.SelectedPath;
                this.txtFolder.Text = this.folderBrowserDialog.SelectedPath;

                // With import the chosen folder becomes the source; with export it becomes the
                // target, and the list keeps showing the trace result directory.
                this.UpdateSoureAndTargetDirectory(this.filter.IsImport);
                this.UpdateTraceFiles(this.filter.SourceDirectory);
            }
        }

        private void CbFormatSelectedIndexChanged(object sender, EventArgs e)
        {
            // Ending follows IsOldFormat, so the list is rebuilt for the other file type.
            this.filter.IsOldFormat = this.IsOldFormat();

            this.UpdateTraceFiles(this.filter.SourceDirectory);
        }

        private void CbOverwriteCheckedChanged(object sender, EventArgs e)
        {
            this.filter.Overwrite = this.cbOverwrite.Checked;
        }

        /// <summary>
        /// Wired to both radio buttons, so one switch may run it twice; it reads rbExport.Checked
        /// rather than the sender, so each run yields the same state.
        /// </summary>
        private void ImportExportCheckedChanged(object sender, EventArgs e)
        {
            if(this.rbExport.Checked)
            {
                this.gbFolder.Text = Properties.Resources.DestinationFolder;
                this.lblFiles.Text = Properties.Resources.ExportFiles;
                this.filter.IsImport = false;
                this.UpdateSoureAndTargetDirectory(false);
            }
            else
            {
                this.gbFolder.Text = Properties.Resources.SourceFolder;
                this.lblFiles.Text = Properties.Resources.ImportFiles;
                this.filter.IsImport = true;
                this.UpdateSoureAndTargetDirectory(true);
            }

            this.UpdateTraceFiles(this.filter.SourceDirectory);

            this.filter.FireStateChanged();
        }

        private bool IsOldFormat()
        {
            return cbFormat.SelectedIndex == 1;
        }

        private void LbTracesSelexctedIndexChanged(object sender, EventArgs e)
        {
            // SourcePaths is rebuilt from scratch on every selection change. Mutating the list
            // bypasses the property setter, which is why StateChanged is fired explicitly at the
            // end.
            this.filter.SourcePaths.Clear();

            var sourceDir = this.filter.SourceDirectory;

            if (!sourceDir.EndsWith(@"\"))
            {
                sourceDir += @"\";
            }

            foreach (var selectedItem in lbTraces.SelectedItems)
            {
                // Example: directory C:\Data and selected item Run1 give C:\Data\Run1 followed by
                // the current Ending. ValidatePage1 then requires each such file to exist.
                filter.SourcePaths.Add(sourceDir + selectedItem + filter.Ending);
            }

            this.filter.FireStateChanged();
        }

        /// <summary>
        /// Import copies from the chosen folder into the trace result directory; export copies the
        /// other way.
        /// </summary>
        private void UpdateSoureAndTargetDirectory(bool isImport)
        {
            if (isImport)
            {
                this.filter.SourceDirectory = this.txtFolder.Text;
                this.filter.TargetDirectory = this.filter.TraceResultDirectory;
            }
            else
            {
                this.filter.SourceDirectory = this.filter.TraceResultDirectory;
                this.filter.TargetDirectory = this.txtFolder.Text;
            }
        }

        private void UpdateTraceFiles(string folder)
        {
            try
            {
                var allFiles = new List<string>();

                if (Directory.Exists(folder))
                {
                    // Trace result files are always collected, even in old format, to find which
                    // dat files already have a result.
                    allFiles.AddRange(Directory.GetFiles(folder, '*' + Constants.TraceResultEnding));
                }

                availableNextFiles.Clear();
                availableOldFiles.Clear();

                this.lbTraces.Items.Clear();

                //trace results file names
                foreach (var resultFile in allFiles)
                {
                    availableNextFiles.Add(traceResultsImportExport.GetTraceName(resultFile, Constants.TraceResultEnding));
                }

                //the belonging old formatted files, which are not in trace result json files given
                if (filter.IsOldFormat)
                {
                    var traceFiles = new List<string>();

                    if (Directory.Exists(folder))
                    {
                        traceFiles.AddRange(Directory.GetFiles(folder, '*' + Constants.DatFileEnding));
                    }

                    foreach (var traceFile in traceFiles)
                    {
                        var traceName = Path.GetFileNameWithoutExtension(traceFile);
                        // Strips the suffix after the last underscore, so Run_2 is compared as
                        // Run; a dat file whose base name matches a trace result is not offered.
                        if (traceName.Contains("_"))
                        {
                            traceName = traceName.Substring(0, traceName.LastIndexOf('_'));
                        }

                        if (!availableNextFiles.Contains(traceName))
                        {
                            availableOldFiles.Add(traceResultsImportExport.GetTraceName(traceFile, Constants.DatFileEnding));
                        }
                    }

                    lbTraces.Items.AddRange(availableOldFiles.ToArray());
                }
                else
                {
                    lbTraces.Items.AddRange(availableNextFiles.ToArray());
                }
            }
            catch (Exception exc)
            {
                // Any failure leaves an empty list and is only logged, without a message to the
                // user.
                availableNextFiles.Clear();
                availableOldFiles.Clear();

                this.lbTraces.Items.Clear();

                MessageLogger.WriteInfo("General",
                                         "UpdateTraceFilesError",
                                         null,
                                         new object[] { exc.Message });
            }
        }
    }
}
