/*
 * Connects program editors to KRL-activated robot components as a MEF plugin. Initialize
 * subscribes to changes of the active program editor and of the active executor, puts this handler
 * at the front of the editor selectors and adds it to the teach overlay's action selectors. Each
 * GetProgramEditors call creates a new editor, passing OnEditorClosed into its context, and
 * records it in currentProgramEditors. Entries whose context is null or disposed are pruned before
 * each addition and refresh, and on close. Both subscribed events lead to
 * RefreshActiveProgramEditor, which marks only the editor of the active executor's component as
 * active.
 */
namespace LanviTix.Programming.ProgramEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using LanviTix.Programming.Editor;
    using LanviTix.Programming.Editor.Ui.Controls;
    using LanviTix.Programming.Editor.Ui.Models;
    using LanviTix.Programming.Properties;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.MadaService.SceneOnlineDiff;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Provides a class for creation, closing and activation of program editor instances.
    /// </summary>
    [Export(typeof(IPlugin))]
    [Export(typeof(ILandaliaProgramEditorHandler))]
    public class LandaliaProgramEditorHandler : IPlugin, IRobotProgramEditorSelector, IExecutorActionSelector, ILandaliaProgramEditorHandler
    {
        #region Fields

        private readonly IProgramEditorEnvironment programEditorEnvironment;

        private readonly IProgramEditorParentViewModel parentProgramEditorModel;

        private readonly IRobotTeachOverlayViewModel robotTeachOverlayModel;
        private readonly IKrlTeachContext krlTeachContext;
        private readonly IRobotSelectionService robotSelectionService;
        private readonly RemoveDefaultTeachOverlayActionsSelector removeDefaultSelector;
        /// <summary>
        /// Editors created by GetProgramEditors; an entry counts as live only while its Context is
        /// non-null and not disposed.
        /// </summary>
        private readonly List<LandaliaProgramEditor> currentProgramEditors;
        private readonly ISceneOnlineDiffDetector sceneOnlineDiffDetector;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaProgramEditorHandler"/> class.
        /// </summary>
        /// <param name="parentProgramEditorModel">The program editor.</param>
        [ImportingConstructor]
        public LandaliaProgramEditorHandler(
            IProgramEditorParentViewModel parentProgramEditorModel,
            IRobotTeachOverlayViewModel robotTeachOverlayModel,
            ISelectionManager selectionManager,
            IKrlTeachContext krlTeachContext,
            IRobotSelectionService robotSelectionService,
            ISceneOnlineDiffDetector sceneOnlineDiffDetector)
        {
            this.parentProgramEditorModel = parentProgramEditorModel;
            this.robotTeachOverlayModel = robotTeachOverlayModel;
            this.krlTeachContext = krlTeachContext;
            this.robotSelectionService = robotSelectionService;
            this.sceneOnlineDiffDetector = sceneOnlineDiffDetector;

            programEditorEnvironment = new ProgramEditorEnvironment();
            removeDefaultSelector = new RemoveDefaultTeachOverlayActionsSelector();

            currentProgramEditors = new List<LandaliaProgramEditor>();
        }
        #endregion

        #region Public methods

        public void SelectActions(IBehavior executor, List<IActionItem> currentActions)
        {
            // Only KRL-activated components have their action list passed to the removal selector;
            // for others, currentActions is left untouched.
            if (executor.Node.Component.IsKrlActivated())
            {
                removeDefaultSelector.SelectActions(executor, currentActions);
            }
        }

        public ILandaliaProgramEditor GetLandaliaProgramEditor(ISimComponent component)
        {
            return GetEditor(component);
        }
        #endregion

        #region Implementation of IPlugin

        /// <summary>
        /// Connects the plugin.
        /// </summary>
        public void Initialize()
        {
            parentProgramEditorModel.ActiveProgramEditorChanged += OnActiveProgramEditorChanged;
            // Insert at index 0 places this handler ahead of any selectors already registered.
            parentProgramEditorModel.EditorSelectors.Insert(0, this);
            robotTeachOverlayModel.ActionSelectors.Add(this);

            robotSelectionService.ActiveExecutorChanged += OnActiveExecutorChanged;
        }

        /// <summary>
        /// Releases the connection to the plugin.
        /// </summary>
        public void Exit()
        {
            // Only the two event subscriptions are undone here; the selector list entries added in
            // Initialize stay in place.
            parentProgramEditorModel.ActiveProgramEditorChanged -= OnActiveProgramEditorChanged;
            robotSelectionService.ActiveExecutorChanged -= OnActiveExecutorChanged;
        }

        /// <summary>
        /// Gets the program editors for the passed component. Usually called by <see cref="IProgramEditorParentViewModel" />.
        /// </summary>
        /// <param name="component">The component to be edited.</param>
        /// <returns>A <see cref="RobotProgramEditorSelectorInfo" /> instance.</returns>
        /// <exception cref="InvalidOperationException">Component is not a LANDALIA robot component.</exception>
        public RobotProgramEditorSelectorInfo GetProgramEditors(ISimComponent component)
        {
            if (!CanHandle(component))
            {
                throw new InvalidOperationException("Component is not a LANDALIA robot component.");
            }

            // Every call makes a new editor; OnEditorClosed is handed to the context so that
            // closing it prunes the tracked list.
            var programEditor = new LandaliaProgramEditor(
                new LandaliaProgramEditorContext(component, programEditorEnvironment, sceneOnlineDiffDetector, krlTeachContext, OnEditorClosed));

            RemovedClosedProgramEditors();
            currentProgramEditors.Add(programEditor);

            // The single new editor is both the only entry of the editor list and the second
            // argument; the third argument is null.
            return new RobotProgramEditorSelectorInfo(new[] { programEditor }, programEditor, null);
        }

        public bool CanHandle(ISimComponent component)
        {
            // Null components, invalid components and components without KRL activation are
            // rejected.
            return component != null && component.IsValid && component.IsKrlActivated();
        }
        #endregion

        private LandaliaProgramEditor GetEditor(ISimComponent component)
        {
            // Matches the first live editor whose context holds this exact component; returns null
            // when none does, including when component is null.
            return currentProgramEditors.FirstOrDefault(e => e.Context != null && !e.Context.IsDisposed && e.Context.Component == component);
        }

        private void OnActiveExecutorChanged(object sender, EventArgs e)
        {
            RefreshActiveProgramEditor();
        }

        private void RefreshActiveProgramEditor()
        {
            RemovedClosedProgramEditors();
            // Any missing link in the executor, node or component chain gives null, which leads to
            // every editor being set inactive.
            var activeComponent = robotSelectionService.ActiveExecutor?.Node?.Component;
            var activeProgramEditor = GetLandaliaProgramEditor(activeComponent);
            // For example, with editors for components A and B and the active executor on B, A
            // becomes inactive and B active.
            foreach (var programEditor in currentProgramEditors)
            {
                programEditor.IsActive = programEditor.Equals(activeProgramEditor);
            }
        }

        private void RemovedClosedProgramEditors()
        {
            // Walking backwards keeps RemoveAt from shifting the indices still to be visited.
            for (int i = currentProgramEditors.Count - 1; i >= 0; i--)
            {
                var programEditor = currentProgramEditors[i];
                if (programEditor.Context == null || programEditor.Context.IsDisposed)
                {
                    currentProgramEditors.RemoveAt(i);
                }
            }
        }

        private void OnEditorClosed(LandaliaProgramEditorContext landaliaProgramEditorContext)
        {
            // The closed context itself is ignored; a full prune removes every disposed entry,
            // including this one.
            RemovedClosedProgramEditors();
        }

        private void OnActiveProgramEditorChanged(object sender, EventArgs e)
        {
            RefreshActiveProgramEditor();
        }
    }
}
