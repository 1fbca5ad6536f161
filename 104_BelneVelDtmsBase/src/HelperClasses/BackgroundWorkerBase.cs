/*
 * Runs the subclass's Execute on a thread of its own. Start, Stop and Restart lock the instance,
 * and a non-null Thread is what marks the worker as running.
 */
using System.Threading;

namespace BelneVel.Dtms.Base.HelperClasses
{
    public abstract class BackgroundWorkerBase
    {
        protected Thread Thread { get; private set; }

        protected abstract void Execute();

        protected abstract void Interrupt();

        public bool IsRunning
        {
            get
            {
                lock (this)
                {
                    return Thread != null;
                }
            }
        }

        public void Start()
        {
            lock (this)
            {
                if (IsRunning) return;

                Thread = new Thread(Execute);
                Thread.Start();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                if (!IsRunning) return;

                // Interrupt must make Execute return; otherwise Join blocks Stop forever while
                // Stop still holds the lock.
                Interrupt();
                Thread.Join();
                Thread = null;
            }
        }

        public void Restart()
        {
            lock (this)
            {
                Stop();
                Start();
            }
        }
    }
}
