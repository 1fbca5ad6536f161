/*
 * Holds one group of plotted channels with optional upper and lower limit lines, checks that the
 * limits are in order, and turns the visible channels into core Channel visualizations for the
 * primary or secondary y-axis. Channel view models are added per configuration, each with a
 * palette index taken either from the previous channel of the same name or from a fixed name-based
 * table, and are pruned when their configuration disappears. A change to a limit flag or value
 * runs both validators, raises property-change notifications and sends a PropertyChangedMessage
 * carrying the group on the messenger. Validation messages are kept per property and exposed
 * through INotifyDataErrorInfo. Serialize and ApplySerializedConfiguration round-trip the limit
 * state, and Serialize drops any limit value that currently has a validation error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Landalia.Trace.Core;
using Landalia.Trace.Core.Model;
using Landalia.Trace.Ui.Converters;
using Landalia.Trace.Ui.Properties;
using ChannelVisualization = Landalia.Trace.Core.Model.ChannelVisualization;

namespace Landalia.Trace.Ui.ViewModel
{
    public class ChannelGroupViewModel : ObservableRecipient, INotifyDataErrorInfo
    {
        /// <summary>
        /// Validation messages keyed by property name. A key exists only while it holds at least
        /// one message, because AddError creates the entry together with a message and ClearErrors
        /// removes the whole entry; HasErrors depends on this.
        /// </summary>
        private readonly Dictionary<string, List<string>> errorsByPropertyName = new Dictionary<string, List<string>>();
        /// <summary>
        /// Line thickness given to every channel view model created by AddChannelViewModel.
        /// </summary>
        private static readonly int defaultLineThickness = 2;
        private bool hasLowerLimit;
        private bool hasUpperLimit;
        private double lowerLimitValue;
        private double upperLimitValue;

        public ObservableCollection<ChannelViewModel> Channels { get; } = new ObservableCollection<ChannelViewModel>();
        /// <summary>
        /// Creates a private WeakReferenceMessenger, so an instance built this way exchanges no
        /// messages with view models on another messenger.
        /// </summary>
        public ChannelGroupViewModel() : this(new WeakReferenceMessenger(), Resources.channel_group_axis_position)
        {
        }

        /// <summary>
        /// Both limit flags start false, so VisualizationKind starts as Simple. Setting IsActive
        /// registers the recipient with the messenger. SetDescription reads Name, so it must run
        /// after Name is assigned.
        /// </summary>
        public ChannelGroupViewModel(IMessenger messenger, string name) : base(messenger)
        {
            Name = name;
            upperLimitValue = Constants.DefaultUpperLimitValue;
            lowerLimitValue = Constants.DefaultLowerLimitValue;
            IsActive = true;
            SetDescription();
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// True as soon as any property has a message; Convert uses this to fall back to a plain
        /// line.
        /// </summary>
        public bool HasErrors => errorsByPropertyName.Any();

        /// <summary>
        /// Each read clears the grouping on the shared default view of Channels before adding it,
        /// so repeated reads leave exactly one ComponentName grouping.
        /// </summary>
        public ICollectionView GroupedChannels
        {
            get
            {
                var defaultView = CollectionViewSource.GetDefaultView(Channels);
                defaultView.GroupDescriptions.Clear();
                defaultView.GroupDescriptions.Add(new PropertyGroupDescription("ComponentName"));
                return defaultView;
            }
        }

        public int DefaultColor => ColorPaletteManager.DefaultColorIndex;

        /// <summary>
        /// Palette index used for the limit ranges, chosen by theme at the moment CreateRanges
        /// runs.
        /// </summary>
        public int HighColor
        {
            get
            {
                if (ColorPaletteManager.IsDarkThemeActive())
                    return 5;
                return 3;
            }
        }

        public bool HasUpperLimit
        {
            get => hasUpperLimit;
            set
            {
                // Both validators run because each compares the same pair of values, so toggling
                // one flag can add or clear errors on both properties. VisualizationKind depends
                // on the flags, so it is notified as well.
                if (!SetProperty(ref hasUpperLimit, value, nameof(HasUpperLimit)))
                    return;
                ValidateLowerLimitValue();
                ValidateUpperLimitValue();
                OnPropertyChanged("VisualizationKind");
                NotifyChannelGroupChanged();
            }
        }

        public double UpperLimitValue
        {
            get => upperLimitValue;
            set
            {
                // Re-validates both values and notifies LowerLimitValue so that its binding
                // re-reads its errors. For example, with lower 10 and upper 5 both properties
                // carry an error; setting upper to 20 clears both.
                if (!SetProperty(ref upperLimitValue, value, nameof(UpperLimitValue)))
                    return;
                ValidateUpperLimitValue();
                ValidateLowerLimitValue();
                OnPropertyChanged("LowerLimitValue");
                NotifyChannelGroupChanged();
            }
        }

        public bool HasLowerLimit
        {
            get => hasLowerLimit;
            set
            {
                if (!SetProperty(ref hasLowerLimit, value, nameof(HasLowerLimit)))
                    return;
                ValidateLowerLimitValue();
                ValidateUpperLimitValue();
                OnPropertyChanged("VisualizationKind");
                NotifyChannelGroupChanged();
            }
        }

        public double LowerLimitValue
        {
            get => lowerLimitValue;
            set
            {
                // Mirrors the UpperLimitValue setter: both values are re-validated and
                // UpperLimitValue is notified so its error state refreshes.
                if (!SetProperty(ref lowerLimitValue, value, nameof(LowerLimitValue)))
                    return;
                ValidateLowerLimitValue();
                ValidateUpperLimitValue();
                OnPropertyChanged("UpperLimitValue");
                NotifyChannelGroupChanged();
            }
        }

        public string Name { get; }

        public string LocalizedName => Localizer.Localize(Name);

        /// <summary>
        /// Ranges as soon as either limit is switched on.
        /// </summary>
        public VisualizationKinds VisualizationKind
        {
            get
            {
                if (!hasUpperLimit && !hasLowerLimit)
                    return VisualizationKinds.Simple;
                return VisualizationKinds.Ranges;
            }
        }

        /// <summary>
        /// For example, units "m" and "m/s" give "[m | m/s]".
        /// </summary>
        public string Unit => "[" + GetUnit() + "]";

        public string Description { get; private set; }

        public void AddChannelViewModel(ChannelConfiguration configuration)
        {
            // Identity is group, component and channel name, so adding the same configuration
            // twice keeps a single view model. The color is computed before Add, so
            // GetChannelColor sees only the channels already present.
            if (Channels.Any(channel => channel.IsWrapperOf(configuration)))
                return;
            var channelViewModel = new ChannelViewModel(Messenger, configuration, true,
                GetChannelColor(configuration), defaultLineThickness);
            Channels.Add(channelViewModel);
        }

        public void RemoveUnusedChannels(ChannelConfiguration[] configurations)
        {
            // Iterates over a copy, because removing from the ObservableCollection while
            // enumerating it would throw. An empty array removes every channel.
            foreach (var channel in Channels.ToList())
                if (!configurations.Any(config => channel.IsWrapperOf(config)))
                    Channels.Remove(channel);
        }

        public void ApplySerializedConfiguration(Landalia.Trace.Core.Model.Serialization.ChannelGroup configuration)
        {
            // Writes the fields directly: no validation, no change notifications and no message
            // are produced. Null limit values fall back to the Constants defaults.
            hasLowerLimit = configuration.HasLowerLimitValue;
            hasUpperLimit = configuration.HasUpperLimitValue;
            lowerLimitValue = configuration.LowerLimitValue ?? Constants.DefaultLowerLimitValue;
            upperLimitValue = configuration.UpperLimitValue ?? Constants.DefaultUpperLimitValue;
        }

        public IEnumerable<Channel> CollectChannels(IEnumerable<ChannelConfiguration> channelConfigurations,
            ChannelVisualization.YAxisKind yAxis)
        {
            // Evaluated lazily, so group state is read while the result is enumerated. Output
            // follows input order, and configurations without a matching visible channel are
            // skipped.
            foreach (var configuration in channelConfigurations)
            {
                var channel = Channels.FirstOrDefault(c => c.IsVisible && c.IsWrapperOf(configuration));
                if (channel != null)
                    yield return new Channel(configuration, Convert(channel, yAxis));
            }
        }

        public Landalia.Trace.Core.Model.Serialization.ChannelGroup Serialize()
        {
            // Flags are always written, but a limit value is written as null while its property
            // has an error. GetErrors returns null when no entry exists, hence the null check
            // before Cast.
            return new Landalia.Trace.Core.Model.Serialization.ChannelGroup
            {
                Name = Name,
                HasLowerLimitValue = HasLowerLimit,
                HasUpperLimitValue = HasUpperLimit,
                LowerLimitValue = GetErrors(nameof(LowerLimitValue)) == null || !GetErrors(nameof(LowerLimitValue)).Cast<string>().Any()
                    ? LowerLimitValue
                    : null,
                UpperLimitValue = GetErrors(nameof(UpperLimitValue)) == null || !GetErrors(nameof(UpperLimitValue)).Cast<string>().Any()
                    ? UpperLimitValue
                    : null
            };
        }

        public bool ValidateUpperLimitValue()
        {
            ClearErrors(nameof(UpperLimitValue));
            // With either limit switched off, no error is recorded and the result is true.
            if (!HasUpperLimit || !HasLowerLimit)
                return true;
            // Strict comparison: equal values count as out of order, so lower 5 and upper 5
            // produce an error.
            var limitsInOrder = lowerLimitValue < upperLimitValue;
            if (!limitsInOrder)
                AddError(nameof(UpperLimitValue), Resources.validation_upperLimitError);
            return limitsInOrder;
        }

        public bool ValidateLowerLimitValue()
        {
            ClearErrors(nameof(LowerLimitValue));
            if (!HasUpperLimit || !HasLowerLimit)
                return true;
            var limitsInOrder = lowerLimitValue < upperLimitValue;
            if (!limitsInOrder)
                AddError(nameof(LowerLimitValue), Resources.validation_lowerLimitError);
            return limitsInOrder;
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null rather than an empty sequence when the property has no messages.
            if (!errorsByPropertyName.ContainsKey(propertyName))
                return null;
            return errorsByPropertyName[propertyName];
        }


        public string GetUnit()
        {
            // Collects the distinct units into a single label. Containment is a substring test on
            // the text built so far. A unit containing "?" is skipped unless it is the first one.
            // For example, "m", "m/s", "?" go "" → "m" → "m | m/s" → "m | m/s".
            return Channels
                .Select(c => c.Unit)
                .Aggregate(string.Empty,
                    (current, unit) => !current.Contains(unit)
                        ? string.IsNullOrEmpty(current) ? unit : unit.Contains("?") ? current : $"{current} | {unit}"
                        : current);
        }

        private ChannelVisualization Convert(ChannelViewModel channel, ChannelVisualization.YAxisKind yAxis)
        {
            // The secondary axis always gets a plain line, whatever the limit settings.
            if (yAxis == ChannelVisualization.YAxisKind.Secondary)
                return CreateSimple(channel, yAxis);
            if (yAxis != ChannelVisualization.YAxisKind.Primary)
                throw new ArgumentOutOfRangeException(nameof(yAxis));
            switch (VisualizationKind)
            {
                case VisualizationKinds.Simple:
                    return CreateSimple(channel, yAxis);
                case VisualizationKinds.Ranges:
                    // Any validation error on the group draws a plain line instead, so
                    // out-of-order limits are never drawn as ranges.
                    return HasErrors
                        ? CreateSimple(channel, yAxis)
                        : CreateRanges(channel);
                default:
                    throw new ArgumentOutOfRangeException(nameof(VisualizationKind));
            }
        }

        private ChannelVisualization CreateSimple(ChannelViewModel channel, ChannelVisualization.YAxisKind yAxis)
        {
            var lineColor = ColorPaletteManager.GetColorByIndex(channel.LineColorIndex);
            return new ChannelVisualization.Simple(lineColor, channel.LineThickness, yAxis);
        }

        private ChannelVisualization CreateRanges(ChannelViewModel channel)
        {
            // Each Ranges gets the base color, the thickness, the primary axis and two Range
            // entries. With both limits, the entries are upper then lower, both in HighColor. With
            // one limit, that value is used twice, once in HighColor and once in DefaultColor, in
            // the order shown. With neither limit, both entries sit at 0.0 in DefaultColor.
            ChannelVisualization.Ranges ranges;
            if (hasUpperLimit && hasLowerLimit)
                ranges = new ChannelVisualization.Ranges(
                    ColorPaletteManager.GetColorByIndex(DefaultColor),
                    channel.LineThickness,
                    ChannelVisualization.YAxisKind.Primary,
                    new ChannelVisualization.Range(UpperLimitValue, ColorPaletteManager.GetColorByIndex(HighColor)),
                    new ChannelVisualization.Range(LowerLimitValue, ColorPaletteManager.GetColorByIndex(HighColor)));
            else if (hasUpperLimit)
                ranges = new ChannelVisualization.Ranges(
                    ColorPaletteManager.GetColorByIndex(DefaultColor),
                    channel.LineThickness,
                    ChannelVisualization.YAxisKind.Primary,
                    new ChannelVisualization.Range(UpperLimitValue, ColorPaletteManager.GetColorByIndex(HighColor)),
                    new ChannelVisualization.Range(UpperLimitValue, ColorPaletteManager.GetColorByIndex(DefaultColor)));
            else if (hasLowerLimit)
                ranges = new ChannelVisualization.Ranges(
                    ColorPaletteManager.GetColorByIndex(DefaultColor),
                    channel.LineThickness,
                    ChannelVisualization.YAxisKind.Primary,
                    new ChannelVisualization.Range(LowerLimitValue, ColorPaletteManager.GetColorByIndex(DefaultColor)),
                    new ChannelVisualization.Range(LowerLimitValue, ColorPaletteManager.GetColorByIndex(HighColor)));
            else
                ranges = new ChannelVisualization.Ranges(
                    ColorPaletteManager.GetColorByIndex(DefaultColor),
                    channel.LineThickness,
                    ChannelVisualization.YAxisKind.Primary,
                    new ChannelVisualization.Range(0.0, ColorPaletteManager.GetColorByIndex(DefaultColor)),
                    new ChannelVisualization.Range(0.0, ColorPaletteManager.GetColorByIndex(DefaultColor)));
            return ranges;
        }

        private void NotifyChannelGroupChanged()
        {
            // The group itself is sent as sender, old value and new value, so recipients on the
            // same messenger learn that the group's settings changed.
            Messenger.Send(new PropertyChangedMessage<ChannelGroupViewModel>(this, nameof(ChannelGroupViewModel), this,
                this));
        }

        private void AddError(string propertyName, string error)
        {
            if (!errorsByPropertyName.ContainsKey(propertyName))
                errorsByPropertyName[propertyName] = new List<string>();
            // A message already listed is ignored and raises no ErrorsChanged.
            if (errorsByPropertyName[propertyName].Contains(error))
                return;
            errorsByPropertyName[propertyName].Add(error);
            OnErrorsChanged(propertyName);
        }

        private void ClearErrors(string propertyName)
        {
            // ErrorsChanged is raised only when an entry actually existed.
            if (!errorsByPropertyName.ContainsKey(propertyName))
                return;
            errorsByPropertyName.Remove(propertyName);
            OnErrorsChanged(propertyName);
        }

        private void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        private int GetChannelColor(ChannelConfiguration configuration)
        {
            var isDarkTheme = ColorPaletteManager.IsDarkThemeActive();
            // If a channel with the same channel name already exists, for example under another
            // component, the result is the index after the last such channel's index. Past the end
            // of ColorPaletteManager.Colors it wraps to 1, not 0; for example, a last index of
            // Count - 1 gives 1.
            var channelViewModel = Channels.LastOrDefault(vm => vm.ChannelName == configuration.ChannelName);
            if (channelViewModel != null)
            {
                if (channelViewModel.LineColorIndex + 1 < ColorPaletteManager.Colors.Count)
                    return channelViewModel.LineColorIndex + 1;
                return 1;
            }

            string channelGroupName;
            int colorIndex;
            // Channel names are matched first, and only unmatched names fall through to the
            // group-name table. Anything matched by neither gets DefaultColorIndex.
            switch (configuration.ChannelName)
            {
                case "X":
                    colorIndex = isDarkTheme ? 5 : 3;
                    break;
                case "Y":
                    colorIndex = isDarkTheme ? 21 : 20;
                    break;
                case "Z":
                    colorIndex = 17;
                    break;
                case "A1":
                    colorIndex = isDarkTheme ? 12 : 9;
                    break;
                case "A2":
                    colorIndex = 1;
                    break;
                case "A3":
                    colorIndex = 24;
                    break;
                case "A4":
                    colorIndex = isDarkTheme ? 21 : 15;
                    break;
                case "A5":
                    colorIndex = isDarkTheme ? 16 : 21;
                    break;
                case "A6":
                    colorIndex = 4;
                    break;
                case "A7":
                    colorIndex = isDarkTheme ? 22 : 26;
                    break;
                case "E1":
                    colorIndex = isDarkTheme ? 24 : 22;
                    break;
                case "E2":
                    colorIndex = isDarkTheme ? 15 : 13;
                    break;
                case "E3":
                    colorIndex = isDarkTheme ? 18 : 16;
                    break;
                case "E4":
                    colorIndex = isDarkTheme ? 9 : 5;
                    break;
                case "E5":
                    colorIndex = isDarkTheme ? 11 : 9;
                    break;
                case "E6":
                    colorIndex = isDarkTheme ? 20 : 19;
                    break;
                case "E7":
                    colorIndex = isDarkTheme ? 3 : 2;
                    break;
                case "J1":
                    colorIndex = isDarkTheme ? 24 : 22;
                    break;
                case "J2":
                    colorIndex = isDarkTheme ? 15 : 13;
                    break;
                case "J3":
                    colorIndex = isDarkTheme ? 18 : 16;
                    break;
                case "J4":
                    colorIndex = isDarkTheme ? 9 : 5;
                    break;
                case "J5":
                    colorIndex = isDarkTheme ? 11 : 9;
                    break;
                case "J6":
                    colorIndex = isDarkTheme ? 20 : 19;
                    break;
                case "J7":
                    colorIndex = isDarkTheme ? 3 : 2;
                    break;
                default:
                    channelGroupName = configuration.ChannelGroupName;
                    switch (channelGroupName)
                    {
                        case "channel_group_tcp_velocity":
                            colorIndex = 23;
                            break;
                        case "channel_group_tcp_acceleration":
                            colorIndex = isDarkTheme ? 8 : 6;
                            break;
                        case "channel_group_bbra":
                            colorIndex = isDarkTheme ? 17 : 14;
                            break;
                        case "channel_group_power_consumption":
                            colorIndex = 7;
                            break;
                        case "channel_group_energy_consumption":
                            colorIndex = isDarkTheme ? 19 : 24;
                            break;
                        default:
                            colorIndex = ColorPaletteManager.DefaultColorIndex;
                            break;
                    }

                    break;
            }

            return colorIndex;
        }

        private void SetDescription()
        {
            // Only these two group names get a tooltip; every other group's Description is null.
            if (Name == "channel_group_power_consumption")
                Description = Localizer.Localize("tooltip_power_consumption");
            else if (Name == "channel_group_energy_consumption")
                Description = Localizer.Localize("tooltip_energy_consumption");
            else
                Description = null;
        }
    }
}
