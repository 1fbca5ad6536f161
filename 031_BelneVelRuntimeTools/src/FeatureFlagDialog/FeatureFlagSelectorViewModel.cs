/*
 * Drives a dialog that lets the user switch feature flags on or off, grouped by category. The
 * constructor checks its arguments, wires the apply and cancel commands, and starts loading the
 * flags in the background. ComputingFeatureFlags stays true while that load runs. Applying sends
 * only the changed flags to the manager. If the manager then reports unsaved changes, the active
 * flags are written to a file and the user is offered an application restart. The owner window
 * closes after apply as well as after cancel.
 */
namespace BelneVel.RuntimeTools.FeatureFlagDialog
{
  using BelneVel.CoreUtil.FeatureFlags;
  using FeatureFlagManagerComponent = BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.CoreUtil.Windows.Input;
  using BelneVel.RuntimeTools.Resources;
  using BelneVel.AFApplicationCore;
  using BelneVel.AFApplicationCore.Contracts;
  using BelneVel.Common.WorkVisual;
  using BelneVel.CoreUtil.IO;
  using BelneVel.Controls;
  using Syritia.Components;
  using JetBrains.Annotations;
  using System;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Input;
  using System.Windows.Media;

  public class FeatureFlagSelectorViewModel : NotifyPropertyChanged
  {
    private readonly IFeatureFlagManager featureFlagManager;
    private readonly IDialogManager dialogManager;
    private readonly ICommonResourceService2 commonResourceService2;
    private readonly ITheApplication theApplicationService;
    private readonly Window ownerWindow;

    /// <summary>
    /// Backing field for ComputingFeatureFlags, which a view can bind to in order to show progress.
    /// </summary>
    private bool computingFeatureFlags;

    /// <summary>
    /// Gets the feature flag categories.
    /// </summary>
    public ObservableCollection<FeatureFlagCategory> Categories { get; } = new ObservableCollection<FeatureFlagCategory>();

    /// <summary>
    /// Constructor.
    /// </summary>
    public FeatureFlagSelectorViewModel([NotNull] IFeatureFlagManager featureFlagManager,
      [NotNull] IDialogManager dialogManager,
      [NotNull] ICommonResourceService2 commonResourceService2,
      [NotNull] ITheApplication theApplicationService,
      [NotNull] Window ownerWindow)
    {
      if (featureFlagManager == null)
        throw new ArgumentNullException(nameof(featureFlagManager));

      if (dialogManager == null)
        throw new ArgumentNullException(nameof(dialogManager));

      if (commonResourceService2 == null)
        throw new ArgumentNullException(nameof(commonResourceService2));

      if (theApplicationService == null)
        throw new ArgumentNullException(nameof(theApplicationService));

      if (ownerWindow == null)
        throw new ArgumentNullException(nameof(ownerWindow));

      // The lambdas read the fields only when the commands execute, so creating them before the
      // fields are assigned is harmless.
      this.ApplyCommand = new RelayCommand(x => ApplyChanges());
      this.CancelCommand = new RelayCommand(x => this.ownerWindow.Close());

      this.featureFlagManager = featureFlagManager;
      this.dialogManager = dialogManager;
      this.commonResourceService2 = commonResourceService2;
      this.theApplicationService = theApplicationService;
      this.ownerWindow = ownerWindow;
      // BuildTree is async void, so the constructor returns before Categories is filled.
      BuildTree();
    }

    /// <summary>
    /// The icon is looked up from the resource service on every read.
    /// </summary>
    public ImageSource NotifyIcon => this.commonResourceService2.GetIcon(@"WindowWarning.Icon").ToImageSource();

    /// <summary>
    /// Read directly from the manager; this class raises no change notification for it.
    /// </summary>
    public bool IsFeatureFlagManagerDirty => this.featureFlagManager.IsDirty;

    public ICommand ApplyCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Gets or sets whether the feature flags are being computed.
    /// </summary>
    public bool ComputingFeatureFlags
    {
      get => this.computingFeatureFlags;
      set
      {
        this.computingFeatureFlags = value;
        // Raises the notification on every set, even when the value does not change.
        this.FirePropertyChanged(nameof(this.ComputingFeatureFlags));
      }
    }

    private void ApplyChanges()
    {
      // Flattens all categories and forwards only the flags whose state differs from the state
      // they were loaded with.
      foreach (FeatureFlagAdapter item in this.Categories.SelectMany(category => category.FeatureFlags))
      {
        if (item.IsActive != item.OriginIsActive)
          this.featureFlagManager.SetFeatureState(item.FeatureFlag, item.IsActive);
      }

      // With no pending changes, nothing is written and the dialog simply closes.
      if (this.featureFlagManager.IsDirty)
      {
        WriteConfig();

        MessageType messageType = MessageType.Information;
        string message = RuntimeToolsResources.FeatureFlagSelectorRestart;
        string title = RuntimeToolsResources.FeatureFlagSelectorRestartTitle;

        // Yes closes the application through the application service; No leaves it running.
        Answer questionResult = this.dialogManager.ShowMessage(this.ownerWindow, message, title, messageType, Answer.Yes, Answer.No);
        if (questionResult == Answer.Yes)
          this.theApplicationService.CloseApplication(true, false, null);
      }

      // Reached whatever the user answered.
      this.ownerWindow.Close();
    }

    /// <summary>
    /// Serializes the currently active flags from the static manager instance, not from the
    /// injected one. The target is ApplicationDataPath/&lt;FullProductVersion&gt;_AffTmp.xml. Any
    /// exception is discarded, so applying continues even if the file cannot be written.
    /// </summary>
    private static void WriteConfig()
    {
      try
      {
        string location = System.IO.Path.Combine(TheApplication.ApplicationDataPath, TheApplication.FullProductVersion + "_AffTmp.xml");
        XmlSerializerHelper.SerializeToFile(
          FeatureFlagManagerComponent.FeatureFlagManager.GetAvailableFeatureFlags().Where(flag => flag.IsActive).ToList(),
          location);
      }
      catch(Exception)
      { }
    }

    /// <summary>
    /// Categories are distinct and sorted with the default string comparer. Flags inside a category
    /// keep the order the manager returned them in. A flag matches a category only by exact,
    /// case-sensitive equality.
    /// </summary>
    private async void BuildTree()
    {
      ComputingFeatureFlags = true;

      // Only the query runs on a worker thread. After the await, execution resumes on the captured
      // context, so the observable collection is filled there.
      var taskResult = await Task.Run(() => this.featureFlagManager.GetAvailableFeatureFlags().ToList());
      foreach (string category in taskResult.Select(flag => flag.Category).Distinct().OrderBy(name => name))
      {
        var categoryModelItem = new FeatureFlagCategory(category);
        this.Categories.Add(categoryModelItem);

        foreach (FeatureFlag featureFlag in taskResult.Where(flag => String.Equals(category, flag.Category)))
          categoryModelItem.FeatureFlags.Add(new FeatureFlagAdapter(featureFlag, categoryModelItem));
      }

      // With no flags at all, a single placeholder category carrying the "empty" message text is
      // shown instead of an empty tree.
      if (!this.Categories.Any())
        this.Categories.Add(new FeatureFlagCategory(RuntimeToolsResources.FeatureFlagSelectorEmpty));

      ComputingFeatureFlags = false;
    }
  }
}
