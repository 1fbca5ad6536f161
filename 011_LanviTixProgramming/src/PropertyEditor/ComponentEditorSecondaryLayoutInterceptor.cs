namespace LanviTix.Programming.PropertyEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using Caliburn.Micro;
    using LanviTix.Programming.Messages;
    using LanviTix.Programming.PropertyEditor.ViewModels;
    using LanviTix.ProgrammingCore.Conversion;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using TelveVo.UX.Shared.Reflection;

    /// <summary>
    /// Exported as an IPlugin so it is composed with the other plugins; its handlers only become
    /// active after Initialize and stop after Exit.
    /// </summary>
    [Export(typeof(IPlugin))]
    public partial class ComponentEditorSecondaryLayoutInterceptor : IPlugin, IHandle<SuppressPositionJog>
    {
        private readonly IApplication application;

        private readonly IComponentEditorExViewModel componentEditor;

        private readonly LandaliaPropertyEditorViewModel landaliaPropertyEditorViewModel;

        private readonly ISelectionManager selectionManager;

        private readonly IManipulateViewModel manipulateViewModel;

        private readonly ITranslationRotationService jogging;

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Holds the statements currently shown in the hijacked column, so their PositionRemoving
        /// handlers can be detached when the selection moves on.
        /// </summary>
        private readonly List<IStatement> selectedStatements;

        /// <summary>
        /// The layout column whose children were last replaced with this plugin's property grid;
        /// null when nothing is replaced.
        /// </summary>
        private LayoutElement lastHijackedColumn;

        [ImportingConstructor]
        public ComponentEditorSecondaryLayoutInterceptor(
            IApplication application,
            IComponentEditorExViewModel componentEditor,
            LandaliaPropertyEditorViewModel landaliaPropertyEditorViewModel,
            ISelectionManager selectionManager,
            IManipulateViewModel manipulateViewModel,
            ITranslationRotationService jogging,
            IEventAggregator eventAggregator)
        {
            this.application = application;
            this.componentEditor = componentEditor;
            this.landaliaPropertyEditorViewModel = landaliaPropertyEditorViewModel;
            this.selectionManager = selectionManager;
            this.manipulateViewModel = manipulateViewModel;
            this.jogging = jogging;
            this.eventAggregator = eventAggregator;
            this.selectedStatements = new List<IStatement>(3);
        }

        /// <summary>
        /// Set from SuppressPositionJog messages; while true, selection changes do not jog the
        /// robot.
        /// </summary>
        public bool SuppressPositionJogging { get; private set; }

        public void Handle(SuppressPositionJog message)
        {
            this.SuppressPositionJogging = message.Suppress;
        }

        public void Initialize()
        {
            // Initialize and Exit must stay symmetric, or handlers keep this plugin alive and fire
            // after exit.
            this.componentEditor.PropertyChanged += this.OnComponentEditorPropertyChanged;
            this.selectionManager.SelectionChanged += this.OnSelectionChanged;
            this.eventAggregator.Subscribe(this);
        }

        public void Exit()
        {
            this.componentEditor.PropertyChanged -= this.OnComponentEditorPropertyChanged;
            this.selectionManager.SelectionChanged -= this.OnSelectionChanged;
            this.eventAggregator.Unsubscribe(this);
        }

        private void AttachToSelectedStatements(IEnumerable<IStatement> statements)
        {
            // Detach from the previous statements first, so a statement that stays selected is
            // never subscribed twice.
            foreach (var positionStatement in this.selectedStatements.OfType<IPositionStatement>())
            {
                positionStatement.PositionRemoving -= this.OnPositionRemoving;
            }

            this.selectedStatements.Clear();
            this.selectedStatements.AddRange(statements);

            foreach (var positionStatement in this.selectedStatements.OfType<IPositionStatement>())
            {
                positionStatement.PositionRemoving += this.OnPositionRemoving;
            }
        }

        private void OnComponentEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the active secondary layout matters; every other property change is
            // ignored.
            if (e.PropertyName != "ActiveSecondaryLayout")
            {
                return;
            }

            // The editor's properties are read by name through reflection, so renaming them in the
            // editor silently breaks this lookup.
            var secondaryLayout = (PropertyLayout)ReflectionHelper.GetValue(sender, "ActiveSecondaryLayout");

            if (secondaryLayout == null)
            {
                // With no secondary layout the replaced grid is torn down, so it does not keep
                // working on stale objects.
                this.ClearLastHijackedColumn();
                return;
            }

            var selectedSecondaryObjects = ReflectionHelper.GetValue(sender, "SelectedSecondaryObjects") as IList;

            if (selectedSecondaryObjects == null || selectedSecondaryObjects.Count == 0)
            {
                return;
            }

            // The grid is only replaced when every selected object is a position statement; a
            // mixed selection such as two positions and one other item leaves the default layout
            // in place.
            var selectedPositionStatements = selectedSecondaryObjects.OfType<LanviTix.ProgrammingCore.ILanviTixPositionStatement>().Cast<INamed>().ToList();
            if (selectedPositionStatements.Count != selectedSecondaryObjects.Count)
            {
                return;
            }

            this.AttachToSelectedStatements(selectedPositionStatements.OfType<IStatement>());

            // Assumes the layout has at least one element with at least one child; an empty layout
            // throws here.
            var singleColumn = secondaryLayout.Elements[0].Children[0];
            // Rebuilding only when the contents differ keeps the grid the user is working with
            // from being recreated on every layout change.
            if (this.IsUpdateRequired(singleColumn, selectedPositionStatements))
            {
                // The old grid must be cleared before the column is refilled, so its view model is
                // reset and not left holding the previous objects.
                this.ClearLastHijackedColumn();
                singleColumn.Children.Clear();
                singleColumn.Children.Add(this.landaliaPropertyEditorViewModel.CreatePropertyGridAsControlDescription(selectedPositionStatements));
                this.lastHijackedColumn = singleColumn;
            }
        }

        private void ClearLastHijackedColumn()
        {
            var lastControlDescription = this.lastHijackedColumn?.Children.FirstOrDefault() as ControlDescription;
            if (lastControlDescription == null)
            {
                return;
            }

            var viewModel = lastControlDescription.ControlViewModel as SelectedObjectsViewModel;

            this.lastHijackedColumn.Children.Clear();
            // Detaching the view model from the description before Clear keeps the UI from binding
            // to it while it is reset.
            lastControlDescription.ControlViewModel = null;
            this.lastHijackedColumn = null;

            if (viewModel == null)
            {
                return;
            }

            // Callers of the PropertyEditor might rely on the IsValid-property of its wrapper-objects. However, even though a wrapper-object
            // might not be valid anymore, its IsValid-property might not yet be refreshed. In such cases, the caller might work with invalid
            // nested items, causing further exceptions, etc. For such cases the property editor exposes a Clear-method which synchronously
            // and explicitly resets all internal states.
            viewModel.Clear();
        }

        /// <summary>
        /// Returns false only when the column holds exactly one SelectedObjectsViewModel whose
        /// items match the selection by reference and in the same order, and all wrapped items are
        /// still valid.
        /// </summary>
        private bool IsUpdateRequired(LayoutElement column, List<INamed> selectedPositionStatements)
        {
            if (column.Children.Count != 1)
            {
                return true;
            }

            if (!(column.Children[0] is ControlDescription controlDescription))
            {
                return true;
            }

            if (!(controlDescription.ControlViewModel is SelectedObjectsViewModel selectedObjectsViewModel))
            {
                return true;
            }

            if (selectedObjectsViewModel.Items == null || selectedObjectsViewModel.Items.Count != selectedPositionStatements.Count)
            {
                return true;
            }

            int index = 0;

            foreach (INamed item in selectedObjectsViewModel.Items)
            {
                if (item != selectedPositionStatements[index])
                {
                    return true;
                }

                index++;
            }

            // Even with identical items, any invalid wrapper forces a rebuild so the grid never
            // shows objects that no longer exist.
            return selectedObjectsViewModel.Items.OfType<IWrapper>().Any(i => !i.IsValid);
        }

        private void OnPositionRemoving(object sender, PositionFrameRemovingEventArgs e)
        {
            // While a layout is closing, selection and jogging are not restored.
            if (this.application.IsClosingLayout)
            {
                return;
            }

            // we need a copy of all currently selected statements
            var selectedStatementsCopy = this.selectedStatements.Where(s => s.IsValid).ToList();

            // find the statement the  user wants to delete a position from
            var affectedStatement = selectedStatementsCopy.OfType<IPositionStatement>()
                .FirstOrDefault(statement => this.ContainsPosition(statement, e.Position));

            // if this statement only has one position left (or none) let the user delete them all
            if (affectedStatement == null || affectedStatement.Positions.Count == 1)
            {
                return;
            }

            // clear all active selections before removing the position in order to avoid
            // unnecessary job when statements are deleted. We cannot do that directly,
            // because the fact that a PositionFrame is removed means that the selection
            // state on the corresponding joints changes. Therefore we clear the selection
            // before the statements are deleted, which will trigger the selection change
            // event. After the event handler finished processing the event, we restore the
            // previous state.
            try
            {
                // need to clear the entire selection because subscribers of SelectionChanged refresh the
                // selected statements from selectionManager.getSelected since ILanviTixPositionContainer.Position
                // is not of IStatement it seems..
                this.selectionManager.Clear(true, true);
            }
            catch
            {
                // Clearing the selection sometimes fails because the application might have been closed already
                // before the event handler was called. In such cases, we do
                // not want to see an unhandled exception.
                if (!this.application.Simulation.IsActive)
                {
                    // The exception is rethrown only when the simulation is no longer active;
                    // while it is active, a failed clear is ignored.
                    throw;
                }
            }

            // Delay(0) plus BeginInvoke defers the restore until after the removal and its
            // selection events have run, and puts it back on the UI thread.
            Task.Delay(0).ContinueWith(t => System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        // it can happen that a statement associated to one of the previously
                        // selected actions is removed, e.g. by the user dragging another position to the application to replace the statement.
                        // in such cases we do not want to restore that selection
                        bool allStatementsValid = selectedStatementsCopy.TrueForAll(c => TelveVo.UX.Shared.Extensions.IsValid(c));
                        if (allStatementsValid)
                        {
                            // The live list is restored, not the copy, so statements attached
                            // again in the meantime are the ones selected.
                            this.selectionManager.SetSelection(this.selectedStatements, true, true);
                        }

                        // jog to the current selected position as deleting the position might have caused
                        // the system to jump to another valid position
                        if (affectedStatement.IsValid)
                        {
                            // FirstOrDefault may be null here; JogToSelectedPosition then does
                            // nothing.
                            this.JogToSelectedPosition(affectedStatement.Positions.FirstOrDefault());
                        }
                    })));
        }

        /// <summary>
        /// Determines if a position is part of a statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <param name="position">The position.</param>
        /// <returns>True if yes, false otherwise.</returns>
        private bool ContainsPosition(IPositionStatement statement, IPositionFrame position)
        {
            if (!position.IsValid || !statement.IsValid)
            {
                return false;
            }

            // Invalid positions are skipped, so a frame that is being torn down never counts as
            // contained.
            foreach (IPositionFrame p in statement.Positions.Where(p => p.IsValid))
            {
                if (p == position)
                {
                    return true;
                }
            }

            return false;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // If we're opening/closing a layout, then disable jogging here because it causes problems in
            // the SimpleJoggingCommand.
            if (this.SuppressPositionJogging)
            {
                return;
            }

            // GetSelected may return null when no single position is selected; the jog method
            // handles that.
            this.JogToSelectedPosition(this.selectionManager.GetSelected<IPositionFrame>());
        }

        /// <summary>
        /// Moves the robot TCP to the given position only if the position, its program, the
        /// executor and a robot controller are all valid, and no non-default manipulation mode is
        /// active.
        /// </summary>
        private void JogToSelectedPosition(IPositionFrame selectedPosition)
        {
            if (selectedPosition == null
                || !selectedPosition.IsValid
                || selectedPosition.Program == null
                || !selectedPosition.Program.IsValid)
            {
                return;
            }

            var executor = selectedPosition.Program.Executor;
            if (executor == null || !executor.IsValid)
            {
                return;
            }

            var robotController = executor.Node.Component.GetRobotController();
            if (robotController == null)
            {
                return;
            }

            // Jogging while another manipulation mode is active would interfere with that mode, so
            // it is skipped.
            if (this.manipulateViewModel.ActiveManipulationMode != ManipulationMode.Default)
            {
                return;
            }

            var targetNew = this.jogging.CreateRobotManipulationTarget(robotController);
            targetNew.MoveToFrame(selectedPosition);
        }
    }
}
