namespace BelneVel.WorkVisual.Trace.Config.Options
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  using JetBrains.Annotations;

  using BelneVel.WorkVisual.Trace.Config.ViewModel;

  /// <summary>
  /// Interaction logic for TraceOptionPageControl.xaml
  /// </summary>
  public partial class TraceOptionPageControl:UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TraceOptionPageControl"/> class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    /// <exception cref="ArgumentNullException">viewModel</exception>
    public TraceOptionPageControl([NotNull] TraceOptionViewModel viewModel) {
      // Fails here, before InitializeComponent, instead of leaving a control with empty bindings.
      if (viewModel == null) {
        throw new ArgumentNullException("viewModel");
      }

      this.InitializeComponent();
      // Set after InitializeComponent so the loaded XAML binds to this view model.
      this.DataContext = viewModel;
    }
  }
}
