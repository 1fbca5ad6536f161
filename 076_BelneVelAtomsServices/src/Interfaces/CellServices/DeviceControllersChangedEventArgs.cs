/*
 * Extends the list-change event data with the cell in which the change happened; the change type,
 * indices and value lists go unchanged to the base class.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Interfaces.CellServices
{
    public class DeviceControllersChangedEventArgs<T> : DomainObjectsListChangedEventArgs<T> where T : IDomainObject
    {
        public DeviceControllersChangedEventArgs(System.ComponentModel.ListChangedType listChangedType, Int32 newIndex, Int32 oldIndex,
                                                 ICell cell, IList<T> oldValues, IList<T> currentValues)
            : base(listChangedType, newIndex, oldIndex, oldValues, currentValues)
        {
            Cell = cell;
        }

        /// <summary>
        /// Can only be set through the constructor, unlike Cell on the physical-objects variant,
        /// which has a public setter.
        /// </summary>
        public ICell Cell { get; private set; }
    }
}
