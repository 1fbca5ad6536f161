/*
 * Holds the cancellation tokens that end or interrupt the interpreter's steps. StopToken is linked
 * to the caller's token and to an inner source, so it fires on an outside cancellation or on Stop.
 * StepStopToken also fires on Interrupt, after which a fresh source is built so later steps can
 * run again. A reader-writer lock lets token reads proceed while Stop, Interrupt and Dispose swap
 * or dispose sources, and exceptions passed to Stop are collected for the Exception property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// Provides cancellation functionality to stop the interpreter on steps inside krl programs.
  /// </summary>
  internal class InterpreterStop : IDisposable
  {
    private readonly CancellationTokenSource innerStopTokenSource;
    private readonly CancellationTokenSource stopTokenSource;
    private readonly ReaderWriterLockSlim    readerWriterLock;
    private readonly List<Exception>         exceptions;

    /// <summary>
    /// Replaced on every Interrupt; only the current instance is linked into
    /// stopOrInterruptTokenSource.
    /// </summary>
    private CancellationTokenSource interruptTokenSource;
    private CancellationTokenSource stopOrInterruptTokenSource;
    private bool                    disposed;

    public InterpreterStop(CancellationToken cancellationToken)
    {
      innerStopTokenSource         = new CancellationTokenSource();
      stopTokenSource              = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, innerStopTokenSource.Token);
      StopToken                    = stopTokenSource.Token;
      interruptTokenSource         = new CancellationTokenSource();
      stopOrInterruptTokenSource   = CancellationTokenSource.CreateLinkedTokenSource(stopTokenSource.Token, interruptTokenSource.Token);
      // With NoRecursion, entering the lock again on the same thread throws
      // LockRecursionException.
      readerWriterLock             = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
      exceptions                   = new List<Exception>(capacity: 1);
    }

    public void Dispose()
    {
      Dispose(disposing: true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Indicates whether a stop is requested.
    /// </summary>
    /// <remarks>
    /// Returns <see langword="true"/> after calling <see cref="Stop()"/>.
    /// </remarks>
    /// <value>
    /// <see langword="true"/> if stop is requested, otherwise <see langword="false"/>.
    /// </value>
    public bool IsStopRequested
    {
      get
      {
        // After Dispose a stop is reported without reading the token.
        if (disposed)
          return true;

        return StopToken.IsCancellationRequested;
      }
    }

    public CancellationToken StopToken { get; }

    public CancellationToken StepStopToken
    {
      get
      {
        // The read lock keeps Interrupt from disposing and replacing the source while its token is
        // taken; a token taken before an Interrupt is cancelled by that Interrupt.
        try
        {
          readerWriterLock.EnterReadLock();

          return stopOrInterruptTokenSource.Token;
        }
        finally
        {
          readerWriterLock.ExitReadLock();
        }
      }
    }

    public Exception Exception
    {
      get
      {
        // No exceptions gives null, one gives that exception, and two or more are wrapped in a new
        // AggregateException on each read.
        if (exceptions.Count == 0)
          return null;

        if (exceptions.Count == 1)
          return exceptions[0];

        return new AggregateException(exceptions);
      }
    }

    /// <summary>
    /// Requests the interpreter to stop. Needs to be called from a different thread than
    /// the one that executes krl program steps.
    /// </summary>
    public void Stop()
    {
      try
      {
        readerWriterLock.EnterWriteLock();

        if (!disposed)
          innerStopTokenSource.Cancel();
      }
      finally
      {
        readerWriterLock.ExitWriteLock();
      }
    }

    public void Stop(Exception exception)
    {
      try
      {
        readerWriterLock.EnterWriteLock();

        if (!disposed)
          innerStopTokenSource.Cancel();

        // The exception is recorded even after Dispose, though the cancel is then skipped.
        exceptions.Add(exception);
      }
      finally
      {
        readerWriterLock.ExitWriteLock();
      }
    }

    /// <summary>
    /// Interrupts the execution and causes the interpreter/execution engine
    /// operate on the new state.
    /// </summary>
    public void Interrupt()
    {
      try
      {
        readerWriterLock.EnterWriteLock();

        if (disposed)
          return;
        
        // Cancels the token handed out for the current step, then builds a new pair linked to the
        // unchanged stop source, so StopToken stays uncancelled and a later Stop still cancels the
        // new step token.
        var localInterruptSource       = interruptTokenSource;
        localInterruptSource.Cancel();
        localInterruptSource.Dispose();

        var localStopOrInterruptSource = stopOrInterruptTokenSource;
        localStopOrInterruptSource?.Dispose();
        interruptTokenSource           = new CancellationTokenSource();
        stopOrInterruptTokenSource     = CancellationTokenSource.CreateLinkedTokenSource(stopTokenSource.Token, interruptTokenSource.Token);
      }
      finally
      {
        readerWriterLock.ExitWriteLock();
      }
    }

    /// <inheritdoc />
    protected virtual void Dispose(bool disposing)
    {
      // Sources are disposed under the write lock, so no StepStopToken read or Interrupt can use
      // them midway.
      if (disposed)
        return;

      if (!disposing)
        return;

      try
      {
        readerWriterLock.EnterWriteLock();
        disposed = true;
        innerStopTokenSource.Dispose();
        stopTokenSource.Dispose();
        interruptTokenSource.Dispose();
        stopOrInterruptTokenSource.Dispose();
      }
      finally
      {
        readerWriterLock.ExitWriteLock();
      }
    }
  }
}
