/*
 * Declares calls that run a delegate in a synchronized context with zero to four typed arguments.
 * The Synchronize overloads take Actions and return nothing. The SynchronizeAsync overloads take
 * Task-returning functions and pass a Task back to the caller. Typed parameters spare callers from
 * building object arrays themselves.
 */
using JetBrains.Annotations;
using System;
using System.Threading.Tasks;

namespace BelneVel.AFApplicationCore.Synchronization
{
  public interface ISynchronizedInvoke
  {
    void Synchronize([NotNull] Action action);
    void Synchronize<T>([NotNull] Action<T> action, T argument);
    void Synchronize<TArg1, TArg2>([NotNull] Action<TArg1, TArg2> action, TArg1 argument1, TArg2 argument2);
    void Synchronize<TArg1, TArg2, TArg3>([NotNull] Action<TArg1, TArg2, TArg3> action, TArg1 argument1, TArg2 argument2, TArg3 argument3);
    void Synchronize<TArg1, TArg2, TArg3, TArg4>([NotNull] Action<TArg1, TArg2, TArg3, TArg4> action, TArg1 argument1, TArg2 argument2, TArg3 argument3, TArg4 argument4);

    Task SynchronizeAsync([NotNull] Func<Task> action);
    Task SynchronizeAsync<T>([NotNull] Func<T, Task> action, T argument);
    Task SynchronizeAsync<TArg1, TArg2>([NotNull] Func<TArg1, TArg2, Task> action, TArg1 argument1, TArg2 argument2);
    Task SynchronizeAsync<TArg1, TArg2, TArg3>([NotNull] Func<TArg1, TArg2, TArg3, Task> action, TArg1 argument1, TArg2 argument2, TArg3 argument3);
    Task SynchronizeAsync<TArg1, TArg2, TArg3, TArg4>([NotNull] Func<TArg1, TArg2, TArg3, TArg4, Task> action, TArg1 argument1, TArg2 argument2, TArg3 argument3, TArg4 argument4);
  }
}
