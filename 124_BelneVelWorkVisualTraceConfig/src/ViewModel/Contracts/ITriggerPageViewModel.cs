using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
  /// <summary>
  /// Represents the trigger page.
  /// </summary>
  public interface ITriggerPageViewModel
  {
    /// <summary>
    /// executed when the add selected trigger button is clicked
    /// </summary>
    ICommand AddSelectedTriggerCommand { get; set; }

    /// <summary>
    /// executed when the remove selected Trigger button is clicked
    /// </summary>
    ICommand RemoveAllSelectedTriggersCommand { get; set; }

    /// <summary>
    /// executed when the remove selected Trigger button is clicked
    /// </summary>
    ICommand RemoveSelectedTriggerCommand { get; set; }

    /// <summary>
    /// executed when the selected trace feature is changed
    /// </summary>
    ICommand SelectedTraceFeatureChangedCommand { get; set; }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    ITraceConfigurationViewModel Parent { get; }
    #region Properties

    /// <summary>
    /// All available instances of the currently selected device .
    /// </summary>
    ObservableCollection<string> AvailableInstances { get; }

    /// <summary>
    /// all possible feature triggers
    /// </summary>
    ObservableCollection<FeatureTriggerAdapter> AvailableFeatureTriggers { get; }

    /// <summary>
    /// flags if the instances are visible in the ui.
    /// </summary>
    bool AreInstancesVisible { get; }

    /// <summary>
    /// Gets the group button caption.
    /// </summary>
    string GroupButtonCaption { get; }

    /// <summary>
    /// executed by the button to group or ungrouped triggers.
    /// </summary>
    GroupTriggersCommand GroupTriggersCommand { get; set; }

    /// <summary>
    /// The currently selected grouped trigger.
    /// </summary>
    /// <value>
    /// The grouped selected trigger.
    /// </value>
    GroupedFeatureTriggerAdapter GroupedSelectedTrigger { get; set; }

    /// <summary>
    /// all grouped selected triggers
    /// </summary>
    ObservableCollection<GroupedFeatureTriggerAdapter> GroupedSelectedTriggers { get; }

    /// <summary>
    /// Gets the param1 channel.
    /// </summary>
    string Param1ChannelValue { get; set; }

    /// <summary>
    /// Gets the param1.
    /// </summary>
    string Param1Value { get; set; }

    /// <summary>
    /// Gets the param2.
    /// </summary>
    string Param2Value { get; set; }

    /// <summary>
    /// Gets the param3.
    /// </summary>
    string Param3Value { get; set; }

    /// <summary>
    /// Gets the param4.
    /// </summary>
    string Param4Value { get; set; }

    /// <summary>
    /// the currently selected trigger instance.
    /// </summary>
    FeatureTriggerAdapter SelectedAvailableFeatureTrigger { get; set; }

    /// <summary>
    /// The currently selected  device instance.
    /// </summary>
    string SelectedInstance { get; set; }

    /// <summary>
    /// executed when the selected device instance is changed.
    /// </summary>
    SelectedInstanceChangedCommand SelectedInstanceChangedCommand { get; set; }

    /// <summary>
    /// flags if the selected triggers are grouped by their name.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [selected channels are grouped]; otherwise, <c>false</c>.
    /// </value>
    bool SelectedChannelsAreGrouped { get; set; }

    /// <summary>
    /// The currently selected <see cref="TraceFeatureDetail" />.
    /// </summary>
    TraceFeatureDetail SelectedTraceFeature { get; set; }

    /// <summary>
    /// Gets a value indicating whether uses auto notify.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [uses auto notify]; otherwise, <c>false</c>.
    /// </value>
    bool UsesAutoNotify { get; }

    /// <summary>
    /// Text used to narrow the available trigger list so that non-matching triggers are hidden, in
    /// the same manner as the channel filter on the user page.
    /// </summary>
    string TriggerFilter { get; set; }

    /// <summary>
    /// Flags whether a limit on the number of selectable triggers currently applies; the view reads
    /// it but cannot change it.
    /// </summary>
    bool IsTriggerLimitationActive { get; }
    #endregion
  }
}
