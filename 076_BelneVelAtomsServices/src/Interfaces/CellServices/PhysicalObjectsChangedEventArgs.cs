/*
 * Carries the same list-change data as the device-controller variant, but restricted to physical
 * objects, plus the cell in which the change happened.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Interfaces.CellServices
{
    public class PhysicalObjectsChangedEventArgs<T> : DomainObjectsListChangedEventArgs<T> where T : IPhysicalObject
    {
        public PhysicalObjectsChangedEventArgs(System.ComponentModel.ListChangedType listChangedType, Int32 newIndex, Int32 oldIndex,
                                               ICell cell, IList<T> oldValues, IList<T> currentValues)
            : base(listChangedType, newIndex, oldIndex, oldValues, currentValues)
        {
            Cell = cell;
        }

        /// <summary>
        /// Has a public setter unlike every other member here, so a handler may replace the cell
        /// after construction.
        /// </summary>
        public ICell Cell { get; set; }
    }
}
