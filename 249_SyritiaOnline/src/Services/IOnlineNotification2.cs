using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// One batch of values sent for a subscription.
    /// </summary>
    public interface IOnlineNotification2
    {
        int PreTriggerValueCount { get; }

        int PostTriggerValueCount { get; }

        int ValueCount { get; }

        IEnumerable<IOnlineValue> Values { get; }
    }
}
