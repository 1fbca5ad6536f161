/*
 * Provides a Teach-context toolbar action that opens a popup text box listing insertable statement
 * commands, ranked by how often they were used. Event subscriptions are made only when the
 * programming context is also a program editor context, and each handler just re-evaluates
 * availability; Dispose removes the same set. On execution, GetAllCommands walks the statement
 * menu tree through GetSelfAndChildren, GetExecutableCommands filters and ranks the result, and
 * OpenQuickInsert hosts a QuickInsertStatementTextBox in a Popup. The text box gets
 * ExecuteStatementCommand as its callback, and SetPopupPlacement anchors the popup to the editor
 * and restores focus when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using LanviTix.Programming.Editor;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.Programming.Ui.Controls;
using LanviTix.ProgrammingCore;
using TelveVo.UX.Shared;
using IApplicationContext = TelveVo.Create3D.IApplicationContext;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// A shared MEF part, so the container creates a single instance; CreateForContext builds
    /// further instances bound to other programming contexts.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class QuickInsertCommand : ActionItem, IProgrammingActionItem
    {
        /// <summary>
        /// Set by Dispose so that the event handlers are removed only once.
        /// </summary>
        private bool disposed;

        [ImportingConstructor]
        public QuickInsertCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl, IRecentCommandManager recentCommandManager, IApplicationContext applicationContext)
            : base(nameof(QuickInsertCommand), Resources.QuickInsertDisplayName, IconNames.QuickInsertIcon, executeAction: null, "ButtonTool", true, true)
        {
            ProgrammingContext = programmingContext;
            SimulationControl = simulationControl;
            RecentCommandManager = recentCommandManager;
            ApplicationContext = applicationContext;
            // The cast yields null when the context is not an editor context; then no events are
            // subscribed and CanExecuteCommand always returns false.
            ProgramEditorContext = programmingContext as IProgramEditorContext;
            ContextFilter = "Teach";
            ToolTipVisibility = Visibility.Collapsed;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ToolTipContent = Resources.QuickInsertDescription;
            // The base constructor received a null execute action because instance methods cannot
            // be referenced in a constructor initializer, so both delegates are assigned here.
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;

            // Dispose checks the same condition, so handlers are detached exactly when they were
            // attached.
            if (ProgramEditorContext != null)
            {
                ProgrammingContext.IsKrlViewActiveChanged += OnIsKrlViewActiveChanged;
                ProgrammingContext.StatementTeachContext.Changed += OnStatementTeachContextChanged;
                ProgrammingContext.KrlTeachContext.Changed += OnKrlTeachContextChanged;
                SimulationControl.SimulationStateChanged += OnSimulationStateChanged;
                ApplicationContext.ContextChanged += OnApplicationContextChanged;
            }
        }

        public IProgrammingContext ProgrammingContext { get; }

        /// <summary>
        /// The new instance shares this instance's simulation control, recent command manager and
        /// application context, and it subscribes to the new context's events itself.
        /// </summary>
        public IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new QuickInsertCommand(programmingContext, SimulationControl, RecentCommandManager, ApplicationContext);
        }

        public ISimulationControl SimulationControl { get; }

        public IRecentCommandManager RecentCommandManager { get; }

        public IApplicationContext ApplicationContext { get; }

        public IProgramEditorContext ProgramEditorContext { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribes only on the first explicit dispose and only if the constructor
            // subscribed; disposed is set in every case, so later calls do nothing.
            if (!disposed && disposing && ProgramEditorContext != null)
            {
                ProgrammingContext.IsKrlViewActiveChanged -= OnIsKrlViewActiveChanged;
                ProgrammingContext.StatementTeachContext.Changed -= OnStatementTeachContextChanged;
                ProgrammingContext.KrlTeachContext.Changed -= OnKrlTeachContextChanged;
                SimulationControl.SimulationStateChanged -= OnSimulationStateChanged;
                ApplicationContext.ContextChanged -= OnApplicationContextChanged;
            }

            disposed = true;
        }

        /// <summary>
        /// Pre-order walk that yields a node's own command before its descendants. The handled set
        /// is shared across the whole walk, so an identifier seen again is skipped; for a root A
        /// with children B and another A, the result is A, B. Entries whose identifier equals this
        /// class's name are also excluded.
        /// </summary>
        private static IEnumerable<IStatementCommand> GetSelfAndChildren(IStatementMenuItem root, HashSet<string> handled)
        {
            if (root.StatementCommand != null && !nameof(QuickInsertCommand).Equals(root.StatementCommand.Identifier) && !handled.Contains(root.StatementCommand.Identifier))
            {
                handled.Add(root.StatementCommand.Identifier);
                yield return root.StatementCommand;
            }

            // A null SubStatements list is treated as a leaf.
            if (root.SubStatements != null)
            {
                foreach (IStatementMenuItem child in root.SubStatements)
                {
                    foreach (IStatementCommand match in GetSelfAndChildren(child, handled))
                    {
                        yield return match;
                    }
                }
            }
        }

        /// <summary>
        /// Lazy depth-first search that yields each matching element before its descendants, so
        /// FirstOrDefault stops at the first match in pre-order without visiting the rest of the
        /// tree.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                {
                    if (child is T t)
                    {
                        yield return t;
                    }

                    foreach (T grandChild in FindVisualChildren<T>(child))
                    {
                        yield return grandChild;
                    }
                }
            }
        }

        /// <summary>
        /// These handlers only trigger EvaluateCanExecute, which re-runs CanExecuteCommand against
        /// the new state.
        /// </summary>
        private void OnApplicationContextChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnKrlTeachContextChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnStatementTeachContextChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnIsKrlViewActiveChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        /// <summary>
        /// Checks run in this order: no editor context, an application context other than "Teach"
        /// (a null context or current entry also counts), or a running simulation each disable the
        /// command. After that, the result depends on whether the KRL view is active.
        /// </summary>
        private bool CanExecuteCommand()
        {
            if (ProgramEditorContext == null)
            {
                return false;
            }

            if (ApplicationContext?.Current?.Id != "Teach")
            {
                return false;
            }

            if (SimulationControl.SimulationState == SimulationState.Run)
            {
                // We do not want to open the QuickInsert pop up window while the simulation runs.
                return false;
            }

            if (!ProgrammingContext.IsKrlViewActive)
            {
                // Statement view: enabled unless the active program manager is read-only; a
                // missing manager gives false from ??, so the command stays enabled.
                return !(ProgrammingContext.ActiveProgramManager?.IsReadOnly ?? false);
            }

            // KRL view: requires the KRL module to be synchronized and not read-only.
            return ProgrammingContext.KrlTeachContext.IsSynchronizedWithKrlModule
                   && !ProgrammingContext.KrlTeachContext.IsKrlReadOnly;
        }

        private void ExecuteCommand()
        {
            // Availability is checked again at invocation time, so the popup does not open when
            // the conditions no longer hold.
            if (!CanExecute)
            {
                return;
            }

            OpenQuickInsert();
        }

        private void OpenQuickInsert()
        {
            IList<IStatementCommand> commands = GetExecutableCommands();
            // When no command can execute, no popup is shown.
            if (commands.Count == 0)
            {
                return;
            }

            Popup popup = new Popup();
            // The text box receives the ranked list, its hosting popup, and
            // ExecuteStatementCommand as the callback for the chosen command.
            QuickInsertStatementTextBox quickInsertStatementTextBox = new QuickInsertStatementTextBox(commands, popup, ExecuteStatementCommand);
            popup.Child = quickInsertStatementTextBox;
            // Placement and the Closed handler are configured before the popup is opened.
            SetPopupPlacement(popup);
            popup.IsOpen = true;
        }

        private void SetPopupPlacement(Popup popup)
        {
            // When the editor visual is missing or hidden, the popup is centered over the main
            // window and no focus-restoring Closed handler is attached.
            UIElement editor = ProgramEditorContext.Editor.MainVisual;
            if (editor == null || !editor.IsVisible)
            {
                popup.PlacementTarget = System.Windows.Application.Current?.MainWindow;
                popup.Placement = PlacementMode.Center;
                return;
            }

            // Anchors to the first AvalonEdit TextArea found inside the editor if it is visible;
            // otherwise the editor visual itself is the target.
            ICSharpCode.AvalonEdit.Editing.TextArea krlEditor = FindVisualChildren<ICSharpCode.AvalonEdit.Editing.TextArea>(editor).FirstOrDefault();
            if (krlEditor != null && krlEditor.IsVisible)
            {
                popup.PlacementTarget = krlEditor;
            }
            else
            {
                popup.PlacementTarget = editor;
            }

            popup.Placement = PlacementMode.Custom;
            // WPF tries these candidates in order and uses the first that fits on screen. Both
            // right-align the popup 4 px inside the target's right edge. The first puts its top 4
            // px below the target's top; the second puts its bottom on the target's top. Example:
            // target 800 wide, popup 300x200 gives (496, 4), then (496, -200).
            popup.CustomPopupPlacementCallback = (popupSize, targetSize, offset) =>
            {
                int edgeOffset = -4;
                const int padding = 4;
                CustomPopupPlacement abovePlace = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width + edgeOffset, padding), PopupPrimaryAxis.Horizontal);
                CustomPopupPlacement belowPlace = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width + edgeOffset, -popupSize.Height), PopupPrimaryAxis.Horizontal);
                return new[]
                {
                    abovePlace,
                    belowPlace
                };
            };

            // When the popup closes, keyboard focus returns to the text area if it is still
            // visible, otherwise to the editor visual.
            popup.Closed += (s, e) =>
            {
                if (krlEditor != null && krlEditor.IsVisible)
                {
                    krlEditor.Focus();
                }
                else
                {
                    editor.Focus();
                }
            };
        }

        /// <summary>
        /// The chosen command is checked again before execution, because its state may have changed
        /// while the popup was open; if it cannot execute, the selection is ignored.
        /// </summary>
        private void ExecuteStatementCommand(IStatementCommand obj)
        {
            if (!obj.CanExecute())
            {
                return;
            }

            obj.Execute();
        }

        /// <summary>
        /// The index comes from the filtered sequence, so it keeps menu order. The sort is by
        /// session count descending, then total count descending, then index. Example: A(0,5,0),
        /// B(2,1,1), C(2,3,2) yields C, B, A. ToList runs the traversal and the usage lookups once.
        /// </summary>
        private IList<IStatementCommand> GetExecutableCommands()
        {
            return GetAllCommands()
                    .Where(c => c.CanExecute())
                    .Select((c, i) => new SortableStatement(c, i, RecentCommandManager.GetSessionUsageCount(c), RecentCommandManager.GetTotalUsageCount(c)))
                    .OrderByDescending(s => s.SessionUsageCount)
                    .ThenByDescending(s => s.TotalUsageCount)
                    .ThenBy(s => s.Index)
                    .Select(s => s.Command)
                    .ToList();
        }

        private IEnumerable<IStatementCommand> GetAllCommands()
        {
            // A fresh set for each call, shared over all root items, so duplicates are removed
            // across the whole menu.
            HashSet<string> handled = new HashSet<string>();
            foreach (IStatementMenuItem rootItem in ProgramEditorContext.Commands.StatementMenuItems)
            {
                foreach (IStatementCommand childCommand in GetSelfAndChildren(rootItem, handled))
                {
                    yield return childCommand;
                }
            }
        }

        /// <summary>
        /// Pairs a command with its sort keys; Index is the final tie-breaker and keeps menu order
        /// among commands with equal usage.
        /// </summary>
        private class SortableStatement
        {
            public SortableStatement(IStatementCommand command, int index, int sessionUsageCount, int totalUsageCount)
            {
                Command = command;
                Index = index;
                SessionUsageCount = sessionUsageCount;
                TotalUsageCount = totalUsageCount;
            }

            public IStatementCommand Command { get; }

            public int Index { get; }

            public int SessionUsageCount { get; }

            public int TotalUsageCount { get; }
        }
    }
}
