using System;
using System.ComponentModel;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// This class has been created to support backward compatible registration of the <see cref="ISynchronizeInvoke"/>
    /// interface. This interface has been moved to System.ComponentModel namespace. However old components are expecting this
    /// interface when retrieving this instance from the component framework.
    /// </summary>
    internal class SyncronizeInvokeImpl : ISynchronizeInvoke
    {
        public bool InvokeRequired
        {
            // Always reports false so callers invoke directly on their own thread and never reach
            // BeginInvoke, which is not supported.
            get { return false; }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            throw new NotSupportedException();
        }

        public object EndInvoke(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        public object Invoke(Delegate method, object[] args)
        {
            // Runs synchronously on the calling thread; exceptions from the target arrive wrapped
            // in TargetInvocationException.
            return method.DynamicInvoke(args);
        }
    }
}
