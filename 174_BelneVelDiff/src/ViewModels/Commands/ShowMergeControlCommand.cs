/*
 * Merges the current comparison result and moves the dialog to its merge state. Execute asks the
 * compare service for a merge result, then applies the diff control view model's merge inside an
 * object store transaction named "Merge". It saves a merge protocol file if protocols are enabled,
 * records a project history entry, and hands the result to a new MergeControlViewModel. CanExecute
 * requires a diff control view model with at least one change and no merge errors.
 */
using System.IO;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ProjectHistory;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class ShowMergeControlCommand : CommandBase
    {
        /// <summary>
        /// Created lazily by the TraceLogger property on first access.
        /// </summary>
        private ITraceLogger traceLogger;
        private readonly DiffDialogViewModel diffDialogViewModel;
        private readonly ICompareService compareService;
        private readonly Syritia.ObjectStore.IObjectStore objectStore;
        private readonly string mergeProtocolDirectory;

        public ITraceLogger TraceLogger => 
            this.traceLogger ?? (this.traceLogger = LoggerFactory.GetLogger(this.GetType()));

        public ShowMergeControlCommand(DiffDialogViewModel diffDialogViewModel, string mergeProtocolDirectory, ICompareService compareService, Syritia.ObjectStore.IObjectStore objectStore)
        {
            this.diffDialogViewModel = diffDialogViewModel;
            this.mergeProtocolDirectory = mergeProtocolDirectory;
            this.compareService = compareService;
            this.objectStore = objectStore;
        }

        #region Overrides of CommandBase

        public override bool CanExecute(object parameter)
        {
            if(diffDialogViewModel.DiffControlViewModel == null)
                return false;

            if (diffDialogViewModel.DiffControlViewModel.NumberOfChanges <= 0)
                return false;

            if (diffDialogViewModel.DiffControlViewModel.HasMergeErrors)
                return false;

            return true;
        }

        public override void Execute(object parameter)
        {
            var mergeOptions = new MergeOptions(objectStore)
            {
                TransactionName = "Merge"
            };
            // The merge result is computed before the view model's merge is applied; the protocol,
            // history entry and MergeControlViewModel all use this one result.
            var mergeResult = compareService.Merge(diffDialogViewModel.ComparisonResult, mergeOptions);

            Merge(mergeOptions);
            FileInfo mergeProtocolFile = WriteMergeProtocol(mergeOptions, mergeResult);

            // Without an enabled protocol there is no file, so the shown file name falls back to a
            // resource message.
            diffDialogViewModel.MergeControlViewModel =
                new MergeControlViewModel(mergeOptions)
                {
                    MergeResult = mergeResult,
                    MergeProtocolDirectory = mergeProtocolDirectory,
                    MergeProtocolFileName = mergeProtocolFile?.Name ?? Properties.Resources.MergeProtocolNotEnabledMessage
                };

            diffDialogViewModel.DialogState = DialogState.Merge;
        }

        private static FileInfo SaveMergeProtocol(MergeResult mergeResult, string protocolDirectory)
        {
            var mergeProtocolWriter = new MergeProtocolWriter();
            return mergeProtocolWriter.SaveProtocol(mergeResult, protocolDirectory);
        }

        private void Merge(MergeOptions options)
        {
            OsTrans updater = null;
            try
            {
                // A transaction is opened only when both an object store and a transaction name
                // are set; otherwise the merge runs without one.
                if (options?.ObjectStore != null && !string.IsNullOrEmpty(options.TransactionName))
                {
                    updater = new OsTrans(options.ObjectStore, options.TransactionName);

                }
                diffDialogViewModel.DiffControlViewModel.Merge();
                // EndUpdate is reached only when Merge does not throw, while Dispose in finally
                // runs either way.
                updater?.EndUpdate();
            }
            finally
            {
                updater?.Dispose();
            }
        }

        private FileInfo WriteMergeProtocol(MergeOptions mergeOptions, MergeResult mergeResult)
        {
            FileInfo mergeProtocol = null;
            if (mergeOptions.MergeProtocolEnabled)
                mergeProtocol = SaveMergeProtocol(mergeResult, mergeProtocolDirectory);

            var projectHistory = objectStore.GetService<IProjectHistory>();

            // The history entry holds the full protocol text when protocols are enabled, else a
            // fixed note.
            var historyEntry = mergeOptions.MergeProtocolEnabled ? (new MergeProtocolWriter()).GenerateProtocol(mergeResult).ToString() : "Merge without protocol";

            projectHistory.AddEntry(new HistoryEntry(mergeOptions.TransactionName,historyEntry));

            return mergeProtocol;
        }
        #endregion
    }
}
