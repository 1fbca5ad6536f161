using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Forces controller variables to fixed values.
    /// </summary>
    public interface IForceService
    {
        /// <summary>
        /// Ids of the variables forced now.
        /// </summary>
        ICollection<string> ForcedVariables { get; }

        event EventHandler ForcedVariablesChanged;

        IAsyncResult BeginForceVariable(string itemId, object value, AsyncCallback callback, object state);

        void EndForceVariable(IAsyncResult result);

        IAsyncResult BeginUnforceVariable(string itemId, AsyncCallback callback, object state);

        void EndUnforceVariable(IAsyncResult result);
    }
}
