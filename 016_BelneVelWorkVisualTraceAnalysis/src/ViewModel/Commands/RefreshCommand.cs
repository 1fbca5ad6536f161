/*
 * Applies a FullChannelHeaderRefreshResult to the trace analysis view model by delegating to an
 * ITraceAnalysisViewModelRefresher. The files tab is refreshed first. Its TraceInfo and
 * TraceDirectory are read after that refresh and passed on to the oscilloscope tab, so the
 * oscilloscope tab works from the files tab's updated state. Reversing the two calls would hand it
 * the old values.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    using System;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;

    public class RefreshCommand : TypedCommandBase<FullChannelHeaderRefreshResult>
    {
        private readonly TraceAnalysisViewModel traceAnalysisViewModel;

        private readonly ITraceAnalysisViewModelRefresher traceAnalysisViewModelRefresher;

        public RefreshCommand(
            [NotNull] TraceAnalysisViewModel traceAnalysisViewModel,
            [NotNull] ITraceAnalysisViewModelRefresher traceAnalysisViewModelRefresher)
        {
            if (traceAnalysisViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceAnalysisViewModel));
            }

            if (traceAnalysisViewModelRefresher == null)
            {
                throw new ArgumentNullException(nameof(traceAnalysisViewModelRefresher));
            }

            this.traceAnalysisViewModel = traceAnalysisViewModel;
            this.traceAnalysisViewModelRefresher = traceAnalysisViewModelRefresher;
        }

        /// <summary>
        /// Both fields are checked in the constructor, so this is false only for a null result.
        /// </summary>
        public override bool CanExecute(FullChannelHeaderRefreshResult refreshResult)
        {
            return traceAnalysisViewModel != null && traceAnalysisViewModelRefresher != null && refreshResult != null;
        }

        public override void Execute([NotNull] FullChannelHeaderRefreshResult refreshResult)
        {
            if (refreshResult == null)
            {
                throw new ArgumentNullException(nameof(refreshResult));
            }

            // The refresher needs the concrete FilesTabViewModel. If FilesTabVM is null or some
            // other implementation, nothing is refreshed, not even the oscilloscope tab.
            var filesTabViewModel = traceAnalysisViewModel.FilesTabVM as FilesTabViewModel;
            if (filesTabViewModel == null)
            {
                return;
            }

            traceAnalysisViewModelRefresher.RefreshFilesTabViewModel(filesTabViewModel, refreshResult);

            // When there is no oscilloscope tab, execution stops here after the files tab has
            // already been refreshed.
            IOsziTabViewModel osziTabViewModel = traceAnalysisViewModel.OsziTabVM;
            if (osziTabViewModel == null)
            {
                return;
            }

            traceAnalysisViewModelRefresher.RefreshOsziTabViewModel(
                osziTabViewModel,
                refreshResult,
                filesTabViewModel.TraceInfo,
                filesTabViewModel.TraceDirectory);
        }
    }
}
