/*
 * A dialog shown while a MergeExecutor runs an external tool on one file. The view model's
 * commands cancel or finish the executor's process. When the executor raises FileMergeFinished,
 * the dialog records HasChanges and closes itself. Closing by any other route runs the cancel
 * command. The finished handler is unsubscribed on close so that the executor no longer calls back
 * into a closed window.
 */
using System;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Diff.MergeTools.ViewModels;
using BelneVel.Diff.Properties;

namespace BelneVel.Diff.MergeTools.Views
{
    public partial class ExternalToolDialog
    {
        private readonly MergeExecutor mergeExecutor;
        /// <summary>
        /// Only the finished handler sets this. It tells OnClosed whether the close came from a
        /// completed merge or whether the running process must be cancelled.
        /// </summary>
        private bool mergeFinished;

        #region c'tor
        public ExternalToolDialog(MergeExecutor mergeExecutor, string displayName)
        {
            this.mergeExecutor = mergeExecutor;

            InitializeComponent();

            Title = TheApplication.EmbeddingApplication ?? TheApplication.ProductName;

            mergeExecutor.FileMergeFinished += MergeHelperOnFileMergeFinished;

            InitializeViewModel(displayName);
        }

        #endregion

        #region public properties

        public bool HasChanges { get; set; }
        public string OutputFilePath { get; set; }

        #endregion

        #region protected members

        protected override void OnClosed(System.EventArgs e)
        {
            mergeExecutor.FileMergeFinished -= MergeHelperOnFileMergeFinished;

            // When the window is closed before the executor reports completion, for example from
            // the title bar, the cancel command resets HasChanges and stops the executor's
            // process.
            if (!mergeFinished)
            {
                (DataContext as ExternalToolDialogViewModel)?.CancelProcessCommand.Execute(e);
            }
        }

        #endregion

        #region private members

        private void InitializeViewModel(string displayName)
        {
            var viewmodel = new ExternalToolDialogViewModel
                             {
                                 CancelProcessCommand = new RelayCommand(c =>
                                                                         {
                                                                             // Cancelling always reports no changes, whatever the
                                                                             // external tool had already written.
                                                                             HasChanges = false;
                                                                             mergeExecutor.CancelMergeProcess();
                                                                             Close();
                                                                         }),
                                 FinishProcessCommand = new RelayCommand(c => mergeExecutor.FinishMergeProcess()),
                                 FilePathHeader =
                                     "{0} {1}".FormatInvariant(Properties.Resources.MergeDialogSubHeader, displayName)
                             };

            DataContext = viewmodel;
        }

        private void MergeHelperOnFileMergeFinished(object sender, FileProcessFinishedEventArgs eventArgs)
        {
            HasChanges = eventArgs.HasChanges;
            mergeFinished = true;

            // Close is queued on the window's dispatcher, so it runs on the UI thread after this
            // handler returns, whatever thread raised the event.
            Dispatcher.BeginInvoke(new Action(Close));
        }
        #endregion
    }
}
