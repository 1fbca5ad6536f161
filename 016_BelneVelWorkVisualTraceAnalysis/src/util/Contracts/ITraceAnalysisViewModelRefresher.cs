namespace BelneVel.WorkVisual.Trace.Analysis.util.Contracts
{
  using JetBrains.Annotations;

  using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
  using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;

  /// <summary>
  /// This interface specifies all functions for refreshing the <see cref="TraceAnalysisViewModel"/>.
  /// </summary>
  public interface ITraceAnalysisViewModelRefresher
  {
    /// <summary>
    /// Refreshes the specified <paramref name="filesTabViewModel"/>.
    /// </summary>
    /// <param name="filesTabViewModel">View model of the Dateien-Tab side</param>
    /// <param name="refreshedResult">RefreshResult expected from <see cref="IFullChannelHeaderRefresher"/>.</param>
    void RefreshFilesTabViewModel([NotNull] FilesTabViewModel filesTabViewModel, [NotNull] FullChannelHeaderRefreshResult refreshedResult);

    /// <summary>
    /// Refreshes the specified <paramref name="osziTabViewModel"/>.
    /// </summary>
    /// <param name="osziTabViewModel">View model of the Oszi-Tab side</param>
    /// <param name="refreshedResult">RefreshResult expected from <see cref="IFullChannelHeaderRefresher"/>.</param>
    /// <param name="currentTraceInfo">Current trace info needed for the chart.</param>
    /// <param name="traceDirectory">Valid trace directory needed for the chart.</param>
    void RefreshOsziTabViewModel(
      [NotNull] IOsziTabViewModel osziTabViewModel,
      FullChannelHeaderRefreshResult refreshedResult,
      TraceInfo currentTraceInfo,
      string traceDirectory);
  }
}
