/*
 * Watches event-aggregator messages for signal behaviors and hands each affected behavior to
 * RemoveConnectionForBehavior. A directly published ISignalBehavior and a BehaviorRemoved event
 * are passed on as they are. A ReloadComponent event passes on only the component's signal
 * behaviors whose KrcIoStartNumber is above zero. The constructor subscribes the instance, so it
 * receives messages as soon as MEF builds it. The private helpers resolve the signal connection
 * service on demand, clear the language text of one KRC index, and test a connection by substring
 * match on its end names.
 */
namespace LanviTix.FieldBus.Wov.Implementation.Command
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Syritia.Components;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.SignalConnection;
    using Caliburn.Micro;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using LanviTix.FieldBus.Behavior;
    using LanviTix.FieldBus.Enum;
    using LanviTix.FieldBus.Implementation;
    using LanviTix.FieldBus.Wov.Implementation.SignalLogic;
    using LanviTix.FieldBus.Wov.Interfaces;
    using TelveVo.UX.Shared;

    [Export(typeof(IActionItem))]
    public partial class UpdateWovAfterDeleteSignalBehaviorCommand : ActionItem, IHandle<ISignalBehavior>, IHandle<EventTypeArgs>
    {
        /// <summary>
        /// Kept so the signal connection service can be looked up on each access instead of once at
        /// construction.
        /// </summary>
        private readonly ISyritiaComponentFramework componentFramework;

        [ImportingConstructor]
        public UpdateWovAfterDeleteSignalBehaviorCommand(
            [Import] ISyritiaComponentFramework componentFramework,
            [Import] IEventAggregator eventAggregator)
            : base("UpdateWovAfterDeleteSignalBehaviorCommand")
        {
            this.componentFramework = componentFramework;
            // Registers this instance for both handled message types, ISignalBehavior and
            // EventTypeArgs.
            eventAggregator.Subscribe(this);
        }

        public void Handle(ISignalBehavior message)
        {
            this.RemoveConnectionForBehavior(message);
        }

        public void Handle(EventTypeArgs message)
        {
            // The two checks compare one EventType value against different constants, so at most
            // one branch runs per message.
            if (message.EventType == EventType.ReloadComponent)
            {
                if (message.Data is TelveVo.Create3D.ISimComponent component)
                {
                    // Behaviors with a KrcIoStartNumber of zero or below are skipped; a component
                    // with none of the rest does nothing.
                    var signalBehaviors = component.Behaviors
                        .OfType<ISignalBehavior>()
                        .Where(x => x.KrcIoStartNumber > 0);

                    foreach (var signalBehavior in signalBehaviors)
                    {
                        this.RemoveConnectionForBehavior(signalBehavior);
                    }
                }
            }

            if (message.EventType == EventType.BehaviorRemoved)
            {
                if (message.Data is ISignalBehavior signalBehavior)
                {
                    this.RemoveConnectionForBehavior(signalBehavior);
                }
            }
        }

        /// <summary>
        /// The direct cast throws if the framework is not an IServiceProvider, while the 'as'
        /// yields null when the returned service has another type.
        /// </summary>
        private ISignalConnectionService SignalConnectionService =>
            ((IServiceProvider)this.componentFramework).GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;

        /// <summary>
        /// A new LangTextManipulation is built for every call, bound to the given mediator and
        /// controller key.
        /// </summary>
        private static void ClearLangText(
            int krcIndex,
            NodeType nodeType,
            ITopologyMediator topologyMediator,
            string controllerKey)
        {
            var langTextManipulation = new LangTextManipulation(topologyMediator, controllerKey);
            langTextManipulation.ClearLangText(krcIndex, nodeType);
        }

        /// <summary>
        /// Contains is case-sensitive and ordinal, so fromName "Out1" matches a source named
        /// "Robot.Out1", but "out1" does not.
        /// </summary>
        private static bool IsConnectionContainsBehavior(IConnection connection, string fromName, string toName)
        {
            return connection.From.SignalSystemName.Contains(fromName) && connection.To.SignalSystemName.Contains(toName);
        }
    }
}
