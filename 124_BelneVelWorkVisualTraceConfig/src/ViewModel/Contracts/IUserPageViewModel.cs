using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
  /// <summary>
  /// represents the user page.
  /// </summary>
  public interface IUserPageViewModel
  {
    #region Properties

    /// <summary>
    /// Gets or sets the add all instances for selected available channel command.
    /// </summary>
    /// <value>
    /// The add all instances for selected available channel command.
    /// </value>
    ICommand AddAllInstancesForSelectedAvailableChannelCommand { get; set; }

    /// <summary>
    /// Gets or sets the add triggers command.
    /// </summary>
    /// <value>
    /// The add triggers command.
    /// </value>
    ICommand AddSelectedChannelCommand { get; set; }

    /// <summary>
    /// flags if the instances are visible in the ui.
    /// </summary>
    bool AreInstancesVisible { get; }

    /// <summary>
    /// list of all available channels.
    /// </summary>
    ObservableCollection<ChannelDetails> AvailableChannels { get; }

    /// <summary>
    /// list of all available channels containing additional info about them.
    /// </summary>
    ObservableCollection<ChannelDetailsInstanceInfoAdapter> AvailableChannelsWithInstanceInfo { get; }

    /// <summary>
    /// all available instances of the selected device.
    /// </summary>
    ObservableCollection<string> AvailableInstances { get; }

    /// <summary>
    /// Gets or sets the width of the column.
    /// </summary>
    /// <value>
    /// The width of the column.
    /// </value>
    int ColumnWidth { get; set; }
    /// <summary>
    /// Gets the group button caption.
    /// </summary>
    string GroupButtonCaption { get; }

    /// <summary>
    /// Gets or sets the group channels command.
    /// </summary>
    /// <value>
    /// The group channels command.
    /// </value>
    ICommand GroupChannelsCommand { get; set; }
    /// <summary>
    /// Gets the grouped selected i os.
    /// </summary>
    /// <value>
    /// The grouped selected i os.
    /// </value>
    ObservableCollection<GroupedChannelDetailsAdapter> GroupedSelectedChannels { get; }

    /// <summary>
    /// flags if there are traces elements, that where selected for trace.
    /// </summary>
    bool HasSelectedChannels { get; }

    /// <summary>
    /// Gets the krc ipo feature.
    /// </summary>
    /// <value>
    /// The krc ipo feature.
    /// </value>
    TraceFeatureDetail KrcIpoFeature { get; set; }

    /// <summary>
    /// Gets or sets the next gen drive feature.
    /// </summary>
    /// <value>
    /// The next gen drive feature.
    /// </value>
    TraceFeatureDetail NextGenDriveFeature { get; set; }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    TraceConfigurationViewModel Parent { get; }

    /// <summary>
    /// Gets or sets the delete selected channel command.
    /// </summary>
    /// <value>
    /// The delete selected channel command.
    /// </value>
    ICommand RemoveAllSelectedChannelsCommand { get; set; }

    /// <summary>
    /// executed when the delete selected channel button is clicked.
    /// </summary>
    ICommand RemoveSelectedChannelCommand { get; set; }

    /// <summary>
    /// The amount of visible instances of a channel.
    /// </summary>
    /// <value>
    /// The selected amount of visible instances.
    /// </value>
    int SelectedAmountOfVisibleInstances { get; set; }

    /// <summary>
    /// the currently selected available channel.
    /// </summary>
    ChannelDetails SelectedAvailableChannel { get; set; }

    /// <summary>
    /// the currently selected available channel with instance info.
    /// </summary>
    ChannelDetailsInstanceInfoAdapter SelectedAvailableChannelWithInstanceInfo { get; set; }

    /// <summary>
    /// the currently selected output.
    /// </summary>
    GroupedChannelDetailsAdapter SelectedChannel { get; set; }

    /// <summary>
    /// command that is executed when an instance of the selected channel is changed.
    /// </summary>
    ICommand SelectedChannelInstanceChangedCommand { get; set; }

    /// <summary>
    /// command that is executed when the selected trace feature of a channel changes.
    /// </summary>
    ICommand SelectedChannelTraceFeatureChangedCommand { get; set; }

    /// <summary>
    /// flags if the selected channels are grouped by their name.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [selected channels are grouped]; otherwise, <c>false</c>.
    /// </value>
    bool SelectedChannelsAreGrouped { get; set; }

    /// <summary>
    /// the currently available instances that will be considered for trace.
    /// </summary>
    string SelectedInstance { get; set; }

    /// <summary>
    /// rate that a selected channel is traced with.
    /// </summary>
    double SelectedRate { get; set; }

    /// <summary>
    /// the selected trace group.
    /// </summary>
    TraceFeatureDetail SelectedTraceFeature { get; set; }

    /// <summary>
    /// Gets or sets the timed update command.
    /// </summary>
    /// <value>
    /// The timed update command.
    /// </value>
    ICommand UpdateTraceElementsCommand { get; set; }

    /// <summary>
    /// Gets or sets the user page selected instance changed command.
    /// </summary>
    /// <value>
    /// The user page selected instance changed command.
    /// </value>
    ICommand UserPageSelectedInstanceChangedCommand { get; set; }

    /// <summary>
    /// flags if the wpf control based on this view model uses auto notify.
    /// </summary>
    bool UsesAutoNotify { get; }

    /// <summary>
    /// Instances with indices in this list are visible.
    /// </summary>
    /// <value>
    /// The visible instances.
    /// </value>
    List<int> VisibleInstances { get; }

    /// <summary>
    /// A string that represents the filter for the available channel view, so non-matching channels are collapsed.
    /// </summary>
    string ChannelFilter { get; set; }

    #endregion
  }
}
