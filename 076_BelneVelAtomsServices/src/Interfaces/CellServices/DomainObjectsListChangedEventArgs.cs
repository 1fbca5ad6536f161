/*
 * Extends the framework's list-change event data with the list contents before and after the
 * change, so handlers can compare values instead of relying only on the indices.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.Interfaces.CellServices
{
    public class DomainObjectsListChangedEventArgs<T> : System.ComponentModel.ListChangedEventArgs where T : IDomainObject
    {
        /// <summary>
        /// Index meanings follow the base ListChangedEventArgs for the given change type; both
        /// lists are stored as the references passed in, so later changes to them show through.
        /// </summary>
        public DomainObjectsListChangedEventArgs(System.ComponentModel.ListChangedType listChangedType, Int32 newIndex, Int32 oldIndex, IList<T> oldValues, IList<T> currentValues) : base(listChangedType, newIndex, oldIndex)
        {
            CurrentValues = currentValues;
            OldValues = oldValues;
        }

        public IList<T> CurrentValues { get; private set; }

        public IList<T> OldValues { get; private set; }
    }
}
