/*
 * Connects an IProgramsObserver's events to a redraw that derived classes define in
 * VisualizeIfShould. The constructor subscribes the handler to the Caliburn event aggregator for
 * the messages derived classes handle. AddHandlers and RemoveHandlers attach and detach the six
 * observer events. Position and statement property changes redraw only for ValueChanged; added,
 * moved and removing statements and active program changes always redraw. MovingRobotPosition is
 * the shared test derived classes apply to interaction messages.
 */
using System;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using TelveVo.Create3D;
using TelveVo.UX.Viewport;
using LanviTix.ProgrammingCore.Programs.Observer;
using Action = TelveVo.Create3D.InteractionAction;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProgramsObserverHandler
{
    public abstract class ProgramsObserverHandlerBase : IProgramsObserverHandler
    {
        protected readonly ManipulatorBase pathVisualizerManipulator;
        /// <summary>
        /// This is resolved from IoC when the object is built, so the container must be configured
        /// before any handler is created.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = IoC.Get<IEventAggregator>();

        protected ProgramsObserverHandlerBase(IProgramsObserver programsObserver, ManipulatorBase pathVisualizerManipulator)
        {
            _eventAggregator.Subscribe(this);
            this.programsObserver = programsObserver;
            this.pathVisualizerManipulator = pathVisualizerManipulator;
        }

        public void AddHandlers()
        {
            // Removing first means repeated AddHandlers calls never subscribe a method twice.
            RemoveHandlers();
            programsObserver.PositionChanged += ProgramsObserver_OnPositionChanged;
            programsObserver.StatementPropertyChanged += ProgramsObserver_StatementPropertyChanged;
            programsObserver.StatementMoved += ProgramsObserver_StatementMoved;
            programsObserver.StatementAdded += ProgramsObserver_StatementAdded;
            programsObserver.StatementRemoving += ProgramsObserver_OnStatementRemoving;
            programsObserver.ActiveProgramChanged += ProgramsObserver_ActiveProgramChanged;
        }

        public void RemoveHandlers()
        {
            programsObserver.PositionChanged -= ProgramsObserver_OnPositionChanged;
            programsObserver.StatementPropertyChanged -= ProgramsObserver_StatementPropertyChanged;
            programsObserver.StatementMoved -= ProgramsObserver_StatementMoved;
            programsObserver.StatementAdded -= ProgramsObserver_StatementAdded;
            programsObserver.StatementRemoving -= ProgramsObserver_OnStatementRemoving;
            programsObserver.ActiveProgramChanged -= ProgramsObserver_ActiveProgramChanged;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. So Move counts only when the manipulation target is a
        /// robot position and moving is enabled, while Copy and Add count regardless of either. The
        /// view model is fetched from IoC on every call.
        /// </summary>
        protected bool MovingRobotPosition(Action action)
        {
            var manipulateVM = IoC.Get<IManipulateViewModel>();
            return manipulateVM.Target is IRobotPositionManipulationTarget && manipulateVM.MoveEnabled && action == Action.Move
  || action == Action.Copy || action == Action.Add;
        }

        protected abstract void VisualizeIfShould();
        private readonly IProgramsObserver programsObserver;

        private void ProgramsObserver_ActiveProgramChanged(object sender, EventArgs e)
        {
            VisualizeIfShould();
        }

        private void ProgramsObserver_OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            if (e.ChangeType != PositionChangeType.ValueChanged)
            {
                return;
            }
            VisualizeIfShould();
        }

        private void ProgramsObserver_OnStatementRemoving(object sender, StatementRemovingEventArgs e)
        {
            // The redraw is queued on the UI thread instead of running inside the
            // StatementRemoving handler.
            Execute.OnUIThreadAsync(async () => { VisualizeIfShould(); });
        }

        private void ProgramsObserver_StatementAdded(object sender, StatementAddedEventArgs e)
        {
            VisualizeIfShould();
        }

        private void ProgramsObserver_StatementMoved(object sender, StatementMovedEventArgs e)
        {
            VisualizeIfShould();
        }

        private void ProgramsObserver_StatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
        {
            if (e.ChangeType != global::LanviTix.ProgrammingCore.PropertyChangeType.ValueChanged)
            {
                return;
            }
            VisualizeIfShould();
        }
    }
}
