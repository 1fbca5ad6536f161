/*
 * Simulates motion execution by waiting a timed delay for each motion instead of moving anything.
 * Execute stops any running worker and turns each command of a block, except those
 * MotionCommands.IsTriggerStopWhenOrConstantVelocity accepts, into a DelayedMotion with a
 * pseudo-random duration. StartExecutionIfRequired then starts one background task that waits out
 * the queued motions in order, updates CurrentMotion and raises TargetReached after each. Stop
 * cancels the worker and waits for it, leaving the interrupted motion at the head of the queue
 * with its remaining time reduced, so Continue resumes it. Reset also clears the queue and reseeds
 * the generator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;


namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// Simulates the motion executions with delay
  /// </summary>
  public class DelayedMotionSimulationExecution : IMotionExecution, IDisposable, System.ComponentModel.INotifyPropertyChanged
  {
    private readonly IE6Pos            cartesianPosition;
    private readonly IE6Axis           axisPosition;
    /// <summary>
    /// The head of the queue is the motion being waited out; it is dequeued only after its wait
    /// completes, so a stopped motion stays at the head.
    /// </summary>
    private readonly Queue<DelayedMotion> motionQueue;
    private readonly TimeSpan             minMotionTime;
    private readonly TimeSpan             maxMotionTime;
    /// <summary>
    /// Guards isExecuting, executeCancellation, executeTask and the empty-queue checks between
    /// callers and the worker task.
    /// </summary>
    private readonly object               executeLock;

    /// <summary>
    /// Seeded with 123, so the sequence of simulated durations is the same after construction and
    /// after each Reset.
    /// </summary>
    private Random random;
    private bool   disposed;
    /// <summary>
    /// True from the moment a worker task is started until that worker's finally block runs; it
    /// keeps a second worker from starting.
    /// </summary>
    private bool   isExecuting;

    [CanBeNull]
    private Task executeTask;

    [CanBeNull]
    private CancellationTokenSource executeCancellation;

    [CanBeNull]
    private DelayedMotion currentMotion;

    /// <summary>
    /// Simulated motions last between 2 and 8 seconds.
    /// </summary>
    public DelayedMotionSimulationExecution()
    : this( TimeSpan.FromSeconds( 2 ), TimeSpan.FromSeconds( 8 ) )
    {
    }

    public DelayedMotionSimulationExecution( TimeSpan minMotionTime, TimeSpan maxMotionTime )
    {
      this.minMotionTime = minMotionTime;
      this.maxMotionTime = maxMotionTime;

      axisPosition      = new E6Axis();
      cartesianPosition = new E6Pos();
      motionQueue       = new Queue<DelayedMotion>();
      executeLock       = new object();
      isExecuting       = false;
      random            = new Random( 123 );
    }


    public event EventHandler<ErrorsOccurredEventArgs>   ErrorsOccurred;
    public event EventHandler<EventsOccurredEventArgs>   EventsOccurred;
    public event EventHandler<MessagesOccurredEventArgs> MessagesOccurred;
    public event EventHandler<PositionChangedEventArgs>  PositionChanged;
    public event EventHandler<TargetReachedEventArgs>    TargetReached;

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    public void Continue()
    {
      StartExecutionIfRequired();
    }

    public void Stop()
    {
      StopExecution();
    }

    public void Reset()
    {
      StopExecution();
      random = new Random( 123 );
      motionQueue.Clear();
      CurrentMotion = null;
    }

    public Task BrakePath( BrakeMode brakeMode )
    {
      throw new NotSupportedException( "Brake and Continue not supported." );
    }

    public void ContinuePath()
    {
      throw new NotSupportedException( "Brake and Continue not supported." );
    }

    public IE6Pos GetCurrentCartesianPosition()
    {
      return cartesianPosition;
    }

    public IE6Axis GetCurrentJointPositions()
    {
      return axisPosition;
    }

    public void Execute( IMotionCommandBlock motionBlock )
    {
      // Pending motions are not cleared, so new commands are appended after whatever remains,
      // including an interrupted motion with reduced remaining time.
      StopExecution();

      foreach ( var command in motionBlock.Commands )
      {
        if ( MotionCommands.IsTriggerStopWhenOrConstantVelocity( command ) )
          continue;

        var delayedMotion = GetDelayedMotion( command );
        motionQueue.Enqueue( delayedMotion );
      }

      CurrentMotion = motionQueue.FirstOrDefault();

      StartExecutionIfRequired();
    }

    public DelayedMotion CurrentMotion
    {
      get => currentMotion;
      private set
      {
        currentMotion = value;
        OnPropertyChanged( nameof( CurrentMotion ) );
      }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnTargetReached( int targetId )
    {
      TargetReached?.Invoke(
        this,
        new TargetReachedEventArgs( 0, targetId, cartesianPosition, axisPosition ) );
    }

    protected virtual void Dispose( bool disposing )
    {
      if ( disposed )
        return;

      disposed = true;
    }

    protected virtual void OnPropertyChanged( string propertyName )
    {
      PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( propertyName ) );
    }

    private DelayedMotion GetDelayedMotion( IMotionCommand command )
    {
      // NextDouble lies in [0, 1), so the duration lies in [min, max); with 2 s and 8 s and a draw
      // of 0.5 the motion lasts 2 + 6 × 0.5 = 5 s.
      var duration = TimeSpan.FromTicks( minMotionTime.Ticks
                                         + (long)( ( maxMotionTime.Ticks - minMotionTime.Ticks )
                                                   * random.NextDouble() ) );

      return new DelayedMotion( command, duration );
    }

    private void StartExecutionIfRequired()
    {
      lock ( executeLock )
      {
        // Does nothing while a worker is already running or when nothing is queued, so Continue on
        // an empty queue has no effect.
        if ( isExecuting || motionQueue.Count == 0 )
          return;

        isExecuting       = true;
        executeCancellation = new CancellationTokenSource();
        executeTask = Task.Run( () => ExecuteMotion( executeCancellation.Token ) );
      }
    }

    private void ExecuteMotion( CancellationToken cancellationToken )
    {
      try
      {
        while ( true )
        {
          lock ( executeLock )
          {
            if ( motionQueue.Count == 0 )
              return;
          }

          var delayedMotion = motionQueue.Peek();

          // If cancelled, the exception leaves the loop before Dequeue, so the motion stays queued
          // and TargetReached is not raised for it.
          ExecuteMotion( delayedMotion, cancellationToken );
          motionQueue.Dequeue();
          CurrentMotion = motionQueue.FirstOrDefault();
          OnTargetReached( delayedMotion.Command.Id );
        }
      }
      finally
      {
        // Runs on normal completion and on cancellation, which lets StartExecutionIfRequired
        // launch a new worker afterwards.
        lock ( executeLock )
        {
          isExecuting = false;
          executeCancellation.Dispose();
          executeTask = null;
        }
      }
    }

    private void ExecuteMotion( DelayedMotion delayedMotion, CancellationToken cancellationToken )
    {
      var stopwatch = Stopwatch.StartNew();

      try
      {
        if ( delayedMotion.RemainingTime > TimeSpan.Zero )
        {
          Task.Delay( delayedMotion.RemainingTime, cancellationToken ).Wait( cancellationToken );
          stopwatch.Stop();
          delayedMotion.RemainingTime = TimeSpan.Zero;
        }
      }
      catch ( OperationCanceledException )
      {
        stopwatch.Stop();
        // Keeps the unspent part: with 5 s remaining and a cancel after 2 s, 3 s are left for the
        // next run.
        delayedMotion.RemainingTime = TimeSpan.FromTicks( delayedMotion.RemainingTime.Ticks
                                                          - stopwatch.Elapsed.Ticks );
        throw;
      }
    }

    private void StopExecution()
    {
      Task executeTask;

      lock ( executeLock )
      {
        if ( !isExecuting )
          return;

        executeTask = this.executeTask;
        executeCancellation.Cancel();
      }

      // The wait happens outside the lock because the worker's finally block must take the same
      // lock; waiting inside it would deadlock.
      try
      {
        // Blocks until the worker has finished; an OperationCanceledException surfaced from it is
        // swallowed.
        executeTask.GetAwaiter().GetResult();
      }
      catch ( OperationCanceledException )
      {
      }
    }
  }
}
