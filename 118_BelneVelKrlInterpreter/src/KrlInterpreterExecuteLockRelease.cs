/*
 * The first Dispose ends a Monitor lock that the caller must already hold on lockObj, so a using
 * block releases it. Later Dispose calls do nothing.
 */
using System;
using System.Threading;

namespace BelneVel.KrlInterpreter
{
    internal class KrlInterpreterExecuteLockRelease : IDisposable
    {
        public KrlInterpreterExecuteLockRelease(object lockObj)
        {
            this.lockObj = lockObj;
        }

        public void Dispose()
        {
            if (!disposed)
            {
                Monitor.Exit(lockObj);
            }
        
            disposed = true;
            GC.SuppressFinalize(this);
        }

        private readonly object lockObj;
        private bool disposed;
    }
}
