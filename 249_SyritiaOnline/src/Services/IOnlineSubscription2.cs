using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// A set of items whose values the controller sends while the subscription is active. Item
    /// changes take effect with <see cref="ApplyChanges"/>.
    /// </summary>
    public interface IOnlineSubscription2
    {
        string Name { get; }

        bool Active { get; set; }

        IList<IOnlineItem> OnlineItems { get; }

        int CyclesBeforeTransmission { get; set; }

        int PostCycles { get; set; }

        string TaskName { get; set; }

        int TimeInterval { get; set; }

        int TotalCycles { get; set; }

        IList<TriggerRpnItem> TriggerCondition { get; }

        int UpdateRate { get; set; }

        event EventHandler<OnlineNotification2EventArgs> Notification;

        void AddItem(string itemId, object clientHandle);

        void DeleteItem(object clientHandle);

        IOnlineItem FindItem(object clientHandle);

        void ApplyChanges();

        void Destroy();
    }
}
