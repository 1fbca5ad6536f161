/*
 * Runs an action until it succeeds. After a failure whose exception the caller's predicate
 * accepts, it pauses through an injectable delayer and tries again. It rethrows when the predicate
 * rejects the exception or the attempts run out.
 */
using System;

namespace BelneVel.DeploymentPackage.Installer.Helper
{
    public class Retry
    {
        private readonly System.Action actionToRetry;
        private readonly IDelayer delayer;

        public Retry(System.Action actionToRetry)
            : this(actionToRetry, new ThreadDelayer())
        {
            this.actionToRetry = actionToRetry;
        }

        internal Retry(System.Action actionToRetry, IDelayer delayer)
        {
            this.actionToRetry = actionToRetry;
            this.delayer = delayer;
        }

        public void While(
            Func<Exception, bool> retryOnException, TimeSpan pauseBetweenRetries, TimeSpan maximumPause)
        {
            if (actionToRetry == null)
            {
                throw new InvalidOperationException("actionToRetry must not be null.");
            }
            
            // The number of attempts allowed, rounded half away from zero. A 5 s maximum with 1 s
            // pauses gives 5 attempts and 4 pauses. A maximum under half a pause gives 0, which
            // still allows the single first attempt.
            int pauses = (int)Math.Round((float)maximumPause.TotalMilliseconds / pauseBetweenRetries.TotalMilliseconds, MidpointRounding.AwayFromZero);
            var retry = 0;
            bool success = false;
            do
            {
                try
                {
                    actionToRetry();
                    success = true;
                }
                catch (Exception ex)
                { 
                    // With pauses = 5, the fifth failure (retry 4) is rethrown with its original
                    // stack trace and no pause after it.
                    if (!retryOnException(ex) || retry >= pauses - 1)
                    {
                        throw;
                    }

                    delayer.Delay(pauseBetweenRetries);
                    retry++;
                }
            }
            while (!success && retry < pauses);
        }
    }
}
