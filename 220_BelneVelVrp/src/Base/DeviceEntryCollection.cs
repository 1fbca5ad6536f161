using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using JetBrains.Annotations;

namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Manages a collection of <see cref="DeviceEntryBase"/> entries.
    /// Stores all entries both as a collection and in an internal dictionary
    /// for fast lookups.
    /// </summary>
    /// <typeparam name="T">Type of items.</typeparam>
    public class DeviceEntryCollection<T>
        where T : DeviceEntryBase
    {
        #region fields

        /// <summary>
        /// Collection of entries.
        /// </summary>
        [NotNull]
        private readonly ObservableCollection<T> entries = new ObservableCollection<T>();

        /// <summary>
        /// Mapping from address to entry.
        /// </summary>
        [NotNull]
        private readonly Dictionary<IPAddress, T> mapByAddress = new Dictionary<IPAddress, T>();

        #endregion fields

        #region public Properties

        /// <summary>
        /// Gets the collection of device entries.
        /// </summary>
        [NotNull]
        public ObservableCollection<T> Entries
        {
            get
            {
                return entries;
            }
        }

        #endregion public Properties

        #region public methods

        /// <summary>
        /// Clears the entries.
        /// </summary>
        public void Clear()
        {
            entries.Clear();
            mapByAddress.Clear();
        }

        /// <summary>
        /// Tries to add the specified device entry.
        /// </summary>
        /// <param name="device">
        /// The <typeparamref name="T"/> instance to add (must not be <c>null</c>).
        /// </param>
        /// <param name="index">
        /// The index (must be non-negative or -1 in order to add at the end).
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if this device has been added, <c>false</c> if an entry with the same base address
        /// already exists.
        /// </returns>
        public bool TryAdd([NotNull] T device, int index)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // The key is BaseAddress. IPAddress compares by value, so a second entry with an equal
            // address counts as a duplicate. An entry without Init has a null address, which the
            // dictionary rejects.
            var addr = device.BaseAddress;

            if (mapByAddress.ContainsKey(addr))
            {
                return false;
            }

            // An out-of-range index, including Count, appends instead of throwing.
            if (index < 0 || index >= entries.Count)
            {
                // add device at end of the list
                entries.Add(device);
            }
            else
            {
                entries.Insert(index, device);
            }

            // Entries and the map must stay in step; changing Entries directly bypasses the map.
            mapByAddress[addr] = device;

            return true;
        }

        /// <summary>
        /// Tries to remove specified device entry.
        /// </summary>
        /// <param name="device">
        /// Device to remove (must not be <c>null</c>).
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if the device has been found and removed, otherwise <c>false</c>.
        /// </returns>
        public bool TryRemove([NotNull] T device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            var addr = device.BaseAddress;

            if (!mapByAddress.ContainsKey(addr))
            {
                return false;
            }

            // Removes the stored instance, which may be another object with the same address as
            // the argument.
            entries.Remove(mapByAddress[addr]);
            mapByAddress.Remove(addr);

            return true;
        }

        /// <summary>
        /// Tries to remove device entry with specified address.
        /// </summary>
        /// <param name="address">
        /// Address of device to find and remove.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if the device has been found and removed, otherwise <c>false</c>.
        /// </returns>
        public bool TryRemoveByAddress([NotNull] IPAddress address)
        {
            // A null address makes ContainsKey throw ArgumentNullException.
            return mapByAddress.ContainsKey(address) && TryRemove(mapByAddress[address]);
        }

        /// <summary>
        /// Retrieves the <typeparamref name="T"/> instance with the specified address.
        /// </summary>
        /// <param name="address">The address to search for (must not be <c>null</c>).</param>
        /// <returns>
        /// Returns the found <typeparamref name="T"/> instance, or <c>default(T)</c>
        /// if there is no device with the specified address within this collection.
        /// </returns>
        [CanBeNull]
        public T GetByAddress([NotNull] IPAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (!mapByAddress.ContainsKey(address))
            {
                return null;
            }

            return mapByAddress[address];
        }

        /// <summary>
        /// Queries if this collection contains a <typeparamref name="T"/> instance with
        /// the denoted address.
        /// </summary>
        /// <param name="address">The address to check (must not be <c>null</c>).</param>
        /// <returns>Returns <c>true</c> if this collection contains such an instance.</returns>
        public bool Contains([NotNull] IPAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            return mapByAddress.ContainsKey(address);
        }

        #endregion public methods

        /// <summary>
        /// Asserts the consistency.
        /// </summary>
        [Conditional("DEBUG")]
        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
        private void AssertConsistency()
        {
            foreach (var device in entries)
            {
                mapByAddress.ContainsKey(device.BaseAddress);
            }
        }
    }
}
