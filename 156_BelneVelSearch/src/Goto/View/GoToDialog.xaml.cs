namespace BelneVel.Search.Goto.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    using Syritia.Components;

    using BelneVel.AtomsServices.Interfaces.GoTo;
    using BelneVel.Controls.CodeCompletion;
    using BelneVel.Controls.DialogBase;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Interaction logic for GoToDialog.xaml
    /// </summary>
    public partial class GoToDialog : DialogBase, ILazyLoadingCompletionData, IInsertionHandler, IDynamicItemHandler, IDisposable
    {
        #region Fields

        /// <summary>
        /// List of all dynamic go to targets.
        /// </summary>
        private readonly IList<IDynamicGotoTarget> dynamicTargets = new List<IDynamicGotoTarget>();

        /// <summary>
        /// The goto manager.
        /// </summary>
        private readonly IGotoManager gotoManager;

        /// <summary>
        /// Reference to the logger.
        /// </summary>
        private readonly IOutputWindow logger;

        /// <summary>
        /// Thread safe queue for provided targets.
        /// </summary>
        private readonly ThreadSafeQueue<ProviderTargetPair> providedTargetsQueue;

        /// <summary>
        /// Thread safe queue for providers.
        /// </summary>
        private readonly ThreadSafeQueue<IGotoProvider> providersQueue;

        /// <summary>
        /// Count of providers witch was load.
        /// </summary>
        private int loadedProvidersCount;


        /// <summary>
        /// Dialog close switch.
        /// </summary>
        private bool closed;

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// IsDispose status field.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Releases all resource used by the <see cref="GoToDialog"/> object.
        /// </summary>
        /// <seealso cref="Dispose(bool)"/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources for the <see>
        ///     <cref>GoToDialog</cref>
        /// </see>
        ///     object.
        /// </summary>
        /// <param name="disposing">
        /// <value>true</value>
        /// to release both managed and unmanaged resources; <value>false</value> to release
        ///     only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Items are disposed before Clear so targets that own resources release them;
                // Clear alone would only drop the references.
                foreach (var completionItem in this.CompletionSource)
                {
                    var disposableItem = completionItem as IDisposable;
                    if (disposableItem != null)
                    {
                        disposableItem.Dispose();
                    }
                }

                this.CompletionSource.Clear();
            }

            this.isDisposed = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GoToDialog"/> class.
        /// </summary>
        public GoToDialog(ICommonResourceService2 commonResourceService, IGotoManager gotoManager)
        {
            // The constructor starts background loading, so every field the workers read must be
            // set before LoadCompletionData runs.
            this.logger = OutputWindow.GetInstance("BelneVel.Search");

            this.gotoManager = gotoManager;

            this.CompletionSource = new ObservableCollection<ICompletionItem>();

            this.Title = commonResourceService.GetString("Goto.DialogTitle@BelneVel.Common");

            this.DialogTitle = commonResourceService.GetString("Goto.DialogHeader@BelneVel.Common");
            this.CloseButton = commonResourceService.GetString("Goto.Close@BelneVel.Common");

            // InitializeComponent must run before the completion text box is focused, since the
            // XAML creates that field.
            this.InitializeComponent();

            this.providersQueue = new ThreadSafeQueue<IGotoProvider>();
            this.providedTargetsQueue = new ThreadSafeQueue<ProviderTargetPair>();
            this.closed = false;

            this.completionTextBox.Focus();

            this.DataContext = this;

            // Loading starts before the dialog is shown, so workers can already be running while
            // the window is still being constructed.
            this.LoadCompletionData();

            // Focus is requested again on Loaded because the earlier call happens before the
            // window is visible.
            this.Loaded += this.OnLoaded;

            this.Closed += this.OnClosed;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raises, when loading of all go to targets is completed.
        /// </summary>
        public event EventHandler LoadingCompleted;

        /// <summary>
        /// Event to fire if loading process of data has made some progress.
        /// </summary>
        public event EventHandler<System.ComponentModel.ProgressChangedEventArgs> Progress;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether progress is supported. Always false.
        /// </summary>
        public bool SupportsProgress
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the close button text.
        /// </summary>
        public string CloseButton { get; private set; }

        /// <summary>
        /// Gets the completion source.
        /// </summary>
        public ObservableCollection<ICompletionItem> CompletionSource { get; private set; }

        /// <summary>
        /// Gets the dialog title
        /// </summary>
        public string DialogTitle { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Raises the <see cref="E:LoadingCompleted"/> event.
        /// </summary>
        protected virtual void FireLoadingCompleted()
        {
            EventHandler handler = this.LoadingCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notify the code completions elements if the query is changed.
        /// </summary>
        public void NotifiyQueryChanges(string query)
        {
            List<IDynamicGotoTarget> targets;
            lock (this.dynamicTargets)
            {
                targets = new List<IDynamicGotoTarget>(this.dynamicTargets);
            }

            foreach (var dynamicTarget in targets)
            {
                dynamicTarget.QueryChanges(query);
            }
        }

        /// <summary>
        /// Closes the dialog and jumps to the chosen target.
        /// </summary>
        /// <param name="targetTextBox">
        /// The target text box.
        /// </param>
        /// <param name="itemToInsert">
        /// The item to insert.
        /// </param>
        /// <param name="defaultHandler">
        /// The default handler.
        /// </param>
        public void Insert(TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler)
        {
            if (itemToInsert == null)
            {
                return;
            }

            // The dialog closes before the jump so navigation happens with the modal window gone;
            // closing also sets the flag that stops the loaders.
            this.Close();

            // This cast assumes every item in CompletionSource is a GotoTargetCompletionItem,
            // which holds because AddTargets creates only that type.
            var gotoItem = (GotoTargetCompletionItem)itemToInsert;
            gotoItem.Provider.Jump(gotoItem.Target);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add new targets to internal source.
        /// </summary>
        /// <param name="list">
        /// List of provider – target pair.
        /// </param>
        private void AddTargets(IList<ProviderTargetPair> list)
        {
            foreach (var providerTargetPair in list)
            {
                // Targets without filter text cannot be matched in the completion list, so they
                // are logged and skipped rather than added.
                if (providerTargetPair.Target.FilterText == null)
                {
                    this.logger.Error("GoTo Provider '{0}' provides no filter text and will be ignored.", providerTargetPair.Provider.Name);
                    continue;
                }
                this.CompletionSource.Add(new GotoTargetCompletionItem(providerTargetPair.Provider, providerTargetPair.Target));
            }
        }

        /// <summary>
        /// Load provided targets.
        /// </summary>
        private void LoadCompletionData()
        {
            this.providersQueue.Clear();
            foreach (var gotoProvider in this.gotoManager.GotoProviders)
            {
                this.providersQueue.Enqueue(gotoProvider);
            }

            this.providedTargetsQueue.Clear();
            this.loadedProvidersCount = 0;

            // Three workers pull providers from one shared queue, so at most three providers are
            // queried at once and each provider is queried by exactly one worker.
            ThreadPool.QueueUserWorkItem(this.QueryTargets);
            ThreadPool.QueueUserWorkItem(this.QueryTargets);
            ThreadPool.QueueUserWorkItem(this.QueryTargets);

            // A single consumer moves results to the UI thread in batches, which keeps
            // CompletionSource changes on the dispatcher.
            ThreadPool.QueueUserWorkItem(this.LoadTargets);
        }

        /// <summary>
        /// Load targets from provider queue.
        /// </summary>
        /// <param name="state">
        /// Thread state.
        /// </param>
        private void LoadTargets(object state)
        {
            var currentThreadId = Thread.CurrentThread.ManagedThreadId;

            // The count is read once here and compared with loadedProvidersCount, which each query
            // worker increments once per provider, including failed ones.
            var providerCount = this.gotoManager.GotoProviders.Count;
            while (this.loadedProvidersCount != providerCount)
            {
                // Draining every 100 ms batches targets, so the UI gets one Invoke per batch
                // instead of one per target.
                var newItems = this.providedTargetsQueue.DequeueAll();
                if (newItems.Count > 0)
                {
                    this.logger.Debug("Add {0} goto targets to list. Thread {1}.", newItems.Count, currentThreadId);
                    this.Dispatcher.Invoke(new Action<IList<ProviderTargetPair>>(this.AddTargets), newItems);
                }

                // The check follows the drain so targets already queued are still added before the
                // loop stops on close.
                if (this.closed)
                {
                    break;
                }

                Thread.Sleep(100);
            }

            // A final drain picks up targets enqueued after the last pass; without it, results
            // from the last finished provider could be lost.
            var items = this.providedTargetsQueue.DequeueAll();
            if (items.Count > 0)
            {
                this.logger.Debug("Add {0} goto targets to list. Thread {1}.", items.Count, currentThreadId);
                this.Dispatcher.Invoke(new Action<IList<ProviderTargetPair>>(this.AddTargets), items);
            }
            this.logger.Debug("Loading targets for all goto providers completed. Thread {0}.", currentThreadId);

            // LoadingCompleted fires on the UI thread, also when the loop ended early because the
            // dialog closed.
            this.Dispatcher.Invoke(new Action(this.FireLoadingCompleted));
        }

        /// <summary>
        /// Focus the completion text box once the dialog is loaded.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="routedEventArgs">
        /// The routed Event Args.
        /// </param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The handler unsubscribes itself so focusing happens only on the first Loaded event.
            this.Loaded -= this.OnLoaded;
            this.completionTextBox.Focus();
        }

        /// <summary>
        /// Close dialog
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="e">
        /// </param>
        private void OnClosed(object sender, EventArgs e)
        {
            // This flag is read by the worker threads; it is what ends both the query loop and the
            // loading loop.
            this.closed = true;
        }

        /// <summary>
        /// Query targtes for provider from queue.
        /// </summary>
        /// <param name="state">
        /// Thread state.
        /// </param>
        private void QueryTargets(object state)
        {
            var currentthreadId = Thread.CurrentThread.ManagedThreadId;
            // Dequeue returns null on an empty queue, and that null is the signal for this worker
            // to exit.
            var gotoProvider = this.providersQueue.Dequeue();
            while (gotoProvider != null)
            {
                try
                {
                    this.logger.Debug(
                        "Query go to targtes for provider '{0}' in thread '{1}'", gotoProvider.GetType().FullName, currentthreadId);

                    // Providers that report they cannot provide still count as loaded, so the
                    // loading loop can reach the total.
                    if (gotoProvider.CanProvide())
                    {
                        foreach (var gotoTarget in gotoProvider.Provide())
                        {
                            // Returning here skips the increment for this provider, so the count
                            // may stay short; the loading loop then ends through the closed flag.
                            if (this.closed)
                            {
                                return;
                            }

                            if (gotoTarget != null)
                            {
                                this.providedTargetsQueue.Enqueue(new ProviderTargetPair { Provider = gotoProvider, Target = gotoTarget });

                                var dynamicTarget = gotoTarget as IDynamicGotoTarget;
                                if (dynamicTarget != null)
                                {
                                    // Dynamic targets are collected so NotifiyQueryChanges can
                                    // forward every query to them.
                                    lock (this.dynamicTargets)
                                    {
                                        this.dynamicTargets.Add(dynamicTarget);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception from one provider is logged and that provider is counted as
                    // loaded, so one failure neither stops the worker nor blocks completion.
                    this.logger.Error(
                        "Error loadig go to targtes for provider '{0}' in thread '{1}': {2}", gotoProvider.GetType().FullName, currentthreadId, exception);
                    BelneVel.CoreUtil.Logging.DebugLogger.WriteError(exception);
                }

                this.logger.Debug(
                    "Targtes for provider '{0}' in thread '{1}' queried.", gotoProvider.GetType().FullName, currentthreadId);
                // The increment is atomic because three workers update the same counter.
                Interlocked.Increment(ref this.loadedProvidersCount);
                gotoProvider = this.providersQueue.Dequeue();
            }

            this.logger.Debug("No more goto providers for thread {0}", currentthreadId);
        }

        /// <summary>
        /// The on progress.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected virtual void OnProgress(System.ComponentModel.ProgressChangedEventArgs e)
        {
            this.Progress?.Invoke(this, e);
        }

        #region Nested type: ProviderTargetPair

        /// <summary>
        /// Pair off a implementation for IGotoProvider and a target.
        /// </summary>
        private class ProviderTargetPair
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the provider.
            /// </summary>
            public IGotoProvider Provider { get; set; }

            /// <summary>
            /// Gets or sets the target.
            /// </summary>
            public IGotoTarget Target { get; set; }

            #endregion
        }

        #endregion

        #region Nested type: ThreadSafeQueue

        /// <summary>
        /// Thread save queue.
        /// </summary>
        private class ThreadSafeQueue<T>
            where T : class
        {
            #region Fields

            /// <summary>
            /// The lock object.
            /// </summary>
            private readonly object lockObject;

            /// <summary>
            /// The queue.
            /// </summary>
            private readonly Queue<T> queue;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ThreadSafeQueue{T}"/> class.
            /// </summary>
            public ThreadSafeQueue()
            {
                this.lockObject = new object();
                this.queue = new Queue<T>();
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Clear the queue.
            /// </summary>
            public void Clear()
            {
                lock (this.lockObject)
                {
                    this.queue.Clear();
                }
            }

            /// <summary>
            /// Get next element from queue. For empy queue null is returned.
            /// </summary>
            /// <returns>
            /// Returns the first object in the queue or null.
            /// </returns>
            public T Dequeue()
            {
                lock (this.lockObject)
                {
                    // Returning null instead of throwing lets callers use null as the end-of-queue
                    // signal; this is why T is restricted to classes.
                    return this.queue.Count != 0 ? this.queue.Dequeue() : null;
                }
            }

            /// <summary>
            /// Move all object to a list.
            /// </summary>
            /// <returns>
            /// Returns all enqueaued items.
            /// </returns>
            public IList<T> DequeueAll()
            {
                lock (this.lockObject)
                {
                    // Queue and list are swapped under one lock, so a concurrent Enqueue lands
                    // either in this batch or in the next, never lost.
                    var list = new List<T>(this.queue.Count);

                    while (this.queue.Count > 0)
                    {
                        list.Add(this.queue.Dequeue());
                    }
                    return list;
                }
            }

            /// <summary>
            /// Add item to end of queue.
            /// </summary>
            /// <param name="item">
            /// Item to add.
            /// </param>
            public void Enqueue(T item)
            {
                // Null items are dropped because a null from Dequeue already means the queue is
                // empty.
                if (item == null)
                {
                    return;
                }

                lock (this.lockObject)
                {
                    this.queue.Enqueue(item);
                }
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
