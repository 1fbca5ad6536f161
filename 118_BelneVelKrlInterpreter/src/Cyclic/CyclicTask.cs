/*
 * Runs an action repeatedly on the thread pool. After a start-up delay in milliseconds, a
 * background loop starts the action every 12 ms. The loop ends when Stop clears IsRunning or the
 * cancellation token is signalled. The statement type and id are stored so callers can tell which
 * statement the task serves.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Cyclic
{
    internal class CyclicTask : ICyclicTask
    {
        private readonly Action action;
        /// <summary>
        /// Period in milliseconds between two starts of the action.
        /// </summary>
        private readonly int msInterpolation = 12;

        public CyclicTask(Type statementType, string statementId, Action action, int startUpDelay)
        {
            this.StatementType = statementType;
            this.StatementId = statementId;
            this.StartUpDelay = startUpDelay;
            this.action = action;
        }
        
        /// <inheritdoc />
        public string StatementId { get; }

        /// <inheritdoc />
        public bool IsRunning { get; private set; }

        /// <inheritdoc />
        public Type StatementType { get; }

        /// <inheritdoc />
        public void Start(CancellationToken cancelToken)
        {
            // Start returns at once; IsRunning becomes true only when this pool task begins.
            Task.Run(() =>
            {
                this.IsRunning = true;

                //// Wait for start up delay
                Task.Delay(this.StartUpDelay, cancelToken).Wait(cancelToken);

                while (this.IsRunning)
                {
                    if (cancelToken.IsCancellationRequested) break;

                    //// Execute the action
                    Task.Run(this.action, cancelToken);

                    //// Wait for interpolation cycle time
                    Task.Delay(this.msInterpolation, cancelToken).Wait(cancelToken);
                }
            }, cancelToken);
        }

        /// <inheritdoc />
        public void Stop()
        {
            this.IsRunning = false;
        }

        /// <inheritdoc />
        public int StartUpDelay { get; }
    }
}
