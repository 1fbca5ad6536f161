using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Online
{
    /// <summary>
    /// Keyed by device Id. A duplicate or null Id makes Add throw.
    /// </summary>
    public class DeviceInfoCollection : KeyedCollection<string, FullDeviceInfo>
    {
        /// <summary>
        /// Adds the range of values specified by "items" into this list.
        /// </summary>
        /// <param name="items">A collection of items each of which 
        /// will be added to the end of this collection. null is
        /// invalid.</param>
        public void AddRange(ICollection<FullDeviceInfo> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // The items are added one by one, so a failure leaves the earlier items in the
            // collection.
            foreach (FullDeviceInfo item in items)
                Add(item);
        }

        protected override string GetKeyForItem(FullDeviceInfo item)
        {
            return item.Id;
        }
    }
}
