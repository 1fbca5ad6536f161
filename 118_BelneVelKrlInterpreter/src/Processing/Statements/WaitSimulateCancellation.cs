/*
 * Pairs the interpreter's cancellation token with a private simulate source, so a wait can end
 * through either cancellation or Simulate, and SimulateRequested tells which of them fired.
 */
using System;
using System.Threading;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    public class WaitSimulateCancellation : IDisposable
    {
        private readonly CancellationTokenSource simulateSource;
        private readonly CancellationTokenSource linkedTokenSource;

        private bool disposed;

        public WaitSimulateCancellation(CancellationToken cancellationToken)
        {
            simulateSource = new CancellationTokenSource();
            linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, simulateSource.Token);

            SimulateRequested = false;
        }

        /// <summary>
        /// The disposed flag makes every Dispose call after the first one do nothing.
        /// </summary>
        public void Dispose()
        {
            if(disposed)
                return;

            disposed = true;

            simulateSource.Dispose();
            linkedTokenSource.Dispose();
        }
        public bool SimulateRequested { get; private set; }
        public CancellationToken Token => linkedTokenSource.Token;
        /// <summary>
        /// The flag is set before cancelling, so code that catches the resulting
        /// OperationCanceledException already sees SimulateRequested as true. After Dispose this
        /// call does nothing.
        /// </summary>
        public void Simulate()
        {
            if(disposed)
                return;

            SimulateRequested = true;
            simulateSource.Cancel();
        }
    }
}
