/*
 * Creates and keeps named lock states on request and offers bulk operations over them. The
 * multiple-state methods take their names as one string split on '|', with each part trimmed, so
 * "A | B" handles A and then B. Initialize must run for the framework's Terminated event to be
 * watched. At termination, any locks still held are logged as a warning and cleared without
 * notifying listeners.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Syritia.Components;
using Syritia.Components.Design;

using BelneVel.Common.Attributes;
using BelneVel.Common.Tracing;


namespace BelneVel.Common.ApplicationServices.LockState.Implementation
{

    [SyritiaComponentService(typeof(ILockStateProvider))]
    public class LockStateProviderImpl : SyritiaComponent, ILockStateProvider
    {

        /// <summary>
        /// Exposed to LockStateImpl through the internal Trace property, so each state logs its
        /// transitions here.
        /// </summary>
        private PrettyTraceSource trace =
            TraceSourceFactory.GetSource(PredefinedTraceSource.UserAuthorization);


        private Dictionary<string, LockStateImpl> lockStates =
            new Dictionary<string, LockStateImpl>();



        public LockStateProviderImpl()
        {
        }


        public override void Initialize()
        {
            base.Initialize();

            ComponentFramework.Terminated += ComponentFramework_Terminated;
        }


        public IEnumerable<ILockState> KnownLockStates
        {
            get
            {
                foreach (LockStateImpl lockState in lockStates.Values) {
                    yield return lockState;
                }
            }
        }


        public bool IsLockStateKnown(string name)
        {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException(nameof(name));
            }
            return lockStates.ContainsKey(name);
        }


        /// <summary>
        /// A known name returns the existing state; an unknown name is added only when
        /// createIfUnknown is true, otherwise the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public ILockState GetLockState(string name, bool createIfUnknown)
        {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException(nameof(name));
            }

            if (!lockStates.ContainsKey(name) & createIfUnknown) {
                lockStates[name] = new LockStateImpl(this, name);
            }

            return lockStates[name];
        }


        /// <summary>
        /// Scans every state and returns true as soon as one has a positive lock count.
        /// </summary>
        public bool IsAnyLocked
        {
            get
            {
                foreach (LockStateImpl state in lockStates.Values) {
                    if (state.IsLocked) {
                        return true;
                    }
                }

                return false;
            }
        }


        public void LockMultipleStates(string names, bool createIfUnknown)
        {
            ProcessMultipleStates(names, doLock: true, createIfUnknown);
        }


        /// <summary>
        /// Never creates states, so an unknown name throws after the names before it have already
        /// been unlocked.
        /// </summary>
        public void UnlockMultipleStates(string names)
        {
            ProcessMultipleStates(names, doLock: false, false);
        }

        /// <summary>
        /// Resets each known state to zero locks, however many nested Lock calls it holds.
        /// </summary>
        public void ForceUnlockAll(bool notify)
        {
            foreach (LockStateImpl state in lockStates.Values) {
                state.ForceUnlock(notify);
            }
        }



        #region Event handlers

        private void ComponentFramework_Terminated(object sender, EventArgs e)
        {
            // Builds a '|'-separated list of the names still locked, e.g. "OpenMenu|Edit", in the
            // same format the multiple-state methods accept.
            if (IsAnyLocked)
            {
                StringBuilder sb = new StringBuilder();
                bool first = true;
                foreach (LockStateImpl state in lockStates.Values)
                {
                    if (state.IsLocked)
                    {
                        if (!first) {
                            sb.Append('|');
                        }

                        sb.Append(state.Name);
                        first = false;
                    }
                }

                trace.WriteLine(
                    TraceEventType.Warning,
                    "LockStateProvider has locks when terminated: \"{0}\"",
                    sb.ToString());

                // With notify false, listeners get no LockStateChanged during shutdown, though
                // each release is still traced.
                ForceUnlockAll(notify: false);
            }
        }

        #endregion

        internal PrettyTraceSource Trace
        {
            get { return trace; }
        }


        #region Helper methods

        private void ProcessMultipleStates(string names, bool doLock, bool createIfUnknown) 
        {
            // The whole string is validated before any state is touched, so a bad segment leaves
            // every lock unchanged.
            string[] nameList = SplitNames(names);

            foreach (string name in nameList)
            {
                ILockState state = GetLockState(name, createIfUnknown);
                if (doLock) {
                    state.Lock();
                }
                else {
                    state.Unlock();
                }
            }
        }


        private string[] SplitNames(string names)
        {
            if (string.IsNullOrEmpty(names)) {
                throw new ArgumentNullException(nameof(names));
            }

            // Empty or whitespace-only segments, as in "A||B" or a trailing '|', throw
            // ArgumentException.
            string[] nameList = names.Split(new char[] { '|' });
            for (int i = 0; i < nameList.Length; i++)
            {
                nameList[i] = nameList[i].Trim();
                if (nameList[i] == string.Empty) {
                    throw new ArgumentException(nameof(names));
                }
            }

            return nameList;
        }

        #endregion

    }

}
