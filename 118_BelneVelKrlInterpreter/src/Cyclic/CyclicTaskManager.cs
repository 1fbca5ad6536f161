/*
 * Tracks an interpreter's background work: cyclic flags keyed by index, repeating tasks keyed by
 * statement type and id, and timed pulses keyed by signal name. Registering under an existing key
 * replaces the previous entry after disposing, stopping or discarding it. A pulse sets its signal
 * at once, and when its time elapses OnPulseTimeReached removes its entry and inverts the signal.
 * Reset ends all flags and forces pending pulses to finish, and Dispose additionally stops every
 * task.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Cyclic
{
    internal class CyclicTaskManager : IMutableCyclicTaskManager
    {
        private readonly ConcurrentDictionary<int, ICyclicFlag> cyclicFlags;
        private readonly List<ICyclicTask> cyclicTasks;
        private readonly ConcurrentDictionary<string, IPulse> pulses;
        private bool disposed;

        public CyclicTaskManager()
        {
            cyclicFlags = new ConcurrentDictionary<int, ICyclicFlag>();
            cyclicTasks = new List<ICyclicTask>();
            pulses = new ConcurrentDictionary<string, IPulse>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IReadOnlyDictionary<int, ICyclicFlag> CyclicFlags => cyclicFlags;

        public IReadOnlyList<ICyclicTask> ActiveTasks => cyclicTasks;

        public void RegisterCyclicFlag(int index, IMemoryValue memoryValue, IKrlExpression expression, IFunctionStack functionStack)
        {
            // Replacing a flag disposes the old one when it is disposable, so at most one flag
            // stays registered per index.
            if (cyclicFlags.TryRemove(index, out var oldFlag))
            {
                (oldFlag as IDisposable)?.Dispose();
            }

            var flag = new CyclicFlag(index, memoryValue, expression, functionStack);
            if (!cyclicFlags.TryAdd(index, flag))
            {
                // TryAdd can only fail if another caller added the same index between the removal
                // above and this add.
                throw new InvalidOperationException("Could not register new cyclic flag.");
            }
        }

        public void RunCyclicTask(Type statementType, string id, Action action, CancellationToken cancelToken)
        {
            RunCyclicTask(statementType, id, action, 0, cancelToken);
        }

        public void RunCyclicTask(Type statementType, string id, Action action, int delay, CancellationToken cancelToken)
        {
            // Any task with the same type and id is stopped first, keeping one task per key;
            // StopCyclicTask's SingleOrDefault relies on that.
            StopCyclicTask(statementType, id);

            // The delay argument is passed on to the task as its start-up delay.
            var cyclicTask = new CyclicTask(statementType, id, action, delay);
            cyclicTasks.Add(cyclicTask);
            cyclicTask.Start(cancelToken);
        }

        public void StopCyclicTask(Type statementType, string id, Action finalAction = null)
        {
            var task = cyclicTasks.SingleOrDefault(x => x.StatementType == statementType && x.StatementId == id);
            if (task != null)
            {
                if (task.IsRunning)
                {
                    task.Stop();
                }

                cyclicTasks.Remove(task);
            }

            // The final action runs on the thread pool without being awaited, and it runs even
            // when no matching task was found.
            if (finalAction != null)
            {
                Task.Run(finalAction);
            }
        }

        public void RegisterPulse(IMemoryValue signal, bool state, TimeSpan timeSpan)
        {
            // A pulse already running on this signal is discarded without its end-of-pulse reset,
            // so the signal stays in the new state until the new pulse ends.
            if (pulses.TryRemove(signal.Name, out var oldPlus))
            {
                if (oldPlus is Pulse otp)
                {
                    otp.Discard();
                }
            }

            // The signal takes the pulse state immediately with the System requester. For example,
            // state true for 500 ms sets it true now and false about 500 ms later.
            signal.SetValue(state, Requesters.System);

            var pulse = new Pulse(signal, state, timeSpan, OnPulseTimeReached);
            if (pulses.TryAdd(signal.Name, pulse))
            {
                pulse.Start();
            }
        }

        public void WaitForCompletedPulses(CancellationToken cancellationToken)
        {
            // Polls every 50 ms until all pulses have ended or cancellation is requested, and
            // returns without throwing on cancellation.
            while (pulses.Count > 0 && !cancellationToken.IsCancellationRequested)
            {
                Task.Delay(50).Wait();
            }
        }

        public void Reset()
        {
            foreach (var disposable in cyclicFlags.Values.OfType<IDisposable>())
            {
                disposable.Dispose();
            }

            cyclicFlags.Clear();

            // Pending pulses are finished immediately rather than discarded, so each signal is set
            // to the inverse of its pulse state before the dictionary is cleared.
            foreach (var pulse in pulses.Values.OfType<Pulse>())
            {
                pulse.ExecuteImmidiate();
            }

            pulses.Clear();
        }

        public IReadOnlyDictionary<string, IPulse> Pulses => pulses;

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call with disposing true does any work, and disposed is set even when
            // disposing is false.
            if (!disposed & disposing)
            {
                Reset();
                StopCyclicTasks();
            }

            disposed = true;
        }

        private void OnPulseTimeReached(Pulse pulse)
        {
            // The entry is removed by signal name before the signal is inverted.
            pulses.TryRemove(pulse.Name, out _);
            pulse.Signal.SetValue(!pulse.State, Requesters.System);
        }

        private void StopCyclicTasks()
        {
            foreach (var task in ActiveTasks)
            {
                if (task.IsRunning)
                {
                    task.Stop();
                }
            }

            cyclicTasks.Clear();
        }
    }
}
