using System.Collections.Generic;
using System.ComponentModel;

using BelneVel.Atoms.Device;

using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Event args to notify listener about changes of qualified device collection.
    /// </summary>
    public class ControllerChildsChangedEventArgs<T> : ListChangedEventArgs
      where T : IDomainObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerChildsChangedEventArgs{T}"/> class.
        /// </summary>
        /// <param name="listChangedType">Type of the list changed.</param>
        /// <param name="newIndex">New index in collection.</param>
        /// <param name="oldIndex">Old index in collection.</param>
        /// <param name="controller">The given controller.</param>
        /// <param name="oldValues">The old values of the changed qualified driver collection.</param>
        /// <param name="currentValues">The current values of the changed qualified driver collection.</param>
        public ControllerChildsChangedEventArgs(
          ListChangedType listChangedType,
          int newIndex,
          int oldIndex,
          IDeviceController controller,
          IList<T> oldValues,
          IList<T> currentValues)
          : base(listChangedType, newIndex, oldIndex)
        {
            // None of the arguments is checked, so the controller and both lists may be null. The
            // lists are stored by reference, not copied, so later changes to them show through
            // these properties.
            DeviceController = controller;
            // newIndex and oldIndex follow the ListChangedEventArgs rules for the given
            // listChangedType.
            OldValues = oldValues;
            CurrentValues = currentValues;
        }

        /// <summary>
        /// Gets the current values of the changed object collection.
        /// </summary>
        public IList<T> CurrentValues { get; private set; }

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        public IDeviceController DeviceController { get; private set; }

        /// <summary>
        /// Gets the old values of the changed object collection.
        /// </summary>
        public IList<T> OldValues { get; private set; }
    }
}
