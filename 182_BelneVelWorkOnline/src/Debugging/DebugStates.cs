/*
 * Tracks debugger-related display state for the items of one file repository, using the debugger
 * registered for the repository's root path. The first read of IsDebuggerAttached or GetDebugState
 * fetches the debuggers, subscribes to their events and reads the current attach state. Each
 * DebugState handed out is cached per item and rewritten in place whenever a debugger event
 * arrives, so holders of that object see the updates. The linked-file and selected-program lookups
 * are built lazily and dropped by the events that change them. Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Debugging
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Naming come from IMIS and it should not change now.")]
    public class DebugStates : IDebugStates
    {
        [NotNull]
        private readonly IDebuggerManager debuggerManager;

        [NotNull]
        private readonly IFileRepository repository;

        /// <summary>
        /// Holds one DebugState per item, reused across calls. Entries are added by GetDebugState
        /// and never removed here, so UpdateAll refreshes every item ever requested.
        /// </summary>
        [NotNull]
        private readonly IDictionary<IRepositoryItem, DebugState> stateCache;

        /// <summary>
        /// Holds the debuggers that InitializeDebugger subscribed to. It stays null when no
        /// debugger manager was given, and Dispose relies on that to skip unsubscribing.
        /// </summary>
        [CanBeNull]
        private List<IDebugger> debuggers;

        private bool disposed;
        private bool isDebuggerAttached;
        /// <summary>
        /// Guards InitializeDebugger so the event subscriptions happen at most once. It is set even
        /// when there is no manager.
        /// </summary>
        private bool isDebuggerInitialized;
        /// <summary>
        /// Lazy cache mapping a full path to the types of the interpreters that link that file. A
        /// null value means LinkedFiles must rebuild it.
        /// </summary>
        private IDictionary<string, IList<InterpreterType>> linkedFiles;
        /// <summary>
        /// Lazy cache mapping a full path to the single interpreter that selects that program. A
        /// null value means SelectedPrograms must rebuild it.
        /// </summary>
        private IDictionary<string, IInterpreter> selectedPrograms;

        public DebugStates([NotNull] IFileRepository repository, [CanBeNull] IDebuggerManager debuggerManager)
        {
            this.repository = repository ?? throw new ArgumentNullException(nameof(repository));
            this.debuggerManager = debuggerManager;
            stateCache = new Dictionary<IRepositoryItem, DebugState>();
            this.isDebuggerInitialized = false;
            // The field already defaults to false, so this assignment through the setter raises no
            // IsDebuggerAttachedChanged event.
            this.IsDebuggerAttached = false;
        }

        public event EventHandler IsDebuggerAttachedChanged;

        public bool IsDebuggerAttached
        {
            get
            {
                // Reading the property triggers initialization, so even the first read reflects a
                // debugger that was attached before this object existed.
                this.InitializeDebugger();
                return this.isDebuggerAttached;
            }

            // Raises the change event only when the value actually changes. Besides the
            // constructor, UpdateAll is the only caller.
            private set
            {
                if (this.isDebuggerAttached == value)
                {
                    return;
                }

                this.isDebuggerAttached = value;
                this.FireIsDebuggerAttachedChanged();
            }
        }

        /// <summary>
        /// Returns the cached state object for the item after refreshing it against the current
        /// debugger. With no debugger manager the refresh is skipped, and the state keeps whatever
        /// values it already had.
        /// </summary>
        [NotNull]
        public DebugState GetDebugState([NotNull] IRepositoryItem item)
        {
            this.InitializeDebugger();

            // The cache lookup uses the item's own equality, so equal items share one state
            // object.
            if (!this.stateCache.TryGetValue(item, out var state))
            {
                // Create an initial state for this item.
                state = new DebugState();
                this.stateCache[item] = state;
            }

            this.UpdateDebugStateValues(item, state);
            return state;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Built on first access after a reset. QueryLinkedFiles always returns a dictionary, so
        /// this property never yields null.
        /// </summary>
        [NotNull]
        private IDictionary<string, IList<InterpreterType>> LinkedFiles
        {
            get
            {
                return this.linkedFiles ?? (this.linkedFiles = this.QueryLinkedFiles());
            }
        }

        [NotNull]
        private IDictionary<string, IInterpreter> SelectedPrograms
        {
            get
            {
                return this.selectedPrograms ?? (this.selectedPrograms = this.QuerySelectedPrograms());
            }
        }

        /// <summary>
        /// Only unsubscribes from the debuggers. The debugger list and the state cache are left in
        /// place, and a second call returns at the disposed check.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing && this.debuggers is not null)
            {
                // Dispose all event bindings.
                foreach (var debugger in this.debuggers.Where(d => d is not null))
                {
                    debugger.Attached -= this.OnDebuggerAttached;
                    debugger.Detached -= this.OnDebuggerDetachedOrAborted;
                    debugger.Aborted -= this.OnDebuggerDetachedOrAborted;
                    debugger.InterpreterStateChanged -= this.OnInterpreterStateChanged;
                    debugger.SelectedProgramChanged -= this.OnSelectedProgramChanged;
                }
            }

            this.disposed = true;
        }

        protected virtual void FireIsDebuggerAttachedChanged()
        {
            this.IsDebuggerAttachedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeDebugger()
        {
            if (this.isDebuggerInitialized)
            {
                return;
            }

            if (this.debuggerManager is not null)
            {
                // Stored as a list so that Dispose unsubscribes from exactly the instances
                // subscribed here.
                this.debuggers = this.debuggerManager.GetDebuggers(this.repository.RootPath).ToList();

                foreach (var debugger in this.debuggers)
                {
                    // Bind all event bindings.
                    debugger.Attached += this.OnDebuggerAttached;
                    debugger.Detached += this.OnDebuggerDetachedOrAborted;
                    debugger.Aborted += this.OnDebuggerDetachedOrAborted;
                    debugger.InterpreterStateChanged += this.OnInterpreterStateChanged;
                    debugger.SelectedProgramChanged += this.OnSelectedProgramChanged;
                }

                // Take the current attach state, since a debugger may already be attached.
                var rootDebugger = this.debuggerManager.GetDebugger(this.repository.RootPath);
                // Writes the field rather than the property, so no IsDebuggerAttachedChanged event
                // fires for the initial state.
                this.isDebuggerAttached = rootDebugger is not null && rootDebugger.IsAttached;
            }

            // Set after the manager check, so a null manager still counts as initialized and is
            // not checked again.
            this.isDebuggerInitialized = true;
        }

        private void OnDebuggerAttached(object sender, EventArgs e)
        {
            // A new attachment can bring different interpreters, so both lookups are dropped
            // before every cached state is refreshed.
            this.linkedFiles = null;
            this.selectedPrograms = null;
            this.UpdateAll();
        }

        private void OnDebuggerDetachedOrAborted(object sender, EventArgs e)
        {
            // The caches are kept here. UpdateDebugStateValues does not consult them while
            // detached, and the next attach clears them.
            this.UpdateAll();
        }

        private void OnInterpreterStateChanged(object sender, InterpreterEventArgs e)
        {
            // An interpreter state change can alter which files are linked, so only that map is
            // dropped and the selected-program map is kept.
            this.linkedFiles = null;
            this.UpdateAll();
        }

        private void OnSelectedProgramChanged(object sender, InterpreterEventArgs e)
        {
            // Only the selection can change here, so the linked-file map is kept.
            this.selectedPrograms = null;
            this.UpdateAll();
        }

        [NotNull]
        private IDictionary<string, IList<InterpreterType>> QueryLinkedFiles()
        {
            var debugger = this.debuggerManager.GetDebugger(this.repository.RootPath);
            if (debugger is null || !debugger.IsAttached)
            {
                // When nothing is attached, this empty case-insensitive map is cached until the
                // next reset.
                return new Dictionary<string, IList<InterpreterType>>(0, StringComparer.InvariantCultureIgnoreCase);
            }

            var linkedFiles = new Dictionary<string, IList<InterpreterType>>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var interpreter in debugger.AllInterpreters)
            {
                var linkedInterpreterFiles = interpreter.GetLinkedFiles();
                if (linkedInterpreterFiles is null)
                {
                    continue;
                }

                foreach (var linkedFile in linkedInterpreterFiles)
                {
                    // Paths compare case-insensitively, and each interpreter adds its type to the
                    // file's list. For example, two interpreters linking the same file give a
                    // two-element list.
                    if (linkedFiles.TryGetValue(linkedFile.LocalPath, out var list))
                    {
                        list.Add(interpreter.Type);
                    }
                    else
                    {
                        linkedFiles.Add(linkedFile.LocalPath, new List<InterpreterType> { interpreter.Type });
                    }
                }
            }

            return linkedFiles;
        }

        [NotNull]
        private IDictionary<string, IInterpreter> QuerySelectedPrograms()
        {
            var debugger = this.debuggerManager.GetDebugger(this.repository.RootPath);
            if (debugger is null || !debugger.IsAttached)
            {
                return new Dictionary<string, IInterpreter>(0, StringComparer.InvariantCultureIgnoreCase);
            }

            var selectedPrograms = new Dictionary<string, IInterpreter>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var interpreter in debugger.AllInterpreters)
            {
                var selectedProgram = interpreter.SelectedProgram;
                // The first interpreter in AllInterpreters order that selects a path wins; later
                // interpreters selecting the same path are ignored.
                if (selectedProgram is not null && !selectedPrograms.ContainsKey(selectedProgram.LocalPath))
                {
                    // A file can only be selected by one interpreter.
                    selectedPrograms.Add(selectedProgram.LocalPath, interpreter);
                }
            }

            return selectedPrograms;
        }

        private void UpdateAll()
        {
            var debugger = this.debuggerManager.GetDebugger(this.repository.RootPath);
            // Goes through the property setter, so listeners get IsDebuggerAttachedChanged when
            // the attach state flips. The manager is not null-checked here because the handlers
            // that call this are only subscribed when a manager exists.
            this.IsDebuggerAttached = debugger is not null && debugger.IsAttached;
            // Each state is updated in place, so objects already returned by GetDebugState change
            // with it.
            foreach (var kvp in this.stateCache)
            {
                this.UpdateDebugStateValues(kvp.Key, kvp.Value);
            }
        }

        private void UpdateDebugStateValues(IRepositoryItem item, DebugState state)
        {
            // Without a manager the state is left untouched.
            if (this.debuggerManager is null)
            {
                return;
            }

            var debugger = this.debuggerManager.GetDebugger(this.repository.RootPath);
            // A missing or detached debugger resets every flag without building the lookup maps.
            if (debugger is null || !debugger.IsAttached)
            {
                state.IsDebuggerAttached = false;
                state.IsLinked = false;
                state.IsSelected = false;
                state.SelectedByInterpreter = null;
                return;
            }

            state.IsDebuggerAttached = true;
            // Matches the item's FullPath against keys taken from the interpreters' LocalPath
            // values, ignoring case.
            state.IsLinked = this.LinkedFiles.ContainsKey(item.FullPath);

            if (this.SelectedPrograms.TryGetValue(item.FullPath, out var selectingInterpreter))
            {
                state.IsSelected = true;
                state.SelectedByInterpreter = selectingInterpreter;
            }
            else
            {
                state.IsSelected = false;
                state.SelectedByInterpreter = null;
            }
        }
    }
}
