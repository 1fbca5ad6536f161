/*
 * Configures digital and analog I/O channels for the current trace. The user picks a channel from
 * the two I/O feature descriptions, narrows it to an index range and a sample rate, and adds it to
 * Parent.CurrentTraceConfig. The constructor loads the feature descriptions for the two module
 * names once. AvailableIOChannels caches their channels on first read, while IOChannels and
 * SupportedRates are rebuilt on each read. Choosing an available channel resets the index range to
 * that channel's bounds and re-queries the rates. Every UpdateTraceConfig event from Parent
 * refreshes the configured list.
 */
using BelneVel.Trace.Config.Model;
using BelneVel.Trace.Config.Model.Config;
using BelneVel.Trace.Config.Model.Feature;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.Trace.Config.ViewModels
{
    public class IOPageViewModel : TraceFeatureModelViewModel
    {
        #region Fields

        /// <summary>
        /// Module names matched in the constructor against Parent.AvailableModules and in
        /// SupportedRates against the selected channel's ModuleName.
        /// </summary>
        private const string IOModuleName = "KRCIO";
        private const string AnalogIOModuleName = "KRCIpo";
        /// <summary>
        /// Either description stays null when Parent offers no module of that name; the getters
        /// check for that.
        /// </summary>
        private readonly Model.Feature.Trace iofeatureConfig;
        private readonly Model.Feature.Trace analogIoFeatureConfig;

        private ObservableCollection<ChannelDetails> availableIOChannels;

        private ChannelDetails selectedAvailableIOChannel;

        private ObservableCollection<ChannelDetails> ioChannels;

        private ObservableCollection<float> supportedRates;

        /// <summary>
        /// Index range for the channel being added. Both start at 1 and are reset by selecting an
        /// available channel.
        /// </summary>
        private int selectedMinIndex = 1;
        private int selectedMaxIndex = 1;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Built once, on first read, from both feature descriptions, digital entries first. Later
        /// reads return the cached collection.
        /// </summary>
        public ObservableCollection<ChannelDetails> AvailableIOChannels
        {
            get
            {
                if (availableIOChannels == null)
                {
                    availableIOChannels = new ObservableCollection<ChannelDetails>();
                    if (iofeatureConfig != null)
                    {
                        iofeatureConfig
                            .GetChannelDetails(true, false, new[] { "IO", "AnalogIO" })
                            .ForEach(x => availableIOChannels.Add(x));
                    }

                    if (analogIoFeatureConfig != null)
                    {
                        analogIoFeatureConfig
                            .GetChannelDetails(true, false, new[] { "IO", "AnalogIO" })
                            .ForEach(x => availableIOChannels.Add(x));
                    }
                }

                return availableIOChannels;
            }
        }

        /// <summary>
        /// Defaults to the first available channel when nothing has been chosen yet.
        /// </summary>
        public ChannelDetails SelectedAvailableIOChannel
        {
            get
            {
                if (selectedAvailableIOChannel == null)
                {
                    if (AvailableIOChannels != null)
                    {
                        if (AvailableIOChannels.Count > 0)
                        {
                            selectedAvailableIOChannel = AvailableIOChannels[0];
                        }
                    }
                }

                return selectedAvailableIOChannel;
            }
            set
            {
                selectedAvailableIOChannel = value;

                // The field is set first, so MinIndex already reflects the new channel. Setting
                // SelectedMinIndex also collapses SelectedMaxIndex to the same value.
                SelectedMinIndex = MinIndex;
                FirePropertyChanged("SupportedRates");
            }
        }

        /// <summary>
        /// The same collection is cleared and refilled on each read with the configured channels of
        /// the two I/O modules, matched by feature Name.
        /// </summary>
        public ObservableCollection<ChannelDetails> IOChannels
        {
            get
            {
                if (ioChannels == null)
                {
                    ioChannels = new ObservableCollection<ChannelDetails>();
                }

                ioChannels.Clear();
                if (Parent.CurrentTraceConfig != null && Parent.CurrentTraceConfig.Modules != null)
                {
                    foreach (var module in Parent.CurrentTraceConfig.Modules)
                    {
                        if (module != null)
                        {
                            if (iofeatureConfig != null && module.Name == iofeatureConfig.Name)
                            {
                                // The digital module is filtered with the "IO" category; the
                                // analog module below uses "AnalogIO". Rates are divided by 1000.0
                                // as on the other pages.
                                iofeatureConfig
                                    .GetChannelDetailsByIds(module.Channel.ToList(), module.Rate / 1000.0, SelectedChannelsAreGrouped, false, new[] { "IO" })
                                    .ForEach(x => ioChannels.Add(x));
                            }

                            if (analogIoFeatureConfig != null && module.Name == analogIoFeatureConfig.Name)
                            {
                                analogIoFeatureConfig
                                    .GetChannelDetailsByIds(module.Channel.ToList(), module.Rate / 1000.0, SelectedChannelsAreGrouped, false, new[] { "AnalogIO" })
                                    .ForEach(x => ioChannels.Add(x));
                            }
                        }
                    }
                }

                return ioChannels;
            }
        }

        public ChannelDetails SelectedIOChannel { get; set; }

        /// <summary>
        /// Returns null until an available channel is chosen. The rates come from the feature
        /// description matching the chosen channel's module, truncated to integers and divided by
        /// 1000.
        /// </summary>
        public ObservableCollection<float> SupportedRates
        {
            get
            {
                if (selectedAvailableIOChannel != null)
                {
                    if (SelectedAvailableIOChannel.ModuleName == AnalogIOModuleName)
                    {
                        supportedRates = new ObservableCollection<float>();
                        foreach (var rate in analogIoFeatureConfig.Rates)
                        {
                            var truncedRate = (int)rate;
                            supportedRates.Add(truncedRate / 1000f);
                        }
                    }
                    else if (SelectedAvailableIOChannel.ModuleName == IOModuleName)
                    {
                        supportedRates = new ObservableCollection<float>();
                        foreach (var val in iofeatureConfig.Rates)
                        {
                            var truncedRate = (int)val;
                            supportedRates.Add(truncedRate / 1000f);
                        }
                    }

                    if (supportedRates.Count > 0)
                    {
                        // Unlike the channel page, the current SelectedRate is kept when it is
                        // still offered. Otherwise the first rate is selected and announced.
                        if (!supportedRates.Contains(SelectedRate))
                        {
                            SelectedRate = supportedRates[0];
                            FirePropertyChanged("SelectedRate");
                        }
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
        /// The value is clamped to [MinIndex, MaxIndex], and SelectedMaxIndex is then set to the
        /// same value. For example, with StartID 1 and NumChannels 16, setting 20 gives min and max
        /// of 16.
        /// </summary>
        public int SelectedMinIndex
        {
            get
            {
                return selectedMinIndex;
            }

            set
            {
                // The upper bound is checked first. If MinIndex exceeds MaxIndex, a high value
                // ends at MaxIndex and a low value at MinIndex.
                if (value > MaxIndex)
                {
                    selectedMinIndex = MaxIndex;
                }
                else if (value < MinIndex)
                {
                    selectedMinIndex = MinIndex;
                }
                else
                {
                    selectedMinIndex = value;
                }

                selectedMaxIndex = selectedMinIndex;

                FirePropertyChanged("SelectedMinIndex");
                FirePropertyChanged("SelectedMaxIndex");
            }
        }

        /// <summary>
        /// Clamped to the same channel bounds as the minimum. It is not compared with
        /// SelectedMinIndex.
        /// </summary>
        public int SelectedMaxIndex
        {
            get
            {
                return selectedMaxIndex;
            }
            set
            {
                if (value > MaxIndex)
                {
                    selectedMaxIndex = MaxIndex;
                }
                else if (value < MinIndex)
                {
                    selectedMaxIndex = MinIndex;
                }
                else
                {
                    selectedMaxIndex = value;
                }

                FirePropertyChanged("SelectedMaxIndex");
            }
        }

        public float SelectedRate { get; set; }

        /// <summary>
        /// The upper index bound is the selected channel's NumChannels, or 0 when none is selected.
        /// </summary>
        public int MaxIndex
        {
            get
            {
                if (selectedAvailableIOChannel != null)
                {
                    return selectedAvailableIOChannel.NumChannels;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The lower index bound is the selected channel's StartID, or 0 when none is selected.
        /// </summary>
        public int MinIndex
        {
            get
            {
                if (selectedAvailableIOChannel != null)
                {
                    return selectedAvailableIOChannel.StartID;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion Properties

        #region Constructor

        public IOPageViewModel(TraceConfigBaseViewModel parent)
            : base(parent)
        {
            // Each available module whose name matches one of the two constants gets its feature
            // description created from its FeatureFile. If a name repeats, the last match is kept.
            if (Parent.AvailableModules != null && Parent.AvailableModules.Count > 0)
            {
                foreach (var module in Parent.AvailableModules)
                {
                    if (module.Name == IOModuleName)
                    {
                        iofeatureConfig = Model.Feature.Trace.Create(module.FeatureFile);
                    }
                    else if (module.Name == AnalogIOModuleName)
                    {
                        analogIoFeatureConfig = Model.Feature.Trace.Create(module.FeatureFile);
                    }
                }
            }

            Parent.UpdateTraceConfig += OnUpdateTraceConfigHandler;
        }

        #endregion Constructor

        #region ChildViewModel Members

        /// <summary>
        /// Reacts to every event type, unlike the channel page's handler.
        /// </summary>
        private void OnUpdateTraceConfigHandler(object sender, TraceConfigArgs args)
        {
            FirePropertyChanged("IOChannels");
            FirePropertyChanged("TraceConfigLoaded");
        }

        /// <summary>
        /// Adds a copy of the chosen channel limited to the selected index range, at SelectedRate
        /// scaled by 1000 and truncated to int.
        /// </summary>
        public override void AddTraceElement()
        {
            if (Parent.CurrentTraceConfig != null)
            {
                if (selectedAvailableIOChannel != null)
                {
                    // Clone keeps the cached AvailableIOChannels entry unchanged when StartID and
                    // EndID are narrowed, for example to 3 and 5.
                    var ch = SelectedAvailableIOChannel.Clone();
                    ch.StartID = SelectedMinIndex;
                    ch.EndID = SelectedMaxIndex;

                    if (Parent.CurrentTraceConfig.AddChannel(ch, (int)(SelectedRate * 1000)))
                    {
                        FirePropertyChanged("IOChannels");
                        OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
                    }
                }
            }
        }

        public override void RemoveTraceElement(bool all)
        {
            // result starts true, so ValueChanged is raised even when nothing is removed, unless a
            // RemoveChannel call returns false. With all, it keeps the last call's outcome.
            bool result = true;

            if (all)
            {
                if (IOChannels != null && IOChannels.Count > 0)
                {
                    foreach (var channel in IOChannels)
                    {
                        result = Parent.CurrentTraceConfig.RemoveChannel(channel);
                    }

                    FirePropertyChanged("IOChannels");
                }
            }
            else
            {
                if (SelectedIOChannel != null)
                {
                    result = Parent.CurrentTraceConfig.RemoveChannel(SelectedIOChannel);
                    FirePropertyChanged("IOChannels");
                }
            }

            if (result)
                OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
        }

        /// <summary>
        /// The configured list depends on the grouping flag, so it is re-queried after the base
        /// class switches it.
        /// </summary>
        public override void GroupSelectedChannels(bool group)
        {
            base.GroupSelectedChannels(group);
            FirePropertyChanged("IOChannels");
        }

        public override void OnAuthorizationServiceRightsChanged(object sender, System.EventArgs e)
        {
            FirePropertyChanged("CanChangeIOSettings");
        }

        #endregion

        #region ITraceViewModel Members

        /// <summary>
        /// Read live from the authorization service. OnAuthorizationServiceRightsChanged announces
        /// it again.
        /// </summary>
        public bool CanChangeIOSettings
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanChangeIOSettings", null); }
        }

        #endregion
    }
}
