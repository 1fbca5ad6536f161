/*
 * Models a named group that decides device membership by matching a device's GroupName against the
 * group's name, with the default group also taking devices that have no group name. Name changes
 * raise a property change notification through the base class. Groups sort by name, ignoring case.
 * Each instance keeps a reference to the collection passed in when it was created.
 */
using System;
using BelneVel.Common.ViewModel;

namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Represents a group of <see cref="DeviceEntry"/>s. Warning: Do not use the
    /// constructor to create a new group but <see cref="DeviceGroupCollection.CreateDeviceGroup"/>.
    /// </summary>
    public class DeviceGroup : PropertyChangedNotifier, IComparable<DeviceGroup>, IComparable
    {
        /// <summary>
        /// The owner of this device group.
        /// </summary>
        private DeviceGroupCollection owner;

        /// <summary>
        /// Stores the <see cref="Name"/> of this device group.
        /// </summary>
        private string name;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceGroup"/> class.
        /// </summary>
        /// <param name="owner">The owner of this device group.</param>
        /// <param name="name">The name of this device group.</param>
        public DeviceGroup(DeviceGroupCollection owner, string name)
        {
            this.owner = owner;
            // Assigning through the property rather than the field applies the null check, so a
            // null name makes construction throw ArgumentNullException; the change notification
            // also fires here, before any handler can have been attached.
            Name = name;
        }

        /// <summary>
        /// Gets or sets the group name. All entries with the same name will be part of this group.
        /// If the name is <c>Undefined</c>, all entries with no set group name will be part
        /// of this group.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null</exception>
        public string Name 
        {
            get { return name; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Name");
                }

                // Setting the same name again returns early, so no notification is raised for an
                // unchanged value; the comparison is ordinal and case-sensitive, so renaming "a"
                // to "A" does notify.
                if (value == name)
                {
                    return;
                }

                name = value;
                // The field is updated before the notification, so listeners that read Name see
                // the new value.
                FirePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Determines if the supplied device entry shall be part of this group
        /// </summary>
        /// <param name="device">A device entry.</param>
        /// <returns>True, if the supplied device entry shall be part of this group.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="device"/> is null
        /// </exception>
        public bool ContainsDevice(DeviceEntryBase device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // old device and group is default group, always shared
            if (string.IsNullOrEmpty(device.GroupName) && IsDefaultGroup)
            {
                // A device whose GroupName is null or empty is always contained in the default
                // group, whatever the default group's name is.
                return true;    
            }

            // Otherwise membership needs an exact, case-sensitive match: a device with GroupName
            // "Lab" belongs to group "Lab" but not to "lab".
            return string.Equals(name, device.GroupName);
        }

        /// <summary>
        /// Determines if this is a default group
        /// </summary>
        public bool IsDefaultGroup
        {
            get
            {
                // Default status follows the current name, so renaming a group to or away from
                // DeviceGroupCollection.DefaultGroupName changes this result.
                return string.Equals(name, DeviceGroupCollection.DefaultGroupName);
            }
        }
        
        /// <summary>
        /// Compares the device groups depending on the groups name.
        /// </summary>
        /// <param name="other">the other device group to compare to</param>
        /// <returns>
        /// 1, if <paramref name="other"/> is <see langword="null"/>. <br />
        /// negative if this device is smaller than the other <br />
        /// 0 if this device equals the other <br />
        /// positive if this device is greater than the other
        /// </returns>
        public int CompareTo(DeviceGroup other)
        {
            if (other != null)
            {
                // Ordering ignores case, unlike ContainsDevice and IsDefaultGroup, so groups "Lab"
                // and "lab" compare as 0 although they accept different devices.
                return string.Compare(name, other.name, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                // Any group sorts after null.
                return 1;
            }
        }

        /// <summary>
        /// Compares the device groups depending on the groups name.
        /// </summary>
        /// <param name="obj">the other object to compare to, must be a <see cref="DeviceGroup"/></param>
        /// <returns>
        /// 1, if <paramref name="obj"/> is <see langword="null"/>. <br />
        /// negative if this device is smaller than the other <br />
        /// 0 if this device equals the other <br />
        /// positive if this device is greater than the other
        /// </returns>
        public int CompareTo(object obj)
        {
            // A null obj casts to a null DeviceGroup and yields 1; any other object that is not a
            // DeviceGroup makes the cast throw InvalidCastException.
            return CompareTo((DeviceGroup)obj);
        }
    }
}
