/*
 * Coordinates project analyzers: it registers analyzers against named triggers and, when a trigger
 * fires or analysis is switched on, queues a background job that runs the matching analyzers over
 * the loaded cell, its device controllers and their active devices. Each analyzer–target pair runs
 * as an asynchronous delegate call. A counter guarded by workersLock tracks the outstanding calls,
 * and the job blocks until it reaches zero before RunFinished is raised. Results are logged and
 * forwarded to the notification service, and analyzers that keep throwing are removed through the
 * quarantine. Triggers can be suppressed so their names are cached, and EnableTriggers later runs
 * the analyzers for those names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Collections;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis
{
    public class AnalyzerManager : IAnalyzerManager
    {
        private bool analysisEnabled;

        private readonly Stopwatch analyzerRunWatch = new Stopwatch();
        /// <summary>
        /// Guards the suppression state, the run stopwatch and result publishing, because trigger
        /// events, worker callbacks and the background job can touch them from different threads.
        /// </summary>
        private readonly object managerLock = new object();

        private AnalyzerQuarantine quarantine;

        /// <summary>
        /// Maps each registered trigger to the analyzers it should run. AddTrigger creates the
        /// entry together with the Triggers entry, so every trigger in Triggers has a list here,
        /// possibly an empty one.
        /// </summary>
        private readonly Dictionary<IAnalyzerTrigger, List<IProjectAnalyzer>> triggerAnalyzerConnection =
            new Dictionary<IAnalyzerTrigger, List<IProjectAnalyzer>>();

        private readonly BackgroundWorkerQueue workerQueue = new BackgroundWorkerQueue();
        /// <summary>
        /// Guards runningWorkers and also serves as the monitor that worker callbacks pulse and
        /// WaitForNoWorkers waits on.
        /// </summary>
        private readonly object workersLock = new object();

        // ReSharper disable once RedundantDefaultMemberInitializer
        private int runningWorkers = 0;

        // ReSharper disable once RedundantDefaultMemberInitializer
        private bool suppressTriggers = false;
        /// <summary>
        /// Holds the names of triggers that fired while suppressed. It is created by
        /// SuppressTriggers and set back to null by EnableTriggers.
        /// </summary>
        private List<string> suppressedTriggers;

        public AnalyzerManager([NotNull] IAnalyzerLogger logger,
             [NotNull] INotificationService notificationService,
            IAtomsServices atomsServices)
        {
            if (logger == null) { throw new ArgumentNullException("logger"); }
            if (notificationService == null) { throw new ArgumentNullException("notificationService"); }

            // Analyzer runs longer than this many seconds are logged as warnings instead of debug
            // lines. Subclasses can change it through the protected setter.
            MaximumSecondsForAnalyserWarning = 1;

            Logger = logger;
            NotificationService = notificationService;
            AtomsServices = atomsServices;

            Analyzers = new List<IProjectAnalyzer>();
            Triggers = new Dictionary<string, IAnalyzerTrigger>();
        }

        public event EventHandler RunFinished;
        public event EventHandler RunStarted;

        /// <summary>
        /// The analyzer is tested against the cell, device-controller and active-device interfaces
        /// in that order. The first match wires it to its triggers and stores it, so an analyzer
        /// that implements several of these is registered once. Any other analyzer type throws.
        /// </summary>
        public void AddAnalyzer(IProjectAnalyzer analyzer)
        {
            var cellAnalyzer = analyzer as IProjectAnalyzer<ICell>;
            if (cellAnalyzer != null)
            {
                AddAnalyzerToTriggers(analyzer);
                Analyzers.Add(cellAnalyzer);
                return;
            }

            var DCAnalyzer = analyzer as IProjectAnalyzer<IDeviceController>;
            if (DCAnalyzer != null)
            {
                AddAnalyzerToTriggers(analyzer);
                Analyzers.Add(DCAnalyzer);
                return;
            }
            var activeDeviceAnalyzer = analyzer as IProjectAnalyzer<IActiveDevice>;
            if (activeDeviceAnalyzer != null)
            {
                AddAnalyzerToTriggers(analyzer);
                Analyzers.Add(activeDeviceAnalyzer);
                return;
            }

            throw new InvalidOperationException(string.Format("Invalid analyzer of type {0}", analyzer.GetType()));
        }

        /// <summary>
        /// A trigger is rejected with a logged error, not an exception, if its name or the instance
        /// itself is already known. It is subscribed only while analysis is enabled; otherwise the
        /// AnalysisEnabled setter subscribes it later. Triggers must be added before any analyzer
        /// that names them.
        /// </summary>
        public void AddTrigger(IAnalyzerTrigger trigger)
        {
            string name = trigger.Name;
            if (Triggers.ContainsKey(name) || triggerAnalyzerConnection.ContainsKey(trigger))
            {
                Logger.Error("A trigger with the name {0} was already added to the manager", name);
                return;
            }

            Triggers.Add(trigger.Name, trigger);
            triggerAnalyzerConnection.Add(trigger, new List<IProjectAnalyzer>());
            if (AnalysisEnabled)
            {
                trigger.Changed += OnTriggerChanged;
            }
        }

        /// <summary>
        /// Walks the folder tree depth-first and starts one worker per matching analyzer and
        /// target, skipping out-of-date device controllers. Every level, the recursive ones
        /// included, waits on the shared counter, so it returns only when all outstanding workers
        /// have finished. Indent and Unindent nest the log output per folder level.
        /// </summary>
        public void RunAnalyzers(IFolder catalog, IList<IProjectAnalyzer> analyzersToRun)
        {
            Indent();

            foreach (IObject theObject in catalog.Children)
            {
                var folder = theObject as IFolder;
                if (folder != null)
                {
                    RunAnalyzers(folder, analyzersToRun);
                }

                var deviceController = theObject as IDeviceController;
                if (deviceController != null && !deviceController.IsOutOfDate)
                {
                    foreach (IProjectAnalyzer<IDeviceController> deviceControllerAnalyzer in
                        analyzersToRun.OfType<IProjectAnalyzer<IDeviceController>>())
                    {
                        RunInWorkerThread(deviceControllerAnalyzer, deviceController);
                    }
                }

                var activeDevice = theObject as IActiveDevice;
                if (activeDevice != null)
                {
                    foreach (IProjectAnalyzer<IActiveDevice> activeDeviceAnalyzer in analyzersToRun.OfType<IProjectAnalyzer<IActiveDevice>>()
                        )
                    {
                        RunInWorkerThread(activeDeviceAnalyzer, activeDevice);
                    }
                }
            }

            WaitForNoWorkers();
            Logger.Unindent();
        }

        /// <summary>
        /// Clears earlier notifications for each analyzer's name, then starts one worker per
        /// analyzer and target. For example, two device-controller analyzers and three controllers,
        /// one of them out of date, start four workers. The method blocks until every worker has
        /// reported back.
        /// </summary>
        public void RunAnalyzers(ICell theCell, IList<IProjectAnalyzer> analyzersToRun)
        {
            Indent();

            foreach (IProjectAnalyzer projectAnalyzer in analyzersToRun)
            {
                NotificationService.ClearNotifications(projectAnalyzer.Name);
            }

            foreach (IProjectAnalyzer<ICell> cellAnalyzer in analyzersToRun.OfType<IProjectAnalyzer<ICell>>())
            {
                RunInWorkerThread(cellAnalyzer, theCell);
            }

            foreach (IProjectAnalyzer<IDeviceController> deviceControllerAnalyzer in analyzersToRun.OfType<IProjectAnalyzer<IDeviceController>>())
            {
                foreach (IDeviceController deviceController in theCell.DeviceControllers)
                {
                    if (deviceController.IsOutOfDate) { continue; }

                    RunInWorkerThread(deviceControllerAnalyzer, deviceController);
                }
            }

            // Active devices are gathered from every controller of the cell; this loop does not
            // check IsOutOfDate.
            foreach (IProjectAnalyzer<IActiveDevice> activDeviceAnalyzer in
                analyzersToRun.OfType<IProjectAnalyzer<IActiveDevice>>())
            {
                foreach (IDeviceController deviceController in theCell.DeviceControllers)
                {
                    foreach (IActiveDevice activeDevice in deviceController.ActiveDevices)
                    {
                        RunInWorkerThread(activDeviceAnalyzer, activeDevice);
                    }
                }
            }

            WaitForNoWorkers();
            Logger.Unindent();
        }

        #region Properties

        public bool AnalysisEnabled
        {
            get { return analysisEnabled; }
            set
            {
                // Returning early when the value is unchanged keeps each trigger from being
                // subscribed twice to OnTriggerChanged.
                if (value == analysisEnabled)
                {
                    return;
                }

                analysisEnabled = value;

                if (analysisEnabled)
                {
                    foreach (IAnalyzerTrigger trigger in Triggers.Values)
                    {
                        trigger.Changed += OnTriggerChanged;
                    }

                    // Enabling analysis also runs every registered analyzer once, straight away.
                    RunAnalysersForTrigger(Analyzers);
                }
                else
                {
                    foreach (IAnalyzerTrigger trigger in Triggers.Values)
                    {
                        trigger.Changed -= OnTriggerChanged;
                    }
                }
            }
        }

        public IList<IProjectAnalyzer> Analyzers { get; set; }
        public IAtomsServices AtomsServices { get; private set; }
        public CultureInfo Culture { get; set; }
        public IAnalyzerLogger Logger { get; private set; }
        public INotificationService NotificationService { get; private set; }
        public Dictionary<string, IAnalyzerTrigger> Triggers { get; set; }

        protected double MaximumSecondsForAnalyserWarning { get; set; }

        protected AnalyzerQuarantine Quarantine
        {
            // The quarantine is created lazily on first use, so it starts empty.
            get { return quarantine ?? (quarantine = new AnalyzerQuarantine()); }
        }

        #endregion

        #region IAnalyzerManager members

        public void EnableTriggers()
        {
            Logger.Info("All triggers are enabled again");

            List<IProjectAnalyzer> analyzerToRun;

            // Clearing the flag and reading the cached names under the same lock as
            // SuppressTriggers keeps the two from interleaving. The analyzers are run after the
            // lock is released.
            lock (managerLock)
            {
                suppressTriggers = false;
                analyzerToRun = new List<IProjectAnalyzer>();
                foreach (string trigger in suppressedTriggers)
                {
                    List<IProjectAnalyzer> analysers = triggerAnalyzerConnection[Triggers[trigger]];
                    analyzerToRun.AddRange(analysers);
                }

                suppressedTriggers.Clear();
                suppressedTriggers = null;
            }

            Logger.Info("Running analysers for the missed triggers");
            RunAnalysersForTrigger(analyzerToRun);
        }

        /// <summary>
        /// Names are collected first and removed afterwards, because removing from Triggers while
        /// enumerating Triggers.Values would throw InvalidOperationException. A trigger counts as
        /// unused when its analyzer list is empty.
        /// </summary>
        public void RemoveUnusedTriggers()
        {
            var triggerNamesToRemove = new List<string>();
            foreach (var trigger in Triggers.Values)
            {
                if (triggerAnalyzerConnection[trigger].Count == 0)
                {
                    triggerNamesToRemove.Add(trigger.Name);
                }
            }

            foreach (string triggerName in triggerNamesToRemove)
            {
                RemoveTrigger(Triggers[triggerName]);
            }
        }

        /// <summary>
        /// Creates a fresh cache before setting the flag, so OnTriggerChanged never sees the flag
        /// set without a list to add to.
        /// </summary>
        public void SuppressTriggers()
        {
            lock (managerLock)
            {
                suppressedTriggers = new List<string>();
                suppressTriggers = true;
            }
            Logger.Info("All triggers were disabled and the events will be cached");
        }

        #endregion

        #region private methods 

        /// <summary>
        /// Splits the analyzer's Triggers string into names and adds the analyzer once to each
        /// registered trigger's list. A name that is not registered is logged as an error and
        /// skipped.
        /// </summary>
        private void AddAnalyzerToTriggers(IProjectAnalyzer analyzer)
        {
            IEnumerable<string> theTrigger = analyzer.Triggers.ToSeperatedElements();
            if (theTrigger == null)
            {
                Logger.Warning("No trigger defined for {0} ", analyzer.Name);
                return;
            }
            foreach (string trigger in theTrigger)
            {
                if (Triggers.ContainsKey(trigger) && triggerAnalyzerConnection.ContainsKey(Triggers[trigger]))
                {
                    List<IProjectAnalyzer> analyzers = triggerAnalyzerConnection[Triggers[trigger]];
                    if (!analyzers.Contains(analyzer))
                    {
                        analyzers.Add(analyzer);
                    }
                }
                else
                {
                    Logger.Error("A trigger with the name {0} was not found", trigger);
                }
            }
        }

        /// <summary>
        /// A null result is skipped. A ResultType other than Info, Warning or Error throws before
        /// anything reaches the notification service.
        /// </summary>
        private void AddResult(AnalyzerResult result)
        {
            if (result == null) { return; }
            string analyzerName = result.Source.Name;
            string message = result.Message;

            switch (result.ResultType)
            {
                case ResultType.Info:
                    Logger.Info("{0} [{1}]", message, analyzerName);
                    break;

                case ResultType.Warning:
                    Logger.Warning("{0} [{1}]", message, analyzerName);
                    break;

                case ResultType.Error:
                    Logger.Error("{0} [{1}]", message, analyzerName);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            NotificationService.AddNotification(result);
        }

        private void AddResults(IList<AnalyzerResult> results)
        {
            // An empty list returns without taking the lock. Otherwise the lock keeps the log
            // lines and notifications from concurrent worker callbacks from interleaving.
            if (!results.Any()) { return; }

            lock (managerLock)
            {
                foreach (AnalyzerResult result in results)
                {
                    AddResult(result);
                }
            }
        }

        private void Indent()
        {
            Logger.Indent();
        }

        /// <summary>
        /// Runs on the worker thread and applies the configured Culture there, so the analyzer's
        /// messages use it. A null Culture leaves the thread's culture as it is. For iterator-based
        /// analyzers, such as those in this document, the body runs only when the returned sequence
        /// is enumerated, in OnAnalyzerFinished.
        /// </summary>
        private IEnumerable<AnalyzerResult> InvocationWrapper<T>(IProjectAnalyzer<T> analyzer, T target)
            where T : INamedDomainObject
        {
            if (Culture != null)
            {
                Thread.CurrentThread.CurrentCulture = Culture;
                Thread.CurrentThread.CurrentUICulture = Culture;
            }

            return analyzer.Analyze(target);
        }

        /// <summary>
        /// Completion callback of the background job. On success it stops the overall run
        /// stopwatch, logs the seconds, for example 2500 ms as 2.5, resets the stopwatch for the
        /// next run and raises RunFinished. On error it only logs the message.
        /// </summary>
        private void OnAnalyserJobFinished(object result, Exception error)
        {
            if (error != null)
            {
                Logger.Error("Error on analyzer run : {0}", error.Message);
                return;
            }
            lock (managerLock)
            {
                analyzerRunWatch.Stop();
                TimeSpan elapsed = analyzerRunWatch.Elapsed;
                Logger.Info("AnalyzerRun took : {0} seconds", elapsed.TotalMilliseconds / 1000);
                analyzerRunWatch.Reset();
            }
            RaiseRunFinished();
        }

        /// <summary>
        /// Worker completion callback. EndInvoke returns the analyzer's sequence or rethrows what
        /// the analyzer threw, and ToList forces lazy analyzers to run here.
        /// </summary>
        private void OnAnalyzerFinished<T>(IAsyncResult ar) where T : INamedDomainObject
        {
            var asyncResult = ar.AsyncState as AsyncArgs<T>;
            if (asyncResult != null)
            {
                try
                {
                    List<AnalyzerResult> results = asyncResult.Caller.EndInvoke(ar).ToList();
                    CheckForValidResults(asyncResult.Analyzer, results);

                    // The per-call stopwatch has been running since RunInWorkerThread, so its time
                    // includes waiting for a thread. It is then reset and reused to time
                    // AddResults alone. At the default threshold, 1.5 seconds is over 1 and gets a
                    // warning line.
                    Stopwatch watch = asyncResult.Stopwatch;
                    watch.Stop();
                    double analyzerTimeToRun = watch.ElapsedMilliseconds / 1000f;
                    watch.Reset();
                    watch.Start();
                    AddResults(results);

                    watch.Stop();

                    if (analyzerTimeToRun > MaximumSecondsForAnalyserWarning)
                    {
                        Logger.Warning(
                            "{0} for '{1}' finished but it took more than the configured {2} seconds. (ThreadId: {3} , Needed time: {4}s , Result adding time {5})",
                            asyncResult.Analyzer.Name, asyncResult.Target.DefaultName(), MaximumSecondsForAnalyserWarning,
                            Thread.CurrentThread.ManagedThreadId, analyzerTimeToRun, watch.ElapsedMilliseconds / 1000f);
                    }
                    else
                    {
                        Logger.Debug("{0} for '{1}' finished. (ThreadId: {2} , Needed time: {3}s , Result adding time {4})",
                            asyncResult.Analyzer.Name, asyncResult.Target.DefaultName(),
                            Thread.CurrentThread.ManagedThreadId, analyzerTimeToRun, watch.ElapsedMilliseconds / 1000f);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);

                    string theName = asyncResult.Analyzer.Name;
                    Type exception = ex.GetType();
                    // The quarantine decides from the analyzer name and the exception type whether
                    // the analyzer has failed often enough. If so, it is removed from all triggers
                    // and from Analyzers.
                    if (Quarantine.CheckIfQuarantineNeeded(theName, exception))
                    {
                        Logger.Warning("Moving '{0}' to quarantine as it caused an {1} several times.", theName,
                            exception);
                        RemoveAnalyzer(asyncResult.Analyzer);
                    }
                }
                finally
                {
                    // The decrement and pulse run whatever the outcome; without them
                    // WaitForNoWorkers would block forever.
                    lock (workersLock)
                    {
                        runningWorkers--;
                        Monitor.Pulse(workersLock);
                    }
                }
            }
            else
            {
                // Even with an unexpected AsyncState, the counter is decremented so the waiting
                // job can finish.
                lock (workersLock)
                {
                    Logger.Error("Worker thread returned wrong arguments !");
                    runningWorkers--;
                    Monitor.Pulse(workersLock);
                }
            }
        }

        /// <summary>
        /// Only logs null entries; they still go on to AddResults, where AddResult skips them.
        /// </summary>
        private void CheckForValidResults(IProjectAnalyzer analyzer, IList<AnalyzerResult> results)
        {
            if (results.Any(x => x == null))
            {
                string warningMessage = "The analyser " + analyzer?.Name + " returned a null as result.";
                Logger.Error(warningMessage);
            }
        }

        /// <summary>
        /// While suppressed, each trigger name is cached once and nothing runs. Otherwise, names
        /// not in Triggers are ignored and the trigger's analyzers are queued.
        /// </summary>
        private void OnTriggerChanged(object sender, TriggerEventArgs e)
        {
            if (suppressTriggers)
            {
                // trigger is added only if not yet contained
                if (!suppressedTriggers.Contains(e.TriggerName))
                {
                    Logger.Debug("Trigger {0} raised but the event is cached", e.TriggerName);
                    suppressedTriggers.Add(e.TriggerName);
                }
                return;
            }
            Logger.Debug("Trigger {0} raised change.", e.TriggerName);

            if (!Triggers.ContainsKey(e.TriggerName))
            {
                return;
            }
            List<IProjectAnalyzer> analyzersForTrigger = triggerAnalyzerConnection[Triggers[e.TriggerName]];

            RunAnalysersForTrigger(analyzersForTrigger);
        }

        private void RaiseRunFinished()
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler handler = RunFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseRunStarted()
        {
            EventHandler handler = RunStarted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// After the analyzer is dropped from every trigger list, any trigger left without
        /// analyzers is unsubscribed and removed.
        /// </summary>
        private void RemoveAnalyzer(IProjectAnalyzer analyzer)
        {
            foreach (var analyzerList in triggerAnalyzerConnection.Values)
            {
                if (analyzerList.Contains(analyzer))
                {
                    analyzerList.Remove(analyzer);
                }
            }

            Analyzers.Remove(analyzer);
            RemoveUnusedTriggers();
        }

        private void RemoveTrigger(IAnalyzerTrigger trigger)
        {
            // Unsubscribes before the trigger leaves the maps, so a later Changed event from it no
            // longer reaches this manager.
            trigger.Changed -= OnTriggerChanged;
            triggerAnalyzerConnection.Remove(trigger);
            Triggers.Remove(trigger.Name);
        }

        /// <summary>
        /// Does nothing until a cell is loaded. The analyzers are copied into a list, so later
        /// changes to a trigger's list do not affect the queued job. The run stopwatch starts
        /// before RunStarted is raised and the job is queued.
        /// </summary>
        private void RunAnalysersForTrigger(IEnumerable<IProjectAnalyzer> analyzers)
        {
            // only if a project is already loaded
            if (AtomsServices.TheCell == null) { return; }

            IList<IProjectAnalyzer> analyzerList;
            lock (managerLock)
            {
                analyzerList = analyzers.ToList();
                analyzerRunWatch.Start();
            }
            RaiseRunStarted();

            workerQueue.RunAsync(RunAnalyzersJob, new AnalyzerJob(AtomsServices.TheCell, analyzerList),
                OnAnalyserJobFinished);
        }

        private AnalyzerJob RunAnalyzersJob(AnalyzerJob analyzerJob)
        {
            RunAnalyzers(analyzerJob.Cell, analyzerJob.Analyzers);
            return analyzerJob;
        }

        /// <summary>
        /// The counter is incremented before BeginInvoke, so the callback's decrement can never
        /// come first and let WaitForNoWorkers return while this worker is still pending.
        /// </summary>
        private void RunInWorkerThread<T>(IProjectAnalyzer<T> analyzer, T target) where T : INamedDomainObject
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            Func<IProjectAnalyzer<T>, T, IEnumerable<AnalyzerResult>> caller = InvocationWrapper;
            Logger.Info("Running {0} for {1}...", analyzer.Name, target.DefaultName());

            lock (workersLock)
            {
                runningWorkers++;
            }

            caller.BeginInvoke(analyzer, target, OnAnalyzerFinished<T>, new AsyncArgs<T>(caller, analyzer, target, stopwatch));
        }

        /// <summary>
        /// Monitor.Wait releases workersLock so callbacks can decrement and pulse. The loop checks
        /// the count again after each wake-up, because one pulse comes from each finishing worker.
        /// </summary>
        private void WaitForNoWorkers()
        {
            lock (workersLock)
            {
                while (runningWorkers > 0)
                {
                    Monitor.Wait(workersLock);
                }
            }
        }

        #endregion

        #region nested types

        /// <summary>
        /// Passed as the async state, it carries the delegate needed for EndInvoke, the analyzer
        /// for log lines and quarantine, the target for log lines, and the stopwatch started at
        /// launch.
        /// </summary>
        private class AsyncArgs<T> where T : INamedDomainObject
        {
            public AsyncArgs(Func<IProjectAnalyzer<T>, T, IEnumerable<AnalyzerResult>> caller, IProjectAnalyzer<T> analyzer, T target,
                Stopwatch stopwatch)
            {
                Caller = caller;
                Analyzer = analyzer;
                Target = target;
                Stopwatch = stopwatch;
            }

            public IProjectAnalyzer<T> Analyzer { get; private set; }
            public Func<IProjectAnalyzer<T>, T, IEnumerable<AnalyzerResult>> Caller { get; private set; }
            public Stopwatch Stopwatch { get; private set; }
            public T Target { get; private set; }
        }

        #endregion
    }
}
