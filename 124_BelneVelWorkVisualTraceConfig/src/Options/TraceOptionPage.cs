namespace BelneVel.WorkVisual.Trace.Config.Options
{
  using System.ComponentModel;
  using System.Windows.Forms;

  using JetBrains.Annotations;

  using BelneVel.WorkVisual.Trace.Config.DataContracts;
  using BelneVel.WorkVisual.Trace.Config.ViewModel;
  using BelneVel.WorkVisualCommonUI.OptionsPage;

  /// <summary>
  /// The trace option page.
  /// </summary>
  public class TraceOptionPage : OptionsPage
  {
    #region Fields

    private TraceOptionConfiguration traceOptionConfiguration;

    private System.ComponentModel.IContainer components = null;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TraceOptionPage"/> class.
    /// </summary>
    public TraceOptionPage()
    {
      this.InitializeComponent();
    }

    #endregion

    protected TraceOptionViewModel ViewModel => TraceOptionViewModel.Instance;

    #region Methods

    /// <summary>
    /// Provides the control for the options page.
    /// </summary>
    protected override System.Windows.FrameworkElement ProvideControl()
    {
      // A missing section yields null, and a new TraceOptionConfiguration with its defaults is
      // used instead. A stored object of another type makes the cast throw.
      this.traceOptionConfiguration = (TraceOptionConfiguration)this.ConfigurationService.ReadConfiguration(TraceOptionConfiguration.SectionName) ?? new TraceOptionConfiguration();
      // The view model is filled before the control is created, so the control shows the loaded
      // values from the start.
      this.ViewModel.DefaultPreTrigger = this.traceOptionConfiguration.DefaultPreTrigger;
      this.ViewModel.IsTriggerLimitationActive = this.traceOptionConfiguration.IsTriggerLimitationActive;
      this.ViewModel.IsLegacyNamesTooltipActive = this.traceOptionConfiguration.IsLegacyNamesTooltipActive;

      return new TraceOptionPageControl(this.ViewModel);
    }

    /// <summary>
    /// Saves the changed configuration.
    /// </summary>
    protected override void SaveConfiguration()
    {
        // This reuses the instance read in ProvideControl. That field is null until ProvideControl
        // has run, so saving first would throw.
        this.traceOptionConfiguration.DefaultPreTrigger = ViewModel.DefaultPreTrigger;
        this.traceOptionConfiguration.IsTriggerLimitationActive = ViewModel.IsTriggerLimitationActive;
        this.traceOptionConfiguration.IsLegacyNamesTooltipActive = ViewModel.IsLegacyNamesTooltipActive;
        this.ConfigurationService.WriteConfiguration(TraceOptionConfiguration.SectionName, this.traceOptionConfiguration);
    }

    /// <summary>
    /// Releases unmanaged resources and optionally releases managed resources.
    /// </summary>
    /// <param name="disposing">
    /// true to release
    /// both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // Managed components are released only when disposing is true.
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    #endregion
  }
}
