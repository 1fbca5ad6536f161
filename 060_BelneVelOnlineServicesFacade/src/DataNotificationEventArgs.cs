using System;
using System.Collections.Generic;

using BelneVel.Contracts.DataAccess;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Argument class for the data notification event.
    /// </summary>
    public class DataNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataNotificationEventArgs"/> class.
        /// </summary>
        /// <param name="data">The data notification.</param>
        public DataNotificationEventArgs(IList<DataValue> data)
        {
            // The list is kept as given, so later changes by the caller show through this
            // property.
            Data = data;
        }

        /// <summary>
        /// Gets the data notification.
        /// </summary>
        /// <value>The data notification.</value>
        public IList<DataValue> Data { get; private set; }
    }
}
