using System.Threading;
using BelneVel.BackupManagerService.Interfaces;

namespace BelneVel.BackupManagerService.Implementation
{
  /// <summary>
  /// Serialises access to the shared startup-token storage across processes through a named global
  /// mutex.
  /// </summary>
  public class ProcessInspector : IProcessInspector
  {
    private readonly ICrossProcessStorage storage = new CrossProcessStorage(1);
    private const string ProcessInspectorMutex = @"Global\ProcessInspectorMutex";
    private const int HoursBeforeClearingOut = 1;

    /// <summary>
    /// Add <paramref name="ip"/> to storage for currently executed startup commands.
    /// </summary>
    /// <param name="ip"><see cref="System.Net.IPAddress"/> of the robot controller to add to inspector</param>
    /// <returns>Unique token to identify the startup.</returns>
    public System.Guid AcquireStartupToken(string ip)
    {
      var result = System.Guid.Empty;
      bool obtained;
      // Creating with initiallyOwned true only grants ownership when the mutex is new; otherwise
      // WaitOne blocks without a timeout until it is free.
      using (var mutex = new Mutex(true, ProcessInspectorMutex, out obtained))
      {
        try
        {
          if (!obtained)
          {
            obtained = mutex.WaitOne();
          }
          if (!obtained)
          {
            LogHelper.WriteInfo("AcquireStartupToken: Failed to acquire Mutex for ip {0}.", ip);
          }
          else
          {
            // Guid.Empty is returned when the mutex could not be obtained.
            result = storage.AddValue(ip);
          }
        }
        catch (AbandonedMutexException)
        {
          // Just log and go ahead with the mutex.
          LogHelper.WriteWarning("AcquireStartupToken: fixed AbandonedMutexException for ip {0}.", ip);
          // An AbandonedMutexException from WaitOne still hands ownership to this thread, which is
          // why it is released here.
          mutex.ReleaseMutex();
        }
        finally
        {
          if (obtained)
          {
            mutex.ReleaseMutex();
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Remove unique <paramref name="token"/> from inspector storage for currently
    /// executed startup commands.
    /// </summary>
    /// <param name="token">Unique token to identify the startup.</param>
    public void ReleaseStartupToken(System.Guid token)
    {
      bool obtained;
      // Same locking pattern as AcquireStartupToken, so token add and remove never overlap across
      // processes.
      using (var mutex = new Mutex(true, ProcessInspectorMutex, out obtained))
      {
        try
        {
          if (!obtained)
          {
            obtained = mutex.WaitOne();
          }
          if (!obtained)
          {
            LogHelper.WriteInfo("AcquireStartupToken: Failed to acquire Mutex for token {0}.", token);
          }
          else
          {
            storage.RemoveValue(token);
          }
        }
        catch (AbandonedMutexException)
        {
          // Just log and go ahead with the mutex.
          LogHelper.WriteError("AcquireStartupToken: fixed AbandonedMutexException for token {0}.", token.ToString());
          mutex.ReleaseMutex();
        }
        finally
        {
          if (obtained)
          {
            mutex.ReleaseMutex();
          }
        }
      }
    }

    /// <summary>
    /// Reset storage to its initial state, which means: remove all data.
    /// </summary>
    public void Reset()
    {
      bool obtained;
      // Clears all tokens under the same mutex as add and remove.
      using (var mutex = new Mutex(true, ProcessInspectorMutex, out obtained))
      {
        try
        {
          if (!obtained)
          {
            obtained = mutex.WaitOne();
          }
          if (!obtained)
          {
            LogHelper.WriteInfo("Reset: Failed to acquire Mutex.");
          }
          else
          {
            storage.Reset();
          }
        }
        catch (AbandonedMutexException)
        {
          // Just log and go ahead with the mutex.
          LogHelper.WriteError("Reset: fixed AbandonedMutexException.");
          mutex.ReleaseMutex();
        }
        finally
        {
          if (obtained)
          {
            mutex.ReleaseMutex();
          }
        }
      }
    }
  }
}
