using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;

namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Manages a collection of <see cref="DeviceGroup"/> instances.
    /// This class is mainly here so that the group objects can be easily exchanged.
    /// </summary>
    public class DeviceGroupCollection : PropertyChangedNotifier
    {
        /// <summary>
        /// The default group's name; it is also the first letter GenerateNewGroupName would
        /// produce.
        /// </summary>
        [NotNull]
        private const string defaultGroupName = "A";

        [NotNull]
        private readonly ObservableCollection<DeviceGroup> groups = new ObservableCollection<DeviceGroup>();

        [NotNull]
        private readonly Dictionary<string, DeviceGroup> groupsByName = new Dictionary<string, DeviceGroup>();

        [CanBeNull]
        private DeviceGroup currentGroup;

        /// <summary>
        /// Gets the maximal number of groups supported by this collection.
        /// </summary>
        private readonly int maxGroups;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceGroupCollection"/> class.
        /// </summary>
        /// <param name="maxGroups">The maximum number of groups.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">maxGroups</exception>
        public DeviceGroupCollection(int maxGroups)
        {
            // Zero is allowed: Clear still creates the default group, but CanAddNewGroup is then
            // never true.
            if (maxGroups < 0)
            {
                throw new ArgumentOutOfRangeException("maxGroups");
            }

            this.maxGroups = maxGroups;
        }

        /// <summary>
        /// Starts the building from devices.
        /// </summary>
        /// <param name="devices">
        /// Enumerable collection of <see cref="DeviceEntryBase"/> instances (must not be <c>null</c>).
        /// </param>
        public void BuildFromDevices([NotNull] IEnumerable devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            // remember the group with the same name if it existed before this operation
            var oldCurrentGroupName = CurrentGroup?.Name;

            // Clear replaces every group object, so the selection is restored by the name
            // remembered above.
            Clear();

            foreach (var deviceEntry in devices)
            {
                // Every item must be a DeviceEntryBase or the cast throws. Groups are created in
                // order of first appearance and maxGroups is not applied here: devices in "C",
                // none and "B" give A, C, B.
                var devgrp = GetGroupNameForDevice((DeviceEntryBase)deviceEntry);

                if (!groupsByName.ContainsKey(devgrp))
                {
                    TryAddGroup(devgrp);
                }
            }

            UpdateCollectionDependantProperties();

            // reassume previously selected group or select default group
            if (oldCurrentGroupName != null)
            {
                // If the old group has no devices any more, GetGroup returns null and the default
                // group is selected below.
                CurrentGroup = GetGroup(oldCurrentGroupName);
            }

            if (CurrentGroup == null)
            {
                CurrentGroup = GetDefaultGroup();
            }
        }

        /// <summary>
        /// Gets the specified group by its name.
        /// </summary>
        /// <param name="name">
        /// The group name to search for (must not be <c>null</c> or empty).
        /// </param>
        /// <returns>
        /// If a group with the specified name exists, it is returned, otherwise <c>null</c>.
        /// </returns>
        [CanBeNull]
        public DeviceGroup GetGroup([NotNull] string name)
        {
            // An empty name also raises ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (!groupsByName.ContainsKey(name))
            {
                return null;
            }

            return groupsByName[name];
        }

        /// <summary>
        /// Gets the group instance a device is assigned to.
        /// </summary>
        [CanBeNull]
        public DeviceGroup GetGroupForDevice(DeviceEntryBase device)
        {
            // The device must not be null; devices without a group map to the default group.
            return GetGroup(GetGroupNameForDevice(device));
        }

        /// <summary>
        /// Gets the default <see cref="DeviceGroup"/> instance.
        /// The default group is always the group containing all devices
        /// without explicit group assignment and is always the first
        /// group in the <see cref="Groups"/> collection.
        /// </summary>
        /// <value>
        /// The default group; only <c>null</c> if there are no groups at all.
        /// </value>
        [CanBeNull]
        public DeviceGroup GetDefaultGroup()
        {
            return GetGroup(defaultGroupName);
        }

        /// <summary>
        /// Gets a value indicating if a new group can be added.
        /// </summary>
        /// <remarks>
        /// Usable for GUI bindings.
        /// </remarks>
        public bool CanAddNewGroup
        {
            get
            {
                // The count includes the default group, so maxGroups 5 allows A plus four more.
                return groups.Count < maxGroups;
            }
        }

        /// <summary>
        /// Adds a new <see cref="DeviceGroup"/> with the next higher name that is not
        /// yet assigned to a group.
        /// </summary>
        /// <param name="makeCurrent">
        /// If <c>true</c>, the new group will be made the <see cref="CurrentGroup"/>.
        /// </param>
        /// <returns>
        /// The newly-created <see cref="DeviceGroup"/> instance, or <c>null</c> if no new group could be added because there
        /// are no free names left.
        /// </returns>
        [CanBeNull]
        public DeviceGroup TryAddNewGroup(bool makeCurrent)
        {
            if (CanAddNewGroup)
            {
                // find a non-existent name
                
                var newName = GenerateNewGroupName();
                var gtam = TryAddGroup(newName);

                if (!gtam)
                {
                    return null;
                }

                var result = GetGroup(newName);

                if (makeCurrent)
                {
                    CurrentGroup = result;
                }

                return result;
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating if the <see cref="CurrentGroup"/> can be deleted.
        /// </summary>
        /// <remarks>
        /// Usable for GUI bindings.
        /// </remarks>
        public bool CanRemoveCurrentGroup
        {
            get
            {
                // The default group can never be removed through this path.
                return (currentGroup != null) && !currentGroup.IsDefaultGroup;
            }
        }

        /// <summary>
        /// Removes the <see cref="CurrentGroup"/> if possible and selects the <see cref="GetDefaultGroup"/>
        /// group as the new <see cref="CurrentGroup"/>.
        /// </summary>
        /// <returns><c>false</c> if group could not be removed.</returns>
        public bool TryRemoveCurrentGroup()
        {
            if (!CanRemoveCurrentGroup)
            {
                return false;
            }

            if (!TryRemoveGroup(currentGroup.Name))
            {
                return false;
            }

            // The default group always becomes current after a removal, even if another group was
            // current before.
            CurrentGroup = GetDefaultGroup();
            
            return true;
        }

        /// <summary>
        /// Clears all groups and sets up a new one with default settings.
        /// </summary>
        public void Clear()
        {
            // The selection is cleared before the groups are dropped, so it never refers to a
            // removed group.
            CurrentGroup = null;
            groupsByName.Clear();
            groups.Clear();

            // group #0 must always exist

            if (TryAddGroup(defaultGroupName))
            {
                CurrentGroup = GetDefaultGroup();
            }
        }

        /// <summary>
        /// Gets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public ObservableCollection<DeviceGroup> Groups
        {
            get
            {
                return groups;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected group.
        /// </summary>
        /// <value>
        /// The current group.
        /// </value>
        [CanBeNull]
        public DeviceGroup CurrentGroup
        {
            get
            {
                return currentGroup;
            }

            set
            {
                // Reference comparison; reassigning the same group raises no notification.
                if (value == currentGroup)
                {
                    return;
                }

                currentGroup = value;
                // CanRemoveCurrentGroup depends on the selection, so both are announced together.
                FirePropertyChanged("CurrentGroup", "CanRemoveCurrentGroup");
            }
        }

        /// <summary>
        /// Gets the default group name.
        /// </summary>
        /// <value>
        /// The name of the default group.
        /// </value>
        public static string DefaultGroupName
        {
            get
            {
                return defaultGroupName;
            }
        }

        /// <summary>
        /// Generates the new name for a new group.
        /// </summary>
        /// <returns>The next free group name.</returns>
        /// <exception cref="System.InvalidOperationException">Too many groups!</exception>
        [NotNull]
        private string GenerateNewGroupName()
        {
            // Names are single uppercase letters, at most 26; more throws even if maxGroups allows
            // it.
            for (char c = 'A'; c <= 'Z'; c++)
            {
                var newName = new string(c, 1);

                if (!groupsByName.ContainsKey(newName))
                {
                    return newName;
                }
            }

            // too many groups
            throw new InvalidOperationException("Too many groups!");
        }

        /// <summary>
        /// Adds the group with the specified name if it does not already exist.
        /// The name itself is enough to construct the new <see cref="DeviceGroup"/>
        /// instance which is then stored in this collection.
        /// </summary>
        /// <param name="name">The group name.</param>
        /// <returns>
        /// Returns <c>true</c> if the group had been added, <c>false</c> if a group
        /// with this name already exists.
        /// </returns>
        private bool TryAddGroup([NotNull] string name)
        {
            if (groupsByName.ContainsKey(name))
            {
                // group with name already exists
                return false;
            }

            // Each group keeps a reference to this collection.
            var newgroup = new DeviceGroup(this, name);
            groups.Add(newgroup);
            groupsByName[name] = newgroup;

            UpdateCollectionDependantProperties();

            return true;
        }

        /// <summary>
        /// Removes the group with the specified name.
        /// </summary>
        /// <param name="name">The name of the group to remove.</param>
        /// <returns>
        /// Returns <c>false</c> if a group with the specifed name was not found.
        /// </returns>
        private bool TryRemoveGroup([NotNull] string name)
        {
            var gbn = GetGroup(name);

            if (gbn == null)
            {
                return false;
            }
            
            groups.Remove(gbn);
            groupsByName.Remove(gbn.Name);

            // Removing the current group clears the selection; TryRemoveCurrentGroup then selects
            // the default group.
            if (currentGroup == gbn)
            {
                CurrentGroup = null;
            }

            UpdateCollectionDependantProperties();

            return true;
        }

        /// <summary>
        /// Gets the group name to which a device entry is to be assigned to.
        /// </summary>
        /// <param name="device">
        /// The device entry (must not be <c>null</c>).
        /// </param>
        /// <returns>
        /// The name of the group the device is to be assigned to
        /// </returns>
        [NotNull]
        private static string GetGroupNameForDevice([NotNull] DeviceEntryBase device)
        {
            // Null and empty both map to the default group.
            if (string.IsNullOrEmpty(device.GroupName))
            {
                // device without explicit group is treated as default group
                return defaultGroupName;
            }

            return device.GroupName;
        }

        /// <summary>
        /// Updates the collection dependant properties.
        /// </summary>
        private void UpdateCollectionDependantProperties()
        {
            // Both depend on the group count or the selection and are raised after every add and
            // remove.
            FirePropertyChanged("CanAddNewGroup");
            FirePropertyChanged("CanRemoveCurrentGroup");
        }
    }
}
