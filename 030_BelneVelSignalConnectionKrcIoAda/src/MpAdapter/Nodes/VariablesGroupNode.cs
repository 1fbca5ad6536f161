/*
 * Tree node for one variable group that turns the group's COM variables into MpVariable signals.
 * It keeps only enabled variables that KrcVariablesMpVariablesAssistant accepts as connectable.
 * Loading runs in RefreshVariables and reports progress through CountToLoad, CountLoaded and
 * LoadedCounterChanged. A lock, two flags and a manual-reset event coordinate the load with other
 * threads: the Signals and Variables getters block until a load finishes and rethrow its
 * exception, and the add, create, remove and update methods first wait for any running load. A
 * second Refresh or CancelLoading sets the cancel flag, which the load loop checks before each
 * variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SYRITIALib;
using JetBrains.Annotations;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.Assistants;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    internal class VariablesGroupNode : MpNodeBase, IProgressableLoading
    {
        private const string iconName = "VariableList.Icon";

        private readonly VariablesNode parent;

        private readonly VariableGroup originalGroup;

        private readonly string name;

        // Performance trick: 
        // Don't parse the variables when requested but do this lazy.
        // Sync all gets of Signals and Variables with the finish of the parsing.
        private readonly object syncIsRefreshing;
        /// <summary>
        /// Reset when a RefreshVariables run starts and set only when it ends, so readers block
        /// until a load has finished.
        /// </summary>
        private readonly ManualResetEvent refreshComplete;
        /// <summary>
        /// Guarded by syncIsRefreshing; it is true from the start of RefreshVariables until its
        /// finally block.
        /// </summary>
        private bool isRefreshing;
        /// <summary>
        /// The load loop reads this without the lock; setting it makes a running load return before
        /// it commits anything.
        /// </summary>
        private bool cancelled;
        /// <summary>
        /// Holds the exception of the last load, is cleared when a new load starts, and is rethrown
        /// by the Signals and Variables getters.
        /// </summary>
        private Exception refreshException;

        public VariablesGroupNode([NotNull] VariablesNode parent, [NotNull] VariableGroup originalGroup)
            : base(parent.Owner, parent, parent.LogicalName + @"\" + originalGroup.Name, new List<MpNodeBase>(0), new List<IMpVariable>())
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (originalGroup == null)
            {
                throw new ArgumentNullException("originalGroup");
            }

            this.parent = parent;
            this.originalGroup = originalGroup;
            this.name = originalGroup.Name;

            this.syncIsRefreshing = new object();
            this.isRefreshing = false;
            this.cancelled = false;
            this.refreshComplete = new ManualResetEvent(false);

            this.Refresh();
        }

        public event EventHandler LoadedCounterChanged;

        public override string DisplayName
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets a list of <see cref="Syritia.SignalConnection.IIOSignal"/>s.
        /// </summary>
        public override IList<Syritia.SignalConnection.IIOSignal> Signals
        {
            get
            {
                // Blocks until the current or last load has finished; a failed load surfaces here
                // as its stored exception.
                this.refreshComplete.WaitOne();
                if (refreshException != null)
                    throw refreshException;
                return base.Signals;
            }
        }

        public override IList<IMpVariable> Variables
        {
            get
            {
                this.refreshComplete.WaitOne();
                if (refreshException != null)
                    throw refreshException;
                return base.Variables;
            }
        }

        public override bool SupportVariables
        {
            get { return true; }
        }

        public VariablesNode ParentVariablesNode
        {
            get
            {
                return this.parent;
            }
        }

        public override string IconName
        {
            get { return iconName; }
        }

        public VariableGroup OriginalGroup
        {
            get { return this.originalGroup; }
        }

        public int CountToLoad { get; private set; }

        public int CountLoaded { get; private set; }

        /// <summary>
        /// Refreshes the variables.
        /// </summary>
        public sealed override void Refresh()
        {
            // Fast check:
            // Variable count hasn't changed and also the
            // count of signals and variables is >0
            if (base.Signals.Count > 0 &&
                base.Signals.Count == this.originalGroup.Variables.Count)
            {
                // Skipped when the loaded signal count is non-zero and equals the group's variable
                // count, for example 12 loaded for 12 variables. An empty group is therefore
                // reloaded every time.
                return;
            }

            bool needToWait = false;

            // StopLoading and wait if still loading
            lock (this.syncIsRefreshing)
            {
                // Loading current? Wait.
                if (this.isRefreshing)
                {
                    needToWait = true;
                    // Asks the running load to stop. That load returns without committing, and the
                    // wait below lets it finish before a new load starts.
                    this.cancelled = true;
                }
            }

            if (needToWait)
            {
                this.refreshComplete.WaitOne();
            }

            this.RefreshVariables();
        }

        public override void CancelLoading()
        {
            lock (this.syncIsRefreshing)
            {
                if (this.isRefreshing)
                {
                    // Only flags a running load; it waits for nothing and starts no load.
                    this.cancelled = true;
                }

            }
        }

        public IMpVariable GetVariable(Variable var)
        {
            // Matches by Variable Id against base.Signals directly, so unlike the Signals getter
            // it does not wait for a running load.
            return
                base.Signals.Cast<MpVariable>().
                FirstOrDefault(v => v.Id == var.Id);
        }

        public IMpVariable AddVariable(Variable variable)
        {
            this.WaitForFullRefreshed();

            var newVar = new MpVariable(this, variable);

            // Uses the same filter as the load loop; a variable the filter rejects is still
            // returned but is not listed.
            if (!newVar.Disabled && KrcVariablesMpVariablesAssistant.IsMpConnectable(newVar))
            {
                base.Signals.Add(newVar);
                base.Variables.Add(newVar);
            }

            return newVar;
        }


        public IMpVariable CreateVariable(string name, string dataType, SyritiaVariableBlockType blockType,
                                          string description, string initalValue, bool retain)
        {
            this.WaitForFullRefreshed();

            // Creates the variable in the COM group, passing an empty string for the argument
            // after initalValue, then looks it up by Id among the loaded signals.
            var newVar = this.originalGroup.Variables.Create(name, dataType, blockType, description, initalValue,
                                                              string.Empty, retain);

            return this.GetVariable(newVar);
        }



        public IMpVariable RemoveVariable(Variable variable)
        {
            this.WaitForFullRefreshed();


            // Returns null when no loaded signal has this variable's Id, and in that case nothing
            // is removed.
            var mpVar = (MpVariable)this.GetVariable(variable);

            if (mpVar != null)
            {
                base.Signals.Remove(mpVar);
                base.Variables.Remove(mpVar);
            }

            return mpVar;
        }

        public void UpdateVariable(Variable variable, out bool nameChanged)
        {
            nameChanged = false;

            this.WaitForFullRefreshed();

            var mpVar = (MpVariable)this.GetVariable(variable);

            if (mpVar != null)
            {
                mpVar.RefreshValues(out nameChanged);
            }
        }

        protected void OnLoadedCounterChanged()
        {
            // Copies the delegate to a local so an unsubscribe between the check and the call
            // cannot leave it null.
            EventHandler handler = this.LoadedCounterChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.originalGroup);
        }

        private void RefreshVariables()
        {
            try
            {
                MpMediator.GetLogger().Debug(
                    "RefreshVariables started for {0} variables..",
                    this.originalGroup.Variables.Count);

                lock (this.syncIsRefreshing)
                {
                    // The state is reset under the lock, so waiters see a consistent start: the
                    // event is reset and the previous exception is cleared.
                    this.refreshException = null;
                    this.isRefreshing = true;
                    this.cancelled = false;
                    this.refreshComplete.Reset();
                }

                List<IMpVariable> variables = new List<IMpVariable>();
                var originalVariables = this.originalGroup.Variables;
                // The count is taken once; progress then runs from 0 up to this number, with one
                // event per variable.
                this.CountToLoad = originalVariables.Count;
                this.CountLoaded = 0;
                this.OnLoadedCounterChanged();

                foreach (Variable original in originalVariables)
                {
                    // Returning here skips CommitVariables, so this partial list is dropped; the
                    // finally block still signals completion.
                    if (this.cancelled)
                    {
                        return;
                    }

                    var mpVar = new MpVariable(this, original);

                    if (!mpVar.Disabled && KrcVariablesMpVariablesAssistant.IsMpConnectable(mpVar))
                    {
                        this.AddVariable(variables, mpVar);
                    }

                    this.CountLoaded++;
                    this.OnLoadedCounterChanged();
                }

                this.CommitVariables(variables);
            }
            catch (Exception ex)
            {
                // Stored rather than thrown, so the failure reaches the next reader of Signals or
                // Variables.
                this.refreshException = ex;
            }
            finally
            {
                lock (this.syncIsRefreshing)
                {
                    this.isRefreshing = false;
                    // Set inside the lock together with clearing isRefreshing, so a thread that
                    // sees isRefreshing false never waits on an unset event.
                    this.refreshComplete.Set();
                }

                // Progress is forced to complete even after a cancel or a failure, so listeners
                // always end with CountLoaded equal to CountToLoad.
                this.CountLoaded = this.CountToLoad;
                this.OnLoadedCounterChanged();

                MpMediator.GetLogger().Debug(
                    "..RefreshVariables for {0} variables..", this.originalGroup.Variables.Count);
            }
        }

        /// <summary>
        /// Waits like Refresh does but without setting the cancel flag, so a running load is
        /// allowed to finish.
        /// </summary>
        private void WaitForFullRefreshed()
        {
            Boolean needToWait = false;

            // StopLoading and wait if still loading
            lock (this.syncIsRefreshing)
            {
                // Loading current? Wait.
                if (this.isRefreshing)
                {
                    needToWait = true;
                }
            }

            if (needToWait)
            {
                this.refreshComplete.WaitOne();
            }
        }
    }
}
