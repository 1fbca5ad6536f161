/*
 * Writes follow the Begin/End asynchronous pattern: EndWriteVariables takes the IAsyncResult that
 * BeginWriteVariables returned or handed to its callback.
 */
using System;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Reads and writes controller variables.
    /// </summary>
    public interface IDataAccessService2
    {
        IOnlineSubscription2 CreateSubscription(string name);

        IAsyncResult BeginWriteVariables(string[] itemIds, object[] values, AsyncCallback callback, object state);

        void EndWriteVariables(IAsyncResult result);
    }
}
