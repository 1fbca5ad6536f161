namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts
{
  using System;
  using System.Windows;
  using System.Windows.Input;

  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  using BelneVel.WorkVisual.Trace.Analysis;
  using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;
  using BelneVel.WorkVisual.Trace.Analysis.Properties;
  using BelneVel.WorkVisual.Trace.Analysis.util;
  using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;

  using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
  using BelneVel.WorkVisual.Trace.Analysis.View.Controls;
  
  using BelneVel.CoreUtil.Logging;
  using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
  using BelneVel.Common.ResourceAccess;

  /// <summary>
  /// The oszi tab view model Interface
  /// </summary>
  public interface IOsziTabViewModel : IDisposable
  {
    /// <summary>
    /// Occurs when graph update is required.
    /// </summary>
    event EventHandler GraphUpdateRequired;

    /// <summary>
    /// Gets the added point trace names.
    /// </summary>
    List<string> AddedPointTraceNames { get;  }

    /// <summary>
    /// Gets or sets the chart plotter.
    /// </summary>
    IChartPlotter ChartPlotter { get; set; }

    /// <summary>
    /// Gets a value indicating whether data changed.
    /// </summary>
    bool DataChanged { get; }
    
    /// <summary>
    /// Gets a value indicating whether this instance is active.
    /// </summary>
    bool IsActive { get; set; }

    /// <summary>
    /// Gets a value indicating whether is real time dependency active.
    /// </summary>
    bool IsRealTimeDependencyActive { get; set; }

    /// <summary>
    /// Gets resource accessor.
    /// </summary>
    IIndexedResourceAccessor Resources { get;  }

    /// <summary>
    /// Gets trace data.
    /// </summary>
    ObservableCollection<FullChannelDataSet> TraceData { get; }

    /// <summary>
    /// Gets add trace motion info adapter to graph command
    /// </summary>
    // ReSharper disable once UnusedMemberInSuper.Global
    ICommand AddTraceMotionInfoPointToGraphCommand { get; }

    /// <summary>
    /// Gets the list of trace infos for the current selected data
    /// </summary>
    // ReSharper disable once UnusedMemberInSuper.Global
    ObservableCollection<TraceInfoAdapter> TraceInfo { get; }

    /// <summary>
    /// Gets the TMI painter of the GUI
    /// </summary>
    ITraceMotionInfoGraphPainter TraceMotionInfoGraphPainter { get; }

    /// <summary>
    /// Gets remove trace motion info adapter from graph command
    /// </summary>
    // ReSharper disable once UnusedMemberInSuper.Global
    ICommand RemoveTraceChannelCommand { get; }

    /// <summary>
    /// Gets add trace channel command
    /// </summary>
    // ReSharper disable once UnusedMemberInSuper.Global
    ICommand AddTraceChannelCommand { get; }

    /// <summary>
    /// Gets trace file handler.
    /// </summary>
    TraceFileHandler TraceFileHandler { get; }

    /// <summary>
    /// Exports the data to a CSV file.
    /// </summary>
    /// <param name="filename">Full filename (path included) in which should be exported.</param>
    /// <returns>true iff export was successful</returns>
    bool ExportToCsv(string filename);

    /// <summary>
    /// Gets called when the graph update is required.
    /// </summary>
    void OnGraphUpdateRequired();

    /// <summary>
    /// Remove all loaded trace files from memory.
    /// </summary>
    void RemoveLoadedTraceFilesFromMemory();

    /// <summary>
    /// Resets data changed flag.
    /// </summary>
    void ResetDataChanged();

    /// <summary>
    /// Sets trace data as changed.
    /// </summary>
    void SetTraceDataChanged();

    /// <summary>
    /// Starts delayed graph update.
    /// </summary>
    void StartDelayedGraphUpdate();

    /// <summary>
    /// Stops delayed graph update.
    /// </summary>
    void StopDelayedGraphUpdate();
  }
}
