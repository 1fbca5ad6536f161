using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Landalia.Logging;
using LanviTix.Programming.Commands;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.Programming.Menu;
using LanviTix.Programming.Ui.Input;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Models
{
    /// <summary>
    /// Helper class to hold all <see cref="IActionItem"/> which are available for the program editor.
    /// </summary>
    public class ProgramEditorCommands : IProgramEditorCommands, IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProgramEditorCommands>();

        /// <summary>
        /// Keyed by the requested type, so each typed command property returns the same context
        /// clone on every access instead of cloning again.
        /// </summary>
        private readonly Dictionary<Type, IActionItem> cache;
        /// <summary>
        /// Keyed by registry identifier; a separate map from the type cache, so one command reached
        /// both by type and by id is cloned twice.
        /// </summary>
        private readonly Dictionary<string, IActionItem> idCache;
        /// <summary>
        /// Clones that are IDisposable are collected here when created and disposed together with
        /// this instance.
        /// </summary>
        private readonly List<IDisposable> toDispose;
        private readonly IStatementMenuItems statementItems;

        private bool disposed;
        /// <summary>
        /// Null until shortcuts are registered, and reset to null when they are removed, so
        /// unregistering twice is a no-op.
        /// </summary>
        private List<InputGestureTrigger> registeredShortcutTriggers;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramEditorCommands"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        [ImportingConstructor]
        public ProgramEditorCommands(LandaliaProgramEditorContext owner)
        {
            Owner = owner;
            toDispose = new List<IDisposable>();
            cache = new Dictionary<Type, IActionItem>();
            idCache = new Dictionary<string, IActionItem>();

            // The root menu items are built for this editor context and disposed in Dispose, so
            // they belong to this instance.
            statementItems = owner.Environment.StatementMenuProvider.GetRootMenuItems(owner);
            StatementMenuItems = new ObservableCollection<IStatementMenuItem>(statementItems.RootItems);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the structured menu items.
        /// </summary>
        public IList<IStatementMenuItem> StatementMenuItems { get; }

        /// <summary>
        /// Gets the action item <see cref="AddDirectoryCommand" />.
        /// </summary>
        public AddDirectoryCommand AddDirectoryCommand => GetCommand<AddDirectoryCommand>();

        /// <summary>
        /// Gets the action item <see cref="AddProgramCommand" />.
        /// </summary>
        public AddProgramCommand AddProgramCommand => GetCommand<AddProgramCommand>();

        /// <summary>
        /// Gets the action item <see cref="CopyCommand" />.
        /// </summary>
        public CopyCommand CopyCommand => GetCommand<CopyCommand>();

        /// <summary>
        /// Gets the action item <see cref="CutCommand" />.
        /// </summary>
        public CutCommand CutCommand => GetCommand<CutCommand>();

        /// <summary>
        /// Gets the action item <see cref="DownloadActiveProgramToProjectCommand" />.
        /// </summary>
        public IActionItem DownloadActiveProgramToProjectCommand => GetCommand(OnlineCommands.DownloadActiveProgramToProjectCommandIdentifier);

        /// <summary>
        /// Gets the action item <see cref="DownloadSelectionToProjectCommand" />.
        /// </summary>
        public IActionItem DownloadSelectionToProjectCommand => GetCommand(OnlineCommands.DownloadSelectionToProjectCommandIdentifier);

        /// <summary>
        /// Gets the action item <see cref="ExportKrlCommand" />.
        /// </summary>
        public ExportKrlCommand ExportKrlCommand => GetCommand<ExportKrlCommand>();

        /// <summary>
        /// Gets the action item <see cref="ImportKrlDirectoryCommand" />.
        /// </summary>
        public ImportKrlDirectoryCommand ImportKrlDirectoryCommand => GetCommand<ImportKrlDirectoryCommand>();

        /// <summary>
        /// Gets the action item <see cref="ImportKrlFilesCommand" />.
        /// </summary>
        public ImportKrlFilesCommand ImportKrlFilesCommand => GetCommand<ImportKrlFilesCommand>();

        /// <summary>
        /// Gets the action item <see cref="IsDataViewActiveCommand" />.
        /// </summary>
        public IsDataViewActiveCommand IsDataViewActiveCommand => GetCommand<IsDataViewActiveCommand>();

        /// <summary>
        /// Gets the action item <see cref="IsExtendedProgramsViewActiveCommand" />.
        /// </summary>
        public IsExtendedProgramsViewActiveCommand IsExtendedProgramsViewActiveCommand => GetCommand<IsExtendedProgramsViewActiveCommand>();

        /// <summary>
        /// Gets the action item <see cref="IsKrlViewActiveCommand" />.
        /// </summary>
        public IsKrlViewActiveCommand IsKrlViewActiveCommand => GetCommand<IsKrlViewActiveCommand>();

        /// <summary>
        /// Gets the action item <see cref="OpenProgramCommand" />.
        /// </summary>
        public OpenProgramCommand OpenProgramCommand => GetCommand<OpenProgramCommand>();

        /// <summary>
        /// Gets the action item <see cref="PasteCommand" />.
        /// </summary>
        public PasteCommand PasteCommand => GetCommand<PasteCommand>();

        /// <summary>
        /// Gets the action item <see cref="ProgramTreeDeleteCommand" />.
        /// </summary>
        public ProgramTreeDeleteCommand ProgramTreeDeleteCommand => GetCommand<ProgramTreeDeleteCommand>();

        /// <summary>
        /// Gets the action item <see cref="RefreshProgramsCommand" />.
        /// </summary>
        public IActionItem RefreshProgramsCommand => GetCommand(OnlineCommands.RefreshProgramsCommandIdentifier);

        /// <summary>
        /// Gets the action item <see cref="ShowSimulationConfigurationCommand" />.
        /// </summary>
        public ShowSimulationConfigurationCommand ShowSimulationConfigurationCommand => GetCommand<ShowSimulationConfigurationCommand>();

        /// <summary>
        /// Gets the action item <see cref="UploadActiveProgramFromProjectCommand" />.
        /// </summary>
        public IActionItem UploadActiveProgramFromProjectCommand => GetCommand(OnlineCommands.UploadActiveProgramFromProjectCommandIdentifier);

        /// <summary>
        /// Gets the action item <see cref="UploadSelectionFromProjectCommand" />.
        /// </summary>
        public IActionItem UploadSelectionFromProjectCommand => GetCommand(OnlineCommands.UploadSelectionFromProjectCommandIdentifier);

        #region Teach

        /// <summary>
        /// Gets the action item <see cref="TeachDeleteCommand" />.
        /// </summary>
        public IActionItem TeachDeleteCommand => GetCommand("TeachContextDelete");

        /// <summary>
        /// Gets the action item <see cref="TeachPasteCommand" />.
        /// </summary>
        public IActionItem TeachPasteCommand => GetCommand("TeachContextPaste");

        /// <summary>
        /// Gets the action item <see cref="TeachCopyCommand" />.
        /// </summary>
        public IActionItem TeachCopyCommand => GetCommand("TeachContextCopy");

        /// <summary>
        /// Gets the action item <see cref="TeachSplitCommand" />.
        /// </summary>
        public IActionItem TeachSplitCommand => GetCommand("PathSplit");

        /// <summary>
        /// Gets the action item <see cref="TeachNewPathCommand" />.
        /// </summary>
        public IActionItem TeachNewPathCommand => GetCommand("CreatePathStatement");

        #endregion

        /// <summary>
        /// Looks for a command matching the given identifier and creates a clone that is bound to this program editor.
        /// </summary>
        /// <param name="commandIdentifier">The command identifier.</param>
        /// <returns>Returns a clone or <c>null</c> if no matching <see cref="IActionItem" /> was found.</returns>
        public IActionItem GetCommand(string commandIdentifier)
        {
            // A cached null is also returned, so an identifier missing from the registry is looked
            // up only once per instance.
            if (idCache.TryGetValue(commandIdentifier, out var result))
            {
                return result;
            }

            // Takes the first action whose Id matches exactly; this throws if any registered
            // action has a null Id.
            var action = Owner.Environment.CommandRegistry.Actions.FirstOrDefault(x => x.Id.Equals(commandIdentifier));
            // Yields null when nothing matched, and that null is cached under the identifier as it
            // is.
            var cloned = CreateContextClone(action);
            // Add rather than an indexer set is fine here because the TryGetValue above guarantees
            // the key is absent.
            idCache.Add(commandIdentifier, cloned);
            return cloned;
        }

        /// <summary>
        /// Creates an <see cref="ContextMenuItems" /> with all registered <see cref="IContextMenuItem" />.
        /// </summary>
        /// <param name="name">Name of the context menu.</param>
        /// <returns>Returns a <see cref="ContextMenuItems"/> or <c>null</c> if no controllers were initialized.</returns>
        public ContextMenuItems CreateContextMenu(string name)
        {
            // The menu resolves entries through GetCommand, so its items share the cached clones
            // of this instance.
            return new ContextMenuItems(name, Owner.Environment.UxConfiguration, GetCommand);
        }

        /// <inheritdoc />
        public LandaliaProgramEditorContext Owner { get; }

        /// <summary>
        /// Registers shortcuts that can be triggered even when the statement tree doesn't have the focus.
        /// </summary>
        public void RegisterShortcuts()
        {
            // Removes any earlier triggers first, so calling this again replaces the window
            // triggers instead of stacking duplicates.
            UnregisterShortcuts();

            var triggers = new List<InputGestureTrigger>();

            // Holds gesture identifier to statement type for this pass only; conflicts are checked
            // across the whole menu tree but not against other editors.
            var registeredShortcuts = new Dictionary<string, Type>();
            RegisterShortcuts(StatementMenuItems, registeredShortcuts, triggers);

            // Stored only after the whole tree is walked, and used by UnregisterShortcuts to
            // remove exactly these triggers.
            registeredShortcutTriggers = triggers;
        }

        /// <summary>
        /// Unregisters shortcuts previously registered with <see cref="RegisterShortcuts"/>.
        /// </summary>
        public void UnregisterShortcuts()
        {
            if (registeredShortcutTriggers == null || registeredShortcutTriggers.Count == 0)
            {
                return;
            }

            // if shell is still running, remove trigger from window
            if (WpfApplication.HasMainWindow)
            {
                // The triggers were added to the main window's trigger collection, so they must be
                // removed from that same collection.
                var triggers = System.Windows.Interactivity.Interaction.GetTriggers(WpfApplication.MainWindow);
                foreach (var trigger in registeredShortcutTriggers)
                {
                    triggers.Remove(trigger);
                }
            }

            // Cleared even without a main window, because the triggers have nowhere left to be
            // removed from.
            registeredShortcutTriggers = null;
        }

        /// <summary>
        /// Disposes or unsubscribes managed resources.
        /// </summary>
        /// <param name="disposing"><c>True</c> if called from <see cref="Dispose()" />; otherwise if called from destructor.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // Triggers hold delegates to the statement commands, so they are removed from the
            // window before the commands are released.
            UnregisterShortcuts();

            // Runs whether disposing is true or false, so finalizer-time disposal also touches
            // managed objects.
            foreach (var disposable in toDispose)
            {
                disposable.Dispose();
            }

            statementItems.Dispose();

            disposed = true;
        }

        /// <summary>
        /// Walks the menu tree depth first; a parent's shortcut is registered before its
        /// children's, so on a conflict the earlier item wins.
        /// </summary>
        private static void RegisterShortcuts(IList<IStatementMenuItem> menuItems, IDictionary<string, Type> registeredShortcuts, List<InputGestureTrigger> inputGestureTriggers)
        {
            if (menuItems == null)
            {
                return;
            }

            foreach (var statementItem in menuItems)
            {
                if (statementItem.Shortcut != null)
                {
                    // Items with no shortcut are skipped, but their sub-statements are still
                    // visited.
                    RegisterShortcut(statementItem.StatementCommand, statementItem.Shortcut, registeredShortcuts, inputGestureTriggers);
                }

                RegisterShortcuts(statementItem.SubStatements, registeredShortcuts, inputGestureTriggers);
            }
        }

        private static void RegisterShortcut(IStatementCommand command, System.Windows.Input.InputGesture gesture, IDictionary<string, Type> registeredShortcuts, List<InputGestureTrigger> inputGestureTriggers)
        {
            // no main window, no keyboard shortcuts
            if (!WpfApplication.HasMainWindow)
            {
                return;
            }

            // are gestures unique
            var id = gesture.GetIdentifierString();
            // A gesture with a blank identifier skips the uniqueness check and always gets a
            // trigger.
            if (!string.IsNullOrWhiteSpace(id))
            {
                // allow duplicates only if statement is same class
                var type = command.GetType();
                // A repeated gesture never adds a second trigger; only a different statement type
                // logs a warning.
                if (registeredShortcuts.TryGetValue(id, out var registeredType))
                {
                    if (registeredType != type)
                    {
                        Logger.Warn(
                            $"Conflicting shortcut definition {id} in {registeredType.FullName} and {type.FullName}. {type.FullName} is ignored.");
                    }

                    return;
                }

                registeredShortcuts.Add(id, type);
            }

            // create trigger and add to window
            var trigger = new InputGestureTrigger(gesture);
            // CanExecute and Execute are passed as delegates to the command, so the trigger
            // follows the command's current state.
            trigger.Actions.Add(new RelayTriggerAction { CanExecute = command.CanExecute, Execute = command.Execute });
            System.Windows.Interactivity.Interaction.GetTriggers(WpfApplication.MainWindow).Add(trigger);
            inputGestureTriggers.Add(trigger);
        }

        /// <summary>
        /// Returns the first registry action assignable to T; a subtype can therefore satisfy a
        /// request for its base type.
        /// </summary>
        private T GetCommand<T>()
            where T : class, IActionItem
        {
            if (cache.TryGetValue(typeof(T), out var result))
            {
                return (T)result;
            }

            var specificAction = Owner.Environment.CommandRegistry.Actions.OfType<T>().FirstOrDefault();
            // The cast throws if CreateForContext returns something that is not a T.
            var clone = (T)CreateContextClone(specificAction);
            cache.Add(typeof(T), clone);
            return clone;
        }

        private IActionItem CreateContextClone(IActionItem command)
        {
            // Only programming action items are bound to this editor; any other action is shared
            // as it is, and null passes through unchanged.
            if (command is IProgrammingActionItem item)
            {
                var newCommand = item.CreateForContext(Owner);

                if (newCommand is IDisposable disposable)
                {
                    toDispose.Add(disposable);
                }

                return newCommand;
            }
            return command;
        }
    }
}
