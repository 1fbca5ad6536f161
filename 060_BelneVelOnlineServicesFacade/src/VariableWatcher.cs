/*
 * Polls a robot's variables through a data access facade and raises an event with the ones whose
 * values changed. A dictionary maps each watched identifier to its last known value, and one lock
 * guards it against the timer thread. Start creates the facade and a System.Timers.Timer; each
 * tick, a manual Refresh or the initial asynchronous read runs Read. Read pauses the timer, reads
 * all keys, stores and reports changes, then restarts the timer so one full cycle still lasts
 * about UpdateInterval. When the watch list is empty the watcher stops itself, and the next
 * AddVariable restarts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using Timer = System.Timers.Timer;

namespace BelneVel.OnlineServicesFacade
{
    public class VariablesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The list holds only the values that differ from the previous read, not every watched
        /// variable.
        /// </summary>
        public VariablesChangedEventArgs(IList<DataValue> changedVariables)
        {
            ChangedVariables = changedVariables;
        }


        public IList<DataValue> ChangedVariables { get; private set;}
    }

    public class VariableWatcher : IVariableWatcher
    {
        /// <summary>
        /// Builds a fresh data access facade for the device; it is used on Start, on Refresh with
        /// no facade, and on recovery from a faulted one.
        /// </summary>
        private readonly Func<DeviceInfo, IDataAccessFacade> createDataAccessFactory;
        private IDataAccessFacade dataAccessFacade;
        /// <summary>
        /// True only when the watcher stopped itself for lack of variables, which lets AddVariable
        /// restart it; an explicit Stop clears it.
        /// </summary>
        private bool stoppedAutomatically;
        private IOutputWindow traceLogger;
        private Timer updateTimer;
        private readonly object identifiersLock = new object();

        #region Constructors

        /// <summary>
        /// All constructors end in the last one, with a 500 ms interval and a DataAccessFacade
        /// factory by default.
        /// </summary>
        public VariableWatcher(DeviceInfo deviceInfo)
            : this(deviceInfo, (ICredentialProvider)null)
        { }


        public VariableWatcher(DeviceInfo deviceInfo, ICredentialProvider credentialProvider)
            : this(deviceInfo, 500.0, credentialProvider)
        { }


        public VariableWatcher(DeviceInfo deviceInfo, Func<DeviceInfo, IDataAccessFacade> createDataAccessFactory)
            : this(deviceInfo, 500.0, createDataAccessFactory)
        { }


        public VariableWatcher(DeviceInfo deviceInfo, double updateInterval, ICredentialProvider credentialProvider)
            : this(deviceInfo, updateInterval, di => new DataAccessFacade(di, credentialProvider))
        { }


        public VariableWatcher(DeviceInfo deviceInfo, double updateInterval, Func<DeviceInfo, IDataAccessFacade> createDataAccessFactory)
        {
            this.createDataAccessFactory = createDataAccessFactory;
            DeviceInfo = deviceInfo;
            UpdateInterval = updateInterval;
            Identifiers = new Dictionary<DataIdentifier, DataValue>();
        }

        #endregion


        /// <summary>
        /// Triggers if one or more of the watched variables have changed.
        /// </summary>
        public event EventHandler<VariablesChangedEventArgs> VariablesChanged;


        /// <summary>
        /// The identifiers of the watched Variables.
        /// </summary>
        public ICollection<DataIdentifier> Variables { get { return Identifiers.Keys; } }


        /// <summary>
        /// Adds a variable to watch for value changes.
        /// </summary>
        /// <param name="dataIdentifier">The DataIdentifier of the variable to watch.</param>
        public void AddVariable(DataIdentifier dataIdentifier)
        {
            lock (identifiersLock)
            {
                if (Identifiers.ContainsKey(dataIdentifier))
                    return;

                // A new identifier starts with a null value until a read stores a value for it.
                Identifiers.Add(dataIdentifier, null);
            }
            TraceLogger.Debug("[VariableWatcher] Added {0} ({1})", dataIdentifier.Name, dataIdentifier.Path);

            // if the watcher was automatically stopped restart it:
            if (stoppedAutomatically)
            {
                TraceLogger.Info("[VariableWatcher] Automatic restart of the watcher.");
                // Start runs outside the lock and builds a new facade and timer, because the
                // automatic stop disposed both.
                Start();
            }
        }


        /// <summary>
        /// Determines whether the specified data identifier is watched.
        /// </summary>
        /// <param name="dataIdentifier">The data identifier.</param>
        /// <returns>True if the given Identifier is watched, otherwise false.</returns>
        public bool Contains(DataIdentifier dataIdentifier)
        {
            lock (identifiersLock)
                return Identifiers.ContainsKey(dataIdentifier);
        }


        /// <summary>
        /// Returns the DataValue of the given Identifier.
        /// </summary>
        /// <param name="identifier">The identifier you want to get the value of.</param>
        /// <returns>DataValue with the given identifier</returns>
        public DataValue GetVariable(DataIdentifier identifier)
        {
            // An identifier that is not watched makes the dictionary indexer throw
            // KeyNotFoundException; TryGetVariable is the non-throwing form.
            lock (identifiersLock)
                return Identifiers[identifier];
        }


        /// <summary>
        /// Gets the variable. Returns false if not watched.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="value">The associated value.</param>
        /// <returns></returns>
        public bool TryGetVariable(DataIdentifier identifier, out DataValue value)
        {
            lock (identifiersLock)
                return Identifiers.TryGetValue(identifier, out value);
        }


        /// <summary>
        /// Removes the specified identifier from the watch list.
        /// </summary>
        /// <param name="dataIdentifier">The data identifier.</param>
        public void RemoveVariable(DataIdentifier dataIdentifier)
        {
            lock (identifiersLock)
            {
                // Removing an identifier that is not watched is a silent no-op without a log
                // entry.
                if (!Identifiers.Remove(dataIdentifier))
                    return;
            }

            TraceLogger.Debug("[VariableWatcher] Removed {0} ({1})", dataIdentifier.Name, dataIdentifier.Path);
        }


        /// <summary>
        /// Starts using the given DataAccessFacade.
        /// </summary>
        public void Start()
        {
            stoppedAutomatically = false;
            dataAccessFacade = createDataAccessFactory(DeviceInfo);
            // The timer fires repeatedly every UpdateInterval ms, but Read stops it on entry and
            // sets each next interval itself.
            updateTimer = new Timer(UpdateInterval);
            updateTimer.Elapsed += OnUpdateTimerElapsed;
            updateTimer.Start();

            // also read the variables at the start (to have values within watcher)
            Action a = Read;
            // One read runs right away off the calling thread, so values arrive before the first
            // tick and Start returns at once.
            a.BeginInvoke(OnRead, a);
        }


        /// <summary>
        /// Stops using the given DataAccessFacade.
        /// </summary>
        public void Stop()
        {
            Stop(false);
        }


        /// <summary>
        /// Can be used to manually refresh the values manually: this is helpful, if we already want to access the data
        /// for computation, before the timer has elapsed. The timer will be reset, therefore, this ensures that we won't
        /// have a call freq > as specified in <see cref="Start"/> method.
        /// </summary>
        /// <exception cref="System.Exception"/>
        public void Refresh()
        {
            if (dataAccessFacade == null)
                dataAccessFacade = createDataAccessFactory(DeviceInfo);
            Read();
        }


        /// <summary>
        /// The devide info of the device to be watched.
        /// </summary>
        public DeviceInfo DeviceInfo { get; private set; }


        /// <summary>
        /// A dictionary of the data identifiers we're watching and their latest value.
        /// </summary>
        public Dictionary<DataIdentifier, DataValue> Identifiers { get; set; }


        /// <summary>
        /// Update interval used in milliseconds. Default value is 500 ms. 
        /// </summary>
        public double UpdateInterval { get; set; }


        /// <summary>
        /// A tracer for output to a DebugWindow.
        /// </summary>
        private IOutputWindow TraceLogger
        {
            get
            {
                // The output window is fetched once, on first use, and cached.
                return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.OnlineServiceFacade"));
            }
        }

        
        protected virtual void RaiseVariablesChanged(VariablesChangedEventArgs e)
        {
            // The handler is copied to a local so a concurrent unsubscribe between the check and
            // the call cannot cause a null invocation.
            var handler = VariablesChanged;
            if (handler != null) handler(this, e);
        }

        private bool CheckForAutostop()
        {
            lock (identifiersLock)
            {
                if (Identifiers.Count != 0)
                    return false;
            }

            // Stopping disposes the timer and facade, so an empty list costs no further polling.
            Stop(true);
            TraceLogger.Info("[VariableWatcher] Stopped watcher due to no data identifiers");

            return true;
        }


        private List<DataValue> CheckForChanges(IEnumerable<DataValue> results)
        {
            var changedResults = new List<DataValue>();

            foreach (var result in results)
            {
                lock (identifiersLock)
                {
                    DataValue value;
                    // A result whose identifier was removed during the read is skipped, so a
                    // removed variable is never added back.
                    var hadValue = Identifiers.TryGetValue(result.Identifier, out value);

                    // Unchanged values are neither reported nor stored; a changed one replaces the
                    // stored value, so the next read compares against it.
                    if (!hadValue || DataValueComparer.AreEqual(result, value))
                        continue;

                    changedResults.Add(result);
                    Identifiers[result.Identifier] = result;
                }
            }

            if (changedResults.Count > 0)
                TraceLogger.Debug("[VariableWatcher] {0} changed variables detected.", changedResults.Count);

            return changedResults;
        }


        private void OnRead(IAsyncResult ar)
        {}

        private void OnUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Read();
        }

        private void Read()
        {
            // The timer is paused for the whole read so ticks cannot overlap; wasEnabled records
            // whether polling was active, so a Refresh while stopped does not start the timer.
            var wasEnabled = updateTimer != null && updateTimer.Enabled;
            if (updateTimer != null)
                updateTimer.Stop();

            DateTime start = DateTime.Now;

            try
            {
                // An empty watch list stops the watcher here and skips the read and the timer
                // restart.
                if (CheckForAutostop())
                    return;

                DataIdentifier[] keys;
                lock (identifiersLock)
                    keys = Identifiers.Keys.ToArray();
                var results = dataAccessFacade.Read(keys);
                var changedResults = CheckForChanges(results);

                var timeNeeded = DateTime.Now - start;
                // The timer restarts before subscribers are notified, so slow handlers do not
                // delay the next poll.
                if (wasEnabled)
                    RestartTimer(timeNeeded.TotalMilliseconds);
                
                if(changedResults.Count > 0)
                    RaiseVariablesChanged(new VariablesChangedEventArgs(changedResults));
            }
            catch (OnlineServiceFaultException ofe)
            {
                // A null facade means Stop ran during the read, so the fault is ignored and the
                // timer stays stopped.
                if(dataAccessFacade!=null)
                {
                    TraceLogger.Error(ofe.Message);
                    TryToRecover();
                    // Recovery may already have started the timer; it is restarted here only if
                    // polling was active and nothing restarted it.
                    if (wasEnabled && !updateTimer.Enabled)
                        RestartTimer((DateTime.Now - start).TotalMilliseconds);
                }
            }
            catch (Exception e)
            {
                TraceLogger.Error(e.Message);
                // Other errors are logged, and polling continues only if it was active and the
                // watcher was not stopped meanwhile.
                if (wasEnabled && dataAccessFacade != null)
                    RestartTimer((DateTime.Now - start).TotalMilliseconds);
            }
        }


        private void RestartTimer(double updateTook)
        {
            // The time the read took is subtracted so cycles stay near UpdateInterval: with 500 ms
            // and a 120 ms read the next tick comes in 380 ms; a 600 ms read gives -100, which
            // becomes 1 ms.
            var interval = UpdateInterval - updateTook;

            if (interval <= 0.0)
                interval = 1.0;
            updateTimer.Interval = interval;
            updateTimer.Start();
        }


        private void Stop(bool wasStoppedAutomatically)
        {
            // The flag is set first so AddVariable knows whether this stop allows an automatic
            // restart.
            stoppedAutomatically = wasStoppedAutomatically;
            if (updateTimer != null)
            {
                // The handler is detached before disposal so a tick already queued does not run
                // Read on the stopped watcher.
                updateTimer.Elapsed -= OnUpdateTimerElapsed;
                updateTimer.Stop();
                updateTimer.Dispose();
            }

            if(dataAccessFacade != null)
            {
                dataAccessFacade.Dispose();
                // Clearing the reference lets Refresh and the fault handling in Read tell that the
                // watcher was stopped.
                dataAccessFacade = null;
            }
        }

        private void TryToRecover()
        {
            if (dataAccessFacade == null)
                return;
            
            // faulted proxy --> recreate proxy and restart
            if (dataAccessFacade.IsFaulted)
            {
                dataAccessFacade = createDataAccessFactory(DeviceInfo);
                // The timer restarts with its last interval so polling resumes on the new facade.
                updateTimer.Start();
            }
        }
    }
}
