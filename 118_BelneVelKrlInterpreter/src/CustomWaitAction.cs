using System;
using System.Collections.Generic;
using System.Threading;

namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Method to perform a wait action.
    /// </summary>
    /// <param name="time">The time to perform the wait action.</param>
    /// <param name="cancellationToken">The cancellation token to cancel a long lasting wait action.</param>
    /// <param name="runtimeData">The runtime data of the current step</param>
    public delegate void CustomWaitAction(TimeSpan time, CancellationToken cancellationToken, IDictionary<string, object> runtimeData);
}
