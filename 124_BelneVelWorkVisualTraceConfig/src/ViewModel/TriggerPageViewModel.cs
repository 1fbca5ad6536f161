/*
 * Backs the trigger page: it holds the triggers and instances offered for the selected trace
 * feature, a text filter over those triggers, and the list of selected triggers, which can be
 * shown grouped. Selection changes and edit actions are handled by command objects that each
 * receive this view model, and most of them also receive the service provider; they read and
 * update the collections and selection properties exposed here. The available triggers are shown
 * through their default collection view, whose filter reads TriggerFilter each time it runs.
 * Localized captions and the trigger limitation option come from the parent view model.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Input;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{
    public class TriggerPageViewModel : CanExecuteEnabledPropertyChangedNotifier, ITriggerPageViewModel
    {
        [NotNull] private readonly ICollectionView availableFeatureTriggersCollectionView;
        private GroupedFeatureTriggerAdapter groupedSelectedTrigger;
        private String param1ChannelValue;
        private FeatureTriggerAdapter selectedAvailableFeatureTrigger;
        private string selectedInstance;
        private bool selectedChannelsAreGrouped;
        private TraceFeatureDetail selectedTraceFeature;
        private String triggerFilter;

        public TriggerPageViewModel([NotNull] ITraceConfigurationViewModel parent, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.Parent = parent;

            // The commands get this view model before the three collections below are assigned, so
            // those properties are still null while the command constructors run.
            this.SelectedTraceFeatureChangedCommand = new SelectedTraceFeatureChangedCommand(this, traceConfigurationServiceProvider);
            this.SelectedInstanceChangedCommand = new SelectedInstanceChangedCommand(this, traceConfigurationServiceProvider);
            this.AddSelectedTriggerCommand = new AddSelectedTriggerCommand(this, traceConfigurationServiceProvider);
            this.RemoveSelectedTriggerCommand = new RemoveSelectedTriggerCommand(this);
            this.RemoveAllSelectedTriggersCommand = new RemoveAllSelectedTriggersCommand(this);
            this.GroupTriggersCommand = new GroupTriggersCommand(this);

            this.AvailableFeatureTriggers = new ObservableCollection<FeatureTriggerAdapter>();
            this.AvailableInstances = new ObservableCollection<String>();
            this.GroupedSelectedTriggers = new ObservableCollection<GroupedFeatureTriggerAdapter>();

            // The filter is installed on the default view, so any control bound to
            // AvailableFeatureTriggers through that view shows only the matching items.
            this.availableFeatureTriggersCollectionView = CollectionViewSource.GetDefaultView(this.AvailableFeatureTriggers);
            this.availableFeatureTriggersCollectionView.Filter = item =>
                {
                    // A null filter shows every item. An empty filter also shows every item,
                    // because IndexOf with an empty string returns 0.
                    if (this.TriggerFilter == null)
                    {
                        return true;
                    }

                    var trigger = item as FeatureTriggerAdapter;

                    // When a filter is set, items that are not FeatureTriggerAdapter are hidden.
                    if (trigger == null)
                    {
                        return false;
                    }

                    // This is a case-insensitive substring match on DisplayName. For example, the
                    // filter "temp" keeps a trigger named "MotorTemperature" because the match is
                    // found at index 5, while "xyz" returns -1 and hides it.
                    return trigger.DisplayName.IndexOf(this.TriggerFilter, StringComparison.OrdinalIgnoreCase) >= 0;
                };
        }

        public ICommand AddSelectedTriggerCommand { get; set; }

        /// <summary>
        ///     Contains all instances available for the selected TraceFeature
        /// </summary>
        public ObservableCollection<string> AvailableInstances { get; private set; }

        public ObservableCollection<FeatureTriggerAdapter> AvailableFeatureTriggers { get; private set; }

        public bool AreInstancesVisible
        {
            get
            {
                // True only when a feature is selected, it has an Instances collection, and that
                // collection has at least one entry. It has no field of its own, so the
                // SelectedTraceFeature setter raises its change notification.
                return (this.SelectedTraceFeature != null && this.SelectedTraceFeature.Instances != null && this.SelectedTraceFeature.Instances.Any());
            }
        }

        public String GroupButtonCaption
        {
            // The caption text comes from the parent's resource strings: while grouped, the button
            // offers ungrouping. The same keys are used on the IO page.
            get { return this.SelectedChannelsAreGrouped ? this.Parent.Resources.Strings["UngroupIO"] : this.Parent.Resources.Strings["GroupIO"]; }
        }

        public GroupTriggersCommand GroupTriggersCommand { get; set; }

        /// <summary>
        ///     Contains the "virtual" selected trigger when many triggers are selected, that represents multiple selected triggers
        ///     when they have the same TraceFeature and instance.
        /// </summary>
        public GroupedFeatureTriggerAdapter GroupedSelectedTrigger
        {
            get { return this.groupedSelectedTrigger; }
            set
            {
                this.groupedSelectedTrigger = value;
                this.FirePropertyChanged(() => this.GroupedSelectedTrigger);
            }
        }

        public ObservableCollection<GroupedFeatureTriggerAdapter> GroupedSelectedTriggers { get; private set; }

        public String Param1ChannelValue
        {
            get
            {
                return this.param1ChannelValue;
            }
            set
            {
                // Unlike Param1Value to Param4Value below, this value raises a change
                // notification, so bindings update when it is set in code.
                this.param1ChannelValue = value;
                this.FirePropertyChanged(() => this.Param1ChannelValue);
            }
        }

        /// <summary>
        ///     These parameter values keep track on the currently selected trigger parameters.
        /// </summary>
        public String Param1Value { get; set; }

        public String Param2Value { get; set; }

        public String Param3Value { get; set; }

        public String Param4Value { get; set; }

        /// <summary>
        ///     Provides a link to the parent view model.
        /// </summary>
        public ITraceConfigurationViewModel Parent { get; private set; }

        public ICommand RemoveAllSelectedTriggersCommand { get; set; }

        public ICommand RemoveSelectedTriggerCommand { get; set; }

        public FeatureTriggerAdapter SelectedAvailableFeatureTrigger
        {
            get
            {
                return this.selectedAvailableFeatureTrigger;
            }
            set
            {
                this.selectedAvailableFeatureTrigger = value;
                this.FirePropertyChanged(() => this.SelectedAvailableFeatureTrigger);
            }
        }

        public string SelectedInstance
        {
            get
            {
                return this.selectedInstance;
            }
            set
            {
                this.selectedInstance = value;
                this.FirePropertyChanged(() => this.SelectedInstance);
            }
        }

        public SelectedInstanceChangedCommand SelectedInstanceChangedCommand { get; set; }

        /// <summary>
        ///     States, if the selected triggers are grouped or not.
        /// </summary>
        public bool SelectedChannelsAreGrouped
        {
            get { return this.selectedChannelsAreGrouped; }
            set
            {
                // The notification fires on every set, even when the value is unchanged.
                // GroupButtonCaption is raised as well because that caption is derived from this
                // flag.
                this.selectedChannelsAreGrouped = value;
                this.FirePropertyChanged(() => this.SelectedChannelsAreGrouped);
                this.FirePropertyChanged(() => this.GroupButtonCaption);
            }
        }

        public TraceFeatureDetail SelectedTraceFeature
        {
            get
            {
                return this.selectedTraceFeature;
            }
            set
            {
                // AreInstancesVisible is raised too because it is computed from the selected
                // feature.
                this.selectedTraceFeature = value;
                this.FirePropertyChanged(() => this.SelectedTraceFeature);
                this.FirePropertyChanged(() => this.AreInstancesVisible);
            }
        }

        public ICommand SelectedTraceFeatureChangedCommand { get; set; }

        public String TriggerFilter
        {
            get
            {
                return this.triggerFilter;
            }
            set
            {
                this.triggerFilter = value;
                this.FirePropertyChanged(() => this.TriggerFilter);

                // The filter lambda reads TriggerFilter only when it runs, so the view must be
                // refreshed after each change for the visible list to follow the new text.
                if (this.availableFeatureTriggersCollectionView != null)
                {
                    this.availableFeatureTriggersCollectionView.Refresh();
                }
            }
        }

        public bool IsTriggerLimitationActive
        {
            get
            {
                // Defaults to true when the parent has no TraceOptionConfiguration; otherwise the
                // configured flag decides. The value is computed on each read, and this class
                // raises no change notification for it.
                return this.Parent.TraceOptionConfiguration == null || this.Parent.TraceOptionConfiguration.IsTriggerLimitationActive;
            }
        }

        bool ITriggerPageViewModel.UsesAutoNotify
        {
            // Explicit interface member that exposes the base class UsesAutoNotify value through
            // ITriggerPageViewModel.
            get { return base.UsesAutoNotify; }
        }
    }
}
