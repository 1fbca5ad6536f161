/*
 * Gathers change notifications for every program of one statement executor into a single set of
 * events. The constructor creates a ProgramObserver for each program already present. It then
 * subscribes to the executor's add, remove and active-program events, so programs added later get
 * their own observer and removed ones lose theirs. Each child observer's events are raised again
 * with this object as sender and with the original argument object, so subscribers need only one
 * hook for all programs. Dispose unsubscribes from the executor and tears down all child
 * observers, and after that nothing more is forwarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
    internal class ExecutorProgramsObserver : IDisposable
    {
        /// <summary>
        /// Holds the program collection and the active program; kept so Dispose can detach from the
        /// same instance.
        /// </summary>
        private readonly IStatementExecutor executor;
        /// <summary>
        /// One ProgramObserver per program, keyed by the program; an entry exists exactly while
        /// this object forwards that program's events. Dictionary.Add throws ArgumentException for
        /// a program registered twice, so executor.Programs must not contain duplicates.
        /// </summary>
        private readonly Dictionary<IProgram, ProgramObserver> childObservers;
        private bool disposed;

        public ExecutorProgramsObserver(IStatementExecutor executor)
        {
            this.executor = executor ?? throw new ArgumentNullException(nameof(executor));
            childObservers = new Dictionary<IProgram, ProgramObserver>();
            // Programs present at construction are covered here; later ones arrive through
            // OnProgramAdded.
            foreach (var program in executor.Programs)
            {
                RegisterChildObserver(program);
            }
            this.executor.ProgramAdded += OnProgramAdded;
            this.executor.ProgramRemoving += OnProgramRemoving;
            this.executor.ActiveProgramChanged += OnActiveProgramChanged;

        }
        public event EventHandler<ProgramAddedEventArgs> ProgramAdded;
        public event EventHandler<ProgramRemovingEventArgs> ProgramRemoving;
        public event EventHandler<ActiveProgramChangedEventArgs> ActiveProgramChanged;
        public event EventHandler<ProgramPropertyChangedEventArgs> ProgramPropertyChanged;
        public event EventHandler<ProgramEventArgs> ProgramObjectInvalidated;
        public event EventHandler<RoutineAddedEventArgs> RoutineAdded;
        public event EventHandler<RoutineRemovingEventArgs> RoutineRemoving;
        public event EventHandler<StatementAddedEventArgs> StatementAdded;
        public event EventHandler<StatementRemovingEventArgs> StatementRemoving;
        public event EventHandler<StatementMovedEventArgs> StatementMoved;
        public event EventHandler<StatementScopePropertyChangedEventArgs> StatementScopePropertyChanged;
        public event EventHandler<StatementPropertyChangedEventArgs> StatementPropertyChanged;
        public event EventHandler<StatementPositionChangedEventArgs> StatementPositionChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns a second call into a no-op; with disposing false nothing is
            // released, yet the object is still marked disposed.
            if (!disposed & disposing)
            {
                executor.ProgramAdded -= OnProgramAdded;
                executor.ProgramRemoving -= OnProgramRemoving;
                executor.ActiveProgramChanged -= OnActiveProgramChanged;
                // ToArray takes a snapshot because UnregisterChildObserver removes entries, and
                // changing a Dictionary while enumerating it throws InvalidOperationException.
                foreach (var program in childObservers.Keys.ToArray())
                {
                    UnregisterChildObserver(program);
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Creates the child observer, wires its eleven forwarded events, then stores it so
        /// UnregisterChildObserver can find and detach the same instance.
        /// </summary>
        private void RegisterChildObserver(IProgram program)
        {
            var observer = new ProgramObserver(program);
            observer.ProgramPropertyChanged += OnProgramPropertyChanged;
            observer.ProgramObjectInvalidated += OnProgramObjectInvalidated;
            observer.StatementMoved += OnStatementMoved;
            observer.StatementAdded += OnStatementAdded;
            observer.StatementRemoving += OnStatementRemoving;
            observer.StatementPropertyChanged += OnStatementPropertyChanged;
            observer.StatementPositionChanged += OnStatementPositionChanged;
            observer.StatementScopePropertyChanged += OnStatementScopePropertyChanged;
            observer.RoutineRemoving += OnRoutineRemoving;
            observer.RoutineAdded += OnRoutineAdded;
            observer.PositionChanged += OnPositionChanged;
            childObservers.Add(program, observer);
        }

        private void UnregisterChildObserver(IProgram program)
        {
            // Programs that are unknown or already removed are ignored, so a second removal does
            // nothing.
            if (!childObservers.TryGetValue(program, out var observer))
            {
                return;
            }
            observer.ProgramPropertyChanged -= OnProgramPropertyChanged;
            observer.ProgramObjectInvalidated -= OnProgramObjectInvalidated;
            observer.StatementMoved -= OnStatementMoved;
            observer.StatementAdded -= OnStatementAdded;
            observer.StatementRemoving -= OnStatementRemoving;
            observer.StatementPropertyChanged -= OnStatementPropertyChanged;
            observer.StatementPositionChanged -= OnStatementPositionChanged;
            observer.StatementScopePropertyChanged -= OnStatementScopePropertyChanged;
            observer.RoutineRemoving -= OnRoutineRemoving;
            observer.RoutineAdded -= OnRoutineAdded;
            observer.PositionChanged -= OnPositionChanged;
            // The entry is removed and the child disposed only after its handlers are detached;
            // disposing releases the child's own subscriptions on the program.
            childObservers.Remove(program);
            observer.Dispose();
        }

        /// <summary>
        /// Also raised directly by OnProgramRemoving, so subscribers get it both when a program
        /// reports invalidation and when it leaves the executor.
        /// </summary>
        private void OnProgramObjectInvalidated(object sender, ProgramEventArgs e)
        {
            ProgramObjectInvalidated?.Invoke(this, e);
        }

        private void OnProgramPropertyChanged(object sender, ProgramPropertyChangedEventArgs e)
        {
            ProgramPropertyChanged?.Invoke(this, e);
        }


        private void OnActiveProgramChanged(object sender, EventArgs e)
        {
            // The argument carries executor.ActiveProgram as read when the event arrives, because
            // the incoming arguments are plain EventArgs.
            ActiveProgramChanged?.Invoke(this, new ActiveProgramChangedEventArgs(executor.ActiveProgram));
        }

        /// <summary>
        /// The order matters. ProgramRemoving goes out while the program's child observer is still
        /// registered. The observer is then dropped. Only then is ProgramObjectInvalidated raised
        /// for the program, so subscribers get that signal even though the program's own observer
        /// is gone.
        /// </summary>
        private void OnProgramRemoving(object sender, ProgramRemovingEventArgs e)
        {
            ProgramRemoving?.Invoke(this, e);
            UnregisterChildObserver(e.Program);
            ProgramObjectInvalidated?.Invoke(this, new ProgramEventArgs(e.Program));
        }

        /// <summary>
        /// Subscribers hear ProgramAdded before the program has a child observer. Routines and
        /// positions added inside a handler are still picked up when the ProgramObserver is built
        /// from the program's current contents, but no events for those additions are forwarded.
        /// </summary>
        private void OnProgramAdded(object sender, ProgramAddedEventArgs e)
        {
            ProgramAdded?.Invoke(this, e);
            RegisterChildObserver(e.Program);            
        }

        /// <summary>
        /// This and the remaining handlers relay child events unchanged; only the sender is
        /// replaced by this object.
        /// </summary>
        private void OnStatementAdded(object sender, StatementAddedEventArgs e)
        {
            StatementAdded?.Invoke(this, e);
        }

        private void OnStatementRemoving(object sender, StatementRemovingEventArgs e)
        {
            StatementRemoving?.Invoke(this, e);
        }

        private void OnStatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
        {
            StatementPropertyChanged?.Invoke(this, e);
        }

        private void OnStatementPositionChanged(object sender, StatementPositionChangedEventArgs e)
        {
            StatementPositionChanged?.Invoke(this, e);
        }

        private void OnStatementScopePropertyChanged(object sender, StatementScopePropertyChangedEventArgs e)
        {
            StatementScopePropertyChanged?.Invoke(this, e);
        }

        private void OnRoutineRemoving(object sender, RoutineRemovingEventArgs e)
        {
            RoutineRemoving?.Invoke(this, e);
        }

        private void OnRoutineAdded(object sender, RoutineAddedEventArgs e)
        {
            RoutineAdded?.Invoke(this, e);
        }

        private void OnStatementMoved(object sender, StatementMovedEventArgs e)
        {
            StatementMoved?.Invoke(this, e);
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            PositionChanged?.Invoke(this, e);
        }
    }
}
