/*
 * Options page for the Syritia host: a WinForms control hosting the WPF
 * AnalysisOptionsPageControl, whose bindings read the analysis settings exposed here. Each actual
 * change raises PropertyChanged. Initialize must run first: it loads a
 * ProjectAnalysisConfiguration from the host's configuration service, subscribes to section
 * changes and hooks the owning dialog's Closed event. Apply only marks the page for saving; the
 * configuration is written when that dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.ProjectAnalysis.Optionpage;

using Resources = BelneVel.ProjectAnalysis.Properties.Resources;

namespace BelneVel.ProjectAnalysis.Optionpage
{
  public class AnalysisOptionsPage : UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
  {
    #region Constructor

    public AnalysisOptionsPage()
    {
      InitializeComponent();
    }

    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// Nothing clears this flag again, so once Apply has run, the hooked dialog's close writes the
    /// configuration.
    /// </summary>
    public virtual void Apply()
    {
      saveConfiguration = true;
    }

    public virtual bool CanHelp() // Help support is not implemented
    {
      return false;
    }

    public virtual void Help() // Help support is not implemented
    {
    }

    public virtual void Initialize()
    {
      // GetService resolves through the control's component site; when no service is found,
      // configuration and section stay unset.
      configurationService = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;

      if (configurationService != null)
      {
        section = configurationService.Sections["BelneVel.ProjectAnalysis"];
        // Keeps the page informed when the stored section changes outside the dialog.
        section.ConfigurationChanged += OnConfigurationChanged;

        configuration = new ProjectAnalysisConfiguration(configurationService);
      }

      // The hosted WPF control binds to this page through its DataContext, which reads the
      // settings at once, so it is set only after the configuration has been read.
      elementHost.Child = new AnalysisOptionsPageControl { DataContext = this };

      // Called last, after the host has placed the page, because it walks up Parent to find the
      // dialog form.
      AttachToDialogClosedEvent();
    }

    public virtual void ShowError()
    {
    }

    #endregion Public Methods

    #region Public Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Public Events

    #region Public Properties

    /// <summary>
    /// Every setting getter reads configuration, which is assigned only in Initialize when the
    /// configuration service is available.
    /// </summary>
    public double AnalysisDelay
    {
      get
      {
        return configuration.AnalysisDelay;
      }
      set
      {
        // Returning early on an equal value means bindings and OnConfigurationChanged raise
        // PropertyChanged only for a real change.
        if (configuration.AnalysisDelay == value)
        {
          return;
        }

        configuration.AnalysisDelay = value;
        FirePropertyChanged("AnalysisDelay");
      }
    }

    public string AnalysisDelayText => Resources.AnalysisDelayText;

    public bool AnalysisEnabled
    {
      get
      {
        return configuration.AnalysisEnabled;
      }
      set
      {
        if (configuration.AnalysisEnabled == value)
        {
          return;
        }

        configuration.AnalysisEnabled = value;
        FirePropertyChanged("AnalysisEnabled");
      }
    }

    public string AnalysisEnabledText => Resources.AnalysisEnabledText;

    public bool AutoNotify
    {
      get
      {
        return configuration.AutoNotify;
      }
      set
      {
        if (configuration.AutoNotify == value)
        {
          return;
        }

        configuration.AutoNotify = value;
        FirePropertyChanged("AutoNotify");
      }
    }

    public string AutoNotifyText => Resources.AutoNotifyText;

    public int MaximumWorkerThreads
    {
      get
      {
        return configuration.MaximumWorkerThreads;
      }
      set
      {
        if (configuration.MaximumWorkerThreads == value)
        {
          return;
        }

        configuration.MaximumWorkerThreads = value;
        FirePropertyChanged("MaximumWorkerThreads");
      }
    }

    public string MaximumWorkerThreadsText => Resources.MaximumWorkerThreadsText;

    #endregion Public Properties

    #region Protected Methods

    protected void FirePropertyChanged(string name)
    {
      // Copies the handler first so that a subscriber removed between the null check and the call
      // cannot leave a null invocation.
      var handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    protected virtual void OptionsDialogClosed(bool save)
    {
      if (save)
      {
        // Writes under the same section name that Initialize reads and OnConfigurationChanged
        // filters on.
        configurationService.WriteConfiguration("BelneVel.ProjectAnalysis", configuration);
      }
    }

    #endregion Protected Methods

    #region Private Methods

    private void AttachToDialogClosedEvent()
    {
      // The dialog form is expected two levels up; if either level is missing or is not a Form,
      // nothing is hooked and the settings are never written.
      var parent = Parent;
      if (parent == null)
      {
        return;
      }

      var optionsForm = parent.Parent as Form;
      if (optionsForm == null)
      {
        return;
      }

      optionsForm.Closed += OptionsDialogClosed;
    }

    private void OnConfigurationChanged(object sender, SectionChangedEventArgs sectionChangedEventArgs)
    {
      if ("BelneVel.ProjectAnalysis".Equals(sectionChangedEventArgs.SectionName))
      {
        var newConfiguration = new ProjectAnalysisConfiguration(configurationService);
        // Takes only AnalysisEnabled from the freshly read section, and sets it through the
        // property so the view is notified if it differs.
        AnalysisEnabled = newConfiguration.AnalysisEnabled;
      }
    }

    private void OptionsDialogClosed(object sender, EventArgs e)
    {
      // Unsubscribes after handling, so a single close causes at most one write.
      OptionsDialogClosed(saveConfiguration);
      ((Form)sender).Closed -= OptionsDialogClosed;
    }

    #endregion Private Methods

    #region ISyritiaOptionPage Implementation

    /// <summary>
    /// Disposes the designer components only on explicit disposal, not from a finalizer.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the element host fills the whole page and gets its child later, in
    /// Initialize.
    /// </summary>
    private void InitializeComponent()
    {
      this.elementHost = new System.Windows.Forms.Integration.ElementHost();
      this.SuspendLayout();
      // 
      // elementHost
      // 
      this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHost.Location = new System.Drawing.Point(0, 0);
      this.elementHost.Margin = new System.Windows.Forms.Padding(5);
      this.elementHost.Name = "elementHost";
      this.elementHost.Size = new System.Drawing.Size(440, 320);
      this.elementHost.TabIndex = 0;
      this.elementHost.Text = "elementHost1";
      this.elementHost.Child = null;
      // 
      // XmlOptionsPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.elementHost);
      this.Name = "XmlOptionsPage";
      this.Size = new System.Drawing.Size(440, 320);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Forwards the host's validation request to the inherited ContainerControl.Validate.
    /// </summary>
    bool ISyritiaOptionsPage.Validate()
    {
      return Validate();
    }

    #endregion ISyritiaOptionPage Implementation

    #region Private Members

    private ProjectAnalysisConfiguration configuration;
    private ISyritiaConfigurationService configurationService;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Integration.ElementHost elementHost;
    /// <summary>
    /// Set by Apply and read when the dialog closes.
    /// </summary>
    private bool saveConfiguration;
    private ISyritiaConfigSection section;

    #endregion Private Members
  }
}
