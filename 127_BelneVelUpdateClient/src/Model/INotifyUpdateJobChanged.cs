/*
 * Declares a contract for types that hold a notification client, which callers can read or replace
 * through one property.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;


namespace BelneVel.Update.Client.Model
{
    using Microsoft.AspNet.SignalR.Client;

    ///<summary>
    ///Interface for notification client support
    ///</summary>
    public interface INotifyUpdateJobChanged
    {
        /// <summary>
        /// Settable, so a client can be attached after construction; the interface itself does not
        /// reject null.
        /// </summary>
        IUpdateNotificationClient NotificationClient
        {
            get;
            set;
        }

    }
}
