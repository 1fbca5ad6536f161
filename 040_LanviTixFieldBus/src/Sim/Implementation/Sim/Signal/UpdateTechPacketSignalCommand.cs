/*
 * Relays tech-packet signal updates received through the event aggregator onto the UI thread. Each
 * message carries the signal to update plus the three arguments passed to its Update. After the
 * update, a ConnectionManagerChanged event is published. The command subscribes itself on
 * construction and stays subscribed until Dispose.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Interfaces;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
    [Export(typeof(IActionItem))]
    public sealed partial class UpdateTechPacketSignalCommand:ActionItem,
        IHandle<
            Tuple<
                ISimTechPacketSignal,
                IConnectableSignalWrapper,
                IConnectableSignalWrapper,
                ISignal>>,
        IDisposable
    {
       
        private readonly IEventAggregator eventAggregator;

        [ImportingConstructor]
        public UpdateTechPacketSignalCommand(
            [Import]
            IEventAggregator eventAggregator)
            :base(nameof(UpdateTechPacketSignalCommand))
        {
            this.eventAggregator = eventAggregator;
            eventAggregator.Subscribe(this);
            //subscribe
        }

        /// <summary>
        /// Hides the base Dispose rather than overriding it, so a call made through the base type
        /// does not unsubscribe this handler.
        /// </summary>
        new public void Dispose()
        {
            eventAggregator.Unsubscribe(this);
        }

        public void Handle(Tuple<ISimTechPacketSignal,
                IConnectableSignalWrapper,
                IConnectableSignalWrapper,
                ISignal>
            message)
        {
            // Queued asynchronously, so Handle returns before the update runs. The change event is
            // published only after the update completes.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                message.Item1.Update(message.Item2, message.Item3, message.Item4);
                eventAggregator.Publish(EventType.ConnectionManagerChanged);
            }));
        }

        /// <summary>
        /// Subscribes this handler again, for example after Dispose has unsubscribed it.
        /// </summary>
        public void Subscribe()
        {
            eventAggregator.Subscribe(this);
        }
    }
}
