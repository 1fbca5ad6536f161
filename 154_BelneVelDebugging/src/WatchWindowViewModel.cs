/*
 * Tracks which debuggers currently offer a variable service and presents them as selectable
 * entries for the watch window. It subscribes to every debugger the manager knows, now or later.
 * When a debugger reports Attached, a VariableServiceViewModel is created, registered in a
 * debugger-keyed dictionary and an observable list, and made current. Aborted or Detached removes
 * it again; if the removed entry was current, the first remaining entry is selected. The handlers
 * route this work onto the dispatcher's thread, so the dictionary and list change only there, and
 * the current entry's completion provider feeds CompletionSource.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.OnlineServicesFacade;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Krl2;
using Syritia.Components;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.CodeCompletion;

namespace BelneVel.Debugging
{
    public class WatchWindowViewModel : DebuggingWindowViewModel
    {
        #region Fields
        /// <summary>
        /// Maps each debugger to its entry so removal can find it and a repeated Attached can be
        /// skipped; it is kept in step with the list below.
        /// </summary>
        private readonly Dictionary<IDebugger, VariableServiceViewModel> availableVariableServicesHash;
        /// <summary>
        /// Observable so a bound selector updates as entries come and go; it holds the same objects
        /// as the dictionary's values.
        /// </summary>
        private readonly ObservableCollection<VariableServiceViewModel> availableVariableServiceViewModels;
        private ICodeCompletionProvider completionProvider;
        private VariableServiceViewModel currentVariableServiceViewModel;
        private WatchWindowConfiguration gridConfiguration;
        #endregion

        #region Constructors
        public WatchWindowViewModel(IDebuggerManager debuggerManager, IDispatcher dispatcher)
        {
            this.Dispatcher = dispatcher;

            SelectedVariables = new List<VariableViewModel>();

            availableVariableServicesHash = new Dictionary<IDebugger, VariableServiceViewModel>(3);
            availableVariableServiceViewModels = new ObservableCollection<VariableServiceViewModel>();

            // Only event subscriptions happen here: a debugger that was already attached before
            // construction gets no entry until it raises Attached.
            foreach (var debugger in debuggerManager.Debuggers)
            {
                AttachDebuggerEvents(debugger);
            }

            debuggerManager.DebuggerAdded += OnDebuggerAdded;
            debuggerManager.DebuggerRemoved += OnDebuggerRemoved;

        }
        #endregion

        #region Properties
        public IList<VariableServiceViewModel> AvailableVariableServiceViewModels
        {
            get { return availableVariableServiceViewModels; }
        }

        public ICodeCompletionProvider CompletionProvider
        {
            get { return completionProvider; }
            private set
            {
                completionProvider = value;
                FirePropertyChanged(() => CompletionProvider);
                // CompletionSource is derived from the provider, so its change is announced as
                // well.
                FirePropertyChanged(() => CompletionSource);
            }
        }

        public ObservableCollection<ICompletionItem> CompletionSource
        {
            get 
            {
                // With no provider, a new empty collection is returned on every read, so items
                // added to it are not kept.
                return CompletionProvider != null ? CompletionProvider.CompletionSource : new ObservableCollection<ICompletionItem>();
            }
        }

        public VariableServiceViewModel CurrentVariableServiceViewModel
        {
            get { return currentVariableServiceViewModel; }
            set
            {
                // Skipping an identical assignment avoids redundant notifications and reloading
                // the completion provider.
                if (ReferenceEquals(currentVariableServiceViewModel, value))
                    return;

                currentVariableServiceViewModel = value;
                FirePropertyChanged(() => IsDebuggerAvailable);
                FirePropertyChanged(() => IsDebuggerSelectable);
                FirePropertyChanged(() => CurrentVariableServiceViewModel);

                // When the selection becomes null, the previous completion provider stays in
                // place.
                if (currentVariableServiceViewModel != null)
                {
                    this.CompletionProvider = currentVariableServiceViewModel.VariableService.CompletionProvider;
                }
            }
        }

        public IDispatcher Dispatcher { get; private set; }

        public WatchWindowConfiguration GridConfiguration
        {
            get { return gridConfiguration; }
            set
            {
                gridConfiguration = value;
                FirePropertyChanged(() => GridConfiguration);
            }
        }

        public bool IsDebuggerAvailable
        {
            get { return currentVariableServiceViewModel != null; }
        }

        /// <summary>
        /// Its change is announced only from the CurrentVariableServiceViewModel setter, which
        /// adding always reaches and removing reaches only when the removed entry was current.
        /// </summary>
        public bool IsDebuggerSelectable
        {
            get { return availableVariableServiceViewModels.Count > 0; }
        }

        public IList<VariableViewModel> SelectedVariables { get; set; }
        #endregion

        #region Methods
        private void AddVariableService(IDebugger debugger)
        {
            IVariableService variableService = debugger.VariableService;

            // Debuggers without a variable service are never listed.
            if (variableService == null)
            {
                return;
            }

            // A second Attached for the same debugger leaves the existing entry and the selection
            // unchanged.
            if (availableVariableServicesHash.ContainsKey(debugger))
            {
                return;
            }

            string displayName = debugger.DisplayName;

            // Example: group A with display name B gives "A - B"; an empty or whitespace group
            // leaves just "B".
            if (!string.IsNullOrWhiteSpace(debugger.GroupName))
                displayName = debugger.GroupName + " - " + debugger.DisplayName;

            var viewModel = new VariableServiceViewModel(displayName, variableService, Dispatcher);

            // Dictionary first, then list, then selection: the new entry becomes current, so the
            // watch window follows the most recently attached debugger.
            availableVariableServicesHash.Add(debugger, viewModel);

            AvailableVariableServiceViewModels.Add(viewModel);

            CurrentVariableServiceViewModel = viewModel;
        }

        private void AttachDebuggerEvents(IDebugger debugger)
        {
            // Only subscriptions are made here; the entry itself is created when Attached fires.
            debugger.Attached += OnDebuggerAttached;
            debugger.Aborted += OnDebuggerAborted;
            debugger.Detached += OnDebuggerDetached;
        }

        private void DetachDebuggerEvents(IDebugger debugger)
        {
            debugger.Attached -= OnDebuggerAttached;
            debugger.Aborted -= OnDebuggerAborted;
            debugger.Detached -= OnDebuggerDetached;
        }

        private void OnDebuggerAborted(object sender, EventArgs e)
        {
            // Events may arrive on another thread; in that case removal is queued asynchronously
            // on the dispatcher and runs later on its thread, not before this handler returns.
            if (Dispatcher.CheckAccess())
            {
                RemoveVariableService((IDebugger)sender);
            }
            else
            {
                Dispatcher.BeginInvoke(new Action<IDebugger>(RemoveVariableService), (IDebugger)sender);
            }
        }

        private void OnDebuggerAdded(object sender, DebuggerChangedEventArgs e)
        {
            AttachDebuggerEvents(e.Debugger);
        }

        private void OnDebuggerAttached(object sender, EventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                AddVariableService((IDebugger)sender);
            }
            else
            {
                Dispatcher.BeginInvoke(new Action<IDebugger>(AddVariableService), (IDebugger)sender);
            }
        }

        private void OnDebuggerDetached(object sender, EventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                RemoveVariableService((IDebugger)sender);
            }
            else
            {
                Dispatcher.BeginInvoke(new Action<IDebugger>(RemoveVariableService), (IDebugger)sender);
            }
        }

        private void OnDebuggerRemoved(object sender, DebuggerChangedEventArgs e)
        {
            // Only unsubscribes; it does not remove any entry already listed for this debugger.
            DetachDebuggerEvents(e.Debugger);
        }

        private void RemoveVariableService(IDebugger debugger)
        {
            VariableServiceViewModel viewModel;

            // Debuggers with no entry, such as one never attached or already removed by an earlier
            // Aborted or Detached, are ignored, so handling both events for one debugger removes
            // its entry only once.
            if (!availableVariableServicesHash.TryGetValue(debugger, out viewModel))
            {
                return;
            }

            availableVariableServicesHash.Remove(debugger);

            availableVariableServiceViewModels.Remove(viewModel);

            // The selection moves only when the removed entry was selected: to the first remaining
            // entry, or to null if none remain, which makes IsDebuggerAvailable false.
            if (ReferenceEquals(currentVariableServiceViewModel, viewModel))
            {
                CurrentVariableServiceViewModel = AvailableVariableServiceViewModels.FirstOrDefault();
            }
        }

        #endregion

    }
}
