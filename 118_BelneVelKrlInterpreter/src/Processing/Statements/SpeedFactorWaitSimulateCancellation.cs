/*
 * Combines a WaitSimulateCancellation token with a speed-factor-change signal. Token is cancelled
 * when either the wrapped token is cancelled or the interpreter's SpeedFactorChanged event fires.
 * The first such event sets SpeedFactorChanged and cancels; later events, and any event arriving
 * after Dispose, are ignored. Dispose unsubscribes the handler and disposes both token sources,
 * and calling it again does nothing.
 */
using System;
using System.Threading;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    internal class SpeedFactorWaitSimulateCancellation : IDisposable
    {
        private readonly WaitSimulateCancellation waitSimulateCancellation;
        private readonly IKrlInterpreter interpreter;
        private readonly CancellationTokenSource speedFactorChanged;
        private readonly CancellationTokenSource linkedTokenSource;
        private bool disposed;

        public SpeedFactorWaitSimulateCancellation(WaitSimulateCancellation waitSimulateCancellation, IKrlInterpreter interpreter)
        {
            this.waitSimulateCancellation = waitSimulateCancellation;
            this.interpreter = interpreter;

            speedFactorChanged = new CancellationTokenSource();
            // The linked source cancels as soon as either of its two tokens is cancelled.
            linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(waitSimulateCancellation.Token, speedFactorChanged.Token);
            SpeedFactorChanged = false;

            interpreter.ExecutionCustomization.SpeedFactorChanged += OnSpeedFactorChanged;
        }

        private void OnSpeedFactorChanged(object sender, EventArgs e)
        {
            // After Dispose the token source is already disposed, and calling Cancel on it would
            // throw ObjectDisposedException.
            if (disposed || SpeedFactorChanged)
            {
                return;
            }

            SpeedFactorChanged = true;
            speedFactorChanged.Cancel();
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            interpreter.ExecutionCustomization.SpeedFactorChanged -= OnSpeedFactorChanged;
            speedFactorChanged.Dispose();
            linkedTokenSource.Dispose();
        }

        public bool SimulateRequested => waitSimulateCancellation.SimulateRequested;

        public bool SpeedFactorChanged { get; private set; }

        public CancellationToken Token => linkedTokenSource.Token;
    }
}
