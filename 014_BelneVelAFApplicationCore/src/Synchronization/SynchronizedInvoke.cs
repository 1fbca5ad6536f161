/*
 * Runs delegates on the thread that an ISynchronizeInvoke target belongs to, or directly when the
 * caller is already there. Each overload checks InvokeRequired. If it is true, the overload packs
 * the typed arguments into an object array and calls Invoke, which under the ISynchronizeInvoke
 * contract runs the delegate synchronously on the target's thread and returns its result. If it is
 * false, the overload calls the delegate inline. Either way, the delegate's synchronous part has
 * finished before the method returns.
 */
using JetBrains.Annotations;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BelneVel.AFApplicationCore.Synchronization
{
  public class SynchronizedInvoke : ISynchronizedInvoke
  {
    public SynchronizedInvoke([NotNull] ISynchronizeInvoke synchronizeInvoke)
    {
      this.synchronizeInvoke = synchronizeInvoke ?? throw new ArgumentNullException(nameof(synchronizeInvoke));
    }

    /// <summary>
    /// Invoke gets null as its argument array because this delegate takes no parameters. The inline
    /// branch skips marshalling when no thread switch is needed.
    /// </summary>
    public void Synchronize(Action action)
    {
      if (this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(action, null);
      else
        action();
    }

    /// <summary>
    /// The array holds one element per delegate parameter, in order, and value-type arguments are
    /// boxed into it.
    /// </summary>
    public void Synchronize<T>(Action<T> action, T argument)
    {
      if (this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(action, new object[] { argument });
      else
        action(argument);
    }

    public void Synchronize<TArg1, TArg2>(Action<TArg1, TArg2> action, TArg1 argument1, TArg2 argument2)
    {
      if (this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(action, new object[] { argument1, argument2 });
      else
        action(argument1, argument2);
    }

    public void Synchronize<TArg1, TArg2, TArg3>(Action<TArg1, TArg2, TArg3> action, TArg1 argument1, TArg2 argument2, TArg3 argument3)
    {
      if (this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(action, new object[] { argument1, argument2, argument3 });
      else
        action(argument1, argument2, argument3);
    }

    public void Synchronize<TArg1, TArg2, TArg3, TArg4>(Action<TArg1, TArg2, TArg3, TArg4> action, TArg1 argument1, TArg2 argument2, TArg3 argument3, TArg4 argument4)
    {
      if (this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(action, new object[] { argument1, argument2, argument3, argument4 });
      else
        action(argument1, argument2, argument3, argument4);
    }

    /// <summary>
    /// The marshalled branch receives the delegate's return value as object and casts it to Task.
    /// Both branches therefore hand back the same Task the function produced, and awaiting it waits
    /// for the work itself, not just the dispatch.
    /// </summary>
    public Task SynchronizeAsync(Func<Task> action)
    {
      return
        this.synchronizeInvoke.InvokeRequired
        ? (Task)this.synchronizeInvoke.Invoke(action, null)
        : action();
    }

    public Task SynchronizeAsync<T>(Func<T, Task> action, T argument)
    {
      return
        this.synchronizeInvoke.InvokeRequired
        ? (Task)this.synchronizeInvoke.Invoke(action, new object[] { argument })
        : action(argument);
    }

    public Task SynchronizeAsync<TArg1, TArg2>(Func<TArg1, TArg2, Task> action, TArg1 argument1, TArg2 argument2)
    {
      return
        this.synchronizeInvoke.InvokeRequired
        ? (Task)this.synchronizeInvoke.Invoke(action, new object[] { argument1, argument2 })
        : action(argument1, argument2);
    }

    public Task SynchronizeAsync<TArg1, TArg2, TArg3>(Func<TArg1, TArg2, TArg3, Task> action, TArg1 argument1, TArg2 argument2, TArg3 argument3)
    {
      return
        this.synchronizeInvoke.InvokeRequired
        ? (Task)this.synchronizeInvoke.Invoke(action, new object[] { argument1, argument2, argument3 })
        : action(argument1, argument2, argument3);
    }

    public Task SynchronizeAsync<TArg1, TArg2, TArg3, TArg4>(Func<TArg1, TArg2, TArg3, TArg4, Task> action, TArg1 argument1, TArg2 argument2, TArg3 argument3, TArg4 argument4)
    {
      return
        this.synchronizeInvoke.InvokeRequired
        ? (Task)this.synchronizeInvoke.Invoke(action, new object[] { argument1, argument2, argument3, argument4 })
        : action(argument1, argument2, argument3, argument4);
    }

    /// <summary>
    /// This target decides, through InvokeRequired, whether a call must be marshalled.
    /// </summary>
    [NotNull]
    private readonly ISynchronizeInvoke synchronizeInvoke;
  }
}
