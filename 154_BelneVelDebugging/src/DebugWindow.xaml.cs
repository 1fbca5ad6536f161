/*
 * Hosts the debugger UI inside a debugging tool window and lets it jump from an interpreter
 * position to the matching line in the editor. Initialize resolves the debugger manager, builds
 * the view model and view, and subscribes to a shared UI context value that names the debugger to
 * select. When that value changes, the named debugger is looked up and selected in the view model.
 * Dispose removes that subscription again. The view calls back through IFileJumper when the user
 * double-clicks a position.
 */
using JetBrains.Annotations;
using BelneVel.Controls;
using BelneVel.Editors.Common.Contracts;
using BelneVel.CoreUtil.Logging;
using System.Diagnostics.CodeAnalysis;
using Syritia.UIFramework;

namespace BelneVel.Debugging
{
    public class DebugWindow : DebuggingWindow, IFileJumper
    {
        [UsedImplicitly]
        public DebugWindow() { }

        [SuppressMessage("ReSharper", "CatchAllClause")]
        public void JumpToFile(InterpreterPosition position)
        {
            // The editor environment comes from the window's service provider; without it there is
            // nowhere to jump, so the call quietly does nothing.
            var mainDocument = (IEditorEnvironment)GetService(typeof(IEditorEnvironment));
            if (mainDocument == null)
            {
                return;
            }

            try
            {
                // Opens the file by its local path and places the caret at the interpreter line,
                // column 0. Only a failed open is caught and logged; any other exception reaches
                // the caller.
                mainDocument.Open(position.File.LocalPath, new NavigationInfo(position.Line, 0));
            }
            catch (DocumentOpenFailedException)
            {
                DebugLogger.WriteInfo("BelneVel.Debugging",
                                      $"Could not open editor for file {position.File.LocalPath} to jump to interpreter position.",
                                      0);
            }
        }

        [CanBeNull]
        public IDebugger CurrentDebugger => viewModel?.SelectedDebugger?.Debugger;

        /// <summary>
        /// Resolved from the service provider on first use and cached. Dispose also goes through
        /// this property, so it works even if the field was never set.
        /// </summary>
        public IUIFramework2 UiFramework => uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);


        public override void Initialize()
        {
            // Order matters: the view model needs the manager, and the view needs the view model
            // plus this window as its file jumper. The context subscription comes before
            // base.Initialize.
            debuggerManager = (IDebuggerManager)GetService(typeof(IDebuggerManager));
            viewModel = new DebugWindowViewModel(debuggerManager);
            Child = new DebugWindowView(viewModel, this);

            UiFramework.GetContext("BelneVel.DebuggerSelectionPath").ValueChanged += OnDebuggerSelectionPathChanged;

            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            // Uses the same context key as Initialize, so the handler added there is the one
            // removed.
            UiFramework.GetContext("BelneVel.DebuggerSelectionPath").ValueChanged -= OnDebuggerSelectionPathChanged;

            base.Dispose(disposing);
        }

        private void OnDebuggerSelectionPathChanged(object sender, ContextValueChangedEventArgs e)
        {
            // A value that is not a string, or is null or empty, selects nothing. If the manager
            // knows no debugger by that path, the current selection stays.
            var debuggerPath = e.NewValue as string;
            if (string.IsNullOrEmpty(debuggerPath))
            {
                return;
            }

            var debugger = debuggerManager.GetDebugger(debuggerPath);
            if (debugger != null)
            {
                viewModel.SelectDebugger(debugger);
            }
        }

        private IDebuggerManager debuggerManager;
        private DebugWindowViewModel viewModel;
        private IUIFramework2 uiFramework;
    }
}
