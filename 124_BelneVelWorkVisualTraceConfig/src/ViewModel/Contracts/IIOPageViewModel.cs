using System.Collections.ObjectModel;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
    using System.Windows.Input;

    /// <summary>
    /// Contract for the page that selects I/O channels, their index range and the sample rate.
    /// </summary>
    public interface IIOPageViewModel
    {
        /// <summary>
        ///     Gets the add channel command.
        /// </summary>
        /// <value>
        ///     The add channel command.
        /// </value>
        ICommand AddChannelCommand { get; }

        /// <summary>
        ///     Gets the available io channels.
        /// </summary>
        /// <value>
        ///     The available io channels.
        /// </value>
        ObservableCollection<ChannelDetails> AvailableIOChannels { get; }

        /// <summary>
        ///     Gets the group button caption.
        /// </summary>
        /// <value>
        ///     The group button caption.
        /// </value>
        string GroupButtonCaption { get; }

        /// <summary>
        ///     Gets the group channels command.
        /// </summary>
        /// <value>
        ///     The group channels command.
        /// </value>
        ICommand GroupChannelsCommand { get; }

        /// <summary>
        ///     Gets the io channels.
        /// </summary>
        /// <value>
        ///     The io channels.
        /// </value>
        ObservableCollection<ChannelDetails> IOChannels { get; }

        /// <summary>
        ///     Gets the maximum index possible for all modules
        /// </summary>
        /// <value>
        ///     The maximum index.
        /// </value>
        int MaxIndex { get; }

        /// <summary>
        ///     Gets the minimum index possible for all modules
        /// </summary>
        /// <value>
        ///     The minimum index.
        /// </value>
        int MinIndex { get; }

        /// <summary>
        ///     Gets the parent.
        /// </summary>
        /// <value>
        ///     The parent.
        /// </value>
        ITraceConfigurationViewModel Parent { get; }

        /// <summary>
        ///     Gets or sets the remove all channels command.
        /// </summary>
        /// <value>
        ///     The remove all channels command.
        /// </value>
        ICommand RemoveAllChannelsCommand { get; set; }

        /// <summary>
        ///     Gets the remove channel command.
        /// </summary>
        /// <value>
        ///     The remove channel command.
        /// </value>
        ICommand RemoveChannelCommand { get; }

        /// <summary>
        ///     Gets or sets the selected available io channel.
        /// </summary>
        /// <value>
        ///     The selected available io channel.
        /// </value>
        ChannelDetails SelectedAvailableIOChannel { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [selected channels are grouped].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [selected channels are grouped]; otherwise, <c>false</c>.
        /// </value>
        bool SelectedChannelsAreGrouped { get; set; }

        /// <summary>
        ///     Gets or sets the selected io channel.
        /// </summary>
        /// <value>
        ///     The selected io channel.
        /// </value>
        ChannelDetails SelectedIOChannel { get; set; }

        /// <summary>
        ///     Gets or sets the selected maximum index.
        /// </summary>
        /// <value>
        ///     The selected maximum index.
        /// </value>
        int SelectedMaxIndex { get; set; }

        /// <summary>
        ///     Gets or sets the selected minimum index.
        /// </summary>
        /// <value>
        ///     The selected minimum index.
        /// </value>
        int SelectedMinIndex { get; set; }

        /// <summary>
        ///     Gets or sets the selected rate.
        /// </summary>
        /// <value>
        ///     The selected rate.
        /// </value>
        double SelectedRate { get; set; }

        /// <summary>
        ///     Gets the supported rates.
        /// </summary>
        /// <value>
        ///     The supported rates.
        /// </value>
        ReadOnlyCollection<double> SupportedRates { get; }
    }
}
