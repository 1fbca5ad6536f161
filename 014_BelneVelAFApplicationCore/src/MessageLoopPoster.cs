using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// This timer will wake up the main thread every x ms using an asynchonous message from
    /// the timer thread. This message has no receiver and will therefore deliver an error. But it will wake
    /// the main message loop and will execute all other processes (like synchronization with the Dispatcher)
    /// </summary>
    public class MessageLoopPoster : IDisposable
    {
        private readonly Timer timer;

        //flag: Has Dispose already been called?
        private bool disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageLoopPoster()
        {
            timer = new Timer(OnTimerTick);
            // First tick after 500 ms, then every 200 ms, on a thread-pool thread.
            timer.Change(500, 200);
        }

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        /// <summary>
        /// Dispose the timer. Stop to post messages when done.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// There is no finalizer, so the disposing=false path does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Check to see if Dispose has already been called.
                if (disposed)
                    return;

                // Free other state (managed objects).
                timer.Dispose();
                // Set a flag saying that we have already been disposed.
                disposed = true;
            }
        }

        private void OnTimerTick(object sender)
        {
            // Ensure synchronisation with main thread.
            var syncInvoke = TheApplication.MainUIParent.GetSynchronizeInvoke();
            if (syncInvoke.InvokeRequired)
            {
                // Re-enters this method on the UI thread, so the post below is always issued from
                // the UI thread.
                syncInvoke.BeginInvoke(new Action<object>(OnTimerTick), new [] { sender });
                return;
            }

            // Wake up main thread
            PostMessage(TheApplication.MainUIParent.Handle, 0, 0, 0);
        }
    }
}
