using System;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Behavior;

namespace LanviTix.FieldBus.Sim.Implementation
{
    using Syritia.SignalConnection;
    using Caliburn.Micro;
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// The sim element observer.
    /// </summary>
    internal sealed class SimElementObserver : IDisposable
    {
        /// <summary>
        /// The application.
        /// </summary>
        private readonly IApplication application;

        /// <summary>
        /// The connection service.
        /// </summary>
        private readonly ISignalConnection connectionService;

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// The signal map view model.
        /// </summary>
        private readonly ISignalMapViewModel signalMapViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimElementObserver"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="application">
        /// The application.
        /// </param>
        /// <param name="signalMapViewModel">
        /// The signal map view model.
        /// </param>
        /// <param name="componentFramework">
        /// The component framework.
        /// </param>
        public SimElementObserver(
            IEventAggregator eventAggregator,
            IApplication application,
            ISignalMapViewModel signalMapViewModel,
            Syritia.Components.ISyritiaComponentFramework componentFramework)
        {
            this.eventAggregator = eventAggregator;
            this.application = application;
            this.signalMapViewModel = signalMapViewModel;
            // The service may be absent, so every later use of it is null-conditional.
            this.connectionService = componentFramework.GetService(typeof(ISignalConnection)) as ISignalConnection;

            this.connectionService?.SignalProviders.ForEach(x => x.ContentsChanged += this.OnContentsChanged);
            // Components already in the world get no ComponentAdded event, so they are hooked in
            // the loop below.
            this.application.World.ComponentAdded += this.WorldOnComponentAdded;
            this.application.World.ComponentRemoving += this.WorldOnComponentRemoving;

            // Connection events are only available on the concrete network view model; other
            // implementations give no connection notices.
            if (this.signalMapViewModel is SignalNetworkViewModel signalNetworkViewModel)
            {
                signalNetworkViewModel.ConnectionCreated += this.SignalsViewModelConnectionCreated;
                signalNetworkViewModel.ConnectionDeleted += this.SignalsViewModelConnectionDeleted;
            }

            // Behavior handlers must be attached to the existing components here, since only
            // components added later are hooked through WorldOnComponentAdded.
            foreach (ISimComponent component in this.application.World.Components)
            {
                component.BehaviorAdded += this.ComponentOnBehaviorAdded;
                component.BehaviorRemoved += this.ComponentOnBehaviorRemoved;
                component.BehaviorRemoving += this.ComponentOnBehaviorRemoving;
            }
        }

        /// <summary>
        /// Dispose memory.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing mirrors the constructor so the observer no longer receives events
            // after disposal.
            this.application.World.ComponentAdded -= this.WorldOnComponentAdded;
            this.application.World.ComponentRemoving -= this.WorldOnComponentRemoving;
            this.connectionService?.SignalProviders.ForEach(x => x.ContentsChanged -= this.OnContentsChanged);
            if (this.signalMapViewModel is SignalNetworkViewModel signalNetworkViewModel)
            {
                signalNetworkViewModel.ConnectionCreated -= this.SignalsViewModelConnectionCreated;
                signalNetworkViewModel.ConnectionDeleted -= this.SignalsViewModelConnectionDeleted;
            }

            // Only components present at disposal are unhooked; those removed earlier were already
            // unhooked in WorldOnComponentRemoving.
            foreach (ISimComponent component in this.application.World.Components)
            {
                component.BehaviorAdded -= this.ComponentOnBehaviorAdded;
                component.BehaviorRemoved -= this.ComponentOnBehaviorRemoved;
                component.BehaviorRemoving -= this.ComponentOnBehaviorRemoving;
            }
        }

        /// <summary>
        /// Called when component on behavior added.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ComponentOnBehaviorAdded(object sender, BehaviorAddedEventArgs e)
        {
            this.eventAggregator.Publish(new EventTypeArgs(EventType.BehaviorAdded, e.Behavior));
        }

        /// <summary>
        /// Called when component on behavior removed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ComponentOnBehaviorRemoved(object sender, BehaviorRemovedEventArgs e)
        {
            // A finished removal has its own event type; it carries only the behavior name.
            this.eventAggregator.Publish(new EventTypeArgs(EventType.BehaviorRemoved, e.BehaviorName));
        }

        /// <summary>
        /// Called when component on behavior removing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ComponentOnBehaviorRemoving(object sender, BehaviorRemovingEventArgs e)
        {
            // Only signal behaviors with a robot or field-device signal name are announced, since
            // only those can hold links.
            if (e.Behavior is ISignalBehavior signalBehavior 
                && (!string.IsNullOrEmpty(signalBehavior.KrcSignalNameValue) || !string.IsNullOrEmpty(signalBehavior.FdtSignalNameValue)))
            {
                this.eventAggregator.Publish(new EventTypeArgs(EventType.BehaviorRemoving, signalBehavior));
            }
        }

        
        /// <summary>
        /// The on content changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void OnContentsChanged(object sender, EventArgs e)
        {
            this.eventAggregator.Publish(new EventTypeArgs(EventType.ContentChanged, null));
        }

        /// <summary>
        /// The signals view model connected.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void SignalsViewModelConnectionCreated(object sender, SignalNetworkViewModel.AlteredConnection e)
        {
            // Both creating and deleting a connection are published as the same event type,
            // carrying the connection.
            this.eventAggregator.Publish(new EventTypeArgs(EventType.SimContentChanged, e.Connection));
        }

        /// <summary>
        /// The signals view model disconnected.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void SignalsViewModelConnectionDeleted(object sender, SignalNetworkViewModel.AlteredConnection e)
        {
            this.eventAggregator.Publish(new EventTypeArgs(EventType.SimContentChanged, e.Connection));
        }

        /// <summary>
        /// Called when world on component added.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void WorldOnComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            this.eventAggregator.Publish(new EventTypeArgs(EventType.AddComponent, e.Component));
            e.Component.BehaviorAdded += this.ComponentOnBehaviorAdded;
            e.Component.BehaviorRemoved += this.ComponentOnBehaviorRemoved;
            e.Component.BehaviorRemoving += this.ComponentOnBehaviorRemoving;
        }

        /// <summary>
        /// Called when world on component removing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void WorldOnComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            // Handlers are detached before the layout check so a component is unhooked even while
            // the layout closes.
            e.Component.BehaviorAdded -= this.ComponentOnBehaviorAdded;
            e.Component.BehaviorRemoved -= this.ComponentOnBehaviorRemoved;
            e.Component.BehaviorRemoving -= this.ComponentOnBehaviorRemoving;
            // No removal is announced while the whole layout closes, so listeners do not react to
            // each component torn down.
            if (this.application.IsClosingLayout)
            {
                return;
            }

            this.eventAggregator.Publish(new EventTypeArgs(EventType.RemoveComponent, e.Component));
        }
    }
}
