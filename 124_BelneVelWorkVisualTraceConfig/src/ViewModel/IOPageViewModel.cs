using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{
    /// <summary>
    /// Holds the IO page state: channels that can be traced, channels already enabled, and the
    /// index range and rate picked for the channel being added. The commands read and change this
    /// state.
    /// </summary>
    public class IOPageViewModel : PropertyChangedNotifier, IIOPageViewModel
    {
        [NotNull]
        private readonly ObservableCollection<ChannelDetails> availableIOChannels;

        [NotNull]
        private readonly ObservableCollection<ChannelDetails> ioChannels;
        private ChannelDetails selectedAvailableIOChannel;
        private bool selectedChannelsAreGrouped;
        /// <summary>
        /// Starts at 1 without clamping. MinIndex and MaxIndex are 0 until a channel is selected,
        /// and the first assignment through SelectedMinIndex clamps it.
        /// </summary>
        private int selectedMaxIndex = 1;
        private int selectedMinIndex = 1;
        private double selectedRate;

        public IOPageViewModel([NotNull] ITraceConfigurationViewModel parent, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            Parent = parent;

            this.ioChannels = new ObservableCollection<ChannelDetails>();
            this.availableIOChannels = new ObservableCollection<ChannelDetails>();

            this.AddChannelCommand = new AddChannelCommand(this, traceConfigurationServiceProvider);
            this.RemoveChannelCommand = new RemoveChannelCommand(this);
            this.RemoveAllChannelsCommand = new RemoveAllChannelsCommand(this);
            this.GroupChannelsCommand = new GroupChannelsCommand(this, traceConfigurationServiceProvider);
        }

        /// <summary>
        ///     Add the selected channel to the list of enabled channels.
        /// </summary>
        public ICommand AddChannelCommand { get; private set; }

        /// <summary>
        ///     Contains the available IO channels that can be traced.
        /// </summary>
        public ObservableCollection<ChannelDetails> AvailableIOChannels
        {
            get { return this.availableIOChannels; }
        }

        public string GroupButtonCaption
        {
            // The caption names the action the button would perform. While grouped it shows the
            // "UngroupIO" text, otherwise "GroupIO".
            get { return this.SelectedChannelsAreGrouped ? this.Parent.Resources.Strings["UngroupIO"] : this.Parent.Resources.Strings["GroupIO"]; }
        }

        /// <summary>
        ///     Toggles the grouping for selected channels.
        /// </summary>
        public ICommand GroupChannelsCommand { get; private set; }

        /// <summary>
        ///     Contains the currently enabled IO channels.
        /// </summary>
        public ObservableCollection<ChannelDetails> IOChannels
        {
            get { return this.ioChannels; }
        }

        /// <summary>
        ///     Contains maximum index for the selected channel.
        /// </summary>
        public Int32 MaxIndex
        {
            get
            {
                if (this.selectedAvailableIOChannel != null)
                {
                    // The upper bound of the selectable range is StartID + NumChannels - 1, while
                    // the lower bound is StartID. For example, StartID 1 and NumChannels 8 give
                    // the range 1..8. A single channel (StartID -1, NumChannels 0) gives -1..-1.
                    return Math.Max(this.selectedAvailableIOChannel.StartID, this.selectedAvailableIOChannel.StartID + this.selectedAvailableIOChannel.NumChannels - 1);
                }

                // With no channel selected both bounds are 0, so the index setters clamp every
                // value to 0.
                return 0;
            }
        }

        /// <summary>
        ///     Contains minimum index for the selected channel.
        /// </summary>
        public Int32 MinIndex
        {
            get
            {
                if (this.selectedAvailableIOChannel != null)
                {
                    return this.selectedAvailableIOChannel.StartID;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the parent view model.
        /// </summary>
        public ITraceConfigurationViewModel Parent { get; private set; }

        /// <summary>
        ///     Remove all channels from the list of enabled channels.
        /// </summary>
        public ICommand RemoveAllChannelsCommand { get; set; }

        /// <summary>
        ///     Remove the channel denoted by the currently selected index from the list of enabled channels.
        /// </summary>
        public ICommand RemoveChannelCommand { get; private set; }

        /// <summary>
        ///     Contains the channel whose min/max indexes are currently selected in the UI, for adding to the list
        ///     of enabled channels.
        /// </summary>
        public ChannelDetails SelectedAvailableIOChannel
        {
            get
            {
                return this.selectedAvailableIOChannel;
            }
            set
            {
                this.selectedAvailableIOChannel = value;
                // The field is assigned first so that the clamp uses the new channel's bounds.
                // Going through SelectedMinIndex also resets SelectedMaxIndex. For example, a
                // channel with StartID 1 leaves both at 1.
                this.SelectedMinIndex = this.MinIndex;
                // Raising SupportedRates makes bindings re-read its getter, and that getter moves
                // SelectedRate to a rate the new channel supports.
                this.FirePropertyChanged(() => this.SupportedRates);
                this.FirePropertyChanged(() => this.SelectedAvailableIOChannel);
            }
        }

        public bool SelectedChannelsAreGrouped
        {
            get { return this.selectedChannelsAreGrouped; }
            set
            {
                // Notifications fire only when the state actually flips.
                if (this.selectedChannelsAreGrouped != value)
                {
                    this.selectedChannelsAreGrouped = value;
                    this.FirePropertyChanged(() => this.SelectedChannelsAreGrouped);
                    this.FirePropertyChanged(() => this.GroupButtonCaption);
                }
            }
        }

        /// <summary>
        ///     The selection in the UI list for remove channel command.
        /// </summary>
        public ChannelDetails SelectedIOChannel { get; set; }

        public Int32 SelectedMaxIndex
        {
            get
            {
                return this.selectedMaxIndex;
            }
            set
            {
                // Clamped to the channel bounds only, not to SelectedMinIndex. With bounds 1..8
                // and SelectedMinIndex 5, setting 3 keeps 3.
                if (value > this.MaxIndex)
                {
                    this.selectedMaxIndex = this.MaxIndex;
                }
                else if (value < this.MinIndex)
                {
                    this.selectedMaxIndex = this.MinIndex;
                }
                else
                {
                    this.selectedMaxIndex = value;
                }

                this.FirePropertyChanged(() => this.SelectedMaxIndex);
            }
        }

        /// <summary>
        ///     Contains the current selected index value for the selected channel. 
        ///     If the value is less than the minimum value for channel then it is set to minimum.
        ///     If the value is greater than the maximum value for channel then it is set to maximum.
        /// </summary>
        public Int32 SelectedMinIndex
        {
            get
            {
                return this.selectedMinIndex;
            }
            set
            {
                if (value > this.MaxIndex)
                {
                    this.selectedMinIndex = this.MaxIndex;
                }
                else if (value < this.MinIndex)
                {
                    this.selectedMinIndex = this.MinIndex;
                }
                else
                {
                    this.selectedMinIndex = value;
                }

                // Every new minimum collapses the range to one index. Set SelectedMinIndex before
                // SelectedMaxIndex, or the maximum is overwritten.
                this.selectedMaxIndex = this.selectedMinIndex;

                this.FirePropertyChanged(() => this.SelectedMinIndex);
                this.FirePropertyChanged(() => this.SelectedMaxIndex);
            }
        }

        public double SelectedRate
        {
            get
            {
                return this.selectedRate;
            }
            set
            {
                // An equal value raises no notification.
                if (this.selectedRate == value)
                {
                    return;
                }

                this.selectedRate = value;
                this.FirePropertyChanged(() => this.SelectedRate);
            }
        }

        public ReadOnlyCollection<double> SupportedRates
        {
            get
            {
                if (this.selectedAvailableIOChannel != null)
                {
                    // This getter has a side effect. If the current rate is not among the
                    // channel's rates, it switches to the first supported one. If the list is
                    // empty, SelectedRate is left unchanged.
                    if (this.selectedAvailableIOChannel.SupportedRates.Count > 0 && !this.selectedAvailableIOChannel.SupportedRates.Contains(this.SelectedRate))
                    {
                        this.SelectedRate = this.selectedAvailableIOChannel.SupportedRates[0];
                        this.FirePropertyChanged(() => this.SelectedRate);
                    }

                    return this.selectedAvailableIOChannel.SupportedRates;
                }

                // With no channel selected, the rate is reset to 0 and a null list is returned, so
                // a bound rate list shows nothing.
                this.SelectedRate = 0;
                this.FirePropertyChanged(() => this.SelectedRate);
                return null;
            }
        }
    }
}
