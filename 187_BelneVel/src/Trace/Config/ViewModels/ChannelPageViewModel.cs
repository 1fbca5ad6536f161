/*
 * Lets the user pick trace channels from the selected module and axis, add them to the current
 * trace configuration held by Parent, and view or remove the channels already configured. The
 * AvailableChannels, SupportedRates and Channels getters rebuild their collections on every read,
 * so setters and actions raise property-change notifications to make bindings read them again.
 * Channels walks Parent.CurrentTraceConfig module by module, loads each module's feature
 * description and, when grouping is on, merges same-named channels across axes. Changes made here
 * raise UpdateTraceConfig with EventType.ValueChanged, and updates from Parent refresh the
 * configured list.
 */
using BelneVel.Trace.Config.Model;
using BelneVel.Trace.Config.Model.Config;
using BelneVel.Trace.Config.Model.Feature;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.Trace.Config.ViewModels
{
    public class ChannelPageViewModel : TraceFeatureModelViewModel
    {
        #region Fields

        /// <summary>
        /// Holds the list from the last AvailableChannels read. If the axis choice matches no
        /// branch, the getter returns this list unchanged.
        /// </summary>
        private ObservableCollection<ChannelDetails> availableChannels;

        private ObservableCollection<float> supportedRates;

        private ObservableCollection<ChannelDetails> channels;

        /// <summary>
        /// Set on each module pass in Channels, so after a read it refers to the last module's
        /// feature description.
        /// </summary>
        private BelneVel.Trace.Config.Model.Feature.Trace featureFile;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Forwards to the base selection and notifies AvailableChannels and SupportedRates,
        /// because both getters derive their contents from the selected module.
        /// </summary>
        public ModuleDetails SelectedModule
        {
            get
            {
                return base.SelectedModule;
            }

            set
            {
                base.SelectedModule = value;

                this.FirePropertyChanged("AvailableChannels");
                this.FirePropertyChanged("SupportedRates");
            }
        }

        /// <summary>
        /// Forwards to the base selection and notifies AvailableChannels, whose axis filter depends
        /// on this value.
        /// </summary>
        public string SelectedAxis
        {
            get
            {
                return base.SelectedAxis;
            }

            set
            {
                base.SelectedAxis = value;

                this.FirePropertyChanged("AvailableChannels");
            }
        }

        /// <summary>
        /// Rebuilds the module's channel list on each read, excluding the "IO" and "AnalogIO"
        /// categories, and filtered by the axis choice when axes are shown.
        /// </summary>
        public ObservableCollection<ChannelDetails> AvailableChannels
        {
            get
            {
                if (SelectedModule != null)
                {
                    int axisNumber;
                    var axisList = new List<int>();

                    // When axes are hidden or no axis is chosen, the axis-independent overload is
                    // used and the grouping flag decides the shape of the list.
                    if (AxesVisible && !String.IsNullOrEmpty(SelectedAxis))
                    {
                        if (SelectedAxis != AllAxesStringInCurrentLanguage)
                        {
                            // A numeric choice such as "3" selects that single axis.
                            if (Int32.TryParse(SelectedAxis, out axisNumber))
                            {
                                axisList.Add(axisNumber);
                                availableChannels = new ObservableCollection<ChannelDetails>(SelectedModule.GetChannelDetails(axisList, false, true, new string[] { "IO", "AnalogIO" }));
                            }
                            else if (SelectedAxis == BaseAxesStringInCurrentLanguage)
                            {
                                // The base-axes choice expands to axes 1 through 6; the loop stops
                                // before 7.
                                for (int axis = 1; axis < 7; axis++)
                                {
                                    axisList.Add(axis);
                                }

                                availableChannels = new ObservableCollection<ChannelDetails>(SelectedModule.GetChannelDetails(axisList, false, true, new string[] { "IO", "AnalogIO" }));
                            }
                        }
                        else
                        {
                            // For the all-axes choice, every AvailableAxes entry that parses as an
                            // integer is used and the rest are skipped. For example, "1", "2" and
                            // a non-numeric label give the list [1, 2].
                            foreach (var axes_el in AvailableAxes)
                            {
                                if (Int32.TryParse(axes_el, out axisNumber))
                                {
                                    axisList.Add(axisNumber);
                                }
                            }

                            availableChannels = new ObservableCollection<ChannelDetails>(SelectedModule.GetChannelDetails(axisList, false, true, new string[] { "IO", "AnalogIO" }));
                        }
                    }
                    else
                    {
                        availableChannels = new ObservableCollection<ChannelDetails>(SelectedModule.GetChannelDetails(SelectedChannelsAreGrouped, true, new string[] { "IO", "AnalogIO" }));
                    }
                }
                else
                {
                    availableChannels = new ObservableCollection<ChannelDetails>();
                }

                // The null check covers a first read where no branch assigned the field.
                if (availableChannels != null && availableChannels.Count > 0)
                {
                    // Keeps the user's selection while it is still in the new list; otherwise the
                    // first channel becomes selected and the binding is told.
                    if (SelectedAvailableChannel == null || !availableChannels.Contains(SelectedAvailableChannel))
                    {
                        SelectedAvailableChannel = availableChannels[0];
                        this.FirePropertyChanged("SelectedAvailableChannel");
                    }
                }

                return availableChannels;
            }
        }

        public ChannelDetails SelectedAvailableChannel { get; set; }

        /// <summary>
        /// Returns null when no module is selected. Otherwise the module's rates are truncated to
        /// integers and divided by 1000, so a rate of 4000.7 becomes 4.0.
        /// </summary>
        public ObservableCollection<float> SupportedRates
        {
            get
            {
                if (supportedRates == null)
                {
                    supportedRates = new ObservableCollection<float>();
                }

                // The same collection instance is cleared and refilled, so bindings holding it see
                // the update.
                supportedRates.Clear();
                if (SelectedModule != null)
                {
                    supportedRates.Clear();

                    foreach (var rate in SelectedModule.Rates)
                    {
                        var truncedRate = (int)rate;
                        supportedRates.Add(truncedRate / 1000f);
                    }

                    if (supportedRates.Count > 0)
                    {
                        // Every read resets SelectedRate to the first supported rate, replacing
                        // any earlier choice.
                        SelectedRate = supportedRates[0];
                        this.FirePropertyChanged("SelectedRate");
                    }

                    return supportedRates;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Stored in the divided unit. AddTraceElement multiplies it by 1000 before passing it on.
        /// </summary>
        public float SelectedRate { get; set; }

        /// <summary>
        /// Rebuilds the configured-channel list from Parent.CurrentTraceConfig on each read. It is
        /// cleared when no configuration or module list exists.
        /// </summary>
        public ObservableCollection<ChannelDetails> Channels
        {
            get
            {
                if (channels == null)
                {
                    channels = new ObservableCollection<ChannelDetails>();
                }

                if (Parent.CurrentTraceConfig != null && Parent.CurrentTraceConfig.Modules != null)
                {
                    var channelList = new List<ChannelDetails>();
                    foreach (var module in Parent.CurrentTraceConfig.Modules)
                    {
                        try
                        {
                            // The feature description is looked up per configured module. Channel
                            // IDs and the rate, divided by 1000.0, are turned into ChannelDetails
                            // filtered like the available list.
                            featureFile = BelneVel.Trace.Config.Model.Feature.Trace.GetTraceFeature(module);
                            if (featureFile != null)
                            {
                                featureFile
                                    .GetChannelDetailsByIds(module.Channel.ToList(), module.Rate / 1000.0, SelectedChannelsAreGrouped, true, new string[] { "IO", "AnalogIO" })
                                    .ForEach(channelList.Add);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing module is logged and skipped, so the other modules still
                            // contribute channels.
                            Trace.WriteException(ex, true);
                        }
                    }

                    // With grouping on, channels sharing ModuleName and Name are merged into one
                    // entry whose Axes list gathers all their axes.
                    if (SelectedChannelsAreGrouped)
                    {
                        channels = new ObservableCollection<ChannelDetails>();
                        foreach (var fromListChannel in channelList)
                        {
                            // Channels without axes are never merged and are added as they are.
                            if (fromListChannel.Axes == null || fromListChannel.Axes.Count == 0)
                            {
                                channels.Add(fromListChannel);
                                continue;
                            }

                            // Stays true when no earlier entry matches, which means the channel
                            // starts a new group.
                            bool found = true;
                            foreach (var alreadyGroupedChannel in channels)
                            {
                                if (alreadyGroupedChannel.ModuleName == fromListChannel.ModuleName && alreadyGroupedChannel.Name == fromListChannel.Name)
                                {
                                    // Appends to the Axes list of the first matching entry. For
                                    // example, entries "X" on axis 1 and "X" on axis 2 of one
                                    // module end as a single "X" with axes [1, 2].
                                    alreadyGroupedChannel.Axes.AddRange(fromListChannel.Axes);
                                    found = false;
                                    break;
                                }
                            }

                            if (found)
                            {
                                channels.Add(fromListChannel);
                            }
                        }
                    }
                    else
                    {
                        // Without grouping, the list keeps one entry per channel and axis, as
                        // returned by the feature descriptions.
                        channels = new ObservableCollection<ChannelDetails>(channelList);
                    }
                }
                else
                {
                    channels.Clear();
                }

                return channels;
            }
        }

        public ChannelDetails SelectedChannel { get; set; }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Subscribes to Parent's configuration updates so the configured list refreshes when
        /// another page or a load changes it.
        /// </summary>
        public ChannelPageViewModel(TraceConfigBaseViewModel parent)
            : base(parent)
        {
            parent.UpdateTraceConfig += OnUpdateTraceConfigHandler;
        }
        #endregion Constructor

        #region ChildViewModel Members

        private void OnUpdateTraceConfigHandler(object sender, TraceConfigArgs args)
        {
            var type = args.Type;
            // Only New, ValueChanged, Load and Channel events refresh Channels and
            // TraceConfigLoaded; other event types are ignored.
            switch (type)
            {
                case EventType.New:
                case EventType.ValueChanged:
                case EventType.Load:
                case EventType.Channel:
                    {
                        this.FirePropertyChanged("Channels");
                        this.FirePropertyChanged("TraceConfigLoaded");
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds the selected available channel at SelectedRate scaled by 1000 and truncated to int.
        /// It requires a loaded configuration, a selected module and a selected available channel.
        /// </summary>
        public override void AddTraceElement()
        {
            if (Parent.CurrentTraceConfig != null)
            {
                if (SelectedModule != null && SelectedAvailableChannel != null)
                {
                    // Only a successful add refreshes the list and announces ValueChanged to this
                    // page's UpdateTraceConfig subscribers.
                    if (Parent.CurrentTraceConfig.AddChannel(SelectedAvailableChannel, (int)(SelectedRate * 1000)))
                    {
                        this.FirePropertyChanged("Channels");
                        OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
                    }
                }
            }
        }

        /// <summary>
        /// Removes either every configured channel or only SelectedChannel. Notifications fire only
        /// when result is true.
        /// </summary>
        public override void RemoveTraceElement(bool all)
        {
            bool result = false;
            if (Parent.CurrentTraceConfig != null)
            {
                if (all)
                {
                    // Channels returns a newly built collection, so the loop walks that snapshot
                    // while the configuration changes. result keeps the outcome of the last
                    // RemoveChannel call.
                    foreach (var channel in Channels)
                    {
                        result = Parent.CurrentTraceConfig.RemoveChannel(channel);
                    }
                }
                else
                {
                    if (SelectedChannel != null)
                    {
                        result = Parent.CurrentTraceConfig.RemoveChannel(SelectedChannel);
                    }
                }
            }

            if (result)
            {
                this.FirePropertyChanged("Channels");
                OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
            }
        }

        /// <summary>
        /// Both lists depend on the grouping flag, so both are re-queried after the base class
        /// switches it.
        /// </summary>
        public override void GroupSelectedChannels(bool group)
        {
            base.GroupSelectedChannels(group);
            this.FirePropertyChanged("Channels");
            this.FirePropertyChanged("AvailableChannels");
        }

        public override void OnAuthorizationServiceRightsChanged(object sender, EventArgs e)
        {
            FirePropertyChanged("CanChangeChannelSettings");
        }

        #endregion

        #region ITraceViewModel Members
        /// <summary>
        /// Read live from the authorization service. OnAuthorizationServiceRightsChanged
        /// re-announces it when rights change.
        /// </summary>
        public bool CanChangeChannelSettings
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanChangeChannelSettings", null); }
        }

        #endregion
    }
}
