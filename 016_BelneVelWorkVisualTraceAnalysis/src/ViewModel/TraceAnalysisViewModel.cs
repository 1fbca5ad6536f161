/*
 * Top view model of the trace analysis module. It makes sure the result directory exists, builds
 * its files tab and oszi tab view models on first use, and carries the trace file operations that
 * those tabs call. Deleting, renaming and exporting each start with a modal dialog, and errors are
 * shown in message boxes or written to the message log. On disk a trace is a group of files whose
 * names, cut at the last underscore, equal the trace name, and the rename and delete helpers treat
 * that group as one unit. Dispose releases only the tab view models that were actually created.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Analysis.DataContracts;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.util;
using Syritia.UIFramework;
using MessageBoxButtons = BelneVel.Common.ApplicationServices.Dialogs.MessageBoxButtons;

namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel
{
    /// <summary>
    /// Contains all DataSources used for showing in TraceAnalysis.
    /// </summary>
	public class TraceAnalysisViewModel : ChildViewModel
	{
        #region Fields
        /// <summary>
        /// Created on the first read of FilesTabVM and set back to null by Dispose.
        /// </summary>
        private ChildViewModel filesTabVM;
        private IOsziTabViewModel osziTabVM;
        /// <summary>
        /// Set by the internal constructor, or else looked up from ComponentFrameworkService on the
        /// first read of UIService and then kept.
        /// </summary>
        private IUIFramework2 uiService;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TraceAnalysisViewModel() : this(util.Constants.TraceResultDirectory)
		{
        }

        /// <summary>
        /// Constructor with explicit result directory.
        /// </summary>
        /// <param name="traceResultDirectory">trace result directory to be used</param>
        public TraceAnalysisViewModel(string traceResultDirectory)
			: base("TraceAnalysis")
        {
            // Every confirmation and error box below goes through this service, which is built
            // from the module's resource strings and can be replaced through the setter.
            this.DialogService = new DialogServiceWV(Resources.Strings);

            this.TraceResultDirectory = traceResultDirectory;
            // The directory is created here so the helpers that list its files can run without
            // first checking that it exists.
            if (!Directory.Exists(traceResultDirectory))
            {
                Directory.CreateDirectory(traceResultDirectory);
            }

            this.RefreshCommand = new RefreshCommand(this, new TraceAnalysisViewModelRefresher());
        }

        /// <summary>
        /// Constructor with explicit ui framework service.
        /// </summary>
        /// <param name="traceResultDirectory">trace result directory to be used</param>
        /// <param name="uiFramework2">ui framework 2 service</param>
	    internal TraceAnalysisViewModel(string traceResultDirectory, IUIFramework2 uiFramework2)
            : this(traceResultDirectory)
	    {
	        // This runs after the chained constructor. When the argument is non-null, UIService
	        // returns it and never asks ComponentFrameworkService.
	        uiService = uiFramework2;
	    }
        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the service provider used to look up the UI framework service.
        /// </summary>
        public IServiceProvider ComponentFrameworkService { get; set; }

        public IDialogService DialogService { get; set; }

        /// <summary>
        /// Built on first read with this instance as its parent, so the tab's base class methods
        /// and this class work on the same view model.
        /// </summary>
        public ChildViewModel FilesTabVM => this.filesTabVM ?? (this.filesTabVM = new FilesTabViewModel(this));

        /// <summary>
        /// The oszi tab gets its own new motion info graph painter, which its commands use to draw
        /// points onto its chart plotter.
        /// </summary>
        public IOsziTabViewModel OsziTabVM => this.osziTabVM ?? (this.osziTabVM = new OsziTabViewModel(this, new util.TraceMotionInfoGraphPainter()));

        /// <summary>
        /// Gets absolute path to the directory where trace analysis stores the result files.
        /// </summary>
        public string TraceResultDirectory { get; private set; }

        /// <summary>
        /// Gets UI framework used by TraceAnalysis.
        /// </summary>
	    public IUIFramework2 UIService => uiService ?? (uiService = (IUIFramework2)ComponentFrameworkService?.GetService(typeof (IUIFramework2)));

        public ICommand RefreshCommand { get; private set; }

        public TraceAnalysisOptionConfiguration TraceAnalysisOptionConfiguration { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Shows a modal Windows Forms prompt whose text box is prefilled with value. Whichever
        /// button closes the prompt, value is overwritten with the box text, so callers must check
        /// the returned result before using it.
        /// </summary>
        public DialogResult InputBox(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            buttonOk.Text = this.Resources.Strings["OK"];
            buttonCancel.Text = this.Resources.Strings["Cancel"];

            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 15, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);
            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            // This first client size sets the height of 107. Only the width is recomputed after
            // the controls are added.
            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // The width is at least 300, or the label's right edge plus a 10 pixel margin if that
            // is larger. For example, a label ending at 450 gives a width of 460, and one ending
            // at 200 gives 300.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // Enter closes the prompt with OK and Escape closes it with Cancel.
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            // The text is read back even after Cancel, so the caller's variable may hold edited
            // text it should ignore.
            value = textBox.Text;
            return dialogResult;
        }

        /// <summary>
        /// Downloads the trace result from remoteIP into directory. If the download reports
        /// failure, an error box naming remoteMachine is shown.
        /// </summary>
        internal bool CopyToLocal(String tracefile, String directory, String remoteMachine,  String remoteIP)
        {
            if(!WcfClient.WcfClient.DownloadTraceResult(remoteIP, tracefile, directory))
            {
                DialogService.ModalMessageBox(this.Resources, shortCaptionKey: "TraceAnalysis#CaptionMainView",
                messageSymbol: MessageBoxSymbol.Error, messageButtons: MessageBoxButtons.Ok,
                shortMessageKey: "DialogMessageDownloadRemoteTraceError", messageKeyParameters: new[] { remoteMachine });
            }
            return true;
        }


        
        /// <summary>
        /// Returns false only when the user cancels the confirmation, and true once it is
        /// confirmed. The remote trace is deleted first. The local files in directory are removed
        /// only when that remote delete succeeded, so a failed remote delete leaves the local
        /// copies in place and shows an error naming remoteMachine.
        /// </summary>
        internal bool DeleteTrace(String tracefile, String directory, String remoteMachine, String remoteIP)
        {
            if (DialogService.ModalMessageBox(this.Resources, shortCaptionKey: "TraceAnalysis#CaptionMainView",
                messageSymbol: MessageBoxSymbol.Question, messageButtons: MessageBoxButtons.OkCancel,
                shortMessageKey: "DialogMessageDeleteRemoteTrace", messageKeyParameters: new[] {remoteMachine}) ==
                MessageBoxButtons.Ok)
            {
                bool success;
                success=WcfClient.WcfClient.DeleteTraceResult(remoteIP, tracefile);
                if(success)
                {
                    DeleteLocalTraceFiles(directory, tracefile);
                }
                if (!success)
                {
                    DialogService.ModalMessageBox(this.Resources, shortCaptionKey: "TraceAnalysis#CaptionMainView",
                    messageSymbol: MessageBoxSymbol.Error, messageButtons: MessageBoxButtons.Ok,
                    shortMessageKey: "DialogMessageDeleteRemoteTraceError", messageKeyParameters: new[] { remoteMachine });
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Local-only variant that works on TraceResultDirectory. It returns true once confirmed,
        /// even when some files could not be deleted; in that case an error box is shown.
        /// </summary>
        internal bool DeleteTrace(String tracefile)
        {
            if (DialogService.ModalMessageBox(this.Resources, shortCaptionKey: "TraceAnalysis#CaptionMainView",
                messageSymbol: MessageBoxSymbol.Question, messageButtons: MessageBoxButtons.OkCancel,
                shortMessageKey: "DialogMessageDeleteTrace") ==
                MessageBoxButtons.Ok)
            {
                if (!DeleteLocalTraceFiles(this.TraceResultDirectory, tracefile))
                {
                    DialogService.ModalMessageBox(this.Resources, shortCaptionKey: "TraceAnalysis#CaptionMainView",
                    messageSymbol: MessageBoxSymbol.Error, messageButtons: MessageBoxButtons.Ok,
                    shortMessageKey: "DialogMessageDeleteTraceError");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Yes is accepted as a confirming result alongside OK. The oszi tab writes its loaded
        /// channels to the chosen file, and ExportToCsv returns false without creating a file when
        /// no channels are loaded.
        /// </summary>
        internal void ExportTrace()
        {
            SaveFileDialog saveFile = new SaveFileDialog() {CheckPathExists=true, Filter = "csv files (*.csv)|*.csv"};
            DialogResult dialogResult = saveFile.ShowDialog();
            if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
            {
                this.OsziTabVM.ExportToCsv(saveFile.FileName);
            }
        }



        /// <summary>
        /// Prompts for a new name prefilled with the old one. On OK, the base class helper renames
        /// every file of the trace in TraceResultDirectory and rewrites the name inside its .dat
        /// files. Returns true only when this finished without an exception; Cancel or any caught
        /// exception gives false, and an exception is logged rather than rethrown.
        /// </summary>
        internal bool RenameTraceFiles(String tracefile)
        {
            bool success = false;
            string filename = tracefile;
            if (this.InputBox(this.Resources.Strings["InputBoxHeader"], this.Resources.Strings["InputBoxNewName"], ref filename) == DialogResult.OK)
            {
                try
                {

                    this.RenameLocalTraceFiles(this.TraceResultDirectory, tracefile, filename);
                    // The localized success text takes the old name as its first argument and the
                    // new name as its second.
                    string message = string.Format(this.Resources.Strings["RenameSuccess"], tracefile, filename);
                    MessageLogger.WriteInfo("Online", message);
                    success = true;
                }
                catch (Exception)
                {
                    MessageLogger.WriteInfo("Online", this.Resources.Strings["RenameFail"], tracefile, filename);
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Tests the backing fields instead of the properties, so a tab that was never read is not
        /// created just to be disposed. Each field is cleared after its tab is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (this.osziTabVM != null)
			{
				this.OsziTabVM.Dispose();
                this.osziTabVM = null;
            }

            if (this.filesTabVM != null)
			{
				this.FilesTabVM.Dispose();
                this.filesTabVM = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns true when no file matches, for example for a trace name with no files left in
        /// the directory.
        /// </summary>
        private static bool DeleteLocalTraceFiles(string directory, string tracename)
        {
            bool success = true;
            // A trace is stored as several files "name_<part>" whose name, cut at the last
            // underscore, is the trace name, so "run1" leaves the files of "run1_a" alone. All of
            // them are removed. A failure on one file does not stop the others, but it makes the
            // result false.
            foreach (string file in Directory.GetFiles(directory, tracename + "_*").Where(file => Path.GetFileName(file).LastIndexOf('_') == Path.GetFileName(tracename).Length))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                    success = false;
                }
            }

            return success;
        }

        #endregion
    }
}
