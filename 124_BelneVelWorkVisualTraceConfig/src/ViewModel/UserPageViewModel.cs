using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Properties;

using BelneVel.WorkVisual.Trace.Config.Logic;

using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{

    /// <summary>
    /// UserPageViewModel containing the information for the user page of the TraceLogger.
    /// </summary>
    public class UserPageViewModel : CanExecuteEnabledPropertyChangedNotifier, IUserPageViewModel
    {
        #region Fields

        /// <summary>
        /// The _available Channels collection view.
        /// </summary>
        private readonly ICollectionView availableChannelsCollectionView;

        /// <summary>
        /// The _column width.
        /// </summary>
        private int columnWidth;

        /// <summary>
        /// The _selected available channel.
        /// Only trace feature is relevant.
        /// Instances are being viewed in ChannelPage propertiey Selected Channel List.
        /// </summary>
        private ChannelDetails selectedAvailableChannel;

        /// <summary>
        /// The _selected available channel with instance info.
        /// This property is used to display channel details (including the instances)
        /// in the upper area of the user page.
        /// </summary>
        private ChannelDetailsInstanceInfoAdapter selectedAvailableChannelWithInstanceInfo;

        /// <summary>
        /// The _selected instance.
        /// </summary>
        private string selectedInstance;

        /// <summary>
        /// The _selected selectedChannel.
        /// </summary>
        private GroupedChannelDetailsAdapter selectedChannel;

        /// <summary>
        /// The _selected amount of visible instances.
        /// </summary>
        private int selectedAmountOfVisibleInstances = 6;

        /// <summary>
        /// The _selected channels are grouped.
        /// </summary>
        private bool selectedChannelsAreGrouped;

        /// <summary>
        /// The _selected rate.
        /// </summary>
        private double selectedRate;

        /// <summary>
        /// The _selected trace feature.
        /// </summary>
        private TraceFeatureDetail selectedTraceFeature;

        /// <summary>
        /// The channel filter.
        /// </summary>
        private string channelFilter;

        #endregion Fields

        #region Constructors and Destructors


        /// <summary>
        /// Initializes new instance of the <see cref="UserPageViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="traceConfigurationServiceProvider">
        /// The _trace configuration service provider.
        /// </param>
        public UserPageViewModel([NotNull] TraceConfigurationViewModel parent, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            // Parent must be set before SelectedChannelsAreGrouped, because setting that flag
            // raises a change for GroupButtonCaption, which reads Parent.Resources.
            Parent = parent;

            // Channels start out grouped, which also sets the caption to the ungroup text.
            SelectedChannelsAreGrouped = true;
            AvailableChannelsWithInstanceInfo = new ObservableCollection<ChannelDetailsInstanceInfoAdapter>();
            AvailableChannels = new ObservableCollection<ChannelDetails>();
            AvailableInstances = new ObservableCollection<string>();
            GroupedSelectedChannels = new ObservableCollection<GroupedChannelDetailsAdapter>();

            // User Page Commands
            UpdateTraceElementsCommand = new UpdateTraceElementsCommand(this, traceConfigurationServiceProvider);
            AddAllInstancesForSelectedAvailableChannelCommand = new AddAllInstancesForSelectedAvailableChannelCommand(this, traceConfigurationServiceProvider);
            UserPageSelectedInstanceChangedCommand = new UserPageSelectedInstanceChangedCommand(this);

            // Channel Page Commands
            SelectedChannelTraceFeatureChangedCommand = new SelectedChannelTraceFeatureChangedCommand(this, traceConfigurationServiceProvider);
            SelectedChannelInstanceChangedCommand = new SelectedChannelInstanceChangedCommand(this, traceConfigurationServiceProvider);
            AddSelectedChannelCommand = new AddSelectedChannelCommand(this, traceConfigurationServiceProvider);
            RemoveSelectedChannelCommand = new RemoveSelectedChannelCommand(this);
            RemoveAllSelectedChannelsCommand = new RemoveAllSelectedChannelsCommand(this);
            GroupChannelsCommand = new GroupChannelsCommand(this, traceConfigurationServiceProvider);


            // The default view is shared by every binding to AvailableChannels, so this filter
            // applies to all views bound to that collection, not only to this page.
            availableChannelsCollectionView = CollectionViewSource.GetDefaultView(AvailableChannels);
            availableChannelsCollectionView.Filter = item =>
            {
                // A null filter shows every channel; an empty string also matches every name
                // because IndexOf returns zero for an empty search string.
                if(ChannelFilter == null)
                {
                    return true;
                }
                var channelDetails = item as ChannelDetails;
                // Items that are not ChannelDetails are hidden whenever a filter is set, and a
                // null DisplayName would throw here.
                return channelDetails != null && channelDetails.DisplayName.IndexOf(ChannelFilter, StringComparison.OrdinalIgnoreCase) >= 0;
            };
        }

        #endregion Constructors and Destructors

        #region Properties


        /// <summary>
        /// Gets or sets the _add all instances for selected available channel command.
        /// </summary>
        public ICommand AddAllInstancesForSelectedAvailableChannelCommand { get; set; }


        /// <summary>
        /// Gets or sets the _add selected channel command.
        /// </summary>
        public ICommand AddSelectedChannelCommand { get; set; }

        /// <summary>
        /// Gets the available values.
        /// </summary>
        public ObservableCollection<string> AvailableInstances { get; private set; }

        /// <summary>
        /// Gets the available selectedChannel features.
        /// </summary>
        public ObservableCollection<ChannelDetails> AvailableChannels { get; private set; }

        /// <summary>
        /// Gets the available values.
        /// </summary>
        public ObservableCollection<ChannelDetailsInstanceInfoAdapter> AvailableChannelsWithInstanceInfo { get; private set; }

        /// <summary>
        /// Gets a value indicating whether instances are visible.
        /// </summary>
        public bool AreInstancesVisible
        {
            get
            {
                // False for no feature, a null instance list or an empty one.
                return SelectedTraceFeature != null && (SelectedTraceFeature.Instances != null && SelectedTraceFeature.Instances.Any());
            }
        }

        /// <summary>
        /// Gets or sets the column width.
        /// </summary>
        public int ColumnWidth
        {
            get
            {
                return columnWidth;
            }

            set
            {
                columnWidth = value;
                FirePropertyChanged(() => ColumnWidth);
            }
        }

        /// <summary>
        /// Gets the details of the NextGenDrive feature, if it exists
        /// </summary>
        public TraceFeatureDetail NextGenDriveFeature { get; set; }

        /// <summary>
        /// Gets the details of the KRC Ipo feature, if it exists
        /// </summary>
        public TraceFeatureDetail KrcIpoFeature { get; set; }

        /// <summary>
        /// Gets the group button caption.
        /// </summary>
        public string GroupButtonCaption
        {
            get
            {
                // Grouped state offers the opposite action, so the caption reads "ungroup" while
                // grouped.
                return SelectedChannelsAreGrouped ? Parent.Resources.Strings["UngroupIO"] : Parent.Resources.Strings["GroupIO"];
            }
        }

        /// <summary>
        /// Gets or sets the _group channels command.
        /// </summary>
        public ICommand GroupChannelsCommand { get; set; }

        /// <summary>
        /// Gets the selected selectedChannel features.
        /// </summary>
        public ObservableCollection<GroupedChannelDetailsAdapter> GroupedSelectedChannels { get; private set; }


        /// <summary>
        /// Gets a value indicating whether there are any selected selectedChannel features.
        /// </summary>
        public bool HasSelectedChannels
        {
            get
            {
                // True only when at least one group holds a channel; empty groups alone count as
                // no selection.
                return GroupedSelectedChannels.Any(g => g.ChannelDetails.Any());
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public TraceConfigurationViewModel Parent { get; private set; }

        /// <summary>
        /// Gets or sets the _remove all selected channels command.
        /// </summary>
        public ICommand RemoveAllSelectedChannelsCommand { get; set; }

        /// <summary>
        /// Gets or sets the _remove selected channel command.
        /// </summary>
        public ICommand RemoveSelectedChannelCommand { get; set; }

        /// <summary>
        /// Gets or sets the selected Amount Of Visible Instances.
        /// </summary>
        public int SelectedAmountOfVisibleInstances
        {
            get
            {
                return selectedAmountOfVisibleInstances;
            }

            set
            {
                selectedAmountOfVisibleInstances = value;
                // Only the value 12 widens the columns to 30; every other value, including the
                // default 6, sets the width to 0.
                ColumnWidth = selectedAmountOfVisibleInstances == 12 ? 30 : 0;
                FirePropertyChanged(() => SelectedAmountOfVisibleInstances);
            }
        }

        /// <summary>
        /// Gets or sets the _selected available channel.
        /// Only trace feature is relevant.
        /// Instances are being viewed in ChannelPage propertiey Selected Channel List.
        /// </summary>
        public ChannelDetails SelectedAvailableChannel
        {
            get
            {
                return selectedAvailableChannel;
            }

            set
            {
                selectedAvailableChannel = value;
                FirePropertyChanged(() => SelectedAvailableChannel);
            }
        }

        /// <summary>
        /// Gets or sets the _selected available channel with instance info.
        /// This property is used to display channel details (including the instances)
        /// in the upper area of the user page.
        /// </summary>
        public ChannelDetailsInstanceInfoAdapter SelectedAvailableChannelWithInstanceInfo
        {
            get
            {
                return selectedAvailableChannelWithInstanceInfo;
            }

            set
            {
                selectedAvailableChannelWithInstanceInfo = value;
                FirePropertyChanged(() => SelectedAvailableChannelWithInstanceInfo);
            }
        }

        /// <summary>
        /// Gets or sets the _selected instance.
        /// </summary>
        public string SelectedInstance
        {
            get
            {
                return selectedInstance;
            }

            set
            {
                selectedInstance = value;
                FirePropertyChanged(() => SelectedInstance);
            }
        }

        /// <summary>
        /// Gets or sets the _selected selectedChannel.
        /// </summary>
        public GroupedChannelDetailsAdapter SelectedChannel
        {
            get
            {
                return selectedChannel;
            }

            set
            {
                selectedChannel = value;
                FirePropertyChanged(() => SelectedChannel);
            }
        }

        /// <summary>
        /// Gets or sets the _selected channel instance changed command.
        /// </summary>
        public ICommand SelectedChannelInstanceChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the _selected channel index changed command.
        /// </summary>
        public ICommand SelectedChannelTraceFeatureChangedCommand { get; set; }


        /// <summary>
        /// Gets or sets whether selected channels are grouped.
        /// </summary>
        public bool SelectedChannelsAreGrouped
        {
            get
            {
                return selectedChannelsAreGrouped;
            }

            set
            {
                selectedChannelsAreGrouped = value;
                FirePropertyChanged(() => SelectedChannelsAreGrouped);
                // The caption is derived from this flag, so it must be re-announced here or the
                // button keeps the old text.
                FirePropertyChanged(() => GroupButtonCaption);
            }
        }

        /// <summary>
        /// Gets or sets the _selected rate.
        /// </summary>
        public double SelectedRate
        {
            get
            {
                return selectedRate;
            }

            set
            {
                selectedRate = value;
                FirePropertyChanged(() => SelectedRate);
            }
        }

        /// <summary>
        /// Gets or sets the _selected trace feature.
        /// </summary>
        public TraceFeatureDetail SelectedTraceFeature
        {
            get
            {
                return selectedTraceFeature;
            }

            set
            {
                selectedTraceFeature = value;
                FirePropertyChanged(() => SelectedTraceFeature);
                // AreInstancesVisible is computed from the selected feature and has no setter, so
                // it has to be notified whenever the feature changes.
                FirePropertyChanged(() => AreInstancesVisible);
            }
        }

        /// <summary>
        /// Gets all good feature ids for KRC Ipo, where number of instances is 2^n.
        /// </summary>
        public static readonly List<int> GoodListKrcIpo = new List<int> { 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 2897 };

        /// <summary>
        /// Gets all good feature ids for NextGenDrive, where number of instances is 2^n.
        /// </summary>
        public static readonly List<int> GoodListNextGenDrive = new List<int> { 1, 2, 3, 6, 7, 8, 13, 14, 200, 202 };

        /// <summary>
        /// Gets the visible instances.
        /// </summary>
        public List<int> VisibleInstances
        {
            get
            {
                // A new list is built on every read, so changes to the returned list are not kept.
                return new List<int> { 6, 12 };
            }
        }

        /// <summary>
        /// Gets or sets the _update trace commands command.
        /// </summary>
        public ICommand UpdateTraceElementsCommand { get; set; }

        /// <summary>
        /// Gets or sets the _user page selected instance changed command.
        /// </summary>
        public ICommand UserPageSelectedInstanceChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the ChannelFilter
        /// </summary>
        public string ChannelFilter
        {
            get
            {
                return channelFilter;
            }

            set
            {
                channelFilter = value;
                FirePropertyChanged(() => ChannelFilter);

                // The view is assigned after the command setup in the constructor, so a filter set
                // before that point only stores the value; Refresh re-runs the predicate, since
                // the view does not watch this property.
                if(availableChannelsCollectionView != null)
                {
                    availableChannelsCollectionView.Refresh();
                }
            }
        }

        #endregion Properties

        #region Explicit Interface Properties

        /// <summary>
        /// Gets a value indicating whether uses auto notify.
        /// </summary>
        bool IUserPageViewModel.UsesAutoNotify { get { return base.UsesAutoNotify; } }

        #endregion
    }
}
