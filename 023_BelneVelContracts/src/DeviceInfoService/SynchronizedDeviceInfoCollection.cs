using System;
using System.Collections.Generic;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>Specialized, synchronized collection of <see cref="DeviceInfo" /> instances.</summary>
	public class SynchronizedDeviceInfoCollection : SynchronizedKeyedCollection<string, DeviceInfo>
	{
		/// <summary>Secondary CTOR to import items from source.</summary>
		/// <param name="items">Source collection of items.</param>
		public SynchronizedDeviceInfoCollection(IEnumerable<DeviceInfo> items)
		{
			// Calling AddRange here throws ArgumentNullException when items is null.
			AddRange(items);
		}

		/// <summary>Secondary CTOR to import items from source.</summary>
		/// <param name="items">Source collection of items.</param>
		public SynchronizedDeviceInfoCollection(IEnumerable<FullDeviceInfo> items)
		{
			AddRange(items);
		}

		/// <summary>Adds a range of items to the collection.</summary>
		/// <param name="items">Collection of items to add.</param>
		public void AddRange(IEnumerable<DeviceInfo> items)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}

			// The lock makes the whole range appear at once to other users of SyncRoot; a
			// duplicate Id throws partway, leaving the earlier items added.
			lock (SyncRoot)
			{
				foreach (var item in items)
				{
					Add(item);
				}
			}
		}

		/// <summary>Adds a range of items to the collection.</summary>
		/// <param name="items">Collection of items to add.</param>
		public void AddRange(IEnumerable<FullDeviceInfo> items)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}

			lock (SyncRoot)
			{
				foreach (var item in items)
				{
					// A FullDeviceInfo is added under the DeviceInfo key of its Id.
					Add(item);
				}
			}
		}

		/// <summary>Method for the getting component key.</summary>
		/// <param name="item">Data item.</param>
		/// <returns>Unique component key.</returns>
		protected override string GetKeyForItem(DeviceInfo item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}

			// A null Id cannot serve as a key and is rejected by the keyed collection.
			return item.Id;
		}
	}
}
