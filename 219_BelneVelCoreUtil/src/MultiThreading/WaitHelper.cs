namespace BelneVel.CoreUtil.MultiThreading
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Waits for a condition while keeping a message loop of the calling thread responsive.
    /// </summary>
    public static class WaitHelper
    {
        private const int PollIntervalMilliseconds = 10;

        /// <summary>
        /// Polls <paramref name="condition"/> until it is true; on a thread running a message loop,
        /// pending messages are processed between the polls.
        /// </summary>
        public static void WaitWithoutBlockingThread(Func<bool> condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            while (!condition())
            {
                if (Application.MessageLoop)
                {
                    Application.DoEvents();
                }

                Thread.Sleep(PollIntervalMilliseconds);
            }
        }
    }
}
