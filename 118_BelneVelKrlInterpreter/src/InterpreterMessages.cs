/*
 * Stores KRL messages under integer handles, either in a local concurrent dictionary or, when a
 * custom store is given, by forwarding adds, removals, containment checks, counts and listing to
 * it. Each added message can register a removal closure, which ResetOnInterpreterReset or
 * ResetOnLineSelect runs once and then forgets. Handles for the local store come from a counter
 * shared by all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BelneVel.KrlInterpreter
{
  internal class InterpreterMessages : IInterpreterMessages, IDisposable
  {
    private static int handles;

    private readonly List<Action> handlesToRemoveOnReset = new List<Action>();
    private readonly List<Action> handlesToRemoveOnSelect = new List<Action>();
    private readonly IInterpreterMessages customMessages;
    private readonly ConcurrentDictionary<int, KrlMessage> messages = new ConcurrentDictionary<int, KrlMessage>();
    private bool disposed;

    public InterpreterMessages( IInterpreterMessages customMessages ) { this.customMessages = customMessages; }

    public InterpreterMessages() : this( null ) { }

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// The handle is written back into the message; a message of type None is still stored and
    /// registered for reset, but the caller gets 0 instead of its handle.
    /// </summary>
    public int AddMessage( KrlMessage message )
    {
      if ( message == null )
        throw new ArgumentNullException( nameof( message ) );

      int handle;

      if ( customMessages != null )
      {
        handle = customMessages.AddMessage( message );
      }
      else
      {
        handle = GetNextFreeHandle();
        messages.TryAdd( handle, message );
      }

      message.Handle = handle;

      if ( message.Options.ClearOnReset )
        handlesToRemoveOnReset.Add( ( ) => RemoveMessage( handle ) );

      if ( message.Options.ClearOnSelect )
        handlesToRemoveOnSelect.Add( ( ) => RemoveMessage( handle ) );

      return message.Type != MessageType.None ? handle : 0;
    }

    /// <summary>
    /// Without a custom store, handle -1 removes all local messages and drops both pending removal
    /// lists.
    /// </summary>
    public bool RemoveMessage( int handle )
    {
      return customMessages?.RemoveMessage( handle ) ?? TryRemove( handle );
    }

    private bool TryRemove( int handle )
    {
      if ( handle == -1 )
      {
        handlesToRemoveOnReset.Clear();
        handlesToRemoveOnSelect.Clear();
        messages.Clear();
        return true;
      }

      return messages.TryRemove( handle, out var removedMessage );
    }

    public bool ContainsMessage(int handle)
    {
      return customMessages?.ContainsMessage(handle) ?? handle != 0 && messages.ContainsKey(handle);
    }

    /// <summary>
    /// Messages of type None are stored but not counted here.
    /// </summary>
    public int Count => customMessages?.Count ?? messages.Count( m => m.Value.Type != MessageType.None );

    /// <summary>
    /// Reads only the local dictionary, even when a custom store is set; an unknown handle throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public KrlMessage GetMessage( int handle )
    {
      if ( messages.TryGetValue( handle, out var knownMessage ) )
        return knownMessage;

      throw new ArgumentOutOfRangeException( nameof( handle ) );
    }

    public IEnumerable<KrlMessage> GetMessages()
    {
      if ( customMessages != null )
        return customMessages.GetMessages();

      return messages.Values.ToArray();
    }
    public void ResetOnInterpreterReset()
    {
      foreach ( var handleAction in handlesToRemoveOnReset )
        handleAction();

      handlesToRemoveOnReset.Clear();
    }

    public void ResetOnLineSelect()
    {
      foreach (var handleAction in handlesToRemoveOnSelect)
        handleAction();

      handlesToRemoveOnSelect.Clear();
    }

    /// <summary>
    /// The counter starts at 0, so the first handle handed out is 1; Interlocked keeps concurrent
    /// adds from getting the same handle.
    /// </summary>
    private static int GetNextFreeHandle()
    {
      try
      {
        return Interlocked.Increment( ref handles );
      }
      catch ( Exception )
      {
        handles = 1;
        return handles;
      }
    }

    private void Dispose( bool disposing )
    {
      if ( !disposing )
        return;

      if ( disposed )
        return;

      // Runs the pending on-reset removals before disposing the custom store, if that store is
      // disposable.
      ResetOnInterpreterReset();

      ( customMessages as IDisposable )?.Dispose();
      disposed = true;
    }
  }
}
