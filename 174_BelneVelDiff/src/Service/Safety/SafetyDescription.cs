/*
 * Keeps a controller's list of safety device entries, keyed by device GUID, and lets callers add,
 * look up, re-ID or remove entries. Each method that adds, changes or removes an entry first
 * checks for it through HasSafetyDeviceData. Adding needs the GUID to be absent, and updating or
 * removing needs it to be present; otherwise InvalidOperationException is thrown. ToString lists
 * the entries one per line.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using System;
using System.Linq;
using System.Text;

namespace BelneVel.Diff.Service.Safety
{
    class SafetyDescription : ISafetyDescription
    {
        #region Fields

        /// <summary>
        /// Backing list in insertion order; GUIDs stay unique only because AddSafetyIdData rejects
        /// duplicates.
        /// </summary>
        private readonly IList<ISafetyDeviceData> safetyDeviceData = new List<ISafetyDeviceData>();

        #endregion Fields

        #region Constructors and Destructors

        public SafetyDescription([NotNull] IDeviceController owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Owner = owner;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public IDeviceController Owner { get; }

        /// <summary>
        /// Returns the field itself, not a copy, so callers see later additions and removals.
        /// </summary>
        public IEnumerable<ISafetyDeviceData> SafetyDeviceData
        {
            get
            {
                return safetyDeviceData;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        public void UpdateSafetyIdData(ISafetyDeviceData newSafetyDevice)
        {
            if (newSafetyDevice == null)
            {
                throw new ArgumentNullException("newSafetyDevice");
            }
            if (!HasSafetyDeviceData(newSafetyDevice))
            {
                throw new InvalidOperationException("newSafetyDevice does not match any contained device type");
            }

            // Only SafetyId is copied onto the stored entry, and that object stays in the list, so
            // other holders of it see the new ID.
            var device = safetyDeviceData.FirstOrDefault(safety => safety.DeviceGuid == newSafetyDevice.DeviceGuid);
            if (device != null)
            {
                device.SafetyId = newSafetyDevice.SafetyId;
            }
        }

        public ISafetyDeviceData RemoveSafetyDeviceData(ISafetyDeviceData deviceToRemove)
        {
            if (deviceToRemove == null)
            {
                throw new ArgumentNullException("deviceToRemove");
            }
            if (!HasSafetyDeviceData(deviceToRemove))
            {
                throw new InvalidOperationException("deviceToRemove does not match any contained device type");
            }

            var removeEntry = safetyDeviceData.FirstOrDefault(safety => safety.DeviceGuid == deviceToRemove.DeviceGuid);
            if (removeEntry != null)
            {
                safetyDeviceData.Remove(removeEntry);
            }

            // Returns the stored instance that was removed, which can be a different object from
            // the argument that carries the same GUID.
            return removeEntry;
        }

        public bool HasSafetyDeviceData(ISafetyDeviceData deviceData)
        {
            if (deviceData == null)
            {
                throw new ArgumentNullException("deviceData");
            }

            // Matches on DeviceGuid alone, so two entries with the same GUID but different safety
            // IDs count as the same device.
            return safetyDeviceData.Any(safety => safety.DeviceGuid == deviceData.DeviceGuid);
        }

        public void AddSafetyIdData(ISafetyDeviceData newSafetyDevice)
        {
            if (newSafetyDevice == null)
            {
                throw new ArgumentNullException("newSafetyDevice");
            }
            if (HasSafetyDeviceData(newSafetyDevice))
            {
                throw new InvalidOperationException("device already exists with DeviceGuid: " + newSafetyDevice.DeviceGuid);
            }

            safetyDeviceData.Add(newSafetyDevice);
        }

        #endregion Public Methods and Operators

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            foreach (var safetyDevice in SafetyDeviceData)
            {
                // Every entry ends with a newline, so an empty description gives an empty string
                // and a filled one ends with a trailing newline.
                stringBuilder.Append($"{safetyDevice}\n");
            }
            return stringBuilder.ToString();
        }
    }
}
