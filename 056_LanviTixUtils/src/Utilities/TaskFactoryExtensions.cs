/*
 * Typed wrappers over the object-state overloads of Task.ContinueWith and TaskFactory.StartNew.
 * The state object travels as the task state and is cast back to TInput inside the wrapping
 * lambda. A null task, factory, action or state throws before any task is created, so the cast
 * always receives the original non-null state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.Utils.Utilities
{
    public static class TaskFactoryExtensions
    {
        public static Task ContinueWith<TInput>(this Task task, Action<Task, TInput> action, TInput state, CancellationToken cancellationToken) where TInput : class
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // No scheduler is passed, so the continuation runs on TaskScheduler.Current as of this
            // call; a token cancelled before the continuation starts cancels it.
            return task.ContinueWith(((t, p) => action(t, p as TInput)), state, cancellationToken);
        }

        public static Task StartNew<TInput>(this TaskFactory taskFactory, Action<TInput> action, TInput state, CancellationToken cancellationToken) where TInput : class
        {
            if (taskFactory == null)
            {
                throw new ArgumentNullException(nameof(taskFactory));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // No scheduler is passed, so the task runs on the factory's own scheduler, or on
            // TaskScheduler.Current when the factory has none.
            return taskFactory.StartNew(parameter => action(parameter as TInput), state, cancellationToken);
        }

        public static Task StartNew<TInput>(this TaskFactory taskFactory, Action<TInput> action, TInput state, CancellationToken cancellationToken, TaskCreationOptions creationOptions) where TInput : class
        {
            if (taskFactory == null)
            {
                throw new ArgumentNullException(nameof(taskFactory));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // Unlike the overload above, this one always schedules on TaskScheduler.Default,
            // whatever the factory's or the current scheduler is.
            return taskFactory.StartNew(parameter => action(parameter as TInput), state, cancellationToken, creationOptions, TaskScheduler.Default);
        }
    }
}
