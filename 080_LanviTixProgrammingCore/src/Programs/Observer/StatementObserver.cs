/*
 * Watches one statement and turns its changes into two events: PropertyChanged for the statement's
 * own properties and PositionChanged for its position frames. A PropertyMonitor is attached to
 * every statement. When the statement is also an IPositionStatement, it also tracks added and
 * removed positions and keeps one PositionObserver per frame in observedPositions. Frame-level
 * changes are rewrapped as StatementPositionChangedEventArgs carrying the statement. A frame
 * reported as invalidated is dropped from tracking after its event is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
  public class StatementObserver : IDisposable
  {
    private readonly PropertyMonitor statementPropertyObserver;
    private readonly IPositionStatement positionStatement;
    private readonly Dictionary<IPositionFrame, PositionObserver> observedPositions;
    private bool disposed;

    public StatementObserver(IStatement statement)
    {
      this.statementPropertyObserver = new PropertyMonitor((IVisualObject) statement);
      this.statementPropertyObserver.PropertyChanged += new EventHandler<PropertyEventArgs>(this.OnStatementPropertyChanged);
      // For a statement without positions the constructor stops here, so positionStatement and
      // observedPositions stay null and every position path is unused.
      this.positionStatement = statement as IPositionStatement;
      if (this.positionStatement == null)
        return;
      this.positionStatement.PositionAdded += new EventHandler<PositionFrameAddedEventArgs>(this.OnPositionAdded);
      this.positionStatement.PositionRemoving += new EventHandler<PositionFrameRemovingEventArgs>(this.OnPositionRemoving);
      this.observedPositions = new Dictionary<IPositionFrame, PositionObserver>();
      // Frames already present are registered without raising PositionChanged; only later
      // additions produce an Added event.
      foreach (IPositionFrame positionFrame in this.positionStatement.Positions)
        this.RegisterPosition(positionFrame);
    }

    public event EventHandler<StatementPositionChangedEventArgs> PositionChanged;

    public event EventHandler<PropertyEventArgs> PropertyChanged;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed && disposing)
      {
        // Handler removal comes before disposing the monitor, so no property event reaches this
        // object during teardown.
        this.statementPropertyObserver.PropertyChanged -= new EventHandler<PropertyEventArgs>(this.OnStatementPropertyChanged);
        this.statementPropertyObserver.Dispose();
        if (this.positionStatement != null)
        {
          this.positionStatement.PositionAdded -= new EventHandler<PositionFrameAddedEventArgs>(this.OnPositionAdded);
          this.positionStatement.PositionRemoving -= new EventHandler<PositionFrameRemovingEventArgs>(this.OnPositionRemoving);
          // The keys are copied to an array because UnregisterPosition removes entries, and
          // changing a Dictionary while enumerating it throws.
          foreach (IPositionFrame positionFrame in this.observedPositions.Keys.ToArray<IPositionFrame>())
            this.UnregisterPosition(positionFrame);
        }
      }
      this.disposed = true;
    }

    /// <summary>
    /// The new frame is registered before the event fires, so a handler that changes the frame
    /// already has its changes observed.
    /// </summary>
    private void OnPositionAdded(object sender, PositionFrameAddedEventArgs e)
    {
      this.RegisterPosition(e.Position);
      EventHandler<StatementPositionChangedEventArgs> positionChanged = this.PositionChanged;
      if (positionChanged == null)
        return;
      // An Added event has no property, so Property and OldValue are null and PropertyChangeType
      // is fixed at ValueChanged.
      StatementPositionChangedEventArgs positionArgs = new StatementPositionChangedEventArgs(this.positionStatement, e.Position, PositionChangeType.Added, PropertyChangeType.ValueChanged, null, null);
      positionChanged(this, positionArgs);
    }

    private void OnPositionRemoving(object sender, PositionFrameRemovingEventArgs e)
    {
      // The frame's observer is released before the Removed event is raised; handlers still
      // receive the frame itself in the args.
      this.UnregisterPosition(e.Position);
      EventHandler<StatementPositionChangedEventArgs> positionChanged = this.PositionChanged;
      if (positionChanged == null)
        return;
      StatementPositionChangedEventArgs positionArgs = new StatementPositionChangedEventArgs(this.positionStatement, e.Position, PositionChangeType.Removed, PropertyChangeType.ValueChanged, null, null);
      positionChanged(this, positionArgs);
    }

    private void RegisterPosition(IPositionFrame positionFrame)
    {
      PositionObserver positionObserver = new PositionObserver(positionFrame);
      // Dictionary.Add throws if the frame is already tracked, so each frame may be registered
      // once until it is unregistered.
      this.observedPositions.Add(positionFrame, positionObserver);
      positionObserver.Changed += new EventHandler<PositionChangedEventArgs>(this.OnPositionChanged);
    }

    private void UnregisterPosition(IPositionFrame positionFrame)
    {
      PositionObserver positionObserver;
      // A frame that was never registered, or was already dropped after invalidation, is ignored
      // here.
      if (!this.observedPositions.TryGetValue((positionFrame), out positionObserver))
        return;
      positionObserver.Changed -= new EventHandler<PositionChangedEventArgs>(this.OnPositionChanged);
      positionObserver.Dispose();
      this.observedPositions.Remove(positionFrame);
    }

    /// <summary>
    /// Copies every field from the frame event into a statement-level event, adding
    /// positionStatement as the Statement.
    /// </summary>
    private void OnPositionChanged(object sender, PositionChangedEventArgs e)
    {
      EventHandler<StatementPositionChangedEventArgs> positionChanged = this.PositionChanged;
      if (positionChanged != null)
      {
        StatementPositionChangedEventArgs positionArgs = new StatementPositionChangedEventArgs(this.positionStatement, e.PositionFrame, e.ChangeType, e.PropertyChangeType, e.Property, e.OldValue);
        positionChanged(this, positionArgs);
      }
      // Only an Invalidated change stops tracking; the event is raised first, so subscribers still
      // see the invalidation.
      if (e.ChangeType != PositionChangeType.Invalidated)
        return;
      this.UnregisterPosition(e.PositionFrame);
    }

    /// <summary>
    /// Passes the monitor's args through unchanged, with this observer as sender.
    /// </summary>
    private void OnStatementPropertyChanged(object sender, PropertyEventArgs e)
    {
      EventHandler<PropertyEventArgs> propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, e);
    }
  }
}
