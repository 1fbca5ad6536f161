/*
 * Wraps one ChannelConfiguration for display, keeping its identity and unit fixed while exposing
 * editable visibility, palette color index and line thickness. Each change to one of those three
 * sends a PropertyChangedMessage carrying this view model on the messenger. Because the class
 * implements IRecipient, activation registers it for string ValueChangedMessages, and a
 * diagram-colors update makes bound views re-read LineColorIndex.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Landalia.Trace.Core;
using Landalia.Trace.Core.Model;
using Landalia.Trace.Ui.Converters;

namespace Landalia.Trace.Ui.ViewModel
{
    public class ChannelViewModel : ObservableRecipient, IRecipient<ValueChangedMessage<string>>
    {
        private string componentName;
        private bool isVisible;
        private int lineColorIndex;
        private double lineThickness;

        public string ChannelName { get; }

        public string LocalizedChannelName => Localizer.Localize(ChannelName);

        public string LocalizedChannelNameWithUnit => LocalizedChannelName + " [" + Unit + "]";

        public string ChannelGroupName { get; }

        public string ComponentName
        {
            get => componentName;
            // ComponentName is part of the identity checked by IsWrapperOf, so changing it changes
            // which configurations this view model matches.
            set => SetProperty(ref componentName, value, nameof(ComponentName));
        }

        public string Unit { get; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (!SetProperty(ref isVisible, value, nameof(IsVisible)))
                    return;
                NotifyChannelChanged();
            }
        }

        public int LineColorIndex
        {
            get => lineColorIndex;
            set
            {
                // Negative indices are rejected with no change, no notification and no message.
                if (value < 0 || !SetProperty(ref lineColorIndex, value, nameof(LineColorIndex)))
                    return;
                NotifyChannelChanged();
            }
        }

        public IEnumerable<double> LineThicknessValues => new double[] { 1, 2, 3, 4, 5 };

        public double LineThickness
        {
            get => lineThickness;
            set
            {
                if (!SetProperty(ref lineThickness, value, nameof(LineThickness)))
                    return;
                NotifyChannelChanged();
            }
        }

        /// <summary>
        /// The constructor assigns fields directly, so creating a view model sends no
        /// channel-changed message.
        /// </summary>
        public ChannelViewModel(IMessenger messenger, ChannelConfiguration configuration, bool isVisible,
            int lineColorIndex, double lineThickness) : base(messenger)
        {
            ChannelGroupName = configuration.ChannelGroupName;
            componentName = configuration.ComponentName;
            ChannelName = configuration.ChannelName;
            Unit = configuration.Unit;
            this.isVisible = isVisible;
            this.lineColorIndex = lineColorIndex;
            this.lineThickness = lineThickness;
            IsActive = true;
            OnPropertyChanged("LineColorIndex");
        }

        public bool IsWrapperOf(ChannelConfiguration configuration)
        {
            // Matches only when group, component and channel name all agree.
            if (ChannelGroupName == configuration.ChannelGroupName && ComponentName == configuration.ComponentName)
                return ChannelName == configuration.ChannelName;
            return false;
        }

        public bool IsWrapperOf(Landalia.Trace.Core.Model.Serialization.Channel configuration)
        {
            if (ChannelGroupName == configuration.ChannelGroupName && ComponentName == configuration.ComponentName)
                return ChannelName == configuration.ChannelName;
            return false;
        }

        public void ApplySerializedConfiguration(Landalia.Trace.Core.Model.Serialization.Channel configuration)
        {
            // Writes fields directly, so no notifications or messages are raised.
            isVisible = configuration.IsVisible;
            lineColorIndex = configuration.LineColorIndex;
            lineThickness = configuration.LineThickness;
        }

        private void NotifyChannelChanged()
        {
            Messenger.Send(new PropertyChangedMessage<ChannelViewModel>(this, nameof(ChannelViewModel), this, this));
        }

        public void Receive(ValueChangedMessage<string> message)
        {
            // Only the DiagramColorsUpdated value is handled. The index itself is unchanged;
            // raising its change lets bound views resolve it again against the updated colors.
            if (message.Value != Constants.DiagramColorsUpdated)
                return;
            OnPropertyChanged("LineColorIndex");
        }
    }
}
