/*
 * Gathers program-editing notifications from the robot executors in the application's world into
 * one set of .NET events and Rx observables. The constructor subscribes to the world's component
 * add and remove events, then registers each component already present. A component whose root
 * node carries an IRobotExecutor behavior gets its own ExecutorProgramsObserver, kept in
 * registeredExecutors. Each notification from those per-executor observers passes through a
 * private On* handler. The handler re-raises it as this object's event, with this object as
 * sender, then pushes it into the matching Subject. Dispose detaches from the world and disposes
 * the per-executor observers it still holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
  /// <summary>
  /// Exported through MEF under the IProgramsObserver contract, so it is built by the composition
  /// container with the application imported into the constructor.
  /// </summary>
  [Export(typeof (IProgramsObserver))]
  public class ProgramsObserver : IProgramsObserver, IDisposable
  {
    private readonly IApplication application;
    /// <summary>
    /// One entry per registered executor, keyed by the executor instance; it is the only record of
    /// which child observers exist and must be disposed.
    /// </summary>
    private readonly Dictionary<IExecutor, ExecutorProgramsObserver> registeredExecutors;
    /// <summary>
    /// Each Subject mirrors one of the public events below and is only fed by the matching On*
    /// handler; outside code reads it through the AsObservable wrappers.
    /// </summary>
    private readonly Subject<ProgramPropertyChangedEventArgs> programPropertyChangedSubject;
    private readonly Subject<ProgramEventArgs> programObjectInvalidatedSubject;
    private readonly Subject<ActiveProgramChangedEventArgs> activeProgramChangedSubject;
    private readonly Subject<ProgramAddedEventArgs> programAddedSubject;
    private readonly Subject<ProgramRemovingEventArgs> programRemovingSubject;
    private readonly Subject<StatementMovedEventArgs> statementMovedSubject;
    private readonly Subject<StatementAddedEventArgs> statementAddedSubject;
    private readonly Subject<StatementRemovingEventArgs> statementRemovingSubject;
    private readonly Subject<StatementPropertyChangedEventArgs> statementPropertyChangedSubject;
    private readonly Subject<StatementPositionChangedEventArgs> statementPositionChangedSubject;
    private readonly Subject<StatementScopePropertyChangedEventArgs> statementScopePropertyChangedSubject;
    private readonly Subject<RoutineRemovingEventArgs> routineRemovingSubject;
    private readonly Subject<RoutineAddedEventArgs> routineAddedSubject;
    private readonly Subject<PositionChangedEventArgs> positionChangedSubject;
    /// <summary>
    /// Set by Dispose(bool); a second Dispose call then skips the unsubscribe and cleanup work.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// The world events are hooked before the existing components are walked, so a component added
    /// afterwards is registered through OnComponentAdded rather than missed.
    /// </summary>
    [ImportingConstructor]
    public ProgramsObserver([Import] IApplication application)
    {
      this.application = application;
      this.registeredExecutors = new Dictionary<IExecutor, ExecutorProgramsObserver>();
      this.programPropertyChangedSubject = new Subject<ProgramPropertyChangedEventArgs>();
      this.programObjectInvalidatedSubject = new Subject<ProgramEventArgs>();
      this.activeProgramChangedSubject = new Subject<ActiveProgramChangedEventArgs>();
      this.programAddedSubject = new Subject<ProgramAddedEventArgs>();
      this.programRemovingSubject = new Subject<ProgramRemovingEventArgs>();
      this.statementMovedSubject = new Subject<StatementMovedEventArgs>();
      this.statementAddedSubject = new Subject<StatementAddedEventArgs>();
      this.statementRemovingSubject = new Subject<StatementRemovingEventArgs>();
      this.statementPropertyChangedSubject = new Subject<StatementPropertyChangedEventArgs>();
      this.statementPositionChangedSubject = new Subject<StatementPositionChangedEventArgs>();
      this.statementScopePropertyChangedSubject = new Subject<StatementScopePropertyChangedEventArgs>();
      this.routineRemovingSubject = new Subject<RoutineRemovingEventArgs>();
      this.routineAddedSubject = new Subject<RoutineAddedEventArgs>();
      this.positionChangedSubject = new Subject<PositionChangedEventArgs>();
      application.World.ComponentAdded += new EventHandler<ComponentAddedEventArgs>(this.OnComponentAdded);
      application.World.ComponentRemoving += new EventHandler<ComponentRemovingEventArgs>(this.OnComponentRemoving);
      // The cast only lets foreach treat the component collection as a generic sequence; a
      // component without an IRobotExecutor is passed over inside RegisterComponent.
      foreach (ISimComponent component in (IEnumerable<ISimComponent>) application.World.Components)
        this.RegisterComponent(component);
    }

    /// <summary>
    /// Each event fires before the same payload reaches the matching observable, and its sender is
    /// this object, not the per-executor observer that produced it.
    /// </summary>
    public event EventHandler<ProgramAddedEventArgs> ProgramAdded;

    public event EventHandler<ProgramRemovingEventArgs> ProgramRemoving;

    /// <summary>
    /// Declared with plain EventArgs, so handlers must cast to ActiveProgramChangedEventArgs;
    /// ActiveProgramChangedObservable carries the full type.
    /// </summary>
    public event EventHandler<EventArgs> ActiveProgramChanged;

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

    /// <summary>
    /// Standard dispose pattern; there is no finalizer in this class, so SuppressFinalize only
    /// matters for a derived class that adds one.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// AsObservable hides the Subject, so subscribers can listen but cannot call OnNext or complete
    /// the stream.
    /// </summary>
    public IObservable<ProgramPropertyChangedEventArgs> ProgramPropertyChangedObservable
    {
      get
      {
        return this.programPropertyChangedSubject.AsObservable<ProgramPropertyChangedEventArgs>();
      }
    }

    public IObservable<ProgramEventArgs> ProgramObjectInvalidatedObservable
    {
      get
      {
        return this.programObjectInvalidatedSubject.AsObservable<ProgramEventArgs>();
      }
    }

    public IObservable<ActiveProgramChangedEventArgs> ActiveProgramChangedObservable
    {
      get
      {
        return this.activeProgramChangedSubject.AsObservable<ActiveProgramChangedEventArgs>();
      }
    }

    public IObservable<ProgramAddedEventArgs> ProgramAddedObservable
    {
      get
      {
        return this.programAddedSubject.AsObservable<ProgramAddedEventArgs>();
      }
    }

    public IObservable<ProgramRemovingEventArgs> ProgramRemovingObservable
    {
      get
      {
        return this.programRemovingSubject.AsObservable<ProgramRemovingEventArgs>();
      }
    }

    public IObservable<StatementMovedEventArgs> StatementMovedObservable
    {
      get
      {
        return this.statementMovedSubject.AsObservable<StatementMovedEventArgs>();
      }
    }

    public IObservable<StatementAddedEventArgs> StatementAddedObservable
    {
      get
      {
        return this.statementAddedSubject.AsObservable<StatementAddedEventArgs>();
      }
    }

    public IObservable<StatementRemovingEventArgs> StatementRemovingObservable
    {
      get
      {
        return this.statementRemovingSubject.AsObservable<StatementRemovingEventArgs>();
      }
    }

    public IObservable<StatementPropertyChangedEventArgs> StatementPropertyChangedObservable
    {
      get
      {
        return this.statementPropertyChangedSubject.AsObservable<StatementPropertyChangedEventArgs>();
      }
    }

    public IObservable<StatementPositionChangedEventArgs> StatementPositionChangedObservable
    {
      get
      {
        return this.statementPositionChangedSubject.AsObservable<StatementPositionChangedEventArgs>();
      }
    }

    public IObservable<StatementScopePropertyChangedEventArgs> StatementScopePropertyChangedObservable
    {
      get
      {
        return this.statementScopePropertyChangedSubject.AsObservable<StatementScopePropertyChangedEventArgs>();
      }
    }

    public IObservable<RoutineRemovingEventArgs> RoutineRemovingObservable
    {
      get
      {
        return this.routineRemovingSubject.AsObservable<RoutineRemovingEventArgs>();
      }
    }

    public IObservable<RoutineAddedEventArgs> RoutineAddedObservable
    {
      get
      {
        return this.routineAddedSubject.AsObservable<RoutineAddedEventArgs>();
      }
    }

    public IObservable<PositionChangedEventArgs> PositionChangedObservable
    {
      get
      {
        return this.positionChangedSubject.AsObservable<PositionChangedEventArgs>();
      }
    }

    /// <summary>
    /// Lets callers check whether cleanup has run; it only reports the flag and does not block any
    /// other member.
    /// </summary>
    public bool Disposed
    {
      get
      {
        return this.disposed;
      }
    }

    /// <summary>
    /// Unhooks the world events first, so no component can be registered while the child observers
    /// are being disposed and the dictionary cleared.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed && disposing)
      {
        this.application.World.ComponentAdded -= new EventHandler<ComponentAddedEventArgs>(this.OnComponentAdded);
        this.application.World.ComponentRemoving -= new EventHandler<ComponentRemovingEventArgs>(this.OnComponentRemoving);
        // Each child observer is disposed, then the map is emptied, so a later UnregisterComponent
        // call finds nothing and returns early.
        foreach (ExecutorProgramsObserver programsObserver in this.registeredExecutors.Values)
          programsObserver.Dispose();
        this.registeredExecutors.Clear();
      }
      // Set even when disposing is false, so a later Dispose(true) does no cleanup either.
      this.disposed = true;
    }

    /// <summary>
    /// Forwards a newly added world component to the same registration path the constructor uses.
    /// </summary>
    private void OnComponentAdded(object sender, ComponentAddedEventArgs e)
    {
      this.RegisterComponent(e.Component);
    }

    /// <summary>
    /// Only the first IRobotExecutor behavior on the component's root node is observed; a component
    /// without one is ignored. The new child observer is wired to every forwarding handler before
    /// it is stored, so no notification it raises is lost.
    /// </summary>
    private void RegisterComponent(ISimComponent component)
    {
      IRobotExecutor robotExecutor = component.RootNode.Behaviors.OfType<IRobotExecutor>().FirstOrDefault<IRobotExecutor>();
      if (robotExecutor == null)
        return;
      ExecutorProgramsObserver programsObserver = new ExecutorProgramsObserver(robotExecutor);
      programsObserver.ProgramPropertyChanged += new EventHandler<ProgramPropertyChangedEventArgs>(this.OnProgramPropertyChanged);
      programsObserver.ProgramObjectInvalidated += new EventHandler<ProgramEventArgs>(this.OnProgramObjectInvalidated);
      programsObserver.ActiveProgramChanged += new EventHandler<ActiveProgramChangedEventArgs>(this.OnActiveProgramChanged);
      programsObserver.ProgramAdded += new EventHandler<ProgramAddedEventArgs>(this.OnProgramAdded);
      programsObserver.ProgramRemoving += new EventHandler<ProgramRemovingEventArgs>(this.OnProgramRemoving);
      programsObserver.StatementMoved += new EventHandler<StatementMovedEventArgs>(this.OnStatementMoved);
      programsObserver.StatementAdded += new EventHandler<StatementAddedEventArgs>(this.OnStatementAdded);
      programsObserver.StatementRemoving += new EventHandler<StatementRemovingEventArgs>(this.OnStatementRemoving);
      programsObserver.StatementPropertyChanged += new EventHandler<StatementPropertyChangedEventArgs>(this.OnStatementPropertyChanged);
      programsObserver.StatementPositionChanged += new EventHandler<StatementPositionChangedEventArgs>(this.OnStatementPositionChanged);
      programsObserver.StatementScopePropertyChanged += new EventHandler<StatementScopePropertyChangedEventArgs>(this.OnStatementScopePropertyChanged);
      programsObserver.RoutineRemoving += new EventHandler<RoutineRemovingEventArgs>(this.OnRoutineRemoving);
      programsObserver.RoutineAdded += new EventHandler<RoutineAddedEventArgs>(this.OnRoutineAdded);
      programsObserver.PositionChanged += new EventHandler<PositionChangedEventArgs>(this.OnPositionChanged);
      // Dictionary.Add throws ArgumentException if this executor is already a key, so the same
      // executor must not be registered twice.
      this.registeredExecutors.Add(robotExecutor, programsObserver);
    }

    /// <summary>
    /// Runs while the component is still in the world, so its root node and behaviors can still be
    /// read to find the executor.
    /// </summary>
    private void OnComponentRemoving(object sender, ComponentRemovingEventArgs e)
    {
      this.UnregisterComponent(e.Component);
    }

    /// <summary>
    /// Finds the executor the same way RegisterComponent does; a component that had no executor, or
    /// whose executor was never registered, is skipped without error.
    /// </summary>
    private void UnregisterComponent(ISimComponent component)
    {
      IRobotExecutor robotExecutor = component.RootNode.Behaviors.OfType<IRobotExecutor>().FirstOrDefault<IRobotExecutor>();
      ExecutorProgramsObserver programsObserver;
      if (robotExecutor == null || !this.registeredExecutors.TryGetValue(robotExecutor, out programsObserver))
        return;
      // Removes exactly the handlers RegisterComponent added, so the disposed child cannot call
      // back into this object.
      programsObserver.ProgramPropertyChanged -= new EventHandler<ProgramPropertyChangedEventArgs>(this.OnProgramPropertyChanged);
      programsObserver.ProgramObjectInvalidated -= new EventHandler<ProgramEventArgs>(this.OnProgramObjectInvalidated);
      programsObserver.ActiveProgramChanged -= new EventHandler<ActiveProgramChangedEventArgs>(this.OnActiveProgramChanged);
      programsObserver.ProgramAdded -= new EventHandler<ProgramAddedEventArgs>(this.OnProgramAdded);
      programsObserver.ProgramRemoving -= new EventHandler<ProgramRemovingEventArgs>(this.OnProgramRemoving);
      programsObserver.StatementMoved -= new EventHandler<StatementMovedEventArgs>(this.OnStatementMoved);
      programsObserver.StatementAdded -= new EventHandler<StatementAddedEventArgs>(this.OnStatementAdded);
      programsObserver.StatementRemoving -= new EventHandler<StatementRemovingEventArgs>(this.OnStatementRemoving);
      programsObserver.StatementPropertyChanged -= new EventHandler<StatementPropertyChangedEventArgs>(this.OnStatementPropertyChanged);
      programsObserver.StatementScopePropertyChanged -= new EventHandler<StatementScopePropertyChangedEventArgs>(this.OnStatementScopePropertyChanged);
      programsObserver.StatementPositionChanged -= new EventHandler<StatementPositionChangedEventArgs>(this.OnStatementPositionChanged);
      programsObserver.RoutineRemoving -= new EventHandler<RoutineRemovingEventArgs>(this.OnRoutineRemoving);
      programsObserver.RoutineAdded -= new EventHandler<RoutineAddedEventArgs>(this.OnRoutineAdded);
      programsObserver.PositionChanged -= new EventHandler<PositionChangedEventArgs>(this.OnPositionChanged);
      // Disposed before removal, so its own subscriptions are released even though the entry is
      // about to be dropped.
      programsObserver.Dispose();
      this.registeredExecutors.Remove(robotExecutor);
    }

    /// <summary>
    /// Same forwarding pattern as every handler below: raise the event with this object as sender,
    /// then push the unchanged args into the Subject.
    /// </summary>
    private void OnStatementPositionChanged(object sender, StatementPositionChangedEventArgs e)
    {
      // The delegate is copied to a local so a handler unsubscribing between the null check and
      // the call cannot cause a NullReferenceException.
      EventHandler<StatementPositionChangedEventArgs> positionChanged = this.StatementPositionChanged;
      if (positionChanged != null)
        positionChanged(this, e);
      // Runs after the event handlers, so Rx subscribers see the change only once all event
      // subscribers have returned; an exception from an event handler skips it.
      this.statementPositionChangedSubject.OnNext(e);
    }

    /// <summary>
    /// The args are passed through as received; event and observable subscribers share the same
    /// instance.
    /// </summary>
    private void OnProgramRemoving(object sender, ProgramRemovingEventArgs e)
    {
      EventHandler<ProgramRemovingEventArgs> programRemoving = this.ProgramRemoving;
      if (programRemoving != null)
        programRemoving(this, e);
      this.programRemovingSubject.OnNext(e);
    }

    private void OnStatementMoved(object sender, StatementMovedEventArgs e)
    {
      EventHandler<StatementMovedEventArgs> statementMoved = this.StatementMoved;
      if (statementMoved != null)
        statementMoved(this, e);
      this.statementMovedSubject.OnNext(e);
    }

    private void OnStatementAdded(object sender, StatementAddedEventArgs e)
    {
      EventHandler<StatementAddedEventArgs> statementAdded = this.StatementAdded;
      if (statementAdded != null)
        statementAdded(this, e);
      this.statementAddedSubject.OnNext(e);
    }

    private void OnStatementRemoving(object sender, StatementRemovingEventArgs e)
    {
      EventHandler<StatementRemovingEventArgs> statementRemoving = this.StatementRemoving;
      if (statementRemoving != null)
        statementRemoving(this, e);
      this.statementRemovingSubject.OnNext(e);
    }

    private void OnStatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
    {
      EventHandler<StatementPropertyChangedEventArgs> propertyChanged = this.StatementPropertyChanged;
      if (propertyChanged != null)
        propertyChanged(this, e);
      this.statementPropertyChangedSubject.OnNext(e);
    }

    private void OnStatementScopePropertyChanged(object sender, StatementScopePropertyChangedEventArgs e)
    {
      EventHandler<StatementScopePropertyChangedEventArgs> propertyChanged = this.StatementScopePropertyChanged;
      if (propertyChanged != null)
        propertyChanged(this, e);
      this.statementScopePropertyChangedSubject.OnNext(e);
    }

    /// <summary>
    /// Routine notifications follow the same order as the statement ones above: event first,
    /// Subject second.
    /// </summary>
    private void OnRoutineRemoving(object sender, RoutineRemovingEventArgs e)
    {
      EventHandler<RoutineRemovingEventArgs> routineRemoving = this.RoutineRemoving;
      if (routineRemoving != null)
        routineRemoving(this, e);
      this.routineRemovingSubject.OnNext(e);
    }

    private void OnRoutineAdded(object sender, RoutineAddedEventArgs e)
    {
      EventHandler<RoutineAddedEventArgs> routineAdded = this.RoutineAdded;
      if (routineAdded != null)
        routineAdded(this, e);
      this.routineAddedSubject.OnNext(e);
    }

    /// <summary>
    /// Carries position changes coming up from the executor observers, as distinct from
    /// StatementPositionChanged, which has its own event and Subject.
    /// </summary>
    private void OnPositionChanged(object sender, PositionChangedEventArgs e)
    {
      EventHandler<PositionChangedEventArgs> positionChanged = this.PositionChanged;
      if (positionChanged != null)
        positionChanged(this, e);
      this.positionChangedSubject.OnNext(e);
    }

    private void OnProgramAdded(object sender, ProgramAddedEventArgs e)
    {
      EventHandler<ProgramAddedEventArgs> programAdded = this.ProgramAdded;
      if (programAdded != null)
        programAdded(this, e);
      this.programAddedSubject.OnNext(e);
    }

    /// <summary>
    /// The args are upcast to EventArgs only for the event; the Subject receives them with their
    /// full type.
    /// </summary>
    private void OnActiveProgramChanged(object sender, ActiveProgramChangedEventArgs e)
    {
      EventHandler<EventArgs> activeProgramChanged = this.ActiveProgramChanged;
      if (activeProgramChanged != null)
        activeProgramChanged(this, (EventArgs) e);
      this.activeProgramChangedSubject.OnNext(e);
    }

    private void OnProgramObjectInvalidated(object sender, ProgramEventArgs e)
    {
      EventHandler<ProgramEventArgs> objectInvalidated = this.ProgramObjectInvalidated;
      if (objectInvalidated != null)
        objectInvalidated(this, e);
      this.programObjectInvalidatedSubject.OnNext(e);
    }

    /// <summary>
    /// Last of the forwarding handlers; sender is dropped and replaced by this object like in all
    /// the others.
    /// </summary>
    private void OnProgramPropertyChanged(object sender, ProgramPropertyChangedEventArgs e)
    {
      EventHandler<ProgramPropertyChangedEventArgs> propertyChanged = this.ProgramPropertyChanged;
      if (propertyChanged != null)
        propertyChanged(this, e);
      this.programPropertyChangedSubject.OnNext(e);
    }
  }
}
